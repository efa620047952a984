/*
 * Plays a laser animation from the fortress shot part. At fixed frame intervals while it plays,
 * enemy monsters overlapping its bounds get a zombie flag and take damage. Initialize loads the
 * animation, builds and starts the laser view, then enters Prepare, which chains to Attack.
 * Entering Attack starts IE_TransferMachine on this object. That coroutine removes the laser when
 * its animation stops, clears the zombie flags, waits for the fortress animation and a short
 * delay, then switches to Finish. Finish clears isRuning, which Action reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 転送機
/// レーザーでゾンビ化
/// </summary>
public class PN_Ballet_TransferMachine : PN_Ballet 
{
	enum eBalletState {
		None,
		Prepare,
		Attack,
		Finish,
	}
	
	eBalletState	mCurrentState;
	
	SsAnimation		mLeaserSSA;
	ZUIView			mLeaserView = null;

	/// <summary>
	/// attackDistance is the frame interval between hits, attackTime counts frames toward it, and
	/// attackCount counts hits made.
	/// </summary>
	int attackDistance;
	int attackTime;
	int attackCount;

	bool isRuning		= true;

	
	/******************************************************************************************************/
	protected override void Initialize()
	{
		mLeaserSSA					= LoadSSA( "base0008_laser_ssa" );
		
		CreateLeaserView();
		SwitchState( eBalletState.Prepare );
	}

	public override void Destroy() {
		base.Destroy();
		if( mLeaserView != null ) {
			mLeaserView.Destroy();
		}
		isRuning	= false;
	}
	
	/******************************************************************************************************/
	public override bool Action()
	{
		return isRuning;
	}

	void SwitchState ( eBalletState tNewState )
	{
		OnLeaveState ( mCurrentState );
		
		mCurrentState	 = tNewState;
		
		OnEnterState ( tNewState );
	}
	
	void OnLeaveState ( eBalletState tOldState )
	{
	}

	
	/******************************************************************************************************/
	void	CreateLeaserView()
	{
		// With no animation loaded, no laser view is built and attackDistance stays 0.
		if( mLeaserSSA == null ) {
			return;
		}

		Vector2	tStartPosition	= this.mPlayerFortress.rootView.location;
		tStartPosition			= this.mPlayerFortress.GetPartPosition( true , "shot" , 1f );
		mLeaserView				= this.mOwner.GetCharacterLayer().AddView<ZUIView>( "LeaserView" );
		mLeaserView.AlignmentCenterTop();
		mLeaserView.AnchorCenterTop();
		mLeaserView.SetLocation(tStartPosition);
		mSpriteObj				= mLeaserView.AddComponent<SsSprite>();
		mSpriteObj.Animation	= mLeaserSSA;
		mSpriteObj.PlayCount	= 1;
		mSpriteObj.hFlip		= true;
		mSpriteObj.UpdateCollider	= true;
		mSpriteObj.Play();

		// Integer division: a 60-frame animation gives a hit every 12 coroutine frames; an
		// EndFrame below 5 gives 0, which makes every frame a hit.
		attackDistance			= mLeaserSSA.EndFrame / 5 ;
	}

	void OnEnterState ( eBalletState tNewState )
	{
		switch ( tNewState ) {
		case eBalletState.Prepare :
			SwitchState( eBalletState.Attack );
			break;
		case eBalletState.Attack :
			StartCoroutine( IE_TransferMachine() );
			break;
		case eBalletState.Finish :
			isRuning	= false;
			if( rootView != null ) {
				rootView.SetActive( false );
			}
			
			mPlayerFortress.PlayAnimation( 0 , 0 );
			break;
		}
	}
	

	void	AttackEnemy()
	{
		float attackDamage = this.parameterF1;
		float attackBossDamage = this.parameterF2;
		float zombiTime = this.parameterF3;

		for( int i = 0 ; i < mOwner.mUnitList.Count ; i ++ ) {
			// 敵だけ処理
			if( mOwner.mUnitList[i].site == (int)GameSys.Game.site._PLAYER ) continue;
			// 城は処理しない
			if( mOwner.mUnitList[i] as PN_UnitFortress != null ) continue;
			PN_UnitMonster			tMonster = (PN_UnitMonster)mOwner.mUnitList[i];
			// 死亡処理中・出撃待機中は処理しない
			if( tMonster.mUnitState > (int)GameSys.Unit.unitState.__STATE_ACTION || tMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_APPEAR ) continue; 
			// 死亡していたら処理しない
			if( tMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_DEATH ) continue;

			SsSprite tTargetSsAnm = tMonster.GetSsSpriteView();
			// Overlap is tested against the laser sprite's bounds, which CreateLeaserView set to
			// update with the animation.
			if( this.mSpriteObj.IntersectsByBounds( tTargetSsAnm , true ) ) {
				tTargetSsAnm.DrawBoundingBox	= true;
				tMonster.SetZombiFlg( true );
				// attackCount rises after each AttackEnemy call, so from the eleventh hit on
				// damage is 0, while the zombie flag is still set.
				if( attackCount >= 10 ) {
					attackBossDamage = 0;
					attackDamage = 0;
				}
				// Bosses take parameterF2 damage and other monsters take parameterF1.
				if( tMonster is PN_UnitBoss ) {
					tMonster.ReceiveDamageByCannon( mPlayerFortress , attackBossDamage ,  0 , true , 0 );
				}
				else {
					tMonster.ReceiveDamageByCannon( mPlayerFortress , attackDamage ,  0 , true , 0 );
				}
			}
		}
	}
	/// <summary>
	/// Clears the zombie flag on every enemy non-fortress unit, whether or not the laser touched
	/// it.
	/// </summary>
	void	ReceiveDamegeEnemy()
	{
		for( int i = 0 ; i < mOwner.mUnitList.Count ; i ++ ) {
			// 敵だけ処理
			if( mOwner.mUnitList[i].site == (int)GameSys.Game.site._PLAYER ) continue;
			// 城は処理しない
			if( mOwner.mUnitList[i] as PN_UnitFortress != null ) continue;
			PN_UnitMonster			tMonster = (PN_UnitMonster)mOwner.mUnitList[i];

			tMonster.SetZombiFlg( false );
		}
	}

	
	/******************************************************************************************************/
	IEnumerator	IE_TransferMachine()
	{
		mSeSource	= PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Skill_base_fire8);
		// レーザーアニメーションが終了するまで判定を出す
		while( mSpriteObj.IsPlaying() ) {
			yield return null;
			// Counted after the yield, so the first hit comes attackDistance frames after the
			// laser starts.
			attackTime ++ ;
			if( attackTime >= attackDistance ) {
				attackTime	= 0;
				AttackEnemy();
				attackCount ++ ;
			}
		}
		// The laser is removed before the flags are cleared, so no further hits can set them
		// again.
		mLeaserView.Destroy();
		ReceiveDamegeEnemy();
		
		// 土台攻撃アニメーションが終了するまで待つ
		while( mPlayerFortress.IsPlayAnimation() ) {
			yield return null;
		}

		// 0.2f　の間にSEが鳴り止まなかったら強制的に停止させる
		yield return new WaitForSeconds( 0.2f );

		if( mSeSource != null ) {
			mSeSource.Stop();
		}
		// 攻撃を終了する
		SwitchState( eBalletState.Finish );
	}
}
