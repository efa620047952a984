/*
 * Runs the friend screen. OnAwake builds the fixed UI, and MakeBaseFrameView starts IE_Network,
 * which fetches the friend list into mFriendList. MakeFriendFrame then lays out one 260-wide frame
 * per player in a horizontal scroll view, plus a toolbar of visit, apply and like buttons for the
 * player held in PN_NetFriendOutput.selectedFriend. The tabs, the name search, the recommendation
 * search and the Bluetooth search each refetch through PN_NetFriendAPI, destroy the old frames,
 * reapply the active sort with SortListFromStatus and rebuild. OnMove ties scrolling to selection,
 * paging and the toolbar fade. mSearching and mInitializeProcessingAPI are shared busy flags that
 * make many handlers return early while a request runs, and OnFixedUpdate leaves the scene only
 * after mNextScene is set and no tab or initial load is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// フレンドメインクラス
public class PN_Scene_0700_Friend : PN_SceneController
{
	// リストのフレームサイズ
	const float mFrameSize = 260;

	/// <summary>
	/// Prefix for frame view names; MakeFriendFrame appends the player index, giving names such as
	/// FriendFrame_0 and FriendFrame_1.
	/// </summary>
	const string mFriendFrameNameBase = "FriendFrame_";

	/// <summary>
	/// Same folder as the hard-coded tab paths that the tab helpers pick while mFriendAll is true.
	/// </summary>
	const string mTabPathFriendAll = "Textures/_Scene_10_Shop/Shop/";
	/// <summary>
	/// Same folder as the tab paths the tab helpers pick while mFriendAll is false, that is, while
	/// the request tab is active.
	/// </summary>
	const string mTabPathFriendReqesting = "Textures/_Scene_10_Shop/Gacha/";

	// トグル式ソートボタン
	PN_04_ToggleButton mSort01Button = new PN_04_ToggleButton();
	/// <summary>
	/// Orders by player.level, while mSort01Button orders by player.id. When both report toggled
	/// on, SortListFromStatus gives mSort01Button priority.
	/// </summary>
	PN_04_ToggleButton mSort02Button = new PN_04_ToggleButton();
	
	// フレンドフレーム管理リスト
	List<ZUIView> mFriendFrameList = new List<ZUIView>();
	
	/// <summary>
	/// True while the all-friends tab is shown and false while the request tab is shown. It changes
	/// only after the matching tab request succeeds, and MakeTabUI then redraws both tabs from it.
	/// </summary>
	bool mFriendAll = true;
	
	/// <summary>
	/// One-based page number sent with the name search. The search entry points reset it to 1, and
	/// dragging past either end in OnMove moves it up or down by one.
	/// </summary>
	int mFriendPageNumber = 1;

	// 次へ進む状態監視
	bool mNextPage;

	/// <summary>
	/// Set by IE_NetworkAPIRecommend and cleared by the name search and the tab loads. While it is
	/// set, dragging past either end reloads recommendations instead of paging.
	/// </summary>
	bool mReccomendSearchMode = false;
	/// <summary>
	/// Search busy flag: most input handlers return early while it is set, and OnMove ignores
	/// scroll events. It is set by the initial load, the name, recommendation and Bluetooth
	/// searches, and each exit path of those coroutines clears it again.
	/// </summary>
	bool mSearching = false;

	/// <summary>
	/// True during the initial load and the tab loads. It blocks both tab buttons and holds back
	/// the scene change in OnFixedUpdate until the load ends.
	/// </summary>
	bool mInitializeProcessingAPI;

	/// <summary>
	/// Toolbar buttons indexed by FRIEND_BTN (0 visit, 1 apply, 2 like). SetToolbarButton fills
	/// three of the four slots and leaves the fourth null, which SetToolBtnEnable skips.
	/// </summary>
	PN_Button[] mFriendButton = new PN_Button[4];

	/// <summary>
	/// Index of the frame treated as selected. It comes either from a tap or from the scroll
	/// position through GetSelectedScrollViewIndex.
	/// </summary>
	int mSelectedIndex;
	/// <summary>
	/// Server display_limit for one page; FriendNextPageProcessing and FriendPrevPageProcessing
	/// derive the right-edge offset from it.
	/// </summary>
	int mSearchMaxCount;

	/// <summary>
	/// Player ids liked during this scene. SetToolbarButton greys the like button for them, so
	/// rebuilding the toolbar keeps the button disabled.
	/// </summary>
	List<int> mLikeFriendID = new List<int>();
	/// <summary>
	/// Player ids sent a friend application during this scene. SetToolbarButton shows the applied
	/// sprite and disables the apply button for them.
	/// </summary>
	List<int> mApplyFriendID = new List<int>();

	// タッチフラグ
	bool mFriendClick;

	// ツールバー表示UI用クリッパー
	ZUIAtlas mFriendToolbarAtlas = null;
	
	// フレンドリストの背景
	ZUIScreen mFooterScreen;

	/// <summary>
	/// Separate screen for the toolbar, at camera depth 12 over the footer screen's 10.
	/// MakeFriendToolbar recreates it, and DestroyFriendFrame removes it.
	/// </summary>
	ZUIScreen mToolBarScreen;

	// フレームのベース背景
	ZUIImage mFrameBG;

	// SkyrinkTempから抜粋
	ZUIScrollView mScrollView;
	/// <summary>
	/// Toolbar background image. SetToolbarButton parents the buttons to it and spaces them by its
	/// width.
	/// </summary>
	ZUIImage		mFrameView;
	ZUIView			mContents;

	// 空振り画像
	ZUIImage mNaviChara;

	/// <summary>
	/// Search text field; IE_NetworkAPI sends its text together with mFriendPageNumber.
	/// </summary>
	ZUITextField mPlayerNameBox;

	/// <summary>
	/// Toolbar container whose alpha drives the fade logic: 1 means fully shown, 0 means hidden and
	/// ready for a rebuild in OnMove, and values in between mean a fade is running.
	/// </summary>
	ZUIView mToolView;

	/// <summary>
	/// Last list received from the server. The sort paths replace search_players with a reordered
	/// array, and IE_FriendsGetAPI sets the list to null when the Bluetooth search finds nobody.
	/// </summary>
	public PN_NetFriendAllData mFriendList = null;

	// スクロール中に初期画像の位置を移動させるため, 移動前の位置を退避
	float mScrollPos;

	// タブ画像
	ZUIImage mTabFriendAllImage;
	/// <summary>
	/// Both tab images are rebuilt by MakeTabUI. The active tab gets depth -1 and lies over the
	/// other tab at depth 0.
	/// </summary>
	ZUIImage mTabRequestingImage;

	// Bluetoothラッパクラス
	PN_BlueToothLeWrapingProject_N mBlueToothWrapInst;

	/// <summary>
	/// Set by a frame tap so the next scroll stop keeps the tapped selection instead of recomputing
	/// it from the scroll position; OnMove clears it on that stop.
	/// </summary>
	bool mCharaDelegate = false;

	public PN_Scene_0700_Friend ()
	{
	}

	/// <summary>
	/// Stops any Bluetooth discovery still running when the scene object is destroyed.
	/// </summary>
	protected override void OnOnDestroy()
	{
		if (mBlueToothWrapInst != null)
		{
			// Bluetoothが能動的に動作している場合には終了を行う
			mBlueToothWrapInst.EndFind();
		}
	}

	/// <summary>
	/// Builds the root with a 0.2 s fade-in, then the background and mask, the title with its help
	/// button, and the footer holding the search field, search button, back button and
	/// recommendation button. After that come the tabs and the list area. Here a lower depth draws
	/// in front, so the mask at 9 covers the background at 10.
	/// </summary>
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));

		ZUIImage tImageBG = mRoot.AddView<ZUIImage>("BGImage");
		tImageBG.AlignmentCenter();
		tImageBG.AnchorCenter();
		tImageBG.depth = 10;
		tImageBG.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(UnityEngine.Texture2D)) as Texture2D);
		tImageBG.SetScale(1.1111112f, 1f);

		ZUIImage tImageBgMask = mRoot.AddView<ZUIImage>("BGMaskImage");
		// 背景BGの上にかぶせるもの
		tImageBgMask.AlignmentCenter();
		tImageBgMask.AnchorCenter();
		tImageBgMask.depth = 9;
		tImageBgMask.SetSize(mRoot.size);
		tImageBgMask.SetColor(0x99000000);

		ZUIImage tTitleLabelImage = mRoot.AddView<ZUIImage>("Title Name Back");
		tTitleLabelImage.AlignmentLeftTop();
		tTitleLabelImage.AnchorLeftTop();
		tTitleLabelImage.SetLocation(10, 10);
		tTitleLabelImage.SetDepth(0);

		tTitleLabelImage.SetTexture( PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/user_name_back", typeof(Texture2D)) as Texture2D );
		tTitleLabelImage.SetBorder(16, 16, 15, 15);
		tTitleLabelImage.SetSize(300, 44);

		tTitleLabelImage.SetIdentity("Player Name");

		ZUILabel tNormalLabel = PN_CommonUI.CreateNormalLabel(tTitleLabelImage, 26, PN_M_Label.Label("friend_title"), "Title Name");
		tNormalLabel.AlignmentLeftCenter();
		tNormalLabel.AnchorLeftCenter();
		tNormalLabel.SetLocation(30, 3);
		tNormalLabel.SetDepth(-5);

		// ヘルプボタンの追加
		PN_UI_HelpButton tHelpButton = PN_UI_HelpButton.CreateHelpButton(tNormalLabel, "Friend_Title_Label");
		tHelpButton.SetColliderScale(1.0f, 2.0f);
		tHelpButton.SetColliderPadding(40.0f, 170.0f, 0.0f, 0.0f);

		// The footer gets its own screen at camera depth 10; the toolbar screen made later in
		// MakeFriendToolbar uses 12 so it draws over it.
		mFooterScreen = mRoot.AddView<ZUIScreen>("FooterScreen");
		mFooterScreen.AlignmentCenter();
		mFooterScreen.AnchorCenter();
		mFooterScreen.SetSize(mPlayScreen.GetSize());
		mFooterScreen.colorFill = false;
		mFooterScreen.interaction.enabled = false;
		mFooterScreen.SetDepth(-20);
		mFooterScreen.cameraDepth = 10;

		ZUIImage tImageFooter = mFooterScreen.AddView<ZUIImage>("FooterImage");
		tImageFooter.AlignmentCenterBottom();
		tImageFooter.AnchorCenterBottom();
		tImageFooter.SetTexture(PN_Resources.Load("TextureNew/07.friend/UI/list", "bg_footer", typeof(UnityEngine.Texture2D)) as Texture2D);
		tImageFooter.SetSizeX(mRoot.size.x);
		tImageFooter.SetRegion(0, 0, mRoot.size.x, tImageFooter.size.y);
		tImageFooter.depth = -50;

		ZUIImage tImageFNameFrame = tImageFooter.AddView<ZUIImage>("FriendNameFrame");
		tImageFNameFrame.AlignmentRightCenter();
		tImageFNameFrame.AnchorRightCenter();
		tImageFNameFrame.SetTexture( PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(UnityEngine.Texture2D)) as Texture2D );
		tImageFNameFrame.SetBorder(18, 18, 18, 18);
		tImageFNameFrame.SetSize(334, 48);
		tImageFNameFrame.SetLocation(-487, 5);
		tImageFNameFrame.SetDepth(-3);

		mPlayerNameBox = tImageFNameFrame.AddView<ZUITextField>("FriendName");
		mPlayerNameBox.AlignmentLeftCenter();
		mPlayerNameBox.AnchorLeftCenter();
		mPlayerNameBox.SetSize(312, 28);
		// 文字色を白くしてみる
		mPlayerNameBox.label.SetColor(0xFFFFFEE7);
		mPlayerNameBox.placeholder.SetColor( 0xFFFFFEE7 );
		mPlayerNameBox.SetLocation(10, 0);
		mPlayerNameBox.softwareKeyboardNoWait = true;
		mPlayerNameBox.SetDepth(-4);
		mPlayerNameBox.placeholder.text = PN_M_Label.Label( "friend_defaultSearchText" );
		mPlayerNameBox.SetColliderScale(1.1f, 3.0f);

		// Runs the ZUIPointer overload of OnFriendSearchDelegate, which restarts the name search
		// from page 1.
		PN_Button tSearchButton = PN_CommonUI.CreateDefaultButton(tImageFooter, string.Empty, OnFriendSearchDelegate);
		tSearchButton.AlignmentRightCenter();
		tSearchButton.AnchorRightCenter();
		tSearchButton.SetSize(118, 60);
		tSearchButton.SetLocation(-380, 5);
		tSearchButton.depth = -10;
		tSearchButton.SetColliderScale(1.2f, 1.5f);

		ZUILabel tSearchButtonLabel = PN_CommonUI.CreateNormalLabel(tSearchButton, 24, PN_M_Label.Label("friend_searchLabel"), "Search Button");
		tSearchButtonLabel.SetFontSize(23);

		ZUIView tFrName = tImageFNameFrame.AddView<ZUIView>("SeachBtn");
		tFrName.SetLocation(-30, 0);
		tFrName.SetDepth(-100);
		tFrName.AlignmentLeftCenter();
		tFrName.AnchorLeftCenter();

		mPlayerNameBox.text = string.Empty;

		mPlayerNameBox.label.SetFontSize(10);
		mPlayerNameBox.placeholder.SetFontSize(10);

		// Reaches the field's inner placeholder and text labels by hierarchy path to set their
		// size and color. The path must match the text field's child layout, or the lookup fails.
		ZUILabel tPlaceHolder = mPlayerNameBox.transform.Find("- Clipper/- ContentView/- Placeholder").GetComponent<ZUILabel>();
		tPlaceHolder.SetFontSize(20);
		tPlaceHolder.SetColor( 0xFFFFFEE7 );

		ZUILabel tPlaceHolder2 = mPlayerNameBox.transform.Find("- Clipper/- ContentView/- Text").GetComponent<ZUILabel>();
		tPlaceHolder2.SetFontSize(20);
		tPlaceHolder2.SetColor( 0xFFFFFEE7 );

		Texture2D tRetrunTex = PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D;

		PN_Button tRerutn = tImageFooter.AddView<PN_Button>();
		tRerutn.depth = -100;
		// The back button only records MyFarm in mNextScene; OnFixedUpdate performs the actual
		// transition.
		tRerutn.SetOnClickDelegate(OnClickDelegate);
		tRerutn.AlignmentLeftCenter();
		tRerutn.AnchorLeftCenter();
		tRerutn.SetTexture(tRetrunTex);
		tRerutn.SetLocation(10, 0);
		tRerutn.SetColliderScale(1.4f, 1);
		tRerutn.se = PN_SoundADX.Cancel;

		//ブルートゥースボタン
		Texture2D tRecommendTex = PN_Resources.Load("TextureNew/07.friend/UI/list", "btn_friend_list_02", typeof(Texture2D)) as Texture2D;

		ZUIView tReccomendView = tImageFooter.AddView<ZUIView>("tRecommendBtn");
		tReccomendView.AlignmentRightCenter();
		tReccomendView.AnchorRightCenter();

		PN_Button tReccomend = tReccomendView.AddView<PN_Button>();
		tReccomend.depth = -20;
		// This footer button starts the recommendation search through OnReccomendSearchDelegate.
		tReccomend.SetOnClickDelegate(OnReccomendSearchDelegate);
		tReccomend.AlignmentRightCenter();
		tReccomend.AnchorRightCenter();
		tReccomend.SetTexture(tRecommendTex);
		tReccomend.identity = "BlueTooth";
		tReccomend.SetLocation(-5, 0);
		tReccomend.SetDepth(-20);
		tReccomend.se = PN_SoundADX.Cancel;
		tReccomend.SetColliderScale(1.05f, 1);

		// The flag is set before the tabs and list are built, so tab presses and scene changes
		// stay blocked until IE_Network, started from MakeBaseFrameView, clears it.
		if (mInitializeProcessingAPI == false)
		{
			mInitializeProcessingAPI = true;
		}

		MakeTabUI();
		MakeBaseFrameView();
		// Bluetoothラッパクラスの生成しておく
		if (mBlueToothWrapInst == null)
		{
			// One wrapper is created and reused by every Bluetooth search. OnOnDestroy ends its
			// discovery, and IE_FadeOut deinitializes it.
			mBlueToothWrapInst = new PN_BlueToothLeWrapingProject_N();
		}
	}

	// フレンドボタンのタブがONのときの画像名に関するヘルパー関数
	string GetFriendAllTabImagaName()
	{
		// Both tab helpers choose their texture folder from mFriendAll, so switching tabs swaps
		// the artwork of both tabs, not only the pressed one.
		string rTabName = null;
		// TabをONにする
		if (mFriendAll)
		{
			rTabName = "Textures/_Scene_10_Shop/Shop/shop_tabu_1";
		}
		else
		{
			rTabName = "Textures/_Scene_10_Shop/Gacha/shop_tabu_1";
		}
		return rTabName;
	}

	// 依頼一覧ボタンのタブがONのときの画像名に関するヘルパー関数
	string GetFriendRequestingTabImagaName()
	{
		string rTabName = null;
		// TabをONにする
		if (mFriendAll)
		{
			rTabName = "Textures/_Scene_10_Shop/Shop/shop_tabu_2";
		}
		else
		{
			rTabName = "Textures/_Scene_10_Shop/Gacha/shop_tabu_2";
		}
		return rTabName;
	}

	/// <summary>
	/// The active tab's label gets the first color and the inactive one the second;
	/// GetFriendRequestingFontColor returns the same pair the other way round.
	/// </summary>
	uint GetFriendAllFontColor()
	{
		if (mFriendAll)
		{
			return 0xFF390B00;
		}
		else
		{
			return 0xFFFFFEE7;
		}
	}

	uint GetFriendRequestingFontColor()
	{
		if (mFriendAll)
		{
			return 0xFFFFFEE7;
		}
		else
		{
			return 0xFF390B00;
		}
	}

	/// <summary>
	/// Destroys and rebuilds both tab images from mFriendAll. It runs once from OnAwake and again
	/// after each successful tab load. Each tab holds a label and a textureless 170×64 button
	/// placed at the label's x, so the button acts as an invisible hit area. Always returns true.
	/// </summary>
	bool MakeTabUI()
	{
		// すでに作成されていれば, 破棄する
		if (mTabFriendAllImage)
		{
			mTabFriendAllImage.DestroyImmediate();
			mTabFriendAllImage = null;
		}
		if (mTabRequestingImage)
		{
			mTabRequestingImage.DestroyImmediate();
			mTabRequestingImage = null;
		}

		// ボタン表示を作成する
		string tFriendAllST = GetFriendAllTabImagaName();

		Texture2D tTex = PN_Resources.Load(tFriendAllST, typeof(Texture2D)) as Texture2D;
		mTabFriendAllImage = mRoot.AddView<ZUIImage>("TabFriendeAll");
		mTabFriendAllImage.AlignmentRightTop();
		mTabFriendAllImage.AnchorRightTop();
		mTabFriendAllImage.SetTexture(tTex);
		mTabFriendAllImage.SetLocation(0, 75);
		mTabFriendAllImage.SetSize(1136, 94);
		if (mFriendAll)
		{
			mTabFriendAllImage.depth = -1;
		}
		else
		{
			mTabFriendAllImage.depth = 0;
		}

		ZUILabel tLabel_Button1 = mTabFriendAllImage.AddView<ZUILabel>("Tab01TitleLabel");
		tLabel_Button1.AlignmentRightTop();
		tLabel_Button1.AnchorCenter();
		tLabel_Button1.SetFontSize(25);
		tLabel_Button1.text = PN_M_Label.Label("friend_listTab");
		tLabel_Button1.SetLocation(-280, 39);
		tLabel_Button1.SetColor(GetFriendAllFontColor());
		tLabel_Button1.SetDepth(-20);

		PN_Button tTabButton1 = mTabFriendAllImage.AddView<PN_Button>();
		tTabButton1.depth = -10;
		tTabButton1.SetOnClickDelegate(OnFriendAllCallBack);
		tTabButton1.AlignmentRightTop();
		tTabButton1.AnchorCenterTop();
		tTabButton1.identity = "tab1";
		tTabButton1.SetSize(170, 64);
		// The hit area sits at the first label's x of -280; the second tab uses -96 in the same
		// way.
		tTabButton1.SetLocationX(-280);
		tTabButton1.SetTexture(null);
		tTabButton1.se = PN_SoundADX.Click;

		string tFriendRequestST = GetFriendRequestingTabImagaName();
		tTex = PN_Resources.Load(tFriendRequestST, typeof(Texture2D)) as Texture2D;

		mTabRequestingImage = mRoot.AddView<ZUIImage>("Tab02");
		mTabRequestingImage.AlignmentRightTop();
		mTabRequestingImage.AnchorRightTop();
		mTabRequestingImage.SetTexture(tTex);
		mTabRequestingImage.SetLocation(0, 75);
		mTabRequestingImage.SetSize(1136, 94);
		if (mFriendAll)
		{
			mTabRequestingImage.depth = 0;
		}
		else
		{
			mTabRequestingImage.depth = -1;
		}

		ZUILabel tLabel_Button2 = mTabRequestingImage.AddView<ZUILabel>("Tab02TitleLabel");
		tLabel_Button2.AlignmentRightTop();
		tLabel_Button2.AnchorCenter();
		tLabel_Button2.SetFontSize(28);
		tLabel_Button2.text = PN_M_Label.Label("friend_approvalTab");
		tLabel_Button2.SetColor(GetFriendRequestingFontColor());
		tLabel_Button2.SetLocation(-96, 39);
		tLabel_Button2.SetDepth(-20);

		PN_Button tTabButton2 = mTabRequestingImage.AddView<PN_Button>();
		tTabButton2.depth = -10;
		tTabButton2.SetOnClickDelegate(OnFriendReqestingCallBack);
		tTabButton2.AlignmentRightTop();
		tTabButton2.AnchorCenterTop();
		tTabButton2.identity = "tab2";
		tTabButton2.SetSize(170, 64);
		tTabButton2.SetLocationX(-96);
		tTabButton2.SetTexture(null);
		tTabButton2.se = PN_SoundADX.Click;
		return true;
	}

	// リスト画面の背景は, シーケンスの再生成も視野にいれているのでここで生成する
	void MakeBaseFrameView()
	{
		// Builds the 370-high list background, the header with the two sort toggles, and the
		// scroll view, then starts the initial load. The load starts here because MakeFriendFrame
		// needs mScrollView and mFrameBG to exist.
		mFrameBG = mRoot.AddView<ZUIImage>("FrameBG");
		mFrameBG.AlignmentCenterTop();
		mFrameBG.AnchorCenterTop();
		mFrameBG.SetTexture(PN_Resources.Load("TextureNew/07.friend/UI/list", "BG1", typeof(UnityEngine.Texture2D)) as Texture2D);
		mFrameBG.SetLocation(0, 186);
		mFrameBG.SetSize(mRoot.size.x, 370);
		mFrameBG.SetRegion(0, 0, mRoot.size.x, 370);

		ZUIImage tImageHeadline = mRoot.AddView<ZUIImage>("FrameTop");
		tImageHeadline.AlignmentCenterTop();
		tImageHeadline.AnchorCenterTop();
		tImageHeadline.SetTexture(PN_Resources.Load("TextureNew/07.friend/UI/list", "bg_header", typeof(Texture2D)) as Texture2D);
		tImageHeadline.SetSizeX(mRoot.size.x);
		tImageHeadline.SetRegion(0, 0, mRoot.size.x, tImageHeadline.size.y);
		tImageHeadline.SetLocation(0, 137);
		tImageHeadline.SetDepth(-2);

		ZUIImage tImageSearch = mSort01Button.CreateSort(tImageHeadline, -140, 0, -5, PN_M_Label.Label("friend_sortRegisterLabel"));
		tImageSearch.AlignmentRightCenter();
		tImageSearch.AnchorRightCenter();
		tImageSearch.SetOnClickDelegate(SortButtonDelegate);
		// The registration (id) sort starts switched on, so SortListFromStatus orders the first
		// loaded list by it.
		mSort01Button.ToggleON();
		tImageSearch.SetColliderScale(1.15f, 1.25f);

		tImageSearch = mSort02Button.CreateSort(tImageHeadline, -12, 0, -5, PN_M_Label.Label("friend_sortHomeLabel"));
		tImageSearch.AlignmentRightCenter();
		tImageSearch.AnchorRightCenter();
		tImageSearch.SetOnClickDelegate(SortButtonDelegate);
		tImageSearch.SetColliderScale(1.15f, 1.25f);
		mSort02Button.Label.SetFontSize(15.0f);

		// ScrollView初期化
		mScrollView = mFrameBG.AddView<ZUIScrollView>("Friend ScrollView");
		mScrollView.AlignmentCenter();
		mScrollView.AnchorCenter();
		mScrollView.SetSize(mFrameBG.size.x, mFrameBG.size.y - 20);
		mScrollView.SetLocation(0f, 0f);
		mScrollView.SetScalingEnabled(false);
		mScrollView.SetBounces(true);
		mScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
		mScrollView.SetGridSnapEnabled(true);
		// The snap step equals the frame width, so the content's x settles on multiples of 260 and
		// GetSelectedScrollViewIndex maps it straight to a frame index.
		mScrollView.SetGridSnapDistance(mFrameSize, mFrameBG.size.y - 20);
		mScrollView.SetClipSoftness(0, 16);
		mScrollView.SetMargin(0, 0, 0, 0);
		mScrollView.scrollBarIV.visible = false;

		// OnMove receives every scroll phase and drives paging, selection and the toolbar fades.
		mScrollView.SetOnActionDelegate(OnMove);

		// 見栄えの為だけのやつ
		mScrollView.scrollBarIV.SetLocationY(-30);

		// Network loads run as coroutines on mRoot, so destroying the root on scene exit also
		// stops them.
		mRoot.StartCoroutine(IE_Network());
	}

	/// <summary>
	/// Destroys every tracked frame, empties the list and removes the toolbar screen. Null entries
	/// are skipped. On an empty list it returns false at once, so in that case an existing toolbar
	/// screen is left in place.
	/// </summary>
	bool DestroyFriendFrame()
	{
		int tSize = mFriendFrameList.Count;
		if (tSize == 0)
		{
			return false;
		}

		for (int i = 0; i < tSize; ++i)
		{
			ZUIView tFrame = mFriendFrameList[i];

			if (tFrame == null)
			{
				continue;
			}
			tFrame.Destroy();
		}

		mFriendFrameList.Clear();

		if (mToolBarScreen != null)
		{
			mToolBarScreen.DestroyImmediate();
			mToolBarScreen = null;
		}

		return true;
	}

	/// <summary>
	/// Removes the empty-result character if one is shown, and returns false when there was none.
	/// </summary>
	bool DestroyNaviChara()
	{
		if (mNaviChara == null)
		{
			return false;
		}

		mNaviChara.DestroyImmediate();

		return true;
	}

	/// <summary>
	/// Shows the navigator character with a balloon asking the player to search for friends.
	/// MakeFriendFrame shows it for an empty list when bEnableNavi is true, which the initial and
	/// all-friends loads pass.
	/// </summary>
	bool MakeNaviChara()
	{
		if (mNaviChara != null)
		{
			DestroyNaviChara();
		}

		Texture2D tNaviTex = PN_Resources.Load ( "TextureNew/00.common/UI/chara/", "chara_020403", typeof(Texture2D) ) as Texture2D;

		mNaviChara = mRoot.AddView<ZUIImage>("Navi Chara");
		mNaviChara.AlignmentCenterBottom();
		mNaviChara.AnchorCenterBottom();
		mNaviChara.SetDepth(-10);
		mNaviChara.SetTexture(tNaviTex);
		mNaviChara.SetScale(1.2f);
		mNaviChara.SetLocation(-240, -120);
		mNaviChara.SetReverseY(true);

		Texture2D tBalloonTex = PN_Resources.Load ( "TextureNew/00.common/UI/balloon/", "balloon_04", typeof(Texture2D) ) as Texture2D;

		ZUIImage tImageBalloon = mNaviChara.AddView<ZUIImage>("Balloon BG");
		tImageBalloon.AlignmentRightCenter();
		tImageBalloon.AnchorCenter();
		tImageBalloon.SetTexture( tBalloonTex );
		tImageBalloon.SetScale(1.0f);
		tImageBalloon.SetLocation(40, -55);
		tImageBalloon.SetReverseY(false);

		ZUILabel tLabel = tImageBalloon.AddView<ZUILabel>("Balloon Label");
		tLabel.AlignmentCenter();
		tLabel.AnchorCenter();
		tLabel.SetFontSize(20);
		tLabel.SetColor( 0xFF390B00 );
		tLabel.SetDepth ( -5 );
		tLabel.SetText( PN_M_Label.Label( "friend_friendSearchText" ) );
		tLabel.SetLineWidth( 210 );
		tLabel.SetLineCount( 2 );
		tLabel.SetLineSpace( 6 );
		return true;
	}

	/// <summary>
	/// Same layout as MakeNaviChara with another character texture and the friend_notFound text.
	/// Searches that return no players show it.
	/// </summary>
	bool MakeNaviChara2()
	{
		if (mNaviChara != null)
		{
			DestroyNaviChara();
		}

		Texture2D tNaviTex = PN_Resources.Load ( "TextureNew/00.common/UI/chara/", "chara_020503", typeof(Texture2D) ) as Texture2D;

		mNaviChara = mRoot.AddView<ZUIImage>("Navi Chara");
		mNaviChara.AlignmentCenterBottom();
		mNaviChara.AnchorCenterBottom();
		mNaviChara.SetDepth(-10);
		mNaviChara.SetTexture(tNaviTex);
		mNaviChara.SetScale(1.2f);
		mNaviChara.SetLocation(-240, -120);
		mNaviChara.SetReverseY(true);

		Texture2D tBalloonTex = PN_Resources.Load ( "TextureNew/00.common/UI/balloon/", "balloon_04", typeof(Texture2D) ) as Texture2D;

		ZUIImage tImageBalloon = mNaviChara.AddView<ZUIImage>("Balloon BG");
		tImageBalloon.AlignmentRightCenter();
		tImageBalloon.AnchorCenter();
		tImageBalloon.SetTexture( tBalloonTex );
		tImageBalloon.SetScale(1.0f);
		tImageBalloon.SetLocation(40, -55);
		tImageBalloon.SetReverseY(false);

		ZUILabel tLabel = tImageBalloon.AddView<ZUILabel>("Balloon Label");
		tLabel.AlignmentCenter();
		tLabel.AnchorCenter();
		tLabel.SetFontSize(20);
		tLabel.SetColor( 0xFF390B00 );
		tLabel.SetDepth ( -5 );
		tLabel.SetText( PN_M_Label.Label("friend_notFound") );
		tLabel.SetLineWidth( 210 );
		tLabel.SetLineCount( 2 );
		tLabel.SetLineSpace( 6 );
		return true;
	}

	/// <summary>
	/// Builds one frame per entry of mFriendList.search_players, reading the field rather than the
	/// tArrayData argument. With bEnableNavi true, a null or empty list shows MakeNaviChara;
	/// otherwise the character is removed. Afterwards it selects index 0, sizes the content and
	/// rebuilds the toolbar. Frames are appended to mFriendFrameList, so callers run
	/// DestroyFriendFrame first.
	/// </summary>
	void MakeFriendFrame(ref PN_NetFriendAllPlayerData[] tArrayData, bool bEnableNavi = false)
	{
		if (mFriendList == null )
		{
			// 出来事態がないので, 処理終了
			return;
		}
		
		if (mFriendList.search_players == null)
		{
			if (bEnableNavi == true)
			{
				// SearchPlayerが見つからない場合には, おなじみの空振り画像を表示する
				MakeNaviChara();
			}
			else
			{
				DestroyNaviChara();
			}

			return;
		}
		
		int tSize = mFriendList.search_players.Length;
		if (tSize == 0)
		{
			if (bEnableNavi == true)
			{
				// SearchPlayerが見つからない場合には, おなじみの空振り画像を表示する
				MakeNaviChara();
			}
			else
			{
				DestroyNaviChara();
			}

			return;
		}
		else
		{
			// 空振り画像を消しておく
			DestroyNaviChara();
		}

		for (int i = 0; i < tSize; ++i)
		{
			PN_NetFriendAllPlayerData tData = mFriendList.search_players[i];

			ZUIView tFrame = mScrollView.contentView.AddView<ZUIView>(mFriendFrameNameBase + i);
			tFrame.AlignmentLeftCenter();
			tFrame.AnchorCenter();
			tFrame.SetSize(mFrameSize, mFrameBG.size.y);
			// Frames start half a root width in and step by 260. With a 1136-wide root, frame 0
			// sits at x 568 and frame 2 at 1088.
			tFrame.SetLocation( mRoot.size.x / 2 + (mFrameSize) * i, -10);

			PN_Button tBaseButton = tFrame.AddView<PN_Button>();
			tBaseButton.depth = -10;
			tBaseButton.SetOnClickDelegate(OnFriendButtonClickDelegate);
			tBaseButton.AlignmentCenter();
			// OnFriendButtonClickDelegate parses this index string back to know which frame was
			// tapped.
			tBaseButton.identity = string.Empty + i;
			tBaseButton.AnchorCenter();
			tBaseButton.SetLocation(0, 0);
			tBaseButton.SetTexture( PN_Resources.Load("TextureNew/07.friend/UI/list", "base", typeof(UnityEngine.Texture2D)) as Texture2D );
			tBaseButton.SetColliderScale(1.05f, 1.15f);

			ZUIImage tImageDot = tBaseButton.AddView<ZUIImage>("line dot");
			tImageDot.AlignmentCenterTop();
			tImageDot.AnchorCenterTop();
			tImageDot.SetTexture(PN_Resources.Load("TextureNew/07.friend/UI/list", "line_dot", typeof(UnityEngine.Texture2D)) as Texture2D);
			tImageDot.SetLocation(0, 52);

			ZUILabel tName = tBaseButton.AddView<ZUILabel>("NameLabel_" + i);
			tName.AlignmentCenterTop();
			tName.AnchorCenterTop();
			tName.SetFontSize(24);
			tName.effectType = ZUIRenderer.ZUIEffectType.Outline;
			tName.text = tData.player.name;
			tName.SetColor(0xFFFFFEE7);
			tName.SetEffectColor(0xFF390B00);
			tName.SetLocationY(21);
			tName.SetDepth(-20);

			ZUILabel tLevelText = tBaseButton.AddView<ZUILabel>("LevelLabel_" + i);
			tLevelText.AlignmentLeftTop();
			tLevelText.AnchorLeftTop();
			tLevelText.SetFontSize(24);
			tLevelText.effectType = ZUIRenderer.ZUIEffectType.Shadow;
		    tLevelText.text = PN_M_Label.Label("friend_homeLv");
			tLevelText.SetColor(0xFFE2D3B2);
			tLevelText.SetShadowOffset(1, 1);
			tLevelText.SetShadowScale(1.2f, 1.2f);
			tLevelText.SetEffectColor(0xFF390B00);
			tLevelText.SetLocation(42, 64);
			tLevelText.SetDepth(-20);

			ZUILabel tLevelNum = tBaseButton.AddView<ZUILabel>("LevelNumLabel_" + i);
			tLevelNum.AlignmentRightTop();
			tLevelNum.AnchorRightTop();
			tLevelNum.SetFontSize(24);
			tLevelNum.effectType = ZUIRenderer.ZUIEffectType.Outline;
			tLevelNum.text = tData.player.level.ToString();
			tLevelNum.SetColor(0xFFFFFEE7);
			tLevelNum.SetEffectColor(0xFF390B00);
			tLevelNum.SetLocation(-42, 64);
			tLevelNum.SetDepth(-20);

			ZUILabel tPlayTime = tBaseButton.AddView<ZUILabel>("PlayTimeLabel_" + i);
			tPlayTime.AlignmentLeftTop();
			tPlayTime.AnchorLeftTop();
			tPlayTime.SetFontSize(20);
		    tPlayTime.text = PN_M_Label.Label("friend_lastPlay");
			tPlayTime.SetColor(0xFFFFFEE7);
			tPlayTime.SetLocation(22, 250);
			tPlayTime.SetDepth(-20);
			tPlayTime.alpha = 0.7f;

			ZUILabel tPlayTime2 = tBaseButton.AddView<ZUILabel>("PlayTimeLabel_" + i);
			tPlayTime2.AlignmentRightTop();
			tPlayTime2.AnchorRightTop();
			tPlayTime2.SetFontSize(20);
			tPlayTime2.SetColor(0xFFFFFEE7);
			tPlayTime2.alpha = 0.7f;
			// The last-play text comes from quest_energy_last_used_time, a Unix time that
			// PN_CommonUtility turns into display text.
			string tLastDateString = PN_CommonUtility.GetSubDateTimeStringFromUnixTime(tData.player.quest_energy_last_used_time);
			tPlayTime2.text = tLastDateString;
			tPlayTime2.SetColor(0xFFFFFEE7);
			tPlayTime2.SetEffectColor(0xFF390B00);
			tPlayTime2.SetLocation(-22, 250);
			tPlayTime2.SetDepth(-20);

			ZUIImage tIconAvator = PN_CommonFactory.CreateAvaterIcon(
				(eAvaterIconType)tData.player_icon.icon_graphic_type, tData.player_icon.icon_graphic_id, tBaseButton);
			tIconAvator.SetLocation(0, 22);
			tIconAvator.SetDepth(-0.1f);

			// The frame is added before the friend-status checks below, so frames that get no mark
			// are still tracked for DestroyFriendFrame.
			mFriendFrameList.Add(tFrame);

			//同じプレイヤーフレンド情報
			if (tData.player_friend == null)
			{
				continue;
			}
			
			// 現在のステータスを取得（0:申請なし　1:申請保留中  2: フレンド）
			if (2 != tData.player_friend.status)
			{
				continue;
			}
			
			// フレンドにのみ設定されているマークを追加する
			Texture2D tMarkTexture = PN_Resources.Load("TextureNew/07.friend/UI/list", "icon_friend", typeof(UnityEngine.Texture2D)) as Texture2D;
			// A missing mark texture only logs a warning; the frame stays without the mark.
			if (tMarkTexture == null)
			{
				Debug.LogWarning("icon_friend is Not Found");
				continue;
			}

			ZUIImage tFriendMark = tBaseButton.AddView<ZUIImage>("FriendMark");
			tFriendMark.AlignmentLeftTop();
			tFriendMark.AnchorRightBottom();
			tFriendMark.SetTexture(tMarkTexture);
			tFriendMark.SetScale( 1, 1 );
			tFriendMark.SetLocation(192, 236);
			tFriendMark.SetDepth(-20);
		}

		// Selects the first player so the toolbar built below has a
		// PN_NetFriendOutput.selectedFriend to read.
		SetUpSelectedFriendData(0);

		// Content width is the root width plus 260 per frame minus 130. For 5 players and a
		// 1136-wide root: 1136 + 1300 - 130 = 2306.
		mScrollView.contentView.SetSize(mRoot.size.x + mFrameSize * tSize - 130, mScrollView.size.y);

		MakeFriendToolbar();
	}

	/// <summary>
	/// 選択したフレンドデータをシングルトンに格納しておきます.
	/// </summary>
	bool SetUpSelectedFriendData(int tIndex)
	{
		// Stores the chosen player in the static PN_NetFriendOutput.selectedFriend, which the
		// toolbar and the like, apply and visit paths read. The index must lie in 0..Length-1 as
		// checked by RangeEqualOn. With 3 players, index 3 logs a warning, returns false and
		// leaves the previous selection in place.
		if (mFriendList.search_players == null)
		{
			return false;
		}
		
		int tHint = mFriendList.search_players.Length;
		
		if (PN_CommonUtility.RangeEqualOn(0, tIndex, tHint - 1) == false)
		{
			Debug.LogWarning("Selected Friend Index is Over Run" + tIndex.ToString());
			return false;
		}
		
		PN_NetFriendOutput.selectedFriend = mFriendList.search_players[tIndex];
		if (PN_NetFriendOutput.selectedFriend == null)
		{
			Debug.LogWarning("Selected Friend is Null");
			return false;
		}

		return true;
	}

	// 画像の追加を行います
	void MakeFriendToolbar()
	{
		// Replaces the toolbar screen, loads the toolbar atlas, and builds the toolbar view and
		// its background. If the atlas fails to load, it returns with no toolbar screen and
		// SetToolbarButton is not called.
		if (mToolBarScreen != null)
		{
			mToolBarScreen.DestroyImmediate();
			mToolBarScreen = null;
		}

		// フレンド用のアトラスを読み込んで作成する
		mFriendToolbarAtlas = PN_Resources.Load ( "TextureNew/07.friend/UI/list", "FriendToolbarAtlas", typeof(ZUIAtlas) ) as ZUIAtlas;
		if ( mFriendToolbarAtlas == null )
		{
			return;
		}

		// 準備ができたので, 表示させる
		mToolBarScreen = mFooterScreen.AddView<ZUIScreen>("Toolbar Screen");
		mToolBarScreen.AlignmentCenter();
		mToolBarScreen.AnchorCenter();
		mToolBarScreen.SetSize(mPlayScreen.GetSize());
		mToolBarScreen.colorFill = false;
		mToolBarScreen.interaction.enabled = false;
		mToolBarScreen.SetDepth(-20);
		mToolBarScreen.cameraDepth = 12;

		// ベースになるボタン表示の作成
		mToolView = mToolBarScreen.AddView<ZUIView>("ToolBar");
		mToolView.AlignmentCenterTop();
		mToolView.AnchorCenterTop();
		mToolView.SetSize(510, 156);
		mToolView.SetLocation(0, 468);
		mToolView.SetDepth(-60);

		mFrameView = mToolView.AddView<ZUIImage>("FrameViewToolArrow");
		mFrameView.AlignmentCenterTop();
		mFrameView.AnchorCenterTop();
		mFrameView.SetAtlas(mFriendToolbarAtlas, "menu_base", true);
		mFrameView.SetLocation(0, -32);

		SetToolbarButton();
	}

	/// <summary>
	/// Rebuilds the three toolbar buttons for the current selectedFriend, which must be non-null
	/// because its name and id are read. It finishes with the toolbar transparent and not
	/// interactive; OnMove fades it in and enables it after a tap-started scroll stops.
	/// </summary>
	void SetToolbarButton()
	{
		for (short i = 0; i < mFriendButton.Length; ++i)
		{
			ZUIButton tBtn = mFriendButton[i];

			if (tBtn != null)
			{
				tBtn.Destroy();
				mFriendButton[i] = null;
			}
		}

		bool tHideFlag = false;
		float tBtnChangeSpace;

		string[] tToolBarBtnNames =
		{
			"btn_visit",
			"btn_apply",
			"btn_nice"
		};

		// Even gaps around three 99-wide buttons. With a 510-wide frame, (510 - 297) / 4 = 53.25,
		// giving x 53.25, 205.5 and 357.75.
		tBtnChangeSpace = (mFrameView.size.x - 99 * tToolBarBtnNames.Length) / (tToolBarBtnNames.Length + 1);


		for (short i = 0; i < tToolBarBtnNames.Length; ++i)
		{
			PN_Button tBtn = mFrameView.AddView<PN_Button>();
			tBtn.depth = -10;
			tBtn.SetOnClickDelegate(OnClick);
			tBtn.SetOnPressDelegate(OnPress);
			tBtn.identity = tToolBarBtnNames[i];
			tBtn.AlignmentLeftCenter();
			tBtn.AnchorLeftCenter();
			tBtn.SetAtlas(mFriendToolbarAtlas, tToolBarBtnNames[i], true);
			tBtn.SetLocation(tBtnChangeSpace + i * (99 + tBtnChangeSpace), 12);
			tBtn.name = tToolBarBtnNames[i];


			Debug.Log("PN_NetFriendOutput.selectedFriend.player.name = " + PN_NetFriendOutput.selectedFriend.player.name);
			PN_Net_FriendInfoData tFriendStatus = PN_NetFriendOutput.selectedFriend.player_friend;
			// The order of tToolBarBtnNames must match FRIEND_BTN, because i is compared with the
			// enum values.
			if (i == (int)FRIEND_BTN.__FRIEND_BTN_NICE)
			{
				if (mLikeFriendID.Contains(PN_NetFriendOutput.selectedFriend.player.id))
				{
					tBtn.grayscale = true;
					tBtn.enabled = false;
					tBtn.abort = true;
				}
			}
			else if (i == (int)FRIEND_BTN.__FRIEND_BTN_APPLY)
			{
				if (tFriendStatus != null)
				{
					// Status 1, which the status comment in MakeFriendFrame calls pending, shows
					// the applied sprite and disables the button.
					if (tFriendStatus.status == 1)
					{
						// クリック状態を殺しておく
						tBtn.SetAtlas(mFriendToolbarAtlas, "btn_apply_1");
						tBtn.enabled = false;
					}
					else if (tFriendStatus.status == 2)
					{
						// Already friends: the apply button is hidden, and tHideFlag makes the
						// like button take its slot.
						tBtn.SetActive(false);
						// ここでfalseにすると, 次の条件への侵入経路が殺される
						tHideFlag = true;
					}
				}

				// An application sent in this scene keeps the button disabled even before the
				// server status changes.
				if (mApplyFriendID.Contains(PN_NetFriendOutput.selectedFriend.player.id))
				{
					// クリック状態を殺しておく
					tBtn.SetAtlas(mFriendToolbarAtlas, "btn_apply_1");
					tBtn.enabled = false;
				}
			}

			// リプライを非表示にした際などの処理を行う
			if ((tBtn.GetActive()) && (i != 0))
			{
				// After a hidden apply button, the like button moves one slot left; with the 53.25
				// gap from above, it goes from 357.75 to 205.5.
				if (tHideFlag == true)
				{
					tBtn.SetLocation(tBtnChangeSpace + (i - 1) * (99 + tBtnChangeSpace), 12);
				}
			}

			mFriendButton[i] = tBtn;
		}

		// アニメーションのために非表示にしておく
		mToolView.alpha = 0;

		// ボタンを非表示にしておく
		SetToolBtnEnable(false);
	}

	/// <summary>
	/// Switches touch handling on or off for every filled toolbar slot without changing how the
	/// buttons look.
	/// </summary>
	void SetToolBtnEnable(bool tFlg)
	{
		foreach (PN_Button tButton in mFriendButton)
		{
			if (tButton == null)
			{
				continue;
			}

			tButton.interaction.enabled = tFlg;

		}
	}
	// 基本の戻る処理
	void OnClickDelegate(ZUIPointer p)
	{
		mNextScene = PN_SceneManager.SCENE.MyFarm;
	}

	/// <summary>
	/// Converts the content's x offset to a frame index by truncating x / frameSize and negating
	/// it. x -530 gives -2.04, truncated to -2, so index 2; x -250 gives index 0. A positive x of
	/// 300 gives -1, which SetUpSelectedFriendData rejects. A null view or a zero size gives 0.
	/// </summary>
	int GetSelectedScrollViewIndex(ref ZUIScrollView tScrollView, float tFrameSize)
	{
		if (tScrollView == null)
		{
			return 0;
		}

		if (tFrameSize == 0)
		{
			return 0;
		}

		int tIndex = (int)(tScrollView.contentView._x / tFrameSize) * -1;

		return tIndex;
	}

	/// <summary>
	/// Starts the next page load when the drag passes the right edge, at x below -(260 ×
	/// (display_limit - 1)); for 10 per page that is -2340. Recommend mode reloads recommendations
	/// at x 0. Otherwise the last frame must be selected and next_page_flag must be set. Returns
	/// true only when a load was started.
	/// </summary>
	bool FriendNextPageProcessing()
	{
		if (mSearching)
		{
			return false;
		}
		mSelectedIndex = GetSelectedScrollViewIndex(ref mScrollView, mFrameSize);
		
		if (mFriendList.search_players == null)
		{
			return false;
		}
		
		// 右端に来ているか, 見切れるくらいまで.
		float tNextMargin = -(mFrameSize * (mSearchMaxCount-1));
		if (mScrollView.contentView.location.x >= tNextMargin)
		{
			return false;
		}

		// レコメンドモードの場合
		if (mReccomendSearchMode)
		{
			mRoot.StartCoroutine(IE_NetworkAPIRecommend(0f));
			return true;
		}

		// 最大表示数を取得
		int tSize = mFriendList.search_players.Length;
		
		// Max値未満かチェック
		if (mSelectedIndex != (tSize - 1))
		{
			return false;
		}
		
		// 次のページがあるかどうか
		if (mNextPage == false)
		{
			return false;
		}

		if (mRoot == null)
		{
			return false;
		}

		mFriendPageNumber += 1;
		mRoot.StartCoroutine(IE_NetworkAPI());
		return true;
	}

	/// <summary>
	/// Handles pulling the content right of its start (x &gt; 0). Recommend mode reloads
	/// recommendations at the right-edge offset. Otherwise the first frame must be selected and the
	/// page must be above 1, and the previous page opens at -(260 × (display_limit - 1)), near its
	/// far end.
	/// </summary>
	bool FriendPrevPageProcessing(ZUIScrollView.ZUIEvent e)
	{
		if (mSearching)
		{
			return false;
		}

		if (mScrollView.contentView.location.x <= 0)
		{
			return false;
		}

		float tNextMargin = -(mFrameSize * (mSearchMaxCount-1));

		// レコメンドモードの場合
		if (mReccomendSearchMode)
		{
			mRoot.StartCoroutine(IE_NetworkAPIRecommend(tNextMargin));
			return true;
		}
		
		// 前に戻ってよい条件か判定する
		mSelectedIndex = GetSelectedScrollViewIndex(ref mScrollView, mFrameSize);
		if (mSelectedIndex != 0)
		{
			return false;
		}
		
		// 1より大きくないと, ページ処理を行わない
		if ( mFriendPageNumber == 1 )
		{
			return false;
		}
		
		if (mRoot == null)
		{
			return false;
		}
		
		mFriendPageNumber -= 1;
		mRoot.StartCoroutine(IE_NetworkAPI(tNextMargin));
		return true;
	}

	// 画像の移動を行う
	bool ScrollViewAnimation()
	{
		// Fades the toolbar out only when it is fully shown and the content has moved since the
		// drag began.
		if (mToolView.alpha != 1.0f)
		{
			return false;
		}
		
		if (mScrollPos == mScrollView.contentView.location.x)
		{
			return false;
		}

		// Dropping alpha below 1 at once makes later calls in the same drag fail the first check,
		// so the fade starts only once.
		mToolView.alpha = 0.99f;
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.3f;
		tMotion.alpha.enabled = true;
		tMotion.alpha.SetStart(mToolView.alpha);
		tMotion.alpha.SetEnd(0);
		tMotion.alpha.delay = 0;
		tMotion.alpha.curve = ZUICurve.Linear;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		mToolView.transition.Add("FadeOut", tMotion);
		mToolView.transition.Play("FadeOut");

		SetToolBtnEnable(false);

		return true;
	}

	// 蠢くん
	void OnReccomendSearchDelegate(ZUIPointer p)
	{
		// Starts a recommendation search with the new list placed at x 0.
		mRoot.StartCoroutine( IE_NetworkAPIRecommend(0) );
	}

	/// <summary>
	/// Asks for confirmation before a Bluetooth search; OnPermitBlueToothDelegate receives the
	/// answer.
	/// </summary>
	void OnBlueToothSearch(ZUIPointer p)
	{
		if (mSearching)
		{
			return;
		}
		
		string[] tLabels = { PN_M_Label.Label("common_yes"), PN_M_Label.Label("common_no") };
		string tConfirm = PN_M_Label.Label("friend_blueTooth");
		
		PN_AlertDialog.Open(mRoot, 100, string.Empty, tConfirm, tLabels, OnPermitBlueToothDelegate);
	}

	void OnPermitBlueToothDelegate(string tIdentity, int tResult)
	{
		// Result 0 is the first label, yes; any other answer cancels.
		if (tResult != 0)
		{
			return;
		}

		if (mBlueToothWrapInst == null)
		{
			return;
		}

		MonoBehaviour tMono = PN_SceneManager.GetInstance();
		
		// OnBlueToothFinished is called back with the found ids. mSearching stays set until
		// IE_FriendsGetAPI has finished with them.
		mBlueToothWrapInst.SetUpData(tMono, mRoot, OnBlueToothFinished);
		mSearching = true;
		mRoot.StartCoroutine(mBlueToothWrapInst.vf_OnInitialize());
	}

	/// <summary>
	/// On drag start it records x. While dragging it tries the next page, then the previous page,
	/// and fades the toolbar only if neither load started. On a stop, a hidden toolbar is rebuilt
	/// for the frame under the scroll position unless a tap chose it, and a move started by a tap
	/// fades the toolbar back in.
	/// </summary>
	void OnMove(ZUIScrollView.ZUIEvent e)
	{
		if (mToolView == null)
		{
			return;
		}
		
		if (mSearching)
		{
			return;
		}

		if (e.trigger == ZUIScrollView.ZUITrigger.Started)
		{
			// Saved so ScrollViewAnimation can tell a real move from a touch that did not shift
			// the content.
			mScrollPos = mScrollView.contentView.location.x;
		}
		else if (e.trigger == ZUIScrollView.ZUITrigger.Doing || e.trigger == ZUIScrollView.ZUITrigger.Moving)
		{
			bool tPageChangeStatus = FriendNextPageProcessing();

			bool tPageChangeStatus2 = false;
			if (tPageChangeStatus == false)
			{
				tPageChangeStatus2 = FriendPrevPageProcessing(e);
			}


			// どこにもいってない場合にのみ, 蠢くん
			if ((tPageChangeStatus == false) && (tPageChangeStatus2 == false))
			{
				ScrollViewAnimation();
			}
		}
		if (e.trigger == ZUIScrollView.ZUITrigger.Stopped || e.trigger == ZUIScrollView.ZUITrigger.Finished || e.trigger == ZUIScrollView.ZUITrigger.Moved)
		{
			// Alpha 0 means the fade-out finished, so the selection follows the scroll position
			// and the toolbar is rebuilt for it.
			if (mToolView.alpha == 0)
			{
				if (mCharaDelegate == false)
				{
					// ここでベース画像から, どの位置にあるのかをとってこないといけない
					mSelectedIndex = GetSelectedScrollViewIndex(ref mScrollView, mFrameSize);

					SetUpSelectedFriendData(mSelectedIndex);

					// ツールバーを再設定する
					SetToolbarButton();
				}
			}

			if (mCharaDelegate == true)
			{
				// The tap flag covers exactly one stop event.
				mCharaDelegate = false;
			}

			//アニメーション
			if (mToolView.alpha != 1.0f)
			{
				// スクロールが行われたのでボタンを表示する
				if (mFriendClick)
				{
					// Removing the fade-out keeps it from fighting the fade-in over the same
					// alpha.
					mToolView.transition.Remove("FadeOut");
					mToolView.alpha = 0.01f;

					ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
					tMotion.duration = 0.3f;
					tMotion.alpha.enabled = true;
					tMotion.alpha.SetStart(mToolView.alpha);
					tMotion.alpha.SetEnd(1);
					tMotion.alpha.delay = 0;
					tMotion.alpha.curve = ZUICurve.Linear;
					tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
					mToolView.transition.Add("FadeIn", tMotion);
					mToolView.transition.Play("FadeIn");

					// The toolbar buttons take touches again only here, once the tap's scroll has
					// stopped.
					SetToolBtnEnable(true);

					// 手放しはTrue
					mFriendClick = false;
				}
			}
		}
	}

	/// <summary>
	/// Slot indices into mFriendButton, in the order SetToolbarButton creates the buttons.
	/// </summary>
	enum FRIEND_BTN
	{
		__FRIEND_BTN_VISIT,
		__FRIEND_BTN_APPLY,
		__FRIEND_BTN_NICE,
	};
	
	protected override void OnFixedUpdate()
	{
		// Starts the fade-out once after a target scene is set; mChangeSceneReserved blocks
		// repeats, and an initial or tab load must finish first.
		if ((mNextScene != PN_SceneManager.SCENE.Non) && (!mInitializeProcessingAPI) && (!mChangeSceneReserved))
		{
			mChangeSceneReserved = true;
			mRoot.StartCoroutine(IE_FadeOut());
		}
	}
	
	/// <summary>
	/// Target scene; Non means stay. The back button sets it.
	/// </summary>
	public PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
	bool mChangeSceneReserved = false;



	/// <summary>
	/// After the 0.2 s fade it destroys the root and removes this scene from
	/// PN_Scene_07_Controller, then collects garbage, deinitializes the Bluetooth wrapper and
	/// switches scene.
	/// </summary>
	IEnumerator IE_FadeOut()
	{
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));

		mRoot.Destroy();
		PN_Scene_07_Controller.RemoveScene();
		System.GC.Collect();

		// Bluetoothが本体で動いている場合
		if (mBlueToothWrapInst != null)
		{
			mBlueToothWrapInst.DeInitialize();
		}
		
		PN_SceneManager.ChangeScene(mNextScene);
	}

	void OnPress(ZUIPointer p)
	{
		// On press start of the like button, shows the social-point popup beside slot 2.
		if (p.state != (int)ZUIPressType.Start) return; 

		if (p.identity == "btn_nice")
		{
			PN_UI_SocialPoint tPopupSP = new PN_UI_SocialPoint();
			tPopupSP.Create(mFriendButton[2], -100.0f, 0);
		}
	}

	// フレンドAPICall起点
	void OnClick(ZUIPointer p)
	{
		if (mSearching)
		{
			return;
		}

		// Routes toolbar clicks by button identity; visit leaves for the friend farm, like and
		// apply start their requests.
		if (p.identity == "btn_visit")
		{
			mRoot.StartCoroutine(IE_FadeOutByFriendFarm());
		}
		else if (p.identity == "btn_gift")
		{
		}
		else if (p.identity == "btn_comm")
		{
		}
		else if (p.identity == "btn_nice")
		{
			if (mRoot == null)
			{
				return;
			}

			// The one-off social point tutorial opens before the like request starts.
			PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.GET_SOCIAL_POINT);
			mRoot.StartCoroutine(IE_NetworkAPILike());
		}
		else if (p.identity == "btn_apply")
		{
			if (mRoot == null)
			{
				return;
			}

			mRoot.StartCoroutine(IE_FriendSendApplicationAPI());
		}
	}

	IEnumerator IE_FadeOutByFriendFarm()
	{
		// Leaves through PN_Scene_07_Controller. PN_NetFriendOutput.selectedFriend is static, so
		// the chosen player stays set after this scene is removed.
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));
		mRoot.DestroyImmediate();
		PN_Scene_07_Controller.RemoveScene();
		PN_Scene_07_Controller.ChangeScene(PN_Scene_07_Controller.SCENE.FriendFarm);
	}
	
	void OnFriendButtonClickDelegate(ZUIPointer p)
	{
		if (mSearching)
		{
			return;
		}

		// The identity is the index string set in MakeFriendFrame.
		int tIndex = int.Parse(p.identity);

		// Offset of the tapped frame; index 2 gives 520.
		float tPosition = tIndex * mFrameSize;
		mFriendClick = true;  // Set Animation Status
		mCharaDelegate = true;
		mSelectedIndex = tIndex;

		// mSelectedIndex was just set to tIndex, so only the toolbar alpha decides. A fully shown
		// toolbar fades out; otherwise the content moves from its current x by the frame offset
		// over 0.4 s.
		if ((mSelectedIndex == tIndex) && (mToolView.alpha == 1.0f))
		{
			PN_Motion.FadeOut(mToolView, 0.0f, 0.2f);

			// 画像も非表示にしておく
			SetToolBtnEnable(false);
		}
		else
		{

			mScrollView.MoveContentView(tPosition + mScrollView.contentView.location.x, 0f, 0.4f, ZUICurve.EaseOut);
		}

		// SetToolbarButton leaves alpha at 0, so the toolbar reappears when the move ends and
		// OnMove sees mFriendClick.
		SetUpSelectedFriendData(mSelectedIndex);
		SetToolbarButton();

	}

	/// <summary>
	/// Matches the pressed object's name against the localized sort labels. When ChangeSortToggle
	/// returns true for one toggle, the other is switched off. Any other name returns false.
	/// </summary>
	bool UpdateToggle(string tName)
	{

		if (tName == PN_M_Label.Label("friend_sortRegisterLabel"))
		{
			if (mSort01Button.ChangeSortToggle())
			{
				mSort02Button.ToggleOFF();
			}
		}
		else if (tName == PN_M_Label.Label("friend_sortHomeLabel"))
		{
			if (mSort02Button.ChangeSortToggle())
			{
				mSort01Button.ToggleOFF();
			}
		}
		else
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Accepts only the Always click state. With fewer than two players it only flips the toggles.
	/// Otherwise it copies the players, sorts them for the pressed toggle, stores a new array, and
	/// rebuilds the frames, which returns the selection to the first player.
	/// </summary>
	void SortButtonDelegate(ZUIPointer p)
	{
		if (mSearching)
		{
			return;
		}

		if (p.state != (int)ZUIClickType.Always)
		{
			return;
		}

		// ゴールデンデータ
		List<PN_NetFriendAllPlayerData> tPN_Net = new List<PN_NetFriendAllPlayerData>();

		// ヌルの場合
		if (mFriendList.search_players == null)
		{
			UpdateToggle(p.name);
			return;
		}

		// 要素数が一つ以下の場合でもUIの更新のみ行います
		int tSize = mFriendList.search_players.Length;
		if (tSize < 2)
		{
			UpdateToggle(p.name);
			return;
		}

		for (int i = 0; i < tSize; ++i)
		{
			tPN_Net.Add(mFriendList.search_players[i]);
		}

		UpdateToggle(p.name);

		// captionがコールバック先の配列を参照する
		if (p.name == PN_M_Label.Label("friend_sortRegisterLabel"))
		{
			// A true order sorts ids descending and false ascending; ids 5, 9, 7 become 9, 7, 5
			// when true.
			if ( mSort01Button.GetSortOrder() )
			{
				// 新しさ順に設定する
				tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p2.player.id - p1.player.id; } );
			}
			else
			{
				// 古い順に設定する
				tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p1.player.id - p2.player.id; } );
			}
		}
		else if (p.name == PN_M_Label.Label("friend_sortHomeLabel"))
		{
			// By level: a true order sorts ascending and false descending.
			if ( mSort02Button.GetSortOrder() )
			{
				// ホーム設定順に設定する
				tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p1.player.level - p2.player.level; } );
			}
			else
			{
				// くっつき順に設定する
				tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p2.player.level - p1.player.level; } );
			}
		}

		// 確保しおいた配列の中身をコピーする
		mFriendList.search_players = null;
		// The sorted list is written into a fresh array of the same length.
		mFriendList.search_players = new PN_NetFriendAllPlayerData[tSize];

		for (int i = 0; i < tSize; ++i)
		{
			mFriendList.search_players[i] = tPN_Net[i];
		}

		DestroyFriendFrame();
		
		MakeFriendFrame(ref mFriendList.search_players);

		// Resets the gesture so a drag in progress does not act on the rebuilt content.
		mScrollView.ResetGesture();

		System.GC.Collect();
	}

	/// <summary>
	/// Applies the current toggle to freshly loaded data without touching the UI, so each refetch
	/// keeps the chosen order. Returns false and leaves the data as is when neither toggle is on,
	/// the list is null, or it has fewer than two players.
	/// </summary>
	bool SortListFromStatus()
	{
		if (mSort01Button == null)
		{
			return false;
		}

		if (mSort02Button == null)
		{
			return false;
		}

		bool tSort01 = mSort01Button.GetSortOrder();
		bool tSort02 = mSort02Button.GetSortOrder();
		bool tTglStatus1 = mSort01Button.toggleStatus;
		bool tTglStatus2 = mSort02Button.toggleStatus;

		// どちらかがONでなければ終了
		if ( (!tTglStatus1) && (!tTglStatus2) )
		{
			return false;
		}

		// ゴールデンデータ
		List<PN_NetFriendAllPlayerData> tPN_Net = new List<PN_NetFriendAllPlayerData>();

		// ヌルの場合
		if (mFriendList == null)
		{
			return false;
		}

		if (mFriendList.search_players == null)
		{
			return false;
		}

		// 要素数が一つ以下の場合には並べ替えない
		int tSize = mFriendList.search_players.Length;
		if (tSize < 2)
		{
			return false;
		}

		for (int i = 0; i < tSize; ++i)
		{
			tPN_Net.Add(mFriendList.search_players[i]);
		}

		if ((tTglStatus1==true) && (tSort01==true))
		{
			// 新しさ順に設定する
			tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p2.player.id - p1.player.id; } );
		}
		else if ((tTglStatus1==true) && (tSort01==false))
		{
			// 古い順に設定する
			tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p1.player.id - p2.player.id; } );
		}
		else if ((tTglStatus2==true) && (tSort02==true))
		{
			// ホーム設定順に設定する
			tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p1.player.level - p2.player.level; } );
		}
		else if ((tTglStatus2==true) && (tSort02==false))
		{
			// くっつき順に設定する
			tPN_Net.Sort ( (PN_NetFriendAllPlayerData p1, PN_NetFriendAllPlayerData p2) => { return p2.player.level - p1.player.level; } );
		}

		// 確保しおいた配列の中身をコピーする
		mFriendList.search_players = null;
		mFriendList.search_players = new PN_NetFriendAllPlayerData[tSize];

		for (int i = 0; i < tSize; ++i)
		{
			mFriendList.search_players[i] = tPN_Net[i];
		}

		System.GC.Collect();

		return true;
	}

	// タブを動的に生成するためにボタン表示をDestryoした後にAPI再度取ってくる
	void OnFriendAllCallBack(ZUIPointer p)
	{
		// Ignored while a load runs, during a search, or when this tab is already active.
		if (mInitializeProcessingAPI)
		{
			return;
		}
		
		if (mSearching)
		{
			return;
		}
		
		// 既に押されている
		if (mFriendAll)
		{
			return;
		}


		// mFriendAll flips only after the request succeeds, so a failed load keeps the current
		// tab.
		mRoot.StartCoroutine( IE_NetworkFriendAllTab() );

	}
	
	void OnFriendReqestingCallBack(ZUIPointer p)
	{
		if (mInitializeProcessingAPI)
		{
			return;
		}
		
		if (mSearching)
		{
			return;
		}
		
		// 既に押されている
		if (mFriendAll == false)
		{
			return;
		}

		// Loads the request tab, asking for status 1, the value the status comment in
		// MakeFriendFrame calls pending.
		mRoot.StartCoroutine( IE_NetworkStatusTab(1) );
	}

	// 検索ボタン
	void OnFriendSearchDelegate (ZUIPointer p)
	{
		if (mRoot == null)
		{
			// A new search always starts from page 1 with the text field's current text.
			return;
		}
		
		mFriendPageNumber = 1;
		mRoot.StartCoroutine (IE_NetworkAPI ());
	}
	
	void OnFriendSearchDelegate (ZUITextField.ZUIEvent tEvent)
	{
		if (mRoot == null)
		{
			return;
		}

		// Both Return and closing the software keyboard start a page-1 search.
		if (tEvent.trigger == ZUITextField.ZUITrigger.Return)
		{
		    mFriendPageNumber = 1;
		    mRoot.StartCoroutine(IE_NetworkAPI());
		}
		else if (tEvent.trigger == ZUITextField.ZUITrigger.SoftwareKeyboardClosed)
		{
			mFriendPageNumber = 1;
			mRoot.StartCoroutine(IE_NetworkAPI());
		}
	}

	IEnumerator IE_NetworkAPILike()
	{
		// The disabled state of the like button is the guard against repeat likes for the same
		// player.
		if (!mFriendButton[2].enabled)
		{
			yield break;
		}
		
		// All input is blocked during the request. On failure it is released again and the button
		// stays unchanged.
		ZUIInputManager.abort = true;
		
		PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
		int[] nIndecies = { PN_NetFriendOutput.selectedFriend.player.id};
		
		tAPI.SendLike(nIndecies, 2);
		yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork ());
		
		if (PN_Network.isSuccess == false)
		{
			ZUIInputManager.abort = false;
			yield break;
		}

		// The id is recorded so later toolbar rebuilds keep the like button grey.
		mLikeFriendID.Add(PN_NetFriendOutput.selectedFriend.player.id);
		mFriendButton[(int)FRIEND_BTN.__FRIEND_BTN_NICE].grayscale = true;
		mFriendButton[(int)FRIEND_BTN.__FRIEND_BTN_NICE].enabled = false;
		mFriendButton[(int)FRIEND_BTN.__FRIEND_BTN_NICE].abort = true;
		ZUIInputManager.abort = false;
	}

	IEnumerator IE_NetworkAPI()
	{
		// Name search with the new list at x 0.
		return IE_NetworkAPI(0);
	}

	void OnBlueToothFinished()
	{
		if (mBlueToothWrapInst == null)
		{
			return;
		}
		// Hands the ids found by the Bluetooth wrapper to IE_FriendsGetAPI.
		StartCoroutine(IE_FriendsGetAPI(mBlueToothWrapInst.PeripheralData, mRoot));
	}

	IEnumerator IE_FriendSendApplicationAPI()
	{
		// The disabled apply button guards against repeat requests. This request does not set
		// ZUIInputManager.abort.
		if (!mFriendButton[(int)FRIEND_BTN.__FRIEND_BTN_APPLY].enabled)
		{
			yield break;
		}

		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		
		tFriendAPI.Send(PN_NetFriendOutput.selectedFriend.player.id);
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		if (PN_Network.isSuccess == false)
		{
			yield break;
		}
		yield return null;
		
		// On success the applied sprite is shown, the button is disabled, and the id is recorded
		// for later rebuilds.
		mFriendButton[(int)FRIEND_BTN.__FRIEND_BTN_APPLY].SetAtlas(mFriendToolbarAtlas, "btn_apply_1");
		mFriendButton[(int)FRIEND_BTN.__FRIEND_BTN_APPLY].enabled = false;
		mApplyFriendID.Add(PN_NetFriendOutput.selectedFriend.player.id);

	}

	// Bluetoothの設定は少し面倒なので,
	// 非同期を利用します.
	IEnumerator IE_FriendsGetAPI(List<string> _tArray, ZUIView tRoot)
	{
		// Without a wrapper it only clears mSearching. Ids arrive as strings and non-numeric ones
		// are skipped by TryParse, so "12", "x", "40" become [12, 40].
		if (mBlueToothWrapInst == null)
		{
			mSearching = false;
			yield break;
		}
		
		// Check
		int tSize = _tArray.Count;
		
		if (tSize == 0)
		{
			// Nothing found: the frames and list are cleared, discovery stops, and the not-found
			// character is shown.
			DestroyFriendFrame();
			mFriendList = null;
			mBlueToothWrapInst.EndFind();
			
			mSearching = false;
			MakeNaviChara2();
			yield break;
		}
		
		// APIインスタンスを作成しておく
		// データを受けたら, サーバーに向けて, ID配列を使って, フレンドリストを作成する
		List<int> tIntArray = new List<int>();
		foreach (string tId in _tArray)
		{
			int tIntId = 0;

			if (int.TryParse(tId, out tIntId) == false)
			{
				continue;
			}
			
			tIntArray.Add(tIntId);
		}

		PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
		
		tAPI.SearchMulti(tIntArray);
		yield return tRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(tRoot));
		
		if (PN_Network.isSuccess == false)
		{
			// On failure the old frames stay and discovery is not ended here.
			mSearching = false;
			yield break;
		}
		else
		{
			mBlueToothWrapInst.EndFind();
		}
		
		DestroyFriendFrame();
		
		mFriendList = tAPI.netFriendAllData;

		//ここでソートのやつを
		SortListFromStatus();
		
		if (mFriendList != null)
		{
			mNextPage = mFriendList.next_page_flag;
			mSearchMaxCount = mFriendList.display_limit;

			MakeFriendFrame(ref mFriendList.search_players);

			mScrollView.ResetGesture();
			// The new result starts scrolled to its first frame.
			mScrollView.contentView._x = 0;
		}
		
		mSearching = false;
	}
	
	// 蠢くん対応処理
	IEnumerator IE_NetworkAPIRecommend(float tPosX)
	{
		// Locks both global input and the scroll view, and sets recommendation mode so edge drags
		// reload recommendations.
		ZUIInputManager.abort = true;
		mScrollView.abort = true;
		
		mSearching = true;
		PN_UI_NetworkLoadingIcon.Show();
		mReccomendSearchMode = true;
		
		PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
		
		tAPI.SearchReccomend();
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		
		if (PN_Network.isSuccess == false)
		{
			PN_UI_NetworkLoadingIcon.Hide();
			mScrollView.abort = false;
			mSearching = false;
			ZUIInputManager.abort = false;
			yield break;
		}
		
		DestroyFriendFrame();
		
		mFriendList = tAPI.netFriendAllData;
		
		//ここでソートのやつを
		SortListFromStatus();
		
		if ((mFriendList != null) && (mFriendList.search_players != null))
		{
			mNextPage = mFriendList.next_page_flag;
			mSearchMaxCount = mFriendList.display_limit;

			MakeFriendFrame(ref mFriendList.search_players);

			mScrollView.ResetGesture();
			// Places the new content at tPosX: 0 from the button or the right edge, the right-edge
			// offset when pulled past the left end.
			mScrollView.contentView._x = tPosX;
		}
		else
		{
			// Frames were already destroyed above, so an empty answer leaves only the not-found
			// character.
			MakeNaviChara2();
		}
		
		PN_UI_NetworkLoadingIcon.Hide();
		mScrollView.abort = false;
		
		mSearching = false;
		ZUIInputManager.abort = false;
	}
	
	IEnumerator IE_NetworkAPI(float tPosX)
	{
	    // Name search by the field text and mFriendPageNumber; leaving recommendation mode turns
	    // edge drags back into page changes.
	    PN_UI_NetworkLoadingIcon.Show();
	    ZUIInputManager.abort = true;
	    
	    mSearching = true;
	    mReccomendSearchMode = false;

	    // connect netowrk
	    PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
	    
	    tAPI.Search(mPlayerNameBox.text, mFriendPageNumber);
	    yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
	    
	    if (PN_Network.isSuccess == false)
	    {
		    mSearching = false;
		    ZUIInputManager.abort = false;
		    PN_UI_NetworkLoadingIcon.Hide();
	        yield break;
	    }
	    
	    // Frames are destroyed only after a successful answer, so a failed request keeps the
	    // current list.
	    DestroyFriendFrame();

	    mFriendList = tAPI.netFriendAllData;

		//ここでソートのやつを
		SortListFromStatus();

	    if (mFriendList != null)
	    {
			if (mFriendList.search_players == null)
			{
				// A null or empty result shows the not-found character and keeps mNextPage and
				// mSearchMaxCount from the previous result.
				MakeNaviChara2();
			}
			else if (mFriendList.search_players.Length == 0)
			{
				// 見当たらない場合がある
				MakeNaviChara2();
			}
			else
			{
				mNextPage = mFriendList.next_page_flag;
				mSearchMaxCount = mFriendList.display_limit;
				
		        MakeFriendFrame(ref mFriendList.search_players);
		        
		        mScrollView.ResetGesture();
		        mScrollView.contentView._x = tPosX;
		   }
	    }
	    else
	    {
			MakeNaviChara2();
	    }
	    
		PN_UI_NetworkLoadingIcon.Hide();
		mSearching = false;
		ZUIInputManager.abort = false;
	}

	IEnumerator IE_Network()
	{
		// Initial load started from MakeBaseFrameView. It sets both busy flags and passes true so
		// an empty list shows the search prompt.
		mSearching = true;
		ZUIInputManager.abort = true;
	    PN_UI_NetworkLoadingIcon.Show();
		mInitializeProcessingAPI = true;
	    
	    // フレンド対象
	    PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
	    
	    tFriendAPI.All();
	    yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
	    
	    if (PN_Network.isSuccess == false)
		{
			mInitializeProcessingAPI = false;
			mSearching = false;
			ZUIInputManager.abort = false;
			PN_UI_NetworkLoadingIcon.Hide();
			yield break;
	    }
	    
	    DestroyFriendFrame();
	    
	    mFriendList = tFriendAPI.netFriendAllData;

		//ここでソートのやつを
		SortListFromStatus();

	    if (mFriendList != null)
	    {
	        // This path sets the page number but leaves mNextPage and mSearchMaxCount unchanged.
	        mFriendPageNumber = 1;
	        MakeFriendFrame(ref mFriendList.search_players, true);
	    }
	    
	    PN_UI_NetworkLoadingIcon.Hide();
	    
		mInitializeProcessingAPI = false;
		mSearching = false;
		ZUIInputManager.abort = false;
	}

	IEnumerator IE_NetworkFriendAllTab()
	{
		// Loads the all-friends tab. It sets mInitializeProcessingAPI, not mSearching, so the tabs
		// and scene change are blocked while searches remain possible.
		PN_UI_NetworkLoadingIcon.Show();
		
		mReccomendSearchMode = false;
		mInitializeProcessingAPI = true;
		ZUIInputManager.abort = true;
		
		// フレンド対象
		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		
		tFriendAPI.All();
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		
		if (PN_Network.isSuccess == false)
		{
			mInitializeProcessingAPI = false;
			ZUIInputManager.abort = false;
			PN_UI_NetworkLoadingIcon.Hide();
			yield break;
		}
		
		DestroyFriendFrame();
		
		mFriendList = tFriendAPI.netFriendAllData;

		//ここでソートのやつを
		SortListFromStatus();

		if (mFriendList != null)
		{
			mFriendPageNumber = 1;
			MakeFriendFrame(ref mFriendList.search_players, true);
		}
		
		mInitializeProcessingAPI = false;
		// The tab flag changes before MakeTabUI so the redrawn tabs show the new state.
		mFriendAll = true;

		// ボタンを再設定する
		MakeTabUI();
		
		PN_UI_NetworkLoadingIcon.Hide();
		ZUIInputManager.abort = false;
	}

	
	IEnumerator IE_NetworkStatusTab(int tStatus)
	{
		PN_UI_NetworkLoadingIcon.Show();
		
		mInitializeProcessingAPI = true;
		mReccomendSearchMode = false;
		ZUIInputManager.abort = true;
	    
		// フレンド依頼一覧取得API
		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		
		// Request tab load. It passes no navi flag, so an empty list just removes the character
		// and shows no frames.
		tFriendAPI.AllStatus(tStatus);
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		
		if (PN_Network.isSuccess == false)
		{
			mInitializeProcessingAPI = false;
			ZUIInputManager.abort = false;
			PN_UI_NetworkLoadingIcon.Hide();
			yield break;
		}
		
		DestroyFriendFrame();
		
		mFriendList = tFriendAPI.netFriendAllData;

		//ここでソートのやつを
		SortListFromStatus();

		if (mFriendList != null)
		{
			mFriendPageNumber = 1;
			MakeFriendFrame(ref mFriendList.search_players);
		}
		
		mInitializeProcessingAPI = false;
		ZUIInputManager.abort = false;
		// Set before MakeTabUI so the request tab is drawn as active.
		mFriendAll = false;

		// ボタンを再設定する
		MakeTabUI();
		
		PN_UI_NetworkLoadingIcon.Hide();
	}
	
	/// <summary>
	/// Hides and disables the toolbar when the text field is tapped, so it does not cover typing.
	/// </summary>
	void OnTextFieldClickDelegate ( ZUIPointer p )
	{
		// フェードアウトします
		PN_Motion.FadeOut(mToolView, 0.0f, 0.2f);
		
		// ボタンを非表示にしておく
		SetToolBtnEnable(false);
	}

}
