/*
 * Charge effect that plays nothing on start. On Destroy it lets the current animation run one more
 * pass and then removes the root view through FinishDestroy.
 */
using UnityEngine;

public class PN_CHargeEffect12 : PN_ChargeEffect
{
	protected override void Play()
	{
	}

	public override void Destroy()
	{
		if (mChargeSspView != null)
		{
			if (mChargeSspView.Animation != null)
			{
				mChargeSspView.PlayCount = 1;
				mChargeSspView.AnimationFinished = delegate(SsSprite tSsp)
				{
					base.FinishDestroy(tSsp);
				};
			}
			else
			{
				base.Destroy();
			}
		}
	}
}
