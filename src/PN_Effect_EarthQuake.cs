/*
 * Shakes the battle's root view for a fixed number of frames while damaging and quaking units each
 * frame. Construction saves the root's starting location. Action counts stopTime down, offsets the
 * root from that saved spot in a six-frame pattern and calls GetCollision. When the count runs
 * out, it restores the location and removes the view attached to the boss.
 */
using UnityEngine;

public class PN_Effect_EarthQuake : PN_Effect
{
	private float				mStopTime;

	ZUIView						mQuakeView;
	Vector2						mFirstPos;

	private ZUIView				mEffectSSAView;

	/// <summary>
	/// Frames left to shake. Construction sets it to 150 whatever the skill parameter says.
	/// </summary>
	private int stopTime			= 120;

	/// <summary>
	/// Divisor for fortress damage, set to the starting stopTime so that fortress hits add up to
	/// about mDamage over the quake; for example, 300 over 150 frames gives 2 per frame.
	/// </summary>
	private float tAnimationFrame	= 1;

	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, __hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		//エフェクト発生
		//スキルの生成
		dbgout("PN_Effect_EarthQuake CreateAttackEffect");
		rootView = tBG.AddView<ZUIView>("BOSS SKILL Effect");
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		rootView.SetSize(96f, 96f);
		rootView.SetCenter (0.5f, 0.5f);
		rootView.SetScale(tScale, tScale, 1f);

		position											= x;
		line												= y;

		mDamage												= tSkillData.parameter[1];
		figureView											= rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentRightCenter();
		figureView.AnchorRightCenter();
		figureView.SetSize(96f, 96f);
		figureView.SetCenter(1f, 0.5f);

		figureView.SetScale(1f, 1f, 0.1f);
		mQuakeView											= tOwner.mRoot;
		// Saved so that every shake offset is applied from the same base and the last frame can
		// put the root back exactly.
		mFirstPos											= mQuakeView.GetLocation();
		mStopTime											= tSkillData.parameter[1];
		stopTime											= (int)mStopTime * 30;
		stopTime											= 150;
		mEffectSSAView										= tOwnerBoss.rootView.AddView<ZUIView>("effect ssa view");
		mEffectSSAView.AlignmentCenter();
		mEffectSSAView.AnchorCenter();
		mEffectSSAView.SetDepth(-80f);
		mEffectSSAView.SetScale(tOwnerBoss.monster.scale);
		//adhoc
		tAnimationFrame = stopTime;
	}

	public override bool Action()
	{
		// While an animation is still playing, Action returns false without counting down.
		if (IsPlayAnimation())
		{
			return	false;
		}

		//行動中
		stopTime--;

		if (stopTime > 0){

			// Remaining time in seconds at 30 frames per second. For example, 149 frames gives
			// about 4.97, which reaches ReceiveQuake as 4.
			mStopTime						= stopTime / 30f;

			// stopTime % 6 walks a six-frame cycle: values 0 and 3 stay at rest, and the others
			// offset the view by 10 on both axes.
			int	lNo	= stopTime % 6;
			var		newPos	= mFirstPos;

			switch(lNo)
			{
			case	0	:	//  0
				break;
			case	1	:	//  90°
				newPos.x	-= 10;
				newPos.y	-= 10;
				break;
			case	2	:	//180°
				newPos.x	-= 10;
				newPos.y	+= 10;
				break;
			case	3	:	//270°
				break;
			case	4	:	//360°
				newPos.x	+= 10;
				newPos.y	-= 10;
				break;
			case	5	:	//450°
				newPos.x	+= 10;
				newPos.y	+= 10;
				break;
			}

			mQuakeView.SetLocation (newPos);

			GetCollision();
			return	true;
		}
		else{
			mQuakeView.SetLocation(mFirstPos);
			if (mEffectSSAView != null) {
				mEffectSSAView.Destroy ();
			}
		}

		return	false;
	}


	public override void GetCollision()
	{
		if (IsPlayAnimation())
		{
			return;
		}

		// 150 / gameSpeed, so 1.0 gives 150 and 2.0 gives 75, kept within 1 to 1000.
		int	lEffectTime	= (int)(150 / mOwner.gameSpeed);
		lEffectTime		= Mathf.Clamp(lEffectTime, 1, 1000);
		tAnimationFrame	= Mathf.Clamp(tAnimationFrame, 1, 1000);
		float mSoukaiDamage = mDamage / tAnimationFrame;

		for(int i = 0; i < mOwner.mUnitList.Count; i++)
		{

			bool	unitHit		= true;

			//来襲隊からのダメージはない
			if (mOwner.mUnitList[i].site == (int)GameSys.Game.site._PLAYER)
			{
				// Player-site units take no damage, but monsters among them still get ReceiveQuake
				// below.
				unitHit			= false;
			}
			//砦
			if (mOwner.mUnitList[i] is PN_UnitFortress)
			{
				PN_UnitFortress	lFort	= ((mOwner.mUnitList[i]) as PN_UnitFortress);
				//ダメージを与える

				if( unitHit == true )
					lFort.ReceiveDamageWaitRateSplit(null, mSoukaiDamage, 0, false, 0);
			}
			//兵士
			else
			{
				PN_UnitMonster	lMonster	= ((PN_UnitMonster)mOwner.mUnitList[i]);
				//自分じゃないとき
				if (lMonster.mUnitState > (int)GameSys.Unit.unitState.__STATE_ACTION)
				{
					continue;
				}
				if(lMonster.monster.battleType == 3){		// 攻撃ユニットでは操作できない
					continue;
				}
				if (lMonster.mUnitState == PN_Unit.STATE_QUAKE || lMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_APPEAR)
				{
					continue;
				}
				if (lMonster.monster.master.boss_flg != 0)		// BOSSは無敵
				{
					continue;
				}

				//2014/10/28ここから修正記述
				if (unitHit == true)
				{
					// Monsters take the full mDamage each frame, not the split value fortresses
					// get.
					lMonster.ReceiveDamageByKyoshin(mDamage, mHitEffect - 1, 0, lEffectTime);
				}
				//ここまで修正記述
				lMonster.ReceiveQuake((int)mStopTime);
			}
		}
	}
}
