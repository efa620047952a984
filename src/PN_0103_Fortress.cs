/*
 * Builds and runs a fortress detail screen that shows one page per entry of PN_P_FortressData.list
 * in a snapping horizontal scroll view, or one fixed page for a friend's fortress. Create lays out
 * the buttons and pages. OnMove then keeps mPageNum in step with the scroll position, and nearly
 * every other method uses that index into both PN_P_FortressData.list and mItemViewList. OnClick
 * dispatches on the pointer identity to leave the screen, turn pages, unlock, level up, or open
 * the gold and lapis shortage windows. Server calls go through PN_NetFortressAPI and
 * PN_Network.IE_ConnectNetwork, and on success coroutines play animations and rebuild the page.
 * ZUIInputManager.abort and scroll enabling are switched on and off around every animation, and
 * PlayerPrefs keys "unlock_fortress_<fortress_id>" record which released fortresses have already
 * played their release animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_0103_Fortress
{
	/// <summary>
	/// Resource folder for this screen's own textures: title frames, lock images, the cost coin,
	/// and the textures of the shortage windows.
	/// </summary>
	private const string mPath = "Textures/_Scene_01_MyPage/FortressDetail/";
	/// <summary>
	/// Number of skill rows built in every status frame and scanned again by ChangeSkillStatus.
	/// Rows past the fortress's ability count are left empty and explain at which level that slot
	/// is gained.
	/// </summary>
	private const int mSkillNum = 4;
	private const string mSkillNonString = "なし";

	private const string mCommonPath = "Sprites/99_Common/";
	/// <summary>
	/// Height of every page, of the scroll view, and of the vertical grid snap step. Together with
	/// the root width it fixes the size of one page.
	/// </summary>
	private const int mScrollHeight = 500;

	private const string mNonString = "";

	private ZUIScrollView mScrollView;
	private ZUIView mOwner;
	private ZUIView mRoot;
	private ZUIScreen mScreen;
	private PN_Battle_ResultSkipButton mSkipButton;
	private PN_UI_UnitFortress mUIFortress;
	private ZUIButton mFortressButton;
	private ZUIView mFortressButtonParent;
	private ZUIProgressBar mHpBar;
	private ZUIProgressBar mPowerBar;
	private ZUILabel mHpNumLabel;
	private PN_Button mArrowLButton;
	private PN_Button mArrowRButton;
	
	/// <summary>
	/// Both click handlers return at once while this is true.
	/// </summary>
	private bool mOnMove = false;
	
	private Texture2D mStatusBase1Tex;
	private Texture2D mStatusBase2Tex;
	private Texture2D mBarTexture;
	private Texture2D mBarPramTexture;
	private Texture2D mCostTexture;
	private PN_Button mBackButton;
	private PN_Button mSetButton;
	private PN_P_CastleData.Ability[] mCastleAbilityList;

	List<Texture2D> mSkillIconTexture = new List<Texture2D>();

	/// <summary>
	/// Page count taken from the static list when the object is constructed. It sets the content
	/// width in MakeScrollView and the right-arrow limit in HideArrow.
	/// </summary>
	private int mNum = PN_P_FortressData.list.Count;
	
	private bool mFriendFlag = false;
	
	/// <summary>
	/// Captions are looked up through PN_M_Label once, when the object is constructed, and are
	/// reused by every frame built later.
	/// </summary>
	private string mTitleString = PN_M_Label.Label("fortress_status_title");
	private string mHpString = PN_M_Label.Label("fortress_status_hp");
	private string mPowerString = PN_M_Label.Label("fortress_status_skillpow");
	private string mUnLockString = PN_M_Label.Label("fortress_unlock");
	private string mLvUpString = PN_M_Label.Label("fortress_lvup");
	
	private string mUnLockDescriptionString = PN_M_Label.Label("fortress_unlockinfo");
	
	private bool mLvUpAnimationProcess = false;
	/// <summary>
	/// Data shown in friend mode. It must be set before Create is called with tFriendFlg true,
	/// because that branch builds its only page from it. IE_EndView prefers it when it is non-null
	/// and then clears it.
	/// </summary>
	public PN_P_FortressData FortressDataForFriend;

	private const string mLvupGoldShortageTextString = "ゴールドが不足しているわ\nラピスでも購入出来るわよ";
	private const string mLvupCharTextString = "強くなるため\nどんどん上げていこー！";
	private const string mLvupRapisShortageTextString = "ラピスが不足しているわ\nショップでも購入出来るわよ";

	/// <summary>
	/// Index of the page on screen, shared by almost every method as an index into
	/// PN_P_FortressData.list and mItemViewList. It starts at PN_Player.currentFortressNo, may be
	/// replaced in Create, and is rewritten by OnMove and CheckUnlockFortress.
	/// </summary>
	private int mPageNum = PN_Player.currentFortressNo;
	public int pageNum{
		get{
			return this.mPageNum;
		}
	}
	
	/// <summary>
	/// Called once, at the end of IE_EndView, with the fortress unit rebuilt on mFortressButton.
	/// </summary>
	private System.Action<PN_UI_UnitFortress> mOnClickDelegate;
	
	/// <summary>
	/// Page views in creation order. In own mode index i holds the page of
	/// PN_P_FortressData.list[i], because MakeScrollView builds them in list order. Friend mode
	/// adds a single entry.
	/// </summary>
	private List<ZUIView> mItemViewList = new List<ZUIView>();

	private ZUIView mGoldShortageWindow;
	private ZUIView mLvupWindow;

	/// <summary>
	/// Current-skill labels of the level-up confirm window. MakeLvupWindow clears the list and
	/// refills it, then compares these labels against the next level's skill names.
	/// </summary>
	private List<ZUILabel> mSkillLabelArray = new List<ZUILabel>();

	private ZUIView mRapisShortageWindow;
	

	
	/// <summary>
	/// Own-fortress mode: the same as the four-argument overload with the friend flag false.
	/// </summary>
	public void Create(ZUIView tRoot, ZUIButton tFortressButton, System.Action<PN_UI_UnitFortress> tCallBack)
	{
		this.Create(tRoot,tFortressButton,tCallBack,false);
	}

	/// <summary>
	/// A pending request in PN_Work replaces the starting page, and its flag is cleared so that
	/// only the first Create after the request uses it.
	/// </summary>
	public void Create(ZUIView tRoot, ZUIButton tFortressButton, System.Action<PN_UI_UnitFortress> tCallBack, bool tFriendFlg)
	{
		if( PN_Work.fortressViewOpen ){
			mPageNum = PN_Work.fortressViewOpenId;
			PN_Work.fortressViewOpen = false;
		}
		this.mFriendFlag = tFriendFlg;
		this.mOwner = tRoot;
		this.mOnClickDelegate = tCallBack;
		this.mFortressButton = tFortressButton;
		// The shared fortress button stays disabled while this screen is open. IE_EndView enables
		// it again and returns it to the parent saved on the next line.
		this.mFortressButton.interaction.SetEnabled(false);
		this.mFortressButtonParent = tFortressButton.GetParent();
		mRoot = mOwner.AddView<ZUIView>("FortressDetailView");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mOwner.size);
		this.mScreen = mRoot.AddView<ZUIScreen>("SubScreen");
		this.mScreen.AlignmentCenter();
		this.mScreen.AnchorCenter();
		this.mScreen.SetSize(mOwner.size);
		this.mScreen.cameraDepth = 30;
		
		// Snapshot of the castle abilities. IE_LevelUp compares its length with a fresh list to
		// decide whether to play the castle-skill gain animation, then stores the fresh list here.
		PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();
		mCastleAbilityList = tCastleData.GetAbilityList();
		
		Texture2D tCharBackTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D;
		Texture2D tSetTexture      = PN_Resources.Load(mCommonPath, "btn_set", typeof(Texture2D)) as Texture2D;
		Texture2D mArrowLTexture   = PN_Resources.Load("TextureNew/00.common/UI/icon/", "arrow", typeof(Texture2D)) as Texture2D;
		
		//ボタンエリアの設定
		this.mBackButton = this.mScreen.AddView<PN_Button>();
		this.mBackButton.depth = -14.0f;
		this.mBackButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
		this.mBackButton.name = "Fortress_BackButton";
		this.mBackButton.AlignmentLeftBottom();
		this.mBackButton.AnchorLeftBottom();
		this.mBackButton.SetLocation(6, -2);
		this.mBackButton.SetTexture(tCharBackTexture);
		this.mBackButton.identity = "Back";
		this.mBackButton.se = PN_SoundADX.Cancel;
		this.mBackButton.SetColliderScale(1.4f);
		// Only own mode creates the set button, both arrows and the scroll view. Friend mode
		// builds one static page and none of those views.
		if(tFriendFlg == false){
			this.mSetButton = this.mScreen.AddView<PN_Button>();
			this.mSetButton.depth = -14.0f;
			this.mSetButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
			this.mSetButton.name = "SetButton";
			this.mSetButton.AlignmentRightBottom();
			this.mSetButton.AnchorRightBottom();
			this.mSetButton.SetLocation(-6, -2);
			this.mSetButton.SetTexture(tSetTexture);
			this.mSetButton.SetSize(tSetTexture.width,tSetTexture.height);
			this.mSetButton.identity = "Set";
			this.mSetButton.se = PN_SoundADX.OK;
			this.mSetButton.SetColliderScale(1.3f,1.4f);
			
			this.mArrowLButton = this.mScreen.AddView<PN_Button>();
			// Both arrows take the sub screen's current depth instead of a fixed value.
			this.mArrowLButton.depth = this.mScreen.GetDepth();
			this.mArrowLButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
			this.mArrowLButton.name = "LeftButton";
			this.mArrowLButton.AlignmentCenter();
			this.mArrowLButton.AnchorCenter();
			this.mArrowLButton.SetLocation(-450, 0);
			this.mArrowLButton.SetTexture(mArrowLTexture);
			this.mArrowLButton.identity = "Left";
			this.mArrowLButton.se = PN_SoundADX.Click;
			// Padding widens the arrow's touch area beyond its texture. The mirrored padding on
			// the right arrow makes the two hit areas symmetric.
			this.mArrowLButton.SetColliderPadding(100,40,20,20);
			
			this.mArrowRButton = this.mScreen.AddView<PN_Button>();
			this.mArrowRButton.depth = this.mScreen.GetDepth();
			this.mArrowRButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
			this.mArrowRButton.name = "RightButton";
			this.mArrowRButton.AlignmentCenter();
			this.mArrowRButton.AnchorCenter();
			this.mArrowRButton.SetLocation(450, 0);
			this.mArrowRButton.SetTexture(mArrowLTexture);
			this.mArrowRButton.identity = "Right";
			// The right arrow reuses the left arrow texture, flipped horizontally.
			this.mArrowRButton.reverseX = true;
			this.mArrowRButton.se = PN_SoundADX.Click;
			this.mArrowRButton.SetColliderPadding(40,100,20,20);
			// Runs after both arrows exist, so their visibility matches the starting page before
			// any scrolling.
			this.HideArrow();
			
			
			// Order matters: MakeScrollView fills mItemViewList before ChangeFortressButton
			// indexes it. The release check then runs as a coroutine on mRoot, so it stops if the
			// root is destroyed.
			this.MakeScrollView();
			this.ChangeFortressButton();
			mRoot.StartCoroutine(this.CheckUnlockFortress());
		}
		else{
			// Friend mode has to load the shared textures itself, because MakeScrollView, which
			// loads them in own mode, is not called. The single page sits at index 0 in a plain
			// view the size of one scroll page.
			this.LoadCommonTexture();
			ZUIView tFortressBaseView = mRoot.AddView<ZUIView>("FortressBaseView");
			tFortressBaseView.AlignmentCenter();
			tFortressBaseView.AnchorCenter();
			tFortressBaseView.SetSize(mRoot.size.x,mScrollHeight);
			tFortressBaseView.SetLocation(0,0);
			
			this.MakeFortressDataFrame(tFortressBaseView,this.FortressDataForFriend,0);
		}
		PlayerPrefs.SetInt("FortressSize",PN_P_FortressData.list.Count);
		
	}

	/// <summary>
	/// Hides the left arrow on the first page and the right arrow on the last. With mNum = 3: page
	/// 0 shows only the right arrow, page 1 shows both, and page 2 shows only the left. With mNum =
	/// 1 both arrows are hidden.
	/// </summary>
	private void HideArrow()
	{
		if( mPageNum <= 0 ){
			this.mArrowLButton.SetActive(false);
		}
		else{
			this.mArrowLButton.SetActive(true);
		}
		if( mPageNum >= mNum - 1 )
		{
			this.mArrowRButton.SetActive(false);
		}
		else
		{
			this.mArrowRButton.SetActive(true);
		}
	}

	/// <summary>
	/// Treats a fortress as locked when its status is 0, or when its status is 1 but no
	/// "unlock_fortress_&lt;id&gt;" key exists yet, meaning it is released but its release
	/// animation has not played. Status 1 with the key set returns false, and CheckRelease then
	/// picks it up. Any other status returns false.
	/// </summary>
	private bool CheckLock(PN_P_FortressData tFortressData)
	{
		if( tFortressData.status == 0 )
		{
			return true;
		}
		bool tExistKey = PlayerPrefs.HasKey("unlock_fortress_" + tFortressData.fortress_id);
		if( CheckRelease(tFortressData) && !tExistKey)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Status 1 counts as released. Callers test CheckLock first, so this branch only matters once
	/// the release key exists.
	/// </summary>
	private bool CheckRelease(PN_P_FortressData tFortressData)
	{
		if( tFortressData.status == 1 )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills the texture fields that MakeLockStatusFrame, MakeReleaseFrame, MakeStatusFrame and
	/// MakeLvupButton read, so it must run before the first page is built.
	/// </summary>
	private void LoadCommonTexture()
	{
		this.mStatusBase1Tex     = PN_Resources.Load("TextureNew/09.base/UI/", "status_base_1", typeof(Texture2D)) as Texture2D;
		this.mStatusBase2Tex     = PN_Resources.Load("TextureNew/09.base/UI/", "skill_base", typeof(Texture2D)) as Texture2D;
		this.mBarTexture         = PN_Resources.Load("Sprites/99_Common/slider", "bar_base", typeof(Texture2D)) as Texture2D;
		this.mBarPramTexture     = PN_Resources.Load("Sprites/99_Common/slider", "bar_grow", typeof(Texture2D)) as Texture2D;
		this.mCostTexture        = PN_Resources.Load(mPath, "icon_coin02", typeof(Texture2D)) as Texture2D;
		
		string[] tSkillFiles = new[]{
			"soul",
			"monster",
			"time",
			"gold",
			"EXP",
			"luck",
		};
		
		// Icons are appended in this fixed order. ChangeSkillStatus reads entry category - 1, so
		// category 1 maps to the first name in the array and category 6 to the last.
		for( int i = 0 ; i < tSkillFiles.Length ; i++ )
		{
			Texture2D tTexture = PN_Resources.Load("Textures/_Scene_01_MyPage/FortressDetail/skill_icon_s",tSkillFiles[i],typeof(Texture2D)) as Texture2D;
			this.mSkillIconTexture.Add(tTexture);
		}

	}

	/// <summary>
	/// Builds the paged scroll view and one page per fortress. The content is mRoot.size.x * mNum
	/// wide and starts shifted left by mPageNum page widths. For example, with a width of 1136 and
	/// page 2, the content starts at x = -2272 and shows the third page.
	/// </summary>
	private void MakeScrollView()
	{
		//=========================================================================================
		// スクロールビューの設定 
		//=========================================================================================
		
		ZUIScreen mPlayScreen = PN_SceneManager.GetPlayScreen();
		this.mScrollView = mRoot.AddView<ZUIScrollView>("ScrollView");
		this.mScrollView.AlignmentCenter();
		this.mScrollView.AnchorCenter();
		this.mScrollView.SetSize(mRoot.size.x,mScrollHeight);
		this.mScrollView.SetLocation(0,0);
		this.mScrollView.SetScalingEnabled(false);
		this.mScrollView.SetBounces(true);
		this.mScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
		// Snap distance equals one page in each axis, so a drag always settles on a whole page.
		this.mScrollView.SetGridSnapEnabled(true);
		this.mScrollView.SetGridSnapDistance(mRoot.size.x,mScrollHeight);
		this.mScrollView.SetClipSoftness(0,1);
		this.mScrollView.SetMargin(0,0,0,0);
		// OnMove receives every scroll event and keeps mPageNum, the arrows and the set button in
		// step with the scroll position.
		this.mScrollView.SetOnActionDelegate(new ZUIScrollView.OnActionDelegate(OnMove));
		this.mScrollView.scrollBarIV.visible = false;
		// The scroll view takes its input camera from the play screen, not from the sub screen
		// created in Create.
		this.mScrollView.cameraObject = mPlayScreen.cameraObject;
		this.mScrollView.contentView.SetLocation(-mPageNum*mRoot.size.x,0);
		this.mScrollView.contentView.SetSize(mRoot.size.x*mNum,mScrollHeight);
		
		this.LoadCommonTexture();
		PN_P_FortressData.ShowList();
		
		// The loop index is the page's x slot, so page i sits at x = width * i inside the content
		// view.
		for( int i = 0 ; i < mNum ; i++ )
		{
			PN_P_FortressData tFortressData = PN_P_FortressData.list[i];
			
			this.MakeFortressDataFrame(this.mScrollView.contentView,tFortressData,i);
		}
	}

	/// <summary>
	/// Builds one fortress page at x = mRoot.size.x * xIndex. The fortress art is skipped for the
	/// active fortress, because ChangeFortressButton puts the shared fortress button on that page
	/// instead. Otherwise the art is a lock image with a looping lock animation, a plain lock
	/// image, or the animated fortress, depending on CheckLock and CheckRelease. Title, level,
	/// description and a status frame of the matching kind are then added, and the page is appended
	/// to mItemViewList.
	/// </summary>
	private void MakeFortressDataFrame(ZUIView tParent,PN_P_FortressData tFortressData,int xIndex)
	{
		Texture2D tTitleFrameTexture	= PN_Resources.Load(mPath,"title_base_1",typeof(Texture2D)) as Texture2D;
		Texture2D tDetailFrameTexture	= PN_Resources.Load(mPath,"title_base_2",typeof(Texture2D)) as Texture2D;
		SsAnimation tUnlockAnimation	= PN_Resources.Load("Animation/Direction/Char","chara_kyoten_unlock_Loop_ssa",typeof(SsAnimation)) as SsAnimation;
		
		ZUIView tDeckView = tParent.AddView<ZUIView>("DeckView_" + tFortressData.fortress_id);
		tDeckView.AlignmentLeftTop();
		tDeckView.AnchorLeftTop();
		tDeckView.SetSize(mRoot.size.x,mScrollHeight);
		tDeckView.SetLocation(mRoot.size.x*xIndex,0);
		tDeckView.SetDepth(-10);
		
		//拠点
		if(tFortressData.id != PN_Player.activePlayerFortressId){
			ZUIView tFortressView = tDeckView.AddView<ZUIView>("FortressView" + tFortressData.fortress_id);
			tFortressView.AlignmentCenterBottom();
			tFortressView.AnchorCenterBottom();
			tFortressView.identity = "FortressView";
			// Same offset that ChangeFortressButton gives the shared button, so every page shows
			// its fortress in the same spot.
			tFortressView.SetLocation(-194f,-130f);
			tFortressView.SetIdentity("FortressView");
			tFortressView.SetScale(1f);
			tFortressView.SetSize(200,200);
			tFortressView.SetAlpha(1f);
			tFortressView.SetDepth(-7);

					if(CheckLock(tFortressData))
					{
						Debug.Log ("tFortressData.name = " + tFortressData.name);
						ZUIImage tFortessShadow = tFortressView.AddView<ZUIImage>("FortessShadow");
						tFortessShadow.AlignmentCenterBottom();
						tFortessShadow.AnchorCenterBottom();
						// Texture name is "base" plus the fortress id zero-padded to four digits
						// plus "_lock". For example, id 7 gives "base0007_lock". When that texture
						// is missing, neither the shadow image nor the lock animation is built.
						Texture2D tLockTex = PN_Resources.Load(mPath,"base"+string.Format("{0:D4}", tFortressData.fortress_id)+"_lock",typeof(Texture2D)) as Texture2D;
						if( tLockTex != null ){
							tFortessShadow.SetSize(tLockTex.width,tLockTex.height);
							tFortessShadow.SetLocation(0,0);
							tFortessShadow.SetTexture(tLockTex);
							tFortessShadow.SetDepth(-1);
							tFortessShadow.identity = "FortessShadow";

							ZUIView tLockView = tFortessShadow.AddView<ZUIView>("LockView");
							tLockView.AlignmentCenter();
							tLockView.AnchorCenter();
							tLockView.SetSize(96,96);
							tLockView.SetLocation(0,-40);
							tLockView.SetDepth(-2);
							tLockView.identity = "LockView";

							// Added to the page rather than to the shadow, so IE_Release can find
							// it by identity and destroy it. IE_EndView also finds all of them by
							// identity to hide them.
							ZUIView thisView = tDeckView.AddView<ZUIView>("LockAnimView");
							thisView.AlignmentCenter();
							thisView.AnchorCenter();
							thisView.depth = -10;
							thisView.identity = "LockAnimView";

							SsSprite tSsSprite = thisView.gameObject.AddComponent<SsSprite>();
							tSsSprite.Animation = tUnlockAnimation;
							tSsSprite.Speed = 1;
							tSsSprite.PlayAtStart = true;
							tSsSprite.PlayCount = 0;
							tSsSprite.Play();		
						}

					}
					else if(CheckRelease(tFortressData))
					{
						ZUIImage tFortessShadow = tFortressView.AddView<ZUIImage>("FortessShadow");
						tFortessShadow.AlignmentCenterBottom();
						tFortessShadow.AnchorCenterBottom();
						Texture2D tLockTex = PN_Resources.Load(mPath,"base"+string.Format("{0:D4}", tFortressData.fortress_id)+"_lock",typeof(Texture2D)) as Texture2D;
						if( tLockTex != null ){
							tFortessShadow.SetSize(tLockTex.width,tLockTex.height);
							tFortessShadow.SetLocation(0,0);
							tFortessShadow.SetTexture(tLockTex);
							tFortessShadow.SetDepth(-1);
							tFortessShadow.identity = "FortessShadow";
						}
					}
					else
					{
						// Unlocked fortress: animated unit art at its current level. The negative
						// x scale mirrors it horizontally. The shadow width scales with
						// collision.x / 96, so a collision width of 96 gives 1.5 and 192 gives 3.
						PN_UI_UnitFortress tUIFortress = new PN_UI_UnitFortress();
						tUIFortress.SetupAnimationLight(tFortressView,tFortressData.sprite,tFortressData.level);
						tUIFortress.root.AlignmentCenterBottom();
						tUIFortress.root.AnchorCenterBottom();
						tUIFortress.root.SetScale(-tFortressData.scale,tFortressData.scale,0.1f);
						tUIFortress.CreateShadow(96f,16f,1.5f * (tFortressData.collision.x/96f),2f);
					}
		}
		
		//タイトルフレーム
		ZUIImage tTitleFrame = tDeckView.AddView<ZUIImage>("TitleFrameImage_" + tFortressData.fortress_id);
		tTitleFrame.AlignmentCenter();
		tTitleFrame.AnchorRightBottom();
		tTitleFrame.SetSize(tDetailFrameTexture.width,tDetailFrameTexture.height);
		tTitleFrame.SetLocation(-10,-180);
		tTitleFrame.SetTexture(tDetailFrameTexture);
		tTitleFrame.SetDepth(-10);
		tTitleFrame.identity = "TitleFrame";

		ZUIImage tLvFrame = tTitleFrame.AddView<ZUIImage>("LvFrameImage_" + tFortressData.fortress_id);
		tLvFrame.AlignmentLeftCenter();
		tLvFrame.AnchorLeftCenter();
		tLvFrame.SetSize(tTitleFrameTexture.width,tTitleFrameTexture.height);
		tLvFrame.SetLocation(-20,0);
		tLvFrame.SetTexture(tTitleFrameTexture);
		tLvFrame.SetDepth(-10);
		
		PN_UI_HelpButton tButton;
		// The help button is created under one of two names. identity is set to that name below,
		// which is how ChangeStatus later finds and replaces it.
		if( CheckLock(tFortressData) ){
			tButton = PN_UI_HelpButton.CreateHelpButton(tLvFrame,"Unknown_Fortress_Icon");
		}
		else{
			tButton = PN_UI_HelpButton.CreateHelpButton(tLvFrame,"Fortress_Icon");
			string tFortressName = tFortressData.name != null?tFortressData.name:"";
			string tDetail = tFortressData.description != null?tFortressData.description:"";
			tButton.AddChangeWord("[Select_Fortress_Name]",tFortressName);
			tButton.AddChangeWord("[Fortress_Detail]",tDetail);
			tButton.AddChangeWord("[Select_Fortress_Level]",tFortressData.level.ToString());
			// A null ability list reports a skill count of "0" instead of reading its length.
			if( tFortressData.abilityDataList == null ){
				tButton.AddChangeWord("[FSkill_Count]","0");
			}else{
				tButton.AddChangeWord("[FSkill_Count]",tFortressData.abilityDataList.Length.ToString());
			}
			
		}
		tButton.identity = tButton.name;
		// Padding extends the button's touch area across the title strip to its right.
		tButton.SetColliderPadding(0,330,0,0);
		
		ZUILabel tFortressLvLabel = tLvFrame.AddView<ZUILabel>("LvLabe" + tFortressData.fortress_id);
		tFortressLvLabel.AlignmentCenter();
		tFortressLvLabel.AnchorCenter();
		tFortressLvLabel.identity = "LvLabel";
		tFortressLvLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		tFortressLvLabel.SetLocation(0.0f,10.0f);
		tFortressLvLabel.SetFontSize(21);
		tFortressLvLabel.SetColor(0xFFFFFEE7);
		tFortressLvLabel.SetDepth(-11);
	
		// Locked fortresses hide their level behind "??". Unlocked and released ones show the
		// number.
		if( CheckLock(tFortressData) ){
			tFortressLvLabel.text = "??";
		}
		else{
			tFortressLvLabel.text = "" + tFortressData.level;
		}
		
		ZUILabel tTitleLabel = tTitleFrame.AddView<ZUILabel>("TitleLabel_" + tFortressData.fortress_id);
		tTitleLabel.AlignmentLeftCenter();
		tTitleLabel.AnchorLeftCenter();
		tTitleLabel.SetLocation(54f,2f);
		tTitleLabel.SetFontSize(24);
		tTitleLabel.SetColor(0xFF390B00);
		tTitleLabel.SetDepth(-10);
		tTitleLabel.SetText(tFortressData.name);
		
		//説明フレーム
		ZUIImage tDetailFrame = tDeckView.AddView<ZUIImage>("DetailFrame_" + tFortressData.fortress_id);
		tDetailFrame.AlignmentCenter();
		tDetailFrame.AnchorRightTop();
		tDetailFrame.SetTexture(PN_Resources.LoadTexture("TextureNew/09.base/UI/", "detail_frame"));
		tDetailFrame.SetLocation(-22,119);
		tDetailFrame.SetBorder(60,60,60,60);
		tDetailFrame.SetSize(400,110);
		tDetailFrame.identity = "DetailFrame";
		
		ZUIFont mAssetFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		
		ZUILabel tDescriptionLabel = tDetailFrame.AddView<ZUILabel>("DetailLabel_" + tFortressData.fortress_id);
		tDescriptionLabel.AlignmentCenter();
		tDescriptionLabel.AnchorCenter();
		tDescriptionLabel.SetLocation(0f,0f);
		tDescriptionLabel.SetFont(mAssetFont);
		tDescriptionLabel.identity = "DetailLabel";
		tDescriptionLabel.SetFontSize(20);
		tDescriptionLabel.SetColor(0xffffffff);
		tDescriptionLabel.SetDepth(-10);
		tDescriptionLabel.SetText(tFortressData.description);
		tDescriptionLabel.lineWidth = 340;

		// Picks the status frame: the lock frame has no level-up button, while the release frame
		// and the full frame both end with MakeLvupButton.
		if(CheckLock(tFortressData))
		{			
			this.MakeLockStatusFrame(tFortressData, tDeckView);
		}
		else if(CheckRelease(tFortressData))
		{
			this.MakeReleaseFrame(tFortressData,tDeckView,0);
		}
		else
		{
			this.MakeStatusFrame(tFortressData, tDeckView, 0);
		}
		this.mItemViewList.Add(tDeckView);
	}
	
	/// <summary>
	/// Refreshes the current page after a level-up or unlock by finding its views by identity. The
	/// level label and the help-button choice use status 0 as the locked test, not CheckLock. The
	/// old icon help button is destroyed at once and a new one is created under the same parent, so
	/// its word replacements match the new data.
	/// </summary>
	private void ChangeStatus()
	{
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		
		ZUIView tDeckView = this.mItemViewList[mPageNum];
		
		ZUILabel tFortressLvLabel  = tDeckView.FindView("LvLabel")  as ZUILabel;
		
		//拠点Lv.表示を更新
		if(tFortressData.status == 0)
		{
			tFortressLvLabel.text = "??";
		}
		else
		{
			tFortressLvLabel.text = "" + tFortressData.level;
		}
		
		//拠点アイコンのヒント再生成
		PN_UI_HelpButton tButton = tDeckView.FindView("Unknown_Fortress_Icon") as PN_UI_HelpButton;
		ZUIView tLvFrameView = null;
		if(tButton != null)
		{
			tLvFrameView = tButton.GetParent();
			tButton.DestroyImmediate();
		}
		else
		{
			tButton      = tDeckView.FindView("Fortress_Icon") as PN_UI_HelpButton;
			if(tButton != null)
			{
				tLvFrameView = tButton.GetParent();
				tButton.DestroyImmediate();
			}
		}
		tButton = null;
		if(tLvFrameView != null)
		{
			if(tFortressData.status == 0)
			{
				tButton = PN_UI_HelpButton.CreateHelpButton(tLvFrameView,"Unknown_Fortress_Icon");
			}
			else
			{
				tButton = PN_UI_HelpButton.CreateHelpButton(tLvFrameView,"Fortress_Icon");
				string tFortressName = tFortressData.name != null?tFortressData.name:"";
				string tDetail = tFortressData.description != null?tFortressData.description:"";
				tButton.AddChangeWord("[Select_Fortress_Name]",tFortressName);
				tButton.AddChangeWord("[Fortress_Detail]",tDetail);
				tButton.AddChangeWord("[Select_Fortress_Level]",tFortressData.level.ToString());
				tButton.AddChangeWord("[FSkill_Count]",tFortressData.abilityDataList.Length.ToString());

			}
		}
		if( tButton != null)
		{
			tButton.identity = tButton.name;
			tButton.SetColliderPadding(0,330,0,0);
		}

		//説明文章を更新
		ZUILabel tDescriptionLabel = tDeckView.FindView("DetailLabel") as ZUILabel;
		tDescriptionLabel.SetText(tFortressData.description);
		
		//HPゲージのステータスを変更
		ZUIProgressBar tHpBar    = mRoot.FindView("HpBar_" + tFortressData.fortress_id)    as ZUIProgressBar;
		ZUIProgressBar tPowerBar = mRoot.FindView("PowerBar_" + tFortressData.fortress_id) as ZUIProgressBar;

		tHpBar.state = tFortressData.hpDispPercentage;
		tPowerBar.state = tFortressData.powerDispPercentage;

		
		
		//HPラベルのステータスを変更
		PN_NumLabel tHpNumLabel    = mRoot.FindView("HpNumLabel_" + tFortressData.fortress_id)    as PN_NumLabel;
		tHpNumLabel.SetNumText("" + tFortressData.hp);

		//スキルパワーの％ラベルのステータスを変更
		ZUILabel    tPowerNumLabel = mRoot.FindView("PowerNumLabel_" + tFortressData.fortress_id) as ZUILabel;
		// Writes powerDispPercentage × 100 as the label text. For example, 0.5 becomes "50".
		tPowerNumLabel.text = "" + (tFortressData.powerDispPercentage * 100);

		
		// Finds the cost view and label by the identities MakeLvupButton gave them. The cost view
		// width is the coin width plus the label width plus 6. For example, 40 + 58 + 6 = 104.
		ZUIView tCostView = tDeckView.FindView("CostBaseView");
		PN_NumLabel tCostLabel = tDeckView.FindView("CostLabel") as PN_NumLabel;
		if(tCostLabel){
			tCostLabel.SetNumText("" + tFortressData.cost);
			tCostView.SetSize(mCostTexture.width+tCostLabel.size.x+6f,mCostTexture.height);
		}
		
		
		// A new skill help button is added under the power bar on every call.
		PN_UI_HelpButton tPButton = PN_UI_HelpButton.CreateHelpButton(tPowerBar,"Fortress_Skill");
		tPButton.AddChangeWord("[Select_Fortress_Name]",tFortressData.skillName);
		tPButton.AddChangeWord("[Fortress_Skill_Detail]",tFortressData.skillDescription);
		tPButton.SetColliderPadding(0,215,60,20);
	}

	/// <summary>
	/// Updates the skill rows of the current page while the skill-up animation of IE_LevelUp plays.
	/// Each row is found by its identity "SSkillLabel_&lt;row&gt;". A row whose text differs from
	/// the new ability name gets a particle effect, so only changed or newly gained skills show it.
	/// Rows past the ability count are cleared and report the level at which that slot is gained.
	/// </summary>
	private void ChangeSkillStatus()
	{
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		ZUIView tDeckView = this.mItemViewList[mPageNum];
		
		ZUIFont mAssetFont     = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		GameObject mParticleObject  = PN_Resources.Load("Animation/Particle/", "upEffct", typeof(GameObject)) as GameObject;
		
		PN_P_FortressData.Ability[] tSkillArray = tFortressData.abilityDataList;
		
		for( int i = 0 ; i < mSkillNum ; i++ ){
			ZUILabel tViewName = tDeckView.FindView("SSkillLabel_" + i) as ZUILabel;
			if(tViewName == null){
				continue;
			}
			
			ZUIImage tIcon     = tDeckView.FindView("SSkillIcon_" + i) as ZUIImage;
			
			PN_UI_HelpButton tSkillDescriptionButton = PN_UI_HelpButton.CreateHelpButton(tViewName,"Passive_Fortress_Skill");
			if( tSkillArray == null ){
				tIcon.SetActive(false);
				tViewName.SetText("");
				tViewName.SetColor(0xFF390B00);
				tSkillDescriptionButton.Destroy();
			}
			else if( i < tSkillArray.Length ){
				if( tViewName.text != tSkillArray[i].name ) {
					ZUIParticle mParticle = tViewName.AddView<ZUIParticle>("Particle");
					mParticle.AlignmentCenterBottom();
					mParticle.AnchorCenterBottom();
					mParticle.SetParticleObject(mParticleObject);
					mParticle.depth = -100;				
				}
				// The icon comes from the list that LoadCommonTexture filled, at index category -
				// 1, so category 1 uses index 0. Categories must stay between 1 and the six loaded
				// icons.
				tIcon.SetTexture(this.mSkillIconTexture[tSkillArray[i].category-1]);
				tIcon.SetActive(true);
				tIcon.SetSize(28,28);
				tViewName.SetText(tSkillArray[i].name);
				tViewName.SetFont(mAssetFont);
				// Invocation type 1 is drawn in green. Every other type is drawn in the light text
				// color.
				if( tSkillArray[i].invocation_type == 1 ){	// パッシブ
					tViewName.SetColor(0xFF43F11B);
				}
				else{
					tViewName.SetColor(0xFFFFFEE7);
				}
				tSkillDescriptionButton.SetSize(tViewName.size);
				tSkillDescriptionButton.AddChangeWord("[PFortress_Skill]",tViewName.text);
				tSkillDescriptionButton.AddChangeWord("[PFortress_Skill_Detail]",tViewName.text);
			}
			else{
				tIcon.SetActive(false);
				tViewName.SetText("");
				tViewName.SetColor(0xFF390B00);
				tSkillDescriptionButton.name = "Unknown_Fortress_Skill";
				
				// Scans from the current level up to LevelMax and returns the first level whose
				// ability list is longer than skillIndex, or 99 when none is. For example, at
				// level 3 with slot 2, and lengths 2, 2, 3 at levels 3, 4, 5, it returns 5.
				Func<int,int,int> func = (int fortressLV,int skillIndex) => {
					int tFortressLevelMax = tFortressData.LevelMax();
					for( int fortressLevel = fortressLV; fortressLevel <= tFortressLevelMax; fortressLevel++ ){
						if( tFortressData.GetAbilityDataListOnLevel(fortressLevel).Length > skillIndex ){
							return fortressLevel;
						}
					}
					
					return 99;
				};
				
				tSkillDescriptionButton.AddChangeWord("[Skill_Get_Fortress_Lv]",func(tFortressData.level,i).ToString());
			}
		}
		
	}

	
	/// <summary>
	/// Status frame for a locked fortress: the same caption layout as the other frames, but both
	/// bars are fixed at 0, there are no number labels and no skill rows, and a text box showing
	/// the unlock condition takes the place of the level-up button. The mHpBar and mPowerBar fields
	/// are overwritten by each frame built, so ChangeStatus finds bars by name instead.
	/// </summary>
	private void MakeLockStatusFrame(PN_P_FortressData tFortressData,ZUIView tRoot)
	{
		Texture2D tStatusBaseTexture = mStatusBase1Tex;
		Texture2D tStatusBase2Texture = mStatusBase2Tex;
		Texture2D tBarTexture = mBarTexture;
		Texture2D tBarPramTexture = mBarPramTexture;
		
		ZUIImage tFrameImage = tRoot.AddView<ZUIImage>("FrameImage_" + tFortressData.fortress_id);
		tFrameImage.identity = "FrameImage";
		tFrameImage.AlignmentCenter();
		tFrameImage.AnchorLeftCenter();
		tFrameImage.SetSize(tStatusBaseTexture.width,tStatusBaseTexture.height);
		tFrameImage.SetLocation(0,0);
		tFrameImage.SetTexture(tStatusBaseTexture);
		
		ZUILabel mTitleLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,26,mTitleString,"Title_" + tFortressData.fortress_id);
		mTitleLabel.AlignmentCenterTop();
		mTitleLabel.AnchorCenterTop();
		mTitleLabel.SetLocation(0f,19);
		mTitleLabel.SetDepth(-12);
		mTitleLabel.SetColor(0xFFFFF8C6);
		
		ZUIImage tSkillFrame =  tFrameImage.AddView<ZUIImage>("SkillFrameImage_" + tFortressData.fortress_id);
		tSkillFrame.AlignmentCenterTop();
		tSkillFrame.AnchorCenterTop();
		tSkillFrame.SetTexture(tStatusBase2Texture);
		tSkillFrame.SetLocation(0.0f,158);
		tSkillFrame.SetDepth(-12);
		
		ZUILabel tHpLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,this.mHpString,"HpLabel_" + tFortressData.fortress_id);
		tHpLabel.AlignmentLeftTop();
		tHpLabel.AnchorLeftTop();
		tHpLabel.SetLocation(19,75);
		tHpLabel.SetDepth(-12);

		mHpBar = tFrameImage.AddView<ZUIProgressBar>("HpBar_" + tFortressData.fortress_id);
		mHpBar.AlignmentRightTop();
		mHpBar.AnchorRightTop();
		mHpBar.identity = "HpBar_" + tFortressData.fortress_id;
		mHpBar.SetLocation(-24,74);
		mHpBar.SetSize(206,24);
		mHpBar.frame.SetTexture(tBarTexture);
		mHpBar.frame.SetBorder(9, 9, 9, 9);
		mHpBar.thumb.SetTexture(tBarPramTexture);
		mHpBar.thumb.SetBorder(10, 10, 6, 6);
		mHpBar.thumb.SetPadding(0, 0, 0, 0);
		mHpBar.state = 0f;
		mHpBar.ratio.visible = false;
		mHpBar.SetDepth(-13); 

		ZUILabel tPowerLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,this.mPowerString,"SkillPowerLabel_" + tFortressData.fortress_id);
		tPowerLabel.AlignmentLeftTop();
		tPowerLabel.AnchorLeftTop();
		tPowerLabel.SetLocation(19f,120f);
		tPowerLabel.SetDepth(-12);
		
		mPowerBar = tFrameImage.AddView<ZUIProgressBar>("PowerBar_" + tFortressData.fortress_id);
		mPowerBar.AlignmentRightTop();
		mPowerBar.AnchorRightTop();
		mPowerBar.identity = "PowerBar_" + tFortressData.fortress_id;
		mPowerBar.SetLocation(-24,117);
		mPowerBar.SetSize(206,24);
		mPowerBar.frame.SetTexture(tBarTexture);
		mPowerBar.frame.SetBorder(9, 9, 9, 9);
		mPowerBar.thumb.SetTexture(tBarPramTexture);
		mPowerBar.thumb.SetBorder(10, 10, 6, 6);
		mPowerBar.thumb.SetPadding(0, 0, 0, 0);
		mPowerBar.ratio.visible = false;
		mPowerBar.SetDepth(-13);
		mPowerBar.state = 0f; 

		//拠点情報などのテキストをまとめたフレーム
		ZUIImage tTextFrame = PN_CommonUI.CreateTextFrame(tFrameImage,new Vector2(0,300),new Vector2(354,110),-20);
		
		//スキル説明の表示に使うボタン
		PN_UI_HelpButton tPButton = PN_UI_HelpButton.CreateHelpButton(tPowerLabel,"Fortress_Skill");
		tPButton.AddChangeWord("[Select_Fortress_Name]",tFortressData.skillName);
		tPButton.AddChangeWord("[Fortress_Skill_Detail]",tFortressData.skillDescription);
		tPButton.SetColliderPadding(0,215,60,20);
		
		
		ZUIFont mAssetFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		
		ZUILabel tCommentLabel = tTextFrame.AddView<ZUILabel>("Lock Info");
		tCommentLabel.AlignmentCenter();
		tCommentLabel.AnchorCenter();
		tCommentLabel.SetFont(mAssetFont);
		tCommentLabel.SetColor(0xFFFFFEE7);
		tCommentLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		tCommentLabel.SetFontSize(22);
		// Shows the shared unlock caption on one line and this fortress's own unlock condition on
		// the next.
		tCommentLabel.SetText(mUnLockDescriptionString + "\n" + tFortressData.descriptionOfUnlock);
		tCommentLabel.SetLineWidth(tTextFrame.size.x - 20);
	}

	/// <summary>
	/// Status frame for a released fortress, with full stats and skill rows. MakeLvupButton sees
	/// CheckRelease as true here and builds an unlock button. Returns the frame image so callers
	/// can animate it.
	/// </summary>
	private ZUIImage MakeReleaseFrame(PN_P_FortressData tFortressData,ZUIView tRoot, float tOffsetX)
	{
		Texture2D tStatusBaseTexture = mStatusBase1Tex;
		Texture2D tStatusBase2Texture = mStatusBase2Tex;
		Texture2D tBarTexture = mBarTexture;
		Texture2D tBarPramTexture = mBarPramTexture;
		PN_P_FortressData.Ability[] tSkillArray = tFortressData.abilityDataList;
		
		ZUIImage tFrameImage = tRoot.AddView<ZUIImage>("FrameImage_" + tFortressData.fortress_id);
		tFrameImage.identity = "FrameImage";
		tFrameImage.AlignmentCenter();
		tFrameImage.AnchorLeftCenter();
		tFrameImage.SetSize(tStatusBaseTexture.width,tStatusBaseTexture.height);
		tFrameImage.SetLocation(tOffsetX,0);
		tFrameImage.SetTexture(tStatusBaseTexture);
		
		ZUILabel mTitleLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,26,this.mTitleString,"Title_" + tFortressData.fortress_id);
		mTitleLabel.AlignmentCenterTop();
		mTitleLabel.AnchorCenterTop();
		mTitleLabel.SetLocation(0f,19);
		mTitleLabel.SetDepth(-12);
		mTitleLabel.SetColor(0xFFFFF8C6);
		
		ZUIImage tSkillFrame =  tFrameImage.AddView<ZUIImage>("SkillFrameImage_" + tFortressData.fortress_id);
		tSkillFrame.AlignmentCenterTop();
		tSkillFrame.AnchorCenterTop();
		tSkillFrame.SetTexture(tStatusBase2Texture);
		tSkillFrame.SetLocation(0.0f,158);
		tSkillFrame.SetDepth(-12);

		ZUIAtlas atlasSkill = PN_Resources.Load("TextureNew/10.castle/UI/skill_icon_m","skill_icon",typeof(ZUIAtlas)) as ZUIAtlas;
		PN_P_FortressData.Ability[] tSkillArrayTmp = tFortressData.abilityDataList;
		ZUIFont mAssetFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		// Skill rows are 32 pixels apart: row i has its icon at y = 7 + 32i and its label at y =
		// 11 + 32i, so row 3 uses 103 and 107.
		for( int i = 0 ; i < mSkillNum ; i++ )
		{
			ZUIImage icon = tSkillFrame.AddView<ZUIImage>("SSkillIcon_" + tFortressData.fortress_id);
			icon.AlignmentLeftTop();
			icon.AnchorLeftTop();
			icon.SetLocation(14,7+32*i);
			icon.SetDepth(-13);
			if( i < tSkillArrayTmp.Length ) {
				icon.SetAtlas( atlasSkill, PN_CommonUtility.GetBoostIconFileName(tSkillArrayTmp[i].category) );
			}else {
				icon.SetActive(false);
			}
			// The view names share the fortress id, so the row index lives in identity.
			// ChangeSkillStatus searches for these identities.
			icon.identity = "SSkillIcon_"+ i;
			icon.SetSize( 28,28 );

			ZUILabel tLabel = tSkillFrame.AddView<ZUILabel>("SSkillLabel_" + tFortressData.fortress_id);
			tLabel.AlignmentLeftTop();
			tLabel.AnchorLeftTop();
			tLabel.SetLocation(47,11+32*i);
			tLabel.SetFont(mAssetFont);
			tLabel.SetFontSize(22);
			tLabel.SetDepth(-13);
			tLabel.identity = "SSkillLabel_" + i;

			// Every row gets a help button. It is destroyed when there is no ability list, shows
			// the skill for a filled row, and for an empty row is renamed and told the level at
			// which that slot opens.
			PN_UI_HelpButton tSkillDescriptionButton = PN_UI_HelpButton.CreateHelpButton(tLabel,"Passive_Fortress_Skill");
			if(tSkillArray == null) {
				tLabel.SetText("");
				tLabel.SetColor(0xFF390B00);
				tSkillDescriptionButton.Destroy();
			}
			else if( i < tSkillArray.Length ) {
				tLabel.SetText(tSkillArray[i].name);
				if( tSkillArray[i].invocation_type == 1 ) {	// パッシブ
					tLabel.SetColor(0xFF43F11B);
				}else {
					tLabel.SetColor(0xFFFFFEE7);
				}

				tSkillDescriptionButton.SetSize(tLabel.size);
				tSkillDescriptionButton.AddChangeWord("[PFortress_Skill]",tLabel.text);
				tSkillDescriptionButton.AddChangeWord("[PFortress_Skill_Detail]",tLabel.text);
			}
			else {
				tLabel.SetText("");
				tLabel.SetColor(0xFF390B00);
				tSkillDescriptionButton.SetSize(tLabel.size);
				tSkillDescriptionButton.name = "Unknown_Fortress_Skill";

				Func<int,int,int> func = (int fortressLV,int skillIndex) => {
					int tFortressLevelMax = tFortressData.LevelMax();
					for( int fortressLevel = fortressLV; fortressLevel <= tFortressLevelMax; fortressLevel++ ){
						if( tFortressData.GetAbilityDataListOnLevel(fortressLevel).Length > skillIndex ){
							return fortressLevel;
						}
					}
					
					return 99;
				};

				tSkillDescriptionButton.AddChangeWord("[Skill_Get_Fortress_Lv]",func(tFortressData.level,i).ToString());
			}

		}
		
		//HP
		ZUILabel tHpLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,this.mHpString,"HpLabel_" + tFortressData.fortress_id);
		tHpLabel.AlignmentLeftTop();
		tHpLabel.AnchorLeftTop();
		tHpLabel.SetLocation(19,75);
		tHpLabel.SetDepth(-12);
		
		mHpBar = tFrameImage.AddView<ZUIProgressBar>("HpBar_" + tFortressData.fortress_id);
		mHpBar.AlignmentRightTop();
		mHpBar.AnchorRightTop();
		mHpBar.identity = "HpBar_" + tFortressData.fortress_id;
		mHpBar.SetLocation(-24,74);
		mHpBar.SetSize(206,24);
		mHpBar.frame.SetTexture(tBarTexture);
		mHpBar.frame.SetBorder(9, 9, 9, 9);
		mHpBar.thumb.SetTexture(tBarPramTexture);
		mHpBar.thumb.SetBorder(10, 10, 6, 6);
		mHpBar.thumb.SetPadding(0, 0, 0, 0);
		mHpBar.state = tFortressData.hpDispPercentage;
		mHpBar.ratio.visible = false;
		mHpBar.SetDepth(-13);
		
		// This identity is how ChangeStatus finds the HP number after a level-up.
		PN_NumLabel tHpNumLabel = PN_CommonUI.CreateNumLabel(mHpBar,24,"" + tFortressData.hp,"HpNumLabel_" + tFortressData.fortress_id);
		tHpNumLabel.AlignmentRightBottom();
		tHpNumLabel.AnchorRightBottom();
		tHpNumLabel.SetLocation(-10,-10);
		tHpNumLabel.SetDepth(-14);
		tHpNumLabel.identity = "HpNumLabel_" + tFortressData.fortress_id;
		
		//拠点パワー
		ZUILabel tPowerLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,this.mPowerString,"SkillPowerLabel_" + tFortressData.fortress_id);
		tPowerLabel.AlignmentLeftTop();
		tPowerLabel.AnchorLeftTop();
		tPowerLabel.SetLocation(19f,120f);
		tPowerLabel.SetDepth(-12);
		
		mPowerBar = tFrameImage.AddView<ZUIProgressBar>("PowerBar_" + tFortressData.fortress_id);
		mPowerBar.AlignmentRightTop();
		mPowerBar.AnchorRightTop();
		mPowerBar.identity = "PowerBar_" + tFortressData.fortress_id;
		mPowerBar.SetLocation(-24,117);
		mPowerBar.SetSize(206,24);
		mPowerBar.frame.SetTexture(tBarTexture);
		mPowerBar.frame.SetBorder(9, 9, 9, 9);
		mPowerBar.thumb.SetTexture(tBarPramTexture);
		mPowerBar.thumb.SetBorder(10, 10, 6, 6);
		mPowerBar.thumb.SetPadding(0, 0, 0, 0);
		mPowerBar.ratio.visible = false;
		mPowerBar.SetDepth(-13);
		mPowerBar.state = tFortressData.powerDispPercentage;
		// The percentage is truncated by the int cast. For example, 0.456 gives 45 and the label
		// "45%".
		ZUILabel tPowerNumLabel = PN_CommonUI.CreateNormalLabel(mPowerBar,24,"" + (int)(tFortressData.powerDispPercentage*100)+"%","PowerNumLabel_" + tFortressData.fortress_id);
		tPowerNumLabel.AlignmentRightBottom();
		tPowerNumLabel.AnchorRightBottom();
		tPowerNumLabel.SetLocation(-10,-10);
		tPowerNumLabel.SetDepth(-14);
		tPowerNumLabel.identity = "PowerNumLabel_" + tFortressData.fortress_id;
		
		//スキル説明の表示に使うボタン
		PN_UI_HelpButton tPButton = PN_UI_HelpButton.CreateHelpButton(tPowerLabel,"Fortress_Skill");
		tPButton.AddChangeWord("[Select_Fortress_Name]",tFortressData.skillName);
		tPButton.AddChangeWord("[Fortress_Skill_Detail]",tFortressData.skillDescription);
		tPButton.SetColliderPadding(0,215,60,20);

		//レベルアップボタン
		MakeLvupButton(tFortressData, tFrameImage,new Vector2(0,308),false,this.mFriendFlag);

		return tFrameImage;
	}

	/// <summary>
	/// Full status frame for an unlocked fortress, with the same layout as MakeReleaseFrame.
	/// IE_Release also calls it to replace a frame after a release. It returns the new frame image
	/// so the caller can slide it in.
	/// </summary>
	private ZUIImage MakeStatusFrame(PN_P_FortressData tFortressData,ZUIView tRoot,float tOffsetX)
	{
		Texture2D tStatusBaseTexture = mStatusBase1Tex;
		Texture2D tStatusBase2Texture = mStatusBase2Tex;
		Texture2D tBarTexture = mBarTexture;
		Texture2D tBarPramTexture = mBarPramTexture;
		PN_P_FortressData.Ability[] tSkillArray = tFortressData.abilityDataList;
		
		ZUIImage tFrameImage = tRoot.AddView<ZUIImage>("FrameImage_" + tFortressData.fortress_id);
		tFrameImage.identity = "FrameImage";
		tFrameImage.AlignmentCenter();
		tFrameImage.AnchorLeftCenter();
		tFrameImage.SetSize(tStatusBaseTexture.width,tStatusBaseTexture.height);
		tFrameImage.SetLocation(tOffsetX,0);
		tFrameImage.SetTexture(tStatusBaseTexture);
		
		ZUILabel mTitleLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,26,this.mTitleString,"Title_" + tFortressData.fortress_id);
		mTitleLabel.AlignmentCenterTop();
		mTitleLabel.AnchorCenterTop();
		mTitleLabel.SetLocation(0f,19);
		mTitleLabel.SetDepth(-12);
		mTitleLabel.SetColor(0xFFFFF8C6);
		
		ZUIImage tSkillFrame =  tFrameImage.AddView<ZUIImage>("SkillFrameImage_" + tFortressData.fortress_id);
		tSkillFrame.AlignmentCenterTop();
		tSkillFrame.AnchorCenterTop();
		tSkillFrame.SetTexture(tStatusBase2Texture);
		tSkillFrame.SetLocation(0.0f,158);
		tSkillFrame.SetDepth(-12);

		ZUIAtlas atlasSkill = PN_Resources.Load("TextureNew/10.castle/UI/skill_icon_m","skill_icon",typeof(ZUIAtlas)) as ZUIAtlas;
		PN_P_FortressData.Ability[] tSkillArrayTmp = tFortressData.abilityDataList;
		ZUIFont mAssetFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		for( int i = 0 ; i < mSkillNum ; i++ )
		{
			ZUIImage icon = tSkillFrame.AddView<ZUIImage>("SSkillIcon_" + tFortressData.fortress_id);
			icon.AlignmentLeftTop();
			icon.AnchorLeftTop();
			icon.SetLocation(14,7+32*i);
			icon.SetDepth(-13);
			if( i < tSkillArrayTmp.Length ) {
				icon.SetAtlas( atlasSkill, PN_CommonUtility.GetBoostIconFileName(tSkillArrayTmp[i].category) );
			}else {
				icon.SetActive(false);
			}
			icon.identity = "SSkillIcon_"+ i;
			icon.SetSize( 28,28 );

			ZUILabel tLabel = tSkillFrame.AddView<ZUILabel>("SSkillLabel_" + tFortressData.fortress_id);
			tLabel.AlignmentLeftTop();
			tLabel.AnchorLeftTop();
			tLabel.SetLocation(47,11+32*i);
			tLabel.SetFont(mAssetFont);
			tLabel.SetFontSize(22);
			tLabel.SetDepth(-13);
			tLabel.identity = "SSkillLabel_" + i;

			PN_UI_HelpButton tSkillDescriptionButton = PN_UI_HelpButton.CreateHelpButton(tLabel,"Passive_Fortress_Skill");
			if(tSkillArray == null) {
				tLabel.SetText("");
				tLabel.SetColor(0xFF390B00);
				tSkillDescriptionButton.Destroy();
			}
			else if( i < tSkillArray.Length ) {
				tLabel.SetText(tSkillArray[i].name);
				if( tSkillArray[i].invocation_type == 1 ) {	// パッシブ
					tLabel.SetColor(0xFF43F11B);
				}else {
					tLabel.SetColor(0xFFFFFEE7);
				}

				tSkillDescriptionButton.SetSize(tLabel.size);
				tSkillDescriptionButton.AddChangeWord("[PFortress_Skill]",tLabel.text);
				tSkillDescriptionButton.AddChangeWord("[PFortress_Skill_Detail]",tLabel.text);
			}
			else {
				tLabel.SetText("");
				tLabel.SetColor(0xFF390B00);
				tSkillDescriptionButton.SetSize(tLabel.size);
				tSkillDescriptionButton.name = "Unknown_Fortress_Skill";

				Func<int,int,int> func = (int fortressLV,int skillIndex) => {
					int tFortressLevelMax = tFortressData.LevelMax();
					for( int fortressLevel = fortressLV; fortressLevel <= tFortressLevelMax; fortressLevel++ ){
						if( tFortressData.GetAbilityDataListOnLevel(fortressLevel).Length > skillIndex ){
							return fortressLevel;
						}
					}
					
					return 99;
				};

				tSkillDescriptionButton.AddChangeWord("[Skill_Get_Fortress_Lv]",func(tFortressData.level,i).ToString());
			}

		}
		
		//HP
		ZUILabel tHpLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,this.mHpString,"HpLabel_" + tFortressData.fortress_id);
		tHpLabel.AlignmentLeftTop();
		tHpLabel.AnchorLeftTop();
		tHpLabel.SetLocation(19,75);
		tHpLabel.SetDepth(-12);
		
		mHpBar = tFrameImage.AddView<ZUIProgressBar>("HpBar_" + tFortressData.fortress_id);
		mHpBar.AlignmentRightTop();
		mHpBar.AnchorRightTop();
		mHpBar.identity = "HpBar_" + tFortressData.fortress_id;
		mHpBar.SetLocation(-24,74);
		mHpBar.SetSize(206,24);
		mHpBar.frame.SetTexture(tBarTexture);
		mHpBar.frame.SetBorder(9, 9, 9, 9);
		mHpBar.thumb.SetTexture(tBarPramTexture);
		mHpBar.thumb.SetBorder(10, 10, 6, 6);
		mHpBar.thumb.SetPadding(0, 0, 0, 0);
		mHpBar.state = tFortressData.hpDispPercentage;
		mHpBar.ratio.visible = false;
		mHpBar.SetDepth(-13);
		
		// Created with the HP caption, then overwritten with the HP value two steps further on.
		PN_NumLabel tHpNumLabel = PN_CommonUI.CreateNumLabel(mHpBar,24,this.mHpString,"HpNumLabel_" + tFortressData.fortress_id);
		tHpNumLabel.AlignmentRightBottom();
		tHpNumLabel.AnchorRightBottom();
		tHpNumLabel.SetLocation(-10,-10);
		tHpNumLabel.SetDepth(-14);
		tHpNumLabel.SetNumText("" + tFortressData.hp);
		tHpNumLabel.identity = "HpNumLabel_" + tFortressData.fortress_id;
		
		//拠点パワー
		ZUILabel tPowerLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,this.mPowerString,"SkillPowerLabel_" + tFortressData.fortress_id);
		tPowerLabel.AlignmentLeftTop();
		tPowerLabel.AnchorLeftTop();
		tPowerLabel.SetLocation(19f,120f);
		tPowerLabel.SetDepth(-12);
		
		mPowerBar = tFrameImage.AddView<ZUIProgressBar>("PowerBar_" + tFortressData.fortress_id);
		mPowerBar.AlignmentRightTop();
		mPowerBar.AnchorRightTop();
		mPowerBar.identity = "PowerBar_" + tFortressData.fortress_id;
		mPowerBar.SetLocation(-24,117);
		mPowerBar.SetSize(206,24);
		mPowerBar.frame.SetTexture(tBarTexture);
		mPowerBar.frame.SetBorder(9, 9, 9, 9);
		mPowerBar.thumb.SetTexture(tBarPramTexture);
		mPowerBar.thumb.SetBorder(10, 10, 6, 6);
		mPowerBar.thumb.SetPadding(0, 0, 0, 0);
		mPowerBar.ratio.visible = false;
		mPowerBar.SetDepth(-13);
		mPowerBar.state = tFortressData.powerDispPercentage;
		ZUILabel tPowerNumLabel = PN_CommonUI.CreateNormalLabel(mPowerBar,24,"" + (int)(tFortressData.powerDispPercentage*100)+"%","PowerNumLabel_" + tFortressData.fortress_id);
		tPowerNumLabel.AlignmentRightBottom();
		tPowerNumLabel.AnchorRightBottom();
		tPowerNumLabel.SetLocation(-10,-10);
		tPowerNumLabel.SetDepth(-14);
		tPowerNumLabel.identity = "PowerNumLabel_" + tFortressData.fortress_id;
		
		//スキル説明の表示に使うボタン
		PN_UI_HelpButton tPButton = PN_UI_HelpButton.CreateHelpButton(tPowerLabel,"Fortress_Skill");
		tPButton.AddChangeWord("[Select_Fortress_Name]",tFortressData.skillName);
		tPButton.AddChangeWord("[Fortress_Skill_Detail]",tFortressData.skillDescription);
		tPButton.SetColliderPadding(0,215,60,20);

		//レベルアップボタン
		MakeLvupButton(tFortressData, tFrameImage,new Vector2(0,308),false,this.mFriendFlag);

		return tFrameImage;
	}
	
	private ZUIImage MakeWaitButton(PN_P_FortressData tFortressData,ZUIView tView, Vector2 tPos)
	{
		ZUIView tFrameImage = tView.FindView("FrameImage");

		
		Texture2D tBaseTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/","btn_decision_sss",typeof(Texture2D)) as Texture2D;
		
		//レベルアップボタン
		ZUIImage tButton = tFrameImage.AddView<ZUIImage>("LvDummyButton_" + tFortressData.fortress_id);
		tButton.AlignmentCenterTop();
		tButton.AnchorCenterTop();
		tButton.SetLocation(tPos.x,tPos.y);
		tButton.SetTexture(tBaseTexture);
		tButton.SetDepth(-50);
		tButton.SetBorder(40, 40, 25, 31);
		tButton.SetSize(200,108);
		
		ZUILabel tPowerLabel = PN_CommonUI.CreateNormalLabel(tButton,26,"","PowerLabel" + tFortressData.fortress_id);
		tPowerLabel.AlignmentCenter();
		tPowerLabel.AnchorCenter();
		tPowerLabel.SetLocation(0,0);
		tPowerLabel.SetEffectColor(0xFF334E03);
		tPowerLabel.SetDepth(-13);

		
		tPowerLabel.text = PN_M_Label.Label("castle_working");
			
		return tButton;
	}

	/// <summary>
	/// Fades out and disables the view with identity "LvUp_&lt;id&gt;" when one exists under the
	/// root. It always returns null.
	/// </summary>
	private ZUIImage MakeLevelMaxButton(PN_P_FortressData tFortressData, Vector2 tPos)
	{
		ZUIView tViewToBeFadeOut = this.mRoot.FindView("LvUp_" + tFortressData.id);
		if(tViewToBeFadeOut == null){
			return null;
		}
		
		PN_Motion.FadeOut(tViewToBeFadeOut, 0, 0.2f);
		tViewToBeFadeOut.interaction.SetEnabled(false);
		
		return null;
	}
	
	/// <summary>
	/// Rebuilds the action button under tRoot, removing any earlier unlock or level-up button first
	/// so that rebuilds do not stack. At max level no button is made. The identity decides where a
	/// click goes. "Unlock_&lt;id&gt;" reaches OnClick's unlock branch. "LvUp_&lt;id&gt;" (viewFlag
	/// false) goes to DetailOnClick and opens the confirm window. "LvUp" (viewFlag true, inside
	/// that window) reaches OnClick's level-up branch.
	/// </summary>
	private void MakeLvupButton(PN_P_FortressData tFortressData, ZUIView tRoot, Vector2 tPos,bool viewFlag,bool bFriendFlag)
	{
		
		PN_Button tLockButton = tRoot.FindView("Unlock_"+tFortressData.id) as PN_Button;
		if(tLockButton != null){
			Debug.Log("tLvButtonOld = " + tLockButton);
			tLockButton.DestroyImmediate();
		}
		
		PN_Button tLvButtonOld = tRoot.FindView("LvUp_"+tFortressData.fortress_id) as PN_Button;
		if(tLvButtonOld != null){
			Debug.Log("tLvButtonOld = " + tLvButtonOld);
			tLvButtonOld.DestroyImmediate();
		}
		
		// At or above LevelMax the existing level-up view is only faded out and disabled.
		if(tFortressData.level >= tFortressData.LevelMax())
		{
			this.MakeLevelMaxButton(tFortressData,new Vector2(0f,308f-20));
			
			return;//そのあとのレベルアップボタン生成をスキップ
		}
		
		PN_Button tLvButton = PN_CommonUI.CreateDecisionButton(tRoot,"LvButton_" + tFortressData.fortress_id, new ZUIInteraction.OnClickDelegate(OnClick));
		tLvButton.depth = -12.0f;
		tLvButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
		tLvButton.name = "LvCheckWindowButton_" + tFortressData.fortress_id;
		tLvButton.AlignmentCenterTop();
		tLvButton.AnchorCenterTop();
		tLvButton.SetLocation(tPos);
		tLvButton.SetSize(200,108);
		tLvButton.se = PN_SoundADX.OK;
		tLvButton.interaction.throwToParent = false;

		// A friend's button stays visible but gray and aborted. During the tutorial, an own button
		// stays hidden until the tutorial allows it.
		if(bFriendFlag){
			
			tLvButton.SetAbort(true);
			tLvButton.SetGrayscale(true);
		}
		else if(!PN_TutorialManager.Instance.IsFortressLvUpButtonVisible){
			tLvButton.SetActive(false);
		}
		
		ZUILabel tPowerLabel = PN_CommonUI.CreateNormalLabel(tLvButton,26,"","PowerLabel" + tFortressData.fortress_id);
		tPowerLabel.AlignmentCenterTop();
		tPowerLabel.AnchorCenterTop();
		tPowerLabel.SetLocation(0,21);
		
		if(bFriendFlag){
			tPowerLabel.SetColor(0xFF696969);
		}
		else{
			tPowerLabel.SetEffectColor(0xFF334E03);
		}

		tPowerLabel.SetDepth(-13);
		
		
		ZUIView tCostView = tLvButton.AddView<ZUILabel>("CostBaseView_"+tFortressData.fortress_id);
		tCostView.AlignmentCenter();
		tCostView.AnchorCenter();
		tCostView.SetLocation(0,20);
		tCostView.identity = "CostBaseView";
		
		ZUIImage tCostImage = tCostView.AddView<ZUIImage>("CostIconImage_"+tFortressData.fortress_id);
		tCostImage.AlignmentLeftCenter();
		tCostImage.AnchorLeftCenter();
		tCostImage.SetLocation(0,0);
		tCostImage.SetTexture(this.mCostTexture);
		tCostImage.SetSize(this.mCostTexture.width,this.mCostTexture.height);
		
		PN_NumLabel tCostLabel = PN_CommonUI.CreateNumLabel(tCostView,26,"","CostLabel_" + tFortressData.fortress_id);
		tCostLabel.AlignmentRightCenter();
		tCostLabel.AnchorRightCenter();
		if(bFriendFlag){
			tCostLabel.SetColor(0xFF696969);
		}
		else{
			tCostLabel.SetEffectColor(0xFF334E03);
		}
		tCostLabel.SetDepth(-13);
		tCostLabel.identity = "CostLabel";
		
		// Locked and released fortresses show the unlock gold price with an unlock caption.
		// Unlocked ones show the level-up cost.
		if( CheckLock(tFortressData) || CheckRelease(tFortressData) ){
			tCostLabel.SetText("" + tFortressData.unlockGold);
			tPowerLabel.SetText(this.mUnLockString);
			tPowerLabel.SetFontSize(32);
			tLvButton.identity = "Unlock_" + tFortressData.id;

		}
		else{
			tCostLabel.SetNumText("" + tFortressData.cost);
			if(viewFlag == false){
				tPowerLabel.SetText(this.mLvUpString);
				tLvButton.identity = "LvUp_" + tFortressData.id;
				tLvButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(DetailOnClick));
				tLvButton.se = PN_SoundADX.OK;

			}
			else{
				tPowerLabel.SetText(this.mLvUpString);

				tLvButton.identity = "LvUp";
			}
		}
		
		Debug.Log("tLvButton.identity = " + tLvButton.identity);
		//他のボタンと同じ面積に調整
		tLvButton.SetColliderScale(1.2f);
		// Centers the coin and number as a pair. For example, a 40-pixel coin with a 52-pixel
		// label gives a 98-pixel view.
		tCostView.SetSize(mCostTexture.width + tCostLabel.size.x + 6f,mCostTexture.height);

	}
	
	/// <summary>
	/// Puts the shared fortress button on the page at PN_Player.currentFortressNo, at the offset
	/// that page would have used for its own art. mItemViewList must already hold that page.
	/// </summary>
	private void ChangeFortressButton()
	{
		mFortressButton.SetParent(this.mItemViewList[PN_Player.currentFortressNo]);
	
		mFortressButton.SetLocation(-194f,-130f);
	}
	
	private void LvupProc()
	{
	}
	
	/// <summary>
	/// Marks the current fortress as status 2 locally, so CheckLock and CheckRelease both return
	/// false afterwards. OnMove then keeps the set button visible on this page.
	/// </summary>
	private void UnLockProc()
	{
		
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		tFortressData.status = 2;
	}
	

	/// <summary>
	/// Click handler for the buttons of the screen and its windows. It only reacts to the
	/// ZUIClickType.Always state. The exact identities are tested before the Contains tests, so
	/// "GoldUnlockShortage" and "GoldUnlockShortageErr", which contain "Unlock", reach their own
	/// branches. "LvupClose" has a lower-case p, so Contains("LvUp") does not match it.
	/// </summary>
	private void OnClick(ZUIPointer p)
	{
		if (p.state != (int)ZUIClickType.Always || mOnMove == true)
		{
			return;
		}

		// Read before branching, so mPageNum must be a valid list index even for clicks that do
		// not use the data.
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];

		if (p.identity == "Back")
		{
			mOwner.StartCoroutine(IE_EndView(false));
		}
		else if (p.identity == "Set")
		{
			//押された後、戻るまで連打させない、処理が続くのを防止
			PN_Button tButton = p.hitGameObject.GetComponent<PN_Button>();
			tButton.interaction.SetEnabled(false);
			mOwner.StartCoroutine(IE_EndView(true));
		}
		else if (p.identity == "Left")
		{
			// Blocks all input while the page slides. OnMove clears the block when the scroll
			// reports Moved, Stopped or Finished.
			ZUIInputManager.abort = true;
			this.mScrollView.MoveContentView(-mRoot.size.x,0,0.3f,ZUICurve.EaseIn);
		}
		else if (p.identity == "Right")
		{

			ZUIInputManager.abort = true;
			this.mScrollView.MoveContentView(mRoot.size.x,0,0.3f,ZUICurve.EaseIn);
			// Paging right also asks the tutorial manager to check the fortress menu tutorial
			// after 0.5 seconds.
			PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_CheckMenuTutorial(eTutorialMenuType.Fortress,0.5f));
		}
		else if (p.identity == "GoldShortageErr")
		{
			//不足しているラピスの数を求める
			int tDiff = tFortressData.rapis - PN_Player.playerOrb;
			this.mRoot.StartCoroutine(this.IE_GotoRapisShortageindow(tDiff));
		}
		else if (p.identity == "GoldShortage")
		{
			this.mRoot.StartCoroutine(this.IE_RapisLevelUp(tFortressData.rapis));
		}
		else if (p.identity == "RapisShortage")
		{
			//ラピスショップに戻る
			this.mRoot.StartCoroutine(this.IE_GotoRapisShop());
		}
		else if (p.identity == "GoldShortageClose")
		{
			//この画面を閉じるだけ
			this.mRoot.StartCoroutine(this.IE_CloseGoldShortageindow());
		}
		else if (p.identity == "LvupClose")
		{
			//この画面を閉じるだけ
			this.mRoot.StartCoroutine(this.IE_CloseLvupWindow());
		}
		else if (p.identity == "RapisShortageClose")
		{
			this.mRoot.StartCoroutine(this.IE_CloseRapisShortageindow());
		}
		else if (p.identity == "GoldUnlockShortageErr")
		{
			//不足しているラピスの数を求める
			int tDiff = tFortressData.unlockRapis - PN_Player.playerOrb;
			this.mRoot.StartCoroutine(this.IE_GotoRapisShortageindow(tDiff));
		}
		else if (p.identity == "GoldUnlockShortage")
		{
			this.mRoot.StartCoroutine(this.IE_RapisUnlock(tFortressData.unlockRapis));
		}
		else if (p.identity.Contains("Unlock"))
		{
			// Unlock with gold when the player has enough (payment type 1). Otherwise the gold
			// shortage window offers lapis under the "GoldUnlockShortage" identities. For example,
			// a price of 5000 with 3200 owned shows 1800.
			if(PN_Player.playerMoney < tFortressData.unlockGold)
			{
				int tGold = tFortressData.unlockGold - PN_Player.playerMoney;
				int tRapis = tFortressData.unlockRapis;
				this.MakeGoldShortageWindow(tGold, tRapis, "GoldUnlockShortage", "GoldUnlockShortageErr");
			}
			else
			{
				this.mRoot.StartCoroutine(this.IE_NetUnlockAPI(1));
			}
		}
		else if (p.identity.Contains("LvUp"))
		{
			// When gold is short, the confirm window is closed first and the shortage window opens
			// with the "GoldShortage" identities. Otherwise the button is disabled and the
			// level-up request is sent with payment type 1.
			if(PN_Player.playerMoney < tFortressData.cost)
			{
				int tGold = tFortressData.cost - PN_Player.playerMoney;
				int tRapis = tFortressData.rapis;
				this.mRoot.StartCoroutine(this.IE_CloseLvupWindow());
				this.MakeGoldShortageWindow(tGold, tRapis, "GoldShortage", "GoldShortageErr");
			}
			else
			{
				//一度押したら、そのあとレベルアップアニメーションが終了するまでは押せないようにする
				ZUIButton tButton = p.hitGameObject.GetComponent<ZUIButton>();
				tButton.interaction.SetEnabled(false);
				this.mRoot.StartCoroutine(this.IE_NetLevelUpAPI(1));
			}
		}
	}
	
	/// <summary>
	/// Opens the level-up confirm window from a page button. It takes the id from the identity
	/// "LvUp_&lt;id&gt;" by skipping its first five characters: "LvUp_12" has length 7, giving
	/// Substring(5, 2) = "12". A non-numeric tail or an unknown id only logs a warning. The window
	/// itself is built from the current page.
	/// </summary>
	private void DetailOnClick(ZUIPointer p)
	{
		if (p.state != (int)ZUIClickType.Always || mOnMove == true)
		{
			return;
		}
		int tLength = p.identity.Length-1;	//必ず先頭文字は除外
		int tRemoveLength = 5;	//LvUpという文字列前段を識別から除外
		string tOmitString = p.identity.Substring(tRemoveLength,tLength-tRemoveLength+1);
		int tId = 0;
		if(int.TryParse(tOmitString,out tId) == false){
			Debug.LogWarning("文字列少なすぎか大杉");
			return;
		}
		if(PN_P_FortressData.hash.ContainsKey(tId) == false){
			Debug.LogWarning("指定されたidがkeyとして存在していますん = " + tId);
			return;
		}
		PN_P_FortressData tFortressData = PN_P_FortressData.hash[tId];
		if(tFortressData == null){
			Debug.LogWarning("指定されたidがkeyとして存在していません");
			return;
		}
		
		if (p.identity.Contains("LvUp"))
		{
			
			this.MakeLvupWindow();
		}
	}
	
	/// <summary>
	/// Plays release animations for fortresses that are released but have not played one yet. It
	/// does nothing while the level-up tutorial is open. Only the first match is handled.
	/// IE_FortressRelease sets that fortress's key and calls this method again, so several releases
	/// play one after another. After a release, input is blocked for 2.3 seconds before the one-off
	/// unlock tutorial opens.
	/// </summary>
	private IEnumerator CheckUnlockFortress()
	{
		if(PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen)
			yield break;
		Debug.Log("CheckUnlockFortress");
		
		
		bool tUnlockFortress = false;
		for(int i = 0 ; i < PN_P_FortressData.list.Count ; i++){
			PN_P_FortressData tFortressData = PN_P_FortressData.list[i];
			bool tExistKey = PlayerPrefs.HasKey("unlock_fortress_" + tFortressData.fortress_id);
			Debug.Log("fot = " + tFortressData.name + " state" + tFortressData.status + " key = " + tExistKey);
			if( tFortressData.status == 1 && tExistKey == false)
			{
				
				tUnlockFortress = true;
				//アニメーションを再生する為に、スクロールし、位置を調整する
				float tScrollX = (i - mPageNum)*mRoot.size.x;
				this.mScrollView.MoveContentView(tScrollX,0,0.3f,ZUICurve.EaseIn);
				this.mPageNum = i;
				
				yield return this.mRoot.StartCoroutine(this.IE_FortressRelease(tFortressData.fortress_id));
				break;
			}
			
		}
		if(tUnlockFortress)
		{
			//アニメーション終わるまで何も押せなくする
			ZUIInputManager.abort = true;
			//アニメーションが終わるまで待つ
			yield return new WaitForSeconds(2.3f);
			//アニメーション終わったら、何も押せなくするのを解除
			ZUIInputManager.abort = false;
			PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.FORTRESS_UNLOCK);
			yield break;
		}
		yield break;
	}
	
	
	
	/// <summary>
	/// Scroll callback. The page index is truncated from (-x + width / 2) / width, which rounds to
	/// the nearest page. With width 1136, x = -1700 gives 1, while x = -1704 gives exactly 2.
	/// Started aborts the back and set buttons. Moved, Stopped and Finished fade the set button out
	/// on locked or released pages and in on others, then clear every abort. The alpha tests make
	/// each fade start only once.
	/// </summary>
	private void OnMove(ZUIScrollView.ZUIEvent e)
	{
		
		this.mPageNum = (int)((-mScrollView.contentView.location.x + mRoot.size.x/2)/mRoot.size.x);
		
		if(e.trigger == ZUIScrollView.ZUITrigger.Started)
		{
			Debug.Log("Scroll Start ");
			mBackButton.abort = true;
			mSetButton.abort = true;
		}
		
		if(e.trigger == ZUIScrollView.ZUITrigger.Stopped 
		   || e.trigger == ZUIScrollView.ZUITrigger.Finished
		   || e.trigger == ZUIScrollView.ZUITrigger.Moved)
		{
			
			PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
			
			if(CheckLock(tFortressData) || CheckRelease(tFortressData)){
				if(mSetButton.alpha == 1){
					PN_Motion.FadeOut(mSetButton,0.0f,0.1f);
					mSetButton.interaction.SetEnabled(false);
				}
			}else{

				if(mSetButton.alpha == 0){
					PN_Motion.FadeIn(mSetButton,0f,0.1f);
					mSetButton.interaction.SetEnabled(true);
				}
			}


			mBackButton.abort = false;
			mSetButton.abort = false;
			ZUIInputManager.abort = false;
		}

		
		this.HideArrow();
	}

	/// <summary>
	/// 拠点アンロック時のラピス支払い確認画面から、本当にアンロックする時の演出を兼ねた処理
	/// </summary>
	/// <param name="tRapis">解放に必要なラピス支払い。わざわざPN_P_FortressData内のunlockRapisを引数にしているのは、他の変数に入れている可能性への対処</param>
	private IEnumerator IE_RapisUnlock(int tRapis)
	{
		yield return this.mRoot.StartCoroutine(this.IE_CloseGoldShortageindow());
		
		PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
		tErrorWindow.Initialize(-1134,
		                        string.Empty,
		                        string.Empty,
		                        tRapis.ToString());
		
		while(tErrorWindow != null)
		{
			yield return null;
		}
		
		if(PN_Network.errorActionType == eErrorActionType.Other2)
		{
			//一応強制的に閉じる
			this.mRoot.StartCoroutine(this.IE_CloseGoldShortageindow());
			//アンロックするのをやめる(枠外タップでウィンドウ閉じた時も含む)ので、何もせず抜ける
			yield break;
		}
		
		//アンロック実行
		yield return this.mRoot.StartCoroutine(this.IE_NetUnlockAPI(2));
	}
	
	/// <summary>
	/// 拠点レベルアップ時のラピス支払い確認画面から、本当にレベルアップする時の演出を兼ねた処理
	/// </summary>
	/// <param name="tRapis">レベルアップに必要なラピス支払い。わざわざPN_P_FortressData内のrapisを引数にしているのは、他の変数に入れている可能性への対処</param>
	private IEnumerator IE_RapisLevelUp(int tRapis)
	{
		yield return this.mRoot.StartCoroutine(this.IE_CloseGoldShortageindow());
		
		PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
		tErrorWindow.Initialize(-1124,
		                        string.Empty,
		                        string.Empty,
		                        tRapis.ToString());
		
		while(tErrorWindow != null)
		{
			yield return null;
		}
		
		if(PN_Network.errorActionType == eErrorActionType.Other2)
		{
			//一応強制的に閉じる
			this.mRoot.StartCoroutine(this.IE_CloseGoldShortageindow());
			//レベルアップするのをやめる(枠外タップでウィンドウ閉じた時も含む)ので、何もせず抜ける
			yield break;
		}
		
		//レベルアップ実行
		yield return this.mRoot.StartCoroutine(this.IE_NetLevelUpAPI(2));
	}
	
	/// <summary>
	/// Sends the level-up request with scrolling and child input locked. A failure restores both
	/// and stops. On success, type 1 still has the confirm window open and closes it first. The
	/// animation then plays and the release check runs again, because a level-up can release other
	/// fortresses. IE_LevelUp turns scrolling back on.
	/// </summary>
	private IEnumerator IE_NetLevelUpAPI(int tType)
	{
		this.mScrollView.abortWithChildren = true;
		this.mScrollView.SetScrollingEnabled(false);
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		PN_NetFortressAPI  tFortressAPI = new PN_NetFortressAPI();
		if(PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen)
			tFortressAPI.Levelup(tFortressData.id,tType,true);
		else
			tFortressAPI.Levelup(tFortressData.id,tType,false);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mOwner.GetParent()));
		if(PN_Network.isSuccess == false)
		{
			this.mScrollView.abortWithChildren = false;
			this.mScrollView.SetScrollingEnabled(true);
			yield break;
		}
		this.LvupProc();
		if(tType == 1){
			yield return this.mRoot.StartCoroutine(this.IE_CloseLvupWindow());
		}
		yield return this.mRoot.StartCoroutine(this.IE_LevelUp());
		this.mRoot.StartCoroutine(this.CheckUnlockFortress());
		this.mScrollView.abortWithChildren = false;
		

		
	}


	/// <summary>
	/// レベルアップの演出（レベルアップした後に呼ばれる）
	/// </summary>
	private IEnumerator IE_LevelUp()
	{
		this.ShowSkipButton();
		this.mScrollView.SetScrollingEnabled(false);
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		ZUIView tView = this.mItemViewList[mPageNum];
		ZUIImage tWaitButton = this.MakeWaitButton(tFortressData,tView,new Vector2(0f,308));
		PN_Motion.FadeIn(tWaitButton,0);

		//演出中の操作防止
		SsAnimation tCarpenterAnimation = PN_Resources.Load("Animation/Direction/Char/","chara_kyoten_ssa",typeof(SsAnimation)) as SsAnimation;
		ZUIView tCarpenterView = mScreen.AddView<ZUIView>("CarpenterView");
		tCarpenterView.AlignmentCenter();
		tCarpenterView.AnchorCenter();
		tCarpenterView.depth = -100;
		tCarpenterView.SetSize(mRoot.size);
		tCarpenterView.interaction.SetEnabled(true);
		
		SsSprite tEffectSprite = tCarpenterView.gameObject.AddComponent<SsSprite>();
		tEffectSprite.Animation = tCarpenterAnimation;
		tEffectSprite.Speed = 1;
		tEffectSprite.PlayAtStart = true;
		tEffectSprite.PlayCount = 1;
		tEffectSprite.DestroyAtEnd = true;
		tEffectSprite.RevertAllChangedMaterial();
		tEffectSprite.Play();
		this.FrameMoveOut(tView);
		// Fixed two-second wait before the sound, whether or not skip was pressed.
		yield return new WaitForSeconds(2f);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Fortress_Levelup);
		while(true)
		{
			// IsSkip is also true when no skip button exists. Speed 1000 lets the animation finish
			// within a frame or two, and stopping all sound effects silences the cut part.
			if(this.IsSkip){
				//このフレーム中のSEを削除
				PN_SoundADX.StopSEAll();
				tEffectSprite.Speed = 1000f;
			}
			if (tEffectSprite.IsPlaying() == false)
			{
				this.ChangeStatus();
				// The active fortress has no art on its page, so the shared fortress button is
				// rebuilt instead.
				if(tFortressData.id != PN_Player.activePlayerFortressId){
					ZUIView tFortressView = tView.FindView("FortressView");
					this.ChangeFortressSprite(tFortressData,tFortressView) ;
				}else{
					this.ChangeFortressSprite(tFortressData,this.mFortressButton);
				}
				break;
			}
			yield return null;
		}

		//文言追加表示
		PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Level_up2);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Level_up);
		ZUIView tLvUpView = mScreen.AddView<ZUIView>("LvUp");
		tLvUpView.AlignmentCenterTop();
		tLvUpView.AnchorCenterTop();
		tLvUpView.depth = -100;
		tLvUpView.SetSize(mRoot.size);
		tLvUpView.interaction.SetEnabled(true);
		tLvUpView.SetLocation(-224,-150);
		SsAnimation tLvUpAnimation = (SsAnimation)PN_Resources.Load("Animation/Direction/Text3","txt3_txt_levelup_ssa",typeof(SsAnimation));
		
		SsSprite tLvUpEffectSprite = tLvUpView.gameObject.AddComponent<SsSprite>();
		tLvUpEffectSprite.Animation = tLvUpAnimation;
		tLvUpEffectSprite.Speed = 1;
		tLvUpEffectSprite.PlayAtStart = true;
		tLvUpEffectSprite.PlayCount = 1;
		tLvUpEffectSprite.DestroyAtEnd = true;
		tLvUpEffectSprite.RevertAllChangedMaterial();
		tLvUpEffectSprite.Play();
		while(true)
		{
			if(tLvUpEffectSprite.IsPlaying() == false)
			{
				break;
			}
			yield return null;
		}
		
		// MakeLvupWindow fills BaseSkillUpArray with the indices of skills that change at the next
		// level. The skill rows are updated while this animation plays.
		if(PN_Work.BaseSkillUpArray.Count > 0 )
		{
			ZUIView tSkillUpView = mScreen.AddView<ZUIView>("LvUp");
			tSkillUpView.AlignmentCenterTop();
			tSkillUpView.AnchorCenterTop();
			tSkillUpView.depth = -100;
			tSkillUpView.SetSize(mRoot.size);
			tSkillUpView.interaction.SetEnabled(true);
			tSkillUpView.SetLocation(-224,-150);
			SsAnimation tSkillUpAnimation = (SsAnimation)PN_Resources.Load("Animation/Direction/Text/","text_txt_kyoten_bonus_ssa",typeof(SsAnimation));
			
			SsSprite tSkillUpEffectSprite = tSkillUpView.gameObject.AddComponent<SsSprite>();
			tSkillUpEffectSprite.Animation = tSkillUpAnimation;
			tSkillUpEffectSprite.Speed = 1;
			tSkillUpEffectSprite.PlayAtStart = true;
			tSkillUpEffectSprite.PlayCount = 1;
			tSkillUpEffectSprite.DestroyAtEnd = true;
			tSkillUpEffectSprite.RevertAllChangedMaterial();
			tSkillUpEffectSprite.Play();
			this.ChangeSkillStatus();
			while(true)
			{
				if(tSkillUpEffectSprite.IsPlaying() == false)
				{
					break;
				}
				yield return null;
			}
			
		}
		
		PN_P_CastleData tCastleData        = PN_P_CastleData.GetByLevel();
		PN_P_CastleData.Ability[] tCastleAbilityList = tCastleData.GetAbilityList();
		
		// Only a change in the number of castle abilities triggers this animation. Storing the new
		// list makes the next level-up compare against it.
		if(mCastleAbilityList != null && tCastleAbilityList != null && mCastleAbilityList.Length != tCastleAbilityList.Length)
		{
		//拠点スキル増加演出
			mCastleAbilityList     = tCastleAbilityList;
			SsAnimation tSkillAnimation = (SsAnimation)PN_Resources.Load("Animation/Direction/Text/","text_txt_home_bonus_kakutoku_ssa",typeof(SsAnimation));
			ZUIView tCastleSkillView = mScreen.AddView<ZUIView>("SkillAnimationView");
			tCastleSkillView.AlignmentCenter();
			tCastleSkillView.AnchorCenter();
			tCastleSkillView.SetSize(mRoot.size);
			tCastleSkillView.depth = -300;
			tCastleSkillView.interaction.SetEnabled(true);
			tCastleSkillView.SetLocation(-224,-150);
			
			SsSprite tCastleSkillSprite;
			tCastleSkillSprite = tCastleSkillView.gameObject.AddComponent<SsSprite>();
			tCastleSkillSprite.PlayAtStart = true;
			tCastleSkillSprite.DestroyAtEnd = true;
			tCastleSkillSprite.Animation = tSkillAnimation;
			tCastleSkillSprite.RevertAllChangedMaterial();
			tCastleSkillSprite.PlayCount = 1; 
			tCastleSkillSprite.Play();
			while (true)
			{
				if (tCastleSkillSprite.IsPlaying() == false)
				{
					break;
				}
				yield return null;
			}
		}
		
			
		ZUIView    tCharView        = mScreen.AddView<ZUIView>("LvUp");
		tCharView.AlignmentCenterTop();
		tCharView.AnchorCenterTop();
		tCharView.depth = -100;
		tCharView.SetSize(mRoot.size);
		tCharView.interaction.SetEnabled(true);
		SsAnimation tCharAnimation = PN_Resources.Load("Animation/Direction/Char","chara_kyoten_comment_ssa",typeof(SsAnimation)) as SsAnimation;
		
		SsSprite tCharEffectSprite = tCharView.gameObject.AddComponent<SsSprite>();
		tCharEffectSprite.Animation = tCharAnimation;
		tCharEffectSprite.Speed = 1;
		tCharEffectSprite.PlayAtStart = true;
		tCharEffectSprite.PlayCount = 1;
		tCharEffectSprite.DestroyAtEnd = true;
		tCharEffectSprite.RevertAllChangedMaterial();
		
		tCharEffectSprite.Play();
		
		//吹き出しの追加
		ZUIImage tFukidashiImage = tCharView.AddView<ZUIImage>("FukidashiImage");
		tFukidashiImage.AlignmentCenter();
		tFukidashiImage.AnchorLeftCenter();
		tFukidashiImage.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/balloon/","balloon_04"));
		tFukidashiImage.SetBorder(100,100,0,0);
		tFukidashiImage.SetSize(500,138);
		tFukidashiImage.SetLocation(-200,60);
		
		ZUILabel tFukidashiLabel = PN_CommonUI.CreateMessageLabel(tFukidashiImage,24,tFortressData.levelupMessage,"Fukidashi Text");
		tFukidashiLabel.SetLineWidth(400);
		
		while(true)
		{
			if(tCharEffectSprite.IsPlaying() == false)
			{
				PN_Motion.FadeOut(tFukidashiImage,0,0.2f);
				break;
			}
			yield return null;
		}
		this.FrameMoveIn(tView);
		PN_Motion.FadeOut(tWaitButton,0);
		// When the new level reaches LevelMax, MakeLevelMaxButton fades out and disables the
		// level-up view by identity. FadeIn then receives its null result.
		if(tFortressData.level >= tFortressData.LevelMax()){
			PN_Motion.FadeIn(this.MakeLevelMaxButton(tFortressData,new Vector2(0f,308f - 20)),0);
		}
		this.HideSkipButton();
		ZUIInputManager.abort = false;
		mScrollView.SetScrollingEnabled(true);
		if(PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen)
		{
			PN_SceneManager.GetInstance().StartCoroutine( PN_TutorialManager.Instance.IE_ShowOneOffTutorial( eTutorialMenuType.LevelUpFortress5 ) );
		}
	}
	
	/// <summary>
	/// Slides the title frame, the detail frame and the back button with an x of -1136, the set
	/// button with +1136 only while it is visible, and each arrow only while it is active.
	/// FrameMoveIn uses the opposite values under the same tests, so the pair restores the
	/// positions only when set-button alpha and arrow activity are unchanged between the calls.
	/// </summary>
	private void FrameMoveOut(ZUIView tView)
	{
		mScrollView.SetScrollingEnabled(false);
		ZUIImage tTitleFrame = tView.FindView("TitleFrame") as ZUIImage;
		ZUIImage tDetailFrame = tView.FindView("DetailFrame") as ZUIImage;

		PN_Motion.SlideLocation(tTitleFrame,-1136f,0f,0.3f);
		PN_Motion.SlideLocation(tDetailFrame,-1136,0,0.3f);
		PN_Motion.SlideLocation(this.mBackButton,-1136,0,0.3f);
		if(this.mSetButton.alpha != 0)
		PN_Motion.SlideLocation(this.mSetButton,1136,0,0.3f);
		if(this.mArrowLButton.GetActive()){
			PN_Motion.SlideLocation(this.mArrowLButton,-1136,0,0.3f);
		}
		if(this.mArrowRButton.GetActive()){
			PN_Motion.SlideLocation(this.mArrowRButton,1136,0,0.3f);
		}
	}
	
	private void FrameMoveIn(ZUIView tView)
	{
		mScrollView.SetScrollingEnabled(true);
		ZUIImage tTitleFrame = tView.FindView("TitleFrame") as ZUIImage;
		ZUIImage tDetailFrame = tView.FindView("DetailFrame") as ZUIImage;
		
		PN_Motion.SlideLocation(tTitleFrame,1136f,0f,0.3f);
		PN_Motion.SlideLocation(tDetailFrame,1136,0,0.3f);
		
		PN_Motion.SlideLocation(mBackButton,1136,0,0.3f);
		if(this.mSetButton.alpha != 0)
		PN_Motion.SlideLocation(mSetButton,-1136,0,0.3f);
		
		if(this.mArrowLButton.GetActive()){
			PN_Motion.SlideLocation(this.mArrowLButton,1136,0,0.3f);
		}
		if(this.mArrowRButton.GetActive()){
			PN_Motion.SlideLocation(this.mArrowRButton,-1136,0,0.3f);
		}
		
	}
	
	/// <summary>
	/// ラピス支払いでアンロック、ラピス支払いでレベルアップの時に、足りないのでショップ画面へ遷移するための処理
	/// </summary>
	private IEnumerator IE_GotoRapisShop()
	{
		yield return this.mRoot.StartCoroutine(this.IE_CloseRapisShortageindow());
		PN_SceneHistoryRecordData tRecordData = new PN_SceneHistoryRecordData();
		tRecordData.nextScene           = PN_SceneManager.SCENE.MyFarm;
		tRecordData.nextChildScene      = eSceneHistoryChildScene.MyFarm_Fortress;
		tRecordData.parameter1          = mPageNum;
		PN_SceneHistory.Instance.Record(tRecordData);
		this.mRoot.DestroyImmediate();
		PN_Scene_01_Controller.RemoveScene();
		PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Shop);
	}
	
	/// <summary>
	/// アンロック、レベルアップ演出の為の前準備用の処理
	/// </summary>
	/// <param name="tRapis">解放/レベルアップに必要なラピス支払い</param>
	private IEnumerator IE_GotoRapisShortageindow(int tRapis)
	{
		yield return this.mRoot.StartCoroutine(this.IE_CloseGoldShortageindowToRapis());
		this.MakeRapisShortageWindow(tRapis);
	}
	
	/// <summary>
	/// 拠点選択画面から抜ける時の終了処理
	/// </summary>
	/// <param name="flag">true=すぐに選択した拠点を反映させ、リストのボタンを更新する、false=元に戻る</param>
	private IEnumerator IE_EndView(bool flag)
	{
		
		ZUIInputManager.abort = true;
		
		int newActivePlayerFortressId = PN_P_FortressData.list[mPageNum].id;
		int oldActivePlayerFortressId = PN_Player.activePlayerFortressId;

		
		if (flag)
		{
			PN_NetFortressAPI tFortressAPI = new PN_NetFortressAPI();
			tFortressAPI.Active(newActivePlayerFortressId);
			
			yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		}
		
		this.mBackButton.abort = true;
		ZUIInputManager.abort = true;
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.duration = 0.4f;
		tMotion.alpha.enabled = true;
		tMotion.alpha.SetStart(1);
		tMotion.alpha.SetEnd(0);
		tMotion.alpha.delay = 0;
		tMotion.alpha.curve = ZUICurve.EaseOut;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		mRoot.transition.Add("alpha",tMotion);
		mRoot.transition.Play("alpha");

		ZUIView[] tLockAnimView = mRoot.FindViews("LockAnimView");

		if( tLockAnimView != null ) {
			for( int i = 0 ; i < tLockAnimView.Length ; i++ ) {
				tLockAnimView[i].SetActive(false);
			}
		}

		while(true)
		{
			if (mRoot == null || mRoot.transition == null)
			{
				break;
			}
			if (mRoot.transition.isPlaying == false)
			{

				ZUIView[] tFortressViews = mRoot.FindViews("FortressView");
				if( tFortressViews != null ){
					int i;
					for( i = 0 ; i < tFortressViews.Length ; i++ ) {
						tFortressViews[i].SetActive(false);
					}
				}
				mFortressButton.SetParent(this.mFortressButtonParent);
				mFortressButton.SetLocation(-225,-230);
				
				PN_P_FortressData tFortressData;
				
				if( FortressDataForFriend != null ){
					tFortressData = FortressDataForFriend;
				}else{
					// The old active fortress is kept when the player backed out or chose the same
					// one. Only a new choice updates PN_Player.currentFortressNo.
					if(!flag || newActivePlayerFortressId == oldActivePlayerFortressId)
					{
						tFortressData = PN_P_FortressData.hash[oldActivePlayerFortressId];
					}else{
						tFortressData = PN_P_FortressData.list[mPageNum];
						PN_Player.currentFortressNo = mPageNum;
					}
				}
				
				//拠点ボタンの見た目を更新
				PN_UI_UnitFortress tUIFortress = new PN_UI_UnitFortress();
				tUIFortress.Remove(mFortressButton);
				if( FortressDataForFriend == null ){
					tUIFortress.Setup(mFortressButton,tFortressData.sprite);
				}
				else{
					tUIFortress.SetUpFromSpriteId(mFortressButton,this.FortressDataForFriend.sprite,this.FortressDataForFriend.level);
				}
				tUIFortress.root.AlignmentCenterBottom();
				tUIFortress.root.AnchorCenterBottom();
				tUIFortress.root.SetScale(-tFortressData.scale,tFortressData.scale,0.1f);
				tUIFortress.CreateShadow(96f,16f,1.5f * (tFortressData.collision.x/96f),2f);
				this.mUIFortress = tUIFortress;
				FortressDataForFriend = null;

				
				this.mOnClickDelegate.Invoke(this.mUIFortress);
				PN_SpriteDataPool.LoadFortressSpriteData();
				
				mFortressButton.interaction.SetEnabled(true);
				break;
			}
			yield return null;
		}
		ZUIInputManager.abort = false;
		yield return null;
	}

	/// <summary>
	/// 拠点アンロック演出
	/// </summary>
	private IEnumerator IE_FortressRelease(int tNum)
	{
		ZUIInputManager.abort = true;
		mScrollView.SetScrollingEnabled(false);
		ZUIInputManager.abort = false;
		yield return this.mRoot.StartCoroutine(this.IE_Release());
		yield return new WaitForSeconds( 0.5f );
		mScrollView.SetScrollingEnabled(true);
		
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		
		// Both readers only test whether the key exists, so the stored value 1 is never read.
		PlayerPrefs.SetInt("unlock_fortress_" + tFortressData.fortress_id, 1);
		yield return this.mRoot.StartCoroutine(CheckUnlockFortress());
	}
	
	/// <summary>
	/// アンロックAPI実行処理
	/// </summary>
	/// <param name="tPaymentType">ゴールド支払いなら1、ラピス支払いなら2。足りない場合はそもそもここを通らない</param>
	private IEnumerator IE_NetUnlockAPI(int tPaymentType)
	{
		ZUIInputManager.abort = true;
		mScrollView.SetScrollingEnabled(false);
		yield return new WaitForSeconds( 0.2f );
		
		if(!PN_TutorialManager.Instance.isTutorialFinished)
		{
			yield return this.mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_SaveTutorialData());
		}
		
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		PN_NetFortressAPI tFortressAPI = new PN_NetFortressAPI();
		tFortressAPI.Buy(tFortressData.id,tPaymentType);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		
		if(PN_Network.isSuccess == false)
		{
			ZUIInputManager.abort = false;
			mScrollView.SetScrollingEnabled(true);
			yield break;
		}
		ZUIInputManager.abort = false;
		
		//成功した時は、ここで解放演出をする
		yield return this.mRoot.StartCoroutine(this.IE_Unlock());
		yield return null;
	}

	/// <summary>
	/// 拠点解放
	/// </summary>
	private IEnumerator IE_Release()
	{
		this.ShowSkipButton();
		
		//拠点解放演出処理
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		tFortressData.level = 1;
		ZUIView tView = this.mItemViewList[mPageNum];
		
		ZUIView tLockAnimView = tView.FindView("LockAnimView");

		SsAnimation tUnlockAnimation = PN_Resources.Load("Animation/Direction/Char/","chara_kyoten_unlock_ssa",typeof(SsAnimation)) as SsAnimation;
		ZUIView    tUnlockView       = mScreen.AddView<ZUIView>("Unlock Animation");
		tUnlockView.AlignmentCenter();
		tUnlockView.AnchorCenter();
		tUnlockView.depth = -500;
		tUnlockView.SetSize(mScreen.size);
		tUnlockView.interaction.SetEnabled(true);

		SsSprite tSprite = tUnlockView.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = tUnlockAnimation;
		tSprite.PlayAtStart = true;
		tSprite.PlayCount = 1;
		tSprite.Play();
		tSprite.DestroyAtEnd = true;

		tLockAnimView.DestroyImmediate();

		int tAnimationCount = 0;
		while (tAnimationCount >= 25)
		{
			yield return new WaitForSeconds(0.1f);
			++tAnimationCount;	
			if (this.IsSkip == true)
			{
				tSprite.Speed = 1000f;
				tAnimationCount = 25;
			}
		}
		
		ZUIImage tFrameImage = tView.FindView("FrameImage") as ZUIImage;
		
		ZUIMotion tMotion4 = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion4.duration = 0.3f;
		tMotion4.location.enabled = true;
		tMotion4.location.SetStart(0,0);
		tMotion4.location.SetEnd(600,0);
		tMotion4.location.delay = 0;
		tMotion4.location.curve = ZUICurve.EaseOut;
		tMotion4.location.place = ZUIPlace.RelativeAndReplace;
		tFrameImage.transition.Add("location",tMotion4);
		tFrameImage.transition.Play("location");
		
		while (true)
		{
			if (tFrameImage.transition.isPlaying == false)
			{
				tFrameImage.Destroy();
				// The same motion object is reused with reversed start and end and is registered
				// under a new key on the new frame.
				tFrameImage = this.MakeStatusFrame(tFortressData, tView, 0);
				tMotion4.duration = 0.3f;
				tMotion4.location.enabled = true;
				tMotion4.location.SetStart(600,0);
				tMotion4.location.SetEnd(0,0);
				tMotion4.location.delay = 0;
				tMotion4.location.curve = ZUICurve.EaseOut;
				tMotion4.location.place = ZUIPlace.RelativeAndReplace;
				tFrameImage.transition.Add("location2",tMotion4);
				tFrameImage.transition.Play("location2");
				this.ChangeStatus();
				break;
			}
			yield return null;
		}
		
		this.HideSkipButton();
		PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_CheckMenuTutorial(eTutorialMenuType.Fortress,0.1f));
		ZUIInputManager.abort = false;
		mScrollView.SetScrollingEnabled(true);

	}
	
	/// <summary>
	/// 拠点購入時の演出
	/// </summary>
	private IEnumerator IE_Unlock()
	{

		this.ShowSkipButton();
		
		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];
		tFortressData.level = 1;
		ZUIView tView = this.mItemViewList[mPageNum];
		ZUIImage tFortessShadow = tView.FindView("FortessShadow") as ZUIImage;
		//演出中の操作防止
		SsAnimation tUnlockAnimation = PN_Resources.Load("Animation/Direction/Char/","chara_kyoten_buy_ssa",typeof(SsAnimation)) as SsAnimation;
		ZUIView    tUnlockView       = mScreen.AddView<ZUIView>("Unlock Animation");
		tUnlockView.AlignmentCenter();
		tUnlockView.AnchorCenter();
		tUnlockView.depth = -500;
		tUnlockView.SetSize(mScreen.size);
		tUnlockView.interaction.SetEnabled(true);
		
		SsSprite tSprite = tUnlockView.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = tUnlockAnimation;
		tSprite.PlayAtStart = true;
		tSprite.PlayCount = 1;
		tSprite.Play();
		tSprite.DestroyAtEnd = true;
		this.FrameMoveOut(tView);
		ZUIView tFixView = null;
		SsSprite tLvUpEffectSprite = null;
		int     tAnimCount = 0;
		// The counter runs 0 to 140, so there are 141 waits of 0.01 seconds. Each lasts at least
		// one frame, about 2.35 seconds in all at 60 frames per second. Skip speeds the animation
		// up, adds the completion text animation and leaves the loop.
		while(tAnimCount <= 140)
		{
			yield return new WaitForSeconds(0.01f);
			++tAnimCount;	
			if (this.IsSkip == true)
			{
				tAnimCount = 140;
				tSprite.Speed = 1000f;
				tFixView = mScreen.AddView<ZUIView>("Fix Animation");
				tFixView.AlignmentCenterTop();
				tFixView.AnchorCenterTop();
				tFixView.depth = -100;
				tFixView.SetSize(mRoot.size);
				tFixView.interaction.SetEnabled(true);
				tFixView.SetLocation(-224,-150);
				SsAnimation tLvUpAnimation = (SsAnimation)PN_Resources.Load("Animation/Direction/Text3","txt3_txt_kansei_ssa",typeof(SsAnimation));
				
				tLvUpEffectSprite = tFixView.gameObject.AddComponent<SsSprite>();
				tLvUpEffectSprite.Animation = tLvUpAnimation;
				tLvUpEffectSprite.Speed = 1;
				tLvUpEffectSprite.PlayAtStart = true;
				tLvUpEffectSprite.PlayCount = 1;
				tLvUpEffectSprite.DestroyAtEnd = true;
				tLvUpEffectSprite.RevertAllChangedMaterial();
				tLvUpEffectSprite.Play();
				break;
			}
		}
		ZUIView tFortressView = tView.FindView("FortressView");
		PN_UI_UnitFortress tUIFortress = new PN_UI_UnitFortress();
		tUIFortress.SetupAnimationLight(tFortressView,tFortressData.sprite,1);
		tUIFortress.root.AlignmentCenterBottom();
		tUIFortress.root.AnchorCenterBottom();
		tUIFortress.root.SetScale(-tFortressData.scale,tFortressData.scale,0.1f);
		tUIFortress.CreateShadow(96f,16f,1.5f * (tFortressData.collision.x/96f),2f);
		
		tFortessShadow.Destroy();
		
		ZUIImage tFrameImage = tView.FindView("FrameImage") as ZUIImage;
		while (true)
		{
			if (tSprite.IsPlaying() == false)
			{
				this.ChangeStatus();
				MakeLvupButton(tFortressData,tFrameImage,new Vector2(0,308),false,mFriendFlag);
				break;
			}
			yield return null;
		}
		
		// Only the skip path creates the completion text, so only then is there something to wait
		// for.
		if(tLvUpEffectSprite != null){
			while(true)
			{
				if( tLvUpEffectSprite.IsPlaying() == false)
				{
					break;
				}
				yield return null;
			}
		}
		
		this.FrameMoveIn(tView);
		this.HideSkipButton();
		PN_Motion.FadeIn(mSetButton,0,0.1f);
		mSetButton.interaction.SetEnabled(true);
		PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_CheckMenuTutorial(eTutorialMenuType.Fortress,0.1f));
		this.UnLockProc();
		ZUIInputManager.abort = false;
		mScrollView.SetScrollingEnabled(true);
	}
	
	/// <summary>
	/// Removes the unit art under the given view and rebuilds it at the fortress's current level,
	/// with the same mirroring and shadow sizing as MakeFortressDataFrame. Each branch runs the
	/// same steps.
	/// </summary>
	private void ChangeFortressSprite(PN_P_FortressData tFortressData, ZUIView tFortressView)
	{
		if(tFortressData.id != PN_Player.activePlayerFortressId){
			PN_UI_UnitFortress tUIFortress = new PN_UI_UnitFortress();
			tUIFortress.Remove(tFortressView);
			tUIFortress.SetupAnimationLight(tFortressView,tFortressData.sprite,tFortressData.level);
			tUIFortress.root.AlignmentCenterBottom();
			tUIFortress.root.AnchorCenterBottom();
			tUIFortress.root.SetScale(-tFortressData.scale,tFortressData.scale,0.1f);
			tUIFortress.CreateShadow(96f,16f,1.5f * (tFortressData.collision.x/96f),2f);			
		}else{
			PN_UI_UnitFortress tUIFortress = new PN_UI_UnitFortress();
			tUIFortress.Remove(tFortressView);
			tUIFortress.SetupAnimationLight(tFortressView,tFortressData.sprite,tFortressData.level);
			tUIFortress.root.AlignmentCenterBottom();
			tUIFortress.root.AnchorCenterBottom();
			tUIFortress.root.SetScale(-tFortressData.scale,tFortressData.scale,0.1f);
			tUIFortress.CreateShadow(96f,16f,1.5f * (tFortressData.collision.x/96f),2f);			
		}
	}
	

	/// <summary>
	/// A new skip button is created for each animation, and the field points at the newest one.
	/// </summary>
	private void ShowSkipButton()
	{
		mSkipButton = mScreen.AddView<PN_Battle_ResultSkipButton>();
		this.mSkipButton.Initialize();
	}

	/// <summary>
	/// True when no skip button exists or the current one was clicked, so animations started
	/// without a skip button run in their short form.
	/// </summary>
	private bool IsSkip
	{
		get
		{
			return this.mSkipButton == null || (this.mSkipButton != null && this.mSkipButton.isClicked);
		}
	}

	/// <summary>
	/// Only plays the hide animation. The field keeps the button, so IsSkip reads its clicked state
	/// until ShowSkipButton replaces it.
	/// </summary>
	private void HideSkipButton()
	{
		if (this.mSkipButton == null)
		{
			return;
		}
		this.mSkipButton.HideAnimation();
	}


	/// <summary>
	/// Destroys the whole screen hierarchy at once. Clearing the field makes repeated calls do
	/// nothing.
	/// </summary>
	public void Destroy()
	{
		if(mRoot != null){
			GameObject.DestroyImmediate(mRoot.gameObject);
			mRoot = null;
		}
	}



	#region レベルアップ用ウィンドウの管理処理、各ウインドウから呼ばれるコールバック処理

	/// <summary>
	/// Modal window shown when gold is short, listing the missing gold and a lapis button. The
	/// lapis button gets identity tId when the player owns at least tRapis lapis, and tIdErr
	/// otherwise. For example, a price of 30 with 30 owned gives tId and leads to the purchase
	/// confirm. With 29 owned it gives tIdErr and leads to the lapis shortage window.
	/// </summary>
	private void MakeGoldShortageWindow(int tCost, int tRapis, string tId, string tIdErr)
	{
		this.mGoldShortageWindow = this.mScreen.AddView<ZUIView>("GoldShortageWindow");
		this.mGoldShortageWindow.AlignmentCenter();
		this.mGoldShortageWindow.AnchorCenter();
		this.mGoldShortageWindow.SetSize(this.mRoot.size);
		// Because the full-size window itself is interactive, taps on the dimmed background are
		// caught here.
		this.mGoldShortageWindow.interaction.SetEnabled(true); //背景タップしても何も起きないように
		this.mGoldShortageWindow.SetDepth(-70f);

		ZUIImage tBGMask = this.mGoldShortageWindow.AddView<ZUIImage>("BGMask");
		tBGMask.AlignmentCenter();
		tBGMask.AnchorCenter();
		tBGMask.identity = "BGMask";
		tBGMask.SetSize(this.mRoot.size);
		tBGMask.SetColor(0x99000000);
		tBGMask.SetDepth(-70f);

		Texture2D tFrameTexture        = PN_Resources.Load(mPath, "status_base_4_2", typeof(Texture2D)) as Texture2D;
		Texture2D tShortageTexture     = PN_Resources.Load(mPath,"text_myhomebase_02",typeof(Texture2D)) as Texture2D; 
		Texture2D tBalloonTexture      = PN_Resources.Load(mPath,"hukidashi_2",typeof(Texture2D)) as Texture2D;
		Texture2D tRequireIconTexture  = PN_Resources.Load(mPath,"icon_coin02",typeof(Texture2D)) as Texture2D;
		Texture2D tOrbTexture          = PN_Resources.Load(mPath,"orb",typeof(Texture2D)) as Texture2D;
		Texture2D tButtonTexture       = PN_Resources.Load("TextureNew/00.common/UI/dialog/","btn_close",typeof(Texture2D)) as Texture2D;

		ZUIImage tGoldShortageFrame = this.mGoldShortageWindow.AddView<ZUIImage>("FrameImage");
		tGoldShortageFrame.AlignmentCenter();
		tGoldShortageFrame.AnchorCenter();
		tGoldShortageFrame.identity = "FrameImage";
		tGoldShortageFrame.SetSize(tFrameTexture.width,tFrameTexture.height);
		tGoldShortageFrame.SetTexture(tFrameTexture);
		tGoldShortageFrame.SetDepth(-75f);

		//閉じるボタン
		PN_Button tCloseButton = tGoldShortageFrame.AddView<PN_Button>();
		tCloseButton.depth = -12.0f;
		tCloseButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
		tCloseButton.name = "CloseButton";
		tCloseButton.AlignmentRightTop();
		tCloseButton.AnchorRightTop();
		tCloseButton.SetLocation(-8, 8);
		tCloseButton.SetTexture(tButtonTexture);
		tCloseButton.SetSize(tButtonTexture.width, tButtonTexture.height);
		tCloseButton.identity = "GoldShortageClose";
		tCloseButton.se = PN_SoundADX.Cancel;


		ZUIImage tSmallTitleImageView = tGoldShortageFrame.AddView<ZUIImage>("TitleImage");
		tSmallTitleImageView.AlignmentCenterTop();
		tSmallTitleImageView.AnchorCenterTop();
		tSmallTitleImageView.SetLocation(0,13f);
		tSmallTitleImageView.SetSize(tShortageTexture.width,tShortageTexture.height);
		tSmallTitleImageView.SetTexture(tShortageTexture);

		ZUIImage tCharImageView = PN_CommonFactory.CreateCharacterImage(14,tGoldShortageFrame);
		tCharImageView.AlignmentLeftTop();
		tCharImageView.AnchorLeftTop();
		tCharImageView.SetLocation(-36,100);

		ZUIImage tBalloonImage = tGoldShortageFrame.AddView<ZUIImage>("BallonImage");

		tBalloonImage.AlignmentLeftTop();
		tBalloonImage.AnchorLeftTop();
		tBalloonImage.SetLocation(236,110);
		tBalloonImage.SetSize(tBalloonTexture.width,tBalloonTexture.height);
		tBalloonImage.SetTexture(tBalloonTexture);
		tBalloonImage.SetDepth(-12);

		ZUILabel tBalloonLabel = tBalloonImage.AddView<ZUILabel>("BallonLabel");
		tBalloonLabel.AlignmentCenter();
		tBalloonLabel.AnchorCenter();
		tBalloonLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		tBalloonLabel.SetLocation(0,0);
		tBalloonLabel.SetFontSize(24);
		tBalloonLabel.SetColor(0xFF390B00);
		tBalloonLabel.SetDepth(-13);
		tBalloonLabel.SetLineSpace(12);
		tBalloonLabel.SetText(mLvupGoldShortageTextString);

		ZUILabel tGoldLabel  = tGoldShortageFrame.AddView<ZUILabel>("GoldLabel");
		tGoldLabel.AlignmentRightTop();
		tGoldLabel.AnchorRightTop();
		tGoldLabel.SetLocation(-274,326);
		tGoldLabel.SetFontSize(35);
		tGoldLabel.SetColor(0xFFE30000);
		tGoldLabel.SetDepth(-13);
		tGoldLabel.SetText("" + tCost);
		
		ZUIImage tGoldIconImage = tGoldShortageFrame.AddView<ZUIImage>("GoldIconImage");
		tGoldIconImage.AlignmentRightTop();
		tGoldIconImage.AnchorRightTop();
		// Places the coin left of the right-aligned number: x = -274 - label width - 16. For
		// example, a 60-pixel label puts it at -350.
		tGoldIconImage.SetLocation(-274 - tGoldLabel.size.x - 16,319);
		tGoldIconImage.SetSize(tRequireIconTexture.width,tRequireIconTexture.height);
		tGoldIconImage.SetTexture(tRequireIconTexture);
		tGoldIconImage.SetDepth(-12);

		//ラピス支払いでレベルアップボタン
		PN_Button tLvButton = PN_CommonUI.CreateDefaultButton(tGoldShortageFrame,"RapisButton", new ZUIInteraction.OnClickDelegate(OnClick));
		tLvButton.depth = -12.0f;
		tLvButton.AlignmentLeftTop();
		tLvButton.AnchorLeftTop();
		tLvButton.SetSize(200,108);
		tLvButton.SetLocation(437, 301);
		tLvButton.se = PN_SoundADX.OK;

		if(tRapis <= PN_Player.playerOrb)
			tLvButton.identity = tId;
		else
			tLvButton.identity = tIdErr;

		ZUIView tCostView = tLvButton.AddView<ZUILabel>("CostBaseView");
		tCostView.AlignmentCenter();
		tCostView.AnchorCenter();
		tCostView.SetLocation(0,0);
		
		ZUIImage tCostImage = tCostView.AddView<ZUIImage>("CostIconImage");
		tCostImage.AlignmentLeftCenter();
		tCostImage.AnchorLeftCenter();
		tCostImage.SetLocation(0,0);
		tCostImage.SetTexture(tOrbTexture);
		tCostImage.SetSize(tOrbTexture.width,tOrbTexture.height);
		
		ZUILabel tCostLabel = tCostView.AddView<ZUILabel>("CostLabel");
		tCostLabel.AlignmentRightCenter();
		tCostLabel.AnchorRightCenter();
		tCostLabel.SetLocation(0,0);
		tCostLabel.SetFontSize(24);
		tCostLabel.SetColor(0xFFFFFEE7);
		tCostLabel.SetDepth(-13);
		tCostLabel.SetText("" + tRapis);
		// Sizes the cost view to the orb width plus the number width plus 6, so the pair stays
		// centered on the button.
		tCostView.SetSize(tOrbTexture.width + tCostLabel.size.x + 6f, tOrbTexture.height);

		PN_Motion.FadeIn(tBGMask, 0); 
		PN_Motion.FadeScaleIn(tGoldShortageFrame, 0.1f);

	}

	/// <summary>
	/// Fades the mask and scales the frame out, then destroys the window when the mask's fade ends.
	/// It returns at once when no window is open, which IE_RapisUnlock and IE_RapisLevelUp rely on
	/// when they call it again after a cancel.
	/// </summary>
	private IEnumerator IE_CloseGoldShortageindow()
	{
		if(this.mGoldShortageWindow == null){
			yield break;
		}

		PN_Motion.FadeOut(this.mGoldShortageWindow.FindView("BGMask"), 0.1f);
		PN_Motion.FadeScaleOut(this.mGoldShortageWindow.FindView("FrameImage"), 0);

		while(true)
		{
			if(this.mGoldShortageWindow.FindView("BGMask").transition.isPlaying == false)
			{
				this.mGoldShortageWindow.Destroy();
				this.mGoldShortageWindow = null;
				break;
			}

			yield return null;

		}
	}

	/// <summary>
	/// Same close steps as IE_CloseGoldShortageindow but with no null test, so the gold shortage
	/// window must be open when it is called.
	/// </summary>
	private IEnumerator IE_CloseGoldShortageindowToRapis()
	{

		PN_Motion.FadeOut(this.mGoldShortageWindow.FindView("BGMask"), 0.1f);
		PN_Motion.FadeScaleOut(this.mGoldShortageWindow.FindView("FrameImage"), 0);
		
		while(true)
		{
			if(this.mGoldShortageWindow.FindView("BGMask").transition.isPlaying == false)
			{
				this.mGoldShortageWindow.Destroy();
				this.mGoldShortageWindow = null;
				break;
			}
			
			yield return null;
			
		}
	}

	/// <summary>
	/// Level-up confirm window for the current page. It shows level n → n+1, current and next HP
	/// and power on two-layer gauges with the gains, and the current skills with next-level changes
	/// highlighted. Each changed or new skill index is recorded in PN_Work.BaseSkillUpArray for
	/// IE_LevelUp. The button inside has viewFlag true, so its identity is "LvUp" and OnClick
	/// performs the level-up.
	/// </summary>
	private void MakeLvupWindow(){

		PN_P_FortressData tFortressData = PN_P_FortressData.list[mPageNum];

		this.mLvupWindow = this.mScreen.AddView<ZUIView>("LvupWindow");
		this.mLvupWindow.AlignmentCenter();
		this.mLvupWindow.AnchorCenter();
		this.mLvupWindow.SetSize(this.mRoot.size);
		this.mLvupWindow.interaction.SetEnabled(true);
		this.mLvupWindow.SetDepth(-70f);

		ZUIImage tBGMask = this.mLvupWindow.AddView<ZUIImage>("BGMask");
		tBGMask.AlignmentCenter();
		tBGMask.AnchorCenter();
		tBGMask.identity = "BGMask";
		tBGMask.SetSize(this.mRoot.size);
		tBGMask.SetColor(0x99000000);
		tBGMask.SetDepth(-70f);

		Texture2D tGagaFrameTexture    = PN_Resources.Load("Textures/_Scene_01_MyPage/FortressDetail/gaugebase_1", typeof(Texture2D)) as Texture2D;
		Texture2D tGagaBarTexture      = PN_Resources.Load("Textures/_Scene_01_MyPage/FortressDetail/gaugebase_3", typeof(Texture2D)) as Texture2D;
		Texture2D tGagaThumbNextTex    = PN_Resources.Load("Textures/_Scene_01_MyPage/FortressDetail/gaugebase_2", typeof(Texture2D)) as Texture2D;
		Texture2D tSkillBaseTexture    = PN_Resources.Load("TextureNew/09.base/UI/", "skill_base", typeof(Texture2D)) as Texture2D;


		ZUIImage tFrameImage = PN_CommonUI.CreateDialogView(this.mLvupWindow, new Vector2(416f,476f), "レベルアップ確認", "LvupClose", new ZUIInteraction.OnClickDelegate(OnClick));
		tFrameImage.identity = "FrameImage";
		ZUILabel tFortressLvLabel = PN_CommonUI.CreateNormalLabel(tFrameImage,22,"拠点Lv.","fortress lv Label");
		tFortressLvLabel.AlignmentLeftTop();
		tFortressLvLabel.AnchorLeftTop();
		tFortressLvLabel.SetLocation(32f,69f);
		
		//HpText
		ZUILabel tHpText = PN_CommonUI.CreateNormalLabel(tFrameImage,22,"拠点HP","fortress lv Label");
		tHpText.AlignmentLeftTop();
		tHpText.AnchorLeftTop();
		tHpText.SetLocation(32f,119f);
		//SkillPowerText
		ZUILabel tPowerText = PN_CommonUI.CreateNormalLabel(tFrameImage,22,"スキルパワー" ,"fortress lv Label");
		tPowerText.AlignmentLeftTop();
		tPowerText.AnchorLeftTop();
		tPowerText.SetLocation(32,164);

		//line 
		ZUIImage tLine3 = PN_CommonUI.CreateLine(tFrameImage, 346);
		tLine3.SetLocation(-6,100);
		ZUIImage tLine4 = PN_CommonUI.CreateLine(tFrameImage, 346);
		tLine4.SetLocation(-6,151);

		//numberLabel
		ZUIView tLvView = tFrameImage.AddView<ZUIView>("LvView");
		tLvView.AlignmentRightTop();
		tLvView.AnchorRightTop();
		tLvView.SetSizeY(65f);
		tLvView.SetLocation(-49f,69f);

		ZUILabel tNumLabel = PN_CommonUI.CreateNormalLabel(tLvView,24,"" + tFortressData.level,"Lv now Label");
		tNumLabel.AlignmentLeftCenter();
		tNumLabel.AnchorLeftCenter();

		ZUILabel tNumLabelNext = PN_CommonUI.CreateNormalLabel(tLvView,24,"→" + (tFortressData.level + 1),"Lv new Label");
		tNumLabelNext.AlignmentRightCenter();
		tNumLabelNext.AnchorRightCenter();
		tNumLabelNext.SetColor(0xFFFFEF3B);

		tLvView.SetSize(tNumLabel.size.x + tNumLabelNext.size.x, tNumLabel.size.y);
	

		PN_ProgressBar tGaugeBar = tFrameImage.AddView<PN_ProgressBar>("HpBar");
		tGaugeBar.AlignmentRightTop();
		tGaugeBar.AnchorRightTop();
		tGaugeBar.frame.SetTexture(tGagaFrameTexture);
		tGaugeBar.thumb.SetTexture(tGagaBarTexture);
		tGaugeBar.thumbNext.SetTexture(tGagaThumbNextTex);
		tGaugeBar.SetSize(206,24);
		tGaugeBar.frame.SetBorder(9, 9, 9, 9);
		tGaugeBar.thumb.SetBorder(10, 10, 6, 6);
		tGaugeBar.thumb.SetPadding(0, 0, 0, 0);
		tGaugeBar.state = tFortressData.hpDispPercentage;
		tGaugeBar.thumbNext.SetBorder(10, 10, 6, 6);
		tGaugeBar.thumbNext.SetPadding(0, 0, 0, 0);
		tGaugeBar.ratio.visible = false;
		tGaugeBar.SetDepth(-13);
		// stateNext shows the next level's HP fill on the second layer behind the current fill.
		tGaugeBar.stateNext = tFortressData.GetHpDispPercentageOnLevel(tFortressData.level + 1);
		tGaugeBar.SetLocation(-37f,85+35f);

		ZUIView tHpView = tGaugeBar.AddView<ZUIView>("LvView");
		tHpView.AlignmentRightTop();
		tHpView.AnchorRightTop();
		tHpView.SetSizeY(65f);
		tHpView.SetLocation(-12f,-8);

		ZUILabel tCurrentHudLabel = PN_CommonUI.CreateNumLabel(tHpView,24,"" + tFortressData.hp,"HpLabel");
		tCurrentHudLabel.AlignmentLeftCenter();
		tCurrentHudLabel.AnchorLeftCenter();
		tCurrentHudLabel.SetDepth(-12);

		// HP gain is the next level's HP minus the current HP. For example, 1200 → 1350 shows
		// "+150".
		ZUILabel tNextHpLabel = PN_CommonUI.CreateNumLabel(tHpView,24,"+" + (tFortressData.GetHpOnLevel(tFortressData.level + 1) - tFortressData.hp),"HpAddLabel",1);

		tNextHpLabel.AlignmentRightCenter();
		tNextHpLabel.AnchorRightCenter();
		tNextHpLabel.SetDepth(-12);
		tNextHpLabel.SetColor(0xFFFFEF3B);
		
		tHpView.SetSize(tCurrentHudLabel.size.x + tNextHpLabel.size.x, tCurrentHudLabel.size.y);
		
		PN_ProgressBar tPowerGage = tFrameImage.AddView<PN_ProgressBar>("PowerBar");
		tPowerGage.AlignmentRightTop();
		tPowerGage.AnchorRightTop();
		tPowerGage.frame.SetTexture(tGagaFrameTexture);
		tPowerGage.thumb.SetTexture(tGagaBarTexture);
		tPowerGage.thumbNext.SetTexture(tGagaThumbNextTex);
		tPowerGage.SetSize(206,24);
		tPowerGage.frame.SetBorder(9, 9, 9, 9);
		tPowerGage.thumb.SetBorder(10, 10, 6, 6);
		tPowerGage.thumb.SetPadding(0, 0, 0, 0);
		tPowerGage.thumbNext.SetBorder(10, 10, 6, 6);
		tPowerGage.thumbNext.SetPadding(0, 0, 0, 0);
		tPowerGage.ratio.visible = false;
		tPowerGage.SetDepth(-13);
		tPowerGage.state = tFortressData.powerDispPercentage;
		tPowerGage.stateNext = tFortressData.GetPowerDispPercentageOnLevel(tFortressData.level + 1);
		tPowerGage.SetLocation(-37f,99f+65f);

		ZUIView tPowerView = tPowerGage.AddView<ZUIView>("PowerView");
		tPowerView.AlignmentRightTop();
		tPowerView.AnchorRightTop();
		tPowerView.SetSizeY(65f);
		tPowerView.SetLocation(-12f,-8);


		ZUILabel tPowerNumLabel = PN_CommonUI.CreateNormalLabel(tPowerView,24,"" + (int )(tFortressData.powerDispPercentage * 100) +"%","PowerLabel");
		tPowerNumLabel.AlignmentLeftCenter();
		tPowerNumLabel.AnchorLeftCenter();
		tPowerNumLabel.SetDepth(-12);

		// Power gain is the truncated difference of the two percentages. For example, 0.50 → 0.55
		// shows "+5%".
		ZUILabel tNextPowerLabel = PN_CommonUI.CreateNormalLabel(tPowerView,24,"+" + (int)(tFortressData.GetPowerDispPercentageOnLevel(tFortressData.level+1) * 100 - tFortressData.powerDispPercentage * 100) +"%","PowerAddLabel");
		tNextPowerLabel.AlignmentRightCenter();
		tNextPowerLabel.AnchorRightCenter();
		tNextPowerLabel.SetDepth(-12);
		tNextPowerLabel.SetColor(0xFFFFEF3B);

		tPowerView.SetSize(tPowerNumLabel.size.x + tNextPowerLabel.size.x, tNextPowerLabel.size.y);

		ZUIImage tSkillFrame =  tFrameImage.AddView<ZUIImage>("Skill Frame");
		tSkillFrame.SetTexture(tSkillBaseTexture);
		tSkillFrame.AlignmentCenterTop();
		tSkillFrame.AnchorCenterTop();

		tSkillFrame.SetLocation(0,200);

		PN_P_FortressData.Ability[] tNowSkill  = tFortressData.abilityDataList;
		PN_P_FortressData.Ability[] tNextSkill = tFortressData.GetAbilityDataListOnLevel(tFortressData.level+1);


		ZUIFont mAssetFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		mSkillLabelArray.Clear();

		ZUIAtlas atlasSkill = PN_Resources.Load("TextureNew/10.castle/UI/skill_icon_m","skill_icon",typeof(ZUIAtlas)) as ZUIAtlas;
		for( var i = 0 ; i < tNowSkill.Length ; i++ )
		{
			ZUILabel tSkillNowLabel = tSkillFrame.AddView<ZUILabel>("Skill Label " + i);
			tSkillNowLabel.AlignmentLeftTop();
			tSkillNowLabel.AnchorLeftTop();
			tSkillNowLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
			tSkillNowLabel.SetColor(0xFFFFFEE7);
			tSkillNowLabel.SetFont(mAssetFont);
			tSkillNowLabel.SetLocation(54f,11 + 32 * i);
			tSkillNowLabel.text = tNowSkill[i].name;
			this.mSkillLabelArray.Add(tSkillNowLabel);

			ZUIImage icon = tSkillFrame.AddView<ZUIImage>("IconImage_" + i.ToString());
			icon.AlignmentLeftTop();
			icon.AnchorLeftTop();
			icon.SetLocation(15,7 + 32 * i);
			icon.SetAtlas( atlasSkill, PN_CommonUtility.GetBoostIconFileName(tNowSkill[i].category) );
			icon.SetSize( 28,28 );
		}
		


		// Cleared on every open, so the array only holds changes for the level about to be bought.
		PN_Work.BaseSkillUpArray.Clear();
		for(var i = 0 ; i < tNextSkill.Length ; i++)
		{
			// A slot that already exists is recolored and renamed only when its name changes at
			// the next level. A slot beyond the current skills gets a new label and icon.
			if(i < mSkillLabelArray.Count)
			{
				if(mSkillLabelArray[i].text != tNextSkill[i].name)
				{
					var tSkillNameLabel = mSkillLabelArray[i];
					tSkillNameLabel.text = tNextSkill[i].name;
					tSkillNameLabel.SetColor(0xFFFFEF38);
					
					PN_Work.BaseSkillUpArray.Add(i);
				}	
			}
			else
			{
				ZUILabel tSkillNowLabel = tSkillFrame.AddView<ZUILabel>("Skill Label " + i);
				tSkillNowLabel.AlignmentLeftTop();
				tSkillNowLabel.AnchorLeftTop();
				tSkillNowLabel.SetFont(mAssetFont);
				tSkillNowLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
				tSkillNowLabel.SetLocation(54f,11 + 32 * i);
				tSkillNowLabel.text = tNextSkill[i].name;
				tSkillNowLabel.SetColor(0xFFFFEF38);
				
				this.mSkillLabelArray.Add(tSkillNowLabel);
				PN_Work.BaseSkillUpArray.Add(i);

				ZUIImage icon = tSkillFrame.AddView<ZUIImage>("IconImage_" + i.ToString());
				icon.AlignmentLeftTop();
				icon.AnchorLeftTop();
				icon.SetLocation(15,7 + 32 * i);
				icon.SetAtlas( atlasSkill, PN_CommonUtility.GetBoostIconFileName(tNextSkill[i].category) );
				icon.SetSize( 28,28 );
			}
			
		}
		
		ZUIImage tCharImage = PN_CommonFactory.CreateCharacterImage(50, tFrameImage);
		tCharImage.SetLocation(-292,50);
		
		// Placed at y 344 inside the dialog. The friend flag is always false here.
		MakeLvupButton(tFortressData, tFrameImage, new Vector2(0,344),true,false);
		
		PN_Motion.FadeScaleIn(tFrameImage, 0.1f);


	}

	/// <summary>
	/// Shrinks the dialog, fades the mask, and destroys the window when the dialog's motion ends.
	/// The window must be open, since its views are read without a null test.
	/// </summary>
	private IEnumerator IE_CloseLvupWindow()
	{
		//ViewのFrameImageを小さくして、Destroy
		PN_Motion.WindowOut(this.mLvupWindow.FindView("FrameImage"));
		PN_Motion.FadeOut(this.mLvupWindow.FindView("BGMask"), 0, 0.2f);
		while(true)
		{
			if(this.mLvupWindow.FindView("FrameImage").transition.isPlaying == false)
			{
				this.mLvupWindow.Destroy();
				this.mLvupWindow = null;
				break;
			}
			
			yield return null;
			
		}
	}

	/// <summary>
	/// Modal window shown when lapis is short. It shows the missing amount and one button with
	/// identity "RapisShortage", which OnClick sends to IE_GotoRapisShop.
	/// </summary>
	private void MakeRapisShortageWindow (int tRapis)
	{
		this.mRapisShortageWindow = this.mScreen.AddView<ZUIView>("RapisShortageWindow");
		this.mRapisShortageWindow.AlignmentCenter();
		this.mRapisShortageWindow.AnchorCenter();
		this.mRapisShortageWindow.SetSize(this.mRoot.size);
		this.mRapisShortageWindow.interaction.SetEnabled(true); //背景タップしても何も起きないように
		this.mRapisShortageWindow.SetDepth(-70f);
		
		ZUIImage tBGMask = this.mRapisShortageWindow.AddView<ZUIImage>("BGMask");
		tBGMask.AlignmentCenter();
		tBGMask.AnchorCenter();
		tBGMask.identity = "BGMask";
		tBGMask.SetSize(this.mRoot.size);
		tBGMask.SetColor(0x99000000);
		tBGMask.SetDepth(-70f);
		
		Texture2D tFrameTexture        = PN_Resources.Load(mCommonPath, "status_base_4_2", typeof(Texture2D)) as Texture2D;
		Texture2D tShortageTexture     = PN_Resources.Load(mPath,"text_myhomebase_01",typeof(Texture2D)) as Texture2D; 
		Texture2D tCharTexture         = PN_Resources.Load(mPath,"nav_3",typeof(Texture2D)) as Texture2D;
		Texture2D tBalloonTexture      = PN_Resources.Load(mPath,"hukidashi_2",typeof(Texture2D)) as Texture2D;
		Texture2D tOrbTexture          = PN_Resources.Load(mPath,"orb",typeof(Texture2D)) as Texture2D;
		Texture2D tRequireIconTexture  = PN_Resources.Load(mPath,"icon_coin02",typeof(Texture2D)) as Texture2D;
		Texture2D tButtonTexture       = PN_Resources.Load("TextureNew/00.common/UI/dialog/","btn_close",typeof(Texture2D)) as Texture2D;
		
		ZUIImage tGoldShortageFrame = this.mRapisShortageWindow.AddView<ZUIImage>("FrameImage");
		tGoldShortageFrame.AlignmentCenter();
		tGoldShortageFrame.AnchorCenter();
		tGoldShortageFrame.identity = "FrameImage";
		tGoldShortageFrame.SetSize(tFrameTexture.width,tFrameTexture.height);
		tGoldShortageFrame.SetTexture(tFrameTexture);
		tGoldShortageFrame.SetDepth(-75f);
		
		//閉じるボタン
		PN_Button tCloseButton = tGoldShortageFrame.AddView<PN_Button>();
		tCloseButton.depth = -12.0f;
		tCloseButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(OnClick));
		tCloseButton.name = "CloseButton";
		tCloseButton.AlignmentRightTop();
		tCloseButton.AnchorRightTop();
		tCloseButton.SetLocation(-8, 8);
		tCloseButton.SetTexture(tButtonTexture);
		tCloseButton.SetSize(tButtonTexture.width, tButtonTexture.height);
		tCloseButton.identity = "RapisShortageClose";
		tCloseButton.se = PN_SoundADX.Cancel;
		
		
		ZUIImage tSmallTitleImageView = tGoldShortageFrame.AddView<ZUIImage>("TitleImage");
		tSmallTitleImageView.AlignmentCenterTop();
		tSmallTitleImageView.AnchorCenterTop();
		tSmallTitleImageView.SetLocation(0,13f);
		tSmallTitleImageView.SetSize(tShortageTexture.width,tShortageTexture.height);
		tSmallTitleImageView.SetTexture(tShortageTexture);
		
		ZUIImage tCharImageView = tGoldShortageFrame.AddView<ZUIImage>("CharImage");
		tCharImageView.AlignmentLeftTop();
		tCharImageView.AnchorLeftTop();
		tCharImageView.SetLocation(5,100);
		tCharImageView.SetSize(tCharTexture.width,tCharTexture.height);
		tCharImageView.SetTexture(tCharTexture);
		
		ZUIImage tBalloonImage = tGoldShortageFrame.AddView<ZUIImage>("BallonImage");
		
		tBalloonImage.AlignmentLeftTop();
		tBalloonImage.AnchorLeftTop();
		tBalloonImage.SetLocation(236,110);
		tBalloonImage.SetSize(tBalloonTexture.width,tBalloonTexture.height);
		tBalloonImage.SetTexture(tBalloonTexture);
		tBalloonImage.SetDepth(-12);
		
		ZUILabel tBalloonLabel = tBalloonImage.AddView<ZUILabel>("BallonLabel");
		tBalloonLabel.AlignmentCenter();
		tBalloonLabel.AnchorCenter();
		tBalloonLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		tBalloonLabel.SetLocation(0,0);
		tBalloonLabel.SetFontSize(24);
		tBalloonLabel.SetColor(0xFF390B00);
		tBalloonLabel.SetDepth(-13);
		tBalloonLabel.SetLineSpace(12);
		tBalloonLabel.SetText(mLvupRapisShortageTextString);
		
		ZUILabel tRapisLabel  = tGoldShortageFrame.AddView<ZUILabel>("RapisLabel");
		tRapisLabel.AlignmentRightTop();
		tRapisLabel.AnchorRightTop();
		tRapisLabel.SetLocation(-274,326);
		tRapisLabel.SetFontSize(35);
		tRapisLabel.SetColor(0xFFE30000);
		tRapisLabel.SetDepth(-13);
		tRapisLabel.SetText("" + tRapis);
		
		ZUIImage tRapisIconImage = tGoldShortageFrame.AddView<ZUIImage>("RapisIconImage");
		tRapisIconImage.AlignmentRightTop();
		tRapisIconImage.AnchorRightTop();
		tRapisIconImage.SetLocation(-274 - tRapisLabel.size.x - 16,319);
		tRapisIconImage.SetSize(tOrbTexture.width,tOrbTexture.height);
		tRapisIconImage.SetTexture(tOrbTexture);
		tRapisIconImage.SetDepth(-12);
		
		//ショップへ移動するボタン
		PN_Button tLvButton = PN_CommonUI.CreateDefaultButton(tGoldShortageFrame,"RapisButton", new ZUIInteraction.OnClickDelegate(OnClick));
		tLvButton.depth = -12.0f;
		tLvButton.AlignmentLeftTop();
		tLvButton.AnchorLeftTop();
		tLvButton.SetSize(200,108);
		tLvButton.SetLocation(437, 301);
		tLvButton.se = PN_SoundADX.OK;
		tLvButton.identity = "RapisShortage";
		
		ZUIView tCostView = tLvButton.AddView<ZUILabel>("CostBaseView");
		tCostView.AlignmentCenter();
		tCostView.AnchorCenter();
		tCostView.SetLocation(0,0);
		
		ZUIImage tCostImage = tCostView.AddView<ZUIImage>("CostIconImage");
		tCostImage.AlignmentLeftCenter();
		tCostImage.AnchorLeftCenter();
		tCostImage.SetLocation(0,0);
		tCostImage.SetTexture(tRequireIconTexture);
		tCostImage.SetSize(tRequireIconTexture.width,tRequireIconTexture.height);
		
		ZUILabel tCostLabel = tCostView.AddView<ZUILabel>("CostLabel");
		tCostLabel.AlignmentRightCenter();
		tCostLabel.AnchorRightCenter();
		tCostLabel.SetLocation(0,0);
		tCostLabel.SetFontSize(21);
		tCostLabel.SetColor(0xFFFFFEE7);
		tCostLabel.SetDepth(-13);
		tCostLabel.SetText("ショップへ");
		tCostView.SetSize(tRequireIconTexture.width + tCostLabel.size.x + 6f, tRequireIconTexture.height);
		
		PN_Motion.FadeIn(tBGMask, 0); 
		PN_Motion.FadeScaleIn(tGoldShortageFrame, 0.1f); 
		
	}
	
	/// <summary>
	/// Same fade-and-destroy steps as the gold shortage close. The lapis shortage window must be
	/// open, as nothing here tests for null.
	/// </summary>
	private IEnumerator IE_CloseRapisShortageindow()
	{
		PN_Motion.FadeOut(this.mRapisShortageWindow.FindView("BGMask"), 0.1f);
		PN_Motion.FadeScaleOut(this.mRapisShortageWindow.FindView("FrameImage"), 0);
		
		while(true)
		{
			if(this.mRapisShortageWindow.FindView("BGMask").transition.isPlaying == false)
			{
				this.mRapisShortageWindow.Destroy();
				this.mRapisShortageWindow = null;
				break;
			}
			
			yield return null;
			
		}
	}

	#endregion
}
