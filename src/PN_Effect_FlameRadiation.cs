/*
 * Builds a basic boss attack: a 1×1 root at the given x and y, a figure holding a small marker, a
 * debug collision image and a sprite playing the first clip. It then calls Prepare so that
 * subclasses can hook into the sprite.
 */
using UnityEngine;

public class PN_Effect_FlameRadiation : PN_Effect
{
	public PN_Effect_FlameRadiation(){
	}

	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, __hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		//エフェクト発生
		//スキルの生成
		dbgout("PN_Effect_FlameRadiation create");

		mDamage					= tSkillData.parameter[0];

		//ペアレントビュー作成
		rootView				= tBG.AddView<ZUIView>("BOSS SKILL Effect");
		rootView.AlignmentCenterTop ();
		rootView.AnchorCenter();
		rootView.SetSize(1f, 1f);
		rootView.SetCenter(0.5f, 0.5f);
		rootView.SetScale(tScale, tScale, 1f);

		position				= x;
		line					= y;

		rootView.SetLocation(x, y);
		rootView.depth			= depth;

		figureView				= rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentRightCenter();
		figureView.AnchorRightCenter();
		figureView.SetSize(1f, 1f);
		figureView.SetCenter(1f, 0.5f);

		figureView.SetScale(1f, 1f, 0.1f);
		figureView.SetLocation (0f, 0f);
		figureView.depth		= 0f;

		var lImage	= figureView.AddView<ZUIImage>();
		lImage.SetSize (10f, 10f);
		lImage.AlignmentCenter ();
		lImage.AnchorCenter ();
		lImage.SetColor (0xAAFFFF00);

		height					= 0f;

		debugCollisionImage	= figureView.AddView<ZUIImage>("debugCollisionImage");
		debugCollisionImage.AlignmentRightCenter();
		debugCollisionImage.AnchorRightCenter();
		debugCollisionImage.SetSize(96f, 96f);
		debugCollisionImage.SetCenter(1f, 0.5f);
		debugCollisionImage.SetColor(0xffffff00);

		//以下から記述
		ssSprite				= figureView.gameObject.AddComponent<SsSprite>();
		// Site 0 mirrors the sprite horizontally; any other site leaves it unflipped.
		if(tSite == 0){
			ssSprite.hFlip			= true;
		}
		else{
			ssSprite.hFlip			= false;
		}
		// Prepare is called after the sprite exists and its clip has started. Overrides such as
		// Engulfment's look up sprite parts there.
		PlayAnimation(tAnimation[0], tLoop, mOwner.gameSpeed, ssSprite);
		//ここまで

		Prepare();

	}
}
