/*
 * Runs the per-frame rules and input of a tower-defence battle as part of the PN_Battle class.
 * GetResult turns the flags victory and failed, the timer and the living fortresses into a result
 * code, and it records mBattleResultStatus, which the network coroutines later send. The side-wide
 * helpers walk mUnitList and act on units by type and site. Press, pinch, tap and flick handlers
 * share camera state: mLocationMoveX, mScaleMove and the base values saved when a gesture starts.
 * Alert and pause callbacks steer the battle by writing mStep, failed and pause. Timed enemy
 * events pass through CheckAiConditions and spawn units through GenerateUnit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PN_Battle
{
	/// <summary>
	/// 指定陣営に所属するユニット全てのライフを全回復する.
	/// </summary>
	/// <param name="tSite">味方陣営の識別ビット</param>
	private void RecoverUnitLife( int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		for( i = 0; i < tUnitCount; ++i )
		{
			// Only PN_UnitMovable entries are considered, and the site must equal tSite exactly,
			// so only one side is healed.
			if( mUnitList[ i ] is PN_UnitMovable )
			{
				PN_UnitMovable		tUnit = mUnitList[ i ] as PN_UnitMovable;
				
				if( tUnit.site == tSite )
					tUnit.RecoverFull();
			}
		}
	}
	
	/// <summary>
	/// Returns 0 to keep playing, 1 for next wave, 2 for final win, GameClear (2) when victory is set, or
	/// -1/-2 for loss; also records the status sent to the server.
	/// </summary>
	private int GetResult()
	{
		// Checks run in a fixed order: victory before the failed flags, failed before the timeout,
		// and the timeout before the fortress count. A battle with both victory and failed set
		// therefore reports a clear.
		if( victory )
		{
			mBattleResultStatus = ( int )eBattleResultStatus.GameClear;
			return ( int )eBattleResultStatus.GameClear;
		}
		else if( failed == 1 ) // 要塞撃破失敗
		{
			// failed values 1 and 2 both record FortressDie but return -1 and -2, so the caller
			// can tell them apart. OnAlertContinue1, OnAlert_Pause and PauseGiveupDelegate all set
			// failed to 2.
			mBattleResultStatus = ( int )eBattleResultStatus.FortressDie;
			return -1;
		}
		else if( failed == 2 ) // 要塞撃破失敗
		{
			mBattleResultStatus = ( int )eBattleResultStatus.FortressDie;
			return -2;
		}

		// limitTime at or below zero is a timeout. It is checked before the fortresses, so if a
		// fortress falls on the same frame the result is still TimeUp.
		if( limitTime <= 0 )							// 時間切れで失敗したかどうか
		{
			mBattleResultStatus = ( int )eBattleResultStatus.TimeUp;
			return -1;
		}
		
		int		i;
		int		tUnitCount = mUnitList.Count;
		// These count living fortresses on each side. Units of any other site, and units that are
		// not fortresses, do not change either count.
		int		tMyKitadelGroundCount = 0;
		int		tEnemyKitadelGroundCount = 0;
		
		for( i = 0; i < tUnitCount; ++i )
		{
			if( mUnitList[ i ] is PN_UnitMovable )
			{
				PN_UnitMovable		tUnit = mUnitList[ i ] as PN_UnitMovable;

				if( tUnit.site == (int)GameSys.Game.site._PLAYER )			// 味方番号が１なら
				{
					if( tUnit is PN_UnitFortress )		// かつ要塞なら
					{
						if( tUnit.IsAlive() == true )			// 生きてる
						{
							++tMyKitadelGroundCount;			// 味方要塞カウント
						}
					}
				}

				else if( tUnit.site == (int)GameSys.Game.site._ENEMY )			// 味方番号が２なら
				{
					if( tUnit is PN_UnitFortress )		// かつ要塞なら
					{
						if( tUnit.IsAlive() == true )			// 生きてる
						{
							++tEnemyKitadelGroundCount;		// かつ生存なら敵要塞数加算
						}
					}
				}
			}
		}
		
		// The player's count is tested first, so if both sides lose their last fortress on the
		// same frame the result is a loss (-1).
		if( tMyKitadelGroundCount <= 0 )				// もし味方要塞がゼロなら
		{
			mBattleResultStatus = ( int )eBattleResultStatus.FortressDie;
			return -1;							// 負け
		}
		if( tEnemyKitadelGroundCount <= 0 )		// もしランカー要塞がゼロなら
		{
			// mWaveNumber is zero-based. With 3 waves, waves 0 and 1 return 1 and leave the status
			// unchanged. On wave 2, 2 + 1 = 3 is not below 3, so the battle is won and GameClear
			// is recorded.
			if( mWaveNumber + 1 < mWaveList.Length ){
				return 1;						// 次のウェーブなら　次のウェーブ進行
			}else{
				mBattleResultStatus = ( int )eBattleResultStatus.GameClear;
				return 2;							// 勝ち
			}

		}
		
		// 0 means the battle goes on, and mBattleResultStatus is left as it was.
		return 0;							// 様子見
	}
	
	/// <summary>
	/// 指定陣営に所属するユニット全てにキルコマンドを伝達する.
	/// </summary>
	/// <param name="tSite">使用する陣営の識別ビット</param>
	private void KillUnitAll( int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		
		for( i = 0; i < tUnitCount; ++i )
		{
			// Unlike KillMonsterUnitAll, nothing is exempt here: there is no boss skip and no
			// brainwash override, so every PN_UnitMovable whose site matches is killed.
			if( mUnitList[ i ] is PN_UnitMovable )
			{
				PN_UnitMovable		tUnit = mUnitList[ i ] as PN_UnitMovable;
				
				if( tUnit.site == tSite )
					tUnit.Kill();
			}
		}
	}

	/// <summary>
	/// 敵だけ？に所属するユニット全てにキルコマンドを伝達する.
	/// </summary>
	/// <param name="tSite">使用する陣営の識別ビット</param>
	private void KillMonsterUnitAll( int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		
		for( i = 0; i < tUnitCount; ++i )
		{
			// Bosses are skipped before the monster test, so a boss survives even if it is also a
			// PN_UnitMonster.
			if( mUnitList[ i ] is PN_UnitBoss )
				continue;
			
			if( mUnitList[ i ] is PN_UnitMonster )
			{
				PN_UnitMonster		tUnit = mUnitList[ i ] as PN_UnitMonster;
				
				// A monster with isBrainWashing set is killed whatever its site value is.
				if( tUnit.site == tSite || tUnit.isBrainWashing)//陣営を無視するように
					tUnit.Kill();
			}
		}
	}
	
	
	/// <summary>
	/// 全モンスターの陣営の位置を保持しポジション0にセットする.
	/// </summary>
	/// <param name="tSite">使用する陣営の識別ビット</param>
	private void SavePositionMonsterUnitAll( int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		for( i = 0; i < tUnitCount; ++i )
		{
			if( mUnitList[ i ] is PN_UnitMonster )
			{
				PN_UnitMonster		tUnit = mUnitList[ i ] as PN_UnitMonster;
				
				if( tUnit.site == tSite )
				{
					// The order matters: the current position is stored into s_position first, and
					// only then does ClearTranslatePos run.
					tUnit.s_position = tUnit.position;
					tUnit.ClearTranslatePos();
				}
			}
		}
	}
	
	/// <summary>
	/// 指定陣営に所属するユニット全てにモーション対象の勝利アニメーションを指示する.
	/// </summary>
	/// <param name="tMostion">モーション番号</param>
	/// <param name="tSite">使用する陣営の識別ビット</param>
	private void SetVictoryMonsterUnitAll( int tMostion, int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		for( i = 0; i < tUnitCount; ++i )
		{
			if( mUnitList[ i ] is PN_UnitMonster )
			{
				PN_UnitMonster		tUnit = mUnitList[ i ] as PN_UnitMonster;
				
				if( tUnit.site == tSite )
					tUnit.PlayAnimation( tMostion, 0 );
			}
		}
	}
	/// <summary>
	/// 指定陣営に所属するユニット全ての状態を設定する.
	/// </summary>
	/// <param name="tState">状態番号</param>
	/// <param name="tSite">使用する陣営の識別ビット</param>
	private void SetStateMonsterUnitAll( int tState, int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		for( i = 0; i < tUnitCount; ++i )
		{
			if( mUnitList[ i ] is PN_UnitMonster )
			{
				PN_UnitMonster		tUnit = mUnitList[ i ] as PN_UnitMonster;
				
				// mUnitState is written directly, so each matching monster changes state at once.
				if( tUnit.site == tSite )
					tUnit.mUnitState = tState;
			}
		}
	}

	
	/// <summary>
	/// ボス以外の指定陣営に所属するユニット全てに大きくノックバックする.
	/// </summary>
	/// <param name="tSite">使用する陣営の識別ビット</param>
	private void AttackAndKnockBackAllMonster( int tSite )
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		
		for( i = 0; i < tUnitCount; ++i )
		{
			if( mUnitList[ i ] is PN_UnitBoss )
				continue;
			
			if( mUnitList[ i ] is PN_UnitMonster )
			{
				PN_UnitMonster		tUnit = mUnitList[ i ] as PN_UnitMonster;
				
				if( tUnit.site == tSite || tUnit.isBrainWashing )//陣営を無視するように
				{
					// Monsters whose boss_flg is anything but __NONE take 0 damage and are only
					// knocked back, while ordinary monsters take 999999. Both calls pass the same
					// __NORMAL effect and the same 1000, 0 as the remaining arguments.
					if( tUnit.monster.master.boss_flg != (int)GameSys.Unit.unitBossType.__NONE )
						tUnit.ReceiveDamageAndForceKnockback( 0, (int)GameSys.Unit.hitEffect.__NORMAL, 1000, 0 );
					else
						tUnit.ReceiveDamageAndForceKnockback( 999999, (int)GameSys.Unit.hitEffect.__NORMAL, 1000, 0 );
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the alert body as an outlined label anchored at the top centre of tParent at offset
	/// y. It shows the player's current orb count between two localized label texts, and the label
	/// is returned to the caller.
	/// </summary>
	public ZUIView OnAlertContent( ZUIView tParent, float y )
	{
		ZUILabel	tLabel = tParent.AddView<ZUILabel>();
		
		tLabel.AlignmentCenterTop();
		tLabel.AnchorCenterTop();
		tLabel.SetLocation( 0, y );
		tLabel.SetFontSize( 32.0f );
		tLabel.SetColor( 0xFFFFFF00u );
		tLabel.SetEffectType( ZUIRenderer.ZUIEffectType.Outline );
		tLabel.SetEffectColor( 0xFF000000u );
		
		tLabel.SetText( PN_M_Label.Label("game_dialog_lapis") + PN_Player.playerOrb + PN_M_Label.Label("game_dialog_lapis_num"));
		
		return tLabel;
	}
	
	//15回成功報酬コンテニュー
	public void OnAlertContinue0( string tIdentity, int tResult ){
		// Only Ok goes on; any other result leaves mStep as it was. mStep is set to 999 before the
		// coroutine starts, and the coroutine may later overwrite it with 1 or 44, or the no-lapis
		// board may overwrite it through OnAlertContinue2.
		if( tResult == (int)eUI_AlertResult.Ok )
		{
			mStep = 999;
			PN_SceneManager.GetInstance().StartCoroutine( IE_CheckContinueByLapis() );
		}
	}
	private IEnumerator IE_CheckContinueByLapis(){
		// On the paid path a window showing the continue cost opens and the coroutine waits for it
		// to close. A free continue skips both the window and the orb check.
		if(!isFreeContinue){
			//==== 通信回り ====
			PN_UI_ErrorWindow	tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>( "ErrorWindow" );
			tErrorWindow.Initialize( -1122, string.Empty, string.Empty, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.Continue).ToString() );
			
			// Waits one frame per pass until tErrorWindow compares equal to null.
			while( tErrorWindow != null ){
				yield return null;
			}
			
			// The window's choice is read back from PN_Network.errorActionType, where Other2 is
			// handled as cancel and returns to step 1.
			if(PN_Network.errorActionType == eErrorActionType.Other2) {
				// キャンセル
				mStep = 1;
				yield break;
			}
			else if(PN_Player.playerOrb < PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.Continue)){
				//ラピス不足ボードを表示
				PN_UI_NoLapisBoard	noLapisBoard  = new PN_UI_NoLapisBoard();
				// The board is created under mRoot at MONSTER_SET_OFFSET_Y, and its choice arrives
				// in OnAlertContinue2, which sets mStep to 3 or 34. No server call is made on this
				// path.
				noLapisBoard.Create( mRoot, 0, MONSTER_SET_OFFSET_Y );
				noLapisBoard.onAlertDelegate = OnAlertContinue2;
				noLapisBoard.WindowIn();
				yield break;
			}
		}
		else if(!PN_TutorialManager.Instance.isTutorialFinished){
			//==== 通常フローと仕様の違いが出てきたタイミング ====
			mStep = 44;
			// A free continue while the tutorial is unfinished skips the server call and jumps
			// straight to step 44, the same step IE_NetContinue sets on success.
			yield break;
		}
		
		// Reached for paid continues that have enough orbs and for free continues after the
		// tutorial is finished.
		PN_SceneManager.GetInstance().StartCoroutine( IE_NetContinue() );
	}
	
	public void OnAlertContinue1( string tIdentity, int tResult )
	{
		// Cancel returns to step 1. Ok resumes play and sets failed = 2, mGameState = 2 and mStep
		// = 0, so the next GetResult returns -2 with FortressDie.
		if( tResult == (int)eUI_AlertResult.Cancel ) //いいえ
		{
			mStep = 1;
		}
		else if( tResult == (int)eUI_AlertResult.Ok ) //はい　
		{
			pause = false;
			StartAllAnimation();
			
			failed = 2;//戦闘終了
			mGameState = 2;
			mStep = 0;
		}
	}
	
	public void OnAlertContinue2( string tIdentity, int tResult )
	{
		// StepUp sets mStep to 3 and Cancel sets it to 34; any other result leaves mStep
		// unchanged.
		switch( tResult )
		{
		case (int)PN_UI_NoLapisBoard.eUI_AlertResultNoLapisBoard.StepUp:
			mStep = 3;
			break;
		case (int)PN_UI_NoLapisBoard.eUI_AlertResultNoLapisBoard.Cancel:
			mStep = 34;
			break;
		}
	}
	
	public void OnAlert_Pause( string tIdentity, int tResult )
	{
		// Both buttons re-enable the pause and time UI and resume play. Cancel also sets failed =
		// 2, which GetResult turns into -2.
		if( tResult == (int)eUI_AlertResult.Cancel )
		{
			mUI_PauseAndTime.SetEnabled( true );
			pause = false;
			StartAllAnimation();
			failed = 2;
		}
		else if( tResult == (int)eUI_AlertResult.Ok )
		{
			mUI_PauseAndTime.SetEnabled( true );
			pause = false;
			StartAllAnimation();
		}
	}
	
	private void PauseCloseDelegate( int tMode )
	{
		// The wait screen is destroyed and the reference cleared only if one exists, so a second
		// call is harmless.
		if( mWaitScreen != null )
		{
			mWaitScreen.Destroy();
			mWaitScreen = null;
		}
		mUI_PauseAndTime.SetEnabled( true );
		pause = false;
		StartAllAnimation();
	}
	
	private void PauseGiveupDelegate( int tMode )
	{
		// Give-up first resumes through the normal close path, then sets failed so the next result
		// check ends the battle.
		PauseCloseDelegate( tMode );
			
		failed = 2;
	}
	
	private void PauseRestartDelegate( int tMode )
	{
		mRoot.StartCoroutine( IE_Restart() );
	}
	
	private IEnumerator IE_Restart()
	{
		// Waits one frame, then deletes the resume data before changing to the game scene.
		yield return null;
	
		DeleteResumeData();
		ChangeScene( PN_SceneManager.SCENE.Game );
	}
	
	private bool IsInteractionRun()
	{
		// Input counts only when the tutorial is not blocking, mGameState is 2, the game is not
		// paused, and there is either no boss-appear effect or its animation has finished.
		if(isTDBlockedByTutorial){
			return false;
		}
		if( mGameState == 2 && !pause )
		{
			if( mBossAppearEffect == null || mBossAppearEffect.IsAnimationFinished() == true )
				return true;
		}
		
		return false;
	}
	
	//------------------------------------------------------Touch
	private void OnPress( ZUIPointer p )	// 戦場スクロールイベント
	{
		if( IsInteractionRun() == false )
			return;
		//-----
		if( p.state == (int)ZUIPressType.Start  )
		{
			// A new press stops any flick inertia and saves the finger x and the camera x as
			// bases.
			mFlickMoveX = 0;
			
			mPressBaseX = p.location.x;
			mLocationBaseX = mLocationMoveX;
		}
		else if( p.state == (int)ZUIPressType.Continue )
		{
			float		tPositionX = p.location.x;
			
			// The camera moves against the finger's travel from the saved bases. With base camera
			// 300 and a press at 200, dragging to 250 gives 300 - (250 - 200) = 250.
			mLocationMoveX =  mLocationBaseX - ( tPositionX - mPressBaseX  );
			
			UpdateBackgroundUser();
		}
		else if( p.state == (int)ZUIPressType.End  )
		{
			float		tPositionX = p.location.x;
			
			mLocationMoveX = mLocationBaseX - ( tPositionX - mPressBaseX  );
			
			UpdateBackgroundUser();
		}
		
		// Any pointer state from press start upwards stops a running tap-zoom so it does not fight the
		// drag.
		if( p.state >= (int)ZUIPressType.Start )
		{
			CancelCameraFocus();
		}
	}

	private void OnClick( ZUIPointer p )	// フォーカス移動イベント
	{
		if( IsInteractionRun() == false )
			return;
		
		if( p.state == (int)ZUIClickType.Always )
		{
			// A tap starts a tap-zoom. At scale 0.5 to under 0.75 it zooms in by 0.04 per
			// UpdateCameraFocus call about the tapped x. At 0.75 to 1.0 it zooms out by 0.04 per
			// call. Below 0.5 a tap does nothing.
			if( mScaleMove >= 0.5f && mScaleMove < 0.75f )
			{
				mCameraFocusMove = 0.04f;
				mCameraFocusCenter = p.location.x;
			}
			else if( mScaleMove >= 0.75f && mScaleMove <= 1.0f )
			{
				mCameraFocusMove = -0.04f;
			}
		}
	}

	private void UpdateCameraFocus()
	{
		// tBaseScale is the inverse of the scale before this step, and zooming in uses it to shift
		// the camera toward the tapped point.
		float		tBaseScale = 1.0f / mScaleMove;
		
		if( mCameraFocusMove > 0 )
		{
			mScaleMove += mCameraFocusMove;
			
			if( mScaleMove >= 1 )
			{
				mScaleMove = 1;
				mCameraFocusMove = 0;
			}

			{
				float		tCenterX = mCameraFocusCenter;
				
				// This is the tapped point's offset from screen centre, with the sign flipped.
				// With a screen width of 1136 and a tap at 768, it is -(768 - 568) = -200.
				tCenterX = -( tCenterX - mPlayScreen.size.x * 0.5f );
			
				// At a scale of 0.5 (tBaseScale 2) the camera moves by -(-200·2 + 200) = +200 in
				// that step.
				mLocationMoveX -= ( tCenterX * tBaseScale - tCenterX );
				
				UpdateBackgroundUser();
			}
		}
		else if( mCameraFocusMove < 0 )
		{
			mScaleMove += mCameraFocusMove;
			// Zooming out also stops where the visible width 1136 / mScaleMove would exceed the
			// wave width plus 400. A capped width of 2272 gives a scale of 0.5, and the scale is
			// never allowed above 1.
			float maxNowWaveScale = __2_DISP_SIZE * ( mWaveList[mWaveNumber].distanceRate / __SAFETY_MARGIN ) + 400;
			if((1.0f / mScaleMove * 1136.0f) > maxNowWaveScale){
				mScaleMove = 1136.0f / maxNowWaveScale;
				if(mScaleMove > 1){mScaleMove = 1;}
				tBaseScale = mScaleMove / mScaleBase;
				
				mCameraFocusMove = 0;
			}
			
			// __SCALE_MOVE_MIN is the hard lower bound and ends the zoom-out.
			if( mScaleMove <= __SCALE_MOVE_MIN )
			{
				mScaleMove = __SCALE_MOVE_MIN;
				mCameraFocusMove = 0;
			}

			UpdateBackgroundUser();
		}
	}

	private void CancelCameraFocus()
	{
		mCameraFocusMove = 0;
	}

	/// <summary>
	/// Clamps mScaleMove to the bounds that pinch and tap zoom use: no wider than the current wave
	/// allows, then no lower than __SCALE_MOVE_MIN, then no higher than 1. The minimum is applied
	/// after the wave limit, so it wins if the two conflict.
	/// </summary>
	public void CamScaleLimitCheck(){
		float prevScale = mScaleMove;
		float minScale = __SCALE_MOVE_MIN;
		float maxNowWaveScale = __2_DISP_SIZE * ( mWaveList[mWaveNumber].distanceRate / __SAFETY_MARGIN ) + 400;
		if((1.0f / mScaleMove * 1136.0f) > maxNowWaveScale){
			mScaleMove = 1136.0f / maxNowWaveScale;
		}
		if( mScaleMove < minScale ){
			mScaleMove = minScale;
		
		}else if( mScaleMove > 1 ){
			mScaleMove = 1;
		}
		
		if(prevScale == 1 && mScaleMove == 1){
			return;
		}
		
		if(prevScale == 0.5f && mScaleMove == 0.5f){
			return;
		}
	}

	private void OnPinch( ZUIPointer p )	// ズームイベント
	{
		if( IsInteractionRun() == false )
			return;
		
		if( p.state == (int)ZUIPressType.Start )
		{
			// Start saves both touch points, the camera x and the scale. Each Continue then scales
			// relative to these bases rather than to the previous frame.
			mPointBase0 = ( Vector3 )p.position[ 0 ];
			mPointBase1 = ( Vector3 )p.position[ 1 ];
			
			mLocationBaseX = mLocationMoveX;
			
			mScaleBase = mScaleMove;
		}
		else if( p.state == (int)ZUIPressType.Continue )
		{
			Vector3		tPoint0 = ( Vector3 )p.position[ 0 ];
			Vector3		tPoint1 = ( Vector3 )p.position[ 1 ];
			
			Vector3		tDistanceBase = mPointBase1 - mPointBase0;
			Vector3		tDistance = tPoint1 - tPoint0;
			
			float		tMagnitudeBase = tDistanceBase.magnitude;
			float		tMagnitude = tDistance.magnitude;
			
			float		tBackup = mScaleMove;
			// This is the ratio of the current finger spread to the starting spread. A spread of
			// 200 that grows to 300, with a base scale of 0.6, gives 0.6 × 1.5 = 0.9.
			float		tLastScale = tMagnitude / tMagnitudeBase;			// スケーリング量
			
			float		tScaleMax = 1.0f;
			float		tScaleMin = __SCALE_MOVE_MIN;
			
			
			
			mScaleMove = mScaleBase * tLastScale;	// スケーリング
			
			float maxNowWaveScale = __2_DISP_SIZE * ( mWaveList[mWaveNumber].distanceRate / __SAFETY_MARGIN ) + 400;

			// Each clamp also rewrites tLastScale to the ratio actually applied, so the camera
			// shift below matches the clamped scale.
			if((1.0f / mScaleMove * 1136.0f) > maxNowWaveScale){
				mScaleMove = 1136.0f / maxNowWaveScale;
				tLastScale = mScaleMove / mScaleBase;
			}
			
			if( mScaleMove < tScaleMin )
			{
				mScaleMove = tScaleMin;
				tLastScale = tScaleMin / mScaleBase ;
			}else if( mScaleMove > tScaleMax )
			{
				// 1倍を超えれば等倍
				mScaleMove= tScaleMax;
				tLastScale = 1.0f / mScaleBase;
			}
			
			// If the scale was 1 and is still 1, or was 0.5 and is still 0.5, the camera is not
			// moved and the background is not updated.
			if(tBackup == 1 && mScaleMove == 1){
				return;
			}
			
			if(tBackup == 0.5f && mScaleMove == 0.5f){
				return;
			}
			
			// The centre is the midpoint of the starting touches, not the current ones. The camera
			// shifts by that centre's offset times (tLastScale - 1) from the saved camera x.
			float		tCenterX = ( mPointBase0.x + mPointBase1.x ) * 0.5f;
			
			tCenterX = -( tCenterX - mPlayScreen.size.x * 0.5f );
			
			mLocationMoveX = mLocationBaseX - ( tCenterX * tLastScale - tCenterX );
			
			UpdateBackgroundUser();
		}
	}
	
	//フリック処理
	private void OnFlick( ZUIPointer p )
	{
		if( IsInteractionRun() == false )
			return;
		
		if( mGameState != 2 )
			return;
		
		// The flick speed is 30% of the pointer's x value; ProcessFlick uses it up over the
		// following calls.
		mFlickMoveX = p.location.x * 0.3f;
	}
	
	private void ProcessFlick()
	{
		if( mFlickMoveX != 0 ){
			
			mLocationMoveX = mLocationMoveX - mFlickMoveX;
			UpdateBackgroundUser();
			
			// The speed decays by 10% per call and snaps to zero within ±0.1. Starting from 10 it
			// goes 9, 8.1, and so on, dropping to 0.1 or below after about 44 calls.
			mFlickMoveX *= 0.9f;
			
			if(mFlickMoveX <= 0.1f && mFlickMoveX >= -0.1f){	mFlickMoveX = 0;	}
			
		}else{
			mFlickMoveX = 0;
		}
	}

	/// <summary>
	/// コンテニュー
	/// </summary>
	/// <returns>The net start.</returns>
	IEnumerator IE_NetContinue() {
		//通信中の操作を遮断
		mContinueBoard.rootView.abortWithChildren = true;
		
		PN_NetTowerDefenseAPI tNetTowerDefenseAPI = new PN_NetTowerDefenseAPI();
		
		// During the tutorial the continue is always sent as not free, whatever isFreeContinue
		// held before.
		if(!PN_TutorialManager.Instance.isTutorialFinished){
			isFreeContinue = false;
		}
		
		// Sends the area, stage, quest, result id, the recorded result status and the remaining
		// time, truncated by the int cast.
		tNetTowerDefenseAPI.Continue(PN_Player.currentAreaNo ,PN_Player.currentStageNo, PN_Player.selectedQuestId, 0, mPlayerQuestResultId, mBattleResultStatus, ( int )limitTime, isFreeContinue );
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );
		
		// On failure only mStep goes back to 1 and the board is unblocked; the tutorial flags are
		// left alone.
		if( !PN_Network.isSuccess)
		{
			mStep = 1;
			mContinueBoard.rootView.abortWithChildren = false;
			yield break;
		}
		// A successful free continue marks tutorial unlock slot 3 and clears the free flag, so the
		// next continue takes the paid path.
		if(isFreeContinue){
			PN_TutorialManager.Instance.tutorialUnlockStatus[3] = true;
			isFreeContinue = false;
		}
		
		// The board is unblocked before mStep changes, so the next step starts with input enabled.
		mContinueBoard.rootView.abortWithChildren = false;
		
		mStep = 44;
		
	}

	/// <summary>
	/// 戦闘終了処理(勝利/敗北)
	/// </summary>
	/// <returns>The network battle end.</returns>
	IEnumerator IE_NetworkBattleEnd()
	{
		// Stops the end request from being sent twice in one battle. The flag is set before the
		// first yield, so a second start that comes while the first is waiting is also turned
		// away.
		if(mAlreadyBattleEndNetworkFinished){
			//リトライ時に新しいBattleデータが生成される問題の対処として入れてます
			Debug.LogWarning("Error: Network End call more!!");
			yield break;
		}
		///ネットワークとの通信を開始
		Debug.Log("###################End###########################");
		mAlreadyBattleEndNetworkFinished = true;
		
		DeleteResumeData();
		
		PN_P_QuestData tQuestData = PN_P_QuestData.hash[ PN_Player.selectedQuestId ];
		
		// A lost battle reports the current zero-based wave index as the cleared count; a clear
		// reports every wave.
		int tWaveCleawrCount = mWaveNumber;
		
		if( mBattleResultStatus == (int)eBattleResultStatus.GameClear )
			tWaveCleawrCount = mWaveList.Length;
		
		// While the mission feature is locked, the mission is always reported as not cleared.
		if(!PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.Mission)){
			mMissionCleared = false;
		}
		
		if(isFlareSoulLevelUpTutorial){
			PN_TutorialManager.Instance.tutorialUnlockStatus[1] = true;
		}
		
		PN_NetTowerDefenseAPI tNetTowerDefenseAPI = new PN_NetTowerDefenseAPI();
		// Tutorial unlock slots 1 and 2 go out with the result, and slot 1 may have been set just
		// above.
		tNetTowerDefenseAPI.End( mPlayerQuestResultId, tWaveCleawrCount, mBattleResultStatus, tQuestData.GetPlayableMissionOwnerIndex(), battleDrop, mHelpUsedId, mMissionCleared, PN_TutorialManager.Instance.tutorialUnlockStatus[1], PN_TutorialManager.Instance.tutorialUnlockStatus[2]   );
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );
	
		netTDEndData = tNetTowerDefenseAPI.netTDEndData;
		// netTDEndData is kept on the battle, and its events are handed to PN_GameEventManager.
		PN_GameEventManager.Instance.SetNetData( netTDEndData.events );
		
		
		// サポートプレイヤーにフレンド情報を紐付ける
		if( netTDEndData.supporter_player_friends != null )
		{
			// Links each help-history entry to the first supporter friend record with the same
			// player id. Records with no player are skipped, and entries with no match keep their
			// previous friend_data.
			foreach( PN_HelpInfo tInfo in mHelpHistory )
			{
				foreach( PN_NetFriendAllPlayerData tData in netTDEndData.supporter_player_friends )
				{
					if(tData.player == null){
						continue;
					}
					if( tData.player.id == tInfo.userId )
					{
						tInfo.friend_data = tData;
						break;
					}
				}
			}
		}
		
		
		if(!PN_TutorialManager.Instance.isTutorialFinished){
			// Tutorial progress is saved only while the tutorial is unfinished, after the end
			// request has completed.
			yield return mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_SaveTutorialData() );
		}
	}

	/// <summary>
	/// マスターDBのアップデートチェック
	/// </summary>
	/// <returns>The network start.</returns>
	IEnumerator IE_CheckMasterUpdate(){
		
		// A given-up battle skips the master data check.
		if( mBattleResultStatus == ( int )eBattleResultStatus.GiveUp )
		{
			yield break;
		}

		PN_NetPlayerAPI	tAPI = new PN_NetPlayerAPI();
		
		tAPI.CheckMasterUpdate();
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );
	}
	
	public IEnumerator IE_NetTDStart(){
		PN_NetTowerDefenseAPI tTowerDefenseAPI = new PN_NetTowerDefenseAPI();
		tTowerDefenseAPI.Start(PN_Player.selectedQuestId);
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );
		// The quest result id is stored on PN_Player only on success; on failure it keeps its
		// previous value.
		if(PN_Network.isSuccess){
			PN_Player.playerQuestResultId = tTowerDefenseAPI.towerDefenseData.player_quest_result_id;
		}
	}
	
	public ZUIView GetCharacterLayer()
	{
		// The layer getters forward to mBG, which owns the character, effect and scaling layers.
		return mBG.GetCharacterLayer();
	}
	
	public ZUIView GetEffectLayer()
	{
		return mBG.GetEffectLayer();
	}

	public ZUIView GetScaleingLayer()
	{
		return mBG.GetScaleingLayer();
	}
	
	//===========================チーム座標系
	
	//指定した味方座標取得
	public float GetArmSitePosition(int tSite)
	{
		return GetArmSitePosition(tSite,mWaveNumber);
	}
	
	public float GetArmSitePosition(int tSite,int tWaveNumber)
	{
		float x = 0,
			lx = 0,
			rx = 0;
		// Site 0 stands __MARGIN inside the left screen limit and any other site stands __MARGIN
		// inside the right limit, each pushed outward by __H_DISP_SIZE. The limits are computed
		// for mWaveNumber.
		GetScreenLimit(mWaveNumber,ref lx,ref rx);
		if(tSite == 0){
			return lx + __MARGIN - __H_DISP_SIZE + x;
		}else{
			return rx - __MARGIN + __H_DISP_SIZE + x;
		}
	}
	//地形も画面サイズも撮影サイズも毎回違うから、どのくらいの画面の中心を今カメラで撮影してるのかを出すようにした
	public float GetGameScreenLeft(){
		// Camera x minus half the visible width, where the visible width is __DISP_SIZE /
		// mScaleMove. At a scale of 0.5 the half-width equals one full __DISP_SIZE.
		return (mLocationMoveX - (__DISP_SIZE / mScaleMove * 0.5f));
	}
	
	//ボスの座標を取得
	public Vector2 GetBossPosition(){
		
		// Returns the collision centre of the first boss in mUnitList; with no boss it falls back
		// to site 1's home x at y 0.
		for(int i = 0;i < mUnitList.Count;i++){

			PN_Unit unit = mUnitList[i];
			if( unit is PN_UnitBoss )
			{
				PN_UnitBoss tUnit = ( PN_UnitBoss )unit;
				return tUnit.GetCollisionCenter();
			}
		}
		
		return new Vector2(GetHomePosition(1) ,0 );
		
	}
	
	//指定した陣営の拠点座標取得
	public float GetHomePosition(int tSite)
	{
		return GetHomePosition(tSite,mWaveNumber);
	}
	
	public float GetHomePosition(int tSite,int tWaveNumber)
	{
		// Home and arm-site positions are the same value, so fortress and spawn x match.
		return GetArmSitePosition(tSite,mWaveNumber);
	}
	
	public float GetCenterPosition(){
		
		// WIDE_SIZE scales __2_DISP_SIZE by the wave's distanceRate over __SAFETY_MARGIN. The
		// centre is half of that plus __MARGIN, shifted by a fixed 1420.
		float WIDE_SIZE = __2_DISP_SIZE * ( mWaveList[mWaveNumber].distanceRate / __SAFETY_MARGIN );
		
		float centerX = ( WIDE_SIZE / 2 )+ __MARGIN - 1420;
		
		return centerX;
	}
	
	public void GetScreenLimit(int tWaveNumber,ref float rX0,ref float rX1)
	{
		float WIDE_SIZE = __2_DISP_SIZE * ( mWaveList[mWaveNumber].distanceRate / __SAFETY_MARGIN );
		
		float HALF_BATTLE = WIDE_SIZE / 2;
		
		float centerPos = GetCenterPosition();
		
		// The span between the two limits is WIDE_SIZE + 2·__MARGIN - 2·__H_DISP_SIZE. Both limits
		// are offset by __SAFETY_MARGIN and centerPos.
		rX0 = -( HALF_BATTLE + __MARGIN ) + __SAFETY_MARGIN + __H_DISP_SIZE + centerPos;
		rX1 = HALF_BATTLE + __MARGIN + __SAFETY_MARGIN - __H_DISP_SIZE + centerPos;
		
	}
	
	//===========================チーム座標系 end
	
	private float GetAheadSign()
	{
		return 1;
	}
	
	private float GetAheadSign( int tSite )
	{
		// The player side faces +1 and every other site faces -1.
		if( tSite == (int)GameSys.Game.site._PLAYER )
			return 1;
		
		return -1;
	}

	private void ProcessPlayer(){
		
		// 味方プレイヤー処理
		int tMax = player.Length;
		for( int i = 0; i < tMax; i++ )
		{
			// While skillStopFrame is positive, PN_BattlePlayer instances are frozen; other player
			// types still act.
			if( player[i] is PN_BattlePlayer && skillStopFrame > 0)
			{
				continue;
			}
			player[i].Action();
		}
	}
	
	private void ProcessUnit()
	{
		// ユニット処理
		int tMax = mUnitList.Count;
		if( tMax > 0 )
		{
			// Rebuilds the list on every call. tMax is read first, so only units present at the
			// start are visited, and units whose Action returns false are destroyed and left out.
			List<PN_Unit>	tInsertList = new List<PN_Unit>();
			
			for( int i = 0; i < tMax; i++ )
			{	// 生存と死亡でフィルターかける
				PN_Unit		tBaseUnit = mUnitList[ i ];
				
				// Units with mActionDisable set, such as a new boss from GenerateUnit, neither act
				// nor get removed.
				if( tBaseUnit.mActionDisable )
				{
					tInsertList.Add( mUnitList[ i ] );
					continue;
				}
				
				if( tBaseUnit.Action( ) == true )
				{
					tInsertList.Add( mUnitList[ i ] );
				}
				else
				{
					tBaseUnit.Destroy();
				}
			}

			mUnitList = tInsertList;
		}
	}
	
	private void CheckUnitMax()
	{
		int		i;
		int		tUnitCount = mUnitList.Count;
		int		tMonsterCount = 0;
		
		for( i = 0; i < tUnitCount; ++i )
		{
			PN_Unit		tBaseUnit = mUnitList[ i ];
			
			// Counts site-0 monsters. The caution is forced on only when the count goes above
			// UnitSummonMax, so being exactly at the maximum keeps it off.
			if( ( tBaseUnit is PN_UnitMonster ) && tBaseUnit.site == 0)
			{
				++tMonsterCount;
			}
		}
		if(tMonsterCount > PN_M_GameConfigData.GetParameter(eGameConfigType.UnitSummonMax)){
			mUI_UnitProducerFrame.ForceCaution(true);
		}else{
			mUI_UnitProducerFrame.ForceCaution(false);
		}
	}
	
	private void ProcessEffect()
	{
		// エフェクト処理
		int tEffectListCount = mEffectList.Count;
		for( int i = 0; i < tEffectListCount; i++ )
		{
			PN_Effect tEffect = mEffectList[ i ];
			// Effects that finish this frame are destroyed in the loop. RemoveAll then drops every
			// effect flagged haveBeenDestroyed, including any destroyed elsewhere.
			if( tEffect != null && tEffect.Action( ) == false )
			{
				tEffect.Destroy();
			}
		}

		mEffectList.RemoveAll( delegate( PN_Effect s ){
			bool tDestory = true;
			return s.haveBeenDestroyed == tDestory;
		});
	}
	
	private void ProcessLongAttack()
	{
		// 遠方攻撃処理
		int tMax = mLongAttackList.Count;
		if( tMax > 0 )
		{
			// Same filter as ProcessUnit: long attacks whose Action returns false are destroyed
			// and dropped from the rebuilt list.
			List<PN_LongAttack> tInsertList = new List<PN_LongAttack>();
			
			for( int i = 0; i < tMax; i++ )
			{	// 生存と死亡でフィルターかける
				if( mLongAttackList[i].Action( ) == true )
				{
					tInsertList.Add( mLongAttackList[i] );
				}
				else
				{
					mLongAttackList[i].Destroy();
				}
			}
			
			mLongAttackList = tInsertList;
		}
	}
	
	private void ProcessTreasure()
	{
		// 財宝処理
		int tMax = mTreasureList.Count;
		if( tMax > 0 )
		{
			for( int i = 0; i < tMax; i++ )
			{	// 生存と死亡でフィルターかける
				// Each treasure's Action runs once per pass, and its return value does not remove
				// it from the list.
				if( mTreasureList[i].Action( ) == false )
				{
					continue;
				}
			}
		}
	}
	
	private void DestroyAllTreasure()
	{
	}
	
	private void ProcessBeforeEnemyAI()
	{
		// 時限式敵情報の確認とプレイヤー出現
		if( mEventData != null )
		{
			// Handles only __AI_SUMMON_WAVE_START events, which CheckAiConditions always reports
			// as met. Each one fires once here and is flagged in mEnemyAIFlag, so ProcessEnemyAI
			// skips it.
			for( int i = 0; i < mEventData.Length; i++ )
			{
				// 生存と死亡でフィルターかける
				// すでに情報が通知されている
				if( mEnemyAIFlag[ i ] == true ){	continue;	}
				// 独自条件、あるいは未知の条件の場合は読み飛ばす
				if( mEventData[ i ].type != (int)GameSys.Game.enemyAI.__AI_SUMMON_WAVE_START ){	continue;	}
				
				int tResult = CheckAiConditions( mEventData[ i ].type, mEventData[ i ].parameter );
				if( tResult != 0 )
				{
					// Bosses pass monsterId as given; other kinds pass monsterId - 1 as the index
					// into the enemy's monster data, so monsterId 3 becomes index 2.
					if( mEventData[ i ].kind == (int)GameSys.Unit.unitBossType.__BOSS )
					{//ボス
						GenerateUnit( (int)GameSys.Game.site._ENEMY, mEventData[ i ].monsterId, true ).SetBufParameter( mEventData[ i ].statusRate );
					}
					else if( mEventData[ i ].kind == (int)GameSys.Unit.unitBossType.__MIDDLE_BOSS )
					{//サポートフレンド
						PN_UnitMonster		tHelper = GenerateUnit( ( int )GameSys.Game.site._ENEMY, mEventData[ i ].monsterId - 1 );
						tHelper.SetBufParameter( mEventData[ i ].statusRate );
						tHelper.CreateHpBar();
					}
					else
					{
						//押し戻されないように生成位置を動かす
						GenerateUnit( (int)GameSys.Game.site._ENEMY, mEventData[ i ].monsterId - 1 , false ,mEventData[i].parameter,true).SetBufParameter( mEventData[ i ].statusRate );
					}
					// 処理通知
					mEnemyAIFlag[ i ] = true;
				}
			}
		}
	}
	private void ProcessEnemyAI()
	{
		// 時限式敵情報の確認とプレイヤー出現
		if( mEventData != null )
		{
			for( int i = 0; i < mEventData.Length; i++ )
			{
				// 生存と死亡でフィルターかける
				// すでに情報が通知されている
				if( mEnemyAIFlag[ i ] == true ){	continue;	}
				
				// Any event not yet flagged fires once its condition is met, and the flag keeps it
				// from firing again.
				int tResult = CheckAiConditions( mEventData[ i ].type, mEventData[ i ].parameter );
				if( tResult != 0 )
				{
					if( mEventData[ i ].kind == (int)GameSys.Unit.unitBossType.__BOSS )
					{//ボス
						GenerateUnit( (int)GameSys.Game.site._ENEMY, mEventData[ i ].monsterId, true ).SetBufParameter( mEventData[ i ].statusRate );
					}
					else if( mEventData[ i ].kind == (int)GameSys.Unit.unitBossType.__MIDDLE_BOSS )
					{//サポートフレンド
						PN_UnitMonster		tHelper = GenerateUnit( ( int )GameSys.Game.site._ENEMY, mEventData[ i ].monsterId - 1 );
						tHelper.SetBufParameter( mEventData[ i ].statusRate );
						tHelper.CreateHpBar();
					}
					else
					{
						//ウェーブ開始前出現の条件が満たされた場合のユニット召喚用
						if (tResult == ( int )GameSys.Game.enemyAI.__AI_SUMMON_WAVE_START ){
							//押し戻されないように生成位置を動かす
							GenerateUnit( (int)GameSys.Game.site._ENEMY, mEventData[ i ].monsterId - 1 , false ,mEventData[i].parameter,true).SetBufParameter( mEventData[ i ].statusRate );
						}else{
							// Spawns for other triggers appear with no offset and with wave_appear
							// false.
							GenerateUnit( (int)GameSys.Game.site._ENEMY, mEventData[ i ].monsterId - 1 ).SetBufParameter( mEventData[ i ].statusRate );
						}
					}
					// 処理通知
					mEnemyAIFlag[ i ] = true;
				}
			}
		}
		
		// 時限式敵AI変更
		if(mAiSwitchData != null){
			for( int i = 0; i < mAiSwitchData.Length; i++ ){
				// 生存と死亡でフィルターかける
				// すでに情報が通知されている
				if( mEnemyAISwitchFlag[ i ] == true ){	continue;	}
				
				// A met switch replaces the enemy AI's info list with the entry's aiStatusGroup,
				// once per entry.
				int tResult = CheckAiConditions( mAiSwitchData[ i ].type, mAiSwitchData[ i ].content );
				if( tResult != 0 )
				{
					( ( PN_BattlePlayerAI )player[ (int)GameSys.Game.site._ENEMY ] ).SetAiInfoList( mAiSwitchData[ i ].aiStatusGroup );
					// 処理通知
					mEnemyAISwitchFlag[ i ] = true;
				}
			}
		}
	}

	/// <summary>
	/// AIの変更や敵キャラクタ出現の条件を判定する処理をまとめた。
	/// </summary>
	/// <returns>条件に合致した場合の条件部分の定数。合致しなかった場合はゼロ。</returns>
	/// <param name="trigger">Reference Type of condition</param>
	/// <param name="c_value">Reference Parameter for condition</param>
	private int CheckAiConditions( int trigger, int c_value ){
		switch( trigger ){
			
		case (int)GameSys.Game.enemyAI.__AI_TIME:
			// The elapsed wave time, limitWaveTime - limitTime, is divided by MONSTER_SET_OFFSET_Y
			// before it is compared with c_value.
			if( c_value <= ( limitWaveTime - limitTime ) / MONSTER_SET_OFFSET_Y)
				return trigger;
			break;
		
		case (int)GameSys.Game.enemyAI.__AI_ATTACK_FORTRESS:
			if( mUnitFortress[ (int)GameSys.Game.site._ENEMY ] != null	// NULLチェック：拠点
			&& mUnitFortress[ (int)GameSys.Game.site._ENEMY ].checkDamege() == true )
			{
				return trigger;
			}
			break;
		
		case (int)GameSys.Game.enemyAI.__AI_FORTRESS_HP:
			if( mUnitFortress[ (int)GameSys.Game.site._ENEMY ] != null	// NULLチェック：拠点
			&& mUnitFortress[ (int)GameSys.Game.site._ENEMY ].checkLife( c_value ) == true )
			{
				return trigger;
			}
			break;
		
		case (int)GameSys.Game.enemyAI.__AI_KILL_ENEMY:
			// Fires when any enemy monster slot whose masterId equals c_value has a positive
			// mKillUnit count. Null slots are skipped.
			for( int i = 0; i < player[ (int)GameSys.Game.site._ENEMY ].mKillUnit.Length; ++i )
			{
				if( player[ (int)GameSys.Game.site._ENEMY ].monsterData[i] == null)
				   continue;
				if(player[ (int)GameSys.Game.site._ENEMY ].monsterData[i].masterId == c_value
				  && player[ (int)GameSys.Game.site._ENEMY ].mKillUnit[ i ] > 0 ){
					return trigger;
				}
			}
			break;
		
		case (int)GameSys.Game.enemyAI.__AI_KILL_ENEMIES:
			int		tKillUnitTotal = 0;
			for( int i = 0; i < player[ (int)GameSys.Game.site._ENEMY ].mKillUnit.Length; ++i )	// プレイヤー敵キルの全総和を取る
			{
				// Sums kills across all of the enemy's slots, and the condition holds once the
				// total reaches c_value.
				tKillUnitTotal += player[ (int)GameSys.Game.site._ENEMY ].mKillUnit[i];
			}
			
			if( c_value <= tKillUnitTotal )
			{
				return trigger;
			}
			break;
		
		case (int)GameSys.Game.enemyAI.__AI_BOSS_HP:
			break;
		
		case (int)GameSys.Game.enemyAI.__AI_LINE:
			//味方から一定の距離を達したら召喚してくるパターンにしたいので
			for( int i = 0; i < mUnitList.Count; i++ )
			{
				PN_UnitMovable tMonster = mUnitList[i] as PN_UnitMovable;
				if( tMonster == null ){	continue;	}
				
				if( tMonster is PN_UnitFortress){
					continue;
				}
				
				// Fires for the first site-0 non-fortress unit whose front x is greater than the
				// enemy fortress's front x minus c_value. It never fires while mUnitFortress[1] is
				// null.
				if( tMonster.site != 0 || mUnitFortress[ 1 ] == null || mUnitFortress[ 1 ].GetSafetyFrontX() - c_value >= tMonster.GetSafetyFrontX()){
					continue;
				}else{
					return trigger;
				}
			}
			break;
			
		case (int)GameSys.Game.enemyAI.__AI_SUMMON_ENEMY_NUM:
			//敵キャラの生成数が一定に達したら切り替え
			int tEnemyAISummonNum = 0;
			for( int i = 0; i < player[ (int)GameSys.Game.site._ENEMY ].mSummonUnit.Length; i++ ){
				tEnemyAISummonNum += player[ (int)GameSys.Game.site._ENEMY ].mSummonUnit[i];
			}
			
			// Both summon-count triggers fire once the summed mSummonUnit for that side reaches
			// c_value.
			if( tEnemyAISummonNum >= c_value ){
				return trigger;
			}
			
			break;
			
		case (int)GameSys.Game.enemyAI.__AI_SUMMON_UNIT_NUM:
			//味方キャラの生成数が一定に達したら切り替え
			int tPlayerAISummonNum = 0;
			for( int i = 0; i < player[ (int)GameSys.Game.site._PLAYER ].mSummonUnit.Length; i++ ){
				tPlayerAISummonNum += player[ (int)GameSys.Game.site._PLAYER ].mSummonUnit[i];
			}
			
			if( tPlayerAISummonNum >= c_value ){
				return trigger;
			}
			
			break;
		case (int)GameSys.Game.enemyAI.__AI_SUMMON_WAVE_START:
			Debug.Log("__AI_SUMMON_WAVE_START");
			return trigger;//Summonが終わってから行うため、本来はここではない。
		}
		
		// 0 means the condition is not met; any trigger not listed also ends here.
		return 0;
	}
	
	/// <summary>
	/// スキル選択後にスキルの効果を即時反映する処理.
	/// </summary>
	/// <param name="x">中心座標.</param>
	/// <param name="w">横幅.</param>
	private void AffectSkillDamage(float x,float w)
	{
		int tMax = mUnitList.Count;
		
		if( tMax == 0 )
			return;
		
		// The range reaches 0.75·w on each side of x, so x = 100 and w = 40 give 70 to 130.
		float		tRangeMin = x - w * 0.75f;
		float		tRangeMax = x + w * 0.75f;
		
		for( int i = 0; i < tMax; ++i )
		{	
			if( mUnitList[ i ] is PN_UnitMonster )
			{
				PN_UnitMonster		tUnit = mUnitList[ i ] as PN_UnitMonster;
				
				if( tUnit.site == 1 && tUnit.mUnitState <= PN_UnitMovable.STATE_MOVE )
				{
					if(tUnit.IsAlive() && tUnit.position >= tRangeMin && tUnit.position <= tRangeMax){
					}
					
				}
			}
		}
		
	}
	
	
	public void PauseAllAnimation()
	{
	}
	
	
	public void StartAllAnimation()
	{
	}
	
	
	private void SetAllAnimationSpeed( float tSpeed )
	{
	}
	
	
	/// <summary>
	/// The shorter overloads fill in boss = false, offsetX = 0 and wave_appear = false.
	/// </summary>
	public PN_UnitMonster GenerateUnit( int site, int index ){return GenerateUnit(site, index, false);}
	public PN_UnitMonster GenerateUnit( int site, int index, bool boss ){
		return GenerateUnit(site,index,boss,0,false);
	}
	
	public PN_UnitMonster GenerateUnit( int site, int index, bool boss, float offsetX, bool wave_appear){
		if(wave_appear){
			Debug.Log("wave_appear = "+wave_appear+" offsetX = "+offsetX);
		}
		if( site == ( int )GameSys.Game.site._PLAYER ) 
		{
			PN_P_MonsterData				tMonsterData = player[ site ].monsterData[ index ];
			
			// On the player side, a null from OpenUnit makes the method return null without
			// registering anything.
			PN_UnitMonster					tUnit = OpenUnit( tMonsterData, GetCharacterLayer(), site, null, index, 0,wave_appear );
			
			if( tUnit != null )
			{
				mUnitList.Add( tUnit );
				OnSummonUnit( tUnit );
				return tUnit;
			}
		}
		else
		{
			int tBossHp = 10000;//ボスHPを悠長な処理で上書き
			// Every enemy unit, boss or not, gets the state parameters {tBossHp, 0, 0, 0}.
			int[]						tStateParameter = { tBossHp, 0, 0, 0 };
			
			PN_BattlePlayerAI 			tAi = ( PN_BattlePlayerAI )player[ ( int )GameSys.Game.site._ENEMY ];
			
			if( boss == true )
			{
				// The boss starts with mActionDisable set, so ProcessUnit keeps it idle. The pause
				// UI is disabled and the boss warning plays, then calls EndAnimation.
				PN_UnitBoss		tUnit = OpenBoss( tAi.mBossData, GetCharacterLayer(), site, tStateParameter, index );
				tUnit.mActionDisable = true;
				mUnitList.Add( tUnit );
				OnSummonUnit( tUnit );
				
				pauseAndTimeUI.SetEnabled( false );
				mBossWarning.StartAnimation( mRoot, EndAnimation );
				
				return tUnit;
			}
			else
			{
				// Plays the summon sound, and plays a portal effect at the enemy fortress unless
				// it is invisible.
				PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Enemy_summons );
				if(!mUnitFortress[ ( int )GameSys.Game.site._ENEMY ].mInvisibleFlg){
					mUnitFortress[ ( int )GameSys.Game.site._ENEMY ].MakePotalEffect();
				}
				
				
				PN_P_MonsterData				tMonsterData = player[ site ].monsterData[ index ];
				
				PN_UnitMonster					tUnit = OpenUnit( tMonsterData, GetCharacterLayer(), site, tStateParameter, index, offsetX ,wave_appear );
				mUnitList.Add( tUnit );
				OnSummonUnit( tUnit );
				
				return tUnit;
			}
		}
		
		return null;
	}
	
	public void EndAnimation( SsSprite sprite )
	{
		// Runs when the boss warning ends: it starts the boss camera coroutine, sets
		// mBossAppearFlg and starts the battle BGM.
		mRoot.StartCoroutine( BossAppearCamera() );
		mBossAppearFlg = true;
		
		PlayBattleBGM();
	}
}
