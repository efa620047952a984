/*
 * Builds the shop screen's header under the parent view: a "ラピス" tab image with a help button, a
 * "ガチャ" tab image with a clickable area, and a base panel, then passes the shop data and root to
 * PN_LapisPurchaseCtrl. Create must run before RemoveTab or Destroy, since both use the views it
 * makes. RemoveTab hides the two tabs and adds a plain header image instead. Every view is a child
 * of mRoot, so destroying mRoot frees them all.
 */
using UnityEngine;

public class PN_Scene_1000_Shop_ShopTab : PN_Scene_1000_Shop_TabBase {
	private const string mPath = "Textures/_Scene_10_Shop/Shop/";
	
	private ZUIView mOwnerRoot;
	private ZUIView mRoot;

	private ZUIImage mHeaderImage;
	private ZUIImage mTab01Image;
	private ZUIImage mTab02Image;
	
	private ZUIScrollView mDeckScrollView;

	private ZUIInteraction.OnClickDelegate mOnClickDelegate;

	// 選択中の商品ID
	private string mSelectedProductId;
	// 商品データ
	private PN_SollevikProductData[] mProductDatas;

	#region public
	public  PN_Scene_1000_Shop_ShopTab(){
	}
	
	public override void Create(PN_NetShopData tShopData , ZUIView tParent,ZUIScreen tFooterScreen,ZUIInteraction.OnClickDelegate tOnClickDelegate, System.Action tCallBack){
		// The base class adds its own child view to tParent first; mRoot below is a separate
		// sibling on the same parent, sized to fill it.
		base.Create(tShopData , tParent,tFooterScreen,tOnClickDelegate,tCallBack);

		mOwnerRoot = tParent;
		// Kept so CreateUI can wire the Gacha button to it, so it has to be set before CreateUI
		// runs.
		mOnClickDelegate = tOnClickDelegate;
		// tabのrootを作る
		mRoot = mOwnerRoot.AddView<ZUIView>("SubRoot");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mOwnerRoot.size);

		// タブというか、ヘッダー
		CreateUI();
		
		PN_LapisPurchaseCtrl lapisPurchase = new PN_LapisPurchaseCtrl(tShopData,mRoot);
	}
	


	/// <summary>
	/// UIの作成
	/// </summary>
	private void CreateUI(){
		// タブの作成
		Texture2D tab01Texture = PN_Resources.Load(mPath+"shop_tabu_1", typeof(Texture2D)) as Texture2D;

		// タブ1
		mTab01Image = mRoot.AddView<ZUIImage>("Tab01");
		mTab01Image.AlignmentRightTop();
		mTab01Image.AnchorRightTop();
		mTab01Image.SetTexture(tab01Texture);
		mTab01Image.SetLocation(0,75);
		mTab01Image.SetSize(1136,94);
		// Both tab images share the same location and size and differ only in depth (-10 here, -9
		// for Tab02), so they stack as one header strip.
		mTab01Image.depth = -10;

		ZUILabel tab01TitleLabel = mTab01Image.AddView<ZUILabel>("Tab01TitleLabel");
		tab01TitleLabel.AlignmentRightTop();
		tab01TitleLabel.AnchorCenter();
		tab01TitleLabel.SetFontSize(28);
		tab01TitleLabel.text = "ラピス";
		tab01TitleLabel.SetColor(0xFF390B00);
		tab01TitleLabel.SetLocation(-276,39);
		tab01TitleLabel.SetDepth(-20);

		PN_UI_HelpButton helpButton = PN_UI_HelpButton.CreateHelpButton(tab01TitleLabel , "Lapis_Tab" );
		// The padding widens the help button's touch area past its drawn size.
		helpButton.SetColliderPadding(50,40 , 40,20);

		// タブ2
		Texture2D tab02Texture = PN_Resources.Load(mPath+"shop_tabu_2", typeof(Texture2D)) as Texture2D;

		mTab02Image = mRoot.AddView<ZUIImage>("Tab02");
		mTab02Image.AlignmentRightTop();
		mTab02Image.AnchorRightTop();
		mTab02Image.SetTexture(tab02Texture);
		mTab02Image.SetLocation(0,75);
		mTab02Image.SetSize(1136,94);
		mTab02Image.depth = -9;

		// Only the Gacha tab gets a button. With a null texture it is an invisible 170x64 touch
		// area, and its clicks go to the delegate given to Create, which can tell them apart by
		// the identity "tab2".
		PN_Button tab02Button = mTab02Image.AddView<PN_Button>();
		tab02Button.depth = -5;
		tab02Button.SetOnClickDelegate(mOnClickDelegate);
		tab02Button.AlignmentRightTop();
		tab02Button.AnchorRightTop();
		tab02Button.identity = "tab2";
		tab02Button.SetSize(170,64);
		tab02Button.SetLocationX(-12);
		tab02Button.SetTexture(null);
		tab02Button.se = PN_SoundADX.Click;
		tab02Button.SetColliderPadding(10 , 10 ,20 , 10);

		ZUILabel tab02TitleLabel = mTab02Image.AddView<ZUILabel>("Tab02TitleLabel");
		tab02TitleLabel.AlignmentRightTop();
		tab02TitleLabel.AnchorCenter();
		tab02TitleLabel.SetFontSize(28);
		tab02TitleLabel.text = "ガチャ";
		tab02TitleLabel.SetColor(0xFFFFFEE7);
		tab02TitleLabel.SetLocation(-96,39);
		tab02TitleLabel.SetDepth(-20);

		// 土台
		Texture2D baseTexture = PN_Resources.Load(mPath+"shop_base", typeof(Texture2D)) as Texture2D;
		
		ZUIImage baseImage = mRoot.AddView<ZUIImage>("ShopBase");
		baseImage.AlignmentCenterTop();
		baseImage.AnchorCenterTop();
		baseImage.SetTexture(baseTexture);
		baseImage.SetLocation(0,147);
		baseImage.SetSize(1138,410);
		baseImage.depth = -5;
	}


	/// <summary>
	/// タブ用のUIを消す
	/// </summary>
	public void RemoveTab(){
		// The tabs are hidden rather than destroyed, so they are freed with mRoot in Destroy. Each
		// call adds another Header view.
		mTab01Image.SetActive(false);
		mTab02Image.SetActive(false);

		// 専用ヘッダー
		Texture2D headerTexture = PN_Resources.Load("TextureNew/00.common/UI/scrooll_list_set/","bg_header", typeof(Texture2D)) as Texture2D;

		mHeaderImage = mRoot.AddView<ZUIImage>("Header");
		mHeaderImage.AlignmentRightTop();
		mHeaderImage.AnchorRightTop();
		mHeaderImage.SetTexture(headerTexture);
		mHeaderImage.SetLocation(0,98);
		// The width is forced to 1136 to match the tab strip, while the height keeps the size.y
		// the image already has.
		mHeaderImage.SetSize(1136,mHeaderImage.size.y);
		mHeaderImage.depth = -10;
	}


	public override void Update(){
	}
	
	public override void Destroy(){
		base.Destroy();
		// Destroying mRoot also removes the tabs, the base panel and any header, because they are
		// its children. There is no null check here, so Create must have run.
		Object.DestroyImmediate(mRoot.gameObject);
	}
	#endregion public


	private void OnMove(ZUIScrollView.ZUIEvent e){
	}
}
