/*
 * Runs a time skill that, after a countdown clip ends, stops units, sets skillStopFrame and takes
 * time from the battle limit in steps. Each step subtracts 30 from limitTime and spawns a particle
 * effect that STEAL_DATA moves toward the boss over eight seconds. The skill ends once its frame
 * count has run out and every step has been taken. It then clears skillStopFrame, restores the
 * boss depth, clears the particle effects' timers and removes the time-back view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PN_Effect_FastForward : PN_Effect
{
	/// <summary>
	/// Tracks one moving object: an image eased toward a target, or an effect stepped toward it.
	/// Both use one frame counter at 30 frames per second, capped at 8 seconds.
	/// </summary>
	class STEAL_DATA{
		private ZUIImage mImage;
		private PN_Effect mEffect;
		private Vector2 firstPos;

		private int factorTime;
		private const float factorTimeMax = 8.0f;

		public STEAL_DATA(){
			factorTime		= 0;
		}

		public float lifeTime{
			get{
				return factorTimeMax;
			}
		}

		public ZUIImage image{
			set{
				mImage		= value;
				firstPos	= value.GetLocation();
			}
		}

		public PN_Effect effect{
			set{
				mEffect		= value;
			}
		}

		public void RefreshPos( Vector2 tDest ){
			if (mImage != null)
			{
				factorTime++;
				// Example: frame 30 gives 1 second, halved to 0.5 before easing; the halving maps
				// 0–2 seconds onto 0–1.
				float	lLeaptime	= factorTime / 30.0f;
				///終了
				if (lLeaptime >= factorTimeMax)
				{
					lLeaptime	= factorTimeMax;
					mImage.SetLocation( tDest );
					return;
				}
				///0～1に正規化
				float	lLeap	= lLeaptime * 0.5f;
				//上記の数値のカーブに変化
				lLeap			= ZUIEasing.GetCurve( lLeap, ZUICurve.EaseInOut );
				//座標取得
				float	lCalPosx	= ((tDest.x - firstPos.x) * lLeap) + firstPos.x;
				float	lCalPosy	= ((tDest.y - firstPos.y) * lLeap) + firstPos.y;
				//アニメーションさせよう(座標移動)

				mImage.SetLocation( lCalPosx, lCalPosy);
			}
			if (mEffect != null) {
				// When both an image and an effect are set, this counter advances twice per call.
				factorTime++;
				float	lLeaptime	= factorTime / 30.0f;

				///終了
				if (lLeaptime >= factorTimeMax)
				{
					// On the final frame, the effect is placed at the target with y negated and
					// its mTimer cleared.
					tDest.y			*= -1;
					mEffect.SetLocation( tDest );
					mEffect.mTimer = 0;
					return;
				}

				// Remaining seconds. Each call moves the effect by the current gap divided by this
				// value; at 1 second, for example, that is the gap over 7.
				float lLeap = factorTimeMax - lLeaptime;

				Vector2 movVec = tDest - mEffect.rootView.GetLocation();

				movVec /= lLeap;
				mEffect.Move (movVec.x, movVec.y);
			}
		}

		public void Destroy(){
			if (mImage != null)
			{
				mImage.Destroy ();
			}
		}
		public void StopEffect(){
			if (mEffect != null) {
				mEffect.mTimer	= 0;
			}
		}
	}

	/// <summary>
	/// A step is taken when mStealWait exceeds this value, which is every sixth frame.
	/// </summary>
	private const int COUNT_DOWN_MAX				= 5;
	private const float BOSS_SKILL_DEPTH			= -25.0f;

	private int mEffectTime;
	private int mUnitStopTime;

	private int mStealTime;

	private ZUIView mCountDownNumber;
	private float mBossDepshSave;
	private int mStealWait;

	private bool isHitTest;

	private ZUIImage mScreenView;
	List<STEAL_DATA> mStealImageList	= new List<STEAL_DATA>();

	private ZUIView mTimeBackSSAView;
	private SsSprite mTimeBackSSASprite;
	private SsAnimation mTimeBackSSA;

	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, __hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		//エフェクト発生
		//スキルの生成
		dbgout("PN_Effect_FastForward CreateAttackEffect");
		rootView					= tBG.AddView<ZUIView>("BOSS SKILL Effect");
		rootView.AlignmentCenterTop ();
		rootView.AnchorCenter ();
		rootView.SetSize(96f, 96f);
		rootView.SetCenter(0.5f, 0.5f);
		rootView.SetScale(tScale, tScale, 1f);

		position										= x;
		line											= y;

		figureView										= rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentRightCenter();
		figureView.AnchorRightCenter();
		figureView.SetSize(96f, 96f);
		figureView.SetCenter(1f, 0.5f);
		figureView.SetScale(1f, 1f, 0.1f);

		mCountDownNumber				= mOwner.GetScaleingLayer().AddView<ZUIView> ("ssa view");
		mCountDownNumber.AlignmentCenter ();
		mCountDownNumber.AnchorCenter ();
		mCountDownNumber.SetDepth (-110f);

		ssSprite				= mCountDownNumber.AddComponent<SsSprite>();

		ssSprite.Animation	= tAnimation[0];
		ssSprite.PlayCount	= 1;
		ssSprite.Play();


		// parameter[0] is in seconds: 5 gives 150 frames of skill time and a unit stop value of 5.
		// parameter[1] is the number of steal steps.
		mEffectTime											= (int)tSkillData.parameter[0] * 30;
		mStealTime											= (int)(tSkillData.parameter[1]);
		mUnitStopTime										= (int)tSkillData.parameter[0];

		mTimeBackSSAView					= mOwner.pauseAndTimeUI.rootView.AddView<ZUIView> ("effect ssa");
		mTimeBackSSAView.AlignmentCenter ();
		mTimeBackSSAView.AnchorCenter ();
		mTimeBackSSAView.SetDepth (0.5f);

		mTimeBackSSASprite						= mTimeBackSSAView.AddComponent<SsSprite>();
		// Stored now, but started only when the countdown clip finishes.
		mTimeBackSSA							= tAnimation [1];
	}

	protected override void DestroyEx(){

		if (mScreenView != null) {
			// Only the overlay is removed here; Action removes the time-back view when it ends.
			mScreenView.DestroyImmediate ();
		}
	}
	public override bool Action()
	{
		// Until the countdown clip has finished, nothing happens and the effect stays alive.
		if (!ssSprite.IsPlaying())
		{
			// Runs on every frame after the countdown, so units that later leave the excluded
			// states are stopped too.
			HitTest();

			if (mCountDownNumber != null) {
				mCountDownNumber.Destroy ();
				mCountDownNumber			= null;
			}
			// One-time setup on the first frame after the countdown.
			if(isHitTest == false)
			{
				isHitTest					= true;
				mOwner.skillStopFrame		= mEffectTime;
				mScreenView					= mOwner.mRoot.AddView<ZUIImage>("skill screen");
				mScreenView.SetSize(mOwner.mRoot.GetSize());
				mScreenView.AlignmentCenter();
				mScreenView.AnchorCenter();
				mScreenView.SetColor(0x558811FF);
				mScreenView.SetDepth(-45.0f);

				mBossDepshSave				= mOwnerBoss.rootView.depth;
				// Moves the boss to a fixed depth for the skill; the saved depth is restored when
				// it ends.
				mOwnerBoss.rootView.depth	= BOSS_SKILL_DEPTH;

				mTimeBackSSASprite.Animation	= mTimeBackSSA;
				mTimeBackSSASprite.PlayCount	= 0;
				mTimeBackSSASprite.Play();

			}

			if (mStealTime > 0)
			{
				mStealWait++;

				if (mStealWait > COUNT_DOWN_MAX)
				{
					dbgout("steal Time let:" + mOwner.limitTime);
					mStealWait				= 0;
					// Example: a parameter[1] of 3 takes 90 off limitTime in 3 steps, on frames 6,
					// 12 and 18 after the countdown.
					mOwner.limitTime			-= 30;
					mStealTime--;

					STEAL_DATA	lStealImage		= new STEAL_DATA();

					float lx				= mOwner.GetGameScreenLeft() + ((40f) / mOwner.mScaleMove);
					float ly				= 319f * (mOwner.mScaleMove * mOwner.mScaleMove);

					var	lEff	= new PN_Effect();
					lEff.Create (mOwner, null, mOwner.GetEffectLayer (), 1, lx, ly, -170f, 0, 2f, 2f, 0, null);
					var lPart	= lEff.figureView.AddView <ZUIParticle>("particle view");
					lPart.SetParticleObject (mOwner.mBossSkillParticleList [0]);
					lPart.AlignmentCenter ();
					lPart.AnchorCenter ();
					lEff.mTimer			= 600;
					lStealImage.effect	= lEff;

					// The battle's effect list holds the particle effect; this class only moves it
					// through STEAL_DATA.
					mOwner.mEffectList.Add (lEff);

					lEff.rootView.name	= "STEAL EFFECT";

					mStealImageList.Add(lStealImage);
				}
			}

			foreach (var imageData in mStealImageList)
			{
				//座標更新
				imageData.RefreshPos(mOwnerBoss.GetCollisionCenter());
			}

			//カウントDown
			mEffectTime--;

			// Both conditions are needed, so pending steps keep the skill running past
			// mEffectTime.
			if (mEffectTime < 0 && mStealTime <= 0)
			{
				foreach (var imageData in mStealImageList)
				{
					imageData.StopEffect ();
				}
				//ゲーム進行開始
				mOwner.skillStopFrame		= 0;
				//深度は戻す
				mOwnerBoss.rootView.depth	= mBossDepshSave;

				if (mTimeBackSSAView != null)
				{
					mTimeBackSSAView.Destroy ();
				}
				//終了
				return	false;
			}
		}
		return	true;
	}

	/// <summary>
	/// Has no site check. Any non-fortress unit that is not appearing, past the action states,
	/// already stopped or a boss gets ReceiveStopTimeSkill with the seconds from parameter[0].
	/// </summary>
	private void HitTest()
	{
		for (int i = 0; i < mOwner.mUnitList.Count; i++)
		{
			//砦
			if (mOwner.mUnitList[i] is PN_UnitFortress)
			{
				continue;
			}
			//兵士
			PN_UnitMonster	lMonster	= ((PN_UnitMonster)mOwner.mUnitList[i]);

			if (lMonster.mUnitState > (int)GameSys.Unit.unitState.__STATE_ACTION)
			{
				continue;
			}
			if (lMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_APPEAR)
			{
				continue;
			}
			if ( lMonster.mUnitState == PN_Unit.STATE_MOVE_STOP_STOP )
			{
				continue;
			}
			//2014/11/11ボス限定無敵追加
			if (lMonster.monster.master.boss_flg != 0)		// BOSSは無敵
			{
				continue;
			}

			//プレイヤーキャラクターを停止させる。
			lMonster.ReceiveStopTimeSkill( mUnitStopTime );
		}
	}
}
