/*
 * Charge effect that shows a particle object instead of a sprite. It builds the base root view,
 * then adds a centred particle child using the first particle object, at depth -10 and Y -320.
 * Play and SyncPos are empty, so nothing else moves or animates it.
 */
using UnityEngine;

public class PN_ChargeEffect7 : PN_ChargeEffect
{
	public override void CreateAndStart(ZUIView tParent, float tScale, SsAnimation[] tAnim, GameObject[] tPartcle, string tShotPath, PN_UnitBoss tBoss)
	{
		mParticleArray = tPartcle;
		CreateRootView(tParent, tScale, tBoss);
		mParticleView = mChargeRoot.AddView<ZUIParticle>("charge particle");
		mParticleView.AlignmentCenter();
		mParticleView.AnchorCenter();
		mParticleView.SetParticleObject(tPartcle[0]);
		mParticleView.SetDepth(-10f);
		mParticleView.SetLocationY(-320f);
	}

	public override void SyncPos()
	{
	}

	protected override void Play()
	{
	}
}
