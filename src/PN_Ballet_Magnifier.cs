/*
 * Repeatedly damages the nearest enemy for about ten seconds of attack time, finding a new target
 * whenever the current one is missing or dead. Initialize enters Prepare, which chains to
 * CheckEnemy. IE_CheckEnemy polls GetNearestUnit each frame until it finds a living unit, then
 * switches to Attack, whose coroutine applies 10 non-effect damage each frame. Both coroutines run
 * on mOwner.mRoot, and Action returns false once Finish is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 虫眼鏡
/// 一番近い敵に一定時間ダメージを与え続ける
/// </summary>
public class PN_Ballet_Magnifier : PN_Ballet {

	enum eBalletState {
		None,
		Prepare,
		CheckEnemy,
		Attack,
		Finish,
	}
	
	eBalletState	 mCurrentState;
	PN_UnitMovable	 mTarget;
	
	/// <summary>
	/// Never reset, so the ten seconds are total time spent attacking across all targets; time
	/// spent searching in CheckEnemy is not counted.
	/// </summary>
	float mElapsedTime;


	/******************************************************************************************************/
	protected override void Initialize()
	{
		SwitchState( eBalletState.Prepare );
	}
	
	
	/******************************************************************************************************/
	public override bool Action()
	{
		// True while running; false once the coroutines reach the finish state.
		return mCurrentState != eBalletState.Finish;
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
				SwitchState ( eBalletState.CheckEnemy );
				break;
			case eBalletState.CheckEnemy :
				mOwner.mRoot.StartCoroutine( IE_CheckEnemy() );
				break;
			case eBalletState.Attack :
				mOwner.mRoot.StartCoroutine( IE_Magnifier() );
				break;
			case eBalletState.Finish :
				rootView.SetActive( false );
				break;
		}
	}
	
	/******************************************************************************************************/
	IEnumerator	IE_CheckEnemy()
	{
		// Keeps polling every frame for as long as no living unit is found.
		while(mTarget == null || mTarget.GetLifeNow <= 0){
			mTarget	= this.mOwner.GetNearestUnit( true );
			yield return null;
		}

		SwitchState( eBalletState.Attack );
	}

	IEnumerator	IE_Magnifier()
	{
		float	tTime	= 10;
		while( mElapsedTime <= tTime )
		{
			// A dead or missing target sends control back to CheckEnemy, ending this coroutine; a
			// new one starts on the next Attack.
			if(mTarget == null || mTarget.GetLifeNow <= 0)
			{
				SwitchState( eBalletState.CheckEnemy );
				yield break;	
			}
			mTarget.ReceiveNonEffectDamage( mPlayerFortress , 10 );
			
			yield return null;

			// Time is added after the yield, so each loop damages first and counts the frame
			// afterwards.
			mElapsedTime	+= Time.deltaTime;
		}
		SwitchState( eBalletState.Finish );
	}
}
