/*
 * Two black panels, each half the screen wide, sit on their own screen layer at camera depth 60
 * and slide horizontally. Out brings them in from off-screen until they meet in the middle. In
 * moves them from the middle back out past the edges. Callers create the fade with CreateInstance,
 * poll IsPlaying until both slides have finished, and then call Destroy to remove the layer. After
 * Out, that Destroy call is what shows the scene again.
 */
using UnityEngine;

/// <summary>
/// 左右から幕を閉じる(Out)/開く(In)フェード.
/// </summary>
public class PN_FadeCurtain
{
	public enum Type
	{
		In,
		Out,
	}

	private const float CAMERA_DEPTH = 60.0f;

	private ZUIScreen mScreen;
	private ZUIImage mLeftCurtain;
	private ZUIImage mRightCurtain;

	public static PN_FadeCurtain CreateInstance(ZUIView tParent, Type tType, float tTime)
	{
		PN_FadeCurtain tFade = new PN_FadeCurtain();
		tFade.Create(tParent, tType, tTime);
		return tFade;
	}

	private void Create(ZUIView tParent, Type tType, float tTime)
	{
		mScreen = tParent.AddView<ZUIScreen>("Curtain Screen");
		mScreen.AlignmentCenter();
		mScreen.AnchorCenter();
		mScreen.SetSize(tParent.GetSize());
		mScreen.SetCameraDepth(CAMERA_DEPTH);

		// Each curtain covers half the width and the full height; with a parent 1280 wide, w is
		// 640.
		float w = mScreen.GetSize().x * 0.5f;
		float h = mScreen.GetSize().y;

		// 閉じた位置は0、開いた位置は画面の外
		mLeftCurtain = mScreen.AddView<ZUIImage>("Curtain Left");
		mLeftCurtain.AlignmentLeftCenter();
		mLeftCurtain.AnchorLeftCenter();
		mRightCurtain = mScreen.AddView<ZUIImage>("Curtain Right");
		mRightCurtain.AlignmentRightCenter();
		mRightCurtain.AnchorRightCenter();

		// Each curtain is anchored to its own edge, so -w puts the left one fully off-screen and
		// +w does the same for the right one. With w = 640, Out moves the left curtain from -640
		// to 0.
		PlayCurtain(mLeftCurtain, w, h, -w, tType, tTime);
		PlayCurtain(mRightCurtain, w, h, w, tType, tTime);
	}

	private void PlayCurtain(ZUIImage tCurtain, float w, float h, float tOpenX, Type tType, float tTime)
	{
		tCurtain.SetSize(w, h);
		tCurtain.SetColor(0xFF000000);
		// The curtains take touches and do not pass them to the parent, so the scene underneath
		// cannot be tapped during the slide or after it.
		tCurtain.interaction.enabled = true;
		tCurtain.interaction.throwToParent = false;

		float tStartX = (tType == Type.Out) ? tOpenX : 0.0f;
		float tEndX = (tType == Type.Out) ? 0.0f : tOpenX;
		tCurtain.SetLocation(tStartX, 0.0f);

		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = tTime;
		tMotion.location.enabled = true;
		tMotion.location.start = new Vector2(tStartX, 0.0f);
		tMotion.location.end = new Vector2(tEndX, 0.0f);
		tMotion.location.curve = ZUICurve.EaseOut;
		tMotion.location.place = ZUIPlace.AbsoluteAndReplace;
		tCurtain.transition.Play(tMotion);
	}

	public bool IsPlaying()
	{
		// Before Create, or after Destroy has cleared the fields, this reports that nothing is
		// playing.
		if (mLeftCurtain == null) {
			return false;
		}
		return mLeftCurtain.transition.isPlaying || mRightCurtain.transition.isPlaying;
	}

	public void Destroy()
	{
		if (mScreen == null) {
			return;
		}
		mScreen.Destroy();
		mScreen = null;
		mLeftCurtain = null;
		mRightCurtain = null;
	}
}
