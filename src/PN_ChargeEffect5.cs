/*
 * Charge effect that loops the first animation and restarts it through ChageLoopAnimPlay if it
 * ever finishes. Positioning and teardown come from the base class.
 */
using UnityEngine;

public class PN_ChargeEffect5 : PN_ChargeEffect
{
	protected override void Play()
	{
		mChargeSspView.Animation = mAnimation[0];
		mChargeSspView.PlayCount = 0;
		mChargeSspView.Play();
		mChargeSspView.AnimationFinished = ChageLoopAnimPlay;
	}

	private void ChageLoopAnimPlay(SsSprite tSsp)
	{
		tSsp.Animation = mAnimation[0];
		tSsp.PlayCount = 0;
		tSsp.Play();
	}
}
