/*
 * Fires one missile sprite from the player fortress's shot part in an arc to the nearest enemy, or
 * to the fortress at mUnitFortress[1] when none is found. It then plays an explosion and damages
 * that target. Initialize loads the flight and explosion animations, places the missile view and
 * enters Prepare, which chains to Attack. Entering Attack plays the sprite and starts
 * IE_PlayAnimation, which does all the remaining work and clears isRuning at its end. Action only
 * reports that flag, as the per-step method is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// ミサイル
/// 一番近い敵に目掛けて発射される
/// </summary>
public class PN_Ballet_HomingMissile : PN_Ballet {

	enum eBalletState {
		None,
		Prepare,
		Attack,
		Finish,
	}

	eBalletState	 mCurrentState;
	ZUIView 		mMissileView;
	PN_UnitMovable	mTarget;
	SsAnimation		mMissileMoveSSA;
	SsAnimation		mMissileBakuhatuSSA;
	
	bool isRuning			= true;


	/******************************************************************************************************/
	protected override void Initialize()
	{
		// アニメーションの読み込み
		string tMissileMoveSSAName	= string.Format( "base0004_lv{0:D2}_missile_01_ssa" , GetLevelSSAIndex() );
		string tMissileBakuhatuSSAName	= string.Format( "base0004_lv{0:D2}_missile_02_ssa" , GetLevelSSAIndex() );
		mMissileMoveSSA				= LoadSSA( tMissileMoveSSAName );
		mMissileBakuhatuSSA			= LoadSSA( tMissileBakuhatuSSAName );

		// 発射位置決め、付くアニメーションを設置
		Vector2	tStartPosition	= this.mPlayerFortress.rootView.location;
		tStartPosition					= this.mPlayerFortress.GetPartPosition( true , "shot" , 1f );
		mMissileView				= this.mOwner.GetCharacterLayer().AddView<ZUIView>( "MissileView" );
		mMissileView.AlignmentCenterTop();
		mMissileView.AnchorCenterTop();
		mMissileView.SetLocation(tStartPosition);
		mSpriteObj					= mMissileView.AddComponent<SsSprite>();
		mSpriteObj.Animation		= mMissileMoveSSA;
		mSpriteObj.PlayCount		= 0;
		mSpriteObj.hFlip			= true;

		SwitchState( eBalletState.Prepare );
	}
	public override void Destroy()
	{
		base.Destroy();

		if (mMissileView != null) {
			mMissileView.Destroy();
		}
		// Clearing the flag here makes Action return false after Destroy.
		isRuning		= false;
	}


	/******************************************************************************************************/
	public override bool Action()
	{
		switch ( mCurrentState ) {
			case eBalletState.Attack :
				OnFixedUpdateByAttack();
				break;
		}

		return isRuning;
	}
	
	void OnFixedUpdateByAttack()
	{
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

	void OnEnterState ( eBalletState tNewState )
	{
		switch ( tNewState ) {
			case eBalletState.Prepare :
				SwitchState ( eBalletState.Attack );
				break;
			case eBalletState.Attack :
				CreateMissile();
				break;
			case eBalletState.Finish :
				if( rootView != null ) {
					rootView.SetActive( false );
				}
				break;
		}
	}
	
	
	/******************************************************************************************************/
	void	CreateMissile()
	{
		// アニメーションを再生する
		mSpriteObj.Play();
		// 飛んでくるコルーチン
		StartCoroutine( IE_PlayAnimation() );
	}

	/// <summary>
	/// Does nothing for a missing or already dead target; otherwise deals parameterI1 cannon damage
	/// exactly once.
	/// </summary>
	void	AttackEnemy()
	{
		if( mTarget == null ) {
			return;
		}

		if( mTarget.GetLifeNow <= 0 ) {
			return;
		}
		mTarget.ReceiveDamageByCannon( mPlayerFortress , parameterI1 , 0 , false , 3 );
	}

	// 飛んでくるコルーチン
	IEnumerator	IE_PlayAnimation()
	{
		// Picked once per missile; being negative, it shifts the mid-flight y position downward in
		// value.
		float	tBoundHeight	= UnityEngine.Random.Range( -200f , -100f );

		// The target and its position are read once at launch, so the missile flies to where the
		// target stood then, not where it moves to.
		mTarget	= mOwner.GetNearestUnit( true );

		if( mTarget == null ) {
			mTarget	= this.mOwner.mUnitFortress[1];
		}

		// 敵は弾に当った時点でのＤｉｐｔｈｗ
		float	tHitDepth	= mTarget.rootView.GetDepth() - 3;

		// 開始座標・終了座標
		Vector2	tStartPos	= mMissileView.location;
		Vector2	tEndPos		= mTarget.rootView.location;
		tEndPos.x		-= 64;
		tEndPos.y		-= 64;

		// 移動時間・到着時間
		float	tTime		= this.parameterF1;
		// Only a negative parameterF1 falls back to 0.5 seconds.
		if( tTime < 0 ) {
			tTime		= 0.5f;
		}
		float	tElapsedTime	= 0.0f;
			
		// ミサイルの回転用
		// 1f前の座標
		Vector2	tOldVec	= tStartPos;
			
		// 発射音を再生
		mSeSource		= PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Skill_base_fire4);

		// 指定時間まで座標を計算し、移動させる
		while(true) {
			if( tElapsedTime <= tTime ) {
				// Straight-line path plus a sine bump that is zero at both ends and full at the
				// midpoint; with tBoundHeight −150, the point at half time sits 150 below the
				// straight line in y.
				Vector2	tVec	= Vector2.Lerp( tStartPos , tEndPos , tElapsedTime / tTime );
				tVec.y			+= Mathf.Sin( Mathf.PI * tElapsedTime / tTime ) * tBoundHeight;
				
				// ミサイルを指向方向に回転させる
				float	rad		= Mathf.Atan2( tOldVec.y - tVec.y , tVec.x - tOldVec.x );
				float	angle	= rad * Mathf.Rad2Deg;
				angle			-= 30;
				mMissileView.SetRotation( angle );
				tOldVec			= tVec;
				
				mMissileView.location	= tVec;
				// Uses frame time, so flight length follows real frames rather than fixed steps.
				tElapsedTime 			+= Time.deltaTime;

				yield return null;

			}
			else {
				// Snaps exactly onto the end point, since the last lerp step usually stops short
				// of it.
				mMissileView.location	= tEndPos;
				break;
			}
		}

		// 回転を戻す
		mMissileView.SetRotation( 0 );
		// 爆発する瞬間の位置に合わせて titer繰り下げる
		mMissileView.SetDepth( tHitDepth );
		// 爆発する瞬間のアニメーション
		mSpriteObj.Animation	= mMissileBakuhatuSSA;
		mSpriteObj.PlayCount	= 1;
		mSpriteObj.Play();
		
		
		// 爆発音を再生
		if( mSeSource != null ) {
			mSeSource.Stop();
		}
		// The explosion sound replaces the launch sound in mSeSource, which the wait below polls.
		mSeSource		= PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Large_explosion);
		
		// 敵を攻撃する
		AttackEnemy();
		
		// SE終了待ち
		if( mSeSource != null ) {
			// Waits for the explosion sound to end, then for the fortress animation, before
			// removing the missile and ending.
			while( mSeSource.IsPlaying() ) {
				yield return null;
			}
			mSeSource.Stop();
		}
		
		
		// 土台攻撃アニメーションが終了するまで待つ
		while( mPlayerFortress.IsPlayAnimation() ) {
			yield return null;
		}
		
		// ミサイルを消す
		mMissileView.DestroyImmediate();
		
		// 攻撃を終了する
		mPlayerFortress.PlayAnimation( 0 , 0 );
		// Only now does Action start returning false.
		isRuning	= false;
		
	}
}
