/*
 * Sweeps a vertical storm strip leftward across the field, damaging and knocking back each monster
 * whose horizontal extent contains the strip's leading edge. CreateAttackEffect builds the strip
 * and a full-screen animation view. Action moves the strip by yo per frame until mMoveX runs out,
 * then tears down the extra views and returns false. SetParameta, SetSSAView, ActionLoop,
 * ActionEnd and SendDamegeMonster are virtual, so subclasses can change the parameters, visuals
 * and the result of a hit.
 */
using System;
using UnityEngine;

public class PN_Effect_SandStorm : PN_Effect
{
	/// <summary>
	/// Remaining travel; 1400 at a step of 10 allows 141 steps before the value drops below zero.
	/// </summary>
	protected float mMoveX = 1400f;
	protected ZUIImage mStormImage;
	protected ZUIImage mStromColliderImage;
	protected bool isAttackStart;
	protected Vector2 mCollicerPoint;
	protected ZUIView mSspOwnerView;
	protected ZUIParticle mParticleView;
	/// <summary>
	/// yn is the strip width and the offset to its leading edge; yo is the distance moved per
	/// frame.
	/// </summary>
	protected float yn = 30f;
	protected float yo = 10f;
	protected virtual void SetParameta(PN_P_MonsterData.BossSkill tSkillData)
	{
	}
	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, PN_Effect.__hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		// Called before this class reads the parameters, so a subclass can take its own values
		// from the same skill data.
		this.SetParameta(tSkillData);
		this.dbgout("PN_Effect_SandStorm create");
		// Parameter [0] is the damage and [1] the knockback.
		this.mDamage = tSkillData.parameter[0];
		this.mKnockBack = tSkillData.parameter[1];
		this.rootView = tBG.AddView<ZUIView>("BOSS SKILL Effect");
		this.rootView.AlignmentCenterTop();
		this.rootView.AnchorCenterTop();
		this.rootView.SetSize(1f, 1f);
		this.rootView.SetCenter(0.5f, 1f);
		this.rootView.SetScale(tScale, tScale, 1f);
		this.rootView.SetLocationX(tBG.location.x);
		this.position = x;
		this.line = y;
		this.figureView = this.rootView.AddView<ZUIView>("Figure");
		this.figureView.AlignmentCenterTop();
		this.figureView.AnchorCenterTop();
		this.figureView.SetSize(this.yn, 1600f);
		this.figureView.SetCenter(1f, 0.5f);
		this.figureView.SetScale(1f, 1f, 0.1f);
		this.SetSSAView(tAnimation, 1);
		this.mStormImage = this.figureView.AddView<ZUIImage>("first strom");
		this.mStormImage.AlignmentCenterTop();
		this.mStormImage.AnchorCenterTop();
		this.mStormImage.SetColor(16755200u);
		this.mStormImage.SetSize(this.figureView.GetSize());
		this.mStormImage.SetCenter(0.5f, 1f);
		this.mStormImage.SetScale(1f, 1f);
		this.mStormImage.SetDepth(-150f);
		this.isAttackStart = true;
		this.mStromColliderImage = null;
	}
	protected virtual void SetSSAView(SsAnimation[] anim, int tLoop)
	{
		ZUIView tView = this.mOwner.rootOfRoot.AddView<ZUIView>("sssptest");
		tView.AlignmentCenter();
		tView.AnchorCenter();
		tView.SetSize(this.mOwner.rootOfRoot.GetSize());
		tView.SetDepth(-600f);
		this.ssSprite = tView.gameObject.AddComponent<SsSprite>();
		// The animation view hangs from the owner's rootOfRoot rather than rootView, so ActionEnd
		// must destroy it separately.
		this.PlayAnimation(anim[0], tLoop, this.mOwner.gameSpeed, this.ssSprite);
		this.mSspOwnerView = tView;
	}
	private void FirstStromFinishDelegate(ZUITransition t)
	{
		// Clears its own finish delegate so it runs once, then adds a collider image with an edge
		// strip yn wide.
		this.mStormImage.transition.SetOnFinishDelegate(null);
		this.mCollicerPoint = this.mStormImage.GetLocation();
		this.mStromColliderImage = this.figureView.AddView<ZUIImage>("strom collider");
		this.mStromColliderImage.AlignmentCenterBottom();
		this.mStromColliderImage.AnchorLeftBottom();
		this.mStromColliderImage.SetSize(this.mOwner.mRoot.GetSize());
		this.mStromColliderImage.SetColor(2852192255u);
		this.mStromColliderImage.SetDepth(-170f);
		ZUIImage tEdgeImage = this.mStromColliderImage.AddView<ZUIImage>();
		tEdgeImage.AlignmentLeftBottom();
		tEdgeImage.AnchorRightBottom();
		tEdgeImage.SetSize(this.yn, this.mStromColliderImage.GetSize().y);
		tEdgeImage.SetColor(2868838655u);
		this.isAttackStart = true;
	}
	protected virtual void ActionEnd()
	{
		// Each view is set to null after it is destroyed, so a second call does nothing.
		if (this.mSspOwnerView != null)
		{
			this.mSspOwnerView.Destroy();
			this.mSspOwnerView = null;
		}
		if (this.mParticleView != null)
		{
			this.mParticleView.Destroy();
			this.mParticleView = null;
		}
	}
	protected virtual void ActionLoop()
	{
	}
	public override bool Action()
	{
		this.ActionLoop();
		if (this.mMoveX < 0f)
		{
			this.ActionEnd();
			return false;
		}
		if (this.isAttackStart)
		{
			this.figureView.SetLocationX(this.figureView.GetLocation().x - this.yo);
			this.mMoveX -= this.yo;
			if (this.mCollisionFlg)
			{
				this.GetCollision();
			}
		}
		return true;
	}
	public override void GetCollision()
	{
		if (!this.isAttackStart)
		{
			return;
		}
		for (int i = 0; i < this.mOwner.mUnitList.Count; i++)
		{
			if (this.mOwner.mUnitList[i].site != 1)
			{
				if (!(this.mOwner.mUnitList[i] is PN_UnitFortress))
				{
					PN_UnitMonster tMonster = (PN_UnitMonster)this.mOwner.mUnitList[i];
					// Skips state -1, the rolling attack state and states above 13.
					if (tMonster.mUnitState != -1)
					{
						if (tMonster.mUnitState != PN_Unit.STATE_ROLLING_ATTACK)
						{
							if (tMonster.mUnitState <= 13)
							{
								Vector2 location = this.figureView.GetLocation();
								// stormX is the strip's leading edge. A monster centred at 200
								// with a collision width of 60 spans 170..230 and is hit while the
								// edge is strictly inside that span; with 10-unit steps this can
								// happen on several frames in a row.
								float stormX = location.x - this.yn;
								float monsterLeft = tMonster.GetCollisionCenter().x - tMonster.monster.collision.x * 0.5f;
								float monsterRight = tMonster.GetCollisionCenter().x + tMonster.monster.collision.x * 0.5f;
								if (monsterLeft < stormX && stormX < monsterRight)
								{
									this.SendDamegeMonster(tMonster);
								}
							}
						}
					}
				}
			}
		}
	}
	protected virtual void SendDamegeMonster(PN_UnitMonster tMonster)
	{
		tMonster.ReceiveDamageByKyoshin(this.mDamage, this.mHitEffect - 1, this.mKnockBack, 10);
	}
}
