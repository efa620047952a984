/*
 * Runs the farm home screen as a state machine over eMyFarmPageState, with every move going
 * through SwitchState. OnAwake builds the stacked root views and enters Network, or Prepare during
 * the tutorial. IE_NetworkAPI stores netMyPageData and queues customize dialogs, then enters
 * Prepare, which builds the background, buttons, castle, fortress and deployed monsters and ends
 * in FadeIn. After the fade, StartMyFarmFlow passes through the return animation, login bonus,
 * help announcement or customize dialogs into MyFarm, the only state in which OnClick and the
 * slide menu act. Scene changes store mNextScene in GoToNextScene and finish in IE_ChangeScene;
 * the nested help classes read and replace the owner's netMyPageData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// マイファーム画面です
/// </summary>
public class PN_Scene_0100_MyFarm : PN_SceneController
{
	/// <summary>
	/// モンスターの最大数
	/// </summary>
	private const int MONSTER_MAXVALUE = 8;
	/// <summary>
	/// パラボラアニメ時間
	/// </summary>
	private const float PARABORA_DURATION = 0.5f;
	/// <summary>
	/// パラボラの時間差
	/// </summary>
	private const float PARABORA_WAIT = 0.05f;
	/// <summary>
	/// パラボラのランダム数値 最小
	/// </summary>
	private const int RANDOM_MIN = -100;
	/// <summary>
	/// パラボラのランダム数値 最大
	/// </summary>
	private const int RANDOM_MAX = -500;

	/// <summary>
	/// Values start at 1 so that the int casts passed to the slide methods match the 1:UP, 2:DOWN,
	/// 3:LEFT, 4:RIGHT numbering in their parameter docs.
	/// </summary>
	private enum UI_SLIDE_ANIM_COURSE
	{
		UP = 1,		//下から上へ
		BOTTOM,		//上から下へ
		LEFT,		//右から左へ
		RIGHT		//左から右へ
	}
	
	/// <summary>
	/// Parent of the background, the side button panels, castle, fortress and monsters.
	/// ChangeCastleScene and ChangeFortressScene scale and move it as one block.
	/// </summary>
	private ZUIView						mBaseRoot;			//基礎ファイルとしてのルート
	/// <summary>
	/// Added to mRoot before mBaseRoot and the same size. It holds the name and level bar, AP/BP,
	/// money, lapis and the castle and fortress panels, so the zoom on mBaseRoot does not move
	/// them.
	/// </summary>
	private ZUIView						mOverrayRoot;		//重なってくネームルート
	/// <summary>
	/// Redrawn in OnFixedUpdate only while the state is MyFarm.
	/// </summary>
	private PN_UI_APAndBP				mAPAndBP;
	/// <summary>
	/// Built at run time by CreateImageResources from a digit strip texture rather than loaded as
	/// an atlas asset.
	/// </summary>
	private ZUIAtlas					mNumberAtlas;
	private ZUIAtlas					mCounterAtlas;
	
	/// <summary>
	/// Source of the per-monster rarity sprites named by rarity number in MakeUnit.
	/// </summary>
	private ZUIAtlas					mRareAtlas;			//レアリティ表示用のアトラステクスチャ
	private ZUINumber					mMonsterLevel;
	/// <summary>
	/// Texture behind each monster's level label.
	/// </summary>
	private Texture2D					mValueBase;

	/// <summary>
	/// Replaced by a new instance each time the HelpAnnounce state is entered.
	/// </summary>
	private PN_HelpAnnounce				mHelpAnnounce;
	/// <summary>
	/// Parent of every monster unit. DisappearAnimation and AppearAnimation slide it off and back
	/// on as one view, and the castle and fortress scene coroutines wait on its transition before
	/// input is re-enabled.
	/// </summary>
	private ZUIView						mMonsterView;
	/// <summary>
	/// Named "ViewRightBase" in the hierarchy. It holds the quest button and slides out and in
	/// along the BOTTOM course.
	/// </summary>
	private ZUIView						mViewBottomBase;
	/// <summary>
	/// Holds the mail, chat, gacha and request buttons and slides along the LEFT course.
	/// </summary>
	private ZUIView						mViewLeftBase;
	
	/// <summary>
	/// Castle button. OpenCastlePage turns its interaction off, and the closing branch of
	/// ChangeCastleScene turns it back on.
	/// </summary>
	private PN_Button					mCastleImage;
	/// <summary>
	/// Chosen from the player level in Prepare; its texelSize feeds the castle mark positions.
	/// </summary>
	private Texture2D					mCastleTexture;
	
	private PN_UI_NameAndLevelAndExperience	mNameAndLevelAndExperience;
	public  PN_UI_Money						mMoney;
	private PN_UI_Lapis				mLapis;

	/// <summary>
	/// isSlideAnimEnable is true only while in the MyFarm state: OnEnterState sets it and
	/// OnLeaveState clears it.
	/// </summary>
	private PN_UI_SlideMenu					mSlideMenu;						//スライドする説明メニュー

	/* 開いているパネルの保持用 */
	private PN_0103_Fortress				mFortressDetailView;			//要塞化メニュー
	/// <summary>
	/// Non-null only while the castle panel is open. It is checked before mFortressDetailView when
	/// recording shop history.
	/// </summary>
	private PN_Scene_3500_Castle			mCastleView;					//城強化メニュー
	/// <summary>
	/// Stored even when the tutorial forbids configuring the button, so IE_ShowGachaButton always
	/// has a view to move.
	/// </summary>
	private PN_Button						mGachaButton;

	// ゲーム内イベント
	private ZUIImage						mBGMask;
	/// <summary>
	/// SOS button, assigned only when the tutorial permits it in MakeLeftUI. UpdateSOSLength shows
	/// or hides it each fixed update.
	/// </summary>
	private PN_Button						mRequestButton;
	/// <summary>
	/// Push animation that the Campaign click swaps in for the quest button sprite.
	/// </summary>
	private SsAnimation						mBokenAnimation02;
	private SsAnimation						mGachaAnimation02;
	private PN_Button						mQuestButton;
	
	/// <summary>
	/// Static so the static SetNewsBadge can update the mail badge; the instance methods write the
	/// same fields.
	/// </summary>
	private static ZUIImage					mMailCounterBG;
	private static ZUINumber				mMailCounter;
	private ZUIImage						mChatCounterBG;
	private ZUINumber						mChatCounter;
	private ZUIImage						mSOSCounterBG;
	private ZUINumber						mSOSCounter;
	private ZUIImage						mGachaCounterBG;
	private ZUINumber						mGachaCounter;
	/// <summary>
	/// Total news count from the last news fetch, the base from which the unread count is derived.
	/// </summary>
	private static int						mTotalNewsCount;	//ニュースの帯の数

	/// <summary>
	/// Toggled by every DisappearAnimation and AppearAnimation call. OpenFortressPage reads it to
	/// decide between opening and closing the fortress panel.
	/// </summary>
	private bool							mSceneChange		= false;	//画面遷移したか
	/// <summary>
	/// Set by the fortress panel's close callback and cleared when ChangeFortressScene finishes;
	/// while set, Fortress and Castle clicks are ignored.
	/// </summary>
	private bool							isAnimation			= false;
	
	private PN_P_FortressData				mFortressData;
	private PN_Button						mFortressButton;
	/// <summary>
	/// Replaced by the unit the fortress panel passes back when it closes, so later animations use
	/// that unit.
	/// </summary>
	private PN_UI_UnitFortress				mFortress;
	/// <summary>
	/// One slot per non-negative deck id. A slot stays null when its id is not in
	/// PN_P_MonsterData.hash, so every loop over it skips nulls.
	/// </summary>
	private	PN_UI_UnitMonster[]				mMonsters;
	
	/// <summary>
	/// Runs its balloon processing in every OnFixedUpdate, and its balloons are cleared on any
	/// handled click.
	/// </summary>
	public PN_HomeBallonMan					mBallonMan;
	/// <summary>
	/// Sixteen balloon animations loaded in OnAwake.
	/// </summary>
	public SsAnimation[]					mBallonAnim;
	
	private PN_Scene_0102_LoginBonus		mLoginBonus;
	/// <summary>
	/// Castle "new" mark view; CreateCastleNewMark destroys and rebuilds it on each call.
	/// </summary>
	private ZUIView							mCastleNewRoot;
	private ZUIView							mCastleUpRoot;
	
	/// <summary>
	/// Fortress "new" mark view; EnableFortressMark toggles it, and CreateFortressNewMark rebuilds
	/// it.
	/// </summary>
	private ZUIView							mFortressNewRoot;
	private ZUIView							mFortressUpRoot;

	// ボタンのスプライト
	private SsSprite mSprite;
	/// <summary>
	/// OnClick swaps in the push animation, and IE_StartGacha polls it for the end of that
	/// animation.
	/// </summary>
	private SsSprite mGachaSprite;

	// My Farmシーンで現在示しているUI要素　※PN_SceneController.mCurrentStateと混在させないために名称変更
	private eMyFarmPageState				mCurrentState = eMyFarmPageState.Wait;

	/// <summary>
	/// The gacha button's resting position; GACHA_HIDE_POS is 200 units to its left, where it waits
	/// before sliding in.
	/// </summary>
	private Vector2 GACHA_FIRST_POS = new Vector2( 0.0f, 0.0f );
	private Vector2 GACHA_HIDE_POS = new Vector2( -200.0f, 0.0f );

	/// <summary>スライドメニューの初期座標</summary>
	private Vector2 SLIDE_MENU_FIRST_POS;
	/// <summary>報酬獲得ボタンの隠し座標</summary>
	private Vector2 SLIDE_MENU_HIDE_POS;

	/// <summary>クエストボタンの最初の座標</summary>
	private Vector2 QUEST_BUTTON_INITIAL_POS = new Vector2( 0.0f, -6.0f );

	// キャラボイス再生済みフラグ
	private bool						mAlreadyCharacterVoicePlayed;

	/// <summary>
	/// Static copy of mRoot so the static SetNewsBadge has a view to run its coroutine on; it needs
	/// an instance to have run OnAwake.
	/// </summary>
	private static ZUIView msRoot;

	/// <summary>
	/// ネットワークから取得したマイページの情報
	/// </summary>
	public PN_NetMyPageData			netMyPageData;
	private PN_NetCastleAPI				tCastleAPI;

	/// <summary>
	/// Non means IE_ChangeScene stops without fading or changing scene.
	/// </summary>
	private PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;

	/// <summary>
	/// Indexed by (int)eBallonType, so WelcomeBack, Funny and Sleepy map to the three paths in
	/// order.
	/// </summary>
	private string[] mBalloonPaths = new string[] {
		"Sprites/MyHome/Fukidashi/hukidashi_home__01_ssa",
		"Sprites/MyHome/Fukidashi/hukidashi_home__02_ssa",
		"Sprites/MyHome/Fukidashi/hukidashi_home__03_ssa",
	};

	/// <summary>
	/// ヘルプアナウンスが出ているかのチェック
	/// </summary>
	/// <returns></returns>
	private bool IsHelpAnnounceOpened()
	{
		// Same test as the help board: true when a request exists from a player not yet announced.
		return IsHelpBoardOpened();
	}

	/// <summary>
	/// ヘルプボードが表示されるかのチェック
	/// </summary>
	/// <returns></returns>
	private	bool	IsHelpBoardOpened()
	{
		// With no page data or no request list there is nothing to announce.
		if(netMyPageData == null || netMyPageData.supporter_request_list == null) {
			return false;
		}

		// Player ids already announced, read from save slots 1 to 5.
		List<int>	tList = PN_HelpAnnounce.GetSaveIds();
		// With no saved ids at all this returns false, even when requests exist.
		if(0 < tList.Count) {
			for(int i=0; i<netMyPageData.supporter_request_list.Length; ++i) {
				// Example: saved ids [10, 20] and requests from 10 then 30 give true at the
				// request from 30; requests only from 10 and 20 give false.
				if(!tList.Contains(netMyPageData.supporter_request_list[i].from_player_id)) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 自分を取得
	/// </summary>
	/// <returns></returns>
	public static PN_Scene_0100_MyFarm GetInstance(){
		// Walks controller, then its sceneController GameObject, then this component, and returns
		// null at the first missing link.
		PN_Scene_01_Controller mScene01Controller = PN_Scene_01_Controller.GetInstance();
		if(mScene01Controller==null) {
			return null;
		}
		GameObject sceneController = mScene01Controller.sceneController;
		if(sceneController==null) {
			return null;
		}
		
		PN_Scene_0100_MyFarm myFarm = sceneController.GetComponent<PN_Scene_0100_MyFarm>();
		if(myFarm==null) {
			return null;
		}
		
		return myFarm;
	}

	/// <summary>
	/// ボタンが押せるかどうか
	/// </summary>
	private bool isButtonEnabled
	{
		// Only the MyFarm state accepts button and slide menu input; every other state, including
		// fades and help screens, blocks it.
		get { return (mCurrentState == eMyFarmPageState.MyFarm); }
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected override void OnAwake()
	{
		// Input stays blocked from here until the FadeIn state clears the flag.
		ZUIInputManager.abort = true;
		mPlayScreen   = PN_SceneManager.GetPlayScreen();
		
		// Balloon names are zero-padded to two digits: i = 0 gives "ballon_01" and i = 15 gives
		// "ballon_16".
		mBallonAnim = new SsAnimation[16];
		for (int i = 0; i < 16; i++)
		{
			string path = "ballon_" + string.Format("{0:D2}", (i+1));
			mBallonAnim[i] = PN_Resources.Load("Sprites/ballon/Animations/", path, typeof(SsAnimation)) as SsAnimation;
		}
		// Created after the animations so the manager can use the loaded array through this owner.
		mBallonMan = new PN_HomeBallonMan(this);
		
		/** 一番上位のルートの作成 */
		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		// Shared with the static SetNewsBadge.
		msRoot = mRoot;
		
		
		/** 重なってくネームルートの作成 */
		mOverrayRoot = mRoot.AddView<ZUIView>("OverrayRoot");
		// The overlay root is added to mRoot before the base root; both fill the play screen.
		mOverrayRoot.AlignmentCenter();
		mOverrayRoot.AnchorCenter();
		mOverrayRoot.SetSize(mPlayScreen.GetSize());
		
		
		// 基礎ビューの作成
		mBaseRoot = mRoot.AddView<ZUIView>("BaseRoot");
		// Base root, added after the overlay root, for the farm content.
		mBaseRoot.AlignmentCenter();
		mBaseRoot.AnchorCenter();
		mBaseRoot.SetSize(mPlayScreen.GetSize());
		
		// 開始状態の設定
		// チュートリアル中はネットワーク確認を挟まないように固定で進める
		if(!PN_TutorialManager.Instance.isTutorialFinished) {
			// During the tutorial the network call is skipped, so netMyPageData stays null and
			// every later check treats the page data as absent.
			SwitchState( eMyFarmPageState.Prepare );
		}
		else {
			SwitchState( eMyFarmPageState.Network );
		}

		// These three event calls run each time the screen wakes, after the first state has been
		// entered.
		PN_Partytrack.SendLoginEvnet();
		PN_Partytrack.SendLevel10Event();
		PN_Partytrack.SendTutorialClearEvent();
	}

	/// <summary>
	/// モンスタをポジションにセットして
	/// </summary>
	/// <param name="xPos">X pos.</param>
	/// <param name="yPos">Y pos.</param>
	/// <param name="depth">Depth.</param>
	private void SetMonsterLocation(float[] xPos, float[] yPos, float[] depth)
	{
		// Each x value is a fraction of half the screen width: with a width of 1000, xPos -0.22
		// puts the monster at -110. xPos, yPos and depth must each be at least as long as
		// mMonsters.
		for(int i=0; i<mMonsters.Length; ++i)
		{
			PN_UI_UnitMonster monsterView = mMonsters[i];
			// Slots for ids missing from the monster hash are null and are left unplaced.
			if(monsterView == null)
			{
				continue;
			}

			float x = (PN_SceneManager.GetPlayScreenWidth() / 2) * xPos[i];
			float y = yPos[i];
			mMonsters[i].root.SetLocation(x, y);
			
			// For battleType 3 the depth is raised by 3, so a layout depth of -20 becomes -17 and
			// the unit draws behind its neighbours.
			if (monsterView.monsterData.battleType == 3)
			{
				mMonsters[i].root.SetDepth(depth[i] + 3.0f);
			}
			else
			{
				mMonsters[i].root.SetDepth(depth[i]);
			}
		}
	}

	//--------------------------------------------------------------
	// State 切り替え制御
	//--------------------------------------------------------------
	/// <summary>
	/// state切り替え
	/// </summary>
	/// <param name='tNewState'>
	/// 切り替え
	/// </param>
	private void SwitchState( eMyFarmPageState tNewState )
	{
		// The old state's leave handler runs before mCurrentState changes, and the enter handler
		// runs after, so enter handlers see the new state already in place.
		OnLeaveState( mCurrentState );
		mCurrentState = tNewState;
		OnEnterState( tNewState );
	}

	/// <summary>
	/// stateから離れるタイミングの処理
	/// </summary>
	/// <param name='tOldState'>
	/// 切り替え
	/// </param>
	private void OnLeaveState( eMyFarmPageState tOldState )
	{
		// Only leaving MyFarm has an effect: it disables the slide menu.
		switch( tOldState )
		{
			// 何もしていない状態へ遷移する際の処理
		case eMyFarmPageState.Wait:
			break;

		// Pairs with the MyFarm enter branch, which turns the slide menu back on.
		case eMyFarmPageState.MyFarm:
			// マイファームの操作ボタンを無効化
			mSlideMenu.isSlideAnimEnable = false;
			break;

		default:
			break;
		}

	}

	/// <summary>
	/// stateに入るタイミングの処理
	/// </summary>
	/// <param name='tNewState'>
	/// 切り替え
	/// </param>
	private void OnEnterState( eMyFarmPageState tNewState )
	{
		// Several branches switch state again, either at once (Prepare ends in FadeIn) or later
		// from a coroutine.
		switch( tNewState )
		{
			// ネットワーク通信状態　
		case eMyFarmPageState.Network:
			// The coroutine enters Prepare when the page request finishes.
			StartNetworkAPI();
			break;
			
			// 読み込み状態　
		case eMyFarmPageState.Prepare:
			PN_SceneManager.PlaySceneBGM();
			// Prepare runs synchronously and switches to FadeIn before it returns, so FadeIn is
			// entered inside this call.
			Prepare();
			break;
			
			//	通常状態
		case eMyFarmPageState.FadeIn:
			// First point after OnAwake where input is accepted again.
			ZUIInputManager.abort = false;
			// Returning from Campaign takes the special fade, which leads into
			// PlayReturnedAnimation, where units are shown as they jump out of the fortress.
			if( PN_SceneManager.GetInstance().prevScene == PN_SceneManager.SCENE.Campaign )
			{
				mRoot.StartCoroutine( IE_SpecialFadeIn() );
			}
			else
			{
				// Does nothing before the StartBattle tutorial step, but status panels below are
				// still shown.
				ShowPlayerUnit();
				
				foreach (PN_UI_UnitMonster unit in mMonsters) 
				{
					if (unit == null) 
					{
						continue;
					}
					unit.statusPanel.SetActive (true);
				}
				// The normal fade ends by calling StartMyFarmFlow.
				mRoot.StartCoroutine( IE_FadeIn() );
			}
			break;
			
			// ヘルプアナウンス状態　
		case eMyFarmPageState.HelpAnnounce:
			// Reached only through IsHelpAnnounceOpened, which requires at least one request, so
			// Init can read the first entry of the request list.
			Debug.Log( "eMyFarmPageState.HelpAnnounce" );
			// キャラボイス再生
			PlayCharacterVoice();
			// ヘルプアナウンスの開始
			mHelpAnnounce = new PN_HelpAnnounce();
			mHelpAnnounce.Init( mRoot, this );
			// The announcement calls back OnHelpAnimationFinished or OnHelpButtonPushed when done.
			mHelpAnnounce.Play();
			break;

		case eMyFarmPageState.MyFarm:
			{
				// Money counter updates, disabled in Prepare, start here.
				mMoney.UpdateEnable( true );	
				
				// A castle or fortress panel flag set elsewhere reopens that panel as soon as the
				// farm becomes usable; castle wins if both are set.
				if( PN_Work.castleViewOpen ) 
				{
					OpenCastlePage();
				}
				else if( PN_Work.fortressViewOpen )
				{
					OpenFortressPage();
				}
				
				// Pops the SOS icon only when requests exist and the button is not already active.
				if( netMyPageData != null
					&& netMyPageData.supporter_request_list != null
					&& netMyPageData.supporter_request_list.Length > 0
					&& !mRequestButton.GetActive() )
				{
					// Assumes mRequestButton was built in MakeLeftUI, which needs netMyPageData
					// with a request list.
					mRoot.StartCoroutine( IE_PopSOSIcon() );
				}

				// 対象のメニューが表示されていてかつ
				// 操作できる状態の時に実行させる対象のチュートリアルの確認
				PN_TutorialManager.Instance.CheckMenuTutorial( eTutorialMenuType.MyPage );

				// 要塞化Lv3完了時に出すチュートリアルだった場合
				if( PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen )
				{
					// Either the fortress level-up tutorial or the unlock window check runs, never
					// both.
					mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_ShowOneOffTutorial( eTutorialMenuType.LevelUpFortress1 ) );
				}
				// ユニット解放FSの確認
				else
				{
					// Unlock windows are checked only when the fortress tutorial is not open.
					PN_UnlockWindowFactory.CheckUnlockWindow();
				}

				// マイファーム画面操作系の有効化
				mSlideMenu.isSlideAnimEnable = true;

				// マイファーム画面の背景ビルボードアニメーション
				PlayBalloonAnimation();
				// キャラボイス再生
				PlayCharacterVoice();
			}
			break;
			
		case eMyFarmPageState.HelpBoard:
			{
				// The board calls CloseHelpBoard when closed, which returns to MyFarm.
				PN_MyFarm_HelpBoard	tHelpBoard = new PN_MyFarm_HelpBoard();
				tHelpBoard.Init( mRoot, this );
			}
			break;
			
			// 戦闘から帰ってくるアニメーション
		case eMyFarmPageState.PlayReturnedAnimation:
			// Walks the fortress back in and then calls StartMyFarmFlow.
			mRoot.StartCoroutine( IE_PlayReturnedAnimation() );
			break;
			
			// ログインボーナス
		case eMyFarmPageState.LoginBonus:
			// Runs the login bonus, then routes to HelpAnnounce, MyFarm or a customize dialog.
			mRoot.StartCoroutine( IE_LoginBonus() );
			break;
			
		case eMyFarmPageState.FadeOut:
			// Started on this component rather than mRoot because IE_ChangeScene destroys mRoot
			// partway through; a coroutine hosted there would stop before the scene change.
			StartCoroutine( IE_ChangeScene(false) );
			break;
			
		case eMyFarmPageState.SpecialFadeOut:
			// Same as FadeOut but with the special fade used for Campaign.
			StartCoroutine( IE_ChangeScene(true) );
			break;
		}

	}
	
	/// <summary>
	/// ヘルプアナウンスが終わったら呼ばれる
	/// </summary>
	public void OnHelpAnimationFinished()
	{
		// Runs for both announcement endings: timeout and close.
		mRoot.StartCoroutine( IE_PopSOSIcon() );

		if( !IsShowCustomDlg() )
		{
			// Any pending customize dialog is shown before the farm becomes usable; its finish
			// delegate re-checks and switches to MyFarm once none are left.
			SwitchState( eMyFarmPageState.MyFarm );
		}
		else
		{
			PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.CustomizeNotify, 10.0f,
				new PN_SceneManager.OnSceneFinishDelegate( OnCustamizeDlgNormalFinishDelegate ) );
		}
	}
	
	/// <summary>
	/// ヘルプを返した時に呼ばれる
	/// </summary>
	public void OnHelpButtonPushed()
	{
		// Plays the strongest deployed monster running out of the gate; the coroutine switches to
		// MyFarm at its end.
		mRoot.StartCoroutine( IE_PlayRunningLeaderAnimation() );
	}
	
	/// <summary>
	/// 先頭のランニングリーダーのアニメーションを再生します
	/// </summary>
	/// <returns></returns>
	private IEnumerator IE_PlayRunningLeaderAnimation()
	{
		// 現在装備している中でスコアが最も高い個体を探す
		PN_P_MonsterData tMonsterData = null;
		// Picks the highest score. On a tie the earlier slot wins, because only a strictly greater
		// score replaces it. Empty slots are skipped, and the first filled slot is the target
		// below.
		PN_UI_UnitMonster tTarget = null;
		// Walks every slot; nulls are skipped, so empty or partly empty decks still work.
		foreach(var tData in mMonsters)
		{
			if(tData == null)
			{
				continue;
			}
			if(tTarget == null)
			{
				tTarget = tData;
			}
			if(tMonsterData == null)
			{
				tMonsterData = tData.monsterData;
			}
			else if( tMonsterData.score < tData.monsterData.score )
			{
				tMonsterData = tData.monsterData;
			}
		}
		// With no deployed monster the animation is skipped and the farm becomes usable at once.
		if(tMonsterData == null)
		{
			SwitchState( eMyFarmPageState.MyFarm );
			yield break;
		}

		// モンスタの表示
		PN_UI_UnitMonster tMonster = new PN_UI_UnitMonster();
		// A temporary unit separate from mMonsters, parented under mMonsterView and destroyed at
		// the end.
		tMonster.Setup( mMonsterView, tMonsterData.sprite );
		tMonster.root.AlignmentCenterBottom();
		tMonster.root.AnchorCenterBottom();
		// Negative x scale mirrors the figure, the same way MakeUnit mirrors deployed monsters.
		tMonster.figureView.SetScale( -tMonsterData.scale, tMonsterData.scale, 0.01f );
		// Lifts the figure by a quarter of its height: height 200 gives y -50.
		tMonster.figureView.SetLocation( 0.0f, -tMonsterData.height * 0.25f );
		// Shadow width follows the collision width: collision x 192 gives 0.7 * 2 = 1.4.
		tMonster.CreateShadow( 96.0f, 16.0f, 0.7f * ( tMonsterData.collision.x / 96.0f ), 0.7f );
		// ゲートと重ならないように調整
		tMonster.root.SetDepth( -400 );
		
		// 放物線を描きながら移動
		yield return mRoot.StartCoroutine( tMonster.IE_PlayHighJumpMoveAnim( new Vector2( -200.0f, -400.0f ), tTarget.root.location, 0.4f, 400.0f ) );
		
		// ゲートの外に走って出てゆくアニメーション
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		// Then runs in 0.8 s from that slot's position to x 1200 at the same height, easing in.
		tMotion.duration			= 0.8f;
		tMotion.location.enabled	= true;
		tMotion.location.SetStart( tTarget.root.location.x, tTarget.root.location.y ) ;
		tMotion.location.SetEnd( 1200, tTarget.root.location.y ) ;
		tMotion.location.curve		= ZUICurve.EaseIn;
		tMotion.location.place		= ZUIPlace.AbsoluteAndReplace;
		tMonster.root.transition.Play( tMotion );
		// Waits for the run to finish before destroying the temporary unit.
		yield return new WaitForSeconds( tMotion.duration );

		// モンスターを破棄します
		tMonster.Destroy();
		
		// 通常状態に切り替える
		SwitchState( eMyFarmPageState.MyFarm );
	}
	
	/// <summary>
	/// SOSアイコンを出します
	/// </summary>
	/// <returns></returns>
	private IEnumerator IE_PopSOSIcon()
	{
		// Scales the button up and back down once over 0.2 s, then leaves it at exactly 1.
		mRequestButton.SetActive( true );
		// Time-based, so the pulse lasts the same regardless of frame rate.
		float tElapsedTime = 0.0f;
		float tTime = 0.2f;
		while(true)
		{
			if( tElapsedTime <= tTime )
			{
				// At 0.1 s, sin(pi/2) = 1 gives scale 1.2; at 0 and 0.2 s the scale is 1.
				mRequestButton.SetScale( 1.0f + Mathf.Sin( Mathf.PI * tElapsedTime / tTime ) * 0.2f );
				yield return null;
				// Elapsed time is advanced after the yield, so the first frame always draws scale
				// 1.
				tElapsedTime += Time.deltaTime;
			}
			else
			{
				// Final scale is set explicitly because the last sampled frame rarely lands
				// exactly on 0.2 s.
				mRequestButton.SetScale( 1.0f );
				break;
			}
		}
	}
	
	/// <summary>
	/// スライドメニューを出す
	/// </summary>
	public void OpenSlideMenu()
	{
		mRoot.StartCoroutine( IE_OpenSlideMenu() );
	}
	
	/// <summary>
	/// スライドメニューを開くコルーチン
	/// </summary>
	/// <returns>The slide menu.</returns>
	private IEnumerator IE_OpenSlideMenu()
	{
		// Counts frames, not seconds: the slide takes 15 frames whatever the frame rate.
		float tFrame = 15;
		float tElapsedFrame = 0.0f;
		while(true)
		{
			// The last step snaps to the resting position so rounding cannot leave the menu short.
			if(tElapsedFrame >= tFrame)
			{
				mSlideMenu.menuBoard.SetLocation( SLIDE_MENU_FIRST_POS );
				break;
			}
			
			// At frame 5 the menu is one third of the way from the hidden to the resting position.
			// Both positions are set in Prepare only when the tutorial status is at least 6;
			// otherwise they stay at zero.
			mSlideMenu.menuBoard.SetLocation( Vector2.Lerp( SLIDE_MENU_HIDE_POS, SLIDE_MENU_FIRST_POS, tElapsedFrame / tFrame ) );
			yield return null;
			// The counter rises after the yield, so frame 0 draws the hidden position.
			tElapsedFrame++;
		}
	}

//--------------------------------------------------------------
// 左側のButton表示作成
//--------------------------------------------------------------
	/// <summary>
	/// 左側のButton群の表示物作成
	/// </summary>
	private void MakeLeftUI()
	{
		//	左側のBase
		mViewLeftBase = mBaseRoot.AddView<ZUIView>("ViewLeftBase");
		// Anchored to the top left, one unit wide and the full height of the base root; buttons
		// are placed from its top left corner.
		mViewLeftBase.AlignmentLeftTop();
		mViewLeftBase.AnchorLeftTop();
		// Only the height matters here; the buttons lie outside the one-unit width.
		mViewLeftBase.SetSize( 1,  mBaseRoot.size.y );
		mViewLeftBase.SetLocation( 10, 0 );

		PN_Button iButton;
		
		// 受信箱
		iButton = mViewLeftBase.AddView<PN_Button>();
		iButton.depth = -20.0f;
		iButton.SetOnClickDelegate( OnClick );
		iButton.se = PN_SoundADX.OK;
		iButton.name = "MailButton";
		iButton.AlignmentLeftTop();
		iButton.AnchorLeftTop();
		// Placed 110 below the top, with the chat button 71 lower at 181.
		iButton.SetLocation( 10, 110 );
		iButton.SetTexture( PN_Resources.Load( "Textures/_Scene_01_MyPage/new_info_icon", typeof(Texture2D)) as Texture2D );
		iButton.SetColor( 0xFFFFFFFF );
		// The identity string is what OnClick switches on.
		iButton.SetIdentity( "Mail" );
		iButton.SetColliderScale( 1.1f, 1.1f );
		
		// One badge atlas shared by the mail, chat, gacha and SOS badges.
		ZUIAtlas tNumberAtlas = PN_Resources.Load("TextureNew/00.common/UI/text/number_badge/badge_count_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
		
		// Stored in the static field so SetNewsBadge can also update it.
		mMailCounterBG = iButton.AddView<ZUIImage>("MailCounterBG");
		mMailCounterBG.SetAtlas(tNumberAtlas, "back", true);
		mMailCounterBG.AlignmentCenterTop();
		mMailCounterBG.AnchorLeftCenter();
		
		mMailCounter = mMailCounterBG.AddView<ZUINumber>("MailCounter");
		mMailCounter.SetAtlas(tNumberAtlas);
		mMailCounter.AlignmentCenter();
		mMailCounter.AnchorCenter();
		mMailCounter.SetLocation(0.0f, 0.0f);
		// Hidden until a news fetch reports unread items.
		mMailCounterBG.SetActive(false);
		
		// Fetches news asynchronously; SetBadgeNumber fills the count on success.
		mRoot.StartCoroutine( GetMailData() );
			
		// チャット
		iButton = mViewLeftBase.AddView<PN_Button>();
		iButton.depth = -20.0f;
		iButton.SetOnClickDelegate( OnClick );
		iButton.se = PN_SoundADX.OK;
		iButton.name = "ChatButton";
		iButton.AlignmentLeftTop();
		iButton.AnchorLeftTop();
		iButton.SetLocation( 10, 181 );
		iButton.SetTexture( PN_Resources.Load( "Textures/_Scene_01_MyPage/message_icon", typeof(Texture2D)) as Texture2D );
		iButton.SetColor( 0xFFFFFFFF );
		iButton.SetIdentity( "Chat" );
		
		mChatCounterBG = iButton.AddView<ZUIImage>("ChatCounterBG");
		mChatCounterBG.SetAtlas(tNumberAtlas, "back", true);
		mChatCounterBG.AlignmentCenterTop();
		mChatCounterBG.AnchorLeftCenter();
		mChatCounterBG.SetLocation(0.0f, 0.0f);
		mChatCounterBG.SetDepth( -20.0f );
		
		mChatCounter = mChatCounterBG.AddView<ZUINumber>("ChatCounter");
		mChatCounter.SetAtlas(tNumberAtlas);
		mChatCounter.AlignmentCenter();
		mChatCounter.AnchorCenter();
		mChatCounter.SetDepth( 0.0f );
		mChatCounter.SetLocation(0.0f, 0.0f);
		mChatCounterBG.SetActive(false);
		// result starts and stays at 0 in that method, so the chat badge background is
		// deactivated.
		SetChatBadgeNumber();
		
		// The whole chat button is inactive, so it neither draws nor receives clicks.
		iButton.SetActive( false );
		
		// ガチャ専用View
		ZUIView tGachaPanel = mViewLeftBase.AddView<ZUIView>("Gacha Panel");
		tGachaPanel.AlignmentLeftBottom();
		tGachaPanel.AnchorLeftBottom();
		tGachaPanel.SetLocation( 13, -13 );
		tGachaPanel.SetScale( 0.9f, 0.9f );
		tGachaPanel.SetDepth( -2.0f );
		
		PN_Button iGachaButton = tGachaPanel.AddView<PN_Button>();
		// The threshold decides IsTutorialDisplayPermit below; when not permitted the button keeps
		// its defaults and the animated sprite and gacha badge are not created.
		iGachaButton.SetTutorialThresold( eTutorialStatus.ClearFirstBattle ); // チュートリアル
		mGachaButton = iGachaButton; //	保存
		if( iGachaButton.IsTutorialDisplayPermit )
		{
			// Gacha
			iGachaButton.depth = -30.0f;
			iGachaButton.SetOnClickDelegate( OnClick );
			iGachaButton.se = PN_SoundADX.OK;
			iGachaButton.name = "GachaButton";
			iGachaButton.AlignmentLeftBottom();
			iGachaButton.AnchorLeftBottom();
			iGachaButton.SetSize( 120.0f, 120.0f );
			iGachaButton.SetColor( 0xFFFFFFFF );
			iGachaButton.SetColliderScale( 1.3f, 1.3f );
			
			// At ClearFirstBattle the button waits at the hidden position for ShowGachaButton to
			// slide it in.
			if(PN_TutorialManager.Instance.currentStatus == eTutorialStatus.ClearFirstBattle)
			{
				iGachaButton.SetLocation( GACHA_HIDE_POS );
			}
			else
			{
				iGachaButton.SetLocation( GACHA_FIRST_POS );
			}
			
			iGachaButton.SetVisible(false);
			
			// Matches the "Gacha" case in OnClick.
			iGachaButton.SetIdentity( "Gacha" );
			
			ZUIView tAnimationView = iGachaButton.AddView<ZUIView> ("Gacha Anim View");
			tAnimationView.AlignmentCenter();
			tAnimationView.AnchorCenter();
			
			/** SsSpriteの上書き */
			SsAnimation  tAnimation = PN_Resources.Load("Animation/UI/GachaIcon", "gacha_icon_normal_ssa", typeof(SsAnimation)) as SsAnimation;
			// Loaded now and swapped in by OnClick when the button is pressed.
			mGachaAnimation02 		= PN_Resources.Load("Animation/UI/GachaIcon", "gacha_icon_push_ssa", typeof(SsAnimation)) as SsAnimation;
			// Stored so OnClick can replace the animation and IE_StartGacha can wait for it to
			// finish.
			mGachaSprite 			= tAnimationView.gameObject.AddComponent<SsSprite>();
			mGachaSprite.Animation	= null;
			mGachaSprite.Animation 	= tAnimation;
			mGachaSprite.PlayAtStart= false;
			// PlayCount 0 loops, as noted in SetBackground.
			mGachaSprite.PlayCount 	= 0;
			mGachaSprite.Play();

			// Badge placed 30 to the right of the button's top, drawn in front of the button.
			mGachaCounterBG = iGachaButton.AddView<ZUIImage>("GachaCounterBG");
			mGachaCounterBG.SetAtlas(tNumberAtlas, "back", true);
			mGachaCounterBG.AlignmentCenterTop();
			mGachaCounterBG.AnchorLeftCenter();
			mGachaCounterBG.SetLocation(30.0f, 0.0f);
			mGachaCounterBG.SetDepth( -10.0f );
			mGachaCounterBG.SetScale(1.1f);
			
			mGachaCounter = mGachaCounterBG.AddView<ZUINumber>("GachaCounter");
			mGachaCounter.SetAtlas(tNumberAtlas);
			mGachaCounter.AlignmentCenter();
			mGachaCounter.AnchorCenter();
			mGachaCounter.SetDepth( 0.0f );
			mGachaCounter.SetLocation(0.0f, 0.0f);
			mGachaCounterBG.SetActive(false);
			// Reads netMyPageData, which is null during the tutorial, giving a count of 0 and a
			// hidden badge.
			SetGachaBadgeNumber();
		}

		// ヘルプボタン
		if( IsHelpBoardOpened() || netMyPageData != null && netMyPageData.supporter_request_list != null )
		{
			// The condition holds whenever the request list is non-null, even when empty, since
			// IsHelpBoardOpened itself needs a non-null list; during the tutorial, with no page
			// data, the SOS button is never built.
			PN_Button	tRequestButton = mViewLeftBase.AddView<PN_Button>();
			// When not permitted, mRequestButton and the SOS counters stay null and
			// UpdateSOSLength returns early each fixed update.
			if( tRequestButton.IsTutorialDisplayPermit )
			{
				tRequestButton.depth = -20.0f;
				tRequestButton.SetOnClickDelegate( OnClick );
				tRequestButton.se = PN_SoundADX.OK;
				tRequestButton.name = "RequestButton";
				tRequestButton.AlignmentLeftTop();
				tRequestButton.AnchorLeftTop();
				// Placed 255 below the top of the left panel, below mail and chat.
				tRequestButton.SetLocation( 0, 255 );
				tRequestButton.SetVisible( false );
				// Active but not visible; the child sprite below draws the icon.
				tRequestButton.SetActive( true );
				tRequestButton.SetSize( 112, 102 );
				tRequestButton.SetScale( 0.8f, 0.8f );
				// Matches the "Request" case in OnClick, which opens the help board.
				tRequestButton.identity = "Request";
				// Plays the "First" scale motion, 0.3 to 1.2 in 0.4 s.
				PopInAnimation(tRequestButton);
				tRequestButton.SetColliderScale( 1.1f, 1.5f );
				// The only assignment of mRequestButton in this class.
				mRequestButton = tRequestButton;
				
				
				ZUIView tSosAnimationView = tRequestButton.AddView<ZUIView> ("Gacha Anim View");
				tSosAnimationView.AlignmentCenter();
				tSosAnimationView.AnchorCenter();
				
				/** SsSpriteの上書き */
				SsAnimation  tSosAnimation = 		PN_Resources.Load("Animation/UI/Sos_icon", "sos_icon_anime_ssa", typeof(SsAnimation)) as SsAnimation;
				SsSprite     tSosSprite 			= tSosAnimationView.gameObject.AddComponent<SsSprite>();
				tSosSprite.Animation			= null;
				tSosSprite.Animation 			= tSosAnimation;
				tSosSprite.PlayAtStart			= false;
				tSosSprite.PlayCount 			= 0;
				tSosSprite.Play();
				
				mSOSCounterBG = tRequestButton.AddView<ZUIImage>("SOSCounterBG");
				mSOSCounterBG.SetAtlas(tNumberAtlas, "back", true);
				mSOSCounterBG.AlignmentRightTop();
				mSOSCounterBG.AnchorRightTop();
				mSOSCounterBG.SetDepth(-10.0f);
				// Badge at the top right corner, drawn in front of the button.
				mSOSCounterBG.SetLocation(15.0f, 0.0f);
				
				mSOSCounter = mSOSCounterBG.AddView<ZUINumber>("SOSCounter");
				mSOSCounter.SetAtlas(tNumberAtlas);
				mSOSCounter.AlignmentCenter();
				mSOSCounter.AnchorCenter();
				// The number is set every fixed update by UpdateSOSLength.
				mSOSCounter.SetLocation(0.0f, 0.0f);
			}
		}
		
		// Slides the panel in from 150 units to the left, with no delay.
		SlideInAnimation(mViewLeftBase, (int)UI_SLIDE_ANIM_COURSE.LEFT, 0.0f);
	}

	/// <summary>
	/// ガチャボタンを表示します
	/// </summary>
	public void ShowGachaButton()
	{
		// Starts the 15-frame slide from GACHA_HIDE_POS to GACHA_FIRST_POS.
		mRoot.StartCoroutine( IE_ShowGachaButton() );
	}

	/// <summary>
	/// ガチャを出す
	/// </summary>
	/// <returns>The slide menu.</returns>
	private IEnumerator IE_ShowGachaButton()
	{
		// Frame-counted like IE_OpenSlideMenu: 15 frames regardless of frame rate.
		float tFrame = 15;
		float tElapsedFrame = 0.0f;
		while(true)
		{
			if(tElapsedFrame >= tFrame)
			{
				mGachaButton.SetLocation( GACHA_FIRST_POS );
				break;
			}
			
			// At frame 5 the button is at x -133.3, one third of the way from -200 to 0.
			mGachaButton.SetLocation( Vector2.Lerp( GACHA_HIDE_POS, GACHA_FIRST_POS, tElapsedFrame / tFrame ) );
			yield return null;
			tElapsedFrame++;
		}
	}

	/// <summary>
	/// ヘルプボードを閉じます
	/// </summary>
	public void CloseHelpBoard()
	{
		// Called by the help board after its requests are sent.
		SwitchState( eMyFarmPageState.MyFarm );
	}

	/// <summary>
	/// 右側のButton群の表示物作成
	/// </summary>
	private void MakeBottomUI()
	{
		//	右側のBase
		mViewBottomBase = mBaseRoot.AddView<ZUIView>("ViewRightBase");
		// Anchored bottom right; its child quest button is placed from that corner.
		mViewBottomBase.AlignmentRightBottom();
		mViewBottomBase.AlignmentRightBottom();
		mViewBottomBase.SetSize( 1.0f, 1.0f );
		mViewBottomBase.SetLocation( 0, 0 );

		PN_Button tButton;

		// Button[出撃]
		tButton = mQuestButton = mViewBottomBase.AddView<PN_Button>();
		tButton.SetTutorialThresold( eTutorialStatus.Start ); // チュートリアル
		tButton.depth = -50.0f;
		tButton.SetOnClickDelegate( OnClick );
		tButton.se = -1;
		tButton.name = "QuestButton";
		tButton.AlignmentRightBottom();
		tButton.AnchorRightBottom();
		// Tutorial status 0 parks the button 300 units off its resting x so ShowQuestButton can
		// slide it to QUEST_BUTTON_INITIAL_POS.
		if(PN_TutorialManager.Instance.currentStatus == 0) {
			tButton.SetLocation( 300, -6 );
		} else {
			tButton.SetLocation( QUEST_BUTTON_INITIAL_POS.x, QUEST_BUTTON_INITIAL_POS.y);
		}
		// No texture is set; the sprite view added below draws the button.
		tButton.SetSize( 180, 128 );
		tButton.SetScale( 0.9f, 0.9f ); // チュートリアル
		
		tButton.SetTexture( null );
		// Matches the "Campaign" case in OnClick.
		tButton.SetIdentity( "Campaign" );
		tButton.SetColliderScale( 1.1f, 1.1f );

		// Both the normal and the push animations are loaded here; the push one is used by the
		// Campaign click.
		SsAnimation  tAnimation = PN_Resources.Load("Animation/UI/Btn_boken", "btn_boken_btn_boken_normal_ssa", typeof(SsAnimation)) as SsAnimation;		mBokenAnimation02 = PN_Resources.Load("Animation/UI/Btn_boken", "btn_boken_btn_boken_push_ssa", typeof(SsAnimation)) as SsAnimation;
		// CreateSpriteView sets mSprite to the new sprite, so the two lines after this act on the
		// quest button sprite.
		ZUIView tSpriteView     = CreateSpriteView( tButton, -2.0f, tAnimation, 1, false, false);
		tSpriteView.AlignmentCenter();
		tSpriteView.AnchorCenter();
		// PlayCount 0 loops the normal animation.
		mSprite.PlayCount = 0;
		mSprite.Play();
		

		// Slides the panel up from 150 units below, with no delay.
		SlideInAnimation( mViewBottomBase, (int)UI_SLIDE_ANIM_COURSE.BOTTOM, 0.0f );
	}

//--------------------------------------------------------------
// プレイヤー所有ユニット表示
//--------------------------------------------------------------
	/// <summary>
	/// 装備モンスターの表示物を作成する
	/// </summary>
	private void MakeUnit()
	{
		// 装備モンスターのID取得
		PN_P_DeckData ioCurrentData = PN_P_DeckData.current;
		// Compacts the deck: negative ids are dropped and the rest move to the front. Example:
		// monsterId [5, -1, 9] gives Ids [5, 9, 0] with jj = 2.
		int			  jj = 0;
		int tLength = ioCurrentData.monsterId.Length;
		int[]		  Ids = new int[tLength];
		for( int i=0; i < tLength; i++ )
		{
			if( ioCurrentData.monsterId[i] >= 0 )
			{
				Ids[jj] = ioCurrentData.monsterId[i];
				jj++;
			}
		}
		
		// Sized by valid ids, so a slot stays null when its id is missing from the hash; the
		// layout tables are still picked by this length.
		mMonsters = new PN_UI_UnitMonster[jj];
		
		// Lowered by 10 from the centre of the base root.
		mMonsterView = mBaseRoot.AddView<ZUIView>("MonsterView");
		mMonsterView.AlignmentCenter();
		mMonsterView.AnchorCenter();
		mMonsterView.SetSize( mBaseRoot.size );
		mMonsterView.SetLocationY( -10.0f );
		
		// Must run before the loop, which uses mValueBase and mRareAtlas.
		CreateImageResources();
		
		for (int i = 0 ; i < jj ; i++)
		{
			// Ids not in the monster hash leave their slot null.
			if      (!PN_P_MonsterData.hash.ContainsKey(Ids[i])){ continue; }
			PN_P_MonsterData tempData =  PN_P_MonsterData.hash[Ids[i]];
			if      (tempData != null)
			{
				mMonsters[i] = new PN_UI_UnitMonster();
				mMonsters[i].SetMonsterData(tempData);
				
				mMonsters[i].Setup(mMonsterView, tempData.sprite);
				mMonsters[i].root.AlignmentCenterBottom();
				mMonsters[i].root.AnchorCenterBottom();
				// Depth comes from the slot index, negated, and is overridden later by
				// SetMonsterLocation.
				mMonsters[i].root.SetDepth( -tempData.GetFigureDepth( i ) );
				// Home scale is the base scale times the home figure factor; the negative x below
				// mirrors the figure.
				float tScale = tempData.scale * mMonsters[i].monsterData.GetHomeFigureScale();
				mMonsters[i].figureView.SetScale( -tScale, tScale, 0.01f );
				// Lifts the figure by a quarter of its height, as in the running leader animation.
				mMonsters[i].figureView.SetLocation( 0.0f, -tempData.height *0.25f );
				// Shadow width follows collision width: collision x 96 gives 0.7.
				mMonsters[i].CreateShadow( 96.0f, 16.0f, 0.7f * ( tempData.collision.x / 96.0f ), 0.7f );
				
				// ステータス
				ZUIView tStatusPanelView = mMonsters[i].root.AddView<ZUIView>("Monster status");
				tStatusPanelView.AlignmentCenterBottom();
				tStatusPanelView.AnchorCenterBottom();
				tStatusPanelView.SetDepth( -20.0f );
				tStatusPanelView.SetLocationY( 15 );
				// Kept on the unit so the fade and return paths can show it later.
				mMonsters[i].statusPanel = tStatusPanelView;
					
				// レベル
				ZUIImage tLevelBgImage = tStatusPanelView.AddView<ZUIImage>("bg image");
				tLevelBgImage.AlignmentCenter();
				tLevelBgImage.AnchorCenter();
				tLevelBgImage.SetTexture(mValueBase);
				// Black tint over the level background texture.
				tLevelBgImage.SetColor(0xff000000);
				tLevelBgImage.SetBorder(8, 8, 0, 0);
				tLevelBgImage.SetSize(76, 25);
					
				ZUILabel tLevelLabel = tLevelBgImage.AddView<ZUILabel>("level");
				tLevelLabel.AlignmentLeftCenter();
				tLevelLabel.AnchorLeftCenter();
				tLevelLabel.SetShadowScale(2.0f, 2.0f);
				tLevelLabel.SetFontSize(19);
				tLevelLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
				tLevelLabel.SetColor(0xFFFFFEE7);
				tLevelLabel.SetEffectColor(0xFF390B00);
				tLevelLabel.SetLocation( 6, 1 );
				tLevelLabel.SetColor( 0xFFFFD578 );
				tLevelLabel.SetText( "Lv" );
					
				ZUILabel tLevelNumber = tLevelBgImage.AddView<ZUILabel>("level");
				tLevelNumber.AlignmentRightCenter();
				tLevelNumber.AnchorRightCenter();
				tLevelNumber.SetShadowScale(2.0f, 2.0f);
				tLevelNumber.SetFontSize(19);
				tLevelNumber.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
				// A monster at its limit max level shows its number in a different colour from the
				// rest.
				if (tempData.level != tempData.limitMaxLevel)
				{
					tLevelNumber.SetColor(0xFFFFFEE7);
				}
				else
				{
					tLevelNumber.SetColor(0xFFFFD303);
				}
				tLevelNumber.SetEffectColor(0xFF390B00);
				tLevelNumber.SetLocation( -6, 1 );
				// Level written as plain digits next to the "Lv" label.
				tLevelNumber.SetText( "" + tempData.level );
					
				// レアリティ
				ZUIImage tRariryImage = tLevelBgImage.AddView<ZUIImage>("rarity");
				tRariryImage.AlignmentCenterTop();
				tRariryImage.AnchorCenterBottom();
				// Sprite name built from the rarity: rarity 3 gives "rarity_middle_03".
				tRariryImage.SetAtlas(mRareAtlas, "rarity_middle_" + string.Format("{0:D2}", tempData.rarity), true);
				tRariryImage.SetLocation(0.0f, 0.0f);
					
				// Units start hidden with their status panel off; ShowPlayerUnit and the FadeIn or
				// return paths turn them on.
				mMonsters[i].Hide();
				mMonsters[i].statusPanel.SetActive(false);
			}
		}

		// Layout tables for one to eight monsters: xPos is a fraction of half the screen width,
		// yPos an absolute y, and Depth the depth per slot. The middle slots sit highest with
		// depth -20; outer slots sit lower and further back.
		float[] xPos1 = new float[1];
		// A single monster is placed at x 0, y -100.
		float[] yPos1 = new float[] { -100f };

		float[]	xPos2 = new float[] { -0.22f, +0.22f};
		float[] yPos2 = new float[] { -100f, -100f};

		float[] xPos3 = new float[] { -0.36f, 0.00f, +0.36f };
		float[] yPos3 = new float[] { -110f, -100f, -110f };
		
		float[] xPos4 = new float[] { -0.51f, -0.19f, +0.19f, +0.51f };
		float[] yPos4 = new float[] { -110f, -100f, -100f, -110f };
		
		float[] xPos5 = new float[] { -0.57394f, -0.2816f, 0.00f, +0.2816f, +0.57394f };
		float[] yPos5 = new float[] { -135f, -110f, -100f, -110f, -135f };

		float[] xPos6 = new float[] { -0.74f, -0.45f, -0.17f, +0.17f, +0.45f, +0.74f };
		float[] yPos6 = new float[] { -145f, -110f, -100f, -100f, -110f, -145f };
		
		float[] xPos7 = new float[] { -0.84f, -0.61f, -0.31f, 0.0f, +0.31f, +0.61f, +0.84f };
		float[] yPos7 = new float[] { -155f, -135f, -110f, -100f, -110f, -135f, -155f };
		
		float[] xPos8 = new float[] { -0.88f, -0.64f, -0.39f, -0.14f, 0.14f, 0.39f, 0.64f, 0.88f };
		float[] yPos8 = new float[] { -155f, -135f, -110f, -100f, -100f, -110f, -135f, -155f };
		
		
		// Depth tables match the position tables in length for each count.
		float[] Depth1 = new float[]{ -20 };

		float[] Depth2 = new float[]{ -20, -20 };
		
		float[] Depth3 = new float[]{ -19, -20, -19 };
		
		float[] Depth4 = new float[]{ -19, -20, -20, -19 };
		
		float[] Depth5 = new float[]{ -18, -19, -20, -19, -18 };
		
		float[] Depth6 = new float[]{ -18, -19, -20, -20, -19, -18 };
		
		float[] Depth7 = new float[]{ -17, -18, -19, -20, -19, -18, -17 };
		
		float[] Depth8 = new float[]{ -17, -18, -19, -20, -20, -19, -18, -17 };
		
		
		// Picks the table by slot count, including null slots; a count of 0 or over 8 takes the
		// default branch and no unit is placed.
		switch (mMonsters.Length)
		{
		case 1:
			SetMonsterLocation(xPos1, yPos1, Depth1);
			break;
		case 2:	
			SetMonsterLocation(xPos2, yPos2, Depth2);
			break;
		case 3:	
			SetMonsterLocation(xPos3, yPos3, Depth3);
			break;
		case 4:	
			SetMonsterLocation(xPos4, yPos4, Depth4);
			break;
		case 5:	
			SetMonsterLocation(xPos5, yPos5, Depth5);
			break;
		case 6:	
			SetMonsterLocation(xPos6, yPos6, Depth6);
			break;
		case 7:	
			SetMonsterLocation(xPos7, yPos7, Depth7);
			break;
		case 8:	
			SetMonsterLocation(xPos8, yPos8, Depth8);
			break;
		default:
			break;
		}

		// Detail buttons copy each unit's depth, so this must come after placement.
		SetMonsterDetailWindowButton();
	}

	/// <summary>
	/// 城の新ビルボードの作成
	/// </summary>
	/// <returns> 作成出来れは true しない場合は false </returns>
	private bool CreateCastleMark()
	{
		// Both marks need the castle texture and the castle button; with either absent nothing is
		// built and false is returned.
		if (mCastleTexture == null)
		{
			return false;
		}
		if (mCastleImage == null)
		{
			return false;
		}
		// texelSize is one over the texture's pixel size, so for a 512-pixel-wide texture the new
		// mark's x is 1/512 + 86, about 86.002.
		CreateCastleNewMark(mCastleImage, mCastleTexture.texelSize);
		CreateCastleUpMark(mCastleImage, mCastleTexture.texelSize);
		return true;
	}
	
	/// <summary>
	/// 砦のビルボードの作成
	/// </summary>
	/// <returns> 作成出来れは true しない場合は false </returns>
	private bool CreateFortressMark()
	{
		// Without the fortress button there is no parent for the marks.
		if( mFortressButton == null)
		{
			return false;
		}
		CreateFortressNewMark(mFortressButton);
		CreateFortressUpMark(mFortressButton);
		return true;
	}

	/// <summary>
	/// 起動時に呼ばれる処理
	/// </summary>
	private void Prepare()
	{
		// Builds every view of the screen in one synchronous pass and ends by switching to FadeIn.
		PN_Work.questViewOpen	= false;

		// Background container, first child of the base root.
		ZUIView mView = mBaseRoot.AddView<ZUIView>("BG");
		mView.AlignmentCenter();
		mView.AnchorCenter();
		mView.SetSize( mPlayScreen.GetSize() );
		
		// Adds four looping background layers at depths 10 to 13.
		SetBackground(mView);

		// デバッグ情報の表示
		if( PN_Work.debugMode )
		{
			// Debug builds add a label with player id and GUID.
			DebugShowInfo();
		}

		// BG
		mBGMask = mRoot.AddView<ZUIImage>("BGMask");
		// Full-screen black mask, transparent at first; the castle, fortress and login bonus flows
		// animate it and change its depth.
		mBGMask.AlignmentCenter();
		mBGMask.AnchorCenter();
		mBGMask.SetColor(0xFF000000);
		mBGMask.SetDepth(-5.0f);
		mBGMask.alpha = 0.0f;
		mBGMask.SetSize( mBaseRoot.size );
		// Interaction is on from the start; IE_LoginBonus is where it is turned off.
		mBGMask.interaction.SetEnabled(true);

		//-----------------------------
		
		MakeLeftUI();
		// MakeLeftUI runs just before this and reads netMyPageData, so the request button and
		// gacha badge depend on the network fetch that came first.
		MakeBottomUI();
		
		//-----------------------------
		

		// プレイヤー名 Lvの設置
		mNameAndLevelAndExperience = new PN_UI_NameAndLevelAndExperience();
		// Name and level bar on the overlay root, so the base root zoom does not move it.
		mNameAndLevelAndExperience.Create( mOverrayRoot, -60, true, OnClick );

		// AP,BP
		mAPAndBP = new PN_UI_APAndBP();
		mAPAndBP.Create( mOverrayRoot, -30.0f );

		//	現在所持金額
		mMoney = new PN_UI_Money();
		// Money updates stay off until the MyFarm state turns them on.
		mMoney.UpdateEnable( false );
		mMoney.CreateCustom( mOverrayRoot, -60, null );
		mLapis = new PN_UI_Lapis();
		// Lapis display; its shop callback records scene history before leaving.
		mLapis.Create( mOverrayRoot, -60, OnLapisShopDelegate );
		
		// レイド
		bool	isRaidEnabled = PN_Define.isRaidEnabled;
		// The raid button is built only when raid is enabled in PN_Define.
		if( isRaidEnabled )
		{
			PN_UI_RaidButton	tRaidButton = new PN_UI_RaidButton( mBaseRoot, -1.0f, "Raid Button" );
			tRaidButton.button.SetIdentity( "Raid" );
			tRaidButton.button.se = PN_SoundADX.OK;
			tRaidButton.button.SetOnClickDelegate( OnClick );
		}
		
		//-----------------------------

		// 城の作成
		mCastleTexture = PN_CommonUtility.GetCastleTexture(PN_Player.playerLevel);
		mCastleImage = mBaseRoot.AddView<PN_Button>();
		// Tutorial threshold and DisableModify are applied before the button is configured.
		mCastleImage.SetTutorialThresold( eTutorialStatus.Start ); // チュートリアル
		mCastleImage.depth = -5.0f;
		mCastleImage.SetOnClickDelegate( OnClick );
		mCastleImage.se = PN_SoundADX.OK;
		mCastleImage.DisableModify(); // チュートリアル
		mCastleImage.name = "Castle";
		mCastleImage.AlignmentCenter();
		mCastleImage.AnchorCenter();
		mCastleImage.SetCenter(0.5f, 0.5f);
		// Fixed position right of centre.
		mCastleImage.SetLocation(272.0f, 12.0f);
		mCastleImage.SetColor( 0xFFFFFFFF );
		mCastleImage.SetTexture(mCastleTexture);
		// The marks are built after texture and button are assigned, since CreateCastleMark
		// returns false if either is null.
		mCastleImage.SetIdentity( "Castle" );
		//	新ビルボード処理
		CreateCastleMark();
		
		//-----------------------------

		// 砦の作成
		mFortressData = PN_P_FortressData.current;
		// The fortress button is invisible (alpha 0 below); the fortress unit added to it is what
		// is seen, and it moves with the button.
		mFortressButton = mBaseRoot.AddView<PN_Button>();
		mFortressButton.depth = -7.0f;
		mFortressButton.SetOnClickDelegate( OnClick );
		mFortressButton.se = PN_SoundADX.OK;
		mFortressButton.DisableModify(); // チュートリアル
		mFortressButton.name = "FortressButton";
		mFortressButton.AlignmentCenterBottom();
		mFortressButton.AnchorCenterBottom();
		// Anchored bottom centre, 225 left and 230 down.
		mFortressButton.SetLocation(-225.0f, -230.0f);
		mFortressButton.SetIdentity("Fortress");
		mFortressButton.SetScale(1.0f);
		mFortressButton.SetSize(200.0f, 300.0f);
		// Only the button's own image is transparent; the unit placed on it is a separate view.
		mFortressButton.SetAlpha( 0.0f );
		// Collider scaled to twice the width and 1.2 times the height.
		mFortressButton.SetColliderScale(2.0f, 1.2f);
		//	新ビルボード処理
		CreateFortressMark();
		//	キャンペーンから戻った場合は砦Buttonの新・Upビルボードを消す
		if(PN_SceneManager.GetInstance().prevScene == PN_SceneManager.SCENE.Campaign)
		{
			// On return from Campaign the marks are hidden; IE_PlayReturnedAnimation turns them
			// back on at its end.
			EnableFortressMark(false);
		}

		//	砦
		mFortress = new PN_UI_UnitFortress();
		// Parented to the fortress button, so the return and ride motions on the button carry the
		// fortress.
		mFortress.Setup((ZUIView)mFortressButton, mFortressData.sprite);
		mFortress.root.AlignmentCenterBottom();
		mFortress.root.AnchorCenterBottom();
		// Mirrored on x, as the ride and return animations also set.
		mFortress.root.SetScale(-mFortressData.scale, mFortressData.scale, 0.1f);
		// Shadow width: collision x 96 gives 1.5.
		mFortress.CreateShadow( 96.0f, 16.0f, 1.5f * ( mFortressData.collision.x / 96.0f ), 2.0f );
		// Hidden until ShowPlayerUnit or the return animation shows it.
		mFortress.Hide();

		//-----------------------------

		// キャラの表示
		MakeUnit();

		//	スライドメニュー周りの処理
		mSlideMenu = new PN_UI_SlideMenu();
		// Slide menu callback receives a scene id; OnSlideMenuDelegate casts it straight to the
		// scene enum.
		mSlideMenu.Create( mBaseRoot, 9, OnSlideMenuDelegate );
		// Kept disabled until the MyFarm state enables it.
		mSlideMenu.isSlideAnimEnable = false;	// 最初は無効化する
		
		// チュートリアル中はメニューが無効化されていない場合のみ実行するため
		// スライドメニューの初期値保存もこの条件下で行う
		if((int)PN_TutorialManager.Instance.currentStatus >= 6)
		{
			// Resting position is read from the menu; the hidden position is 200 units further
			// along y.
			SLIDE_MENU_FIRST_POS = mSlideMenu.menuBoard.GetLocation();
			SLIDE_MENU_HIDE_POS = SLIDE_MENU_FIRST_POS;
			// Below tutorial status 6 neither position is set, so both stay at (0, 0).
			SLIDE_MENU_HIDE_POS.y += 200.0f;
		}

		// ガチャボタン表示演出前に通れない画面に行っていた場合用の対応
		if(PN_TutorialManager.Instance.currentStatus == eTutorialStatus.PlayedGacha)
		{
			// At PlayedGacha the menu waits at its hidden position for OpenSlideMenu.
			mSlideMenu.menuBoard.SetLocation( SLIDE_MENU_HIDE_POS );
		}

		//-----------------------------

		PN_Resources.ClearAssetBundleCache(false);
		
		//-----------------------------

		SwitchState( eMyFarmPageState.FadeIn );
	}
	

	private PN_P_CastleData.Unlock[]	GetCastleUnlockData()
	{
		// Unlock list for the level after the player's current level; null when there is no castle
		// data.
		PN_P_CastleData	tCastleData = PN_P_CastleData.GetByLevel();
		if (tCastleData == null)
		{
			return null;
		}
		return tCastleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);
	}
	
	private	bool	IsCreateCastleNewMark()
	{
		// No marks during the tutorial.
		if( !PN_TutorialManager.Instance.isTutorialFinished )
		{
			return	false;
		}

		// With no stored ability count the mark is always shown; the key is not written in this
		// class.
		if (!PlayerPrefs.HasKey("CastleSkillSize")) 	//	キーチェック
		{	//	新
			return	true;
		}
		// Without castle data or an ability list the mark is not shown.
		PN_P_CastleData	tCastleData = PN_P_CastleData.GetByLevel();
		if (tCastleData == null)
		{	//	強化情報が無ければ新ビルボードを出さない処理へ
			return	false;
		}
		PN_P_CastleData.Ability[] tAbilityList = tCastleData.GetAbilityList();
		if (tAbilityList == null)
		{	
			return	false;
		}
		int		tCastleDataSize = tAbilityList.Length;
		int		tSkillDataSize = PlayerPrefs.GetInt("CastleSkillSize");
		// Shown only when the castle now has more abilities than the stored count: 5 abilities
		// with 4 stored shows it; 4 and 4 does not.
		if(tCastleDataSize <= tSkillDataSize)
		{	//	新ではない
			return	false;
		}
		return	true;
	}
	
	/// <summary>
	/// 城の新ビルボードの作成
	/// </summary>
	/// <returns> 作成出来れは true しない場合は false </returns>
	private bool CreateCastleNewMark (ZUIView tRoot, Vector2 tSize)
	{
		// The old mark is destroyed before the decision, so a false result leaves none and
		// repeated calls never stack two.
		if (mCastleNewRoot != null)
		{
			mCastleNewRoot.DestroyImmediate();
		}

		if (!IsCreateCastleNewMark())
		{
			return	false;
		}

		// 新出現位置
		float tPosX = tSize.x + 86;
		// Offsets from the centre of the castle button: x 86, y -180, plus the tiny texelSize
		// terms.
		float tPosY = tSize.y + -180;
		
		//	出現ルート作成
		mCastleNewRoot = tRoot.AddView<ZUIView>("NotifyRoot");
		mCastleNewRoot.SetDepth(-1.0f);
		mCastleNewRoot.AlignmentCenter();
		mCastleNewRoot.AnchorCenter();
		mCastleNewRoot.SetLocation( tPosX, tPosY );
		
		// The sprite lives on the mark view itself and loops.
		SsSprite tSprite 	= mCastleNewRoot.AddComponent<SsSprite>();
		tSprite.name 		= "new";
		// Animation name 17 in the same folder OnAwake loads 1 to 16 from.
		tSprite.Animation 	= PN_Resources.Load("Sprites/ballon/Animations/" , "ballon_17", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = false;
		tSprite.PlayCount 	= 0;
		tSprite.Play();

		return	true;
	}
	
	/// <summary>
	/// 城のUPビルボードを作成すべきかどうかを返します
	/// </summary>
	/// <returns></returns>
	private bool	IsCreateCastleUpMark()
	{
		// チュートリアル中は「Up」を表示しない 
		if(!PN_TutorialManager.Instance.isTutorialFinished) {
			// No Up mark during the tutorial.
			return false;
		}

		// At the maximum player level there is nothing to upgrade.
		if (PN_Player.playerLevel >= PN_Player.playerLevelMax)
		{
			return false;
		}
		
		// Only the first unlock entry of the next level is checked.
		PN_P_CastleData.Unlock[] tUnlockList = GetCastleUnlockData();
		if (tUnlockList == null)
		{
			return false;
		}
		
		// An empty unlock list gives no mark.
		if (tUnlockList.Length == 0)
		{
			return	false;
		}
		
		PN_P_CastleData.Unlock	tUnlock = tUnlockList[0];
		if (tUnlock == null)
		{
			return	false;
		}
		
		// Only unlock type 1 is compared against money; any other type gives no mark.
		if (tUnlock.type != 1)
		{
			return	false;
		}
		
		// Shown when money covers the requirement: parameter 5000 with 4000 money gives false,
		// 5000 gives true.
		if (PN_Player.playerMoney < tUnlock.parameter)
		{
			return	false;
		}

		return	true;
	}
	
	/// <summary>
	/// 城のUPビルボードの作成
	/// </summary>
	/// <returns> 作成出来れは true しない場合は false </returns>
	private bool CreateCastleUpMark (ZUIView tRoot, Vector2 tSize)
	{
		// The old mark is removed first so repeated calls leave at most one.
		if (mCastleUpRoot != null)
		{
			mCastleUpRoot.DestroyImmediate();
		}
		
		// Decision comes after the cleanup, so a false result leaves no Up mark.
		if (!IsCreateCastleUpMark())
		{
			return	false;
		}
		
		// 新出現位置
		float tPosX = tSize.x + 140;
		// Offsets x 140, y -120 from the castle centre, plus texelSize.
		float tPosY = tSize.y - 120;
		
		//	出現ルート作成
		mCastleUpRoot = tRoot.AddView<ZUIView>("NotifyRoot");
		mCastleUpRoot.SetDepth(-1.0f);
		mCastleUpRoot.AlignmentCenter();
		mCastleUpRoot.AnchorCenter();
		mCastleUpRoot.SetLocation( tPosX, tPosY );
		// Tilted -20 degrees.
		mCastleUpRoot.SetRotation(-20.0f);
		
		SsSprite tSprite 	= mCastleUpRoot.AddComponent<SsSprite>();
		tSprite.name 		= "Up";
		tSprite.Animation 	= PN_Resources.Load("Sprites/ballon/Animations/" , "ballon_18", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = false;
		tSprite.PlayCount 	= 0;
		tSprite.Play();
		return	true;
	}
	
	/// <summary>
	/// 砦の新ビルボードを作成すべきかどうかを返します
	/// </summary>
	/// <returns></returns>
	private bool 	IsCreateFortressNewMark()
	{
		// No marks during the tutorial.
		if( !PN_TutorialManager.Instance.isTutorialFinished )
		{
			return	false;
		}
		
		// With no stored fortress count the mark is always shown.
		if (!PlayerPrefs.HasKey("FortressSize")) 	//	キーチェック
		{	//	新
			return	true;
		}
		
		
		// Shown when the fortress list has grown past the stored count: 6 entries with 5 stored
		// shows it.
		int		tFortressDataSize	= PN_P_FortressData.list.Count;
		int		tFortressSize 		= PlayerPrefs.GetInt("FortressSize");
		if(tFortressDataSize <= tFortressSize)
		{	//	新ではない
			return	false;
		}
		return	true;
	}
	
	/// <summary>
	/// 砦の新ビルボードの作成
	/// </summary>
	/// <returns> 作成出来れは true しない場合は false </returns>
	private bool CreateFortressNewMark (ZUIView tRoot)
	{
		// Old mark removed first so a false decision leaves none.
		if (mFortressNewRoot != null)
		{
			mFortressNewRoot.DestroyImmediate();
		}

		if (!IsCreateFortressNewMark())
		{
			return	false;
		}

		// Position comes from the current fortress; without one no mark is built.
		PN_P_FortressData tData = PN_P_FortressData.current;
		if (tData == null)
		{
			return	false;
		}

		// Collision (200, 300) puts the mark at (100, -60).
		Vector2 tSize = tData.collision;
		// 新出現位置
		float tPosX = tSize.x - 100;
		float tPosY = tSize.y - 360;
		
		//	出現ルート作成
		mFortressNewRoot = tRoot.AddView<ZUIView>("FortressNotifyRoot");
		mFortressNewRoot.SetDepth(-20.0f);
		mFortressNewRoot.AlignmentCenter();
		mFortressNewRoot.AnchorCenter();
		mFortressNewRoot.SetLocation( tPosX, tPosY );
		
		SsSprite tSprite 	= mFortressNewRoot.AddComponent<SsSprite>();
		tSprite.name	 	= "new";
		tSprite.Animation 	= PN_Resources.Load("Sprites/ballon/Animations/" , "ballon_17", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = false;
		tSprite.PlayCount 	= 0;
		tSprite.Play();

		return	true;
	}
	
	/// <summary>
	/// 砦が全てのレベルMAXかどうかを返します
	/// </summary>
	/// <returns></returns>
	private bool	IsAllFortressLvMax()
	{
		// True only if every fortress is at its LevelMax. A null entry makes it false; an empty
		// list makes it true.
		foreach(var tFortressData in PN_P_FortressData.list)
		{
			if(tFortressData == null)
			{
				return false;
			}
			
			// Any fortress below its LevelMax makes the answer false.
			if(tFortressData.level < tFortressData.LevelMax())
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// 砦を1つでも購入できるかどうかを返します
	/// </summary>
	/// <returns></returns>
	private bool	IsAllPurchase()
	{
		// True as soon as one fortress costs no more than the player's money, checking in list
		// order. A null entry reached first gives false, and an empty list gives false.
		foreach(var tFortressData in PN_P_FortressData.list)
		{
			if(tFortressData == null)
			{
				return false;
			}
			
			// With 3000 money, costs [5000, 2000] give true at the second entry.
			if(PN_Player.playerMoney >= tFortressData.cost)
			{
				return true;		// 1つ購入できるならいい条件を達成する
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 砦のUPビルボードを作成すべきかどうかを返します
	/// </summary>
	/// <returns></returns>
	private bool	IsCreateFortressUpMark()
	{
		// チュートリアル中は「Up」を表示しない 
		if(!PN_TutorialManager.Instance.isTutorialFinished) {
			// No Up mark during the tutorial.
			return false;
		}

		// 要塞リストアップボタンが表示されていない場合は
		// UPビルボードも表示しない
		if(!PN_TutorialManager.Instance.IsFortressLvUpButtonVisible) {
			// The mark follows the visibility of the fortress level-up button.
			return false;
		}

		// 全員のLvが MAXの場合表示しない
		if (IsAllFortressLvMax())
		{
			// Nothing to level when all fortresses are at their LevelMax.
			return false;
		}
		
		// 1つもレベルアップできない場合は表示しない
		if (!IsAllPurchase())
		{
			// At least one fortress must be affordable.
			return false;
		}

		return	true;
	}
	
	/// <summary>
	/// 砦のUPビルボードの作成
	/// </summary>
	/// <returns>作成出来れは true しない場合は false </returns>
	private bool CreateFortressUpMark(ZUIView tRoot)
	{
		// Old mark removed before deciding, as for the other marks.
		if (mFortressUpRoot != null)
		{
			mFortressUpRoot.DestroyImmediate();
		}		
		
		if (!IsCreateFortressUpMark())
		{
			return	false;
		}

		// Position comes from the current fortress; without one no mark.
		PN_P_FortressData tData = PN_P_FortressData.current;
		if (tData == null)
		{
			return	false;
		}

		Vector2 tSize = tData.collision;
		// 新出現位置
		float tPosX = tSize.x - 50;
		// Collision (200, 300) puts the Up mark at (150, 0).
		float tPosY = tSize.y - 300;
		
		//	出現ルート作成
		mFortressUpRoot = tRoot.AddView<ZUIView>("FortressNotifyRoot");
		mFortressUpRoot.SetDepth(-20.0f);
		mFortressUpRoot.AlignmentCenter();
		mFortressUpRoot.AnchorCenter();
		mFortressUpRoot.SetLocation( tPosX, tPosY );
		mFortressUpRoot.SetRotation(-20.0f);
		
		SsSprite tSprite 	= mFortressUpRoot.AddComponent<SsSprite>();
		tSprite.name		= "Up";
		tSprite.Animation 	= PN_Resources.Load("Sprites/ballon/Animations/" , "ballon_18", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = false;
		tSprite.PlayCount 	= 0;
		tSprite.Play();
		
		return	true;
	}
	
	/// <summary>
	/// 砦のビルボードを指定の状態に切り替える
	/// </summary>
	/// <param name="bEnable">bEnable if set to <c>true</c> b enable.</param>
	/// <returns></returns>
	private bool	 EnableFortressMark(bool bEnable)
	{
		// Unity object checks treat destroyed views as absent. Always returns true.
		if(mFortressNewRoot)
		{
			mFortressNewRoot.SetActive(bEnable);
		}
		
		if(mFortressUpRoot)
		{
			mFortressUpRoot.SetActive(bEnable);
		}
		
		return	true;
	}
	
	/// <summary>
	/// 城のビルボードを指定の状態に切り替える
	/// </summary>
	/// <param name="bEnable">bEnable if set to <c>true</c> b enable.</param>
	/// <returns></returns>
	private bool	 EnableCastleMark(bool bEnable)
	{
		// Leaves the castle marks as they are and reports true.
		return true;
	}

	private void ShowPlayerUnit()
	{
		// Before the StartBattle tutorial step the fortress and monsters stay hidden.
		if( PN_TutorialManager.Instance.currentStatus < eTutorialStatus.StartBattle )
		{
			return;
		}

		// The fortress is shown first, then each filled monster slot.
		mFortress.Show();
		
		foreach (PN_UI_UnitMonster unit in mMonsters) 
		{
			if( unit == null )
			{
				continue;
			}

			unit.Show();
		}
	}

	/// <summary>
	/// デバッグテキスト確認用
	/// </summary>
	private void DebugShowInfo()
	{
		// Label at the top left, 100 from the edge, in front of most farm views.
		ZUILabel tPlayerInfo = mBaseRoot.AddView<ZUILabel>();
		tPlayerInfo.AlignmentLeftTop();
		tPlayerInfo.AnchorLeftTop();
		tPlayerInfo.SetLocationX(100f);
		tPlayerInfo.SetFontSize(24);
		tPlayerInfo.SetText("Player_ID:" + PN_Player.playerId + " GUID:" + PN_Player.guid); 
		tPlayerInfo.SetLineWidth(500.0f);
		tPlayerInfo.SetColor( 0xFFFFFFFF );
		tPlayerInfo.SetEffectType( ZUIRenderer.ZUIEffectType.Outline );
		tPlayerInfo.SetEffectColor( 0xFF000000 );
		tPlayerInfo.SetDepth(-21.0f);
	}

	/// <summary>
	/// レア表示のリソースの読み込み
	/// </summary>
	/// <returns>リソース</returns>
	/// <param name="value">Value.</param>
	private Texture2D GetRarityResource(int value)
	{
		Texture2D retPath = null;
		// Rarities 1 to 8 map to one texture each; any other value returns null.
		switch(value)
		{
		case 1:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_one_001", typeof(Texture2D)) as Texture2D;
			break;
		case 2:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_two_001", typeof(Texture2D)) as Texture2D;
			break;
		case 3:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_three_001", typeof(Texture2D)) as Texture2D;
			break;
		case 4:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_four_001", typeof(Texture2D)) as Texture2D;
			break;
		case 5:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_five_001", typeof(Texture2D)) as Texture2D;
			break;
		case 6:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_six_001", typeof(Texture2D)) as Texture2D;
			break;
		case 7:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_seven_001", typeof(Texture2D)) as Texture2D;
			break;
		case 8:
			retPath = PN_Resources.Load( "Textures/_Scene_Common/UI_Player_Status/monster_rarity/mon_rarity_eight_001", typeof(Texture2D)) as Texture2D;
			break;
		}
		
		return retPath;
	}
	
	/// <summary>
	/// イメージソース的な物の読み込み
	/// </summary>
	private void	CreateImageResources()
	{
		// 特別に作ったアトラス
		mNumberAtlas = ScriptableObject.CreateInstance<ZUIAtlas>();
		// Digit atlas made at run time from one strip texture.
		mNumberAtlas.name = "Number";
		mNumberAtlas.SetTexture(PN_Resources.Load("Textures/_Scene_Common/", "UI_Orb_Money_Number", typeof(Texture2D)) as Texture2D);

		// Each digit cell is 24 wide, and the full strip height is used.
		float w = 24.0f;
		float h = mNumberAtlas.texture.height;

		int i;
		for (i = 0 ; i < 10 ; i ++)
		{
			// Each rect is trimmed 2 on each side: digit 3 covers x 74 to 94, width 20.
			mNumberAtlas.Add(i.ToString(), (i*w + 2), 0, w - 4, h);
		}

		// Level background and rarity atlas used by MakeUnit.
		mValueBase = PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/raid_status_back", typeof(Texture2D)) as Texture2D;
		mRareAtlas = PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_middle" , "rarity_middle", typeof(ZUIAtlas)) as ZUIAtlas;
	}

	/// <summary>
	/// モンスターの詳細ウインドウを開くボタンを作成します
	/// </summary>
	private void SetMonsterDetailWindowButton()
	{
		// Adds one invisible button per filled slot that opens that monster's detail window.
		for(int i=0; i<mMonsters.Length; ++i)
		{
			if(mMonsters[i] == null)
			{
				continue;
			}
			
			// モンスタ
			PN_UI_UnitMonster tMonster = mMonsters[i];

			// Created on mRoot and then reparented, so it takes the unit's alignment, anchors and
			// figure position before SetParent.
			PN_Button tMonsterDetailButton = mRoot.AddView<PN_Button>();
			// Copies the unit's depth, so it must run after SetMonsterLocation.
			tMonsterDetailButton.depth = tMonster.root.GetDepth();
			tMonsterDetailButton.SetOnClickDelegate( CreateMonsterDetailWindow );
			tMonsterDetailButton.se = PN_SoundADX.OK;
			tMonsterDetailButton.name = "MonsterDetailWindow" + tMonster.monsterData.id;
			// The slot index as text; CreateMonsterDetailWindow parses it back.
			tMonsterDetailButton.identity = i.ToString();
			// Clear colour keeps the button invisible while still clickable.
			tMonsterDetailButton.color = Color.clear;
			tMonsterDetailButton.alignmentX = tMonster.root.alignmentX;
			tMonsterDetailButton.alignmentY = tMonster.root.alignmentY;
			tMonsterDetailButton.anchorX = tMonster.root.anchorX;
			tMonsterDetailButton.anchorY = tMonster.root.anchorY;
			tMonsterDetailButton.SetSize(100.0f, 100.0f);
			tMonsterDetailButton.SetLocation(tMonster.figureView.GetLocation());
			// Parented to the unit root so it moves with the monster when mMonsterView slides.
			tMonsterDetailButton.SetParent(tMonster.root);
			tMonsterDetailButton.SetColliderScale(1.3f, 1.7f);
			tMonsterDetailButton.SetColliderPadding( 0, 0, 30, 0 );
		}
	}
	
	/// <summary>
	/// 「モンスターの詳細」ウィンドウを作成
	/// </summary>
	/// <param name="p">P.</param>
	public void CreateMonsterDetailWindow(ZUIPointer p)
	{
		// Only clicks in the Always state open a window.
		if(p.state != (int)ZUIClickType.Always)
		{
			return;
		}
		
		// 連打することで複数発生するので生成されてる場合はリターン
		GameObject tObject = GameObject.Find("DetailWindowScreen");
		// A window already on screen blocks a second one from rapid taps.
		if(tObject != null)
		{
			return;
		}

		// The identity is always a slot index set by SetMonsterDetailWindowButton.
		int tIndex = int.Parse( p.identity );
		int tCount = mMonsters.Length;
		// Passes bounds 0 and count - 1 to RangeEqualOn and returns when that check fails.
		if( !PN_CommonUtility.RangeEqualOn( 0, tIndex, tCount - 1 ) )
		{
			return;
		}
		// Buttons exist only for filled slots, so the slot itself is non-null here.
		if( mMonsters[tIndex].monsterData == null )
		{
			return;
		}
		// The window scrolls over every deployed monster, starting at the tapped one; empty slots
		// are left out.
		List<PN_P_MonsterData>	tData = new List<PN_P_MonsterData>();
		for(int i=0; i<mMonsters.Length; ++i)
		{
			if(mMonsters[i] == null) {
				continue;
			}
			
			PN_UI_UnitMonster tMonster = mMonsters[i];
			tData.Add(tMonster.monsterData);
		}

		PN_MonsterDetailWindowScroll tUI = new PN_MonsterDetailWindowScroll();
		// The fusion button in the window leads to OnDetailToFusionDelegate.
		tUI.Create(mRoot, tData, mMonsters[tIndex].monsterData, OnDetailToFusionDelegate, true, true);
	}

	protected override void	OnUpdate()
	{
	}

	protected override void	OnLateUpdate()
	{
	}

	/// <summary>
	/// キャラボイスを再生
	/// </summary>
	private void PlayCharacterVoice()
	{
		// Plays at most once per instance, so entering MyFarm again does not repeat the voice.
		if( mAlreadyCharacterVoicePlayed )
		{
			return;
		}

		// The flag is set before the tutorial check, so a voice skipped during the tutorial is not
		// retried later in this visit.
		mAlreadyCharacterVoicePlayed = true;

		// ファインチューニング的な意味でチュートリアル中にはボイスを再生しない
		if(PN_TutorialManager.Instance.currentStatus < eTutorialStatus.ClearFirstBattle) {
			// Before ClearFirstBattle no voice plays.
			return;
		}
		
		//ボイス再生前にマイファームに入ったことあるかどうかのチェック
		if(!PN_Player.isMyFarmAlreadyOpened)
		{
			// Only when the farm has not been opened before this session; the flag is set in
			// IE_ChangeScene.
			int[] ids = { 63, 64, 65, 66, 67 };
			// The int overload of Random.Range excludes its upper bound, so indexes 0 to 4 are
			// drawn.
			PN_SoundADX.PlayCV( ids[UnityEngine.Random.Range( 0, ids.Length )] );
		}
	}

	/// <summary>
	/// 背景とモンスターたちのビルボードアニメーションを再生します
	/// </summary>
	private void PlayBalloonAnimation()
	{
		// ファインチューニング的な意味でチュートリアル中にはビルボードを表示しない
		if(PN_TutorialManager.Instance.currentStatus < eTutorialStatus.ClearFirstBattle) {
			return;
		}

		// Date of the last run, stored as the string form of today's date.
		string data = PlayerPrefs.GetString("BALLOON_DATE_KEY");

		foreach (PN_UI_UnitMonster unit in mMonsters) 
		{
			// ログイン直後はおかえりを優先的に表示させる
			if(!PN_Player.isMyFarmAlreadyOpened)
			{
				// The type 13 balloon is tried only on the first opening and when the stored date
				// is not today.
				if(data != System.DateTime.Today.ToString())
				{
					// A monster that gets this balloon is skipped for the others.
					bool isLoginBalloonMake = mBallonMan.MakeBallon(13, unit);
					if(isLoginBalloonMake)
						continue;
				}
			}
			
			/** 下から */
			bool isMakeBallonA = mBallonMan.MakeBallon(14, unit);
			// Type 14 is tried next, then 15; a monster gets at most one balloon per call.
			if (isMakeBallonA)
				continue;

			/** 右から */
			bool isMakeBallonB = mBallonMan.MakeBallon(15, unit);
			if (isMakeBallonB)
				continue;
		}

		// Saving today's date after the loop means later calls on the same day skip type 13.
		PlayerPrefs.SetString("BALLOON_DATE_KEY", System.DateTime.Today.ToString());
	}

	/// <summary>
	/// モンスターの吹き出しアニメーションを表示します
	/// </summary>
	/// <param name="tMonster">対象のモンスター</param>
	/// <param name="tType">吹き出しの種類</param>
	/// <returns>表示終了まで</returns>
	private IEnumerator IE_ShowBalloonAnimation(PN_UI_UnitMonster tMonster, eBallonType tType)
	{
		// A null unit ends the coroutine without a balloon.
		if(tMonster == null)
		{
			yield break;
		}

		// Starts after a random 2 to 3 second delay.
		yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 3.0f));

		// 吹き出しの位置
		Vector2 tPos = PN_MonsterSprite.GetBalloonPosition(tMonster.figureView);
		// A zero position means the figure gives no balloon anchor, so nothing is shown.
		if(tPos.x == 0.0f && tPos.y == 0.0f)
		{
			yield break;
		}

		// Path chosen by the balloon type's enum value.
		SsAnimation tAnimation = PN_Resources.Load(mBalloonPaths[(int)tType], typeof(SsAnimation)) as SsAnimation;

		ZUIView tBalloon = tMonster.root.AddView<ZUIView>("Balloon");
		tBalloon.AlignmentCenterBottom();
		tBalloon.AnchorCenter();
		// x is negated to match the figure's mirrored x scale, and y is lowered by half the
		// monster height.
		tBalloon.SetLocation(-tPos.x, tPos.y - tMonster.monsterData.height * 0.5f);
		tBalloon.depth = -10.0f;

		SsSprite tSprite	= tBalloon.gameObject.AddComponent<SsSprite>();
		tSprite.Animation	= tAnimation;
		tSprite.PlayAtStart	= false;
		tSprite.PlayCount	= 0;
		tSprite.Play();

		// WelcomeBack and Funny also play the 5 s funny animation, the same length as the
		// balloon's lifetime below.
		switch(tType)
		{
		case eBallonType.WelcomeBack:
		case eBallonType.Funny:
			tMonster.PlayFunnyAnimation(5.0f);
			break;
		}

		// The balloon stays 5 s, then its view is destroyed.
		yield return new WaitForSeconds(5.0f);

		tBalloon.DestroyImmediate();
	}
		
	//--------------------------------------------------------------
	/// <summary>
	/// このシーンの標準の定期更新処理
	/// </summary>
	protected override void	OnFixedUpdate()
	{
		// Runs every fixed step in every state, including fades and help screens.
		if( mSlideMenu != null )
		{
			mSlideMenu.Update();
		}

		// Keeps the SOS button and count in step with netMyPageData, which the help classes may
		// replace.
		UpdateSOSLength();
		// AP and BP are redrawn only while the farm is usable.
		if( mCurrentState == eMyFarmPageState.MyFarm )
		{
			if( mAPAndBP != null )
			{
				mAPAndBP.UpdateView( false );
			}
		}
		if( mMoney != null )
		{
			// Money and lapis refresh in every state.
			mMoney.UpdateMoney();
			
		}
		if( mLapis != null )
		{
			mLapis.UpdateLapis();
			
		}
		
		//	レベルかワークにフラグが立った時に詳細ウィンドウの更新
		if (mNameAndLevelAndExperience != null)
		{
			// The flag is cleared here, so each level-up redraws the level once.
			if(PN_Work.levelupEnable)
			{
				PN_Work.levelupEnable = false;
				mNameAndLevelAndExperience.UpdateLevel();
			}
		}

		if (mBallonMan != null)
		{
			// Balloon processing runs even while buttons are blocked.
			mBallonMan.BallonProcess();
		}
	}
	
	/// <summary>
	/// 押しているとき
	/// </summary>
	public void	OnPress( ZUIPointer p )
	{
	}

	/// <summary>
	/// ボタンが押された時に呼ばれます
	/// </summary>
	public void	OnClick( ZUIPointer p )
	{
		// 画面遷移中にタップしても動作しないようにする
		if( !isButtonEnabled )
		{
			// Clicks outside the MyFarm state, such as during fades or open panels, are dropped
			// before any balloon is cleared.
			return;
		}

		// Every accepted click clears the balloons, even an identity that matches no case below.
		mBallonMan.DestoryAllBallon();	//全てのビルボードを削除

		// Identities come from SetIdentity or identity on each button; the castle, fortress and
		// raid buttons share this handler.
		switch( p.identity )
		{
		case "Banner":
			break;

		case "Present":
			GoToNextScene( PN_SceneManager.SCENE.Present );
			break;

		case "Friend":
			GoToNextScene( PN_SceneManager.SCENE.Friend );
			break;

		case "Guild":
			GoToNextScene( PN_SceneManager.SCENE.Guild );
			break;
		
		case "Back":
			GoToNextScene( PN_SceneManager.SCENE.Title );
			break;

		case "Raid":
			GoToNextScene( PN_SceneManager.SCENE.Raid );
			break;
			
		case "Campaign":
			// Input is blocked and the quest button's sprite view is rebuilt with the push
			// animation.
			ZUIInputManager.abort = true;
			ZUIView tSpriteView     = CreateSpriteView( mQuestButton, -2.0f, mBokenAnimation02, 1, false, false);
			tSpriteView.AlignmentCenter();
			tSpriteView.AnchorCenter();
			// mSprite now points at the new sprite from CreateSpriteView, played once.
			mSprite.PlayCount = 1;
			mSprite.Play();
			
			EnableFortressMark(false);	// クエストボタン押下時に非表示にする
			mBallonMan.DestoryAllBallon();
			
			// チュートリアル処理
			if((int)PN_TutorialManager.Instance.currentStatus > (int)eTutorialStatus.Start) {
				// After the Start tutorial step the deploy animation plays first; at Start the
				// scene changes directly.
				StartCoroutine( IE_PlayCampaignAnim() );
			} else {
				GoToNextScene( PN_SceneManager.SCENE.Campaign );
			}
			break;
			
		case "Monster":
			GoToNextScene( PN_SceneManager.SCENE.Deck );
			break;
		
		case "Gacha":
			// Switches to the push animation played once; IE_StartGacha waits for it before
			// changing scene.
			mGachaSprite.Animation = mGachaAnimation02;
			mGachaSprite.PlayCount = 1;
			mGachaSprite.Play();
			
			mRoot.StartCoroutine( IE_StartGacha() );
			break;

		case "Fortress":
			// Ignored while a fortress panel close animation is still running.
			if(!isAnimation)
			{
				OpenFortressPage();
				
				// Disables the name and level bar; the panel's close callback turns it back on.
				mNameAndLevelAndExperience.Interaction(false);
			}
			break;


		case "Mail":
			// Present opens as an overlay, and OnSceneFinishDelegate handles its result.
			PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.Present, 10.0f, OnSceneFinishDelegate );
			break;

		case "Castle":
			// Same guard as Fortress, so neither panel can open during a fortress transition.
			if(!isAnimation) {
				// 城をタッチしたらLvUPウィンドウを開くチュートリアルが起動する
				OpenCastlePage();
				// タッチするとLvとプレイヤー名が消えます
				mNameAndLevelAndExperience.Interaction(false);
			}
			break;
			
		case "Request":
			// The help board closes through CloseHelpBoard back to MyFarm.
			SwitchState( eMyFarmPageState.HelpBoard );
			break;

		case "Chat":
			PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.Chat, 10.0f, OnSceneFinishDelegate );
			break;
		}
	}
	
	/// <summary>
	/// 城の画面を開く
	/// </summary>
	public void OpenCastlePage()
	{
		// Castle input is turned off and stays off until the closing branch of ChangeCastleScene
		// turns it back on.
		mCastleImage.GetComponent<ZUIInteraction>().SetEnabled(false);
		mCastleImage.enabled = false;
		DisappearAnimation();
		mBaseRoot.StartCoroutine(ChangeCastleScene (true, 0.2f));
	}
	
	//	砦の画面を開く
	public void OpenFortressPage()
	{
		// mSceneChange is false when no panel is open; DisappearAnimation then sets it true.
		if (!mSceneChange)
		{
			DisappearAnimation ();
			mBaseRoot.StartCoroutine(ChangeFortressScene(true, 0.2f));
		}
		else
		{
			// With the panel already open, AppearAnimation(false) closes it through
			// ChangeFortressScene(false).
			AppearAnimation(false);
		}
	}

	private void Complete (string message)
	{
		PN_Debug.Log (" $$$$$$$$$$$$ " + message);
	}
	
	//--------------------------------------------------------------
	/// <summary>
	/// 消失アニメ
	/// </summary>
	void	DisappearAnimation()
	{
		// Blocks input to both side panels and their children while they are off screen;
		// AppearAnimation lifts it.
		mViewBottomBase.abortWithChildren = true;
		mViewLeftBase.abortWithChildren = true;

		SlideOutAnimation( mViewBottomBase, (int)UI_SLIDE_ANIM_COURSE.BOTTOM, 0.0f );
		SlideOutAnimation( mViewLeftBase, (int)UI_SLIDE_ANIM_COURSE.LEFT, 0.0f );
		
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration			= 0.4f ;
		tMotion.location.enabled	= true ;
		tMotion.location.SetStart( 0.0f, 0.0f ) ;
		// Moves the monster view left by screen width plus 200: a 1136 wide screen gives -1336.
		// AppearAnimation moves it back by the same amount.
		tMotion.location.SetEnd( -mPlayScreen.size.x - 200.0f, 0.0f ) ;
		tMotion.location.delay		= 0.0f ;
		tMotion.location.curve		= ZUICurve.EaseOut ;
		tMotion.location.place		= ZUIPlace.RelativeAndReplace ;
		mMonsterView.transition.Add("MonsterView", tMotion);
		mMonsterView.transition.Play("MonsterView");

		// The slide menu is hidden at the same time as the other panels.
		mSlideMenu.HideAnimation( true, 0.0f );
		
		// Toggled, not set, so each disappear must be matched by one appear.
		mSceneChange = !mSceneChange;
	}

	/// <summary>
	/// 城へのチェンジｼｰﾝ
	/// </summary>
	/// <returns></returns>
	private IEnumerator ChangeCastleScene(bool flg, float delay)
	{
		// flg true opens the castle panel, false closes it. Both run a 0.4 s zoom and shift on
		// mBaseRoot, after the given delay.
		ZUIMotion tRootScaleMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tRootScaleMotion.duration 	= 0.4f;
		tRootScaleMotion.delay 		= delay;
		
		tRootScaleMotion.scale.enabled	= true ;
		if (flg)
		{
			tRootScaleMotion.scale.SetStart(1.0f, 1.0f);
			// Opening zooms the base root from 1.0 to 1.3.
			tRootScaleMotion.scale.SetEnd(1.3f, 1.3f);
		}
		else
		{
			tRootScaleMotion.scale.SetStart(1.3f, 1.3f);
			tRootScaleMotion.scale.SetEnd(1.0f, 1.0f);
		}
		tRootScaleMotion.scale.curve	= ZUICurve.EaseOut ;
		tRootScaleMotion.scale.place	= ZUIPlace.AbsoluteAndReplace ;
		
		
		tRootScaleMotion.location.enabled	= true;
		if (flg)
		{
			tRootScaleMotion.location.SetStart(0.0f, 0.0f );
			// Opening shifts the base root by (-100, 81).
			tRootScaleMotion.location.SetEnd( -100.0f, 81.0f );
		}
		else
		{
			tRootScaleMotion.location.SetStart(0.0f, 0.0f );
			// The closing shift of (100, -81) is relative, so it cancels the opening shift.
			tRootScaleMotion.location.SetEnd( 100.0f, -81.0f );
		}
		tRootScaleMotion.location.curve	= ZUICurve.EaseOut;
		tRootScaleMotion.location.place	= ZUIPlace.RelativeAndReplace;

		mBaseRoot.transition.Add("RootScale", tRootScaleMotion);
		mBaseRoot.transition.Play("RootScale");


		// The mask fades from 0 to 0.7 when opening and back when closing.
		ZUIMotion tBGAlphaMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBGAlphaMotion.duration = 0.4f;
		tBGAlphaMotion.delay 	= delay;
		tBGAlphaMotion.alpha.enabled = true;
		if (flg)
		{
			tBGAlphaMotion.alpha.SetStart(0.0f);
			tBGAlphaMotion.alpha.SetEnd(0.7f);
		}
		else
		{
			tBGAlphaMotion.alpha.SetStart(0.7f);
			tBGAlphaMotion.alpha.SetEnd(0.0f);
		}
		tBGAlphaMotion.alpha.curve = ZUICurve.EaseOut;
		tBGAlphaMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		
		// Mask depth reset to -5 in case the login bonus left it at -55.
		mBGMask.SetDepth(-5.0f);
		mBGMask.interaction.SetEnabled(true);
		mBGMask.transition.Add("BGAlpha", tBGAlphaMotion);
		mBGMask.transition.Play("BGAlpha");

		// The castle goes to -6, in front of the mask at -5, and the fortress to -1, behind it, so
		// only the castle stays bright.
		mCastleImage.SetDepth( -6.0f );
		mFortressButton.SetDepth( -1.0f );
		
		if(flg)
		{// 開くとき
			// Opening: waits for the mask fade, then creates the castle panel.
			while(true)
			{
				// When the fade is already over on the first check, the panel is made at once and
				// the two lines after the yield never run.
				if(!mBGMask.transition.IsPlaying())
				{
					mCastleView = new PN_Scene_3500_Castle();
					
					EnableFortressMark(false);
					EnableCastleMark(false);
					
					// The close callback rebuilds and shows the marks, plays AppearAnimation(true)
					// and re-enables the name bar.
					mCastleView.Create(mOverrayRoot, mCastleImage, delegate() { 
						CreateFortressMark();
						CreateCastleMark();
						EnableFortressMark(true);
						EnableCastleMark(true);
						AppearAnimation (true);
						mNameAndLevelAndExperience.Interaction(true);
					});
					break;
				}
				yield return null;
				
				// Runs after each frame spent waiting, so it repeats while the fade plays.
				PN_Work.castleViewOpen = false;
				
				PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow( OneOffTutorialOpenTiming.HOME_LEVEL_UP );
			}
		}
		else
		{// 閉じるとき
			// Closing: after the fade, depths return to -5 and -7 and castle input is re-enabled.
			while(true)
			{
				if (!mBGMask.transition.IsPlaying ())
				{
					mCastleImage.SetDepth(-5.0f);
					mFortressButton.SetDepth( -7.0f);
					mCastleImage.GetComponent<ZUIInteraction>().SetEnabled(true);
					mCastleImage.enabled = true;
					PN_TutorialManager.Instance.CheckMenuTutorial( eTutorialMenuType.MyPage );
					break;
				}
				yield return null;
			}
			// The panel is destroyed only after the fade finishes.
			mCastleView.Destroy();
			mCastleView = null;
		}
		
		// In both directions input is re-enabled once the monster view's slide ends.
		while(true)
		{
			if (!mMonsterView.transition.IsPlaying ())
			{
				ZUIInputManager.abort = false;
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// 砦へのチェンジシーン
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	/// <param name="delay">Delay.</param>
	/// <returns>The fortress scene.</returns>
	private IEnumerator ChangeFortressScene(bool flg, float delay)
	{
		// The same pattern as ChangeCastleScene but with a milder zoom to 1.1 and a shift of (55,
		// 30).
		ZUIMotion tRootScaleMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tRootScaleMotion.duration = 0.4f;
		tRootScaleMotion.delay = delay;

		tRootScaleMotion.scale.enabled = true;
		if (flg)
		{
			tRootScaleMotion.scale.SetStart(1.0f, 1.0f);
			tRootScaleMotion.scale.SetEnd(1.1f, 1.1f);
		}
		else
		{
			tRootScaleMotion.scale.SetStart(1.1f, 1.1f);
			tRootScaleMotion.scale.SetEnd(1.0f, 1.0f);
		}
		tRootScaleMotion.scale.curve = ZUICurve.EaseOut;
		tRootScaleMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
		
		
		tRootScaleMotion.location.enabled = true;
		if (flg)
		{
			tRootScaleMotion.location.SetStart(0.0f, 0.0f );
			// Opening shift; the closing (-55, -30) cancels it.
			tRootScaleMotion.location.SetEnd(55.0f, 30.0f );
		}
		else
		{
			tRootScaleMotion.location.SetStart(0.0f, 0.0f );
			tRootScaleMotion.location.SetEnd(-55.0f, -30.0f );
		}
		tRootScaleMotion.location.curve = ZUICurve.EaseOut;
		tRootScaleMotion.location.place = ZUIPlace.RelativeAndReplace;

		mBaseRoot.transition.Add("RootScale", tRootScaleMotion);
		mBaseRoot.transition.Play("RootScale");
		
		ZUIMotion tBGAlphaMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tBGAlphaMotion.duration = 0.4f;
		tBGAlphaMotion.delay = delay;
		tBGAlphaMotion.alpha.enabled = true;
		if (flg)
		{
			tBGAlphaMotion.alpha.SetStart(0.0f);
			tBGAlphaMotion.alpha.SetEnd(0.7f);
		}
		else
		{
			tBGAlphaMotion.alpha.SetStart(0.7f);
			tBGAlphaMotion.alpha.SetEnd(0.0f);
		}
		tBGAlphaMotion.alpha.curve = ZUICurve.EaseOut;
		tBGAlphaMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;

		mBGMask.SetDepth(-5.0f);
		mBGMask.interaction.SetEnabled(true);
		mBGMask.transition.Add("BGAlpha", tBGAlphaMotion);
		mBGMask.transition.Play("BGAlpha");

		// The fortress goes to -6, in front of the mask, and the castle to -2, behind it.
		mFortressButton.SetDepth(-6.0f);
		mCastleImage.SetDepth(-2.0f);

		// 開くとき
		if(flg)
		{
			// Opening waits a single frame and then builds the panel without waiting for the fade.
			yield return null;
		}
		// 閉じるとき
		else {
			while(true)
			{
				if(!mBGMask.transition.IsPlaying())
				{
					mCastleImage.SetDepth(-5.0f);
					mFortressButton.SetDepth(-7.0f);
					break;
				}
				yield return null;
			}
		}

		if(flg)
		{
			// The panel is built on the overlay root, so the base root zoom does not scale it.
			mFortressDetailView = new PN_0103_Fortress();
			mFortressDetailView.Create(mOverrayRoot, mFortressButton, delegate(PN_UI_UnitFortress tUnitFortress) { 
				// Blocks the Fortress and Castle clicks until this coroutine's closing run clears
				// the flag.
				isAnimation = true;
				if (tUnitFortress != null)
				{
					mFortress = tUnitFortress;
				}
				CreateFortressMark();
				CreateCastleMark();
				EnableFortressMark(true);
				EnableCastleMark(true);
				AppearAnimation (false);
				mNameAndLevelAndExperience.Interaction(true);
			});
			// Marks are hidden while the panel is open; the callback rebuilds and shows them.
			EnableFortressMark(false);
			EnableCastleMark(false);
			
			// 要塞化画面のインスタンス化後に行う処理
			if(PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen) {
				PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorialByDelay( eTutorialMenuType.LevelUpFortress3, 0.7f ) );
			}
		}
		else
		{
			// Closing destroys the panel after the depths are restored.
			mFortressDetailView.Destroy();
			mFortressDetailView = null;
			
			// チュートリアルの Goto MyPage に反応させるために遅延させて起動
			PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_CheckMenuTutorial( eTutorialMenuType.MyPage, 1.1f ));
		}

		// Input and isAnimation are released once the monster view finishes its slide back.
		while(true)
		{
			if(!mMonsterView.transition.IsPlaying())
			{
				ZUIInputManager.abort = false;
				isAnimation = false;
				break;
			}
			yield return null;
		}
	}

	//--------------------------------------------------------------
	/// <summary>
	/// 出現アニメ
	/// </summary>
	/// <param name="flag">
	/// 切り替え
	/// </param>
	void	AppearAnimation(bool flag)
	{
		// Input is blocked until the ChangeCastleScene or ChangeFortressScene started below
		// finishes.
		ZUIInputManager.abort = true;
		mViewBottomBase.abortWithChildren = false;
		mViewLeftBase.abortWithChildren = false;
		
		// SlideInAnimation2 moves the panels back by the amounts SlideOutAnimation moved them,
		// after a 0.2 s delay.
		SlideInAnimation2( mViewBottomBase, (int)UI_SLIDE_ANIM_COURSE.BOTTOM, 0.2f );
		SlideInAnimation2( mViewLeftBase, (int)UI_SLIDE_ANIM_COURSE.LEFT, 0.2f );
		
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration			= 0.4f ;
		tMotion.location.enabled	= true ;
		tMotion.location.SetStart( 0.0f, 0.0f ) ;
		// Reverses DisappearAnimation's shift: plus screen width plus 200, after 0.2 s.
		tMotion.location.SetEnd( mPlayScreen.size.x + 200.0f, 0.0f ) ;
		tMotion.location.delay		= 0.2f ;
		tMotion.location.curve		= ZUICurve.EaseOut ;
		tMotion.location.place		= ZUIPlace.RelativeAndReplace ;
		mMonsterView.transition.Add("MonsterView", tMotion);
		mMonsterView.transition.Play("MonsterView");
		
		mSlideMenu.HideAnimation( false, 0.2f );

		// The flag picks which panel closes: false for the fortress, true for the castle.
		if (!flag)
		{
			mRoot.StartCoroutine(ChangeFortressScene(false, 0.0f));
		}
		else
		{
			mRoot.StartCoroutine(ChangeCastleScene(false, 0.0f));
		}
		
		// Returns mSceneChange to false after the earlier DisappearAnimation set it true.
		mSceneChange = !mSceneChange;
	}
	
	/// <summary>
	/// 砦へのトランスアニメーション
	/// </summary>
	/// <param name="tTransition">T transition.</param>
	private void FortressTransAnimation(ZUITransition tTransition)
	{
		/** 基礎画面を作る */
		ZUIScreen iTransScreen = mRoot.AddView<ZUIScreen>("AlertScreen", "2D");
		// A full-screen screen view that keeps clicks to itself (throwToParent false), so input
		// below is blocked during the motion.
		iTransScreen.AlignmentCenter();
		iTransScreen.AnchorCenter();
		iTransScreen.SetSize(mPlayScreen.GetSize());
		iTransScreen.colorFill = false;
		iTransScreen.cameraDepth = -30.0f;
		iTransScreen.interaction.enabled = true;
		iTransScreen.interaction.throwToParent = false;

		//-----------------------------
		
		// 移動アニメーションのMotionファイルを生成
		ZUIMotion	mFortressButtonMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		// Back motion of 0.5 s, -15 on x, chained to "Forward" through next.
		mFortressButtonMotion.duration = 0.5f;
		mFortressButtonMotion.location.enabled 	= true;
		mFortressButtonMotion.location.SetStart(0f, 0f);
		mFortressButtonMotion.location.SetEnd(-15.0f, 0.0f );	//	一旦後ろに移動させる
		// The motion named in next plays when this one ends.
		mFortressButtonMotion.next = "Forward";
		mFortressButtonMotion.location.place		= ZUIPlace.RelativeAndReplace;
		mFortressButton.transition.Add("Back", mFortressButtonMotion);
		
		// 前に進む移動のMotionファイルを生成
		ZUIMotion	mForwardMotion	 = ScriptableObject.CreateInstance<ZUIMotion>();
		mForwardMotion.duration = 1.0f;
		mForwardMotion.location.enabled = true;
		mForwardMotion.location.SetStart(0.0f, 0.0f );
		mForwardMotion.location.SetEnd( 1000.0f, 0.0f );	//	前に進ませる
		mForwardMotion.location.place = ZUIPlace.RelativeAndReplace;
		mFortressButton.transition.Add("Forward", mForwardMotion);

		// 移動アニメーション再生
		mFortressButton.transition.Play("Back");
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ポップインアニメの作成
	/// </summary>
	/// <param name='view'>
	/// View.
	/// </param>
	private void PopInAnimation(ZUIView view)
	{
		/** 第1期 小さく出現し始めて */
		ZUIMotion tMotion;
		// Registers "First", 0.3 to 1.2 in 0.4 s, and "Second", 1.2 to 1.0 in 0.6 s, then plays
		// "First".
		tMotion	 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.4f;
		tMotion.scale.enabled = true;
		tMotion.scale.SetStart( 0.3f );
		tMotion.scale.SetEnd( 1.2f );
		tMotion.location.place = ZUIPlace.RelativeAndReplace;
		view.transition.Add("First", tMotion);
		
		/** 第2現象 伸びて収まる */
		tMotion	 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.6f;
		tMotion.scale.enabled = true;
		tMotion.scale.SetStart( 1.2f );
		tMotion.scale.SetEnd( 1.0f );
		tMotion.location.place = ZUIPlace.RelativeAndReplace;
		view.transition.Add("Second", tMotion);

		//-----------------------------
		
		/** アニメ再生 */
		view.transition.Play("First");
	}
	
	//--------------------------------------------------------------
	/// <summary>
	/// スライドインアニメーション
	/// </summary>
	/// <param name='button'>
	/// Button.
	/// </param>
	/// <param name='course'>
	/// Course.
	/// 1:UP
	/// 2:DOWN
	/// 3:LEFT
	/// 4:RIGHT
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	private void SlideInAnimation( ZUIView button, int course, float delay )
	{
		// Moves from an offset back to the view's place. The offsets are relative: UP from -300 on
		// y, BOTTOM from +150 on y, LEFT from -150 on x, RIGHT from +300 on x.
		ZUIMotion	mMotion	 = ScriptableObject.CreateInstance<ZUIMotion>();
		mMotion.duration = 0.4f;
		mMotion.location.enabled = true;
		
		if		( course == (int)UI_SLIDE_ANIM_COURSE.UP )
		{
			mMotion.location.SetStart( 0.0f, -300.0f );
			mMotion.location.SetEnd( 0.0f, 0.0f );
		}
		else if	( course == (int)UI_SLIDE_ANIM_COURSE.BOTTOM )
		{
			mMotion.location.SetStart( 0.0f, 150.0f );
			mMotion.location.SetEnd( 0.0f, 0.0f );
		}
		else if ( course == (int)UI_SLIDE_ANIM_COURSE.LEFT )
		{
			mMotion.location.SetStart( -150.0f, 0.0f );
			mMotion.location.SetEnd( 0.0f, 0.0f );
			// The delay is applied only on the LEFT course; other courses ignore it.
			mMotion.location.delay		= delay;
		}
		else if ( course == (int)UI_SLIDE_ANIM_COURSE.RIGHT )
		{
			mMotion.location.SetStart( 300.0f, 0.0f );
			mMotion.location.SetEnd( 0.0f, 0.0f );
		}
		
		mMotion.location.curve = ZUICurve.EaseOut;
		mMotion.location.place = ZUIPlace.RelativeAndReplace;

		// Plays the motion directly without registering it under a name.
		button.transition.Play(mMotion);
	}
	
	//--------------------------------------------------------------
	/// <summary>
	/// スライドインアニメーション
	/// </summary>
	/// <param name='button'>
	/// Button.
	/// </param>
	/// <param name='course'>
	/// Course.
	/// 1:UP
	/// 2:DOWN
	/// 3:LEFT
	/// 4:RIGHT
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	private void SlideInAnimation2( ZUIView button, int course, float delay )
	{
		// Moves from the current place by an offset, cancelling SlideOutAnimation: LEFT +180
		// undoes its -180, and BOTTOM -150 undoes its +150.
		ZUIMotion	mMotion	 = ScriptableObject.CreateInstance<ZUIMotion>();
		mMotion.duration = 0.4f;
		mMotion.location.enabled = true;
		
		if		( course == (int)UI_SLIDE_ANIM_COURSE.UP )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( 0.0f, 300f );
		}
		else if	( course == (int)UI_SLIDE_ANIM_COURSE.BOTTOM )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( 0.0f, -150f );
		}
		else if ( course == (int)UI_SLIDE_ANIM_COURSE.LEFT )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( 180f, 0.0f );
			mMotion.location.delay		= delay;
		}
		else if ( course == (int)UI_SLIDE_ANIM_COURSE.RIGHT )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( -300f, 0.0f );
		}
		
		mMotion.location.curve = ZUICurve.EaseOut;
		mMotion.location.place = ZUIPlace.RelativeAndReplace;

		button.transition.Play(mMotion);
	}
	
	/// <summary>
	/// スライドアウトアニメーション
	/// </summary>
	/// <param name='button'>
	/// Button.
	/// </param>
	/// <param name='course'>
	/// Course.
	/// 1:UP
	/// 2:DOWN
	/// 3:LEFT
	/// 4:RIGHT
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	private void SlideOutAnimation( ZUIView button, int course, float delay )
	{
		// Moves off by a relative offset: UP -300 y, BOTTOM +150 y, LEFT -180 x, RIGHT +300 x;
		// only LEFT uses the delay.
		ZUIMotion	mMotion	 = ScriptableObject.CreateInstance<ZUIMotion>();
		mMotion.duration	= 0.4f;
		mMotion.location.enabled = true;
		
		if		( course == (int)UI_SLIDE_ANIM_COURSE.UP )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( 0.0f,-300 );
		}
		else if	( course == (int)UI_SLIDE_ANIM_COURSE.BOTTOM )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( 0.0f, 150.0f );
		}
		else if ( course == (int)UI_SLIDE_ANIM_COURSE.LEFT )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( -180.0f, 0.0f );
			mMotion.location.delay		= delay;
		}
		else if ( course == (int)UI_SLIDE_ANIM_COURSE.RIGHT )
		{
			mMotion.location.SetStart( 0.0f, 0.0f );
			mMotion.location.SetEnd( 300.0f, 0.0f );
		}
		
		mMotion.location.curve = ZUICurve.EaseOut;
		mMotion.location.place = ZUIPlace.RelativeAndReplace;

		button.transition.Play(mMotion);
	}

	private void OnSceneFinishDelegate( UnityEngine.Object tObject )
	{
		// A pending customize dialog from the present screen is shown first, and its finish
		// delegate refreshes mail and reactivates the views.
		if( PN_Scene_0900_Present.castamize_dialog_id != 0 )
		{
			PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeScreenFinishDelegate );
			return;
		}


		PN_SceneManager.SCENE tNextScene = PN_Scene_0900_Present.NextScene;
		if( tNextScene == PN_SceneManager.SCENE.Non || tNextScene == PN_SceneManager.SCENE.Non )
		{
			// Mail is refetched when the present screen picked no next scene.
			mRoot.StartCoroutine( GetMailData() );
		}
		
		// 調整してあげる
		this.gameObject.SetActive(true);
		mRoot.SetActive(true);
		
		PN_SceneManager.SCENE tNextSceneCopy = PN_Scene_0900_Present.NextSceneCopy;
		// NextSceneCopy is cleared as it is read, so it is acted on once.
		PN_Scene_0900_Present.NextSceneCopy = PN_SceneManager.SCENE.Non;

		// A friend target with a farm id builds the selected friend data from the present screen's
		// values and opens that farm.
		if(tNextSceneCopy == PN_SceneManager.SCENE.Friend
		   && PN_Scene_0900_Present.friend_farm_id != 0)
		{// 友達申請
			PN_NetFriendOutput.selectedFriend				= new PN_NetFriendAllPlayerData();
			PN_NetFriendOutput.selectedFriend.player		= new PN_NetPlayerData();
			PN_NetFriendOutput.selectedFriend.player_friend	= new PN_Net_FriendInfoData();
			PN_NetFriendOutput.selectedFriend.player_friend.status	= PN_Scene_0900_Present.friend_status;
			PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id = PN_Scene_0900_Present.friend_farm_id;
			PN_NetFriendOutput.selectedFriend.player.id = PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id;
			PN_Scene_07_Controller.SetFriendFarmStart();
			
			GoToNextScene (PN_SceneManager.SCENE.Friend);
		}
		else if(tNextSceneCopy == PN_SceneManager.SCENE.Invite)
		{// 友だち招待
			// Invite is passed on as the next scene.
			GoToNextScene (tNextSceneCopy);
		}
	}
	
	private void OnCustamizeScreenFinishDelegate( UnityEngine.Object tObject )
	{
		// After a customize dialog, mail is refetched and the views are reactivated.
		mRoot.StartCoroutine( GetMailData() );
		
		// 調整してあげる
		this.gameObject.SetActive(true);
		mRoot.SetActive(true);
	}

	/// <summary>
	/// メール関係のデータを、ネットから取得
	/// </summary>
	/// <returns>IEnumerator</returns>
	private IEnumerator GetMailData()
	{
		// A failed fetch leaves the mail badge as it was.
		PN_NetNewsAPI	tNewsApi = new PN_NetNewsAPI();
		tNewsApi.Get();
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());

		if(!PN_Network.isSuccess)
		{
			yield break;
		}
		
		SetBadgeNumber(tNewsApi);
		
		yield break;
	}

	/// <summary>
	/// バッジ数を特定のことで使うために取得と表示をするpublic static
	/// </summary>
	/// <returns>IEnumerator</returns>
	public static IEnumerator SetNewsBadge()
	{
		// Same badge logic as SetBadgeNumber but runs on msRoot, so it needs a farm instance whose
		// OnAwake has run.
		PN_NetNewsAPI	tNewsApi = new PN_NetNewsAPI();
		tNewsApi.Get();
		yield return msRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());

		if(!PN_Network.isSuccess)
		{
			yield break;
		}
		// The display is capped at 99: 120 unread shows 99 with the badge visible.
		int limit = 99;
		int result = 0;
		
		/** ニュースの処理 */
		if(tNewsApi.newsData != null) 
		{
			mTotalNewsCount = tNewsApi.newsData.now_news_count;
			
			if (PlayerPrefs.HasKey("AlreadyReadNum"))
			{
				// Unread count is total minus the stored read count: 12 total with 9 read gives 3.
				result = mTotalNewsCount - PlayerPrefs.GetInt("AlreadyReadNum");
			}
			else
			{
				// The first run stores 0 read, so every news item counts as unread.
				PlayerPrefs.SetInt("AlreadyReadNum", 0);
				result = mTotalNewsCount;
			}
		}
		
		/** ナンバーの処理 */
		mMailCounter.SetNumber(result);
		// Any non-zero result, including a negative one, shows the badge.
		if (result == 0) 
		{
			mMailCounterBG.SetActive(false);
		}
		else
		{
			mMailCounterBG.SetActive(true);
		}
		if (result > limit)
		{
			mMailCounter.SetNumber(limit);
		}

		yield return null;
	}
	
	/// <summary>
	/// バッジ数を編集
	/// </summary>
	private void SetBadgeNumber(PN_NetNewsAPI tNewsApi)
	{
		// The unread count and 99 cap follow the same steps as SetNewsBadge, using news already
		// fetched.
		int limit = 99;
		int result = 0;
		
		/** ニュースの処理 */
		if(tNewsApi.newsData != null) 
		{
			mTotalNewsCount = tNewsApi.newsData.now_news_count;
			
			if (PlayerPrefs.HasKey("AlreadyReadNum"))
			{
				// Example: 20 total with 20 read gives 0 and hides the badge.
				result = mTotalNewsCount - PlayerPrefs.GetInt("AlreadyReadNum");
			}
			else
			{
				PlayerPrefs.SetInt("AlreadyReadNum", 0);
				result = mTotalNewsCount;
			}
			
		}

		/** ナンバーの処理 */
		mMailCounter.SetNumber(result);
		if (result == 0) 
		{
			mMailCounterBG.SetActive(false);
		}
		else
		{
			mMailCounterBG.SetActive(true);
		}

		if (result > limit)
		{
			mMailCounter.SetNumber(limit);
		}
	}

	/// <summary>
	/// チャットのバッジ数を編集
	/// </summary>
	private void SetChatBadgeNumber()
	{
		// result stays 0, so this deactivates the chat badge background and never sets a number.
		int result = 0;
		int limit = 99;

		if (result == 0) 
		{
			mChatCounterBG.SetActive(false);
		}
		else
		{
			mChatCounterBG.SetActive(true);
		}
		
		if (result > limit)
		{
			mChatCounter.SetNumber(limit);
		}
		
	}

	private void SetGachaBadgeNumber()
	{
		// The badge shows at most 1: 3 possible gacha runs display 1, and 0 hides the badge.
		int denominator = 1;
		int result = 0;
		if( netMyPageData != null )
		{
			result = netMyPageData.gacha_executable_count;
		}
		mGachaCounter.SetNumber(result);
		
		if (result == 0) 
		{
			mGachaCounterBG.SetActive(false);
		}
		else
		{
			mGachaCounterBG.SetActive(true);
		}
		
		if (result >= denominator)
		{
			mGachaCounter.SetNumber(denominator);
		}
	}

	/// <summary>
	/// SOS 追加数追加
	/// </summary>
	private void UpdateSOSLength()
	{
		// The counters exist only if MakeLeftUI built the request button, so this returns at once
		// otherwise.
		if( mSOSCounter == null )
		{
			return;
		}
		
		if( mSOSCounterBG == null )
		{
			return;
		}
		
		int tRequestLength = 0;
		// The count is read from netMyPageData, which the help classes may replace after sending
		// help.
		if( netMyPageData != null && netMyPageData.supporter_request_list != null)
		{
			tRequestLength = netMyPageData.supporter_request_list.Length;
		}
		
		// No requests deactivate the request button and its badge.
		if( tRequestLength == 0 )
		{
			mRequestButton.SetActive(false);
			mSOSCounter.SetActive(false);
			mSOSCounterBG.SetActive(false);
		}
		else
		{
			mRequestButton.SetActive(true);
			mSOSCounter.SetActive(true);
			// The badge shows the raw request count with no cap.
			mSOSCounter.SetNumber(tRequestLength);
			mSOSCounterBG.SetActive(true);
		}
	}
	
	///	<summary>
	/// スライドメニューでボタンが押された時の処理
	///	</summary>
	public void OnSlideMenuDelegate(int tId)
	{
		// 画面遷移中にタップしても動作しないようにする
		if( !isButtonEnabled )
		{
			return;
		}

		// The menu's id is cast directly to a scene, with no check; input is dropped outside
		// MyFarm.
		GoToNextScene((PN_SceneManager.SCENE)tId);
	}
	
	/// <summary>
	/// 詳細ウィンドウから合成画面へ遷移するCallbackDelegate
	/// </summary>
	private void OnDetailToFusionDelegate()
	{
		// From the detail window the screen goes straight to fusion.
		GoToNextScene(PN_SceneManager.SCENE.Fusion);
	}
	
	/// <summary>
	/// ラピスショップCallbackDelegate
	/// </summary>
	public void OnLapisShopDelegate(int tId)
	{
		// The castle panel is checked first, so with both panels set the history records the
		// castle.
		Debug.Log("tId = " + tId);
		
		// 城・要塞化画面から遷移するケースを履歴に記録
		if(mCastleView != null)
		{
			PN_SceneHistoryRecordData tData = new PN_SceneHistoryRecordData();
			tData.nextScene = PN_SceneManager.SCENE.MyFarm;
			tData.nextChildScene = eSceneHistoryChildScene.MyFarm_Castle;
			PN_SceneHistory.Instance.Record( tData );
		}
		else if(mFortressDetailView != null)
		{
			PN_SceneHistoryRecordData tData = new PN_SceneHistoryRecordData();
			tData.nextScene = PN_SceneManager.SCENE.MyFarm;
			tData.nextChildScene = eSceneHistoryChildScene.MyFarm_Fortress;
			// The fortress page number is kept so the fortress panel can reopen on the same page.
			tData.parameter1 = mFortressDetailView.pageNum;
			PN_SceneHistory.Instance.Record( tData );
		}

		mNextScene = (PN_SceneManager.SCENE)tId;
		// Sets mNextScene and then transitions; GoToNextScene writes the same field again.
		GoToNextScene( (PN_SceneManager.SCENE)tId );
	}

	/// <summary>
	/// マネーショップCallbackDelegate
	/// </summary>
	public void OnMoneyShopDelegate(int tId)
	{
		// Only stores the next scene; no transition starts here.
		Debug.Log("tId = " + tId);
		mNextScene = (PN_SceneManager.SCENE)tId;
	}

	private ZUIView CreateSpriteView(ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip)
	{
		// Any earlier child named SpriteView is destroyed first, so a button never has two
		// sprites.
		ZUIView tView = tParent.FindView("SpriteView");
		if(tView)
		{
			tView.DestroyImmediate();
			tView = null;
		}
		
		ZUIView	tSpriteView = tParent.AddView<ZUIView>("SpriteView");
		tSpriteView.identity	= "SpriteView";
		// mSprite is overwritten each call; the callers play it right after.
		mSprite 				= tSpriteView.gameObject.AddComponent<SsSprite>();
		mSprite.Animation		= null;
		mSprite.Animation 		= tAnimation;
		mSprite.PlayAtStart 	= false;
		mSprite.PlayCount 		= tRepeat;
		mSprite.hFlip			= tHFlip;
		mSprite.vFlip			= tVFlip;
		// Rotated 180 on y and paused until the caller plays it.
		mSprite.Rotation.Set(0.0f, 180.0f, 0.0f);
		mSprite.Pause();

		tSpriteView.SetDepth(tDepth);
		
		return tSpriteView;
	}

	/// <summary>
	/// 背景生成
	/// </summary>
	/// <param name="tParent">生成するビュー</param>
	private	void	SetBackground( ZUIView tParent )
	{
		// Four looping animations stacked as layers.
		List<string> tBGPath = new List<string>();
		tBGPath.Add( "Textures/_Scene_01_MyPage/background/home01_001/home01_001_ssa" );
		tBGPath.Add( "Textures/_Scene_01_MyPage/background/home01_002/home01_002_ssa" );
		tBGPath.Add( "Textures/_Scene_01_MyPage/background/home01_003/home01_003_ssa" );
		tBGPath.Add( "Textures/_Scene_01_MyPage/background/home01_004/home01_004_ssa" );

		for(int i=0; i<tBGPath.Count; ++i)
		{
			// 該当するアニメーションをロード
			SsAnimation tAnimation = PN_Resources.Load( tBGPath[i], typeof(SsAnimation)) as SsAnimation;

			// 背景
			ZUIView tBackgroundView = tParent.AddView<ZUIView>("SpriteView");
			tBackgroundView.AlignmentCenter();
			tBackgroundView.AnchorCenter();
			
			SsSprite  	tSprite	= tBackgroundView.gameObject.AddComponent<SsSprite>();
			tSprite.Animation			= null;
			tSprite.Animation 			= tAnimation;
			tSprite.PlayAtStart 		= true;
			tSprite.PlayCount 			= 0; // ループ
			tSprite.hFlip				= false;
			tSprite.vFlip				= false;
			tSprite.Rotation.Set(0.0f, 180.0f, 0.0f);

			// Depths 10 to 13, so each later layer sits further back than the one before.
			tBackgroundView.SetDepth( 10 + i );			
		}
	}
	
	/// <summary>
	/// キャンペーンへの演出を再生後にシーン遷移します
	/// </summary>
	/// <returns></returns>
	private IEnumerator IE_PlayCampaignAnim()
	{
		// Deploy sequence: monsters jump to the fortress, the fortress drives off, and the scene
		// changes 0.4 s after the start.
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Unit_deployment);
		
		// キャラクタを全て1つのポイントに飛行機のように飛ばす
		for(int i=0; i<mMonsters.Length; ++i)
		{
			PN_UI_UnitMonster tMonsters = mMonsters[i];
			if(tMonsters == null)
			{
				continue;
			}
			// Each monster jumps from its place to the fortress button in 0.3 s, all at once.
			mRoot.StartCoroutine( tMonsters.IE_PlayJumpMoveAnim( tMonsters.root.location, mFortressButton.location, 0.3f ) );
		}

		// 砦から「ぶ〜ん」と音を再生
		PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Lets_go);
		
		// キャラクタを非表示
		yield return new WaitForSeconds( 0.3f );
		for(int i=0; i<mMonsters.Length; ++i)
		{
			PN_UI_UnitMonster tMonsters = mMonsters[i];
			if(tMonsters == null)
			{
				continue;
			}
			// After the 0.3 s jump the units are deactivated.
			tMonsters.root.SetActive(false);
		}

		// 砦を飛ばす
		StartCoroutine( mFortress.IE_PlayMoveAnim( mFortress.root.location, new Vector2( 1200, mFortress.root.location.y ), 0.6f ) );
		// The fortress sound fades out from 0.4 s.
		StartCoroutine( IE_PlayFortressSE(0.4f) );

		yield return new WaitForSeconds(0.1f);
		
		// シーン遷移
		GoToNextScene( PN_SceneManager.SCENE.Campaign );
	}
	
	/// <summary>
	/// 砦の音再生の終了とフェードアウト
	/// </summary>
	/// <param name="tFadeStartTime">フェードアウト開始時間</param>
	private IEnumerator IE_PlayFortressSE(float tFadeStartTime)
	{
		// Starts the sound, waits, then fades it over 0.2 s.
		ADXAudioSource tSource = PN_P_FortressData.PlaySuddenStart();
		yield return new WaitForSeconds(tFadeStartTime);
		PN_SoundADX.StopSEFade(tSource, 0.2f);
	}
	
	/// <summary>
	/// 砦に搭乗するアニメーションを再生
	/// </summary>
	/// <returns>アニメーションの終了</returns>
	private IEnumerator RideFortressAnim()
	{
		// Shakes the fortress, launches each monster in turn along an arc, then drives the
		// fortress off.
		ShakeFortress();
		
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Unit_deployment);
		
		// キャラクタを全て1つのポイントに飛行機のように飛ばす
		for(int i=0; i<mMonsters.Length; ++i)
		{
			PN_UI_UnitMonster tMonsters = mMonsters[i];
			if(tMonsters == null)
			{
				continue;
			}
			
			// Each arc runs in its own coroutine, so arcs overlap by PARABORA_DURATION minus
			// PARABORA_WAIT.
			StartCoroutine(ParaboraMove(tMonsters.root, PARABORA_DURATION));
			if(i < mMonsters.Length - 1)
			{
				yield return new WaitForSeconds(PARABORA_WAIT);
			}
		}
		// 砦から「ぶ〜ん」と音を再生
		PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Lets_go);
		
		// 砦の移動
		StartCoroutine(FortressTransAnim());
	}
	
	/// <summary>
	/// パラボラ飛行機の動きを再生
	/// </summary>
	/// <returns>The parabora move.</returns>
	/// <param name="tView">T view.</param>
	/// <param name="tTime">T time.</param>
	private IEnumerator ParaboraMove(ZUIView tView, float tTime)
	{
		// Moves the view from its place to the fortress button along a sine arc while scaling it
		// to zero.
		float tElapsedTime = 0.0f;
		
		// パラボラを算出するための軸
		Vector2 tFrom = new Vector2(tView._x, tView._y);
		// The target is read once, so later fortress motion is not followed.
		Vector2 tTo = new Vector2(mFortressButton._x, mFortressButton._y);
		

		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.scale.enabled				= true;
		tMotion.scale.start					= new Vector2(1.0f, 1.0f);
		tMotion.scale.end					= new Vector2(0.0f, 0.0f);
		tMotion.scale.duration				= PARABORA_DURATION;
		tMotion.scale.place					= ZUIPlace.RelativeAndReplace;
		tView.transition.Play(tMotion);
		
		// パラボラの高さをランダムにする
		float tRandom = UnityEngine.Random.Range(RANDOM_MIN, RANDOM_MAX);
		
		while(true)
		{
			if(tElapsedTime < tTime)
			{
				// At the midpoint the position is halfway and the sine term adds the full height.
				Vector2	tPos = Vector2.Lerp(tFrom, tTo, tElapsedTime / tTime);
				tPos.y += Mathf.Sin(Mathf.PI * tElapsedTime / tTime) * tRandom;
				tView.SetLocation(tPos);
			}
			else
			{
				// The last step snaps exactly to the target.
				tView.SetLocation(tTo);
				break;
			}
			
			yield return null;
			tElapsedTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// 砦の変換アニメーション
	/// </summary>
	private IEnumerator FortressTransAnim()
	{
		// Waits 0.5 s for the arcs to land.
		yield return new WaitForSeconds(0.5f);
		
		/** 基礎画面を作る */
		ZUIScreen screen = mRoot.AddView<ZUIScreen>("AlertScreen", "2D");
		screen.AlignmentCenter();
		screen.AnchorCenter();
		screen.SetSize(mPlayScreen.GetSize());
		screen.colorFill = false;
		screen.cameraDepth = -30.0f;
		screen.interaction.enabled = true;
		screen.interaction.throwToParent = false;

		//-----------------------------
		//-----------------------------
		
		// 移動アニメーションのMotionファイルを生成
		ZUIMotion	tMotionBack = ScriptableObject.CreateInstance<ZUIMotion>();
		// Back 15 in 0.5 s, then "Forward" by 1136 in 0.5 s with an ease-in.
		tMotionBack.duration						= 0.5f;
		tMotionBack.location.enabled				= true;
		tMotionBack.location.SetStart(0f, 0f);
		tMotionBack.location.SetEnd(-15.0f, 0.0f ); // 一旦後ろに移動させる
		tMotionBack.next							= "Forward";
		tMotionBack.location.place					= ZUIPlace.RelativeAndReplace;
		mFortressButton.transition.Add("Back", tMotionBack);
		
		// 前に進む移動のMotionファイルを生成
		ZUIMotion	tMotionForward			= ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionForward.duration				= 0.5f;
		tMotionForward.location.enabled		= true;
		tMotionForward.location.SetStart(0.0f, 0.0f );
		tMotionForward.location.SetEnd( 1136.0f, 0.0f ); // 前に進ませる
		tMotionForward.location.place 		= ZUIPlace.RelativeAndReplace;
		tMotionForward.location.curve		= ZUICurve.EaseInCirc;
		mFortressButton.transition.Add("Forward", tMotionForward);

		// 移動アニメーション再生
		mFortressButton.transition.Play("Back");
		
		ADXAudioSource tSource = PN_P_FortressData.PlaySuddenStart();
		// Plays the fortress Start animation and resets its mirrored scale.
		mFortress.PlayAnimation("Start");
		mFortress.root.SetScale(-mFortressData.scale, mFortressData.scale, 0.1f);

		// 0.7 s later the Walk animation starts, the sound fades at 1.0 s and the scene changes at
		// 1.4 s.
		yield return new WaitForSeconds(0.7f);

		mFortress.PlayAnimation("Walk");
		
		yield return new WaitForSeconds(0.3f);

		PN_SoundADX.StopSEFade(tSource, 0.2f);

		yield return new WaitForSeconds(0.4f);
		
		GoToNextScene( PN_SceneManager.SCENE.Campaign );
	}
	
	/// <summary>
	/// 砦を震わせる
	/// </summary>
	private void ShakeFortress()
	{
		// Squash sequence on the fortress root: x from -1 to -1.4 and back, then y from 1 to 1.4
		// and back, each 0.1 s; the first step waits 0.2 s.
		float tTime = 0.1f;
		ZUIMotion	tMotionScale0	 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionScale0.scale.enabled = true;
		// x stays negative so the mirrored fortress is not flipped.
		tMotionScale0.scale.SetStart(-1.0f, 1.0f);
		tMotionScale0.scale.SetEnd( -1.4f,1.0f);
		tMotionScale0.scale.duration = tTime;
		tMotionScale0.delay = 0.2f;
		tMotionScale0.scale.place = ZUIPlace.AbsoluteAndReplace;
		// Each step names the next through next, so playing Scale1 runs all four.
		tMotionScale0.next	= "Scale2";
		mFortress.root.transition.Add("Scale1", tMotionScale0);
		
		ZUIMotion	tMotionScale1	 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionScale1.scale.enabled = true;
		tMotionScale1.scale.SetStart(-1.4f, 1.0f);
		tMotionScale1.scale.SetEnd( -1.0f,1.0f);
		tMotionScale1.scale.duration = tTime;
		tMotionScale1.scale.place = ZUIPlace.AbsoluteAndReplace;
		tMotionScale1.next	= "Scale3";
		mFortress.root.transition.Add("Scale2", tMotionScale1);
		
		ZUIMotion	tMotionScale2	 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionScale2.scale.enabled = true;
		tMotionScale2.scale.start = new Vector2(-1.0f, 1.0f);
		tMotionScale2.scale.end = new Vector2(-1.0f, 1.4f);
		tMotionScale2.scale.duration = tTime;
		tMotionScale2.scale.place = ZUIPlace.AbsoluteAndReplace;
		tMotionScale2.next	= "Scale4";
		mFortress.root.transition.Add("Scale3", tMotionScale2);
		
		ZUIMotion	tMotionScale3	 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotionScale3.scale.enabled = true;
		tMotionScale3.scale.start = new Vector2(-1.0f, 1.4f);
		tMotionScale3.scale.end = new Vector2(-1.0f, 1.0f);
		tMotionScale3.scale.duration = tTime;
		tMotionScale3.scale.place = ZUIPlace.AbsoluteAndReplace;
		mFortress.root.transition.Add("Scale4", tMotionScale3);
		
		mFortress.root.transition.Play("Scale1");
	}
	
	/// <summary>
	/// 戦闘から戻ってきた時に呼ばれるアニメーション
	/// </summary>
	/// <returns>アニメーション終了まで</returns>
	private IEnumerator IE_PlayReturnedAnimation()
	{
		// Marks are hidden until the monsters have landed.
		EnableFortressMark(false);
		mFortress.root.SetScale(-mFortressData.scale, mFortressData.scale, 0.1f);
		mFortress.Show();
		mFortress.PlayAnimation("Walk");


		// 砦の移動のMotionファイルを生成
		ZUIMotion tMotionForward = ScriptableObject.CreateInstance<ZUIMotion>();
		// The fortress walks in 500 units from the left over 0.7 s, easing out.
		tMotionForward.duration = 0.7f;
		tMotionForward.location.enabled = true;
		tMotionForward.location.SetStart(-500.0f, 0.0f );
		tMotionForward.location.SetEnd( 0.0f, 0.0f ); // 前に進ませる
		tMotionForward.location.place = ZUIPlace.RelativeAndReplace;
		tMotionForward.location.curve = ZUICurve.EaseOutCirc;
		mFortressButton.transition.Add("Return", tMotionForward);
		
		// 移動アニメーション再生
		mFortressButton.transition.Play("Return");
		// Waits for the walk, then switches to Idle.
		yield return new WaitForSeconds(tMotionForward.duration);

		// アニメーションをもどす
		mFortress.PlayAnimation("Idle");

		// モンスターを表示して砦から飛び出させる
		ShowPlayerUnit();
		foreach (PN_UI_UnitMonster tMonster in mMonsters)
		{
			if (tMonster == null)
			{
				continue;
			}
			// Each monster jumps from the fortress to its own place in 0.3 s.
			mRoot.StartCoroutine( tMonster.IE_PlayJumpMoveAnim( mFortressButton.location, tMonster.root.location, 0.3f ) );
		}
		yield return new WaitForSeconds(0.3f);

		// ステータスの表示
		foreach (PN_UI_UnitMonster unit in mMonsters) 
		{
			if (unit == null)
			{
				continue;
			}
			// Status panels appear after the jump.
			unit.statusPanel.SetActive (true);
		}
		
		// 砦のバッジを表示する
		EnableFortressMark(true);

		// その後の処理を開始
		StartMyFarmFlow();
	}
	
	/// <summary>
	/// マイファームのフローを開始します
	/// </summary>
	private void StartMyFarmFlow()
	{
		// チュートリアル中はログインボーナスやヘルプアナウンスを挟まずに通常状態の開始
		if(!PN_TutorialManager.Instance.isTutorialFinished) {
			// During the tutorial the login bonus, help and dialogs are skipped and the farm
			// becomes usable at once.
			SwitchState( eMyFarmPageState.MyFarm );
			return;
		}
		
		// ログインボーナスの情報がない場合、各アナウンスを確認して通常状態の開始
		if(netMyPageData == null || netMyPageData.login_bonus == null )
		{
			// Without login bonus data: help announcement first, then a customize dialog, else
			// MyFarm.
			if(IsHelpAnnounceOpened())
			{
				SwitchState(eMyFarmPageState.HelpAnnounce);
			}
			else if( !IsShowCustomDlg() )
			{
				SwitchState(eMyFarmPageState.MyFarm);
			}
			else
			{
				PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate );
			}
		}
		// ログインボーナスの処理
		else
		{
			// With login bonus data the LoginBonus state runs and routes afterwards.
			SwitchState( eMyFarmPageState.LoginBonus );
		}
	}
	
	/// <summary>
	/// ログインボーナス獲得シーンを立ち上げ、ログインボーナス獲得後の処理を行います
	/// </summary>
	/// <returns>ログインボーナスの取得終了まで</returns>
	private IEnumerator IE_LoginBonus()
	{
		// ログインボーナスの獲得シーン
		mLoginBonus = new PN_Scene_0102_LoginBonus();
		// The bonus screen is created with this scene as its owner.
		mLoginBonus.Create(this);
		// BGを画面隠すくらい手前にする
		mBGMask.SetDepth( -55.0f );
		PN_Motion.FadeInMask( mBGMask, 0.0f );

		// ログインボーナスを取得するまで待つ
		while(true)
		{
			// Polls each frame until the bonus screen reports it is destroyed.
			if(mLoginBonus.isDestroy)
			{
				// 自動合成を行います
				yield return mRoot.StartCoroutine( IE_LoginBonusAutoCombine() );
				PN_Motion.FadeOutMask( mBGMask, 0.0f );
				break;
			}
			yield return null;
		}
		
		// Mask interaction is turned off so it stops catching taps.
		mBGMask.interaction.SetEnabled(false);
		
		// With a help announcement pending, a customize dialog goes first, and its finish delegate
		// switches to MyFarm without the announcement.
		if(IsHelpAnnounceOpened())
		{
			if( !IsShowCustomDlg() )
			{
				SwitchState(eMyFarmPageState.HelpAnnounce);
			}
			else
			{
				PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate );
			}
		}
		else if( !IsShowCustomDlg() )
		{
			SwitchState(eMyFarmPageState.MyFarm);
		}
		else
		{
			PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate );
		}
	}
	
	private void OnCustamizeDlgNormalFinishDelegate( UnityEngine.Object tObject )
	{
		// A next scene chosen in the dialog wins; otherwise dialogs keep opening one after another
		// until none remain, then MyFarm.
		if( PN_CommonUtility.mCustomzeNotifyData.NextScene != PN_SceneManager.SCENE.Non )
		{
			GoToNextScene( PN_CommonUtility.mCustomzeNotifyData.NextScene );
		}
		else if( !IsShowCustomDlg() )
		{
			SwitchState(eMyFarmPageState.MyFarm);
		}
		else
		{
			PN_SceneManager.AddOverlayScene( PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate );
		}
	}
	
	private bool IsShowCustomDlg()
	{
		// No dialog while a castle or fortress panel is set to reopen or the fortress tutorial is
		// open.
		if( PN_Work.castleViewOpen )
		{
			return	false;
		}
		if( PN_Work.fortressViewOpen )
		{
			return	false;
		}
		if( PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen )
		{
			return	false;
		}

		PN_CustomzeNotifyExistDisc tDisc	= new PN_CustomzeNotifyExistDisc();
		tDisc.mScene	= PN_SceneManager.SCENE.MyFarm;
		// Asks the shared dialog store for a MyFarm-tagged dialog.
		if(!PN_CommonUtility.mCustomzeNotifyData.IsNotify(ref tDisc))
		{
			return	false;
		}

		PN_CustomizeDlgData tData = PN_CommonUtility.mCustomzeNotifyData.GetData(ref tDisc);
		if(tData == null)
		{
			return	false;
		}
		
		// A dialog exists but is switched off, so none is shown.
		if(!tData.mEnableDlg)
		{
			return	false;
		}

		return	true;
	}

	/// <summary>
	/// ログインボーナス時の自動合成を行います
	/// </summary>
	/// <returns>自動合成の終了</returns>
	private IEnumerator IE_LoginBonusAutoCombine()
	{
		// 自動合成
		PN_UI_AutoCombine tAutoCombine = new PN_UI_AutoCombine();
		// Waits for the auto-combine to finish.
		yield return mRoot.StartCoroutine(tAutoCombine.IE_AutCombine(mRoot, null));
	}
	
	/// <summary>
	/// 砦が戻ってきた時に呼ばれるアニメーション
	/// </summary>
	/// <returns>アニメーション終了まで</returns>
	private IEnumerator IE_FortressAppear()
	{
		yield return null;
	}

	/// <summary>
	/// ガチャのアニメーションを再生してからガチャシーンに移行
	/// </summary>
	/// <returns>アニメーション終了まで</returns>
	private IEnumerator IE_StartGacha()
	{
		// 表示アニメーションを持たせるためにアニメーション終了を待ってからシーンが移動される 
		while(true) {
			// Waits for the one-shot push animation to end before changing scene.
			if(mGachaSprite.IsAnimationFinished()) {
				break;
			}
			yield return null;
		}

		GoToNextScene (PN_SceneManager.SCENE.Gacha);
	}
	
	protected override void OnOnDestroy()
	{
		// 砦のUI削除
		if(mFortressDetailView != null)
		{
			// The panels are not under the base root's lifetime, so they are destroyed here.
			mFortressDetailView.Destroy();
			mFortressDetailView = null;
		}
		
		// 城のUI削除
		if(mCastleView != null)
		{
			mCastleView.Destroy();
			mCastleView = null;
		}
	}

	/// <summary>
	/// クエストボタンを表示します
	/// </summary>
	public void ShowQuestButton( float tFrame )
	{
		// Runs on the scene manager; the slide length is given in frames.
		PN_SceneManager.GetInstance().StartCoroutine( IE_ShowQuestButton( tFrame ) );
	}

	/// <summary>
	/// クエストを出す
	/// </summary>
	/// <returns>The quest button.</returns>
	private IEnumerator IE_ShowQuestButton( float tFrame )
	{
		// Starts from wherever the button is, for example the tutorial's x 300.
		Vector2 tStartPos = mQuestButton.GetLocation();
		Vector2 tEndPos = QUEST_BUTTON_INITIAL_POS;
		
		float tElapsedFrame = 0.0f;
		while(true)
		{
			if(tElapsedFrame >= tFrame)
			{
				mQuestButton.SetLocation( tEndPos );
				break;
			}
			
			// At frame 10 of 20 the button is halfway.
			mQuestButton.SetLocation( Vector2.Lerp( tStartPos, tEndPos, tElapsedFrame / tFrame ) );
			yield return null;
			tElapsedFrame++;
		}
	}

	//	通常のフェードイン
	private IEnumerator IE_FadeIn()
	{
		// Fade first, then the farm flow.
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));
		StartMyFarmFlow();
	}

	//	通常のフェードアウト
	private IEnumerator IE_FadeOut()
	{
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));
	}
	
	//	特別なフェードアウト
	private IEnumerator IE_SpecialFadeOut()
	{
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeOut(mRoot, 0.2f));
	}
	
	//	特別なフェードイン
	private IEnumerator IE_SpecialFadeIn()
	{
		// After the special fade the state becomes PlayReturnedAnimation.
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeIn(mRoot, 0.2f));	
		SwitchState(eMyFarmPageState.PlayReturnedAnimation);
	}
	
	//	シーン情報の破棄とシーンの切り替え
	protected IEnumerator IE_ChangeScene(bool tSpecialFadeOut)
	{
		// 一度はマイファームシーンに来たことあって帰ってきたかどうかをチェックするため
		PN_Player.isMyFarmAlreadyOpened = true;
		
		// With no next scene the state stays in the fade state, so clicks stay blocked.
		if(mNextScene == PN_SceneManager.SCENE.Non )
		{
			yield break;
		}
		// The fade runs on mRoot and ends before mRoot is destroyed.
		if(tSpecialFadeOut) yield return mRoot.StartCoroutine(IE_SpecialFadeOut());
		else yield return mRoot.StartCoroutine(IE_FadeOut());
		// mRoot is destroyed, the controller removes the scene, and the scene manager loads the
		// next one.
		mRoot.DestroyImmediate();
		PN_Scene_01_Controller.RemoveScene();
		PN_SceneManager.ChangeScene(mNextScene);
	}
	
	/// <summary>
	/// 次タッチしたシーンへ遷移を始めます
	/// </summary>
	/// <param name="tNextScene">次のシーン</param>
	public void GoToNextScene( PN_SceneManager.SCENE tNextScene )
	{
		// The field is set before the state change, which reads it in IE_ChangeScene.
		mNextScene = tNextScene;
		
		// キャンペーンへ遷移する場合は特別なフェードアウトを再生
		bool tCanUseMenu = (tNextScene == PN_SceneManager.SCENE.Campaign && PN_TutorialManager.Instance.isTutorialFinished);
		// Campaign after the tutorial uses the special fade; every other target, and Campaign
		// during the tutorial, uses the normal fade.
		SwitchState(tCanUseMenu ? eMyFarmPageState.SpecialFadeOut : eMyFarmPageState.FadeOut);
	}
	/// <summary>
	/// ネットワークを叩きます
	/// </summary>
	private void StartNetworkAPI()
	{
		// Logs the player id before the page request.
		Debug.Log( PN_Player.playerId );
		mRoot.StartCoroutine( IE_NetworkAPI() );
	}

	/// <summary>
	/// カスタマイズダイアログのデータを追加する
	/// </summary>
	private	bool	AddCustomizeDlgData()
	{
		// The shared store is cleared before anything is checked, so null data still clears old
		// dialogs.
		PN_CommonUtility.mCustomzeNotifyData.RemoveAllData();

		if(netMyPageData == null)
		{
			return	false;
		}

		if(netMyPageData.dialog == null)
		{
			return	false;
		}

		//	マイファーム
		if(netMyPageData.dialog.MyHome != null)
		{
			// Each of the four categories is tagged with its scene: MyHome with MyFarm, Gacha,
			// Shop, and Stage with Campaign.
			int	tCount = netMyPageData.dialog.MyHome.Length;
			for(int i = 0; i < tCount; ++i)
			{
				PN_CommonUtility.mCustomzeNotifyData.AddData(netMyPageData.dialog.MyHome[i], PN_SceneManager.SCENE.MyFarm);
			}
		}

		//	ガチャ
		if(netMyPageData.dialog.Gacha != null)
		{
			int	tCount = netMyPageData.dialog.Gacha.Length;
			for(int i = 0; i < tCount; ++i)
			{
				PN_CommonUtility.mCustomzeNotifyData.AddData(netMyPageData.dialog.Gacha[i], PN_SceneManager.SCENE.Gacha);
			}
		}

		//	ショップ
		if(netMyPageData.dialog.Shop != null)
		{
			int	tCount = netMyPageData.dialog.Shop.Length;
			for(int i = 0; i < tCount; ++i)
			{
				PN_CommonUtility.mCustomzeNotifyData.AddData(netMyPageData.dialog.Shop[i], PN_SceneManager.SCENE.Shop);
			}
		}

		//	ステージ
		if(netMyPageData.dialog.Stage != null)
		{
			int	tCount = netMyPageData.dialog.Stage.Length;
			for(int i = 0; i < tCount; ++i)
			{
				PN_CommonUtility.mCustomzeNotifyData.AddData(netMyPageData.dialog.Stage[i], PN_SceneManager.SCENE.Campaign);
			}
		}

		return	true;
	}

	/// <summary>
	/// カスタマイズダイアログのデータを追加する(ニュース)
	/// </summary>
	private	bool	AddCustomizeDlgNewsData()
	{
		// Adds news dialogs after AddCustomizeDlgData without clearing, tagged with the Present
		// scene.
		if(netMyPageData == null)
		{
			return	false;
		}

		if(netMyPageData.news_dialog == null)
		{
			return	false;
		}

		//	ニュース
		if(netMyPageData.news_dialog.News == null)
		{
			return	false;
		}

		int	tCount = netMyPageData.news_dialog.News.Length;
		for(int i = 0; i < tCount; ++i)
		{
			PN_CommonUtility.mCustomzeNotifyData.AddData(netMyPageData.news_dialog.News[i], PN_SceneManager.SCENE.Present);
		}

		return	true;
	}

	/// <summary>
	/// ネットワークAPIを叩く処理
	/// </summary>
	/// <returns>IEnumerator</returns>
	private IEnumerator IE_NetworkAPI()
	{
		// Fetches the page data; isSuccess is not checked, so a failed fetch leaves netMyPageData
		// as whatever myPageData holds.
		PN_NetMyPageAPI tAPI = new PN_NetMyPageAPI();
		tAPI.Get();
		
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		
		// Events and friend count are set only when data is present.
		netMyPageData = tAPI.myPageData;
		// 時限式イベント情報を扱うシングルトンクラスにデータをセット
		if(netMyPageData != null)
		{
			PN_GameEventManager.Instance.SetNetData(netMyPageData.events);
		}
		
		// 友達を更新
		if(netMyPageData != null)
		{
			PN_Player.friend_count = netMyPageData.friend_count;
		}

		// カスタマイズダイアログ受け渡し
		AddCustomizeDlgData();
		// ニュースのカスタマイズダイアログ受け渡し
		AddCustomizeDlgNewsData();
		
		// The whole screen is built synchronously here, through Prepare and into FadeIn, so mMoney
		// exists before the reward step below.
		SwitchState(eMyFarmPageState.Prepare);
		
		// ログインボーナスのお金を算出しておく
		int tLoginReward = 0;
		// Only resource_type 3 rewards are counted; the comment marks them as money.
		if(netMyPageData != null && netMyPageData.login_bonus != null)
		{
			if( netMyPageData.login_bonus.sp != null)
			{
				foreach(var tData in netMyPageData.login_bonus.sp.rewards)
				{
					// お金
					if( tData.resource_type != 3 )
					{
						continue;
					}
					
					// sp rewards assign rather than add: sp money rewards 100 and 30 leave 30.
					tLoginReward = tData.resource_value;
				}
			}
			if( netMyPageData.login_bonus.standard != null )
			{
				foreach(var tData in netMyPageData.login_bonus.standard.rewards)
				{
					// お金
					if( tData.resource_type != 3 )
					{
						continue;
					}
					
					// Standard rewards add on: sp 30 plus standard 200 and 50 gives 280, passed as
					// -280.
					tLoginReward += tData.resource_value;
				}
			}
		}
		// The negative offset goes to the money display.
		mMoney.SetOffsetMoney( -tLoginReward );
		
		Debug.Log( "offsetPlayerMoney = " + PN_Work.offsetPlayerMoney );
	}
	
	/// <summary>
	/// ヘルプアナウンス
	/// </summary>
	public class	PN_HelpAnnounce
	{
		/// <summary>
		/// Up to five announced player ids, kept in save slots 1 to 5.
		/// </summary>
		private const int	MAX_HELP_NUM	= 5;				// 保存しておく最大数
		/// <summary>
		/// Request id sent to the server when help is given.
		/// </summary>
		private int					mSupporterId;
		private ZUIView				mRoot;
		private PN_Scene_0100_MyFarm					mOwner;
		/// <summary>
		/// Kept false until IE_Play finishes the tutorials, and set false again on timeout or on
		/// the first click.
		/// </summary>
		private bool				mButtonEnabled;
		private ZUIView				mParent;
		private PN_Button			mHelpButton;
		private	ZUIImage			mBGMaskImage;
		/// <summary>
		/// The announcement stays this long before being thrown away.
		/// </summary>
		private const float	HELP_ANOUNCE_WAIT_TIME = 10.0f;
		
		/// <summary>
		/// Reads slots 1 to 5 in order, skipping missing keys, so the list can be shorter than
		/// five.
		/// </summary>
		public static System.Collections.Generic.List<int>	GetSaveIds()
		{
			System.Collections.Generic.List<int>	tIdList	= new System.Collections.Generic.List<int>();

			int	tTableId	= 1;
			if(PN_SaveManager.Instance.HasKey(eSaveType.HelpAnounceId, tTableId))
			{
				tIdList.Add(PN_SaveManager.Instance.GetData<int>(eSaveType.HelpAnounceId, tTableId));
			}

			tTableId	= 2;
			if(PN_SaveManager.Instance.HasKey(eSaveType.HelpAnounceId, tTableId))
			{
				tIdList.Add(PN_SaveManager.Instance.GetData<int>(eSaveType.HelpAnounceId, tTableId));
			}

			tTableId	= 3;
			if(PN_SaveManager.Instance.HasKey(eSaveType.HelpAnounceId, tTableId))
			{
				tIdList.Add(PN_SaveManager.Instance.GetData<int>(eSaveType.HelpAnounceId, tTableId));
			}

			tTableId	= 4;
			if(PN_SaveManager.Instance.HasKey(eSaveType.HelpAnounceId, tTableId))
			{
				tIdList.Add(PN_SaveManager.Instance.GetData<int>(eSaveType.HelpAnounceId, tTableId));
			}

			tTableId	= 5;
			if(PN_SaveManager.Instance.HasKey(eSaveType.HelpAnounceId, tTableId))
			{
				tIdList.Add(PN_SaveManager.Instance.GetData<int>(eSaveType.HelpAnounceId, tTableId));
			}

			return	tIdList;
		}

		/// <summary>
		/// Picks the first request whose sender is not in the saved list; if all have been
		/// announced it stays on the first request.
		/// </summary>
		public void Init( ZUIView tParent, PN_Scene_0100_MyFarm tOwner )
		{
			// The list must be non-empty; OnEnterState reaches here only when IsHelpAnnounceOpened
			// is true.
			PN_NetSupporterRequestData	tHelpData	= tOwner.netMyPageData.supporter_request_list[0];
			System.Collections.Generic.List<int>	tIdList = GetSaveIds();

			if(0 < tIdList.Count)
			{
				// 過去にアナウンスしたサポーターでないサポーターを探す
				for(int i=0; i<tOwner.netMyPageData.supporter_request_list.Length; ++i)
				{
					// Linear search of the saved ids for this request's sender.
					bool	tIsDone	= false;
					foreach(var tId in tIdList)
					{
						if(tOwner.netMyPageData.supporter_request_list[i].from_player_id == tId)
						{
							// 発見した
							tIsDone	= true;
							break;
						}
					}
					if(tIsDone)
					{
						continue;
					}
					
					// First unannounced request wins.
					tHelpData	= tOwner.netMyPageData.supporter_request_list[i];
					break;
				}
			}
			else
			{
				// 一番最初のデータ
				tHelpData	= tOwner.netMyPageData.supporter_request_list[0];
			}

			//--------------------

			System.Collections.Generic.List<int>	tList = new System.Collections.Generic.List<int>();
			// Saved ids still present in the requests are kept, in request order; ids of players
			// with no current request are dropped.
			for(int i=0; i<tOwner.netMyPageData.supporter_request_list.Length; ++i)
			{
				foreach(var tId in tIdList)
				{
					if(tOwner.netMyPageData.supporter_request_list[i].from_player_id == tId)
					{
						tList.Add(tId);
						break;
					}
				}
			}

			// 今回のアナウンスしたIDリストに追加
			tList.Add(tHelpData.from_player_id);

			// Writes the kept ids plus the new one into slots 1 to 5 and deletes the rest.
			// Example: saved [7, 8], requests from 8 and 9 choose 9 and store [8, 9]. Entries past
			// the fifth are not written.
			for(int i=0; i<MAX_HELP_NUM; ++i)
			{
				if(i < tList.Count)
				{
					PN_SaveManager.Instance.SetData<int>(eSaveType.HelpAnounceId, i+1, tList[i]);
				}
				else
				{
					PN_SaveManager.Instance.DeleteKey(eSaveType.HelpAnounceId, i+1);
				}
			}
			// Builds the view for the chosen request.
			Init(tParent, tHelpData.id, tHelpData.from_player_id, tHelpData.player_icon, tHelpData.player.name, tOwner);
		}
		
		/// <summary>
		/// Init the specified tParent, tSupporterId, tPlayerId, tIconData, tUserName and tOwner.
		/// </summary>
		/// <param name="tParent">T parent.</param>
		/// <param name="tSupporterId">T supporter id.</param>
		/// <param name="tPlayerId">T player id.</param>
		/// <param name="tIconData">T icon data.</param>
		/// <param name="tUserName">T user name.</param>
		/// <param name="tOwner">T owner.</param>
		private void Init( ZUIView tParent, int tSupporterId, int tPlayerId, PN_NetPlayerIconData tIconData, string tUserName, PN_Scene_0100_MyFarm tOwner )
		{
			// The announced player's id is also written to PlayerPrefs.
			PlayerPrefs.SetInt("HELP_NNOUNCE_KEY", tPlayerId);

			mParent						= tParent;
			mSupporterId				= tSupporterId;
			mRoot						= tParent.AddView<ZUIView>("HelpAnnounce");
			// At depth -700 it is drawn in front of the farm views.
			mRoot.SetDepth( -700 );
			mOwner						= tOwner;

			// どこをタッチしても消えてしまわないため半透明黒マスク
			mBGMaskImage							= mRoot.AddView<ZUIImage>("BG Mask");
			mBGMaskImage.AlignmentCenter();
			mBGMaskImage.AnchorCenter();
			mBGMaskImage.depth						= 0;
			mBGMaskImage.SetSize( tParent.size );
			// Colour with 0x99 alpha, then alpha 0; IE_Play fades it in once the window has
			// arrived.
			mBGMaskImage.SetColor( 0x99000000 );
			mBGMaskImage.SetAlpha( 0 );

			//-----------------------------

			ZUIImage tBaseView =	mRoot.AddView<ZUIImage>("Base View");
			// Dialog base with a 30-pixel border on each side, 520 by 322.
			tBaseView.AlignmentCenter();
			tBaseView.AnchorCenter();
			tBaseView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/dialog/", "base"));
			tBaseView.SetBorder(30, 30, 30, 30);
			tBaseView.SetSize(520.0f, 322.0f);

			ZUILabel tNameLabel = tBaseView.AddView<ZUILabel>("Name Label");
			tNameLabel.AlignmentCenterTop();
			tNameLabel.AnchorCenterTop();
			tNameLabel.SetFontSize(24);
			tNameLabel.SetColor(0xFF390B00);
			tNameLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
			tNameLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
			// The user name is followed by the label text for the help prompt.
			tNameLabel.SetText(tUserName + PN_M_Label.Label("help_charaWord"));
			tNameLabel.SetLocationY(28);

			ZUIButton tplayerIconButton = PN_CommonFactory.CreateAvaterIconButton((eAvaterIconType)tIconData.icon_graphic_type, tIconData.icon_graphic_id, tBaseView);
			tplayerIconButton.AlignmentLeftTop();
			tplayerIconButton.AnchorLeftTop();
			tplayerIconButton.SetLocation(148f, 92f);
			tplayerIconButton.SetDepth(-30);
			tplayerIconButton.SetScale(0.8965517f);
			// The icon's identity is the numeric player id, which OnClicked's int.TryParse branch
			// detects to open that farm.
			tplayerIconButton.SetIdentity(tPlayerId.ToString());
			tplayerIconButton.SetOnClickDelegate(OnClicked);

			ZUIImage tSosImage = tBaseView.AddView<ZUIImage>("Sos Image");
			tSosImage.AlignmentLeftTop();
			tSosImage.AnchorLeftTop();
			tSosImage.SetTexture(PN_Resources.LoadTexture("TextureNew/01.myhome/UI/dialog/rescue", "label_sos_01"));
			tSosImage.SetLocation(286.0f, 84.0f);

			// The help button is recognised in OnClicked by its name.
			mHelpButton = PN_CommonUI.CreateDecisionButton(tBaseView, "Button", OnClicked);
			mHelpButton.se = PN_SoundADX.OK;
			mHelpButton.name = "HelpButton";
			mHelpButton.SetSize(196, 64);
			mHelpButton.SetLocation(286, 236);
			// Press start creates a social point popup on the help button.
			mHelpButton.SetOnPressDelegate(OnPressed);
			mHelpButton.SetColliderScale(1.2f, 1.3f);

			ZUILabel tLabel = PN_CommonUI.CreateNormalLabel(mHelpButton, 24, string.Empty, "Button Label");
			tLabel.SetEffectColor(0xFF334E03);
			tLabel.AlignmentCenter();
			tLabel.AnchorCenter();
			tLabel.SetText(PN_M_Label.Label("help_sendUnit"));

			// CloseButton
			PN_Button tCloseButton = tBaseView.AddView<PN_Button>();
			tCloseButton.depth = -5.0f;
			// The close button takes OnClicked's last branch, which plays the close animation.
			tCloseButton.SetOnClickDelegate(OnClicked);
			tCloseButton.SetTexture( PN_Resources.Load("TextureNew/00.common/UI/dialog/" , "btn_close", typeof(Texture2D)) as Texture2D );
			tCloseButton.AlignmentRightTop();
			tCloseButton.AnchorRightTop();
			tCloseButton.SetLocation( 20.0f, -20.0f );
			tCloseButton.name = "CloseButton";
			tCloseButton.SetColliderScale(1.4f);

			// Character image 26, mirrored, at the top left of the base.
			ZUIImage tCharacterImage = PN_CommonFactory.CreateCharacterImage(26, tBaseView);
			tCharacterImage.AlignmentLeftTop();
			tCharacterImage.AnchorLeftTop();
			tCharacterImage.SetLocation(-160.0f, -14.0f);
			tCharacterImage.SetReverseX(true);

			//-----------------------------

			ZUIImage tBaloonView =	tBaseView.AddView<ZUIImage>("Ballon Image");
			// Balloon with its label below the character.
			tBaloonView.AlignmentLeftTop();
			tBaloonView.AnchorLeftTop();
			tBaloonView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/balloon/", "balloon_02"));
			tBaloonView.SetLocation(36.0f, 212.0f);
			tBaloonView.SetSize(228, 88);
			
			ZUILabel tBaloonLabel = tBaloonView.AddView<ZUILabel>("Ballon Label");
			tBaloonLabel.AlignmentCenter();
			tBaloonLabel.AnchorCenter();
			tBaloonLabel.SetFontSize(22);
			tBaloonLabel.SetColor(0xFF390B00);
			tBaloonLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
			tBaloonLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
			tBaloonLabel.SetText( PN_M_Label.Label("help_balloon") );
			tBaloonLabel.SetLocationY(6.0f);
		}
		/// <summary>
		/// Raises the pressed event.
		/// </summary>
		/// <param name='p'>
		/// P.
		/// </param>
		public void OnPressed( ZUIPointer p )
		{
			// Fires only on the start of a press.
			if( p.state == (int)ZUIPressType.Start )
			{
				PN_UI_SocialPoint tSocialPointData = new PN_UI_SocialPoint();
				tSocialPointData.Create(mHelpButton, -100, 200);
				
			}
		}
		
		/// <summary>
		/// Raises the clicked event.
		/// </summary>
		/// <param name='p'>
		/// P.
		/// </param>
		public void OnClicked( ZUIPointer p )
		{
			// Only completed clicks are handled.
			if (p.state != (int)ZUIClickType.Always)
			{
				return;
			}
			int tFriendId = 0;
			// A numeric identity comes only from the avatar icon; it opens that player's farm with
			// no need for mButtonEnabled.
			if(int.TryParse(p.identity, out tFriendId))
			{
				PN_Scene_0700_FriendFarm.SetupFirendFarmInfo(tFriendId);
				mOwner.GoToNextScene (PN_SceneManager.SCENE.Friend);
			}
			else if (p.name == "HelpButton")
			{
				// Help is ignored until IE_Play enables the buttons and after the first click.
				if (!mButtonEnabled)
				{
					return;
				}

				mButtonEnabled = false;
				// Stopping the root's coroutines cancels IE_Play's timeout, so the announcement
				// does not also throw itself away.
				mRoot.StopAllCoroutines();
				mRoot.StartCoroutine(IE_PlayClickAnimation());
			}
			else
			{
				// Any other click, such as the close button, runs the close animation.
				if (!mButtonEnabled)
				{
					return;
				}
				mButtonEnabled = false;
				mRoot.StopAllCoroutines();
				mRoot.StartCoroutine(IE_PlayCloseAnimation());
			}
		}
		
		/// <summary>
		/// クローズアニメーションを再生後にイベントを返します
		/// </summary>
		/// <returns>再生終了まで</returns>
		private IEnumerator IE_PlayCloseAnimation()
		{
			// Window out plus a 0.1 s mask fade; the owner is notified once the root's transition
			// stops.
			PN_Motion.WindowOut(mRoot);
			
			ZUIMotion ttMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			ttMotion.duration				= 0.1f;
			ttMotion.alpha.enabled			= true;
			ttMotion.alpha.start			= 1.0f;
			ttMotion.alpha.end				= 0.0f;
			ttMotion.alpha.curve			= ZUICurve.Linear;
			ttMotion.alpha.place			= ZUIPlace.AbsoluteAndReplace;
			mBGMaskImage.transition.Play(ttMotion);

			while(true)
			{
				if(!mRoot.transition.isPlaying)
				{
					break;
				}
				yield return null;
			}
			// The owner is told first, then the view is destroyed.
			mOwner.OnHelpAnimationFinished();
			
			mRoot.Destroy();
		}
		/// <summary>
		/// クリックされた際のアニメーションを再生後にイベントを返します
		/// </summary>
		/// <returns>再生終了まで</returns>
		private IEnumerator IE_PlayClickAnimation()
		{
			// Sends help for this request, refetches the page, shrinks the window and then reports
			// the social points gained.
			PN_NetMyPageAPI tMyPageAPI = new PN_NetMyPageAPI();
			
			// supporterにHelpしたidを通知
			List<int>	tSupporterList = new List<int>();
			tSupporterList.Add(mSupporterId);
			// The request list holds only this announcement's id.
			tMyPageAPI.SupporterRequest(tSupporterList);
			
			yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
			
			// If sending fails the window closes normally, which returns to the farm.
			if(!PN_Network.isSuccess)
			{
				mRoot.StartCoroutine(IE_PlayCloseAnimation());
				yield break;
			}
			
			PN_NetMyPageAPI tAPI = new PN_NetMyPageAPI();
			tAPI.Get();
			
			// The page is refetched so the farm sees the updated request list.
			yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
			
			// If the refetch fails the coroutine stops with the window still open.
			if(!PN_Network.isSuccess)
			{
				yield break;
			}
			
			// Replaces the owner's data, which UpdateSOSLength reads next fixed step.
			mOwner.netMyPageData = tAPI.myPageData;
			
			// 拡大しながら消す
			float tElapsedTime = 0.0f;
			float tTime = 0.2f;
			while(true)
			{
				if( tElapsedTime <= tTime )
				{
					// Over 0.2 s scale goes 1 to 1.2 and alpha 1 to 0.
					mRoot.SetScale( Mathf.Lerp( 1.0f, 1.2f, tElapsedTime / tTime ) );
					mRoot.SetAlpha( Mathf.Lerp( 1.0f, 0.0f, tElapsedTime / tTime ) );
					yield return null;
					tElapsedTime += Time.deltaTime;
				}
				else
				{
					mRoot.Destroy();
					break;
				}
			}
			
			PN_UI_SocialPoint	tSocialPointData	= new PN_UI_SocialPoint();
			
			// Points from every reply result are summed: 10 and 5 give 15.
			PN_NetReplyResultData[] tReplyResults = tMyPageAPI.supporterReplyData.reply_result;
			int		tSocialPoint = 0;
			foreach(var tReplyResult in tReplyResults)
			{
				tSocialPoint += tReplyResult.add_social_point;
			}
			tSocialPointData.Create(mHelpButton, -100, tSocialPoint);
			
			// The owner plays the running leader animation and then returns to MyFarm.
			mOwner.OnHelpButtonPushed();
		}
		/// <summary>
		/// Play this instance.
		/// </summary>
		public void Play()
		{			
			// Runs on this window's root, so StopAllCoroutines on it cancels the sequence.
			mRoot.StartCoroutine(IE_Play());
		}
		
		/// <summary>
		/// Ie the play.
		/// </summary>
		/// <returns>
		/// The play.
		/// </returns>
		public System.Collections.IEnumerator IE_Play()
		{
			// Slides in from one parent width to the right of centre to the centre in 0.4 s.
			ZUIMotion	tMotion				= ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.duration				= 0.4f;
			tMotion.location.enabled		= true;
			tMotion.location.SetStart( mParent.size.x / 2.0f + mParent.size.x, mParent.size.y / 2.0f );
			tMotion.location.SetEnd( mParent.size.x / 2.0f, mParent.size.y / 2.0f );
			tMotion.location.curve			= ZUICurve.EaseIn;
			tMotion.location.place			= ZUIPlace.AbsoluteAndReplace;
			mRoot.transition.Play( tMotion );
			
			yield return new WaitForSeconds( tMotion.duration );
			
			// Tilts to 15 degrees and back, 0.1 s each.
			yield return mRoot.StartCoroutine(IE_PlayRotateAnim(0, 15, 0.1f));
			yield return mRoot.StartCoroutine(IE_PlayRotateAnim(15, 0, 0.1f));

			ZUIMotion ttMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			ttMotion.duration				= 0.1f;
			ttMotion.alpha.enabled			= true;
			ttMotion.alpha.start			= 0.0f;
			ttMotion.alpha.end				= 1.0f;
			ttMotion.alpha.curve			= ZUICurve.Linear;
			ttMotion.alpha.place			= ZUIPlace.AbsoluteAndReplace;
			// The mask fades in over 0.1 s.
			mBGMaskImage.transition.Play(ttMotion);
			

			
			// チュートリアル
			mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_CheckOneOffTutorial( eTutorialMenuType.ReceiveHelp ) ) ;

			// チュートリアルの表示終了を待つ
			yield return null;
			// A frame is yielded first so the tutorial check can start before its flag is polled.
			while(PN_TutorialManager.Instance.isTutorialShown)
			{
				yield return null;
			}

			// 単発チュートリアルウィンドウの終了を待つ
			yield return mRoot.StartCoroutine( PN_OneOffTutorialManager.Instance.IE_OpenOneOffTutorialWindow( OneOffTutorialOpenTiming.HELP_ANNOUNCE ) ) ;
			
			// ボタンを押下可能に
			mButtonEnabled	= true;

			// しばらくすると消滅する
			yield return new WaitForSeconds( HELP_ANOUNCE_WAIT_TIME );

			// ボタンを押せないようにする
			mButtonEnabled	= false;
			// ボタンをまず大きくして
			float tElapsedTime = 0.0f;
			// After the 10 s wait, a 0.2 s pulse to 1.2 and back to 1.
			float tTime = 0.2f;
			while(true)
			{
				if( tElapsedTime <= tTime )
				{
					mRoot.SetScale( 1.0f + Mathf.Sin( Mathf.PI * tElapsedTime / tTime ) * 0.2f );
					yield return null;
					tElapsedTime += Time.deltaTime;
				}
				else
				{
					mRoot.SetScale( 1.0f );
					break;
				}
			}
			
			// 投げ飛ばして消す
			tElapsedTime = 0.0f;
			// Then over 0.5 s the window travels from (360, 160) to (7, 255) while shrinking to
			// zero.
			tTime = 0.5f;
			while(true)
			{
				if( tElapsedTime <= tTime )
				{
					Vector2	tPos = Vector2.Lerp( new Vector2( 360.0f, 160.0f ), new Vector2( 7, 255 ), tElapsedTime / tTime );
					// The sine term adds up to -100 on y at the midpoint.
					tPos.y += Mathf.Sin( Mathf.PI * tElapsedTime / tTime ) * -100.0f;
					mRoot.SetScale( Mathf.Lerp( 1.0f, 0.0f, tElapsedTime / tTime ) );
					mRoot.SetLocation( tPos );
					yield return null;
					tElapsedTime += Time.deltaTime;
				}
				else
				{
					// Destroyed at the end, then the owner is told.
					mRoot.Destroy();
					break;
				}
			}
			
			mOwner.OnHelpAnimationFinished();
		}
		/// <summary>
		/// Ies the play rotate animation.
		/// </summary>
		/// <returns>
		/// The play rotate animation.
		/// </returns>
		/// <param name='tFrom'>
		/// T from.
		/// </param>
		/// <param name='tTo'>
		/// T to.
		/// </param>
		/// <param name='tTime'>
		/// T time.
		/// </param>
		private System.Collections.IEnumerator IE_PlayRotateAnim( float tFrom, float tTo, float tTime )
		{
			// Lerps rotation over tTime seconds and ends exactly on tTo.
			float tElapsedTime = 0.0f;
			while(true)
			{
				if( tElapsedTime <= tTime )
				{
					mRoot.SetRotation( Mathf.Lerp( tFrom, tTo, tElapsedTime / tTime ) );
					yield return null;
					tElapsedTime += Time.deltaTime;
				}
				else
				{
					mRoot.SetRotation( tTo );
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// マイファーム画面のヘルプボードのリスト一覧
	/// </summary>
	public class	PN_MyFarm_HelpListBar
	{
		/// <summary>
		///処理の一番上位
		/// </summary>
		public ZUIView root;
		
		/// <summary>
		/// サポーターのデータ
		/// </summary>
		private PN_NetSupporterRequestData mSupporterData;
		
		/// <summary>
		/// 処理を行ったオーナー
		/// </summary>
		private PN_Scene_0100_MyFarm.PN_MyFarm_HelpBoard					mOwner;
		
		/// <summary>
		/// ボタン
		/// </summary>
		private ZUIButton			mButton;
		
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="tParent">生成する親</param>
		/// <param name="tOwner">ヘルプボード</param>
		/// <param name="tData">サポーターのデータ</param>
		/// <param name="tSize">縦幅</param>
		public void Initialize( ZUIView tParent, PN_MyFarm_HelpBoard tOwner, PN_NetSupporterRequestData tData, float tSize )
		{
			// Builds one row of the help board: avatar, name, help button and underline.
			mSupporterData = tData;
			root = tParent.AddView<ZUIView>("HelpAnnounce");
			root.SetDepth( -700 );
			// Row width follows the content view; height is the cell size.
			root.SetSize(tParent.size.x, tSize);
			mOwner = tOwner;
			
			Debug.Log("root size = " + tSize);
		
			// プレイヤーアイコン
			ZUIButton tHelpPlayerIconButton = PN_CommonFactory.CreateAvaterIconButton((eAvaterIconType)tData.player_icon.icon_graphic_type, 
				tData.player_icon.icon_graphic_id, 
				root);
			// Avatar sits at the left edge, resized to 88 by 88.
			tHelpPlayerIconButton.AlignmentLeftCenter();
			tHelpPlayerIconButton.AnchorLeftCenter();
			tHelpPlayerIconButton.SetLocation(10f, 0f);
			tHelpPlayerIconButton.SetSize(88, 88);
			tHelpPlayerIconButton.SetDepth(-30);
			tHelpPlayerIconButton.SetOnClickDelegate(OnClicked);
			// Numeric identity so OnClicked opens that player's farm.
			tHelpPlayerIconButton.SetIdentity(tData.from_player_id.ToString());
			try
			{
				// Each child of the icon is sized to the icon; an error, such as a child with no
				// ZUIView, is logged and the row is still built.
				if (tHelpPlayerIconButton.transform.childCount > 0)
				{
					for (int i = 0 ; i < tHelpPlayerIconButton.transform.childCount ; i++)
					{
						Transform tTransform = tHelpPlayerIconButton.transform.GetChild(i);
						ZUIView tView = tTransform.GetComponent<ZUIView>();
						tView.SetSize( tHelpPlayerIconButton.size );
					}
				}
			}
			catch (System.Exception e)
			{
				PN_Debug.Log (e);
			}
				
			// 名前
			ZUILabel tPlayerNameText = root.AddView<ZUILabel>("userName");
			tPlayerNameText.AlignmentLeftCenter();
			tPlayerNameText.AnchorLeftCenter();
			tPlayerNameText.SetText(tData.player.name);
			tPlayerNameText.SetColor(0xFF390B00);
			tPlayerNameText.SetFontSize(24);
			tPlayerNameText.SetDepth(-10);
			tPlayerNameText.SetLocation(120f, 0f);
			
			// Help button at the right edge.
			PN_Button iButton = PN_CommonUI.CreateDecisionButton(root, "Button", OnClicked);
			iButton.AlignmentRightCenter();
			iButton.AnchorRightCenter();
			iButton.depth = -30;
			iButton.name = "HelpButton";
			iButton.SetSize(196, 64);
			iButton.SetLocation(-20, 0f);
			iButton.SetOnPressDelegate(OnPressed);
			// Clicks stay on the button and are not passed to the scroll view.
			iButton.interaction.throwToParent = false;
			// Kept so the click handler can hide it.
			mButton = iButton;
			
			// ボタンにテキストを貼る
			ZUILabel tBtnTitleLabel = iButton.AddView<ZUILabel>("BtnTitleLabel");
			tBtnTitleLabel.AlignmentCenter();
			tBtnTitleLabel.AnchorCenter();
			tBtnTitleLabel.SetFontSize(24);
			tBtnTitleLabel.SetColor(0xFFFFFEE7);
			tBtnTitleLabel.SetEffectColor(0xFF0D6C0C);
			tBtnTitleLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
			tBtnTitleLabel.SetText(PN_M_Label.Label("myFarm_sendHelp"));
			
			// Underline along the row's width, shifted 12 to the right.
			ZUIImage tUnderBar = PN_CommonUI.CreateLine(root, root.size.x);
			tUnderBar.AlignmentCenterBottom();
			tUnderBar.AnchorCenterBottom();
			tUnderBar.SetLocationX(12f);
			
			// Collider enlarged 1.2 by 1.3.
			iButton.SetColliderScale(1.2f, 1.3f);
		}
	
		public void OnPressed( ZUIPointer p )
		{
		}
	
		/// <summary>
		/// The on clicked.
		/// </summary>
		/// <param name="p">P.</param>
		public void OnClicked(ZUIPointer p)
		{
			// Only completed clicks.
			if (p.state != (int)ZUIClickType.Always)
			{
				return;
			}
			
			// 押された時
			int tFriendId = 0;
			// A numeric identity comes from the avatar and opens that farm through the board's
			// owner.
			if(int.TryParse(p.identity, out tFriendId))
			{
				PN_Scene_0700_FriendFarm.SetupFirendFarmInfo(tFriendId);
				mOwner.mOwner.GoToNextScene(PN_SceneManager.SCENE.Friend);
			}
			else
			{
				// ヘルプの予約を追加
				mOwner.reserveHelpList.Add(mSupporterData.id);
	
				// Help is only reserved here and sent when the board closes; hiding the button
				// stops a second reservation.
				mButton.SetActive(false);
				
				ZUILabel tSendLabel = root.AddView<ZUILabel>("SendLabel");
				tSendLabel.AlignmentRightCenter();
				tSendLabel.AlignmentRightCenter();
				// The later SetLocation(-220, -11) is the position that holds.
				tSendLabel.SetLocation(-20f, 0f);
				tSendLabel.SetText(PN_M_Label.Label("myFarm_helpEnd"));
				tSendLabel.SetColor(0xFF390B00);
				tSendLabel.SetFontSize(24);
				tSendLabel.SetDepth(-10);
				tSendLabel.SetLocation(-220f, -11f);
				PN_UI_SocialPoint tGetHelpSocialPoint = new PN_UI_SocialPoint();
				// Social point popup on the sent label with a value of 0.
				tGetHelpSocialPoint.Create(tSendLabel, -100, 0);
			}
		}
	}
	
	/// <summary>
	/// マイファーム画面のヘルプボード
	/// </summary>
	public class	PN_MyFarm_HelpBoard
	{
		/// <summary>
		/// Root view of the board, destroyed after the reserved help is sent.
		/// </summary>
		private ZUIView		mRoot;
		/// <summary>
		/// The farm scene, used for page data, scene changes and closing.
		/// </summary>
		public PN_Scene_0100_MyFarm			mOwner;
		private ZUIImage	mBoard;
		
		/// <summary>
		/// Set while sending so repeated close clicks do not send twice.
		/// </summary>
		private bool						tHelpAPIPlayed = false;
		
		/// <summary>
		/// ヘルプの予約リスト
		/// </summary>
		public System.Collections.Generic.List<int> reserveHelpList = new System.Collections.Generic.List<int>();
		
		/// <summary>
		/// ヘルプボードのリスト一覧
		/// </summary>
		private System.Collections.Generic.List<PN_Scene_0100_MyFarm.PN_MyFarm_HelpListBar> mHelpListBars = new System.Collections.Generic.List<PN_Scene_0100_MyFarm.PN_MyFarm_HelpListBar>();
		
		/// <summary>
		/// Init the specified tParent and tOwner.
		/// </summary>
		/// <param name="tParent">
		/// The Parent View.
		/// </param>
		/// <param name="tOwner">
		/// The Owner.
		/// </param>
		public void Init( ZUIView tParent, PN_Scene_0100_MyFarm tOwner )
		{
			// Builds a 574 by 496 dialog whose close button calls OnClicked.
			mOwner					= tOwner;
			mRoot					= tParent.AddView<ZUIView>("HelpBoard");
			mRoot.SetSize(tParent.size);
			mBoard					= PN_CommonUI.CreateDialogView(mRoot, new Vector2(574, 496), PN_M_Label.Label("myFarm_helpList"), "CloseButton", OnClicked);
			
			mBoard.AlignmentCenter();
			mBoard.AnchorCenter();
			
			// Rows are built from the owner's current request list.
			CallScrollView(mBoard);
		}
		
		/// <summary>
		/// スクロールビューの作成
		/// </summary>
		/// <param name="tBackground"></param>
		private void CallScrollView(ZUIImage tBackground)
		{
			// ここから生成
			ZUIScrollView iScrollView = tBackground.AddView<ZUIScrollView>("HelpScroll");
			// The scroll area is 542 by 410 with soft clipping at its top and bottom edges.
			iScrollView.AlignmentCenterBottom();
			iScrollView.AnchorCenterBottom();
			iScrollView.SetSize(542, 410);
			// Snapping keeps rows aligned to the grid.
			iScrollView.SetGridSnapEnabled(true);
			iScrollView.SetScalingEnabled(false);
			iScrollView.SetBounces(true);
			iScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
			iScrollView.SetClipSoftness(0.0f, 16.0f);
			iScrollView.SetLocation(0, -30);
			iScrollView.SetMargin(0, 0, 16, 16);
			iScrollView.scrollBarIV.visible = false;
			
			// Each row is 104 tall; content height is 104 times the request count, for example 5
			// requests give 520.
			float tCellSize = 104f;
			
			// ビューをはめ込むサイズを決めてあげる必要がある。
			iScrollView.contentView.SetSize(542f, tCellSize * mOwner.netMyPageData.supporter_request_list.Length);
			
			// Rows are placed at y = index times 104, in list order.
			foreach (PN_NetSupporterRequestData tData in mOwner.netMyPageData.supporter_request_list)
			{
				PN_Scene_0100_MyFarm.PN_MyFarm_HelpListBar	tListBar = new	PN_Scene_0100_MyFarm.PN_MyFarm_HelpListBar();
				tListBar.Initialize(iScrollView.contentView, this, tData, tCellSize);
				tListBar.root.SetLocationY(mHelpListBars.Count * tCellSize);
				
				mHelpListBars.Add(tListBar);
			}
			
			// A scroll bar is added when rows overflow 410: 4 rows give 416 and get one, 3 rows
			// give 312 and do not.
			if (iScrollView.size.y < mHelpListBars.Count * tCellSize)
			{
				PN_UI_ScrollBarV tScrollBarV = new PN_UI_ScrollBarV(tBackground, -10f, -20.0f, -40f, 400f);
				tScrollBarV.scrollBar.AlignmentRightBottom();
				tScrollBarV.scrollBar.AnchorRightBottom();
				tScrollBarV.scrollBar.frame.SetTexture(PN_Resources.Load("Textures/_Scene_35_Castle/", "Scroll_1", typeof(Texture2D)) as Texture2D);
				tScrollBarV.scrollBar.thumb.SetTexture(PN_Resources.Load("Textures/_Scene_35_Castle/", "Scroll_2", typeof(Texture2D)) as Texture2D);
				// The bar is attached to the scroll view to follow its position.
				iScrollView.SetScrollBarOV(tScrollBarV.scrollBar);
			}
		}
		
		/// <summary>
		/// 閉じる
		/// </summary>
		/// <param name='p'>
		/// P.
		/// </param>
		public void OnClicked(ZUIPointer p)
		{
			// Only completed clicks close the board.
			if (p.state != (int)ZUIClickType.Always)
			{
				return;
			}			
			
			// Closing sends the reserved help first.
			mRoot.StartCoroutine( IE_NetHelpAPI() );
		}
		
		private IEnumerator IE_NetHelpAPI()
		{
			// A send already running or finished stops a second one.
			if (tHelpAPIPlayed)
			{
				yield break;
			}
			
			tHelpAPIPlayed = true;
			
			// 予約分を通知する
			PN_NetMyPageAPI tMyPageAPI = new PN_NetMyPageAPI();
			// The reserved ids are sent even when the list is empty.
			tMyPageAPI.SupporterRequest(reserveHelpList);
			
			yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
			
			if(!PN_Network.isSuccess)
			{
				// On a failed send the flag is reset so the next close can retry.
				tHelpAPIPlayed = false;
				yield break;
			}
			
			// マイページを再度readしてあげる
			PN_NetMyPageAPI tAPI = new PN_NetMyPageAPI();
			tAPI.Get();
			
			yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
			
			// On a failed refetch the board stays open with the flag still set, so further closes
			// do nothing.
			if(!PN_Network.isSuccess)
			{
				yield break;
			}
			
			// The owner's data is replaced so the SOS count updates.
			mOwner.netMyPageData = tAPI.myPageData;
			
			mRoot.Destroy();
			// Returns the farm to MyFarm after the board is destroyed.
			mOwner.CloseHelpBoard();
		}
	}
	/** ビルボードの種類 */
	private enum eBallonType
	{
		/// <summary>
		/// The values index mBalloonPaths, so they must stay in the order of those paths.
		/// </summary>
		WelcomeBack = 0,
		Funny,
		Sleepy,
		/// <summary>
		/// Max equals the number of balloon types before it.
		/// </summary>
		Max
	}
	
	//-----------------------------
	//-----------------------------
	//-----------------------------
	
	/// <summary>
	/// マイファーム画面の状態
	/// </summary>
	private enum eMyFarmPageState
	{
		/// <summary>
		/// Starting value of mCurrentState; leaving it does nothing.
		/// </summary>
		Wait,							//待機状態
		Network,						//ネットワーク問合せ状態
		Prepare,						//マイファーム画面の UI 作成処理
		FadeIn,							//フェードイン状態
		/// <summary>
		/// Fortress walk-in after returning from Campaign.
		/// </summary>
		PlayReturnedAnimation,
		LoginBonus,						//ログインボーナス獲得状態
		HelpAnnounce,					//ヘルプアナウンス状態
		MyFarm,							//マイファーム操作状態
		/// <summary>
		/// Help board open; input stays blocked until CloseHelpBoard.
		/// </summary>
		HelpBoard,
		FadeOut,						//フェードアウト状態
		SpecialFadeOut,					//特別なフェードアウト状態
	}
}
