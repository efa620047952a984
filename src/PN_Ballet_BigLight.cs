/*
 * Targets the nearest enemy not already enlarged, moves the effect over it, plays the light
 * animation and sound, shakes the unit, applies the drum effect, then grows it in steps and hands
 * it to the battle as a giant. All of this runs in one coroutine. Action reports isRuning, which
 * IE_Finish clears once the fortress animation ends, so the manager then destroys the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_Ballet_BigLight : PN_Ballet
{
	private enum eBalletState
	{
		None = 0,
		Prepare,
		Attack,
		Finish,
	}
	private eBalletState mCurrentState = eBalletState.None;

	/// <summary>
	/// Cleared only in IE_Finish; it stays true until then.
	/// </summary>
	private bool isRuning = true;


	protected override void Initialize()
	{
		SwitchState( eBalletState.Prepare );
	}

	override public bool Action()
	{
		return isRuning;
	}

	/// <summary>
	/// Entering Prepare at once switches again, so Initialize ends in Attack with the coroutine
	/// started; the nested call leaves Prepare before Attack is entered.
	/// </summary>
	private void SwitchState( eBalletState tNewState ) 
	{
		OnLeaveState( mCurrentState );

		mCurrentState = tNewState;

		OnEnterState( tNewState );
	}

	private void OnLeaveState( eBalletState tOldState )
	{
		switch( tOldState )
		{
		}
	}

	private void OnEnterState( eBalletState tNewState )
	{
		switch( tNewState )
		{
			case eBalletState.Prepare:
				SwitchState( eBalletState.Attack );
				break;

			case eBalletState.Attack:
				StartCoroutine( IE_BigLight() );
				break;
		}
	}


	private IEnumerator IE_BigLight()
	{
		Debug.Log( "big light coroutine" );

		PN_UnitMonster tUnit = (PN_UnitMonster)mOwner.GetNearestUnit( false );
		if ( tUnit == null || tUnit.GetLifeNow == 0 )
		{
			yield return StartCoroutine( IE_Finish() );
			yield break;
		}

		// Units in the big state or in state -1 are passed over; each retry calls GetNearestUnit
		// with a second flag and waits one frame, and the coroutine finishes as soon as no unit
		// comes back.
		while ( tUnit.mUnitState == (int)GameSys.Unit.unitState.__STATE_BIG || tUnit.mUnitState == -1 )
		{
			tUnit = (PN_UnitMonster)mOwner.GetNearestUnit( false, true );
			if ( tUnit == null )
			{
				yield return StartCoroutine( IE_Finish() );
				yield break;
			}
			yield return null;
		}

		rootView.AlignmentCenter();
		rootView.AnchorCenter();
		// 敵のX座標に移動
		rootView.SetLocation( tUnit.rootView.GetLocation().x, 0 );
		rootView.SetDepth( tUnit.rootView.GetDepth() + 5.0f );

		ZUIView sspview = rootView.AddView<ZUIView>( "ssspview" );
		sspview.AlignmentCenter();
		sspview.AnchorCenter();

		mSpriteObj = sspview.AddComponent<SsSprite>();
		mSpriteObj.Animation	= LoadSSA( "base0007_light_ssa" );
		mSpriteObj.PlayCount	= 1;
		mSpriteObj.hFlip = true;
		mSpriteObj.Play();

		mSeSource = PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Skill_base_fire7 );


		// 地震
		tUnit.ReceiveQuake( 5, false );
		yield return new WaitForSeconds( 0.25f );

		// どんどこどん
		tUnit.ReceiveBellyDorum( parameterF1, parameterF2, GetDeckIndex( tUnit ) );

		// 巨大化
		float tScale = 1.0f;
		// Each step adds a third of the gap to parameterF2, clamped to between 1 and parameterF2,
		// and waits 0.25 s plus a frame; it stops once the scale reaches 1.5. For example,
		// parameterF2 = 1.9 gives steps of 0.3 and scales 1.3 and then 1.6, so two steps.
		float tMax = parameterF2 - tScale;
		float tAdd = tMax / 3.0f;
		while( true )
		{
			tScale += tAdd;
			tScale = Mathf.Clamp( tScale, 1.0f, parameterF2 );
			tUnit.MorphIntoScale( tScale );
			yield return new WaitForSeconds( 0.25f );
			if ( 1.5f <= tScale )
			{
				break;
			}
			yield return null;
		}

		tUnit.SetAnimationSpeed( 0.8f );
		tUnit.RecoveryParalyzeCount();

		mOwner.GiantGrowthUnitByMission( tUnit );

		if (mSeSource != null)
		{
			mSeSource.Stop();
		}


		// The effect stays alive until the light animation has stopped playing.
		while ( mSpriteObj.IsPlaying() )
		{
			yield return null;
		}

		yield return StartCoroutine( IE_Finish() );
	}

	private IEnumerator IE_Finish()
	{
		while( mPlayerFortress.IsPlayAnimation() == true )
		{
			yield return null;
		}
		isRuning = false;
		mPlayerFortress.PlayAnimation( 0, 0 );
	}

	/// <summary>
	/// Returns the first deck slot holding this monster's id; having no current deck and finding no
	/// match both give 0, the same as slot 0.
	/// </summary>
	private int GetDeckIndex( PN_UnitMonster tMonster )
	{
		PN_P_DeckData tDeck = PN_P_DeckData.current;
		if ( tDeck != null )
		{
			for ( int i = 0; i < tDeck.monsterId.Length; ++i )
			{
				if ( tDeck.monsterId[i] == tMonster.monster.id )
				{
					return i;
				}
			}
		}
		return 0;
	}
}
