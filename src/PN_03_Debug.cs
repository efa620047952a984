//
//  PN_03_Debug.cs
//  Project B
//

using UnityEngine;



/// <summary>
/// Debug系import
/// </summary>
public class PN_03_Debug
{
	/// <summary>
	/// The image fills the view's current size and is set to depth -1. Later size changes to the
	/// view are not followed.
	/// </summary>
	public static void DrawView(ZUIView tView, uint tColor) {
		ZUIImage BG01 = tView.AddView<ZUIImage>("Debug View Image");
		BG01.SetColor(tColor);
		BG01.AlignmentLeftTop();
		BG01.AnchorLeftTop();
		BG01.SetSize(tView.GetSize());
		BG01.SetDepth(-1f);
	}
}
