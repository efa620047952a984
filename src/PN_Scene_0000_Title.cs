/*
 * Runs the title scene as a state machine that passes through the terms check, the player's name,
 * player loading, tutorial data and a resume check, and ends by leaving for another scene. OnAwake
 * builds the root, contents and popup views, then enters the team-service check. Each SwitchState
 * runs OnLeaveState for the old state and OnEnterState for the new one, which starts a coroutine
 * or opens a window. Those coroutines, and callbacks from the windows and dialogs, call
 * SwitchState again to move on. mRoot is the parent view for every window and hosts most
 * coroutines; it is destroyed just before a scene change.
 */
using System.Collections;
using UnityEngine;

public class PN_Scene_0000_Title : PN_SceneController {
		public const string mNameLengthErrorMessage	= "8文字以内にしてください";
		public const string mInvalidNameErrorMessage	= "使用できない文字が含まれています";
	/* --------------------------------------------- */
	//	Member
	/* --------------------------------------------- */
	/*   Private    */
	private enum eTitleState
	{
		__WAIT							= 0,
		__CHECK_TEAM_SERVICE			= 1,	// チームサービスのチェック
		__REGISTER_TEAM_SERVICE			= 2,	// チームサービスの登録待ち
		__GAME_START					= 3,	// 新規ゲーム確認
		__TAKING_OVER					= 4,	// 引き継ぎ確認
		__USER_NAME						= 5,	// ユーザーネーム
		__PLAYER_LOAD					= 6,	// ロードメッセージ受信
		__FADE_NEXT_SCENE				= 7,	// 次のシーンへフェード
		__PLAY_OP_MOVIE					= 8,	//! Play OP movie
		__LOAD_TUTORIAL_DATA			= 9,	// チュートリアルデータ読込
		__RESUME						= 100,	// セーブデータ有り
		__RESUME_OK						= 102,
		__TD_NEXT_SCENE					= 103,
	};

	/* --------------------------------------------- */
	//	Private
	ZUIScreen		mFade				= null;
	PN_UI_ClayWindow mClayWindow		= null;
	ZUIView	mContents			= null;
	ZUIView	mPopup				= null;
	ZUIView	mPopupContentsBase	= null;
	/// <summary>
	/// Starts at the enum default __WAIT (0), so the first SwitchState from OnAwake leaves __WAIT;
	/// OnLeaveState has no cases, so leaving a state has no effect.
	/// </summary>
	private eTitleState	mCurrentState;


	/* --------------------------------------------- */
	//	Constructor
	public PN_Scene_0000_Title()
	{
	}


	/* --------------------------------------------- */
	//	MonoBehaviour
	protected override void OnAwake()
	{
		// Resets the player before any state reads PN_Player.playerId, whose value of 0 selects
		// the new-player paths below.
		PN_Player.Reset();

		PN_TutorialManager.Instance.SetTutorialInputBlock(false);

		mPlayScreen					= PN_SceneManager.GetPlayScreen();

		// Root takes the full play-screen size, and every window created later in this class is
		// parented to it.
		mRoot						= mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.size);

		//----------------
		//	Contents
		mContents	= mRoot.AddView<ZUIView>("Contents");
		mContents.AlignmentCenter();
		mContents.AnchorCenter();
		mContents.SetSize(mRoot.size);
		mContents.SetLocation(0, 0);
		mContents.interaction.enabled	= true;

		//----------------
		//	Popup
		mPopup	= mContents.AddView<ZUIView>("Popup");
		mPopup.AlignmentCenter();
		mPopup.AnchorCenter();
		mPopup.SetSize(960, 640);


