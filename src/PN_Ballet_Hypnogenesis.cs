/*
 * Brainwashes up to three of the nearest non-boss enemy monsters after a two-second delay.
 * Initialize enters Prepare, which chains to Attack. Entering Attack starts IE_BrainWashing on
 * mOwner.mRoot rather than on this object. The coroutine switches to Finish when done, and Action
 * returns true until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 催眠
/// 一番近い敵（ボス以外）を洗脳する
/// </summary>
public class PN_Ballet_Hypnogenesis : PN_Ballet {

	enum eBalletState {
		None,
		Prepare,
		Attack,
		Finish,
	}
	
	eBalletState	 mCurrentState;
	
	/******************************************************************************************************/
	protected override void Initialize()
	{
		SwitchState( eBalletState.Prepare );
	}
	
	/******************************************************************************************************/
	public override bool Action()
	{
		// Action reports completion once the coroutine has reached the Finish state.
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
			SwitchState ( eBalletState.Attack );
			break;
		case eBalletState.Attack :
			mOwner.mRoot.StartCoroutine( IE_BrainWashing() );
			break;
		case eBalletState.Finish :
			rootView.SetActive( false );
			break;
		}
	}
	
	/******************************************************************************************************/
	IEnumerator	IE_BrainWashing()
	{
		// WaitForSeconds counts scaled game time.
		yield return new WaitForSeconds( 2 );
		
		int	tCount	= 3;
		// At most three attempts. Each looks for the nearest enemy again, as GetNearestUnit( true )
		// does, leaving bosses out.
		for ( int i = 0 ; i < tCount ; i++ ) {
			PN_UnitMonster	tMonster = null;
			foreach ( PN_Unit tUnit in mOwner.mUnitList ) {
				PN_UnitMonster	tEnemy = tUnit as PN_UnitMonster;
				// Nearest means smallest x, and the >= lets a later unit win a tie. The filter
				// checks only exact type, isEnemy and boss_flg, so whether a brainwashed monster
				// drops out of later rounds depends on what BrainWashing changes.
				if( tEnemy != null && tEnemy.GetType() == typeof( PN_UnitMonster ) && tEnemy.isEnemy && tEnemy.monster.master.boss_flg != 1
					&& ( tMonster == null || tMonster.rootView.location.x >= tEnemy.rootView.location.x ) ) {
					tMonster = tEnemy;
				}
			}
			// Ends the rounds early when no candidate is left.
			if( tMonster == null ) {
				break;
			}

			// ボスはＮＧ
			if( tMonster.monster.master.boss_flg != 1 ) {
				tMonster.BrainWashing();
			}
		}
		
		SwitchState( eBalletState.Finish );
	}
}
