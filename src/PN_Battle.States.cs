/*
 * Runs the battle's per-frame state logic for wave clear, continue, resume and the end-of-battle
 * result flow, and hands off to the next scene. Each state method is called repeatedly. mStep
 * picks the sub-step inside the current state, and mTime counts frames within that sub-step;
 * dividing it by frameRate gives seconds. mGameState is set here to hand control back to other
 * states. The result flow moves through RESULTWIN_STATE values only via SetNextScene, which runs
 * the leave hooks and then the enter hooks around each change of mStep.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public partial class PN_Battle
{
	//勝利画面遷移
	private void State_03_WaveClear()
	{
		// Step 0 runs once. It removes the grid effect and shows the wait screen. It records,
		// freezes and sets victory state on units, and removes enemy units, balloons and bullets.
		// It then loads the clear-text animation for the round just finished.
		if(mStep==0)
		{
			if(mGridEffect!=null){
				mGridEffect.DestroyImmediate();
				mGridEffect = null;
			}
			if(mWaitScreen==null){
				mWaitScreen = CreateWaitScreen(0x00000000);
			}else{
				mWaitScreen.SetColor(0x00000000);
			}

			SavePositionMonsterUnitAll(0);
			SetVictoryMonsterUnitAll(5, 0);
			SetStateMonsterUnitAll(2, 0);     // アイコン停止状態へ
			KillMonsterUnitAll(1);

			mBallonMan.DestoryAllBallon();
			if(mBalletMan!=null){
				mBalletMan.BalletDestroy();
			}

			// Snapshot the current camera x and scale as the fixed start point for the step-1 pan
			// toward the boss.
			mLocationBaseX = mLocationMoveX;
			mScaleBase = mScaleMove;

			limitWaveTime = (int)limitTime;	
			mStep++;
			mTime = 0;				


			// The resource name uses mWaveNumber+1, so wave 0 loads the "round1" clear animation.
			mWave01ClearAnimation = PN_Resources.Load("Animation/TD/Text", "txt_round_round"+(mWaveNumber+1)+"_clear_ssa", typeof(SsAnimation)) as SsAnimation;
			enemyFortress.setHiddenHpBar(true);
		}
		else if(mStep==1)
		{
			// 背景のスクロール
			mTime++;
			// tLocationMoveX keeps the unclamped seconds, so step 1 lasts a full second while the
			// pan finishes in half a second. t = min(seconds,0.5)*2 runs from 0 to 1 before
			// easing; at 0.25 s it is the ease-out value of 0.5.
			float tTime = (float)mTime/frameRate;
			float tLocationMoveX = tTime;			
			if(tTime>0.5f) tTime = 0.5f;
			float t = tTime*2;
			t = ZUIEasing.GetCurve(t,ZUICurve.EaseOut);
			// Linear blend from the snapshot to the boss x. At t=1 the camera sits on the boss and
			// the scale reaches 1.
			mLocationMoveX = (GetBossPosition().x - mLocationBaseX)*t + mLocationBaseX;
			mScaleMove = (1-mScaleBase)*t + mScaleBase;
			
			UpdateBackground();

			// 遷移
			if(tLocationMoveX>=1)
			{		
				// After one second, mark the enemy fortress dead and re-snapshot the camera. Then
				// overlay a full-size view that plays the clear animation once, along with the
				// clear voice and sound effect.
				mUnitFortress[1].mDeathFlag = true;
				
				mLocationBaseX = mLocationMoveX;
				mScaleBase = mScaleMove;
				mStep++;
				mTime = 0;
				
				mClearLabel = mRoot.AddView<ZUIView>("waveclearroot");
				mClearLabel.AlignmentCenter();
				mClearLabel.AnchorCenter();
				mClearLabel.SetLocation(0,0);
				mClearLabel.SetSize(mRoot.size);
				mClearLabel.depth=-500f;
				
				mStartSprite = mClearLabel.gameObject.AddComponent<SsSprite>();
				mStartSprite.Animation = mWave01ClearAnimation;
				mStartSprite.PlayAtStart = true;
				mStartSprite.PlayCount = 1;
				mStartSprite.Play();
				Debug.Log("mStartSprite = "+mStartSprite);
				Debug.Log("mWave01ClearAnimation = "+mWave01ClearAnimation);
				mUnitFortress[0].PlayAnimation((int)GameSys.Fortress.fortressAnim.__WALK,0,false);
				
				PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Round_clear);
				PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Round_Clear);
				
				mUnitFortress[0].setHiddenHpBar(true);
				
			}
		}
		else if(mStep==2)
		{
			// 背景のスクロール
			mTime++;
			// Step 2 moves the own fortress toward 500 units left of the boss during the first
			// half second. It waits a full second, measured by tTime, before playing the stop
			// animation.
			float t = (float)mTime/frameRate;
			float tTime = t;
			if(t>0.5f) t = 0.5f;
			float d = t*2;
			d = ZUIEasing.GetCurve(t,ZUICurve.EaseIn);
		 	// The position is reread every frame, so each frame closes fraction d of the remaining
		 	// gap rather than blending from a fixed start.
		 	float x = (GetBossPosition().x-500-	mUnitFortress[0].position) * d + mUnitFortress[0].position;
		 	mUnitFortress[0].SetPosition(x);

			// 遷移
			if(tTime>=1)
			{
			 	mTime = 0;
				mStep++;
				mUnitFortress[0].PlayAnimation((int)GameSys.Fortress.fortressAnim.__STOP,1,false);
			}
		}
		else if(mStep==3)
		{
			// Step 3 waits for the fortress stop animation. Step 4 waits for the clear-text
			// animation and then jumps straight to step 6.
			if(!mUnitFortress[0].IsPlayAnimation())
			{
				mStep++;
			}
		}
		else if(mStep==4)
		{
			if(mStartSprite.IsAnimationFinished())
			{
				mStep = 6;
				mTime = 0;
							
			}
		}
		else if(mStep==5)
		{
			mTime++;
			float t = (float)mTime/frameRate;
			if(t>0.5f)
			{
				mStep = 6;
			}
		}
		else if(mStep==6)
		{
			// The label is destroyed only after its transition has stopped playing.
			if(mClearLabel.transition.isPlaying==false)
			{			
				mClearLabel.DestroyImmediate();
				mStep = 7;
				mTime = 0;
			}
		}
		else if(mStep==7)
		{
			// Step 7 runs for half a second. Own units (site 0) are drawn toward the point 500
			// left of the boss, shrink toward scale 0 and follow a sine arc; they are hidden at
			// the end.
			mTime++;
			float t = (float)mTime/frameRate;
			if(t>0.5f) t = 0.5f;
			float d = t*2;
			d = ZUIEasing.GetCurve(d,ZUICurve.Linear);
			// dx runs from 0 to 170 degrees as t goes from 0 to 0.5. The height therefore rises to
			// __MARGIN near t = 90/340 ≈ 0.26 s and falls back toward zero.
			float dx = (t*340);

			float y = Mathf.Sin(dx*Mathf.Deg2Rad)*__MARGIN;
		 	float x = GetBossPosition().x-500;
		 	
			for(int i=0,max = mUnitList.Count;i<max;i++)
			{
				if(mUnitList[i] is PN_UnitMonster)
				{
					PN_UnitMonster u = mUnitList[i] as PN_UnitMonster;
					if(u.site==0)
					{
						// 効果音
						if(mTime==1 && mAudioSourceUnitdeployment==null)
						{
							// Started on the first frame only. The handle is kept so the sound can
							// be stopped when this step ends.
							mAudioSourceUnitdeployment = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Unit_deployment); 
						}

					 	// Blends from the unit's saved s_position rather than its current
					 	// position, so d is the true progress fraction.
					 	float nx = (x-u.s_position) * d + u.s_position;
						u.SetPosition(nx , u.baseLine+y);
						u.SetScale(1-d);
						if(t>=0.5f){
							u.SetHidden(true);
						}
					}
				}
			}
			
			// When step 7 ends, the fortress walks. The bottom UI slides down and the upper UI
			// slides up, each by its own height, over 0.3 s divided by gameSpeed. The deployment
			// sound is replaced by a running sound that fades over 1.5 s.
			if(t>=0.5f)
			{
				mUnitFortress[0].PlayAnimation((int)GameSys.Fortress.fortressAnim.__WALK,0,false);
				mStep++;
				mTime = 0;
				
				{
					// message画像
					ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
					motion.location.enabled = true;
					motion.location.repeat = 0;
					motion.location.start = new Vector2(0,0);
					motion.location.end = new Vector2(0, mUIBottomView.GetSize().y);
					motion.location.duration = 0.3f/gameSpeed;
					motion.location.curve = ZUICurve.EaseOut;
					motion.location.place = ZUIPlace.RelativeAndReplace;
					
					mUIBottomView.transition.Play(motion);
					
					// message画像
					motion = ScriptableObject.CreateInstance<ZUIMotion>();

					motion.location.enabled = true;
					motion.location.repeat = 0;
					motion.location.start = new Vector2(0,0);
					motion.location.end = new Vector2(0,-mUIUpperView.GetSize().y);
					motion.location.duration = 0.3f/gameSpeed;
					motion.location.curve = ZUICurve.EaseOut;
					motion.location.place = ZUIPlace.RelativeAndReplace;
					
					mUIUpperView.transition.Play(motion);
					// 効果音
					if(mAudioSourceUnitdeployment!=null)
					{
						mAudioSourceUnitdeployment.Stop();
						mAudioSourceUnitdeployment = null;
					}

					ADXAudioSource se_tsgame_unitdeployment2 = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Base_running2); 
					PN_SoundADX.StopSEFade(se_tsgame_unitdeployment2, 1.5f);
				
				}
			}
		}
		else if(mStep==8)
		{
			// Steps 8–10 call EngageFortress every frame, and that call also advances mTime.
			EngageFortress();
			
			// Leaves step 8 once elapsed time reaches mRewardItemTextureScale.
			float t = mTime/frameRate;
			
			if(t>=mRewardItemTextureScale)
			{
				mStep++;
			}
		}
		else if(mStep==9)
		{
			EngageFortress();
			
			// Step 9 starts a 0.5 s fade-out curtain; step 10 waits for it to finish.
			mFadeCurtain = PN_FadeCurtain.CreateInstance(mRoot,PN_FadeCurtain.Type.Out,0.5f);
			mStep++;
		}
		else if(mStep==10)
		{
			EngageFortress();
			
			if(!mFadeCurtain.IsPlaying())
			{
				// Behind the closed curtain: re-snapshot the camera, advance the wave and reset
				// its cursor, and reload the background asynchronously. The next wave is set up
				// only when retry is false.
				mStep++;

				mLocationBaseX = mLocationMoveX;
				mScaleBase = mScaleMove;
				mTime = 0;
				mWaveNumber++;
				mWaveCursor=0;
				SetVictoryMonsterUnitAll(0, 0);  // モンスターにゲーム進行を指定
				mRoot.StartCoroutine(LoadBackground());
				if(!retry)
				{
					initWaveStart();
				}
				
			}	
		}
		else if(mStep==11)
		{
			// ウエイト
			mTime++;
			// Step 11 waits two seconds. It then returns the camera home at scale 1 and terminates
			// the old enemy fortress. A new fortress is built when the wave number is non-zero,
			// and the fade-out curtain is replaced by a 0.5 s fade-in.
			float t = (float)mTime/frameRate;
			if(t>=2)
			{
				mLocationMoveX = GetHomePosition(0);
				mScaleMove = 1.0f;
				UpdateBackground();

				mUnitFortress[1].terminate = true;
				mUnitFortress[1] = null;
				if(mWaveNumber!=0)
					MakeEnemyFortress();

				ProcessBeforeEnemyAI();
				
				mFadeCurtain.Destroy();
				mFadeCurtain = PN_FadeCurtain.CreateInstance(mRoot,PN_FadeCurtain.Type.In,0.5f);
				mStep++;
			}
		}
		else if(mStep==12)
		{
			// Step 12 jumps to 14 once the fade-in finishes; there is no step 13 branch.
			if(!mFadeCurtain.IsPlaying())
			{
				mStep=14;
				mFadeCurtain.Destroy();
			}
		}
		else if(mStep==14)
		{
			// 背景のスクロール
			mTime++;
			// Step 14 updates the background for the new wave for one second. It then gives each
			// own unit a new s_position, puts the fortress in idle, and resumes play through
			// mGameState 1.
			float t = (float)mTime/frameRate;
			if(t>1f) t = 1f;
			UpdateBackground(mWaveNumber);
			
			// 味方の出撃
			if(t>=1)
			{
				for(int i=0,max = mUnitList.Count;i<max;i++)
				{
					if(mUnitList[i] is PN_UnitMonster)
					{
						PN_UnitMonster u = mUnitList[i] as PN_UnitMonster;
						if(u.site==0)
						{
							// The int overload of Random.Range excludes its upper bound, so the
							// offset from home is 0 to 199.
							u.s_position = this.GetHomePosition(0)+UnityEngine.Random.Range(0,200);
						}
					}
				}
				
				mUnitFortress[0].PlayAnimation((int)GameSys.Fortress.fortressAnim.__IDLE,0,false);
				System.GC.Collect();
				mGameState = 1;
				mStep=0;
			}
		}
	}
			 
	/// <summary>
	/// Adds a frame to mTime and moves the own fortress by __SAFETY_MARGIN × min(seconds,1.1)/1.1
	/// on each call. The start is the current position, so the motion accumulates: from 1.1 s
	/// onward each call moves it the full __SAFETY_MARGIN.
	/// </summary>
	private void EngageFortress(){
		// 城が進むアニメーション
		mTime++;
		float tTime = (float)mTime/frameRate;			
		float dTime = 1.1f;
		if(tTime>dTime) tTime = dTime;
		float x = Mathf.Lerp(mUnitFortress[0].position, mUnitFortress[0].position + __SAFETY_MARGIN, tTime / dTime);
		mUnitFortress[0].SetPosition(x);
	}
		 
		 
	//ゲーム終了
	private void State_04_Terminate()
	{
		// Clears the enemy sprite pool and flags the quest view to open, then starts the coroutine
		// that changes to the Campaign scene.
		PN_SpriteDataPool.ClearEnemySpriteData();
		PN_Work.questViewOpen = true;
		ChangeScene(PN_SceneManager.SCENE.Campaign);
	}

    /// <summary>
    /// Runs on the scene manager's coroutine host, not on mRoot.
    /// </summary>
    private System.Collections.IEnumerator IE_ChangeScene(PN_SceneManager.SCENE tNextScene)
    {
        Time.timeScale = 1.0f;
        // If the master-data check reports no network success, the coroutine stops before
        // destroying anything or changing scene.
        yield return PN_SceneManager.GetInstance().StartCoroutine(IE_CheckMasterUpdate());
        if (!PN_Network.isSuccess)
        {
            yield break;
        }

        if (rootOfRoot != null)
        {
            rootOfRoot.DestroyImmediate();
        }

        // 編成シーン削除
        PN_Scene_30_Controller.RemoveScene();

        PN_Work.newAreaOpened = false;

        // Only a won battle writes results. treasure indices 0 to 3 map to copper, silver, gold
        // and item.
        if (result > 0)
        {
            PN_Work.battleResult.result = 1;
            PN_Work.battleResult.copper = treasure[0];
            PN_Work.battleResult.silver = treasure[1];
            PN_Work.battleResult.gold = treasure[2];
            PN_Work.battleResult.item = treasure[3];
        }

        KillMonsterUnitAll(0);  // モンスターの戦闘情報を保存
        KillMonsterUnitAll(1);

        if (mBalletMan != null)
        {
            mBalletMan.BalletDestroy();
        }


        int tLastClearAreaId = 0;
        PN_P_AreaData tLastClearAreaData = PN_P_AreaData.GetLastClearAreaData();
        if (tLastClearAreaData != null)
        {
            tLastClearAreaId = tLastClearAreaData.masterId;
        }

        // If the last cleared area differs from this.lastClearAreaId, the change goes through a
        // flash overlay that plays the area's ending file. The target scene is stored in
        // mTemporaryNextScene for OnFlashDelegate; otherwise the scene changes directly after a
        // wait of 10.
        if (tLastClearAreaId != this.lastClearAreaId)
        {
            mTemporaryNextScene = tNextScene;
            PN_SceneManager.AddOverlayScene(
                PN_SceneManager.SCENE.FlashOverlay
                , 10
                , OnFlashDelegate
                , tLastClearAreaData.ed_flash_file_name, false);
        }
        else
        {
            PN_SceneManager.SetChangeWait(10);
            PN_SceneManager.ChangeScene(tNextScene);
        }
    }

    /// <summary>
    /// Overlay completion callback. It plays the home music, then changes to the stored scene after
    /// the tag download for the current area.
    /// </summary>
    private void OnFlashDelegate(UnityEngine.Object tObject)
    {
        PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home);
        PN_SceneManager.ChangeSceneAfterTagDownload(PN_Player.currentAreaNo, mTemporaryNextScene);
    }

	/// <summary>
	/// mStep 999 matches no numbered branch in State_03, State_05 or State_06, so those states stop
	/// acting while the coroutine runs.
	/// </summary>
	private void ChangeScene(PN_SceneManager.SCENE tNextScene)
	{
        PN_SceneManager.GetInstance().StartCoroutine(IE_ChangeScene(tNextScene));
        mStep = 999;
	}

	private System.Collections.IEnumerator IE_End(bool flag)
	{
			// Waits for the network battle-end exchange, then deletes resume data and restores the
			// time scale before entering the INIT result state.
			yield return mRoot.StartCoroutine(IE_NetworkBattleEnd());	
			DeleteResumeData();
			Time.timeScale = 1;
			
			SetNextScene(RESULTWIN_STATE.INIT);
	}
	       
	/// <summary>
	/// The first call, while mIsInit is false, writes results and kills on a win, shows the wait
	/// screen and enters SERVER_ACCESS. Every call then runs the win or lose result state; when
	/// that reports completion, it terminates and returns false, otherwise it returns true.
	/// </summary>
	private bool State_04_Result()
	{
		if(!mIsInit)
		{
			if(mBalletMan!=null){
				mBalletMan.BalletDestroy();
			}
			if(result>0){
				PN_Work.battleResult.result = 1;
				PN_Work.battleResult.copper = treasure[0];
				PN_Work.battleResult.silver = treasure[1];	
				PN_Work.battleResult.gold = treasure[2];	
				PN_Work.battleResult.item = treasure[3];
				
				if(mWaitScreen==null){
					mWaitScreen = CreateWaitScreen(0x00000000);
				}else{
					mWaitScreen.SetColor(0x00000000);
				}
				PN_Work.battleResult.kill = kill;
			}

			SetNextScene(RESULTWIN_STATE.SERVER_ACCESS);

			mIsInit = true;
		}
		if(result>0)
		{
			if(State_07_Result_Win())
			{
				State_04_Terminate();
				return false;
			}
			return true;
		}
		else
		{
			if(State_07_Result_Lose())
			{
				State_04_Terminate();
				return false;
			}
			return true;
		}
	}

	private void OnLapisLapisPuchaseDelegate(UnityEngine.Object tObject )
	{
		// Purchase overlay callback that returns the continue flow to its countdown step.
		mStep = 3;
	}

	//コンティニュー
	private void State_05_Continue()
	{
		// Converts the configured wait from seconds to frames and clamps it to at least 1, so the
		// rate division below never divides by zero.
		float tWaitContinueFrame =  PN_M_GameConfigData.GetParameter( eGameConfigType.ContinueWaitTime ) * frameRate;
		tWaitContinueFrame = Mathf.Clamp( tWaitContinueFrame, 1f, __SAFETY_MARGIN );
		
		// Step 0 pauses input and animation and discards treasure and balloons. It shows the wait
		// screen and picks one of two voices, since Random.Range(0,2) yields 0 or 1.
		if(mStep==0)
		{
			pause = true;
			
			DestroyAllTreasure();	// アイテムを初期化(コンティニュー残りにはもらえない)
			mBallonMan.DestoryAllBallon();	// バルーンを初期化
			
			PauseAllAnimation();	// アニメーション全停止
			
			if(mWaitScreen==null){
				mWaitScreen = CreateWaitScreen(0x00000000);
			}else{
				mWaitScreen.SetColor(0x00000000);
			}
			
			// ボイス
			if( UnityEngine.Random.Range(0,2) == 0 ) {
				PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Continue);
			}
			else {
				PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Funya);
			}
			
			mStep++;
		} else if ( mStep == 1 ) {
			if ( mContinueBoard != null ) {
				mContinueBoard.WindowOut();
				mContinueBoard = null;
			}
			// Passes 1 when limitTime is non-negative and 0 otherwise.
			int tOneHundrenMark = ( limitTime < 0f ? 0 : 1 );
			mContinueBoard = new PN_UI_ContinueBoard();
			mContinueBoard.Create ( mRoot, -800f, tOneHundrenMark );
			mContinueBoard.SetOnAlertDelegate ( OnAlertContinue0 );
			mContinueBoard.WindowIn();
			
			mStep = 3;
			mTime = 0;
		} else if ( mStep == 3 ) {
			// While tutorial blocking is on, mTime does not advance, so the countdown freezes.
			if(isTutorialContinueBlocked) return;
			
			mTime++;
			float tTime = (float)mTime;
			// The bar falls from 1 to 0 over tWaitContinueFrame frames; with 600 frames, frame 150
			// gives 0.75.
			float tRate = 1.0f - ( tTime / tWaitContinueFrame );
			tRate = Mathf.Clamp( tRate, 0f, 1f );
			
			mContinueBoard.timeBar.SetState ( tRate );
			// When the bar first reaches zero, the wall-clock time is recorded. Once the
			// TimeSpan's Seconds component reaches 1, the board slides out and the flow goes to
			// step 33.
			if ( tRate == 0.0f && !mToEndInterval ) {
				mToEndInterval = true;
				mBeginTime = System.DateTime.Now;
			} if ( tRate <= 0.0f && mToEndInterval ) {
				System.DateTime nt = System.DateTime.Now;
				System.TimeSpan s = nt - mBeginTime;
				if ( s.Seconds >= 1 ) {
					mContinueBoard.WindowOut();
					mStep = 33;
					mTime = 0;
				}
			}
		} else if ( mStep == 33 ) {
			// Timeout path: after the board's animation ends, play resumes, the own fortress
			// explodes, failed becomes 2 and control passes to game state 2.
			if ( !mContinueBoard.IsAnimation() ) {
				pause = false;									// クリックを有効に

				StartAllAnimation();							// ゲームスタート
				mUnitFortress[0].MakeExplosion();
				
				if( mContinueBoard != null ){
					mContinueBoard.rootView.Destroy();
				}
				
				failed = 2;										// 皆殺し状態を解除
				mGameState = 2;
				mStep = 0;
			}
		} else if ( mStep == 34 ) {
			// ラピスラピス購入こ
			PN_SceneManager.AddOverlayScene(
                PN_SceneManager.SCENE.LapisPuchaseOverlay
				, 10
				, OnLapisLapisPuchaseDelegate
			);
			// Step 35 has no branch, so the state idles until the purchase callback sets step 3.
			mStep++;
		}
		else if(mStep==2)
		{
			// コンティニュー(サイクル1更新)
			PN_AlertDialog mAlert=new PN_AlertDialog();
			mAlert.SetWindowWidth(682);
			mAlert.SetWindowLocation(0,-16);
            mAlert.SetMessageLabel(PN_M_Label.Label("game_continue_dialog"));
			mAlert.SetButtonSpace(32);
			string[] labels = {"いいえ", "はい"};
			mAlert.SetButtonLabel(labels);
			mAlert.Create(mRoot,100,OnAlertContinue1,null);
			
			mStep=99;
		}
		else if(mStep==44)
		{
			// コンティニュー残
			PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Billing_currency_consumption);
			mContinueBoard.WindowOut();
			mStep++;
		}
		else if(mStep==45)
		{
			// 戦争コンティニューアニメ終了
			if(!mContinueBoard.IsAnimation())
			{
				pause = false;
				StartAllAnimation();
				mStep = 4;
			}
		}
		else if(mStep==4)
		{
			// Step 4 applies the continue. It plays a one-shot effect on the own fortress and
			// recovers life. It resets both players, knocks back monsters and removes the boss
			// effect. Finally it restores the full time limit and clears retry and failed.
			ZUIView rootTag010 = ownFortress.rootView.AddView<ZUIView>("continue effect view");
			rootTag010.AlignmentCenter();
			rootTag010.AnchorCenter();
			
			SsSprite tagSprite010 = rootTag010.AddComponent<SsSprite>();
			tagSprite010.Animation = continueSSA;
			tagSprite010.PlayCount = 1;
			tagSprite010.DestroyAtEnd = true;
			tagSprite010.Play();
			
		//	城の回復
			RecoverUnitLife(0);
			mCountDown.OnContinueUsed();
			// チャームバグ対応＋城の修復
			OnContinueUsed();

			
			player[1].Reset();
			player[0].ResetByPlayer();
			AttackAndKnockBackAllMonster(1);

			
			RemoveBossEffect();
			
			limitTime = limitTimeMax;
			mUI_PauseAndTime.Refresh((int)limitTime);
			mUI_PauseAndTime.ResetWarning();
			
			retry = false;
			failed = 0;		// 皆殺しフラグをもとに戻す
			
			mStep ++;

		}
		else if(mStep==5)
		{
			// 背景をもとに戻す
			if(mWaitScreen==null){
				mWaitScreen = CreateWaitScreen(0x00000000);
			}else{
				mWaitScreen.SetColor(0x00000000);
			}
			// Snapshot for step 6, which pans the camera linearly back to home over one second. It
			// then removes the wait screen and board and returns to game state 2.
			mLocationBaseX = mLocationMoveX;
			mScaleBase = mScaleMove;
			
			mStep++;
			mTime = 0;
		}
		else if(mStep==6)
		{
			mTime++;
			float tTime = (float)mTime/frameRate;
			if(tTime>1.0f) tTime = 1.0f;
			float t = tTime;
			
			mLocationMoveX = (GetHomePosition(0) - mLocationBaseX)*t + mLocationBaseX;
			UpdateBackground();
			
			// 遷移
			if(tTime>=1)
			{
				if(mWaitScreen!=null)
				{
					mWaitScreen.DestroyImmediate();
				}
				
				// コンティニューやめておく
				if(mContinueBoard != null){
					mContinueBoard.rootView.Destroy();
				}

				mGameState = 2;
				mStep = 0;
			}
		}
	}
	
	
	//リジューム
	private void State_06_Wake()
	{
		// Step 0 advances at once and step 1 waits for mFadeCurtain, so a curtain must already
		// exist. Step 2 destroys it and returns to game state 1.
		if(mStep==0){
			mStep++;
		} else if(mStep==1){
			if(!mFadeCurtain.IsPlaying())
			{
				mStep++;
			}
		} 
		else if (mStep == 2) {

			Debug.Log("State_06_Wake is Skip");

			mFadeCurtain.Destroy();
			mFadeCurtain = null;
			mGameState = 1;
			mStep=0;
		}
	}
	
	
	/* ---------------- BONUS ANIMATION ----------------- */
	
	private bool IsGameCleared
	{
		// A result above zero counts as a win everywhere in the result flow.
		get { return result > 0; }
	}
	
	private void SetNextScene( RESULTWIN_STATE tNext )
	{
		Debug.Log ( tNext.ToString() );
		// Order: win or lose leave hook for the old mStep, then the common leave hook, then the
		// mStep change, the common enter hook, the win or lose enter hook, and finally the mTime
		// reset. An enter hook that calls this again changes mStep before the outer call reaches
		// its win or lose enter hook.
		if( IsGameCleared ) OnLeaveStateByResultWin((RESULTWIN_STATE)mStep);
		else OnLeaveStateByResultLose((RESULTWIN_STATE)mStep);
		
		OnLeaveStateByResult((RESULTWIN_STATE)mStep);

		mStep = (int)tNext;
		
		OnEnterStateByResult(tNext);

		if( IsGameCleared ) OnEnterStateByResultWin( tNext );
		else OnEnterStateByResultLose( tNext );
		
		mTime = 0;
	}
	
	private void OnLeaveStateByResult( RESULTWIN_STATE tOldState )
	{
	}
	
	private void OnEnterStateByResult( RESULTWIN_STATE tNewState )
	{
		switch( tNewState )
		{
			case RESULTWIN_STATE.CAMEREA_IN:
			{
				// Snapshots the camera and loads the two light animations only if not already
				// loaded. It resets every monster's scale to 1, hides the enemy HP bar and removes
				// enemy units.
				mLocationBaseX = mLocationMoveX;
				mScaleBase = mScaleMove;
				
				if ( mSSA_Light == null ) {
					mSSA_Light = PN_Resources.Load( "Sprites/light/" , "Animations/Idle", typeof(SsAnimation) ) as SsAnimation;
				}
				if ( mSSA_Light2 == null ) {
					mSSA_Light2 = PN_Resources.Load( "Sprites/light/" , "Animations/light_02", typeof(SsAnimation) ) as SsAnimation;	
				}
				
				foreach( PN_Unit u in mUnitList )
				{
					if( u is PN_UnitMonster )
					{
						PN_UnitMonster m = (PN_UnitMonster)u;
						m.MorphIntoScale(1f);
					}
				}
				enemyFortress.setHiddenHpBar( true );
				KillMonsterUnitAll(1);
			}
			break;

			case RESULTWIN_STATE.RESULT_UI_CHANGE:
			{
				// Uses the same UI slide-out as wave-clear step 7, then builds the lapis and gold
				// result UI.
				ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
				// 背景の動き
				motion.location.enabled = true;
				motion.location.repeat = 0;
				motion.location.start = new Vector2(0,0);
				motion.location.end = new Vector2(0, mUIBottomView.GetSize().y);
				motion.location.duration = 0.3f/gameSpeed;
				motion.location.curve = ZUICurve.EaseOut;
				motion.location.place = ZUIPlace.RelativeAndReplace;
				mUIBottomView.transition.Play(motion);
				
				// message画像
				motion = ScriptableObject.CreateInstance<ZUIMotion>();
				
				motion.location.enabled = true;
				motion.location.repeat = 0;
				motion.location.start = new Vector2(0,0);
				motion.location.end = new Vector2(0,-mUIUpperView.GetSize().y);
				motion.location.duration = 0.3f/gameSpeed;
				motion.location.curve = ZUICurve.EaseOut;
				motion.location.place = ZUIPlace.RelativeAndReplace;
				
				mUIUpperView.transition.Play(motion);

				SetupResultLapisAndGoldUI();
			}
			break;
			

			case RESULTWIN_STATE.UNIT_CHECK:
			{
				OnEnterUnitCheckState();
			}
			break;
			
				
			case RESULTWIN_STATE.BONUS_IN:
			{
				// Shows the bonus view behind a black mask that fades from alpha 0 to 0.7 in 0.3
				// s, then starts the reward icon coroutine.
				CreateBonusView( mPlane );
				
				ZUIView tCharacterLayer = GetCharacterLayer();
				mMaskView = tCharacterLayer.AddView<ZUIImage>( "AlertBase" );
				mMaskView.AlignmentCenter();
				mMaskView.AnchorCenter();
				mMaskView.SetSize ( tCharacterLayer.GetSize() );
				// Offsets the mask by the negative of the layer's own x.
				mMaskView.SetLocation(-tCharacterLayer.location.x,0f);
				mMaskView.SetColor(0xff000000);
				mMaskView.depth = mUI_BoardDepth;

				ZUIMotion mMotion = ScriptableObject.CreateInstance<ZUIMotion>();
				mMotion.alpha.enabled = true;
				mMotion.alpha.duration = 0.3f;
				mMotion.alpha.repeat = 0;
				mMotion.alpha.curve = ZUICurve.Linear;
				mMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
				mMotion.alpha.start = 0f;
				mMotion.alpha.end = 0.7f;
				mMaskView.transition.Play( mMotion );

				mRoot.StartCoroutine( IE_RewardIconMove() );
				mUnitFortress[0].setHiddenHpBar(true);
				
			}
			break;
				
			case RESULTWIN_STATE.BONUS_OUT:
			{
				// BONUS_OUT moves on to EVOL_MONSTER straight away, so no step runs in BONUS_OUT
				// itself.
				SetNextScene(RESULTWIN_STATE.EVOL_MONSTER);
			}
			break;

			case RESULTWIN_STATE.EVOL_MOSNTER_END:
			{
				HideRewardWindow();
			}
			break;
				
			case RESULTWIN_STATE.OTASUKE_IN:
			{
				// The helper board appears only when help history is non-empty and reinforcement
				// help was used. Otherwise the flow skips to FORTRESS_GETRIDE on a win or to
				// GRIDEFFECT_IN on a loss.
				if( mHelpHistory.Count > 0 && mReinforcement.IsHelpUse ) 
				{
					CreateOtasukeBoard(mPlane);
				}
				else if( IsGameCleared ){
					SetNextScene( RESULTWIN_STATE.FORTRESS_GETRIDE );
				} else {
					SetNextScene(RESULTWIN_STATE.GRIDEFFECT_IN);
				}
			}
			break;
				
			case RESULTWIN_STATE.FORTRESS_GETRIDE:
			{
				SavePositionMonsterUnitAll(0);

				SetVisibleExpProgressBar(false);
			}
			break;
				
			case RESULTWIN_STATE.INPUT_WAIT:
			{
				mRoot.StartCoroutine( IE_InputWait() );
			}
			break;
				
			case RESULTWIN_STATE.FIRST_CLEAR_PRICE:
			{
			}
			break;
		}
	}

	private void ShowSkipButton ()
	{
	    mSkipButton = mPlayScreen.AddView<PN_Battle_ResultSkipButton> ();
		mSkipButton.Initialize();
	}

	private bool IsSkip {
		get {
			// True when no skip button exists or once it has been clicked.
			return mSkipButton == null 
				|| ( mSkipButton!=null && mSkipButton.isClicked );
		}
	}

	private void HideSkipButton ()
	{
		if ( mSkipButton == null )
		     return;
		mSkipButton.HideAnimation();
	}

	private void ChangeInputWaitScene (RESULTWIN_STATE tNextScene)
	{
		// The target is stored first. Entering INPUT_WAIT starts IE_InputWait, which reads it
		// after the click.
		mPreOrderedNextScene = tNextScene;
		SetNextScene(RESULTWIN_STATE.INPUT_WAIT);
	}

	private IEnumerator IE_InputWait() {

		HideSkipButton();

		// Polls the next button once per frame and enters the stored state only after it is
		// clicked.
		PN_Battle_ResultNextButton tButton = mPlayScreen.AddView< PN_Battle_ResultNextButton>();
		tButton.Initialize();
		tButton.AnchorCenter ();
		tButton.AlignmentCenter();

		while(!tButton.isClicked)
		{
			yield return null;
		} 
		SetNextScene(mPreOrderedNextScene);
	}

	private void OnEnterUnitCheckState()
	{
		PN_P_DeckData tDeckData = PN_P_DeckData.current;
		int deck_use_num =  GetPlayerDeckMonsterNum ();

		int p = 0;
		// Compacts the deck's ids of 1 or more to the front of mDeckMonsterid and fills the rest
		// with -1. For example, [5,0,7,0…] becomes [5,7,-1…] with deck_use_num 2.
		for ( int i=0; i<8; i++ ) {
			mDeckMonsterid[i] = -1;
			if(tDeckData.monsterId[i]<1){
				continue;
			}

			mDeckMonsterid[p] = tDeckData.monsterId[i]; 
			p++;
		}
		deck_use_num = p;
		// For each pre-battle slot with an id above 0, records the before-fusion snapshot. The
		// after record uses the same id if it still exists; otherwise it uses the deck monster
		// whose master id equals the old monster's evolution target.
		for ( int i=0; i<8; i++ ) {
			if ( mDeckBeforMonsterid[i]>0 ){
				mTDResultMonsterData[i] = new CTDNetResult.cFusionResultData();
				PN_P_MonsterData tBeforMonseterData = copyDeckMonster[mDeckBeforMonsterid[i]];
				mTDResultMonsterData[i].base_player_monster_before_fusion = new CTDNetResult.cFusionPlayerMonster(tBeforMonseterData,"BEF");
				if(PN_P_MonsterData.hash.ContainsKey(mDeckBeforMonsterid[i])){
					PN_P_MonsterData tOnMonsterData = PN_P_MonsterData.hash[mDeckBeforMonsterid[i]];
					mTDResultMonsterData[i].base_player_monster_after_fusion = new CTDNetResult.cFusionPlayerMonster(tOnMonsterData,"AFT");
				}else{
					foreach(int tMonsterId in mDeckMonsterid){
						PN_P_MonsterData eP_MonsterData = PN_P_MonsterData.hash[tMonsterId];
						if(tBeforMonseterData.master.monster_id_of_evolution == eP_MonsterData.masterId){
							Debug.Log("evol monster");
							mTDResultMonsterData[i].base_player_monster_after_fusion = new CTDNetResult.cFusionPlayerMonster(eP_MonsterData,"AFT");
							break;
						}
					}
				}
			}
		}
		
		ZUIView tTV = ownFortress.rootView;

		Vector2 tFortressLocation = tTV.GetLocation();


		mExpGuargeDict.Clear();

		// Rows are indexed by monster count minus one and columns by sorted slot. Position values
		// are fractions of half the play-screen width, so the two-monster row puts its units at
		// -0.22 and 0.22 of that half-width, each shifted by 260.
		float[,] tMonsterSortPosition_n  = {
			{       0f,       0f,       0f,       0f,       0f,       0f,       0f,       0f},
			{   -0.22f,    0.22f,       0f,       0f,       0f,       0f,       0f,       0f},
			{       0f,   -0.36f,    0.36f,       0f,       0f,       0f,       0f,       0f},
			{   -0.19f,    0.19f,   -0.51f,    0.51f,       0f,       0f,       0f,       0f},
			{       0f, 0.2816f, -0.2816f, 0.57394f,-0.57394f,       0f,       0f,       0f},
			{   -0.17f,    0.17f,   -0.45f,    0.45f,   -0.74f,    0.74f,       0f,       0f},
			{       0f,    0.31f,   -0.31f,    0.61f,   -0.61f,    0.84f,   -0.84f,       0f},
			{    0.17f,  - 0.11f,  - 0.36f,    0.42f,  - 0.61f, __SCALE_MOVE_MIN,  - 0.85f,   0.91f}};

		float[,] tMonsterSortDepth_n = {
			{                   -90,                    0,                     0,                     0,                    0,                    0,                    0,                   0},
			{                   -90,                  -90,                     0,                     0,                    0,                    0,                    0,                   0},
			{                   -90,                 -110,                  -110,                     0,                    0,                    0,                    0,                   0},
			{                   -90,                  -90,                  -110,                  -110,                    0,                    0,                    0,                   0},
			{                   -90,                 -110,                  -110,                  -150,                 -150,                    0,                    0,                   0},
			{                   -90,                  -90,                  -110,                  -110,                 -140,                 -140,                    0,                   0},
			{                   -90,                 -110,                  -110,                  -140,                 -140,                 -160,                 -160,                   0},
			{                   -90,                  -90,       TUTORIAL_FINISH_ANIM_DEPTH,       TUTORIAL_FINISH_ANIM_DEPTH,                 -115,                 -115,                 -125,                -125}};


		int p_num = deck_use_num-1;			
		for(int i = 0,max = mUnitList.Count;i<max;i++){
			if(mUnitList[i] is PN_UnitMonster)
			{
				PN_UnitMonster mUnitMonster = mUnitList[i] as PN_UnitMonster;


				// Only own units (site 0) that are not helpers are placed.
				if(mUnitMonster.site != 0 || mUnitMonster.helper == true) continue;

				int list_num = GetSortDeckMonsterIndex(mUnitMonster.monster.id);
	// Keeps list_num only when it already lies in [0, mDispMonsterFlag.Length-1]; -1 is skipped.
	if( list_num != Mathf.Clamp( list_num, 0, mDispMonsterFlag.Length - 1 ) )
		continue;
				mUnitMonster.rootView.name = "Unit_" + mUnitMonster.monster.masterId ;

				mUnitMonster.rootView.SetLocationY( 730f );
				
				float tsum_x = PN_SceneManager.GetPlayScreenWidth()/2 * tMonsterSortPosition_n[p_num,list_num];
				
				Vector2 mres_pos = new Vector2(tsum_x+260f, tMonsterSortDepth_n[p_num,list_num]+PN_Battle.MONSTER_SET_OFFSET_Y);
				mResultPosition[list_num] = mres_pos;
				mDispMonsterFlag[list_num] = true;
		
			}
		}
		{

			// Second pass: each slot not yet shown gets a new unit. Its deck index is looked up by
			// the current id, falling back to the pre-battle id, and the unit is placed at the
			// fortress x plus its slot offset.
			for(int i = 0;i<deck_use_num;i++)
			{

			if(mDispMonsterFlag[i] == false)
			{				
				int tMonsterIndex = GetPlayerDeckMonsterIndex(mDeckMonsterid[i]);
				if(tMonsterIndex == -1) {
					tMonsterIndex = GetPlayerDeckMonsterIndex(mDeckBeforMonsterid[i]);
				}
				GenerateUnit(0,tMonsterIndex);
				// GenerateUnit appends, so the last list entry is the unit just created.
				PN_UnitMonster mUnitMonster = mUnitList[mUnitList.Count-1] as PN_UnitMonster;
				mUnitMonster.rootView.name = "Unit_" + mUnitMonster.monster.masterId ;

				mUnitMonster.ClearTranslatePos();
				if(mUnitMonster.site == 0)
				{
						float tsum_x = PN_SceneManager.GetPlayScreenWidth()/2 * tMonsterSortPosition_n[p_num,i];
						Vector2 mres_pos = new Vector2(tsum_x+260f, tMonsterSortDepth_n[p_num,i] + PN_Battle.MONSTER_SET_OFFSET_Y);
						mResultPosition[i] = mres_pos;
						mUnitMonster.SetPosition(tFortressLocation.x + mResultPosition[i].x);
						mDispMonsterFlag[i] = true;
				}
				}
			}
		}
	}	
}
