/*
 * Places one route-stone image for each row of the current area's StoneData CSV, using columns 1
 * and 2 as the top-left x and y.
 */
using UnityEngine;

public class PN_Campaign_StoneView : ZUIView
{

    public void Initialize(PN_Scene_0200_Campaign tOwner)
    {

        Texture2D stone_Texture = PN_Resources.Load("Textures/_Scene_02_Campaign", 
                                                    "Quest_Route", typeof(Texture2D)) as Texture2D;
    
        // The area folder is "@" plus the master id padded to three digits, so 7 becomes "@007";
        // if the asset is missing, the cast yields null and reading .text throws.
        string stone_Text = (PN_Resources.Load("Sprites/Areas/@" + 
                                               tOwner.areaData.masterId.ToString("D3"), "StoneData", 
                                               typeof(TextAsset)) as TextAsset).text;
        
        CSVObject stoneData = new CSVObject(stone_Text);

        int tUpperBox = stoneData.Length;
        for(int i = 0; i < tUpperBox ; i ++)
        {
            int tPositionX = stoneData.GetInt(i, 1);
            int tPositionY = stoneData.GetInt(i, 2);

            ZUIImage stoneObj = mRoot.AddView<ZUIImage>("Stone");
            stoneObj.SetTexture(stone_Texture);
            stoneObj.AlignmentLeftTop();
            stoneObj.AnchorLeftTop();
            stoneObj.SetLocation(tPositionX, tPositionY);
        }
    }

    ZUIView mRoot
    {
        get{ return (this); }
    }
}
