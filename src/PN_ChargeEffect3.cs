using UnityEngine;

public class PN_ChargeEffect3 : PN_ChargeEffect
{
	private const int FRONT = 0;

	private const int BACK = 1;

	public override void CreateAndStart(ZUIView tParent, float tScale, SsAnimation[] tAnim, GameObject[] tPartcle, string tShotPath, PN_UnitBoss tBoss)
	{
		CreateRootView(tParent, tScale, tBoss);
		// Needs at least two animations: index 0 for the front layer, 1 for the back layer.
		if (tAnim.Length != 0)
		{
			if (!(tAnim[0] == null) && !(tAnim[1] == null))
			{
				// Both layers share a root lifted 80 units, with depth -50, and loop until
				// Destroy.
				mChargeRoot.SetLocationY(80f);
				mChargeRoot.SetDepth(-50f);
				ZUIView zUIView = mChargeRoot.AddView<ZUIView>("front");
				zUIView.AlignmentCenter();
				zUIView.AnchorCenter();
				SsSprite ssSprite = zUIView.AddComponent<SsSprite>();
				ssSprite.Animation = tAnim[0];
				ssSprite.PlayCount = 0;
				ZUIView zUIView2 = mChargeRoot.AddView<ZUIView>("back");
				zUIView2.AlignmentCenter();
				zUIView2.AnchorCenter();
				SsSprite ssSprite2 = zUIView2.AddComponent<SsSprite>();
				ssSprite2.Animation = tAnim[1];
				ssSprite2.PlayCount = 0;
				ssSprite.Play();
				ssSprite2.Play();
			}
		}
	}

	public override void SyncPos()
	{
	}
}
