/*
 * Shows a purchase overlay that reuses the shop tab. OnAwake builds an overlay screen, a dimmed
 * background and a footer screen with a footer image and back button, then starts IE_CreateTab.
 * That coroutine loads shop data through PN_NetShopAPI, builds a PN_Scene_1000_Shop_ShopTab, calls
 * RemoveTab on it and slides the root in. The back button runs IE_End, which fades the background
 * and slides the root out. When that motion ends, the overlay is destroyed and the scene is
 * removed from PN_Scene_42_Controller and PN_SceneManager.
 */
using UnityEngine;
using System.Collections;

public class PN_Scene_4200_LapisPuchaseOverlay : PN_SceneController {
	private const string DENY_NAME="DENY";
	private ZUIScreen			mOverlayScreen = null;
	private ZUIView 			mContents = null;
	private ZUIImage			mFrameView = null;
	
	private ZUIScrollView mPresentListView = null;
	private bool mIsConnection;
	
	private string mPath = "Textures/_Scene_09_Present";
	private string mPath2 = "Textures/_Scene_10_Shop";
	
	private PN_UI_AutoCombine   mAutoCombine = null;
	
	private ZUIButton mNextBtn = null;
	private ZUIButton mPrvBtn = null;
	
	private ZUIImage		mBG = null;
	private PN_LapisPurchaseCtrl mLapisPurchaseCtrl =null;
	
	
	PN_Scene_1000_Shop_TabBase mTabView = null;
	
	private int	mPageIndex = 1;
	private PN_SceneManager.SCENE 	mNextScene = PN_SceneManager.SCENE.Non;
	
	protected override void OnAwake()
	{	

		
		GameObject inRootObject = GameObject.Find("PlayScreen2D");
		mPlayScreen = inRootObject.GetComponent<ZUIScreen>();
		PN_SceneManager tManager = PN_SceneManager.GetInstance();

		mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay Screen", "UI");
		mOverlayScreen.AlignmentCenter();
		mOverlayScreen.AnchorCenter();
		mOverlayScreen.SetSize(mPlayScreen.size);
		// Camera depth comes from the scene manager's overlayCameraDepth.
		mOverlayScreen.SetCameraDepth(tManager.overlayCameraDepth);
		mOverlayScreen.colorFill = false;
		mOverlayScreen.interaction.throwToParent = false;
		mOverlayScreen.interaction.enabled = true;
		
		// ルート
		mRoot = mOverlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.size);


		
		//BG背景
		mBG = mOverlayScreen.AddView<ZUIImage>("BG");
		mBG.AlignmentCenter();
		mBG.AnchorCenter();
		mBG.SetSize(mPlayScreen.size);
		mBG.SetLocation(0,0);
		mBG.SetColor(0x99000000);
		
		mBG.depth = 10.0f;
		mBG.alpha = 1.0f;


		// フッター部分
		ZUIScreen tFooterScreen = mRoot.AddView<ZUIScreen>("FooterScreen");
		
		tFooterScreen.AlignmentCenter();
		tFooterScreen.AnchorCenter();
		tFooterScreen.SetSize(mPlayScreen.GetSize());
		
		tFooterScreen.colorFill = false;
		tFooterScreen.interaction.enabled = false;
		tFooterScreen.SetDepth(-20.0f);
		tFooterScreen.cameraDepth = 10.0f;
		
		Texture2D tex_shopFooter = PN_Resources.Load(mPath2, "footer", typeof(Texture2D)) as Texture2D;
		ZUIImage tFooter = tFooterScreen.AddView<ZUIImage>("FooterImage");
		tFooter.AlignmentCenterBottom();
		tFooter.AnchorCenterBottom();
		tFooter.SetTexture(tex_shopFooter);
		// The footer spans the root's width at the texture's height, and the region shows the
		// matching part of the texture.
		tFooter.SetSize(mRoot.size.x, tex_shopFooter.height);
		tFooter.SetRegion(0, 0, mRoot.size.x, tex_shopFooter.height);
		tFooter.depth = -50.0f;
		
		Texture2D backBtnTex = PN_Resources.Load("TextureNew/00.common/UI/btn/","back_btn",typeof(Texture2D))as Texture2D;

		PN_Button tCloseBtn = tFooter.AddView<PN_Button>("BackButton");
		tCloseBtn.depth = -100.0f;
		tCloseBtn.SetOnClickDelegate(OnClick);
		tCloseBtn.AlignmentLeftCenter();
		tCloseBtn.AnchorLeftCenter();
		tCloseBtn.SetTexture(backBtnTex);
		tCloseBtn.SetSize(mRoot.size);
		tCloseBtn.SetLocation(10,0);
		// The size finally used is the back button texture's own size.
		tCloseBtn.SetSize(backBtnTex.width, backBtnTex.height);
		tCloseBtn.name = "close btn";
		tCloseBtn.se = PN_SoundADX.Cancel;		
		// Runs on the scene manager's coroutine host rather than on mRoot.
		PN_SceneManager.GetInstance().StartCoroutine(IE_CreateTab(tFooterScreen));
		
