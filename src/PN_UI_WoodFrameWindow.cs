/*
 * Wraps one image that shows the shared dialog texture as a frame. The frame is centred, offset by
 * x and y, and given a size and depth; callers add its content as children of window.
 */
using UnityEngine;

/// <summary>
/// 木枠のウィンドウ. 中身は window に AddView する.
/// </summary>
public class PN_UI_WoodFrameWindow
{
	public ZUIImage window;

	public PN_UI_WoodFrameWindow(ZUIView tParent, float tDepth, float x, float y, float w, float h)
	{
		window = tParent.AddView<ZUIImage>("WoodFrameWindow");
		window.AlignmentCenter();
		window.AnchorCenter();
		window.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/dialog/", "dialog"));
		window.SetBorder(60, 60, 60, 60);
		window.SetLocation(x, y);
		window.SetSize(w, h);
		window.depth = tDepth;
	}

	/// <summary>
	/// This only resizes the same image; the location and depth stay as they were set in the
	/// constructor.
	/// </summary>
	public void SetSize(float w, float h)
	{
		window.SetSize(w, h);
	}
}
