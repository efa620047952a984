/*
 * Charge effect built from two looping sprites on "front" and "back" child views. It raises the
 * root by 80 and sets it to depth -50. With an empty array nothing is shown. SyncPos is empty, so
 * the effect stays where it was created, and Destroy comes from the base class.
 */
using UnityEngine;

public class PN_ChargeEffect3 : PN_ChargeEffect
{
	private const int FRONT = 0;

	private const int BACK = 1;

	public override void CreateAndStart(ZUIView tParent, float tScale, SsAnimation[] tAnim, GameObject[] tPartcle, string tShotPath, PN_UnitBoss tBoss)
	{
		CreateRootView(tParent, tScale, tBoss);
		if (tAnim.Length != 0)
		{
			// Both entries must be non-null; if either is missing, no child views are built and
			// the root stays empty.
			if (!(tAnim[0] == null) && !(tAnim[1] == null))
			{
				mChargeRoot.SetLocationY(80f);
				mChargeRoot.SetDepth(-50f);
				ZUIView tFrontView = mChargeRoot.AddView<ZUIView>("front");
				tFrontView.AlignmentCenter();
				tFrontView.AnchorCenter();
				SsSprite tFrontSprite = tFrontView.AddComponent<SsSprite>();
				tFrontSprite.Animation = tAnim[0];
				tFrontSprite.PlayCount = 0;
				ZUIView tBackView = mChargeRoot.AddView<ZUIView>("back");
				tBackView.AlignmentCenter();
				tBackView.AnchorCenter();
				SsSprite tBackSprite = tBackView.AddComponent<SsSprite>();
				tBackSprite.Animation = tAnim[1];
				tBackSprite.PlayCount = 0;
				tFrontSprite.Play();
				tBackSprite.Play();
			}
		}
	}

	public override void SyncPos()
	{
	}
}