		// Entering this state runs IE_CheckTeamService, the first step of the title flow.
		SwitchState(eTitleState.__CHECK_TEAM_SERVICE);
	}
	/// <summary>
	/// The field is assigned before OnEnterState runs, because some enter handlers call SwitchState
	/// again at once (__GAME_START goes straight on to __USER_NAME), and the nested call must see
	/// the new state as the old one.
	/// </summary>
	private void SwitchState(eTitleState tNewState)
	{
		OnLeaveState(mCurrentState);
		mCurrentState	= tNewState;
		OnEnterState(mCurrentState);
	}
	private void OnLeaveState(eTitleState tOldState)
	{
		switch(tOldState)
		{
		}
	}
	private void OnEnterState(eTitleState tNewState)
	{
		switch(tNewState)
		{
		case eTitleState.__USER_NAME:
			// Runs on the scene manager rather than on mRoot, as __PLAY_OP_MOVIE also does.
			PN_SceneManager.GetInstance().StartCoroutine(IE_CheckUserName());
			break;
		case eTitleState.__PLAYER_LOAD:
			mRoot.StartCoroutine(IE_SendRequest());
			break;
		case eTitleState.__CHECK_TEAM_SERVICE:
			mRoot.StartCoroutine(IE_CheckTeamService());
			break;
		case eTitleState.__REGISTER_TEAM_SERVICE:
			RegisterTeamService();
			break;
		case eTitleState.__GAME_START:
			// __GAME_START opens no window of its own; it forwards directly to __USER_NAME.
			SwitchState(eTitleState.__USER_NAME);
			break;
		case eTitleState.__TAKING_OVER:
			ShowTakingOverWindow();
			break;
		case eTitleState.__FADE_NEXT_SCENE:
			mRoot.StartCoroutine(IE_FadeNextScene());
			break;
		case eTitleState.__RESUME:
			mRoot.StartCoroutine(IE_Resume());
			break;
		case eTitleState.__RESUME_OK:
			mRoot.StartCoroutine(IE_ResumeOK());
			break;
		case eTitleState.__TD_NEXT_SCENE:
			JumpTDScene();
			break;
		case eTitleState.__PLAY_OP_MOVIE:
			PN_SceneManager.GetInstance().StartCoroutine(IE_PlayOpFlash());
			break;
		case eTitleState.__LOAD_TUTORIAL_DATA:
			mRoot.StartCoroutine(IE_LoadTutorialData());
			break;
		}
	}

	private IEnumerator IE_Resume()
	{
		// Waits frame by frame until the error window reference compares equal to null, which
		// means the window has closed. The code then branches on the action recorded in
		// PN_Network.
		PN_UI_ErrorWindow	tWindow	= PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("AlertWindow");
		tWindow.Initialize(-1013, string.Empty);
		while(tWindow != null)
		{
			yield return null;
		}
		// Other1 resumes and Other2 discards the resume key and reloads the player. Any other
		// value leaves the scene in __RESUME with nothing further started.
		switch(PN_Network.errorActionType)
		{
		case eErrorActionType.Other1:
			SwitchState(eTitleState.__RESUME_OK);
			break;
		case eErrorActionType.Other2:
			PlayerPrefs.DeleteKey("BATTLE_RESUME");
			SwitchState(eTitleState.__PLAYER_LOAD);
			break;
		}
	}

	/*--------------------------------------
	 * ユーザー名確認
	 --------------------------------------*/
	private IEnumerator IE_CheckUserName()
	{
		// Fades mRoot out over 0.2s, frees the background, fades back in, then restarts the scene
		// BGM before deciding where to go.
		yield return PN_SceneManager.GetInstance().StartCoroutine(IE_FreeBackground());
		ZUIAudioManager.StopAll();
		PN_SceneManager.PlaySceneBGM();
		// A player id of 0 means no player exists yet. A new player goes through the create window
		// and then straight to tutorial data, skipping the server load in IE_SendRequest.
		int tPlayerId	= PN_Player.playerId;
		// PlayerID
		if(tPlayerId == 0)
		{
			PN_SceneManager.GetInstance().StartCoroutine(IE_OpenPlayerCreateWindow());
		}
		else
		{
			SwitchState(eTitleState.__PLAYER_LOAD);
		}
	}

	private IEnumerator IE_OpenPlayerCreateWindow()
	{
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_PlayerCreateWindow.IE_Open());
		SwitchState(eTitleState.__LOAD_TUTORIAL_DATA);
	}

	/*--------------------------------------
	 * チームサービスの確認
	 --------------------------------------*/
	private IEnumerator IE_CheckTeamService()
	{
		PN_SollevikTermsAPI	tAPI	= new PN_SollevikTermsAPI();
		tAPI.GetStatus();
		// Polls every frame until the terms API leaves both Unknown and Doing. Any result other
		// than Succeed is handled as a communication failure.
		while(tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
		{
			yield return null;
		}
		// The policy window is skipped only when the API succeeded, data.app is true and a player
		// id exists. If either condition fails, the policy is shown.
		if(tAPI.result == PN_SollevikResult.Succeed)
		{
			int	tPlayerId	= PN_Player.playerId;
			// 未登録なら利用規約を出す
			if(tAPI.data.app == true && tPlayerId != 0)
			{
				SwitchState(eTitleState.__USER_NAME);
			}
			else
			{
				SwitchState(eTitleState.__REGISTER_TEAM_SERVICE);
			}
		}
		else
		{
			// After the error window closes, the whole check restarts on the scene manager, so a
			// failing API keeps repeating this loop with no retry limit.
			PN_UI_ErrorWindow	tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>();
			tErrorWindow.Initialize(-9999, "通信に失敗しました。");
			while(tErrorWindow != null)
			{
				yield return null;
			}
			PN_SceneManager.GetInstance().StartCoroutine(IE_CheckTeamService());
		}
	}

	/*--------------------------------------
	 * チームサービスの登録
	 --------------------------------------*/
	private void RegisterTeamService()
	{
		// The policy window gets this scene as its owner, so it can reach OnPolicyAgreed.
		PN_Acceptable_Use_Policy	win = new PN_Acceptable_Use_Policy();
		win.Create(mRoot, this);
	}
	public void OnPolicyAgreed()
	{
		// Both branches end in __USER_NAME: a player id of 0 passes through __GAME_START first,
		// which forwards there.
		PN_SceneManager.FreeBackground();
		int	tPlayerId	= PN_Player.playerId;
		if(tPlayerId == 0)
		{
			SwitchState(eTitleState.__GAME_START);
		}
		else
		{
			SwitchState(eTitleState.__USER_NAME);
		}
	}

	private IEnumerator IE_FreeBackground()
	{
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));
		PN_SceneManager.FreeBackground();
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));
	}

	/*--------------------------------------
	 * ゲームスタート
	 --------------------------------------*/
	public void OnGameStartButtonClicked()
	{
		SwitchState(eTitleState.__USER_NAME);
	}

	/*--------------------------------------
	 * 引き継ぎ
	 --------------------------------------*/
	public void OnTakingOverButtonClicked()
	{
		SwitchState(eTitleState.__TAKING_OVER);
	}

	public void ShowGameStartWindow()
	{
		PN_GameStart	win = new PN_GameStart();
		win.Create(mRoot, this);
	}
	public void ShowTakingOverWindow()
	{
		PN_TakingOver	win = new PN_TakingOver();
		win.Create(mRoot,this);
	}
	/// <summary>
	/// Returns to __GAME_START, which forwards to __USER_NAME, so closing the code window continues
	/// the normal start flow.
	/// </summary>
	public void OnTalkingOverCancel() {	SwitchState(eTitleState.__GAME_START); }

	private IEnumerator IE_ResumeOK()
	{
		float		tDuration	= 1.0f;
		// One-second fade over mContents; the jump to the game scene waits until the fade
		// transition stops playing.
		mFade = PN_FadeEffect.CreateFade(mContents, 1, tDuration);
		while(mFade.transition.isPlaying)
		{
			yield return null;
		}
		SwitchState(eTitleState.__TD_NEXT_SCENE);
	}

	/// <summary>
	/// True only when the notify data has an entry for the Title scene, its dialog is enabled, and
	/// display_timming equals 2. Any earlier check that fails returns false.
	/// </summary>
	private bool IsShowCustomDlg()
	{
		PN_CustomzeNotifyExistDisc tCustomDisc = new PN_CustomzeNotifyExistDisc();
		tCustomDisc.mScene = PN_SceneManager.SCENE.Title;
		if(PN_CommonUtility.mCustomzeNotifyData.IsNotify(ref tCustomDisc) == false)
		{
		    return false;
		}
		PN_CustomizeDlgData tCustomData = PN_CommonUtility.mCustomzeNotifyData.GetData( ref tCustomDisc );
		if( tCustomData.mEnableDlg  == false )
		{
		    return false;
		}
		if(tCustomData.mData.display_timming != 2)
		{
			return false;
		}
		return true;
	}

	private IEnumerator IE_FadeNextScene()
	{
		// When the dialog is due, the overlay scene is added, and the scene change is handed to
		// OnSceneFinishDelegate and IE_SceneChange.
		if(IsShowCustomDlg())
		{
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10 , OnSceneFinishDelegate);
			yield break;
		}

		float		tDuration	= 1.0f;
		mFade = PN_FadeEffect.CreateFade(mContents, 1, tDuration);
		while(mFade.transition.isPlaying)
		{
			yield return null;
		}

        Debug.Log("__CHANGE_NEXT_SCENE 1");

		// The root view and the sub-scene controller are removed before ChangeScene, so nothing on
		// mRoot runs after this point.
		mRoot.DestroyImmediate();
		PN_Scene_00_Controller.RemoveScene();

		// The dialog check runs again after the fade. If it now returns true, this coroutine
		// issues no scene change.
		if(IsShowCustomDlg() == false)
		{
			// Non, Unknown and Game all lead to MyFarm, and downloadReturnScene is left unchanged.
			// Any other stored scene is entered and then reset to Non. Example: a stored Game goes
			// to MyFarm and stays Game.
			if(PN_Work.downloadReturnScene == PN_SceneManager.SCENE.Non
				|| PN_Work.downloadReturnScene == PN_SceneManager.SCENE.Unknown
				|| PN_Work.downloadReturnScene == PN_SceneManager.SCENE.Game)
			{
				PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
			}
			else
			{
				PN_SceneManager.ChangeScene(PN_Work.downloadReturnScene);
				PN_Work.downloadReturnScene = PN_SceneManager.SCENE.Non;
			}
		}
	}
	private void OnSceneFinishDelegate(Object tObject)
	{
		mRoot.StartCoroutine(IE_SceneChange());
	}

	IEnumerator IE_SceneChange()
	{

		float		tDuration	= 1.0f;
		mFade = PN_FadeEffect.CreateFade(mContents, 1, tDuration);
		while(mFade.transition.isPlaying)
		{
			yield return null;
		}

        Debug.Log("__CHANGE_NEXT_SCENE 2");

		mRoot.DestroyImmediate();
		PN_Scene_00_Controller.RemoveScene();
		// Takes the target from the notify data, uses MyFarm for Unknown or Non, and clears the
		// notify runtime data before changing scene.
		PN_SceneManager.SCENE tNextScene = PN_CommonUtility.mCustomzeNotifyData.NextScene;
		if(tNextScene == PN_SceneManager.SCENE.Unknown
			|| tNextScene == PN_SceneManager.SCENE.Non
			|| tNextScene == PN_SceneManager.SCENE.Non)
		{
			tNextScene = PN_SceneManager.SCENE.MyFarm;
		}
		PN_CommonUtility.mCustomzeNotifyData.RemoveRunTimeData();
		PN_SceneManager.ChangeScene(tNextScene);
	}


	/// <summary>
	/// Sends Get and then Load, and waits for PN_Network to finish each one before the next step.
	/// The Load models then refresh the local data that the area lookup below reads.
	/// </summary>
	private IEnumerator IE_SendRequest()
	{
		PN_NetPlayerAPI		tAPI	= new PN_NetPlayerAPI();

		tAPI.Get();
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );

		tAPI.Load();
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );

		PN_CommonUtility.UpdatePN_P_Datas(tAPI.saveModels);

		//	最新の解放ID
		int	tNewAreaId	= PN_P_AreaData.GetNewAreaId();
		//	最後に演出で表示したエリア
		int	tLastNewUnlockAreaId	= PlayerPrefs.GetInt("UNLOCK_AREA_ANIM_ID_KEY");
		//	最後に演出してなくて最新のエリアが２以上だったら演出していないエリアへ
		if(tNewAreaId != 1 && tNewAreaId != tLastNewUnlockAreaId)
		{
			tNewAreaId--;
		}

		PN_Player.currentAreaNo	= tNewAreaId;

		PN_SpriteDataPool.LoadUnitDeckData();

		PN_SpriteDataPool.LoadFortressSpriteData();

		SwitchState(eTitleState.__LOAD_TUTORIAL_DATA);
	}
	/* --------------------------------------------- */
	protected override void OnFixedUpdate()
	{

	}
		
		/*-------------------------------------------
		 * OPムービー再生
		 -------------------------------------------*/
		private IEnumerator IE_PlayOpFlash()
		{
			// Stops all audio, plays the movie to the end, waits one extra frame, then restarts
			// the Home BGM in a loop.
			ZUIAudioManager.StopAll();
			PN_SoundADX.StopBGM();
			yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_PlayFlash("Movie-OP.mp4", false));
			yield return null;
			PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home, true);
			// With the skip flag set, the player gets quest 1 and goes straight to the game scene.
			if (PN_M_TutorialConfig.Instance.menu_skip_battle_on) //! Skip Battle
			{
				PN_Player.selectedQuestId	= 1;
				JumpTDScene();
			}
			else
			{
				SwitchState(eTitleState.__FADE_NEXT_SCENE);
			}
		}
		
		private void JumpTDScene()
		{
			// The same teardown order as IE_FadeNextScene: the root view first, then the sub-scene
			// controller, then the scene change.
			mRoot.DestroyImmediate();
			PN_Scene_00_Controller.RemoveScene();
			PN_SceneManager.ChangeScene( PN_SceneManager.SCENE.Game );
		}

		private IEnumerator IE_LoadTutorialData()
		{
			// Loads tutorial data into mRoot first, because every check below reads
			// currentTutorialData and the tutorial flags.
			yield return mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_LoadTutorialData(mRoot));
			
			// The finish coroutine runs only for an unfinished, skipped tutorial whose
			// send_save_status is not 7. SkipTutorial then runs for any skipped tutorial.
			if(PN_TutorialManager.Instance.isTutorialFinished == false
				&& PN_TutorialManager.Instance.skipTutorial == true
				&& PN_TutorialManager.Instance.currentTutorialData.send_save_status != 7)
			{
				yield return mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_FinishTutorial());
			}
			
			if( PN_TutorialManager.Instance.skipTutorial == true )
			{
        PN_TutorialManager.Instance.SkipTutorial();
			}
            
  		// A saved battle-resume key takes priority over every tutorial path.
  		if(PlayerPrefs.HasKey("BATTLE_RESUME"))
  		{
  			SwitchState(eTitleState.__RESUME);
  		}
  		//! チュートリアルモード２以降はシーン遷移
  		else if(PN_TutorialManager.Instance.isTutorialFinished == false
  				&& PN_TutorialManager.Instance.currentTutorialData.tutorial_type == 1)
  		{
  			//! チュートリアルモード進行
  			PN_TutorialManager.Instance.IncreaseTutorialMode();
            
  			SwitchState(eTitleState.__PLAY_OP_MOVIE);
  		}
  		else
  		{
  			SwitchState(eTitleState.__FADE_NEXT_SCENE);
  		}
    }

	/*--------------------------------------------
	 * 確認ダイアログ
	 ---------------------------------------------*/
	public void OnAlertDialogDelegate(string tIdentity, int tResult)
	{
		// 0 resumes the battle. Any other result discards the resume key and reloads the player
		// from the server.
		if(tResult == 0)
		{
			SwitchState(eTitleState.__RESUME_OK);
		}
		else
		{
			PlayerPrefs.DeleteKey("BATTLE_RESUME");
			SwitchState(eTitleState.__PLAYER_LOAD);
		}
	}
	
	/**
	 *	ネットワークエラーダイアログからの通知
	 *
	 *	@param[in]	tIdentity		ダイヤログの識別子
	 *	@param[in]	tResult			0:OK 1以上:Cancel
	 */
	public void ShowPopup_NetworkErrorDelegate(string tIdentity, int tResult) {
		// Only 0 is handled, clearing pending network requests and retrying from the user name
		// step; other results do nothing.
		if (tResult == 0) {
			PN_Network.ClearRequest();
			SwitchState(eTitleState.__USER_NAME);
		}
	}
}
