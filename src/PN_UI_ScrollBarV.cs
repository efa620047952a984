/*
 * Wraps the creation of a vertical ZUIScrollBar aligned to the parent's right centre, with a
 * textured frame and thumb that share the same borders and no thumb padding.
 */
using UnityEngine;

public class PN_UI_ScrollBarV {
	public ZUIScrollBar scrollBar;

	public PN_UI_ScrollBarV(){}

    public PN_UI_ScrollBarV(ZUIView tParent, float tDepth, float x, float y , float h){
        // Width defaults to 14 when only the height is given.
        Create(tParent, tDepth, x, y, 14f, h);
    }
    public PN_UI_ScrollBarV(ZUIView tParent, float tDepth, float x, float y, float w, float h)
    {
        Create(tParent, tDepth, x, y, w, h);
    }

    public ZUIScrollBar Create(ZUIView tParent, float tDepth, float x , float y , float w, float h){
        // Each call replaces the stored scrollBar.
        scrollBar = tParent.AddView<ZUIScrollBar>("Bar" , "V");
        scrollBar.AlignmentRightCenter();
        scrollBar.AnchorRightCenter();
        scrollBar.SetSize(w, h);
        scrollBar.SetLocation(x, y);
        scrollBar.SetDepth(tDepth);
        scrollBar.SetThumbPadding(0,0,0,0);

        scrollBar.frame.SetTexture(PN_Resources.Load("Textures/_Scene_35_Castle/", "Scroll_1", typeof(Texture2D)) as Texture2D);
        scrollBar.frame.SetBorder(0,0,5,5);

        scrollBar.thumb.SetTexture(PN_Resources.Load("Textures/_Scene_35_Castle/", "Scroll_2", typeof(Texture2D)) as Texture2D);
        scrollBar.thumb.SetBorder(0,0,5,5);
        return scrollBar;
   }
}