		return;
	}
	private IEnumerator IE_CreateTab(ZUIScreen tFooterScreen)
	{
		PN_NetShopAPI tShopAPI = new PN_NetShopAPI();
		tShopAPI.Active();
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
		// Returns without building the tab if mRoot was destroyed or cleared while the request was
		// running.
		if(mRoot == null)
		{
			yield break;
		}
		
		mTabView = new PN_Scene_1000_Shop_ShopTab();
		// OnClick is handed to the tab as well; it reacts only to pointers named "close btn" at
		// state 0.
		mTabView.Create(tShopAPI.netShopData, mRoot, tFooterScreen, OnClick, ()=>{});
		PN_Scene_1000_Shop_ShopTab tTab = (PN_Scene_1000_Shop_ShopTab) mTabView;
   		tTab.RemoveTab();
		// Slides the root from (0, 640) to its resting place over 0.3.
		mRoot.transition.Play(GetStartAndEndMotion(true));
	}
	private void InitForm()
	{

		
		// フレーム画像

		mFrameView = mContents.AddView<ZUIImage>("FrameView");
		mFrameView.AlignmentCenter();
		mFrameView.AnchorCenter();
		mFrameView.SetTexture((PN_Resources.Load(mPath,"news_frame",typeof(Texture2D))as Texture2D));
		
		{
			float tWidth = mFrameView.size.x;
			float tHeight = mFrameView.size.y;
			
			Vector2 tSize = new Vector2(tWidth + 320,tHeight + 100 );
			mFrameView.SetSize(tSize);
		}




		
		PN_Button tCloseBtn = mFrameView.AddView<PN_Button>();
		tCloseBtn.depth = -5.0f;
		tCloseBtn.SetOnClickDelegate(OnClick);
		tCloseBtn.SetTexture((PN_Resources.Load("TextureNew/00.common/UI/dialog/","btn_close",typeof(Texture2D))as Texture2D));
		
		tCloseBtn.AlignmentRightCenter();
		tCloseBtn.AnchorRightCenter();
		tCloseBtn.SetLocation(-100,-200);
		tCloseBtn.name = "close btn";
		tCloseBtn.se = PN_SoundADX.OK;
	}
	
	public void OnClick(ZUIPointer p)
	{
		// Only the "close btn" pointer at state 0 starts closing.
		if(p.name.Equals("close btn"))
		{
			if(p.state == 0)
			{
				mRoot.StartCoroutine(IE_End());
			}
		}
	}
	
	/// <summary>
	/// Waits for the background fade-out to finish before the root slides out, and hooks the
	/// teardown to the end of that slide.
	/// </summary>
	private IEnumerator IE_End()
	{
		{
			PN_Motion.FadeOut((ZUIView)mBG,0.0f,0.2f);			
			while(true)
			{
				if( mBG.transition.IsPlaying() == false )
				{
					break;
				}
				yield return null;
			}
			
			{
				mRoot.transition.Play(GetStartAndEndMotion(false));
				mRoot.transition.SetOnFinishDelegate(OnFinishEndMotion);
			}
		}
	}
	
	/// <summary>
	/// Location-only motion of 0.3: opening moves from (0, 640) to the origin, and closing moves
	/// back.
	/// </summary>
	private ZUIMotion GetStartAndEndMotion(bool isStart)
	{
		Vector2 tToMovePosition = new Vector2(0 , 640);
		
		
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.location.enabled = true;
		tMotion.location.duration = 0.30f;
		if(isStart)
		{
			tMotion.location.start = tToMovePosition;
			tMotion.location.end = Vector2.zero;
		}
		else
		{
			tMotion.location.start = Vector2.zero;
			tMotion.location.end = tToMovePosition;
		}
		
		return tMotion;
	}
	private void OnFinishEndMotion(ZUITransition t)
	{
		// Cleared first so the teardown runs only once for this transition.
		if(t!=null)
		{
			t.SetOnFinishDelegate(null);
		}

		mOverlayScreen.Destroy();		
		PN_Scene_42_Controller.RemoveScene();
		PN_SceneManager.RemoveOverlayScene(null);

		if(mNextScene != PN_SceneManager.SCENE.Non)
		{
			PN_SceneManager.ChangeScene(mNextScene);
		}
	}
}
