/*
 * Builds a shop tab of gacha banners in a horizontally snapping scroll view, one page per entry in
 * the shop data's gacha list, plus a character overlay that cycles through showcase entries with a
 * like button. Create loads the idle and active banner animations, builds the tab art and scroll
 * view, then starts a coroutine that fills the pages and the showcase list before the overlay is
 * built. Scroll events dim pages away from the reference point and store the settled page in
 * PlayerPrefs, and the next Create reads that value back. Gacha purchases go through a network
 * call, then the callback given to Create.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_Scene_1000_Shop_GachaTab : PN_Scene_1000_Shop_TabBase {
	/// <summary>
	/// Folder prefix for every texture this tab loads with mPath+name.
	/// </summary>
	private const string mPath = "Textures/_Scene_10_Shop/Gacha/";
	private const string mUnitPath = "Sprites/@Monster";
	
	/// <summary>
	/// Index-aligned with mDeckSpriteList, mListIdleAnim, mListAnim and mShopData.gachas;
	/// SetViewDarkness indexes all four with the same page number.
	/// </summary>
	private List<ZUIView> mDeckViewList = new List<ZUIView>();
	
	private ZUIView mOwnerRoot;
	
	private List<SsSprite> mDeckSpriteList = new List<SsSprite>();
	
	private ZUIView mRoot;
	
	private ZUIImage mCharImage;
	
	private ZUIView mBallonRoot;
	
	private ZUIImage mUnitImage;
	
	private ZUILabel mInfoLabel;
	
	private ZUIScrollView mDeckScrollView;
	
	/// <summary>
	/// Banner size in pixels. Pages are placed 11 px apart, so one page stride is mBannerW + 11 =
	/// 783, the value used for snapping, content width and page index.
	/// </summary>
	private int mBannerW = 772;
	
	private int mBannerH = 320;
	
	/// <summary>
	/// Banner count set by LoadTexture; MakeScrollView reads it to size the content, so LoadTexture
	/// must run first.
	/// </summary>
	private int mNum;
	
	private System.Action mCallBack;
	
	/// <summary>
	/// Per-page animation shown while a page is dimmed.
	/// </summary>
	private List<SsAnimation> mListIdleAnim = new List<SsAnimation>();
	
	/// <summary>
	/// Per-page animation shown while a page is at the reference point.
	/// </summary>
	private List<SsAnimation> mListAnim = new List<SsAnimation>();
	
	/// <summary>
	/// Index into mArGachaShowCase for the entry the balloon shows next; advanced only through
	/// IncrementGachaShowCaseCounter.
	/// </summary>
	private int mGachaShowCaseCounter;
	
	private List<PN_GachaShowCaseData> mArGachaShowCase = new List<PN_GachaShowCaseData>();
	
	/// <summary>
	/// Entry currently shown in the balloon, assigned by IE_CharAppear and read by the like
	/// handlers.
	/// </summary>
	private PN_GachaShowCaseData mNowSelectData;
	
	private PN_Button mLikeButton;
	
	private void LoadTexture()
	{
		// Each gacha's banner_graphic is zero-padded to three digits to form its folder, e.g. 7
		// loads "007/gacha_idle" and "007/gacha". Both lists get one entry per gacha in the same
		// order.
		mNum = mShopData.gachas.Length;
		for (int i = 0; i < mShopData.gachas.Length; i++) {
			SsAnimation t_idleAnim = PN_Resources.Load("Sprites/@GachaBanner/",  
					string.Format("{0:D3}", mShopData.gachas[i].banner_graphic)
					+ "/gacha_idle", typeof(SsAnimation)) as SsAnimation;
			SsAnimation t_anim = PN_Resources.Load("Sprites/@GachaBanner/",  
					string.Format("{0:D3}", mShopData.gachas[i].banner_graphic)
					+ "/gacha", typeof(SsAnimation)) as SsAnimation;		
			mListIdleAnim.Add(t_idleAnim);
			mListAnim.Add(t_anim);	
		}
	}
	
	public override void Create(PN_NetShopData tShopData,ZUIView tParent,ZUIScreen tFooterScreen,ZUIInteraction.OnClickDelegate tOnClickDelegate,System.Action tCallBack)
	{
		// LoadTexture reads mShopData, so it must follow base.Create, which receives the shop
		// data.
		base.Create (tShopData,tParent,tFooterScreen,tOnClickDelegate,tCallBack);
		LoadTexture();
		
		this.mOwnerRoot = tParent;
		this.mCallBack = tCallBack;
		// Everything in the tab except the footer overlay hangs under this view, so Destroy can
		// remove it in one call.
		this.mRoot = this.mOwnerRoot.AddView<ZUIView>("SubRoot");		
		this.mRoot.AlignmentCenter();
		this.mRoot.AnchorCenter();
		this.mRoot.SetSize(this.mOwnerRoot.size);
		
		Texture2D tTabTex = (PN_Resources.Load(mPath+"shop_tabu_1",typeof(Texture2D))) as Texture2D;
		ZUIImage t_tabImage = this.mRoot.AddView<ZUIImage>("Tab01");
		t_tabImage.AlignmentRightTop();
		t_tabImage.AnchorRightTop();
		t_tabImage.SetTexture(tTabTex);
		t_tabImage.SetLocation(0,75);
		t_tabImage.SetSize(1136,94);
		t_tabImage.depth = -8;
		
		ZUILabel tTitleLabel = t_tabImage.AddView<ZUILabel>("Tab01TitleLabel");
		tTitleLabel.AlignmentRightTop();
		tTitleLabel.AnchorCenter();
		tTitleLabel.SetFontSize(28);
		tTitleLabel.text = PN_M_Label.Label("common_lapis");
		tTitleLabel.SetLocation(-276,39);
		tTitleLabel.SetColor(0xFFFFFEE7);
		tTitleLabel.SetDepth(-20);
		
		// Textureless button over the first tab's label; its identity "tab1" goes to the caller's
		// click delegate, not to this class.
		PN_Button tImage1Button = t_tabImage.AddView<PN_Button>();
		tImage1Button.depth = -10;
		tImage1Button.SetOnClickDelegate(tOnClickDelegate);
		tImage1Button.AlignmentRightTop();
		tImage1Button.AnchorCenterTop();
		tImage1Button.identity = "tab1";
		tImage1Button.SetSize(170,64);
		tImage1Button.SetLocationX(-280);
		tImage1Button.SetTexture(null);
		tImage1Button.se = PN_SoundADX.Click;
		tImage1Button.SetColliderPadding(5, 5, 10, 5);
		
		Texture2D tTabTex2 = (PN_Resources.Load(mPath+"shop_tabu_2",typeof(Texture2D))) as Texture2D;
		ZUIImage t_tabImage2 = this.mRoot.AddView<ZUIImage>("Tab02");
		t_tabImage2.AlignmentRightTop();
		t_tabImage2.AnchorRightTop();
		t_tabImage2.SetTexture(tTabTex2);
		t_tabImage2.SetLocation(0,75);
		t_tabImage2.SetSize(1136f, 94f);
		t_tabImage2.depth = -9;
		
		ZUILabel tTitleLabel2 = t_tabImage2.AddView<ZUILabel>("Tab02TitleLabel");
		tTitleLabel2.AlignmentRightTop();
		tTitleLabel2.AnchorCenter();
		tTitleLabel2.SetFontSize(28);
		tTitleLabel2.text = PN_M_Label.Label("shop_gacha");
		tTitleLabel2.SetColor(0xFF390B00);
		tTitleLabel2.SetLocation(-96,39);
		tTitleLabel2.SetDepth(-20);
		
		// ヘルプボタン
		PN_UI_HelpButton tTutorialHelpButton = PN_UI_HelpButton.CreateHelpButton(
			tTitleLabel2, "Gacha_Tab");
		tTutorialHelpButton.SetColliderPadding(50, 55, 30, 20);
		
		Texture2D tBaseTex = (PN_Resources.Load(mPath+"shop_base",typeof(Texture2D))) as Texture2D;
		ZUIImage tTabBase = this.mRoot.AddView<ZUIImage>("ShopBase");
		tTabBase.AlignmentCenterTop();
		tTabBase.AnchorCenterTop();
		tTabBase.SetTexture(tBaseTex);
		tTabBase.SetLocation(0,147);
		tTabBase.SetSize(1138, 410);
		tTabBase.depth = -5;
		// Order matters: StartCoroutine runs IE_GetGachaContents up to its first yield at once, so
		// the pages and mArGachaShowCase exist before MakeCharBallon starts IE_CharAppear.
		// MakeGachaContents also needs mDeckScrollView from MakeScrollView.
		MakeScrollView();
		this.mRoot.StartCoroutine(IE_GetGachaContents());
		MakeCharBallon(tFooterScreen);
	}
	
	private void MakeScrollView()
	{
		ZUIScreen t_playScreen = PN_SceneManager.GetPlayScreen();
		mDeckScrollView = this.mRoot.AddView<ZUIScrollView>("DeckScrollView");
		mDeckScrollView.AlignmentCenterTop();
		mDeckScrollView.AnchorCenterTop();
		mDeckScrollView.SetSize(this.mRoot.size.x, 380);
		mDeckScrollView.SetLocation(0,147);
		mDeckScrollView.SetScalingEnabled(false);
		mDeckScrollView.SetBounces(true);
		mDeckScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
		mDeckScrollView.SetGridSnapEnabled(true);
		// Snapping by one page stride makes scrolling settle with a page at the reference point
		// used by OnMove.
		mDeckScrollView.SetGridSnapDistance(mBannerW + 11, 380);
		mDeckScrollView.SetClipSoftness(0,16);
		mDeckScrollView.SetMargin(0,0,0,0);
		mDeckScrollView.scrollBarIV.visible = false;
		mDeckScrollView.SetOnActionDelegate(OnMove);
		mDeckScrollView.cameraObject = t_playScreen.cameraObject;
		// Half the root width of lead space plus one stride per page. With a 1136 px root and 3
		// banners: 568 + 783 × 3 = 2917.
		mDeckScrollView.contentView.SetSize(this.mRoot.size.x / 2 + (mBannerW + 11) * mNum, 380);
		
		// Restores the page saved by OnMove: page 2 gives x = -1566. Without a stored key, GetInt
		// returns 0 and the first page is shown.
		mDeckScrollView.contentView.SetLocationX(-(PlayerPrefs.GetInt("GACHA_PAGE_INDEX_STORE") * (mBannerW + 11)));// シーンを移動したら位置を戻す
	}
	
	private void MakeGachaContents()
	{
		for (int i = 0; i < mShopData.gachas.Length; i++) {
			ZUIView tDeckView = mDeckScrollView.contentView.AddView<ZUIView>("DeckView_" + i);
			tDeckView.AlignmentLeftCenter();
			tDeckView.AnchorCenter();
			tDeckView.SetSize(mBannerW,mBannerH);
			// Page i sits at half the root width plus i strides, so at content offset -stride × i
			// its x equals the reference value OnMove computes, and it counts as the selected
			// page.
			tDeckView.SetLocation(this.mRoot.size.x / 2 + (mBannerW + 11) * i, 4);
			tDeckView.identity = "DeckView_" + i;
			
			ZUIView tDeckAnimView = tDeckView.AddView<ZUIView>("DeckView_" + i);
			tDeckAnimView.AlignmentCenter();
			tDeckAnimView.AnchorCenter();
			tDeckAnimView.SetSize(mBannerW,mBannerH);
			tDeckAnimView.SetLocation(0, 0);
			tDeckAnimView.identity = "DeckAnimView" + i;
			
			SsSprite tDeckSprite = tDeckAnimView.gameObject.AddComponent<SsSprite>();
			tDeckSprite.PlayCount = 0;
			tDeckSprite.Animation = mListIdleAnim[i];
			tDeckSprite.Play();
			
			// Buttons must exist before SetViewDarkness, which looks them up by identity.
			MakeGachaButton(tDeckView, i);
			MakeItemView(tDeckView, i);			
			
			// Both lists must already hold index i when SetViewDarkness(i) runs just below.
			mDeckViewList.Add(tDeckView);
			mDeckSpriteList.Add(tDeckSprite);
			// Only the page restored from PlayerPrefs starts with its active animation; the others
			// are passed as dimmed.
			if (i == PlayerPrefs.GetInt("GACHA_PAGE_INDEX_STORE")) {
				SetViewDarkness(i, false);
			} else {
				SetViewDarkness(i, true);				
			}
		}
	}
	
	/// <summary>
	/// Maps a rarity to a star string: 1 to 5 give that many stars, 7 gives six and 8 gives seven.
	/// Any other value, including 6, gives one star.
	/// </summary>
	private string GetRealityTextFromReality(int _tReality)
	{
		string tReality = string.Empty;
		switch(_tReality) {
		case 1: tReality = "★";
			break;
		case 2: tReality = "★★";
			break;
		case 3: tReality = "★★★";
			break;
		case 4: tReality = "★★★★";
			break;
		case 5: tReality = "★★★★★";
			break;
		case 7: tReality = "★★★★★★";
			break;
		case 8: tReality = "★★★★★★★";
			break;
		default: tReality = "★";
			break;
		}
		
		return tReality;
	}
	
	/// <summary>
	/// Returns false when there is no shop data or showcase array. Otherwise it appends one entry
	/// per showcase that is non-null and has a player, and returns true.
	/// </summary>
	private bool MakeGachaShowCase()
	{
		if (mShopData == null) {
			return false;
		}
		if (mShopData.gacha_showcases == null) {
			return false;
		}
		// A single monster object is reused. Each entry sets masterId, then stores the master
		// record read through it.
		PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
		foreach (PN_NetGachaShowCaseData showCase in mShopData.gacha_showcases) {
			if (showCase == null) {
				continue;
			}
			PN_GachaShowCaseData tGachaShowCase = new PN_GachaShowCaseData();
			if (showCase.player == null) {
				continue;
			}
			tGachaShowCase.userName = showCase.player.name;
			tGachaShowCase.playerId = showCase.player.id;
			tMonsterData.masterId = showCase.monster_id;
			tGachaShowCase.monseterId = showCase.monster_id;
			tGachaShowCase.monsterData = tMonsterData.master;
			// A mismatched master record only logs a warning; the entry is still added.
			if(tGachaShowCase.monseterId != tGachaShowCase.monsterData.id) {
				Debug.LogWarning("gachaShowCase Data is error");
			}
			tGachaShowCase.realityText = GetRealityTextFromReality(tGachaShowCase.monsterData.rarity);
			mArGachaShowCase.Add(tGachaShowCase);
		}
		return true;
	}
	
	/// <summary>
	/// Once the tutorial is finished, it shows a confirmation window with the price and waits for
	/// the window to close. It stops if the resulting action type is Other2. During the tutorial it
	/// goes straight to the purchase.
	/// </summary>
	private IEnumerator IE_CheckLapisGacha(int tIndex)
	{
		if (PN_TutorialManager.Instance.isTutorialFinished) {
			int price = mShopData.gachas[tIndex].price;
			Debug.Log("tIndex = " + tIndex + " prite = " + price);
			PN_UI_ErrorWindow tWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("Alert");
			tWindow.Initialize(-1123, string.Empty, string.Empty, string.Empty + price);
			// Polls once per frame until the window reference compares equal to null.
			while (tWindow != null) {
				yield return null;
			}
			if (PN_Network.errorActionType == eErrorActionType.Other2) {
				yield break;
			}
		}
		// Set before the purchase coroutine starts; IE_PlayGacha clears it only when the network
		// call fails.
		ZUIInputManager.abort = true;	
		mRoot.StartCoroutine(IE_PlayGacha (mShopData.gachas[tIndex].id, 1));
	}
	
	// ガチャの処理
	public void OnGachaClicked(ZUIPointer p)
	{
		// Lapis buttons carry the page index as their whole name, so it parses directly.
		if (p.identity.Contains("gacha_button")) {
			int tDeckId = int.Parse(p.name);
			mRoot.StartCoroutine(IE_CheckLapisGacha(tDeckId));
		} else if (p.identity.Contains("Ticket_button")) {
			// Ticket button names are "ticket_" plus the index, so dropping the first 7 characters
			// leaves the number, e.g. "ticket_3" becomes "3".
			string t = p.name.Remove(0, 7);
			int tDeckId = int.Parse(t);
			// Compares the required count with the owned count of this gacha's ticket item and
			// shows an alert instead of buying when short.
			if (mShopData.gachas[tDeckId].necessary_gacha_ticket_count > PN_P_ItemData.GetCount(
					mShopData.gachas[tDeckId].item_gacha_ticket_id)) {
				PN_AlertDialog.Open(mRoot, PN_M_Label.Label("shop_ticketAlert"), "OK");
				return;
			}
			
			ZUIInputManager.abort = true;
			mRoot.StartCoroutine(IE_PlayGacha (mShopData.gachas[tDeckId].id, 2));
		}
	}
	
	/// <summary>
	/// The two build calls run synchronously inside the first StartCoroutine step; only the
	/// tutorial check is awaited.
	/// </summary>
	private IEnumerator IE_GetGachaContents()
	{
		MakeGachaContents();
		MakeGachaShowCase();
		yield return mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_CheckMenuTutorial (eTutorialMenuType.Gacha, 0.1f) );
	}
	
	/// <summary>
	/// Values match the pay-type literals passed by OnGachaClicked: 1 for lapis, 2 for tickets.
	/// </summary>
	private enum PayType {
		__GACHA = 1,
		__TICKET,
	}
	
	/// <summary>
	/// Receives a gacha id from mShopData.gachas[i].id. After the tutorial, it plays that gacha and
	/// aborts on network failure. During the tutorial, it always plays id 1 with lapis and then
	/// saves tutorial data. Either path stores the returned resources and invokes the Create
	/// callback.
	/// </summary>
	private IEnumerator IE_PlayGacha(int tGachaIndex, int tPayType)
	{
		PN_NetGachaAPI tGachaAPI = new PN_NetGachaAPI();
		//チュートリアル中のガチャ処理
		if (PN_TutorialManager.Instance.isTutorialFinished) {
			//ガチャ前演出用にGachaIndexを保存しておく
			PN_Scene_10_Controller.mGachaIndex = tGachaIndex;
			tGachaAPI.Play(tGachaIndex, 1, tPayType);
			yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );
			if (!PN_Network.isSuccess){ 
				ZUIInputManager.abort = false;
				yield break; 
			}
		} else {
			PN_Scene_10_Controller.mGachaIndex = 1;
			tGachaAPI.Play(1, 1, (int)PayType.__GACHA);
			yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork() );
			yield return mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_SaveTutorialData());
		}
		PN_Scene_10_Controller.GetInstance().mSaveResources = tGachaAPI.saveResources;
		mCallBack();
	}
	
	/// <summary>
	/// Adds a full-size mask image over the page at alpha 0.
	/// </summary>
	private void MakeItemView(ZUIView tDeckView, int tIndex)
	{
		ZUIImage t_deckImage = tDeckView.AddView<ZUIImage>("BaseGachaMaskImage");
		t_deckImage.AlignmentCenter();
		t_deckImage.AnchorCenter();
		
		Texture2D tMaskTexture = (PN_Resources.Load(mPath+"base_gacha_mask", typeof(Texture2D))) as Texture2D;
		t_deckImage.SetTexture(tMaskTexture);
		t_deckImage.SetSize(tDeckView.size);
		t_deckImage.alpha = 0;
		t_deckImage.depth = -50;
		t_deckImage.identity = "BaseGachaMaskImage";
	}
	
	/// <summary>
	/// Places the optional ticket button at x 104 and the lapis button at x 270. Their identities
	/// ("Ticket_button_i", "gacha_button_i") are matched by OnGachaClicked and SetViewDarkness, and
	/// their names carry the index that OnGachaClicked parses.
	/// </summary>
	private void MakeGachaButton(ZUIView tDeckView, int tIndex)
	{
		Texture2D tGachaDecisionTexture = (PN_Resources.Load("TextureNew/11.gacha/UI/", "btn_decision_s", typeof(Texture2D))) as Texture2D;
		// Only gachas with gacha_ticket_flag get a ticket button, so SetViewDarkness has to allow
		// for it being missing.
		if (mShopData.gachas[tIndex].gacha_ticket_flag) {
			
			PN_Button t_gachaTestButton = tDeckView.AddView<PN_Button>();
			t_gachaTestButton.depth = -20;
			t_gachaTestButton.SetOnClickDelegate(OnGachaClicked);
			t_gachaTestButton.se = PN_SoundADX.OK;
			t_gachaTestButton.AlignmentCenterTop();
			t_gachaTestButton.AnchorCenterTop();
			t_gachaTestButton.SetTexture(tGachaDecisionTexture);
			t_gachaTestButton.SetDepth((short)-20);
			t_gachaTestButton.SetLocation(104f, 227f);
			t_gachaTestButton.SetIdentity("Ticket_button_" + tIndex);
			t_gachaTestButton.name = "ticket_" + tIndex;
			t_gachaTestButton.SetColliderPadding(15, 8, 20, 4);
			
			ZUILabel t_gachaLabel = t_gachaTestButton.AddView<ZUILabel>("TicketLabel");
			t_gachaLabel.AlignmentCenterTop();
			t_gachaLabel.AnchorCenterTop();
			t_gachaLabel.SetFontSize(21);
			t_gachaLabel.text = PN_M_Label.Label("shop_ticketGacha");
			t_gachaLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
			t_gachaLabel.SetColor(0xFFFFFEE7);
			t_gachaLabel.SetEffectColor(0xFF295300);
			t_gachaLabel.SetLocationY(20);
			t_gachaLabel.SetDepth(-21);
			t_gachaLabel.SetTextSpace(-1);
			
			ZUIImage t_goldIconImage = t_gachaTestButton.AddView<ZUIImage>("TicketIcon");
			t_goldIconImage.AlignmentLeftTop();
			t_goldIconImage.AnchorLeftCenter();
			t_goldIconImage.SetTexture((PN_Resources.Load("TextureNew/11.gacha/UI/item_ticket_small", typeof(Texture2D))) as Texture2D);
			t_goldIconImage.SetLocation(26,58);
			
			ZUILabel t_gachaPriceLabel = t_gachaTestButton.AddView<ZUILabel>("NumberLabel");
			t_gachaPriceLabel.AlignmentLeftTop();
			t_gachaPriceLabel.AnchorLeftCenter();
			t_gachaPriceLabel.SetFontSize(21);
			t_gachaPriceLabel.text = "×" + mShopData.gachas[tIndex].necessary_gacha_ticket_count;
			t_gachaPriceLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
			t_gachaPriceLabel.SetColor(0xFFFFFEE7);
			t_gachaPriceLabel.SetEffectColor(0xFF295300);
			t_gachaPriceLabel.SetLocation(65,58);
			t_gachaPriceLabel.SetDepth(-20);
			
			// Greys the button and disables its interaction when the player's gacha ticket count
			// is below the requirement. OnGachaClicked checks against the item count instead.
			if (mShopData.gachas[tIndex].necessary_gacha_ticket_count > PN_Player.gachaTicketNum) {
				t_gachaTestButton.grayscale = true;
				t_goldIconImage.grayscale = true;
				t_gachaLabel.SetEffectColor(0xFFA0A0A0);
				t_gachaPriceLabel.SetEffectColor(0xFFA0A0A0);
				t_gachaTestButton.interaction.SetEnabled(false);
			}
		}
		
		PN_Button tGachaDecStartButton = tDeckView.AddView<PN_Button>();
		tGachaDecStartButton.depth = -20;
		tGachaDecStartButton.SetOnClickDelegate(OnGachaClicked);
		tGachaDecStartButton.se = PN_SoundADX.OK;
		tGachaDecStartButton.AlignmentCenterTop();
		tGachaDecStartButton.AnchorCenterTop();
		tGachaDecStartButton.SetTexture(tGachaDecisionTexture);
		tGachaDecStartButton.SetDepth((short)-20);
		tGachaDecStartButton.SetLocation(270,227);
		tGachaDecStartButton.SetIdentity("gacha_button_" + tIndex);
		tGachaDecStartButton.SetTutorialThresold(eTutorialStatus.ClearFirstBattle);
		tGachaDecStartButton.name = string.Empty + tIndex;
		tGachaDecStartButton.SetColliderPadding(8, 15, 20, 4);
		
		ZUILabel tGachaDecStartLabel = tGachaDecStartButton.AddView<ZUILabel>("GachaLabel");
		tGachaDecStartLabel.AlignmentCenterTop();
		tGachaDecStartLabel.AnchorCenterTop();
		tGachaDecStartLabel.SetFontSize(21);
		tGachaDecStartLabel.text = PN_M_Label.Label("shop_gachabutton");
		tGachaDecStartLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
		tGachaDecStartLabel.SetColor(0xFFFFFEE7);
		tGachaDecStartLabel.SetEffectColor(0xFF295300);
		tGachaDecStartLabel.SetLocationY(20);
		tGachaDecStartLabel.SetDepth(-21);
		
		ZUIImage tGachaDecStartLapisImage = tGachaDecStartButton.AddView<ZUIImage>("BuyIcon");
		tGachaDecStartLapisImage.AlignmentLeftTop();
		tGachaDecStartLapisImage.AnchorLeftCenter();
		tGachaDecStartLapisImage.SetTexture((PN_Resources.Load("TextureNew/11.gacha/UI/item_lapis_small", typeof(Texture2D))) as Texture2D);
		tGachaDecStartLapisImage.SetLocation(35,58);
		
		PN_NumLabel tGachaDecStartNumLabel = tGachaDecStartButton.AddView<PN_NumLabel>("PriceLabel");
		tGachaDecStartNumLabel.AlignmentLeftTop();
		tGachaDecStartNumLabel.AnchorLeftCenter();
		tGachaDecStartNumLabel.SetFontSize(21);
		tGachaDecStartNumLabel.SetNumText("×" + mShopData.gachas[tIndex].price, 1);
		tGachaDecStartNumLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
		tGachaDecStartNumLabel.SetColor(0xFFFFFEE7);
		tGachaDecStartNumLabel.SetEffectColor(0xFF295300);
		tGachaDecStartNumLabel.SetLocation(65,58);
		tGachaDecStartNumLabel.SetDepth(-20);
		
		// The lapis button is disabled the same way when the price exceeds PN_Player.playerOrb.
		if (mShopData.gachas[tIndex].price > PN_Player.playerOrb) {
			tGachaDecStartButton.grayscale = true;
			tGachaDecStartLapisImage.grayscale = true;
			tGachaDecStartButton.interaction.SetEnabled(false);
			tGachaDecStartLabel.SetEffectColor(0xFFA0A0A0);
			tGachaDecStartNumLabel.SetEffectColor(0xFFA0A0A0);
		}
	}
	
	/// <summary>
	/// Builds the overlay on the footer screen, not under mRoot. The character starts at x 296,
	/// where IE_CharAppear's slide begins. The balloon starts at scale 0, so it stays hidden until
	/// the loop scales it in.
	/// </summary>
	private void MakeCharBallon(ZUIScreen tFooterScreen)
	{
		ZUIView tChar = tFooterScreen.AddView<ZUIView>("Overray");
		tChar.AlignmentCenter();
		tChar.AnchorCenter();
		tChar.SetSize(tFooterScreen.size);
		tChar.identity = "Overray";//ここは名前のみ(シーンを移動して戻ってきたら消す)
		tChar.depth = -55;
		
		// キャラクター画像生成
		Texture2D tCharImgTexture = PN_CommonFactory.CreateCharacterTexture(38);
		
		mCharImage = tChar.AddView<ZUIImage>("CharImage");
		mCharImage.AlignmentRightBottom();
		mCharImage.AnchorRightBottom();
		mCharImage.SetTexture(tCharImgTexture);
		mCharImage.depth = -55;
		mCharImage.SetScale(0.8f, 0.8f);
		mCharImage.SetLocation(296, 114);
		
		Texture2D tCharWindowTexture = 
			(PN_Resources.Load(mPath+"hukidashi", typeof(Texture2D))) as Texture2D;
		mBallonRoot = tChar.AddView<ZUIView>("BallonImage");
		mBallonRoot.AlignmentRightBottom();
		mBallonRoot.AnchorRightBottom();
		mBallonRoot.SetCenter(1.0f, 0.9f);
		mBallonRoot.SetSize(tCharWindowTexture.width, tCharWindowTexture.height);
		mBallonRoot.SetScale(0, 0);
		mBallonRoot.depth = -55;
		mBallonRoot.SetLocationX(-216);
		
		ZUIImage tBallonViewImage = mBallonRoot.AddView<ZUIImage>("BallonImage");
		tBallonViewImage.AlignmentCenter();
		tBallonViewImage.AlignmentCenter();
		tBallonViewImage.SetCenter(1.0f, 0.9f);
		tBallonViewImage.SetTexture(tCharWindowTexture);
		tBallonViewImage.SetSize(tCharWindowTexture.width, tCharWindowTexture.height);
		tBallonViewImage.depth = 0;
		tBallonViewImage.SetLocation(-305, -73);
		tBallonViewImage.SetScale(1.0f, 0.9f);
		
		mUnitImage = mBallonRoot.AddView<ZUIImage>("UnitImage");
		mUnitImage.AlignmentLeftCenter();
		mUnitImage.AnchorLeftCenter();
		mUnitImage.SetSize(310, 320);
		mUnitImage.depth = -56;
		mUnitImage.SetLocation(-50, 0);
		
		mInfoLabel = mBallonRoot.AddView<ZUILabel>("InfoText");
		mInfoLabel.AlignmentLeftCenter();
		mInfoLabel.AnchorLeftCenter();
		mInfoLabel.SetLocation(210, 5);
		mInfoLabel.SetColor(0xFF3F1C00);
		mInfoLabel.SetLineWidth(230); // ★フォントサイズを変更した時は変える
		mInfoLabel.SetFontSize(20);
		
		Texture2D tLikeButton = (PN_Resources.Load(mPath+"btn_general", typeof(Texture2D))) as Texture2D;
		// Press spawns a social-point effect and click sends the like; see OnPress and OnClick.
		mLikeButton = mBallonRoot.AddView<PN_Button>();
		mLikeButton.depth = -56;
		mLikeButton.SetOnClickDelegate(OnClick);
		mLikeButton.SetOnPressDelegate(OnPress);
		mLikeButton.AlignmentRightCenter();
		mLikeButton.AnchorRightCenter();
		mLikeButton.SetTexture(tLikeButton);
		mLikeButton.depth = -56;
		mLikeButton.SetSize(106, 48);
		mLikeButton.SetLocation(-44, 8);
		mLikeButton.SetColliderScale(1.3f, 2.4f);
		mLikeButton.SetColliderPadding(10,0,0,0);
		
		Texture2D tLikeIcon = (PN_Resources.Load(mPath+"like_icon", typeof(Texture2D))) as Texture2D;
		ZUIImage tLikeImage = mLikeButton.AddView<ZUIImage>("LikeImage");
		tLikeImage.AlignmentLeftCenter();
		tLikeImage.AnchorLeftCenter();
		tLikeImage.SetTexture(tLikeIcon);
		tLikeImage.depth = -56;
		tLikeImage.SetLocation(-12, -3);
		
		ZUILabel tLikeLabel = mLikeButton.AddView<ZUILabel>("LikeLabel");
		tLikeLabel.AlignmentCenter();
		tLikeLabel.AnchorCenter();
		tLikeLabel.SetLocation(0, 0);
		tLikeLabel.SetText(PN_M_Label.Label("common_nice"));
		tLikeLabel.SetColor(0xFFF0EBD2);
		tLikeLabel.SetFontSize(20);
		
		tChar.StartCoroutine(IE_CharAppear());
	}
	
	/// <summary>
	/// Returns the stored entry for an index inside 0..Count-1. Otherwise it returns a new default
	/// instance, which IE_CharAppear skips by its monster id.
	/// </summary>
	private PN_GachaShowCaseData GetGachaShowCaseDataFromIndex(int tIndex)
	{
		
		if (mArGachaShowCase == null) {
			return new PN_GachaShowCaseData();
		}
		int tSize = mArGachaShowCase.Count;
		if (!PN_CommonUtility.RangeEqualOn(0, tIndex, tSize - 1)) {
			return new PN_GachaShowCaseData();
		}
		return mArGachaShowCase[tIndex];
	}
	
	/// <summary>
	/// Passes the incremented counter and the last valid index to WrapAround and keeps the result
	/// as the next index; always returns true.
	/// </summary>
	private bool IncrementGachaShowCaseCounter()
	{
		mGachaShowCaseCounter++;
		int tMaxIndex = mArGachaShowCase.Count - 1; 
		mGachaShowCaseCounter = PN_CommonUtility.WrapAround(0, mGachaShowCaseCounter, tMaxIndex);
		return true;
	}
	
	/// <summary>
	/// Slides the character from x 296 to 96 over 0.3 s. Then, when entries exist, it loops
	/// forever: balloon in over 0.3 s, hold for 6 s, balloon out over 0.4 s, advance the counter,
	/// pause 0.2 s.
	/// </summary>
	private IEnumerator IE_CharAppear()
	{
		ZUIMotion tCharMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tCharMotion.duration = 0.3f;
		tCharMotion.location.enabled = true;
		tCharMotion.location.start = new Vector2(296, 114);
		tCharMotion.location.end = new Vector2(96, 114);
		tCharMotion.location.curve = ZUICurve.EaseOut;
		tCharMotion.location.place = ZUIPlace.AbsoluteAndReplace;
		mCharImage.transition.Add("CharImage", tCharMotion);
		mCharImage.transition.Play("CharImage");
		
		while(mCharImage.transition.isPlaying){
			yield return null;
		}
		
		// The count is read only after the slide finishes; with no entries the coroutine ends and
		// the balloon stays at scale 0.
		int tSize = mArGachaShowCase.Count;
		if (tSize == 0) {
			yield break;
		}
		while (true) {
			mNowSelectData = GetGachaShowCaseDataFromIndex(mGachaShowCaseCounter);
			// Entries with monster id 0 are skipped without showing the balloon.
			if (mNowSelectData.monseterId == 0) {
				IncrementGachaShowCaseCounter();
				continue;
			}
			
			// An entry already liked hides the like button and sets its abort flag; any other
			// entry shows it again.
			if (mNowSelectData.likcPushed && mLikeButton) {
				mLikeButton.alpha = 0;
				mLikeButton.abort = true;
			} else {
				mLikeButton.alpha = 1f;
				mLikeButton.abort = false;
			}
			Texture2D tUnitImg = PN_MonsterSprite.LoadFullIconTexture(mNowSelectData.monseterId);
			mUnitImage.SetTexture(tUnitImg);
			// Sized to the icon texture, then scaled to 70 %.
			mUnitImage.SetSize(tUnitImg.width, tUnitImg.height);
			mUnitImage.SetScale(0.7f, 0.7f);
			
			mInfoLabel.text = mNowSelectData.userName 
				+ PN_M_Label.Label("shop_rareGetText1") 
				+ mNowSelectData.realityText 
				+ mNowSelectData.monsterData.name 
				+ PN_M_Label.Label("shop_rareGetText2") 
				+ PN_M_Label.Label("shop_rareGetText3");
			
			ZUIMotion tBallonMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tBallonMotion.duration = 0.3f;
			tBallonMotion.scale.enabled = true;
			tBallonMotion.scale.start = new Vector2(0f, 0f);
			tBallonMotion.scale.end   = new Vector2(1.0f, 1.0f);
			tBallonMotion.scale.curve = ZUICurve.EaseOut;
			tBallonMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
			mBallonRoot.transition.Add("BallonImage",tBallonMotion);
			mBallonRoot.transition.Play("BallonImage");
			

			while(mBallonRoot.transition.isPlaying){
				yield return null;
			}
			
			yield return new WaitForSeconds(6.0f);

			ZUIMotion tBallonMotion3 = ScriptableObject.CreateInstance<ZUIMotion>();
			tBallonMotion3.duration = 0.4f;
			tBallonMotion3.scale.enabled = true;
			tBallonMotion3.scale.start = new Vector2(1.0f, 1.0f);
			tBallonMotion3.scale.end   = new Vector2(0f, 0f);
			tBallonMotion3.scale.curve = ZUICurve.Linear;
			tBallonMotion3.scale.curve = ZUICurve.EaseOut;
			tBallonMotion3.scale.place = ZUIPlace.AbsoluteAndReplace;
			mBallonRoot.transition.Add("BallonImage3",tBallonMotion3);
			mBallonRoot.transition.Play("BallonImage3");

			while (mBallonRoot.transition.isPlaying) {
				yield return null;
			}
			// Advances only after the balloon has fully shrunk, so the next entry's texture and
			// text never change while it is visible.
			IncrementGachaShowCaseCounter();
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// flag true dims the page: idle animation and button alpha 0.4. flag false shows the active
	/// animation and alpha 1. Both branches act only when the animation actually changes, so
	/// OnMove's repeated calls don't restart a playing animation.
	/// </summary>
	private void SetViewDarkness(int index, bool flag)
	{
		ZUIView tDeckView = mDeckViewList[index] as ZUIView;
		SsSprite tSsSprite = mDeckSpriteList[index];
		
		ZUIButton tGachaButton = tDeckView.FindView<ZUIButton>("gacha_button_" + index);
		ZUIButton tTicketButton = tDeckView.FindView<ZUIButton>("Ticket_button_" + index);
		
		if (flag) {
			if (tSsSprite.Animation != mListIdleAnim[index]) {
				tSsSprite.Animation = null;
				tSsSprite.Animation = mListIdleAnim[index];
				tSsSprite.Play();
				tGachaButton.alpha = 0.4f;
				// The ticket button exists only for gachas with gacha_ticket_flag.
				if (tTicketButton != null) {
					tTicketButton.alpha = 0.4f;
				}
			}
		} else {
			if (tSsSprite.Animation != mListAnim[index]) {
				tSsSprite.Animation = null;
				tSsSprite.Animation = mListAnim[index];
				tSsSprite.Play();
				tGachaButton.alpha = 1f;
				if (tTicketButton != null) {
					tTicketButton.alpha = 1f;
				}
			}
		}
	}
	
	public override void Update()
	{
	}
	
	/// <summary>
	/// Only mRoot is destroyed here; the footer overlay built by MakeCharBallon is not its child.
	/// </summary>
	public override void Destroy()
	{
		base.Destroy();
		GameObject.DestroyImmediate(mRoot.gameObject);
	}
	
	private void OnPress(ZUIPointer p)
	{
		// Fires once at press start and places the effect 100 px left of the like button.
		if (p.state == (int)ZUIPressType.Start) {
			PN_UI_SocialPoint tObj = new PN_UI_SocialPoint();
			tObj.Create(mLikeButton, -100f, 0);
		}
	}
	
	/// <summary>
	/// Ignored when no valid entry is shown or the entry was already liked; otherwise it opens the
	/// one-off tutorial window before sending the like.
	/// </summary>
	private void OnClick(ZUIPointer p)
	{
		if (mNowSelectData.monseterId == 0) {
			return;
		}
		if (mNowSelectData.likcPushed) {
			return;
		}
		PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.GET_SOCIAL_POINT);
		mRoot.StartCoroutine(IE_NetworkAPILike());
	}
	
	private IEnumerator IE_NetworkAPILike()
	{
		// Player id 0 sends nothing.
		if (mNowSelectData.playerId == 0) {
			yield break;	
		}
		ZUIInputManager.abort = true;
		PN_NetFriendAPI tAPI = new PN_NetFriendAPI();
		int[] nIndecies = new int[1];
		nIndecies[0] = mNowSelectData.playerId;
		Debug.Log("mNowSelectData.playerId = " + mNowSelectData.playerId);
		// Sends a one-element id array holding the shown player's id.
		tAPI.SendLike(nIndecies, 7);
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		// On failure, input abort is cleared and the entry stays unliked, so the like can be sent
		// again.
		if (!PN_Network.isSuccess) {
			ZUIInputManager.abort = false;
			yield break;
		}
		PN_Motion.FadeOut(mLikeButton, 0.6f, 0.3f);
		// IE_CharAppear and OnClick both read this flag for this entry.
		mNowSelectData.likcPushed = true;
		ZUIInputManager.abort = false;
	}
	
	private void LikeEndCallBack(string tIdentity, int tResult)
	{
		if (mLikeButton) {
			mLikeButton.alpha = 0;
		}
	}
	
	/// <summary>
	/// The reference point is -contentX + rootWidth/2, which equals page i's x when the content
	/// sits at -stride × i. While dragging or moving, pages within ±300 px of it are lit. When the
	/// scroll stops or finishes, only pages within ±20 px stay lit.
	/// </summary>
	private void OnMove(ZUIScrollView.ZUIEvent e)
	{
		if (e.trigger == ZUIScrollView.ZUITrigger.Doing ||
		    e.trigger == ZUIScrollView.ZUITrigger.Moving) {
			for (int i = 0; i < mDeckViewList.Count; i++) {
				float gachaPos = mDeckViewList[i].location.x;
				float gachaPosL = -mDeckScrollView.contentView.location.x + mRoot.size.x / 2;
				if (gachaPosL - 300f < gachaPos && gachaPosL + 300f > gachaPos) {
					SetViewDarkness(i, false);
				} else {
					SetViewDarkness(i, true);
				}
			}
		}
		if (e.trigger == ZUIScrollView.ZUITrigger.Stopped || e.trigger == ZUIScrollView.ZUITrigger.Finished) {
			for (int i = 0; i < mDeckViewList.Count; i++) {
				float gachaPos = mDeckViewList[i].location.x;
				float gachaPosL = -mDeckScrollView.contentView.location.x + mRoot.size.x / 2;
				if (gachaPosL - 20f < gachaPos && gachaPosL + 20f > gachaPos) {
					SetViewDarkness(i, false);
				} else {
					SetViewDarkness(i, true);
				}
				// ガチャのページ番号を保存しておく
				int pageIndex = Mathf.RoundToInt(-mDeckScrollView.contentView.location.x / (mBannerW + 11));
				PlayerPrefs.SetInt("GACHA_PAGE_INDEX_STORE", pageIndex);
			}
		}
	}
}
