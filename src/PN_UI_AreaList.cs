/*
 * Builds and drives a slide-down campaign area menu: a board that rests at a closed Y offset,
 * drops to an open offset with a short bounce when its tab is tapped or flicked, and carries a
 * horizontally scrolling list with a title panel followed by one panel per area record. Create
 * must run first, since the other members use the views it builds, and InitCampaignData must run
 * before list or button clicks arrive, because those handlers read the owner scene and invoke the
 * area-list delegate. Opening and closing run as coroutines on the board and share the mStateOpen
 * and mPlayingMenuAnim flags, which let a tap reverse an animation mid-flight. Tapping an area
 * panel scrolls the list to it before the owner is notified. IE_PlayUnlockAreaAnim replays clear
 * and unlock effects once per area, remembering progress in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class PN_UI_AreaList {

	private PN_Campaign_AreaScrollView mAreaScrollView;
	private ZUIScreen mSlideMenuScreen;
	private ZUIView mStageView;
	private ZUIImage mBlackScreen;
	private ZUIImage mMenuBoard;
	private PN_Button mMenuTab;
	private ZUIButton mTabButton;
	
	/// <summary>
	/// Gate for tab taps and flicks only; it starts false, so the tab does nothing until a caller
	/// sets it. OpenMenu and CloseMenu called directly do not check it.
	/// </summary>
	public bool isSlideAnimEnable;
	
	/// <summary>
	/// True once the board has finished opening, and held true for the whole of IE_CloseMenu; false
	/// during IE_OpenMenu and after a close completes. Together with mPlayingMenuAnim it tells
	/// which way a running animation is heading.
	/// </summary>
	private bool mStateOpen;
	/// <summary>
	/// True while an open or close coroutine runs, from its first line until its final bounce ends.
	/// </summary>
	private bool mPlayingMenuAnim = false;

	public delegate void OnSlideMenuDelegate(int tId);
	public delegate void OnAreaListDelegate(int tId);
	
	/// <summary>
	/// Filled by the scroll-list builder callback: the title panel first, then one panel per found
	/// scroll item in the enumeration order of PN_P_AreaData.hash.
	/// </summary>
	private List<PN_CampaignAreaPanel> mCampaignAreaPanels =
		new List<PN_CampaignAreaPanel>();

	
	/// <summary>
	/// Board Y offsets for the closed and open states; the coroutines read them on every run, so
	/// SetMenuBoardStyle takes effect on the next animation.
	/// </summary>
	private float MENU_BOARD_CLOSE_POS_Y = 266.0f;
	private float MENU_BOARD_OPEN_POS_Y = 110.0f;

	/// <summary>
	/// Must be set by InitCampaignData before any list or button click reaches the handlers, which
	/// read its input flags.
	/// </summary>
	private PN_Scene_0200_Campaign mOwner;



	/**
	 * @brief スライドメニューボードのサイズを取得
	 * バックボタン用手動adjust
	 */
	public ZUIImage menuBoard {
		get { return mMenuBoard; }
	}

	/**
	 * @brief スライドタブを取得
	 * バックボタン用手動adjust
	 */
	public ZUIImage menuTab {
		get { return mMenuTab; }
	}

	/**
	 * @brief   スライドメニューのデリゲートを取得/変更
	 */
	public OnSlideMenuDelegate onSlideMenuDelegate {
		get { return mOnSlideMenuDelegate; }
		set { mOnSlideMenuDelegate = value; }
	}
	private OnSlideMenuDelegate mOnSlideMenuDelegate;

	/**
	 * @brief スライドメニューのデリゲートを設定/変更
	 */
	public void SetOnSlideMenuDelegate(OnSlideMenuDelegate tOnSlideMenuDelegate)
	{
		this.onSlideMenuDelegate = tOnSlideMenuDelegate;
	}
	
	/**
	 * @brief		デプスを設定
	 */
	public void SetCameraDepth(int tDepth)
	{
		// Valid only after Create has built the screen.
		mSlideMenuScreen.cameraDepth = tDepth;
	}
	
	
	/**
	 * @brief   スライドメニュー生成
	 */
	public void Create(ZUIView tParent, int tCameraDepth, OnSlideMenuDelegate tDelegate)
	{
		// The two-argument Create sets depth 50, so this call then overrides it with the caller's
		// value.
		this.Create(tParent, tDelegate);
		this.SetCameraDepth(tCameraDepth);
	}

	/**
	 * @defgroup campaign_support  ストーリーページ機能
	 * @{
	 */
	
	/**
	 * @brief   ストーリースクロールリストのデリゲートを取得/変更
	 */
	public OnAreaListDelegate onAreaListDelegate {
		get { return mOnAreaListDelegate; }
		set { mOnAreaListDelegate = value; }
	}
	private OnAreaListDelegate mOnAreaListDelegate;
	
	/// <summary>
	/// Both values are used by OnClickDelegate, OnClick and IE_PushAreaPanel.
	/// </summary>
	public void InitCampaignData(PN_Scene_0200_Campaign tOwner, OnAreaListDelegate tDelegate)
	{
		this.mOwner = tOwner;
		this.mOnAreaListDelegate = tDelegate;
	}

	/* ================================= */
	/*                                   */
	/* スライドメニュー                  */
	/*                                   */
	/* ================================= */
	/**
	 * @brief   スライドメニュー生成
	 */
	public void Create(ZUIView tParent, OnSlideMenuDelegate tDelegate)
	{
		mOnSlideMenuDelegate = tDelegate;
		
		mStageView = tParent;
		// Full-play-screen layer holding the whole menu; throwToParent false keeps its input from
		// passing to the parent view.
		mSlideMenuScreen = tParent.AddView<ZUIScreen>("SlideMenuScreen");
		mSlideMenuScreen.SetSize(PN_SceneManager.GetPlayScreenSize());
		mSlideMenuScreen.cameraDepth = 50f;
		mSlideMenuScreen.targetLayerEnabled = true;
		mSlideMenuScreen.SetBackgroundColor(0x00000000);
		mSlideMenuScreen.interaction.throwToParent = false;
		
		/* 背景スクリーン */
		mBlackScreen = mSlideMenuScreen.AddView<ZUIImage>("BlackScreen");
		mBlackScreen.AlignmentLeftTop();
		mBlackScreen.AnchorLeftTop();
		mBlackScreen.SetSize(mSlideMenuScreen.GetSize());
		// Translucent dimmer (alpha 0x88) behind the board; it starts inactive, is shown by
		// OpenMenu and is hidden at the end of IE_CloseMenu.
		mBlackScreen.SetDepth(-0.1f);
		mBlackScreen.SetColor(0x88000000);
		mBlackScreen.interaction.enabled = false;
		mBlackScreen.SetOnPressDelegate(OnPressDelegateClose);
		
        /* メニューボード */
		mMenuBoard = mSlideMenuScreen.AddView<ZUIImage>("MenuBoard");
        mMenuBoard.AlignmentCenter();
        mMenuBoard.AnchorCenterTop();
		mMenuBoard.SetTexture((Texture)PN_Resources.Load("TextureNew/00.common/UI/slide_menu_frame/", "menu_frame", typeof(Texture2D)));
		// The board starts at the closed offset; Create ends with mStateOpen false to match.
		mMenuBoard.SetLocation(0f, MENU_BOARD_CLOSE_POS_Y);
		mMenuBoard.SetDepth(-1.0f);
		mMenuBoard.SetBorder(0, 0, 142, 220);
		mMenuBoard.SetSize(1200.0f, 370.0f);
		mMenuBoard.interaction.enabled = true;
		mMenuBoard.interaction.throwToParent = false;
		mMenuBoard.SetColliderPadding(0f,0f,-64f,0f);

		ZUIImage tTitle = mMenuBoard.AddView<ZUIImage>("MenuTitle");
		tTitle.AlignmentCenterTop();
        tTitle.AnchorCenterTop();
		tTitle.SetTexture((Texture)PN_Resources.Load("TextureNew/00.common/UI/slide_menu_frame/", "slide_area", typeof(Texture2D)));
		tTitle.SetLocationY(15.0f);
        
        /* メニュータブ */
		mMenuTab = mMenuBoard.AddView<PN_Button>("MenuTab");
		mMenuTab.SetTutorialThresold (eTutorialStatus.PlayedGacha);
		mMenuTab.depth = -10f;
		// Taps on the tab go to OnClickDelegateTab and flicks to OnFlickDelegateTab.
		mMenuTab.SetOnClickDelegate(OnClickDelegateTab);
		mMenuTab.se = -1;
		mMenuTab.AlignmentCenterTop();
		mMenuTab.AnchorCenterTop();
		mMenuTab.SetTexture((Texture)PN_Resources.Load("TextureNew/00.common/UI/slide_menu_frame/", "slide_arrow", typeof(Texture2D)));
		mMenuTab.SetLocationY(-36f);
		mMenuTab.interaction.SetEnabled(true);
		mMenuTab.SetOnFlickDelegate(OnFlickDelegateTab);

		// メニューボタン隠し用ボタン
		mTabButton = mMenuBoard.AddView<ZUIButton>("MenuTabButton","None");
		// Second target for OnClickDelegateTab under the name MenuTabButton, a branch that can
		// only close the menu; it is sized to match the tab.
		mTabButton.AlignmentCenterBottom();
		mTabButton.AnchorCenterBottom();
		mTabButton.SetLocationY(-278.0f);
		mTabButton.SetSize(this.mMenuTab.GetSize());
		mTabButton.SetDepth(-0.1f);
		mTabButton.SetColor(0xFFFFFFFF);
		mTabButton.interaction.enabled = true;
		mTabButton.SetOnClickDelegate(OnClickDelegateTab);

		PN_Button touch_area = tTitle.AddView<PN_Button>("support","None");
		touch_area.SetTutorialThresold (eTutorialStatus.PlayedGacha);
		touch_area.SetSize(tTitle.size.x,mMenuTab.size.y + tTitle.size.y);
        touch_area.AlignmentCenterBottom();
		touch_area.AnchorCenterBottom();

	 	touch_area.SetOnClickDelegate(this.OnClickDelegateTab);
		// Takes the tab's name so OnClickDelegateTab, which branches on p.name, treats taps on
		// this larger area around the title like taps on the tab itself.
		touch_area.name = mMenuTab.name;

		ZUIView buttonView = mMenuBoard.AddView<ZUIView>("Button View");
		buttonView.AlignmentCenter();
		buttonView.AnchorCenter();
		buttonView.SetSize(mMenuBoard.size);
		buttonView.SetLocation(0f, 50f);
        
		/* アップスクリーン */
		ZUIScreen upperScreen = mMenuBoard.AddView<ZUIScreen>("Upper Screen");
		// CreateScrollList looks this screen up by the name "Upper Screen" under the board, so it
		// must be created before that call and keep this name.
		upperScreen.AlignmentCenterTop();
		upperScreen.AnchorCenterTop();
		upperScreen.SetSize(tParent.size);
		upperScreen.cameraDepth = 50f;
		upperScreen.targetLayerEnabled = true;
		upperScreen.SetScale(0.9f);
		upperScreen.SetBackgroundColor(0x00000000);
		
		// Entry motion for the whole menu screen: it moves from a relative offset of (0, 150) back
		// to (0, 0) over 0.4 s with ease-in.
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.4f;
		tMotion.location.enabled = true;
		tMotion.location.SetStart(0.0f, 150.0f);
		tMotion.location.SetEnd(0.0f, 0.0f);
		tMotion.location.delay = 0.0f;
		tMotion.location.curve = ZUICurve.EaseIn;
		tMotion.location.place = ZUIPlace.RelativeAndReplace;
		mSlideMenuScreen.transition.Play(tMotion);
		
		/* tabスクリーン */
		ZUIScreen tabScreen = mMenuBoard.AddView<ZUIScreen>("Bottom Screen");
		tabScreen.AlignmentCenterBottom();
		tabScreen.AnchorCenterBottom();
		tabScreen.SetSize(tParent.size);
		tabScreen.cameraDepth = 50f;
		tabScreen.SetLocationY(-36.0f);
		tabScreen.targetLayerEnabled = true;
		tabScreen.SetBackgroundColor(0x00000000);

		/* ストーリー画面に戻るボタン */
		PN_Button backButton = tabScreen.AddView<PN_Button>("Back Button");
		backButton.depth = tabScreen.GetDepth();
		// Back and NewStage both route to OnClick, which tells them apart by the identity set
		// below.
		backButton.SetOnClickDelegate(OnClick);
		backButton.se = PN_SoundADX.Cancel;
		backButton.SetTexture((Texture)PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D);
		backButton.SetLocationX(4f);
		backButton.AlignmentLeftBottom();
		backButton.AnchorLeftBottom();
		backButton.SetIdentity("Back");
		backButton.SetColliderScale(1.4f);

		/* 最新エリアに戻る */
		PN_Button newStageButton = tabScreen.AddView<PN_Button>("NewStage Button");
		newStageButton.depth = tabScreen.GetDepth();
		newStageButton.SetOnClickDelegate(OnClick);
		newStageButton.se = PN_SoundADX.OK;
		newStageButton.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "btn_lastarea", typeof(Texture2D)) as Texture2D);
		newStageButton.SetLocationX(-4f);
		newStageButton.AlignmentRightBottom();
		newStageButton.AnchorRightBottom();
		newStageButton.SetIdentity("NewStage");
		newStageButton.SetColliderScale(1.4f);
			
		/* スクロールリスト生成 */
		CreateScrollList();
		
		// Closed, idle state to match the board's closed position; the dimmer stays hidden until
		// OpenMenu.
		mStateOpen = false;
		mTabButton.interaction.enabled = true;
		mBlackScreen.SetActive(false);
	}

	/**
	 * @brief		スライドバーの開閉部分の変更
	 */
	public void SetMenuBoardStyle(float tOpenPos, float tClosePos, Vector2 tSize)
	{
		// Replaces both stop positions and moves the board to the new closed offset at once; the
		// open and animating flags are left as they are.
		MENU_BOARD_CLOSE_POS_Y = tClosePos;
		MENU_BOARD_OPEN_POS_Y = tOpenPos;
		
		mMenuBoard.SetLocation(0.0f, MENU_BOARD_CLOSE_POS_Y);
		mMenuBoard.SetSize(tSize);
	}
	
	/// <summary>
	/// MenuTab toggles: it opens when idle and closed or while a close runs (mStateOpen is true
	/// during IE_CloseMenu), and otherwise calls CloseMenu, which ignores the call if a close is
	/// already running. MenuTabButton only closes, when idle and open or while an open runs. Other
	/// names are ignored.
	/// </summary>
	private void OnClickDelegateTab(ZUIPointer p)
	{
		// スライドアニメーションできない状態ならタップ処理しない
		if(!this.isSlideAnimEnable)
			return;
		
		if(p.name == "MenuTab")
		{
			// 閉じてるか、閉じてる途中に開こうとしたら開く
			if((!this.mStateOpen && !this.mPlayingMenuAnim) ||
				(this.mPlayingMenuAnim && this.mStateOpen))
			{
				this.OpenMenu();
				return;
			}
			this.CloseMenu();
		}
		else if (p.name == "MenuTabButton"){
			// 閉じてるか、開く途中で開いてたら閉じる
			if((!this.mPlayingMenuAnim && this.mStateOpen) ||
				(this.mPlayingMenuAnim && !this.mStateOpen))
			{
				this.CloseMenu();
				return;
			}
		}
	}
	
	/**
	 * @brief   スライドバーのフリック処理
	 * @param   p   ポインタ
	 */
	private void OnFlickDelegateTab(ZUIPointer p)
	{
		// スライドアニメーションできない状態ならスライド処理しない
		if(!this.isSlideAnimEnable)
			return;
		
		// Flicks only open. During an open mStateOpen is still false, so this reaches OpenMenu,
		// which returns without restarting.
		if(p.name == "MenuTab" && !this.mStateOpen)
		{
			this.OpenMenu();
		}
	}
	
	/**
	 * @brief   スライドを閉じる処理
	 * @param   p   ポインタ
	 * @return  なし
	 */
	private void OnPressDelegateClose(ZUIPointer p)
	{
	}
	
	/**
	 * @brief スライドバーの開閉ボタンをタップしたときの処理呼び出し
	 */
	public void OpenMenu()
	{
		// A running close is cancelled so the open starts from wherever the board and tab stopped;
		// a running open is left alone. StopAllCoroutines on the board also ends any bounce in
		// progress, since every menu coroutine is started on mMenuBoard.
		if (mPlayingMenuAnim) {
			if (mStateOpen) {
				mMenuBoard.StopAllCoroutines();
			} else {
				return;
			}
		}
		// The dimmer fades in at the start of each open and is deactivated again only at the end
		// of IE_CloseMenu.
		mBlackScreen.SetActive (true);
		PN_Motion.FadeIn(this.mBlackScreen, 0f, 0.2f);
		
		this.mMenuBoard.StartCoroutine(this.IE_OpenMenu());
	}
	private IEnumerator IE_OpenMenu() {
		// mStateOpen stays false until the last bounce, so a tab tap or CloseMenu during the open
		// reverses it instead of restarting it.
		this.mPlayingMenuAnim = true;
		this.mStateOpen = false;
		
		float tElapsedTime = 0f;
		float tEndTime = 0.13f;
		// Starting from the current pose lets an interrupted close turn back smoothly: if it
		// stopped with the tab at 90 degrees, the tab rotates from 90 to 180.
		float tStartPositionY = mMenuBoard.location.y;
		float tStartRot = mMenuTab.rotation;

		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
		
		// Sequence: a 0.08 s hump of +10 at the start position, a 0.13 s slide to the open offset,
		// then three 0.08 s bounces of -4.5, +3 and -1.5, about 0.45 s in all.
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, +10.0f, tStartPositionY));
		
		while(true)
		{
			// The last step snaps exactly to the open offset and 180 degrees, since frame times
			// rarely land on tEndTime.
			if (tElapsedTime >= tEndTime) {
				mMenuBoard.SetLocationY (MENU_BOARD_OPEN_POS_Y);
				mMenuTab.SetRotation (180f);
				break;
			}
			
			// Linear in time; from a start of 0 the tab reads 90 degrees at 0.065 s of the 0.13 s
			// slide.
			float tRot = tStartRot + (180f - tStartRot) * tElapsedTime / tEndTime;
			
			mMenuTab.SetRotation(tRot);
			mMenuBoard.SetLocationY(Mathf.Lerp(tStartPositionY, MENU_BOARD_OPEN_POS_Y, tElapsedTime/tEndTime));
			
			yield return null;
			
			// Time is added after the yield, so the first frame draws the start pose.
			tElapsedTime += Time.deltaTime;
		}
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, -4.5f, MENU_BOARD_OPEN_POS_Y));
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, +3.0f, MENU_BOARD_OPEN_POS_Y));
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, -1.5f, MENU_BOARD_OPEN_POS_Y));
		
		// Set only after the last bounce, so both flags change together at the very end.
		this.mStateOpen = true;

		this.mPlayingMenuAnim = false;
	}
	
	/**
	 * @brief   弾み
	 * @param   tTime       処理時間
	 * @param   tBoundSize  弾み幅
	 * @param   tPos        位置
	 */
	IEnumerator IE_BoundMenu(float tTime, float tBoundSize, float tPos)
	{
		// Offsets the board by half a sine wave: the angle runs 0 to 180 degrees over tTime, so
		// the board rises from tPos to tPos + tBoundSize at the midpoint and returns. For size 10
		// and tPos 266 it sits at 276 at 0.04 s of 0.08 s and back at 266 at the end; a negative
		// size dips instead.
		float tElapsedTime = 0f;
		float tEndTime = tTime;
		
		while(true)
		{
			if(tElapsedTime >= tEndTime)
			{
				this.mMenuBoard.SetLocationY(tPos);
				break;
			}
			
			float tRot = 180f * tElapsedTime / tEndTime;
			
			this.mMenuBoard.SetLocationY(tPos + Mathf.Sin(Mathf.Deg2Rad * tRot) * tBoundSize);
			
			yield return null;
			tElapsedTime += Time.deltaTime;
		}
	}
	
	/**
	 * @brief スライドバーの開閉基点を上に移動
	 */
	public void CloseMenu() {
		// Mirror of OpenMenu: a running open is cancelled and reversed from its current pose,
		// while a running close is left to finish.
		if (mPlayingMenuAnim) {
			if (!mStateOpen) {
				mMenuBoard.StopAllCoroutines ();
			} else {
				return;
			}
		}
		// The dimmer fades out now but is deactivated only when IE_CloseMenu completes.
		PN_Motion.FadeOut (mBlackScreen, 0f, 0.2f);
		// メニュー閉じるコルーチン呼び出し
		mMenuBoard.StartCoroutine (IE_CloseMenu ());
	}
	
	/**
	 * @brief   スライドメニューが閉じる
	 * @return  なし
	 */
	private IEnumerator IE_CloseMenu() {
		this.mPlayingMenuAnim = true;
		// mStateOpen is held true for the whole close so OpenMenu and a MenuTab tap see a close in
		// progress and can reverse it.
		this.mStateOpen = true;
		
		float tElapsedTime = 0f;
		float tEndTime = 0.13f;
		float tStartPositionY = mMenuBoard.location.y;
		float tStartRot = mMenuTab.rotation;
		
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, -10.0f, tStartPositionY));
	
		while(true)
		{	
			if(tElapsedTime >= tEndTime)
			{
				this.mMenuBoard.SetLocationY(MENU_BOARD_CLOSE_POS_Y);
				this.mMenuTab.SetRotation(0f);
				break;
			}
			
			// Rotation scales linearly from its start to 0; from 180 it reads 90 at 0.065 s.
			float tRot = tStartRot - tStartRot * tElapsedTime / tEndTime;
			
			this.mMenuTab.SetRotation(tRot);
			this.mMenuBoard.SetLocationY(Mathf.Lerp(tStartPositionY, MENU_BOARD_CLOSE_POS_Y, tElapsedTime/tEndTime));
			
			yield return null;
			
			tElapsedTime += Time.deltaTime;
		}
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, +4.5f, MENU_BOARD_CLOSE_POS_Y));
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, -3.0f, MENU_BOARD_CLOSE_POS_Y));
		
		yield return this.mMenuBoard.StartCoroutine(
			this.IE_BoundMenu(0.08f, +1.5f, MENU_BOARD_CLOSE_POS_Y));
		
		// Deactivated only after the last bounce, so the dimmer stays behind the board for the
		// whole close.
		this.mBlackScreen.SetActive(false);
		
		this.mStateOpen = false;
		this.mPlayingMenuAnim = false;
	}
	
	/**
	 * @brief スクロールリスト生成
	 */
	private void CreateScrollList()
	{
		// The scroll view component sits on a plain GameObject parented to the board, so it moves
		// with the board as it opens and closes.
		GameObject tScrollObj = new GameObject ("Scroll Object");
		
		tScrollObj.AddComponent<PN_Campaign_AreaScrollView> ();
		
		tScrollObj.transform.parent = mMenuBoard.transform;
		
		PN_Campaign_AreaScrollView tScrollList = tScrollObj.GetComponent< PN_Campaign_AreaScrollView> ();
		
		mAreaScrollView = tScrollList;// リストの取得
		
		// One scroll item and one background page per entry in PN_P_AreaData.hash, plus one for the
		// title: the builder callback below fills item 0 with the title panel and the rest with area panels.
		int tMaxAreaNo = PN_P_AreaData.hash.Count;//取得上限メインエリア数
		
		Vector2 tScrollViewSize = new Vector2 (394.0f, 274.0f);
		int tInterval = 328;
		float tMinSize = 0.8f;		//選択しているチャプター以外のスケールを指定
		// Default item for Init, taken from the player's current area number.
		int tDefaultIndex = PN_Player.currentAreaNo;
		
		ZUIScreen tScrollScreen = this.mMenuBoard.AddView<ZUIScreen>("Scroll Screen", "2D");
		tScrollScreen.AlignmentCenterTop();
		tScrollScreen.AnchorCenterTop();
		tScrollScreen.SetSize(mSlideMenuScreen.size.x, 336.0f);
		tScrollScreen.SetLocation(0f, 70f);
		tScrollScreen.colorFill = false;
		tScrollScreen.cameraDepth = 50f;
		tScrollScreen.targetLayerEnabled = true;
		tScrollScreen.SetBackgroundColor(0x00000000);
		tScrollScreen.interaction.throwToParent = false;

		// Finds the screen built in Create by name; it holds the background pages.
		ZUIScreen tUpperScreen = ((ZUIScreen)mMenuBoard.transform.Find ("Upper Screen").GetComponent<ZUIScreen>());
		
		ZUIView tPicBoard = tUpperScreen.AddView<ZUIView>("Pic Board");
		tPicBoard.AlignmentCenterBottom ();
		tPicBoard.AnchorCenterBottom ();
		tPicBoard.SetLocation (0f, -130f);

		//ここから
		int tPosX = 0;
		// Pages are counted like the scroll items: one per area record plus one.
		for (int i = 0; i < tMaxAreaNo + 1; i++) 
		{
			ZUIImage tBackImage = tPicBoard.AddView<ZUIImage>("Pic Back_"+i);
			
			tBackImage.AlignmentLeftCenter();
			tBackImage.AnchorCenter();
			tBackImage.identity = "Pic Back_"+i;
			tBackImage.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "page_base_1", typeof(Texture)) as Texture);
			tBackImage.SetLocation(tPosX, 0f);
			tBackImage.SetDepth(-10f);
			// Background pages are laid 30 apart. The board width is the span from the first page
			// to the last, so with 5 pages it is 120.
			tPosX += 30;
		}
		tPicBoard.SetSize ((float)(tPosX - 30), 100f);
		//ここまで
		int tAreaIndex = 0;
		// Item count is records plus one for the title slot; the callback expects scroll items
		// named "Item-N" under ScrollView/- ContentView inside tScrollScreen.
		tScrollList.Init(
			tScrollScreen, 
			tUpperScreen,
			tMaxAreaNo + 1,
			tScrollViewSize,
			tInterval,
			tMinSize,
			tDefaultIndex,
			delegate() {
			//先頭に戦友募集終了パネル
			ZUIView tContentView = ((ZUIView)tScrollScreen.transform.Find("ScrollView/- ContentView/Item-" + tAreaIndex ).GetComponent<ZUIView>());
			PN_CampaignTitleOpPanel tChapterView = tContentView.AddView<PN_CampaignTitleOpPanel>("OpPanel" );
			tChapterView.AlignmentCenter();
			tChapterView.AnchorCenter();
			tChapterView.Initialize (null, this.OnClickDelegate, null, null);

			mCampaignAreaPanels.Add(tChapterView);

			// tAreaIndex is captured by the callback and advanced only when a panel is placed, so
			// area panels fill items 1, 2 and onward in order.
			tAreaIndex++;
			
			foreach(KeyValuePair<int,PN_P_AreaData> dat in PN_P_AreaData.hash)
			{
				//エリアデータパネルを表示に必要なエリアデータを取得
				PN_P_AreaData tAreaData =  dat.Value;
				// A missing item is skipped without using up an index.
				if (tScrollScreen.transform.Find("ScrollView/- ContentView/Item-" + tAreaIndex) != null)
				{
					ZUIView tChapterContentView = ((ZUIView)tScrollScreen.transform.Find("ScrollView/- ContentView/Item-" + tAreaIndex ).GetComponent<ZUIView>());
					PN_CampaignAreaPanel tChapterPanel = tChapterContentView.AddView<PN_CampaignAreaPanel>("Area1");
					tChapterPanel.AlignmentCenter();
					tChapterPanel.AnchorCenter();
					tChapterPanel.Initialize(tAreaData, this.OnClickDelegate ,mStageView, mSlideMenuScreen);
					tAreaIndex++;
					
					mCampaignAreaPanels.Add(tChapterPanel);
				}
			}
		});
		
	}
	
	/**
	 * @brief   エリアスクロール演出再生
	 * @return  コルーチン
	 */
	public IEnumerator IE_PlayUnlockAreaAnim()
	{
		// Scrolling stays locked during the sequence and is enabled again on every exit path.
		mAreaScrollView.scrollView.scrollingEnabled = false;
		
		this.OpenMenu();
		
		yield return new WaitForSeconds(0.1f);
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so on first run every area id above 0
		// qualifies here and in the unlock check below.
		int tLastClearAreaId = PlayerPrefs.GetInt("CLEAR_AREA_ANIM_ID_KEY");
		
		PN_P_AreaData tAreaData = PN_P_AreaData.GetLastClearAreaData();
		
		// Plays the clear effect only on the panel of the last cleared area, and only if its
		// masterId is above the stored one; the id is stored afterwards so the effect is not
		// replayed.
		foreach(PN_CampaignAreaPanel tPanel in this.mCampaignAreaPanels)
		{
			if(tPanel.areaData == null)
				continue;
			
			if(tPanel.areaData.masterId <= tLastClearAreaId)
				continue;
			
			if(tAreaData == null)
				continue;
			
			if(tPanel.areaData.masterId == tAreaData.masterId)
			{
				yield return PN_SceneManager.GetInstance().StartCoroutine(tPanel.IE_PlayClearAnim());
				PlayerPrefs.SetInt("CLEAR_AREA_ANIM_ID_KEY", tPanel.areaData.masterId);
				break;
			}
		}
		
		int tNewId = PN_P_AreaData.GetNewAreaId();
		
		// A new area id of 1 ends the sequence here without any unlock effect.
		if(tNewId == 1)
		{
			mAreaScrollView.scrollView.scrollingEnabled = true;
			yield break;
		}
		
		int tLastUnlockId = PlayerPrefs.GetInt("UNLOCK_AREA_ANIM_ID_KEY");
		
		// The unlock effect for this id, or a later one, was already shown.
		if(tNewId <= tLastUnlockId)
		{
			mAreaScrollView.scrollView.scrollingEnabled = true;
			yield break;
		}
		
		// Scrolls toward the next icon before the unlock effect plays; both run on the scene
		// manager's coroutine host.
		yield return PN_SceneManager.GetInstance().StartCoroutine(mAreaScrollView.IE_MoveRightIcon());
		
		foreach(PN_CampaignAreaPanel tPanel in this.mCampaignAreaPanels)
		{
			if(tPanel.areaData == null)
				continue;
			
			if(tPanel.areaData.masterId <= tLastUnlockId)
				continue;
			
			if(tPanel.areaData.masterId == tNewId)
			{
				yield return PN_SceneManager.GetInstance().StartCoroutine(tPanel.IE_PlayUnlockAnim());
				// Stored only after the effect finishes, so an interrupted effect plays again next
				// time.
				PlayerPrefs.SetInt("UNLOCK_AREA_ANIM_ID_KEY", tPanel.areaData.masterId);
				break;
			}
		}
		
		mAreaScrollView.scrollView.scrollingEnabled = true;
	}
	
	/**
	 * @brief   クリックデリゲート
	 */
	private void OnClickDelegate(ZUIPointer p) {
		// 無関係のボタンならブロックしない
		if (p.state != (int)ZUIClickType.Always)
			return;
		
		if(!this.mOwner.isInputEnabled)
			return;
		
		// Raised here and cleared by IE_PushAreaPanel once the scroll to the tapped panel ends.
		mOwner.inputForceBlock = true;
		
		// Panel identities must parse as integers, or int.Parse throws FormatException; the number
		// is the area's master ID handed on to the delegate.
		int tId = int.Parse (p.identity);
		this.mSlideMenuScreen.StartCoroutine(this.IE_PushAreaPanel(tId));
	}
	
	/**
	 * @brief	ボタンクリック処理
	 */
	private void OnClick(ZUIPointer p) 
	{
		// 無関係のボタンならブロックしない
		if (p.state != (int)ZUIClickType.Always)
			return;
		
		if(!this.mOwner.isInputEnabled)
			return;
		
		if(p.identity.Equals("Back"))
		{
			// Back closes only when mStateOpen is true; during an open it is false, so Back does
			// nothing then.
			if(this.mStateOpen)
			{
				this.CloseMenu();
			}
		}
		else if(p.identity.Equals("NewStage"))
		{
			// NewStage hands the newest area id to the area-list delegate without moving the
			// scroll list.
			mOnAreaListDelegate.Invoke(PN_P_AreaData.GetNewAreaId());
		}
	}
	
	/**
	 * @brief   エリアパネルタップ演出
	 * @param   tId     タップしたエリアのマスターID
	 * @return  なし
	 */
	private IEnumerator IE_PushAreaPanel(int tId)
	{
		// Waits for the list to scroll to the tapped id before unblocking input and notifying the
		// delegate.
		yield return PN_SceneManager.GetInstance().StartCoroutine(mAreaScrollView.IE_MoveIconByIndex(tId));
		
		this.mOwner.inputForceBlock = false;
		
		mOnAreaListDelegate.Invoke(tId);
	}
	/** @} */
}
