/*
 * Loads a level-tiered pair of animations, places a bomb sprite on the battle's character layer
 * near the fortress, bounces it forward twice, switches to the burst animation, damages enemies in
 * range, then removes the bomb and resets the fortress animation. Initialize moves through Prepare
 * (loading) straight into Attack (spawn and coroutine). The timed sequence runs inside
 * IE_PlayAnimation.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PN_Ballet_Bomb : PN_Ballet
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
	/// Parented to the character layer rather than rootView, so destroying rootView does not remove
	/// it; it is destroyed separately at the end of the sequence and in Destroy.
	/// </summary>
	private ZUIView		mBombView;
	private SsAnimation	mBombSsa;
	private SsAnimation mBurstBombSsa;

	protected override void Initialize()
	{
		SwitchState(eBalletState.Prepare);
	}

	/// <summary>
	/// base.Destroy stops the coroutine before the bomb view is destroyed, so the sequence cannot
	/// touch the view afterwards.
	/// </summary>
	override public void Destroy()
	{
		base.Destroy();

		if ( mBombView != null )
		{
			mBombView.DestroyImmediate();
		}
	}


	/// <summary>
	/// Returns true in every state, so ProcessBallet never removes this effect through Action.
	/// </summary>
	override public bool Action()
	{
		switch ( mCurrentState )
		{
		case eBalletState.Attack:
			this.OnFixedUpdateByAttack();
			break;
		}
		return true;
	}

	private void OnFixedUpdateByAttack()
	{

	}


	private void SwitchState(eBalletState tNewState) 
	{
		OnLeaveState(mCurrentState);

		mCurrentState = tNewState;

		OnEnterState(tNewState);
	}

	private void OnLeaveState( eBalletState tOldState )
	{

	}

	private void OnEnterState( eBalletState tNewState )
	{
		switch (tNewState)
		{
		case eBalletState.Prepare:

			LoadSsa();
			SwitchState(eBalletState.Attack);
			break;

		case eBalletState.Attack:
			CreateBomb();
			break;

		case eBalletState.Finish:
			if (rootView != null)
			{
				rootView.SetActive(false);
			}
			break;
		}
	}


	private void LoadSsa()
	{
		// For example, fortress level 7 maps to tier 5, giving "bomb_lv05_01_ssa" and
		// "bomb_lv05_02_ssa"; if a tiered asset is missing, the untiered name is loaded instead.
		string tBombFile		= string.Format( "bomb_lv{0:D2}_01_ssa", GetLevelSSAIndex() );
		string tBurstBombFile	= string.Format( "bomb_lv{0:D2}_02_ssa", GetLevelSSAIndex() );

		mBombSsa      = LoadSSA( tBombFile );
		mBurstBombSsa = LoadSSA( tBurstBombFile );

		if ( mBombSsa == null )
		{
			mBombSsa = LoadSSA("bomb_01_ssa");
		}
		if ( mBurstBombSsa	== null )
		{
			mBurstBombSsa = LoadSSA("bomb_02_ssa");
		}
	}


	private void CreateBomb()
	{
		mBombView			= mOwner.GetCharacterLayer().AddView<ZUIView>( "Bomb" );
		mSpriteObj			= mBombView.AddComponent<SsSprite>();
		mSpriteObj.Animation	= mBombSsa;
		mSpriteObj.hFlip	= true;
		mSpriteObj.PlayCount	= 0;
		mSpriteObj.Play();

		// The start point is the fortress location shifted by +20 on x and -400 on y;
		// IE_BoundAnimation later lands the bomb at the fortress's y minus 60.
		Vector2 pos = mPlayerFortress.rootView.location;
		pos.y += -400.0f;
		pos.x += 20.0f;
		mBombView.SetLocation(pos);
		mBombView.AlignmentCenterTop();
		mBombView.AnchorCenterTop();

		StartCoroutine( IE_PlayAnimation() );
	}

	/// <summary>
	/// Hits only objects whose exact type is PN_UnitMonster (subclasses fail the GetType test) that
	/// are enemies, not in the big state or state -1, and no farther than parameterF3 from the
	/// bomb; each one takes parameterF4 as cannon damage from the fortress.
	/// </summary>
	private void AttackEnemy()
	{
		// 敵がダメージを受ける。
		foreach (PN_Unit tUnit in mOwner.mUnitList)
		{
			if (tUnit.GetType() != typeof(PN_UnitMonster))
			{
				continue;
			}
			PN_UnitMonster tMob = (PN_UnitMonster)tUnit;
			if (tMob.isEnemy == false)
			{
				continue;
			}
			if (tMob.mUnitState == (int)GameSys.Unit.unitState.__STATE_BIG)
			{
				continue;
			}
			if (tMob.mUnitState == -1)
			{
				continue;
			}
			float tDistance = Vector2.Distance(tMob.rootView.location, mBombView.location);
			if (parameterF3 < tDistance)
			{
				// 効果範囲外
				continue;
			}
			Debug.Log("BOMB hit :" + tMob.monster.name);
			tMob.ReceiveDamageByCannon((PN_UnitMovable)mPlayerFortress, this.parameterF4, 0, true, 5);

		}
	}

	/// <summary>
	/// The two bounces take parameterF1 / 2 seconds each and cover 66% and then 33% of parameterF2
	/// horizontally, so together they last parameterF1 seconds and move about 0.99 × parameterF2.
	/// </summary>
	private IEnumerator IE_PlayAnimation()
	{
		// 1回目の放物線
		yield return StartCoroutine(IE_BoundAnimation(parameterF1 / 2.0f, -100.0f, parameterF2 * 0.66f));

		// 2回目の放物線
		yield return StartCoroutine(IE_BoundAnimation(parameterF1 / 2.0f, -100.0f, parameterF2 * 0.33f));

		// 最後の間
		yield return new WaitForSeconds(1.0f);

		// 爆発モーションに変更する
		mSeSource = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Skill_base_fire2);
		mSpriteObj.Animation = mBurstBombSsa;
		mSpriteObj.PlayCount = 1;
		mSpriteObj.Play();

		// 0.1秒立ってから当たり判定を出す
		yield return new WaitForSeconds(0.1f);
		AttackEnemy();

		while (mSpriteObj.IsPlaying() == true)
		{
			yield return null;
		}

		// When a sound was started, the bomb view is kept until that sound stops playing.
		if ( mSeSource != null )
		{
			while( mSeSource.IsPlaying() )
			{
				yield return null;
			}
			mSeSource.Stop();
		}

		mBombView.DestroyImmediate();
		mPlayerFortress.PlayAnimation( 0, 0 );
	}

	/// <summary>
	/// Moves along a straight lerp to the ground point plus a sine arc scaled by tBoundHeight; for
	/// example, with tTime 0.5 and 0.25 s elapsed, the bomb is halfway along with the full -100
	/// offset on y. Once tTime has passed, the bomb is snapped to the end point, so frame timing
	/// cannot leave it short.
	/// </summary>
	private IEnumerator IE_BoundAnimation( float tTime, float tBoundHeight, float tDistance )
	{
		Vector2 tStartPos = mBombView.location;
		float tGround = mPlayerFortress.rootView.location.y - 60.0f;
		Vector2 tEndPos = tStartPos;
		tEndPos.x += tDistance;
		tEndPos.y = tGround;

		float tElapsedTime = 0;
		while (true)
		{
			if (tElapsedTime <= tTime)
			{
				Vector2 tVec = Vector2.Lerp(tStartPos, tEndPos, tElapsedTime / tTime);
				tVec.y += Mathf.Sin(Mathf.PI * tElapsedTime / tTime) * tBoundHeight;
				mBombView.location = tVec;
				tElapsedTime += Time.deltaTime;
			}
			else
			{
				mBombView.location = tEndPos;
				break;
			}
			yield return null;
		}
	}
}
