/*
 * Throws a rock sprite along a ballistic arc, breaks it once it passes a fixed y, and damages the
 * monsters touching it at that moment. CreateAttackEffect computes the starting velocity and the
 * gravity. Action steps the position each frame until the break, and the break animation's finish
 * callback ends the effect.
 */
using System;
using UnityEngine;

public class PN_Effect_MassiveRock : PN_Effect
{
	private enum SSA_TYPE
	{
		USUALLY,
		BREAK
	}
	private const float ROCK_BREAK_Y = 699f;
	private float mHitRange = 50f;
	private float mHHitRange = 25f;
	private bool mActionReturn;
	private bool mBulletStart;
	private Vector2 mFirePower;
	private Vector2 mGravityVec;
	private int mHitTimeCount;
	private SsAnimation mBreakAnime;
	private SsSprite mRockSssp;
	public float hitrange
	{
		get
		{
			return this.mHitRange;
		}
	}
	public float hhitrange
	{
		get
		{
			return this.mHHitRange;
		}
	}
	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, PN_Effect.__hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		this.dbgout("PN_Effect_MassiveRock Create");
		// Parameter [1] is the damage and [2] the hit range; hhitrange is half of it.
		this.mDamage = tSkillData.parameter[1];
		this.mHitRange = tSkillData.parameter[2];
		this.mHHitRange = this.mHitRange / 2f;
		this.rootView = tBG.AddView<ZUIView>("BOSS SKILL Effect");
		this.rootView.AlignmentCenterTop();
		this.rootView.AnchorCenter();
		this.rootView.SetSize(96f, 96f);
		this.rootView.SetCenter(0.5f, 0.5f);
		this.rootView.SetScale(tScale, tScale, 1f);
		this.rootView.SetLocation(x, y);
		this.position = x;
		this.line = y;
		this.figureView = this.rootView.AddView<ZUIView>("Figure");
		this.figureView.AlignmentRightCenter();
		this.figureView.AnchorRightCenter();
		this.figureView.SetSize(96f, 96f);
		this.figureView.SetCenter(1f, 0.5f);
		this.figureView.SetScale(1f, 1f, 0.1f);
		this.mRockSssp = this.figureView.gameObject.AddComponent<SsSprite>();
		// Without animations, mBulletStart and mActionReturn stay false, so Action returns false
		// on its first call.
		if (tAnimation == null)
		{
			return;
		}
		this.PlayAnimation(tAnimation[0], tLoop, tOwner.gameSpeed);
		this.mBreakAnime = tAnimation[1];
		float power = 40f * tScale;
		// At 210 degrees with scale 1, power 40 gives a per-frame step of about (-34.6, 20) and a
		// gravity vector of (0, -5.25); the frame count it outputs is replaced by 300 on the next
		// line.
		this.mFirePower = this.GetProjectPower(210f, power, 5.25f, 0f, out this.mHitTimeCount);
		this.mHitTimeCount = 300;
		this.mBulletStart = true;
		this.mActionReturn = true;
	}
	public override bool Action()
	{
		if (this.mBulletStart)
		{
			Vector2 location = this.rootView.location;
			location += this.mFirePower;
			// Subtracting the negative gravity adds 5.25 to y each frame, so the y step grows 20,
			// 25.25, 30.5 and so on, while x stays constant.
			this.mFirePower -= this.mGravityVec;
			// Tests the position from before this frame's step, so the step that crosses 699 is
			// drawn for one frame before the rock breaks.
			if (this.rootView.GetLocation().y > 699f)
			{
				this.mBulletStart = false;
				this.PlayAnimation(this.mBreakAnime, 1, this.mOwner.gameSpeed);
				this.mRockSssp.AnimationFinished = new SsSprite.AnimationCallback(this.BrakAnimationFinished);
				this.mRockSssp.UpdateCollider = true;
				this.GetCollision();
				return true;
			}
			this.rootView.SetLocation(location);
			this.mHitTimeCount--;
			return true;
		}
		// Stays true after the break until BrakAnimationFinished clears it.
		return this.mActionReturn;
	}
	public void BrakAnimationFinished(SsSprite sprite)
	{
		this.mActionReturn = false;
	}
	public override void GetCollision()
	{
		for (int i = 0; i < this.mOwner.mUnitList.Count; i++)
		{
			if (this.mOwner.mUnitList[i].site != 1)
			{
				if (!(this.mOwner.mUnitList[i] is PN_UnitFortress))
				{
					PN_UnitMonster tMonster = (PN_UnitMonster)this.mOwner.mUnitList[i];
					// Only units not on side 1, not fortresses, with a state of 13 or lower, and
					// whose sprite bounds intersect the rock are hit.
					if (tMonster.mUnitState <= 13)
					{
						SsSprite ssSpriteView = tMonster.GetSsSpriteView();
						if (this.mRockSssp.IntersectsByBounds(ssSpriteView, true))
						{
							ssSpriteView.DrawBoundingBox = true;
							// The last argument scales inversely with game speed: 150 at speed 1,
							// 100 at speed 1.5.
							tMonster.ReceiveDamageByKyoshin(this.mDamage, this.mHitEffect - 1, 0f, (int)(150f / this.mOwner.gameSpeed));
						}
					}
				}
			}
		}
	}
	private Vector2 GetProjectPower(float deg, float power, float gravity, float resist, out int oframe)
	{
		float cos = Mathf.Cos(deg * 0.0174532924f);
		float sin = Mathf.Sin(deg * 0.0174532924f);
		Vector2 result = Vector2.zero;
		result.x = power * cos;
		result.y = -power * sin;
		float riseTime = power * sin / gravity;
		oframe = (int)(riseTime * 2f);
		this.mGravityVec.x = resist;
		this.mGravityVec.y = -gravity;
		return result;
	}
}
