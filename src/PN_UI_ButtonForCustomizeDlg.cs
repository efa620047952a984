/*
 * Button that carries one PN_NetCustomizeDlgButton, null until set through the CustomizeData
 * property.
 */
using UnityEngine;

public class PN_UI_ButtonForCustomizeDlg : PN_Button
{
    private PN_NetCustomizeDlgButton mCustomizeData = null;

    // ------------------------------------------------------------
    // アクセサ
    
    public PN_NetCustomizeDlgButton CustomizeData { get { return mCustomizeData; } set { mCustomizeData = value; } }
    
}
