/*
 * Builds a slide-out menu on its own full-screen layer: a board that rests at a closed Y, a tab
 * arrow and extra hit areas that toggle it, a dimming overlay, and one icon button per entry of
 * the scene table. Opening and closing run as coroutines on the board that lerp its Y and the
 * tab's rotation, with small sine bounces before and after. mStateOpen and mPlayingMenuAnim
 * together tell which direction is running, so a reversed tap can stop the current animation and
 * start the other from where the board is. Create must run before SetCameraDepth, HideAnimation or
 * any handler, since they use the views it makes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_UI_SlideMenu
{
	/// <summary>
	/// Board Y at rest when closed; IE_CloseMenu snaps to it and bounces around it.
	/// </summary>
	private const float MENU_BOARD_CLOSE_POS_Y = 266;  // メニューを閉じる開放
	/// <summary>
	/// Board Y at rest when open; IE_OpenMenu snaps to it and bounces around it.
	/// </summary>
	private const float MENU_BOARD_OPEN_POS_Y  = 110;  // メニューを開く開放

	// UI_Layer
	private ZUIScreen mSlideMenuScreen;
	/// <summary>
	/// Dimming overlay behind the board; made active by OpenMenu and inactive only at the very end
	/// of IE_CloseMenu, and a press on it closes the menu.
	/// </summary>
	private ZUIImage mBlackScreen;
	// 表示部分
	// メイン背景
	private ZUIImage mMenuBoard;
	// TAB ボタン
	private PN_Button mMenuTab;
	/// <summary>
	/// Hit area under the tab that can only close the menu, never open it (see OnClickDelegateTab).
	/// </summary>
	private ZUIButton mTabButton;
	// メニューボタン
	private ZUIAtlas mAtlasMenuButton;

	// 状態保持
	private bool mStateOpen;
	/// <summary>
	/// While an animation runs, mStateOpen still holds the state it started from: true with this
	/// flag means closing, false with it means opening.
	/// </summary>
	private bool mPlayingMenuAnim;
	/// <summary>
	/// Defaults to false, and the tab, flick and overlay handlers return at once while it is false,
	/// so the menu cannot be toggled until it is set.
	/// </summary>
	public bool isSlideAnimEnable;   // チュートリアルやページトランジションのときに有効にするフラグ
	
	/// <summary>
	/// The Fusion button while it is disabled; Update enables it once Fusion unlocks and then
	/// clears this.
	/// </summary>
	private PN_Button mLockedButton;
	

	// デリゲート
	public delegate void OnSlideMenuDelegate(int tId);
	/// <summary>
	/// Called with the chosen scene key cast to int.
	/// </summary>
	private OnSlideMenuDelegate mOnSlideMenuDelegate;
	//遷移ボタンのリスト
	private Dictionary<PN_SceneManager.SCENE, string> mDicJumpScene = new Dictionary<PN_SceneManager.SCENE, string>();
	//ボタンテクスチャのリスト
	private Dictionary<string, string> mDicMenuIcon = new Dictionary<string, string>();
	public PN_UI_SlideMenu(){

	}


	public ZUIImage menuBoard{
		get{ return mMenuBoard; }
	}
	/// <summary>
	/// デリゲートのプロパティ
	/// </summary>
	public OnSlideMenuDelegate onSlideMenuDelegate {
		get { return mOnSlideMenuDelegate; }
		set { mOnSlideMenuDelegate = value; }
	}
	public void SetOnSlideMenuDelegate(OnSlideMenuDelegate tOnSlideMenuDelegate){
		this.onSlideMenuDelegate = tOnSlideMenuDelegate;
	}
	
	public bool IsTutorialDisplayPemit {
		get {
			// Relies on enum ordering: any tutorial status at or after PlayedGacha permits showing the
			// menu.
			return PN_TutorialManager.Instance.currentStatus >= eTutorialStatus.PlayedGacha;
		}
	}
	/// <summary>
	/// Builds nothing if the tutorial has not reached PlayedGacha; otherwise replaces the default
	/// camera depth of 50 with tCameraDepth.
	/// </summary>
	public void Create(ZUIView tParent, int tCameraDepth, OnSlideMenuDelegate tDelegate){
		if(!this.IsTutorialDisplayPemit){ return; }

		this.Create(tParent, tDelegate);
		SetCameraDepth(tCameraDepth);
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so calling Create twice on one instance fails
	/// here; buttons are laid out in the order mDicJumpScene enumerates.
	/// </summary>
	public void Create(ZUIView tParent, OnSlideMenuDelegate tDelegate){
		mOnSlideMenuDelegate = tDelegate;
		mDicJumpScene.Add(PN_SceneManager.SCENE.Deck, "Deck");
		mDicJumpScene.Add(PN_SceneManager.SCENE.Fusion, "Fusion");
		mDicJumpScene.Add(PN_SceneManager.SCENE.Friend, "Friend");
		mDicJumpScene.Add(PN_SceneManager.SCENE.Shop, "Shop");
		var tText = BundleVersion.GetCode();
		float tVersion = float.Parse (tText);
		//招待
		mDicJumpScene.Add (PN_SceneManager.SCENE.Invite, "Invite");
		mDicJumpScene.Add(PN_SceneManager.SCENE.Privilege, "Privilege");
		mDicJumpScene.Add(PN_SceneManager.SCENE.Option, "Option");
		mDicJumpScene.Add(PN_SceneManager.SCENE.Other, "Other");
		
		// Scene_Layer
		//quest_laboからプレイエリアが変更されても、スライドを行いたい
		mSlideMenuScreen = tParent.AddView<ZUIScreen>("SlideMenuScreen");
		// Sized to the play screen so the slide still works when the play area changes.
		mSlideMenuScreen.SetSize(PN_SceneManager.GetPlayScreenSize ());
		mSlideMenuScreen.targetLayerEnabled = true;
		mSlideMenuScreen.SetBackgroundColor(0x00000000);
		mSlideMenuScreen.interaction.throwToParent = false;

		// Default depth; the three-argument Create overrides it afterwards.
		mSlideMenuScreen.cameraDepth = 50;

		// 内部 UI
		// Blackscreen
		mBlackScreen = mSlideMenuScreen.AddView<ZUIImage>( "BlackScreen");
		mBlackScreen.AlignmentLeftTop();
		mBlackScreen.AnchorLeftTop();
		mBlackScreen.SetSize(mSlideMenuScreen.GetSize());
		mBlackScreen.SetDepth(-0.1f);
		mBlackScreen.SetColor(0x88000000);
		mBlackScreen.interaction.enabled = false;
		mBlackScreen.SetVisible(false);
		mBlackScreen.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(OnPressDelegateClose));

		// Board
		mMenuBoard = mSlideMenuScreen.AddView<ZUIImage>("MenuBoard");
		mMenuBoard.AlignmentCenter();
		mMenuBoard.AnchorCenterTop();
		mMenuBoard.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/slide_menu_frame/", "menu_frame", typeof(Texture2D)) as Texture2D);
		// The board starts in the closed position.
		mMenuBoard.SetLocation(0, MENU_BOARD_CLOSE_POS_Y);
		mMenuBoard.SetDepth(-1);
		mMenuBoard.SetSize (1200, 370);
		mMenuBoard.interaction.enabled = true;
		mMenuBoard.interaction.throwToParent = false;
		mMenuBoard.SetColliderPadding(0f, 0f, -64f, 0f);
	
		//スライド部分
		ZUIImage tBoardTitle1 = mMenuBoard.AddView<ZUIImage>("MenuTitle");
		tBoardTitle1.AlignmentCenterTop();
		tBoardTitle1.AnchorCenterTop();
		tBoardTitle1.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/slide_menu_frame/", "slide_menu", typeof(Texture2D)) as Texture2D);
		tBoardTitle1.SetLocationY(15);

		mMenuTab = mMenuBoard.AddView<PN_Button>("MenuTab");
		mMenuTab.SetTutorialThresold(eTutorialStatus.PlayedGacha);
		mMenuTab.depth = -10;
		mMenuTab.SetOnClickDelegate(OnClickDelegateTab);
		mMenuTab.se = -1;
		mMenuTab.AlignmentCenterTop ();
		mMenuTab.AnchorCenterTop ();
		mMenuTab.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/slide_menu_frame/", "slide_arrow", typeof(Texture2D)) as Texture2D);
		mMenuTab.SetLocationY(-36);
		mMenuTab.interaction.SetEnabled (true);
		// A click on the tab toggles the menu, while a flick can only open it.
		mMenuTab.SetOnFlickDelegate(OnFlickDelegateTab);

		//タブ下部でメニューを開閉できるように建てたボタン
		mTabButton = mMenuBoard.AddView<ZUIButton>( "MenuTabButton", "None");
		mTabButton.AlignmentCenterBottom();
		mTabButton.AnchorCenterBottom();
		mTabButton.SetLocationY(-278);
		// Same size as the tab arrow so both give the same hit area.
		mTabButton.SetSize(mMenuTab.GetSize());
		mTabButton.SetDepth(-0.1f);
		mTabButton.SetColor(0xffffffff);
		mTabButton.interaction.enabled = true;
		mTabButton.SetOnClickDelegate(OnClickDelegateTab);

		
		// Spans the title strip plus the tab's height, so the whole top edge acts as the tab.
		PN_Button tMenuButton = tBoardTitle1.AddView<PN_Button>("support", "None");
		tMenuButton.SetTutorialThresold(eTutorialStatus.PlayedGacha);
		tMenuButton.SetSize(tBoardTitle1.size.x,mMenuTab.size.y + tBoardTitle1.size.y );
		tMenuButton.AlignmentCenterBottom();
		tMenuButton.AnchorCenterBottom();
		tMenuButton.SetOnClickDelegate(OnClickDelegateTab);
		// Takes the tab's name so its clicks reach the "MenuTab" branch of OnClickDelegateTab.
		tMenuButton.name = mMenuTab.name;



		// ボタン
		mAtlasMenuButton = PN_Resources.Load("TextureNew/01.myhome/UI/menu_icon", "MenuIconAtlas", typeof(ZUIAtlas)) as ZUIAtlas;

		// ボタンの設置位置
		float tX = -483;
		int tI = 0;

		ZUIView tMenuButtonView = mMenuBoard.AddView<ZUIView>("Button View");
		//モードの数だけボタンを配置
		tMenuButtonView.AlignmentCenter();
		tMenuButtonView.AnchorCenter();
		tMenuButtonView.SetSize(mMenuBoard.size);
		tMenuButtonView.SetLocation(0, 50);

		// Keyed by the button names in mDicJumpScene; every such name needs an entry here or the
		// lookup when setting the atlas throws.
		mDicMenuIcon.Add("Deck", "btn_team");
		mDicMenuIcon.Add("Fusion","btn_composition");
		mDicMenuIcon.Add("Friend","btn_friend");
		mDicMenuIcon.Add("Shop", "btn_shop");
		mDicMenuIcon.Add("Invite", "btn_friend_request");
		mDicMenuIcon.Add("Privilege", "btn_campaign");
		mDicMenuIcon.Add("Option", "btn_option");
		mDicMenuIcon.Add("Other","btn_etc");

		foreach (KeyValuePair<PN_SceneManager.SCENE, string> tPair in mDicJumpScene){
			PN_Button tButton = tMenuButtonView.AddView<PN_Button>();
			tButton.SetTutorialThresold(eTutorialStatus.PlayedGacha);
			tButton.depth = tMenuButtonView.GetDepth();
			tButton.SetOnClickDelegate(OnClickDelegateMenuButton);
			tButton.se = -1;
			// The name is how OnClickDelegateMenuButton maps a click back to its scene.
			tButton.name = tPair.Value;
			tButton.SetAtlas(mAtlasMenuButton, mDicMenuIcon[tPair.Value], true);
			tButton.AlignmentCenterBottom();
			tButton.AnchorLeftBottom();
			tButton.SetLocation(tX, -220);


			// While Fusion is locked its button is disabled and shows the coming-soon texture;
			// Update re-enables it later.
			if(tPair.Value == "Fusion" && !PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.ManualFusion)){
				tButton.interaction.enabled = false;

				this.mLockedButton = tButton;
				this.mLockedButton.SetTexture(PN_CommonFactory.CreateCommingSoonTexture(eUnlockFactorCategory.ManualFusion));
			} else {
				tButton.interaction.enabled = true;
			}
			tX += 124;

			// Pads the collider so its height grows toward 220: a 100-high button gets (220 - 100)
			// / 4 = 30 on each side.
			float tMarginY = (220 - tButton.size.y) / 4;
			tButton.SetColliderScale(1.2f, 1f);
			tButton.SetColliderPadding(0, 0, tMarginY, tMarginY);

			tI++;
		}
		//Board展開
		var tMotion = ZUIMotion.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.4f;
		tMotion.location.enabled = true;
		tMotion.location.SetStart(0f, 150f);
		tMotion.location.SetEnd(0f, 0f);
		tMotion.location.delay = 0;
		tMotion.location.curve = ZUICurve.EaseIn;
		tMotion.location.place = ZUIPlace.RelativeAndReplace;
		mSlideMenuScreen.transition.Play(tMotion);

		// Starts closed with the overlay inactive.
		mStateOpen = false;
		this.mTabButton.interaction.enabled = true;
		mBlackScreen.SetActive(false);
	}

	/// <summary>
	/// Polled each frame; once Fusion unlocks the button is enabled and the reference dropped, so
	/// the check stops.
	/// </summary>
	public void Update(){
		if(!this.IsTutorialDisplayPemit){ return; }

		if(this.mLockedButton != null){
			if(PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.ManualFusion)){
				this.mLockedButton.interaction.enabled = true;
				this.mLockedButton = null;
			}
		}
	}
	
	/// <summary>
	/// Removes the screen with every child view at once.
	/// </summary>
	public void Destroy(){
		if(mSlideMenuScreen != null){
			GameObject.DestroyImmediate(mSlideMenuScreen.gameObject);
		}
	}

	/// <summary>
	/// 外的要因に合わせて、カメラの深度を設定し直す
	/// </summary>
	/// <param name="tDepth">T depth.</param>
	public void SetCameraDepth(int tDepth){
		//カメラ深度は順番が重要
		mSlideMenuScreen.cameraDepth = tDepth;
		Debug.Log("SetCameraDepth = " + tDepth);

	}

	#region メニューの動作とデリゲート
	
	/// <summary>
	/// If an opening is already running this call is ignored; if a closing is running it is
	/// stopped, including its nested bounce coroutines, and the opening starts from the current
	/// position.
	/// </summary>
	private void OpenMenu(){
		//途中でメニューを反対方向に動かす
		if(mPlayingMenuAnim){
			if(mStateOpen){ 
				mMenuBoard.StopAllCoroutines();
			} else { return; }
		}

		mBlackScreen.SetActive(true);
		mMenuBoard.StartCoroutine(IE_OpenMenu());
	}

	/// <summary>
	/// Runs a 10-unit pre-bounce, a 0.13-second slide to the open Y while the tab turns to 180,
	/// then three shrinking bounces of -4.5, 3 and -1.5; the flags mark it open only after all of
	/// these.
	/// </summary>
	private IEnumerator IE_OpenMenu(){
		mPlayingMenuAnim = true;
		mStateOpen = false;

		float tElapsedTime = 0f;
		float tEndTime = 0.13f;
		// Start Y and rotation are taken from the current values, so an opening that reverses a
		// half-done close continues from mid-way.
		float tStartPositionY = mMenuBoard.location.y;
		float tStartRot = mMenuTab.rotation;
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
		//上に開く
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, 10f, tStartPositionY));


		while(true){
			if(tElapsedTime >= tEndTime){
				mMenuBoard.SetLocationY(MENU_BOARD_OPEN_POS_Y);
				mMenuTab.SetRotation(180);
				break;
			}
			// Example: from 0 degrees at 0.065 of 0.13 seconds, 0 + 180 * 0.5 = 90.
			float tRot = tStartRot + ((180 - tStartRot) * tElapsedTime / tEndTime);
			mMenuTab.SetRotation(tRot);
			
			mMenuBoard.SetLocationY(Mathf.Lerp(tStartPositionY, MENU_BOARD_OPEN_POS_Y, tElapsedTime/tEndTime));
			yield return null;
			// Time is added after the frame yield, and the loop ends by snapping to the exact
			// target, since the last step may overshoot.
			tElapsedTime += Time.deltaTime;
		}

		//上にバウンディング
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, -4.5f, MENU_BOARD_OPEN_POS_Y));
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, 3, MENU_BOARD_OPEN_POS_Y));
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, -1.5f, MENU_BOARD_OPEN_POS_Y));



		mStateOpen = true;
		mPlayingMenuAnim = false;
	}

	//メニューのバウンド
	private IEnumerator IE_BoundMenu(float tTime,float tBoundSize, float tPos){
		float tElapsedTime = 0f;
		float tEndTime = tTime;
		while(true){
			if(tElapsedTime >= tEndTime){
				mMenuBoard.SetLocationY(tPos);
				break;
			}
			// Example: tTime 0.08 and 0.04 elapsed gives 90 degrees, sin 1, so Y is tPos +
			// tBoundSize.
			float tRot = 180 * tElapsedTime / tEndTime;// 180 度になるまで→ごきざみに増やしていく
			// The constant converts degrees to radians for Mathf.Sin.
			mMenuBoard.SetLocationY(tPos + (Mathf.Sin(0.017453292f * tRot) * tBoundSize));
			yield return null;
			tElapsedTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Mirror of OpenMenu: ignored while a close runs, and stops a running open before closing from
	/// the current position.
	/// </summary>
	private void CloseMenu(){
		//途中でメニューを反対方向に動かす
		if(mPlayingMenuAnim){
			if(!mStateOpen){
				mMenuBoard.StopAllCoroutines();
			} else { return; }
		}
		mMenuBoard.StartCoroutine(IE_CloseMenu());
	}
	
	/// <summary>
	/// Mirror of IE_OpenMenu with opposite bounce signs; the overlay goes inactive only after the
	/// last bounce.
	/// </summary>
	private IEnumerator IE_CloseMenu(){
		mPlayingMenuAnim = true;
		mStateOpen = true;
		float tElapsedTime = 0f;
		float tEndTime = 0.13f;
		float tStartPositionY = mMenuBoard.location.y;
		float tStartRot = mMenuTab.rotation;
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);

		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, -10f, tStartPositionY));

		while(true){
			if(tElapsedTime >= tEndTime){
				mMenuBoard.SetLocationY(MENU_BOARD_CLOSE_POS_Y);
				mMenuTab.SetRotation(0);
				break;
			}
			// Example: from 180 degrees at half time, 180 - 90 = 90.
			float tRot = tStartRot - (tStartRot * tElapsedTime / tEndTime);
			mMenuTab.SetRotation(tRot);
			
			mMenuBoard.SetLocationY(Mathf.Lerp(tStartPositionY, MENU_BOARD_CLOSE_POS_Y, tElapsedTime/tEndTime));
			yield return null;
			tElapsedTime += Time.deltaTime;
		}

		//下にバウンディング
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, 4.5f, MENU_BOARD_CLOSE_POS_Y));
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, -3, MENU_BOARD_CLOSE_POS_Y));
		yield return mMenuBoard.StartCoroutine(IE_BoundMenu(0.08f, 1.5f, MENU_BOARD_CLOSE_POS_Y));


		mBlackScreen.SetActive(false);
		mStateOpen = false;
		mPlayingMenuAnim = false;
	}
	
	#region デリゲート
	/// <summary>
	/// The tab and the support button toggle the menu; MenuTabButton only closes, including
	/// reversing an opening.
	/// </summary>
	private void OnClickDelegateTab(ZUIPointer p){
		if(!this.isSlideAnimEnable){return;}

		if(p.name == "MenuTab"){
			// Opens when closed and idle, or when a close is running (mStateOpen is true during a
			// close); otherwise, open and idle or opening, it closes.
			if((!mStateOpen && !mPlayingMenuAnim) || (mPlayingMenuAnim && mStateOpen)){ //メニュー閉じてる時 または メニュー開こうとしている時に OpenMenu
				OpenMenu();

			//メニューが開いていたら、メニューを閉じる
			} else {
				CloseMenu();
			}
		} else if (p.name == "MenuTabButton") {
			if(!mPlayingMenuAnim && mStateOpen){	//メニューの状態が開状態ならメニューを閉じる
				CloseMenu();
			}else if (mPlayingMenuAnim && !mStateOpen) { //メニュー閉じようとしている時
				CloseMenu();
			}
		}
	}
	private void PlayMenuAnimation(){
		
	}

	/// <summary>
	/// During an opening mStateOpen is still false, so a flick then reaches OpenMenu, which ignores
	/// it.
	/// </summary>
	private void OnFlickDelegateTab(ZUIPointer p){
		if(!this.isSlideAnimEnable){return;}

		if(p.name == "MenuTab"){
			if(mStateOpen){
				return;
			}
			OpenMenu();
		}
	}
	
	private void OnClickDelegateClose(ZUIPointer p){
		if(p.state != 0){ return; }
		if(p.name == "CloseButton" ){
			if(mStateOpen){
				PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
				CloseMenu();
			}
		}
	}
	/// <summary>
	/// A press on the overlay closes the menu when it is open and idle, or reverses an opening.
	/// </summary>
	private void OnPressDelegateClose(ZUIPointer p){
		if(!this.isSlideAnimEnable){return;}

		if(p.state == 0){
			if(p.name == "BlackScreen"){
				if((mStateOpen && !mPlayingMenuAnim) || (!mStateOpen && mPlayingMenuAnim)){
					CloseMenu();
				}
			}
			
		}
	}
	
	/// <summary>
	/// Finds the scene whose name matches the clicked button and sends its key as int, then plays
	/// the OK sound.
	/// </summary>
	private void OnClickDelegateMenuButton(ZUIPointer p){
		if(p.state != 0){ return; }
		
		foreach (KeyValuePair<PN_SceneManager.SCENE, string> tPair in mDicJumpScene){
			if(tPair.Value == "Guild"){
				continue;
			}
			if (p.name == tPair.Value) {
				mOnSlideMenuDelegate(((int)tPair.Key)); //遷移
				PN_SoundADX.PlaySE(PN_SoundADX.OK);
				break;
			}
		}
	}
	#endregion

	//Viewを双方向にスライドさせて削除する
	public void HideAnimation(bool flg,float delay){
		// Slides the whole screen from its place by 150 when flg is true or by -150 when false,
		// over 0.4 seconds after delay.
		var tMotion = ZUIMotion.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.4f;
		tMotion.location.enabled = true;
		if (flg) {
			tMotion.location.SetStart(0f, 0);
			tMotion.location.SetEnd(0f, 150f);
		} else {
			tMotion.location.SetStart(0f, 0);
			tMotion.location.SetEnd(0f, -150f);
		}
		tMotion.location.delay = delay;
		tMotion.location.curve = ZUICurve.EaseIn;
		tMotion.location.place = ZUIPlace.RelativeAndReplace;
		mSlideMenuScreen.transition.Play(tMotion);
	}
	#endregion
	
}
