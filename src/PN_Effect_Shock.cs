/*
 * Strikes a single target that is re-chosen every frame in order of preference: the monster
 * highest above the ground, then the owner's front monster on screen, then ownFortress. On the
 * first frame with a target it damages that target, damages and paralyzes monsters within mRange
 * horizontally, and starts the shock animation. When that animation finishes, the cloud animation
 * plays once, and its finish clears mLooping so that Action returns false. Until then rootView
 * follows the current target.
 */
using System;
using UnityEngine;

public class PN_Effect_Shock : PN_Effect
{
	private enum ANIM
	{
		_FIRST,
		_ATTACK
	}
	private float mRange;
	private float mStopTime;
	private float mAlphaState = 0.5f;
	private bool mLooping = true;
	private ZUIImage mRayImage;
	private ZUIImage mColliderImage;
	private PN_UnitMonster mHightestMonster;
	private PN_UnitFortress mFortress;
	private ZUIView mCloudView;
	private SsSprite mCloudSprite;
	private SsAnimation[] mAnimation;
	private bool isAttack;
	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, PN_Effect.__hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		this.dbgout("PN_Effect_Shock CreateAttackEffect");
		// Parameter [0] is the half-width of the area, [1] the damage and [2] the paralysis time.
		this.mRange = tSkillData.parameter[0];
		this.mDamage = tSkillData.parameter[1];
		this.mStopTime = tSkillData.parameter[2];
		this.mAnimation = tAnimation;
		this.rootView = tBG.AddView<ZUIView>("BOSS SKILL Effect");
		this.rootView.AlignmentCenterTop();
		this.rootView.AnchorCenter();
		this.rootView.SetSize(30f, 800f);
		this.rootView.SetCenter(0.5f, 0.5f);
		this.position = x;
		this.line = y;
		this.rootView.SetLocation(x, y);
		this.rootView.depth = depth;
		this.figureView = this.rootView.AddView<ZUIView>("Figure");
		this.figureView.AlignmentRightCenter();
		this.figureView.AnchorRightCenter();
		this.figureView.SetSize(1f, 1f);
		this.figureView.SetCenter(1f, 0.5f);
		this.figureView.SetScale(1f, 1f, 0.1f);
		this.mRayImage = this.rootView.AddView<ZUIImage>();
		this.mRayImage.SetColor(2868903680u);
		this.mRayImage.SetAlpha(0f);
		this.mRayImage.AlignmentCenter();
		this.mRayImage.AnchorCenter();
		this.mRayImage.SetSize(this.rootView.GetSize());
		this.mColliderImage = this.mRayImage.AddView<ZUIImage>();
		this.mColliderImage.SetColor(2852192000u);
		this.mColliderImage.SetAlpha(0f);
		this.mColliderImage.AlignmentCenter();
		this.mColliderImage.AnchorCenter();
		// The collider image is 2 * mRange wide, matching the area that GetCollision tests.
		this.mColliderImage.SetSize(this.mRange * 2f, this.rootView.GetSize().y);
		// The cloud sits on the scaling layer rather than on rootView, so it does not follow the
		// target; CloudEndFinish destroys it.
		this.mCloudView = this.mOwner.GetScaleingLayer().AddView<ZUIView>("skill cloud view");
		this.mCloudView.SetCenter(this.mOwner.GetScaleingLayer().center.x, this.mOwner.GetScaleingLayer().center.y);
		this.mCloudView.AlignmentCenterTop();
		this.mCloudView.AnchorCenterTop();
		SsSprite ssSprite = this.mCloudView.AddComponent<SsSprite>();
		ssSprite.Animation = tAnimation[0];
		ssSprite.PlayCount = 0;
		ssSprite.Play();
		this.mCloudSprite = ssSprite;
	}
	public override bool Action()
	{
		this.mFortress = null;
		this.mHightestMonster = this.SelectHighestPositionMonster();
		if (this.mHightestMonster == null)
		{
			this.mHightestMonster = this.SelectGroundMonster();
			if (this.mHightestMonster == null)
			{
				this.mFortress = this.mOwner.ownFortress;
			}
		}
		// Both are null only when no monster qualifies and ownFortress is null.
		if (this.mHightestMonster == null && this.mFortress == null)
		{
			this.mRayImage.alpha = 0f;
		}
		else
		{
			this.mAlphaState += 0.02f;
			if (this.mHightestMonster != null)
			{
				this.rootView.SetLocation(this.mHightestMonster.rootView.location);
			}
			else if (this.mFortress != null)
			{
				this.rootView.SetLocation(this.mFortress.rootView.location);
			}
			// isAttack limits the damage and the shock animation to the first frame that has a
			// target.
			if (!this.isAttack)
			{
				this.isAttack = true;
				this.mAlphaState = 1f;
				this.GetCollision();
				ZUIView tShockView = this.rootView.AddView<ZUIView>("shock View");
				tShockView.AlignmentCenter();
				tShockView.AnchorCenter();
				tShockView.SetDepth(-100f);
				SsSprite ssSprite = tShockView.AddComponent<SsSprite>();
				ssSprite.Animation = this.mAnimation[1];
				ssSprite.PlayCount = 1;
				ssSprite.AnimationFinished = new SsSprite.AnimationCallback(this.AttackAnimFinish);
				ssSprite.Play();
			}
		}
		return this.mLooping;
	}
	public override void GetCollision()
	{
		// The cast happens before the multiply: 1.5 seconds becomes 1 * 30 = 30 frames.
		int paralyzeFrames = (int)this.mStopTime * 30;
		float rangeLeft = this.rootView.location.x - this.mRange;
		float rangeRight = this.rootView.location.x + this.mRange;
		// The chosen monster is damaged here, and again in the loop below if it overlaps the area
		// and is not paralyzed.
		if (this.mHightestMonster != null)
		{
			this.mHightestMonster.ReceiveNonEffectDamage(null, this.mDamage);
		}
		else if (this.mFortress != null)
		{
			this.mFortress.ReceiveDamageByCannon(null, this.mDamage, 0, false, 0);
		}
		for (int i = 0; i < this.mOwner.mUnitList.Count; i++)
		{
			if (this.mOwner.mUnitList[i].site != 1)
			{
				if (!(this.mOwner.mUnitList[i] is PN_UnitFortress))
				{
					PN_UnitMonster tMonster = (PN_UnitMonster)this.mOwner.mUnitList[i];
					if (tMonster.mUnitState <= 13)
					{
						if (tMonster.mUnitState != -1)
						{
							if (tMonster.mUnitState != PN_Unit.STATE_PARALYSIS)
							{
								float monsterLeft = tMonster.GetCollisionCenterX() - tMonster.monster.collision.x * 0.5f;
								float monsterRight = tMonster.GetCollisionCenterX() + tMonster.monster.collision.x * 0.5f;
								// Open-interval overlap: with rootView at x 400 and mRange 100 the
								// area is 300..500, so a monster spanning 490..550 is hit and one
								// spanning 500..560 is not.
								if (rangeLeft < monsterRight && rangeRight > monsterLeft)
								{
									tMonster.ReceiveNonEffectDamage(null, this.mDamage);
									tMonster.ReceiveParalyzed(paralyzeFrames);
								}
							}
						}
					}
				}
				else if (this.mFortress == null)
				{
					// Reached for fortress entries not on side 1 when a monster was the target;
					// each such entry deals the damage to ownFortress.
					this.mOwner.ownFortress.ReceiveDamageByCannon(null, this.mDamage, 0, false, 0);
				}
			}
		}
	}
	private PN_UnitMonster SelectHighestPositionMonster()
	{
		PN_UnitMonster result = null;
		// Starts at 1 and compares strictly, so only monsters more than 1 above the ground
		// qualify, and a tie keeps the earliest in the list.
		float highest = 1f;
		for (int i = 0; i < this.mOwner.mUnitList.Count; i++)
		{
			if (this.mOwner.mUnitList[i].site != 1)
			{
				if (!(this.mOwner.mUnitList[i] is PN_UnitFortress))
				{
					PN_UnitMonster tMonster = (PN_UnitMonster)this.mOwner.mUnitList[i];
					if (tMonster.mUnitState <= 13)
					{
						if (tMonster.mUnitState != -1)
						{
							if (tMonster.monster.master.height_from_the_ground > highest)
							{
								highest = tMonster.monster.master.height_from_the_ground;
								result = tMonster;
							}
						}
					}
				}
			}
		}
		return result;
	}
	private PN_UnitMonster SelectGroundMonster()
	{
		PN_UnitMovable monsterScreenFrontPosition = this.mOwner.GetMonsterScreenFrontPosition(0);
		if (monsterScreenFrontPosition != null)
		{
			return (PN_UnitMonster)monsterScreenFrontPosition;
		}
		return null;
	}
	/// <summary>
	/// Replaces the finished shock with a single play of the cloud animation, whose own finish ends
	/// the effect.
	/// </summary>
	private void AttackAnimFinish(SsSprite ssp)
	{
		if (this.mCloudSprite != null)
		{
			this.mCloudSprite.Animation = this.mAnimation[0];
			this.mCloudSprite.PlayCount = 1;
			this.mCloudSprite.AnimationFinished = new SsSprite.AnimationCallback(this.CloudEndFinish);
			this.mCloudSprite.Play();
		}
	}
	private void CloudEndFinish(SsSprite ssp)
	{
		this.mLooping = false;
		this.mCloudView.Destroy();
	}
}
