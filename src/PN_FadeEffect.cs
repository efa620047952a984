/*
 * Adds a full-size black image on a new screen layer at camera depth 60 and fades the whole
 * screen's alpha. The screen is returned so the caller can watch transition.isPlaying and destroy
 * the screen when it is done.
 */
using UnityEngine;

/// <summary>
/// 黒のフェード用スクリーンを作る. 再生の終わりは戻り値の transition.isPlaying で見る.
/// </summary>
public static class PN_FadeEffect
{
	// tType: 1で透明から黒へ、それ以外は黒から透明へ
	private const int FADE_OUT = 1;

	private const float CAMERA_DEPTH = 60.0f;

	public static ZUIScreen CreateFade(ZUIView tParent, int tType, float tDuration)
	{
		ZUIScreen tScreen = tParent.AddView<ZUIScreen>("Fade Effect");
		tScreen.AlignmentCenter();
		tScreen.AnchorCenter();
		tScreen.SetSize(tParent.GetSize());
		tScreen.SetCameraDepth(CAMERA_DEPTH);

		ZUIImage tFill = tScreen.AddView<ZUIImage>("Fade Effect Fill");
		tFill.AlignmentCenter();
		tFill.AnchorCenter();
		tFill.SetSize(tScreen.GetSize());
		tFill.SetColor(0xFF000000);
		// The fill takes touches even while it is fully transparent, so the views underneath stay
		// blocked until the screen is destroyed.
		tFill.interaction.enabled = true;
		tFill.interaction.throwToParent = false;

		// A type of 1 starts at alpha 0 and ends at 1. Any other value starts at 1 and ends at 0,
		// because the end is always 1 minus the start.
		float tStart = (tType == FADE_OUT) ? 0.0f : 1.0f;
		tScreen.SetAlpha(tStart);

		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = tDuration;
		tMotion.alpha.enabled = true;
		tMotion.alpha.start = tStart;
		tMotion.alpha.end = 1.0f - tStart;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		tScreen.transition.Play(tMotion);
		return tScreen;
	}
}
