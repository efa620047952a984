/*
 * Pushes nearby enemy monsters toward larger x for a limited time, while a particle effect plays
 * beside the player fortress. No monster is pushed past the fortress held at mUnitFortress[1].
 * Initialize builds the particle views, starts the sound and enters Prepare, which moves straight
 * on to Attack. In Attack, each Action call runs OnFixedUpdateByAttack. That step switches to
 * Finish once the elapsed time passes the duration parameter or the fortress animation stops, and
 * Finish clears isRuning so Action returns false.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 扇風機
/// 近くの敵（複数）を一定距離ノックバックさせる
/// </summary>
public class PN_Ballet_ElectricFan : PN_Ballet
{
	enum eBalletState {
		None,
		Prepare,
		Attack,
		Finish,
	}
	/// <summary>
	/// Seconds spent in Attack, advanced by Time.fixedDeltaTime once per knockback step that does
	/// not end the skill.
	/// </summary>
	float	mElapsedTime;
	eBalletState	 mCurrentState;
	ZUIView mParticleRoot		= null;
	ZUIParticle mParticleView	= null;
	/// <summary>
	/// Value returned by Action; it becomes false only when Finish is entered.
	/// </summary>
	bool isRuning				= true;


	/******************************************************************************************************/
	protected override void Initialize()
	{
		
		//パーティクルの読み込みと再生
		GameObject	tParticlePrefab = LoadParticle( "particle" );
		if( tParticlePrefab != null ) {
			Vector2	tPartPos = mPlayerFortress.GetPartPosition( false , "shot" , 1f );
			mParticleRoot			= mPlayerFortress.rootView.AddView<ZUIView>( "mParticleRoot" );
			mParticleRoot.AlignmentCenterBottom();
			mParticleRoot.AnchorCenter();
			mParticleRoot.SetLocation( tPartPos.x + 50 , tPartPos.y + 30 );
			mParticleRoot.SetDepth( -20 );
			mParticleView			= mParticleRoot.AddView<ZUIParticle>( "mParticleView" );
			mParticleView.SetParticleObject( tParticlePrefab );
		}
		// 開始音を再生
		mSeSource = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Skill_base_fire1);
		// Reset before entering Prepare, because entering Prepare cascades into Attack in the same
		// call.
		mElapsedTime		= 0;
		SwitchState ( eBalletState.Prepare );
	}
	public override void Destroy()
	{
		base.Destroy();

		// Finish calls mParticleRoot.Destroy() but keeps the reference, so this check still passes
		// after Finish.
		if (mParticleRoot != null) {
			mParticleRoot.DestroyImmediate();
		}
	}
	
	
	/******************************************************************************************************/
	public override bool Action()
	{
		// None and Prepare do nothing here; Prepare never lasts past SwitchState, since entering
		// it switches to Attack at once.
		switch ( mCurrentState ) {
			case eBalletState.Attack :
				OnFixedUpdateByAttack();
				break;
			case eBalletState.Finish :
				break;
		}
		return isRuning;
	}
	
	void OnFixedUpdateByAttack()
	{
		PN_UnitFortress tFortress = mOwner.mUnitFortress[1];
	
		// Parameters are read as range distance, minimum push, maximum push and duration in
		// seconds.
		float	tDistance	= this.parameterF1;
		float	tMinPower	= this.parameterF2;
		float	tMaxPower	= this.parameterF3;
		float	tTime		= this.parameterF4;
		
		// Non-positive values fall back to 1 second and 100 units; for example, parameterF4 = 0
		// ends the skill on the first step after the elapsed time passes 1.0.
		if( tTime <= 0 ) {
			tTime	= 1.0f;
		}
		if( tDistance <= 0 ) {
			tDistance	= 100;
		}

		// 効果範囲内に敵がいて、ノックバック結果要因敵のX位置が小さくなる場合
		// 動かす
		foreach ( PN_Unit  tUnit in mOwner.mUnitList ) {
			// Exact type comparison, so subclasses of PN_UnitMonster are skipped along with every
			// other unit type.
			if( tUnit.GetType() != typeof(PN_UnitMonster) ) {
				continue;
			}
			
			PN_UnitMonster tMonster	= (PN_UnitMonster)tUnit;
			
			// 味方ならスルー
			if( tMonster.isEnemy == false ) {
				continue;
			}
			// 死亡ならスルー
			if( tMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_DEATH ) {
				continue;
			}
			// 出撃予定ならスルー
			if( tMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_APPEAR ) {
				continue;
			}
			
			// Only an upper bound is checked, so every enemy left of this line is in range,
			// however far behind the fortress it is.
			float	tRange	= mPlayerFortress.rootView.location.x + tDistance;
			float	tEnemyX	= tMonster.rootView.location.x;
			
			// 効果範囲外
			if( tEnemyX > tRange ) {
				continue;
			}

            // Mathf.Lerp clamps its factor to 0..1, so an enemy at the range edge gets the maximum
            // push and one at or behind the fortress gets the minimum. Example: distance 100, min
            // 10, max 50, enemy 25 units inside the edge gives factor 0.25 and a push of 50 + (10
            // − 50) × 0.25 = 40.
            float tMovePot	= Mathf.Lerp( tMaxPower , tMinPower , ( tRange - tEnemyX ) / tDistance );

            // Weight divides the push, so weight 2 halves it; zero or negative weight leaves it
            // unchanged.
            if( tMonster.weight > 0)
            {
                tMovePot /= tMonster.weight;
            }

            tEnemyX         += tMovePot;

			// 城と重なる位置以上、離れる事はありません。
			if( tEnemyX >= tFortress.rootView.location.x ) {
				tEnemyX	= tFortress.rootView.location.x;
			}
			
			// 移動させる
			tMonster.rootView.SetLocationX( tEnemyX );
			// 攻撃力が0にして、爆風のみのダメージを与えます。
			mOwner.BlastEnemiesByMission( tMonster );
		}
		
		// 終了
		if (mElapsedTime > tTime) {
			if( mSeSource != null ) {
				mSeSource.Stop();
			}
			SwitchState ( eBalletState.Finish );
			
		}
		else {
			// 経過時間を進める
			mElapsedTime	= mElapsedTime + Time.fixedDeltaTime;
		}

		// チャージアニメーションが終了していたら終了させる
		if( mCurrentState == eBalletState.Attack && mPlayerFortress.IsPlayAnimation() == false ) {
			mParticleView.GetParticleSystem().Stop();
			SwitchState ( eBalletState.Finish );
		}
	}
	
	/// <summary>
	/// Runs the leave hook, stores the state, then runs the enter hook; an enter hook may call
	/// SwitchState again, which is how Prepare reaches Attack.
	/// </summary>
	void SwitchState ( eBalletState tNewState )
	{
		OnLeaveState ( mCurrentState );
		
		mCurrentState	 = tNewState;
		
		OnEnterState ( tNewState );
	}
	
	void OnLeaveState ( eBalletState tOldState )
	{
	}
	
	void OnEnterState ( eBalletState tNewState )
	{
		switch ( tNewState ) {
			case eBalletState.Prepare :
				SwitchState ( eBalletState.Attack );
				break;
			case eBalletState.Finish :
				// Clearing isRuning makes the next Action return false; the fortress animation is
				// then reset with PlayAnimation( 0 , 0 ).
				isRuning			 = false;
				rootView.SetActive( false );
				if (mParticleRoot != null) {
					mParticleRoot.Destroy();
				}
				mPlayerFortress.PlayAnimation( 0 , 0 );
				break;
		}
	}


	/******************************************************************************************************/
}
