/*
 * Boss drum skill built on PN_Effect_SandStorm's hooks. SetSSAView stores the animations and, when
 * a global "shot" object exists, adds a shot view and an optional particle under the boss.
 * SetParameta reads a duration and a buff percentage. ActionLoop waits 25 calls, then plays
 * animation 2 once on the shot view and keeps it pinned to the boss's shot transform. Once the
 * attack has started, GetCollision scales up and buffs monsters within mColWidth to the left of
 * the figure. ActionEnd removes the shot view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Effect_BellyDrum : PN_Effect_SandStorm
{
	private enum PAT
	{
		_END,
		_LOOP,
		_SHOCK_WAVE
	}

	private const string SHOT_OBJ_PATH = "Translate/Figure/root/sp_center/null/body/shot";

	private float mTime;

	private float mBuff;

	private int mShockWaveInterval;

	private bool mbShockWave;

	private GameObject mShotObj;

	private ZUIView mShotView;

	private SsAnimation[] mAnimation;

	protected float mColWidth = 300f;

	protected float mMoveSpeed = 200f;

	protected override void SetSSAView(SsAnimation[] anim, int tLoop)
	{
		mAnimation = anim;
		mShotObj = GameObject.Find("shot");
		if (!(mShotObj == null))
		{
			mShotView = mOwnerBoss.rootView.AddView<ZUIView>("shot view");
			mShotView.AlignmentCenter();
			mShotView.AnchorCenter();
			mShotView.SetScale(mOwnerBoss.monster.scale);
			mShotView.SetLocationX(mShotView.location.x);
			if (mOwner.mBossSkillParticleList[0] != null)
			{
				mParticleView = mOwnerBoss.rootView.AddView<ZUIParticle>();
				mParticleView.SetDepth(-30f);
				mParticleView.SetParticleObject(mOwner.mBossSkillParticleList[0]);
				((UnityEngine.Object)mParticleView).name = "Skill Particle";
				mParticleView.AlignmentCenter();
				mParticleView.AnchorCenter();
				mParticleView.SetLocation(mShotView.location);
			}
		}
	}

	private void StatAnimFinish(SsSprite tSsp)
	{
		tSsp.Animation = mAnimation[0];
		tSsp.PlayCount = 1;
		tSsp.Play();
	}

	private void SetEffectPos()
	{
		Transform transform = mOwnerBoss.rootView.transform.FindChild("Translate/Figure/root/sp_center/null/body/shot");
		if (mShotView != null && transform != null)
		{
			Vector3 position = transform.position;
			// The shock wave is drawn 1.5 below the boss root's z, whatever depth the shot
			// transform has.
			position.z = mOwnerBoss.rootView.transform.position.z - 1.5f;
			mShotView.gameObject.transform.position = position;
		}
	}

	protected override void SetParameta(PN_P_MonsterData.BossSkill tSkillData)
	{
		dbgout("PN_Effect_BellyDrum");
		mTime = tSkillData.parameter[0];
		// Percentage to multiplier: a parameter of 20 gives 1.2.
		mBuff = 1f + tSkillData.parameter[1] / 100f;
	}

	private bool IsBeginShowckWave()
	{
		if (mbShockWave || mShotView == null)
		{
			return false;
		}
		// Returns false for the first 25 calls while counting up, then true from the 26th. Without
		// a shot view it never returns true.
		if (mShockWaveInterval < 25)
		{
			mShockWaveInterval++;
			return false;
		}
		return true;
	}

	private bool BeginShockWave()
	{
		int tAnimationCount = mAnimation.Length;
		int tShockWaveIndex = 2;
		// Index 2 must lie within 0..Length-1, so at least three animations are needed. Otherwise
		// the attempt fails, mbShockWave stays false, and it is retried on every ActionLoop.
		if (!PN_CommonUtility.RangeEqualOn(0f, tShockWaveIndex, tAnimationCount - 1))
		{
			return false;
		}
		SsAnimation tAnimation = mAnimation[tShockWaveIndex];
		// Replaces the inherited ssSprite, so IsPlayAnimation now reports on the shock-wave
		// sprite.
		ssSprite = mShotView.gameObject.AddComponent<SsSprite>();
		PlayAnimation(tAnimation, 1, mOwner.gameSpeed, ssSprite);
		SetEffectPos();
		mbShockWave = true;
		return true;
	}

	protected override void ActionLoop()
	{
		if (IsBeginShowckWave())
		{
			BeginShockWave();
		}
		else if (mbShockWave)
		{
			SetEffectPos();
		}
	}

	protected override void ActionEnd()
	{
		base.ActionEnd();
		if (!(mShotView == null))
		{
			mShotView.Destroy();
			mShotView = null;
			mShotObj = null;
		}
	}

	private int GetDeckIndex(PN_UnitMonster tMonster)
	{
		// Returns the first deck slot whose monster id matches. Both a missing owner and no match
		// yield 0, the same as slot 0.
		if (mOwner == null)
		{
			return 0;
		}
		for (int i = 0; i < mOwner.mEnemyDeckTable.Length; i++)
		{
			if (mOwner.mEnemyDeckTable[i].monsterId == tMonster.monster.masterId)
			{
				return i;
			}
		}
		return 0;
	}

	private IEnumerator ScalingMonster(PN_UnitMonster tMonster)
	{
		float tScale = 1f;
		float tMaxScale = 1.5f;
		float tMax = tMaxScale - tScale;
		// Each step adds a third of 0.5 and clamps at 1.5. Every step waits 0.25 s plus a frame,
		// and the loop stops once the scale reaches 1.5.
		float tAdd = tMax / 3f;
		while (true)
		{
			tScale += tAdd;
			tScale = Mathf.Clamp(tScale, 1f, tMaxScale);
			tMonster.MorphIntoScale(tScale);
			yield return new WaitForSeconds(0.25f);
			if (tScale >= 1.5f)
			{
				break;
			}
			yield return null;
		}
	}

	public override void GetCollision()
	{
		if (!isAttackStart)
		{
			return;
		}
		for (int i = 0; i < mOwner.mUnitList.Count; i++)
		{
			// Only units off site 0 that are not the fortress and are in state 13 or lower are
			// checked.
			if (mOwner.mUnitList[i].site != 0 && !(mOwner.mUnitList[i] is PN_UnitFortress))
			{
				PN_UnitMonster tMonster = (PN_UnitMonster)mOwner.mUnitList[i];
				if (!(tMonster.mUnitState > 13))
				{
					Vector2 location = figureView.GetLocation();
					float tLeftX = location.x - mColWidth;
					float x = location.x;
					// Open range: with the figure at x 800, only centres strictly between 500 and
					// 800 count.
					if (tLeftX < tMonster.GetCollisionCenterX() && tMonster.GetCollisionCenterX() < x)
					{
						// Runs on mShotView, so the shot view must exist here. A monster inside
						// the range on several calls gets a new coroutine and buff each time.
						mShotView.StartCoroutine(ScalingMonster(tMonster));
						tMonster.ReceiveBellyDorum(mTime, mBuff, GetDeckIndex(tMonster));
					}
				}
			}
		}
	}
}
