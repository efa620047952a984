/*
 * Base component for on-screen debug text. A subclass builds its text in vf_SetUpTest and draws it
 * through vf_RenderGUI, which paints an empty box and then the text as a label, but only while
 * show is set and the application is playing.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// GUIが表示しているときにモニタリングするもの.
/// </summary>
public abstract class PN_MonitoringGUI_Basement : MonoBehaviour
{
    /// <summary>
    /// Showするかどうか.
    /// </summary>
    public bool show = true;

    /// <summary>
    /// GUI要素を設定するための関数.
    /// </summary>
    protected abstract StringBuilder vf_SetUpTest();

    //======================================================
    // Unity基本関数.
    //======================================================

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // GUIを使うために、GUILayoutを非表示にしている.
        useGUILayout = false;
    }

    /// <summary>
    /// GUIが有効かどうか.
    /// </summary>
    public bool IsShowGUI()
    {
        // Both checks must pass, so in edit mode this returns false even when show is set.
        if (show == false)
        {
            return false;
        }
        if (Application.isPlaying == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// override用.
    /// </summary>
    protected virtual bool vf_RenderGUI(ref Rect _tlBoxRect, ref Rect _tLabelRect, ref StringBuilder _tText)
    {
        // GUIを表示していないなら飛ばす.
        if (IsShowGUI() == false)
        {
            return false;
        }
        // A null text returns false before the box is drawn, so nothing at all appears.
        if ((_tText == null))
        {
            return false;
        }
        GUI.Box(_tlBoxRect, string.Empty);
        GUI.Label(_tLabelRect, _tText.ToString());
        return true;
    }
}
