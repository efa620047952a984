/*
 * A single-colour overlay on its own screen layer whose fill image fades in or out by alpha. The
 * colour and the camera depth can be chosen; CreateInstance uses depth 60. The fill takes touches
 * for as long as it exists. Callers poll IsPlaying until the motion ends and then call Destroy.
 * After an Out fade, the screen stays covered until Destroy is called.
 */
using UnityEngine;

/// <summary>
/// 画面を単色で塗りつぶすフェード.
/// In は塗りから透明へ(画面が見えてくる)、Out は透明から塗りへ(画面が隠れる).
/// Out で塗った後は Destroy するまで画面を隠したまま.
/// </summary>
public class PN_FadeFill
{
	public enum Type
	{
		In,
		Out,
		OUT,
	}

	// フェード用のカメラ深度(シーンのスクリーンより手前)
	private const float DEFAULT_CAMERA_DEPTH = 60.0f;

	private ZUIScreen mScreen;
	private ZUIImage mFillImage;

	public static PN_FadeFill CreateInstance(ZUIView tParent, Type tType, float tTime)
	{
		// The default fill is opaque black, given as ARGB.
		return CreateInstance(tParent, tType, tTime, 0xFF000000);
	}

	public static PN_FadeFill CreateInstance(ZUIView tParent, Type tType, float tTime, uint tColor)
	{
		PN_FadeFill tFade = new PN_FadeFill();
		tFade.Create(tParent, DEFAULT_CAMERA_DEPTH, tType, tTime, tColor);
		return tFade;
	}

	/// <summary>
	/// フェードを作って再生する.
	/// </summary>
	/// <param name="tParent">親View</param>
	/// <param name="tCameraDepth">フェード用スクリーンのカメラ深度</param>
	/// <param name="tType">In / Out</param>
	/// <param name="tTime">時間(秒)</param>
	/// <param name="tColor">塗りの色(ARGB)</param>
	public void Create(ZUIView tParent, float tCameraDepth, Type tType, float tTime, uint tColor)
	{
		mScreen = tParent.AddView<ZUIScreen>("Fade Screen");
		mScreen.AlignmentCenter();
		mScreen.AnchorCenter();
		mScreen.SetSize(tParent.GetSize());
		mScreen.SetCameraDepth(tCameraDepth);

		// フェード中は下の画面に触らせない
		mFillImage = mScreen.AddView<ZUIImage>("Fade Fill");
		mFillImage.AlignmentCenter();
		mFillImage.AnchorCenter();
		mFillImage.SetSize(mScreen.GetSize());
		mFillImage.SetColor(tColor);
		mFillImage.interaction.enabled = true;
		mFillImage.interaction.throwToParent = false;

		// Only Type.Out starts at alpha 0 and rises to 1. Every other value starts at 1 and falls
		// to 0.
		float tStart = (tType == Type.Out) ? 0.0f : 1.0f;
		mFillImage.SetAlpha(tStart);

		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = tTime;
		tMotion.alpha.enabled = true;
		tMotion.alpha.start = tStart;
		tMotion.alpha.end = 1.0f - tStart;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		mFillImage.transition.Play(tMotion);
	}

	public bool IsPlaying()
	{
		// This reports false before Create has run and after Destroy.
		if (mFillImage == null) {
			return false;
		}
		return mFillImage.transition.isPlaying;
	}

	public void Destroy()
	{
		// A second call to Destroy returns here and does nothing.
		if (mScreen == null) {
			return;
		}
		mScreen.Destroy();
		mScreen = null;
		mFillImage = null;
	}
}
