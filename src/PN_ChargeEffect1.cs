/*
 * Charge effect that loops the first animation right away and never follows the shot point, since
 * SyncPos is empty. Its own setup takes the place of the base Play, which it does not call.
 */
using UnityEngine;

public class PN_ChargeEffect1 : PN_ChargeEffect
{
	public override void CreateAndStart(ZUIView tParent, float tScale, SsAnimation[] tAnim, GameObject[] tPartcle, string tShotPath, PN_UnitBoss tBoss)
	{
		CreateRootView(tParent, tScale, tBoss);
		SsAnimation ssAnimation = tAnim[0];
		mChargeSspView = mChargeRoot.AddComponent<SsSprite>();
		mAnimation = tAnim;
		mChargeSspView.Animation = mAnimation[0];
		mChargeSspView.PlayCount = 0;
		mChargeSspView.Play();
	}

	public override void SyncPos()
	{
	}
}
