/*
 * Charge effect that plays its first animation once up to loopEndFrame, then repeats
 * loopStartFrame..loopEndFrame through SetLoop. Destroy plays from the current frame to the
 * animation's last frame before removing the root. Unlike the base class, it anchors the root at
 * the parent's top centre, copies the parent's centre, applies no scale and has no SyncPos.
 */
using UnityEngine;

public class PN_ChargeEffect11 : PN_ChargeEffect
{
	private enum ANIM
	{
		_FIRST,
		_ATTACK
	}

	private SsAnimation mSSA;

	public override void CreateAndStart(ZUIView tParent, float tScale, SsAnimation[] tAnim, GameObject[] tPartcle, string tShotPath, PN_UnitBoss tBoss)
	{
		mOwner = tParent;
		mChargeRoot = tParent.AddView<ZUIView>("charge view");
		mChargeRoot.SetCenter(tParent.center.x, tParent.center.y);
		mChargeRoot.AlignmentCenterTop();
		mChargeRoot.AnchorCenterTop();
		mChargeRoot.SetDepth(-2f);
		mChargeSspView = mChargeRoot.AddComponent<SsSprite>();
		mSSA = tAnim[0];
		mAnimation = tAnim;
		Play();
		// Read from the animation itself so Destroy can play the tail past the loop. Example: loop
		// 10–30 and EndFrame 45 means Destroy plays from the current frame through to 45.
		finishFrame = mSSA.EndFrame;
	}

	protected override void Play()
	{
		mChargeSspView.Animation = mSSA;
		mChargeSspView.PlayCount = 1;
		// loopEndFrame must be set before CreateAndStart; otherwise its default 0 is used as the
		// end frame.
		mChargeSspView.EndFrame = loopEndFrame;
		mChargeSspView.AnimationFinished = SetLoop;
		mChargeSspView.Play();
	}

	public override void Destroy()
	{
		if (mChargeSspView != null)
		{
			// Restarts from whatever frame is showing, so the exit is seamless from any point of
			// the loop.
			mChargeSspView.SetStartEndFrame((int)mChargeSspView.AnimFrame, finishFrame);
			mChargeSspView.PlayCount = 1;
			mChargeSspView.Play();
			mChargeSspView.AnimationFinished = FinishDestroy;
		}
	}

	public override void SyncPos()
	{
	}
}
