/*
 * Shows a server-configured notification dialog as a modal overlay above the PlayScreen2D screen.
 * OnAwake builds the overlay screen, root, dimming background and contents view, takes the dialog
 * data from PN_CommonUtility.mCustomzeNotifyData, and calls SetUpUI. SetUpUI builds the frame
 * (image or text variant), close button, title, one button per response entry, a footer view and
 * an optional check box. Each custom button carries its array index as identity, and a click maps
 * that index back to its data. By action_status the click then changes scene, calls an API and
 * plays a PN_UI_SocialPoint animation, or opens a web view. The close button, scene actions and
 * finished API actions all end in IE_End, whose finish callback OnFinishEndMotion clears the
 * runtime data, destroys the overlay and removes the scene.
 */
using UnityEngine;
using System.Collections;

public class PN_Scene_4100_CustomzeNotifyOverlay : PN_SceneController {
	/// <summary>
	/// Values compared with the action_status of a button entry in OnCustomClickCallBack; any value
	/// not listed, such as 3 or 4, takes the same scene-change path as _SCENE.
	/// </summary>
	private enum ACTION_STATUS
	{
		_SCENE = 1,
		_CALL_API = 2,
		_WEB_VIEW = 5,
	};
	/// <summary>
	/// display_position values of a button entry; CreateGeneralButtonFromCustomData anchors the
	/// button left, centre or right of the frame bottom by them, and any other value keeps the
	/// button's default alignment at x 0.
	/// </summary>
	private enum DISP_POS
	{
		_LEFT = 1,
		_CENTER = 2,
		_RIGHT = 3,
	};
	
	private const string DENY_NAME="DENY";
	private ZUIScreen			mOverlayScreen = null;
	private ZUIView 			mContents = null;
	private ZUIImage			mFrameView = null;
	/// <summary>
	/// SetUpUI forces the frame to this size; it also feeds the button spacing and, through
	/// mFrameView.size, the check-box height.
	/// </summary>
	private Vector2				mFrameSize = new Vector2(820.0f,500.0f);
	/// <summary>
	/// Button size, button slots per row and the buttons' distance from the frame bottom; with
	/// mFrameSize they give the gap of 43 used in CreateGeneralButtonFromCustomData.
	/// </summary>
	private Vector2				mBtnSize = new Vector2(216.0f,84.0f);
	private int					mBtnMax = 3;
	private float				mBtnLocationY = 58.0f;
	
	private ZUIScrollView mPresentListView = null;
	private bool mUseDefaultBackGroundTexture = false;
	
	private string mPath = "Textures/_Scene_09_Present";
	
	private PN_UI_AutoCombine   mAutoCombine = null;
	private PN_Button mEnableCheck = null;
	private PN_Button mDisableCheck = null;

	private ZUIImage		mBG = null;
	private PN_SceneManager.SCENE 	mNextScene = PN_SceneManager.SCENE.Non;

	/// <summary>
	/// Set once in OnAwake; mResponseData is the same object as mCustomData.mData, and SetUpUI
	/// reads it without a null check.
	/// </summary>
	private PN_CustomizeDlgData mCustomData = null;
	private PN_NetCustomizeDlgParts mResponseData = null;
	/// <summary>
	/// Buttons built from the response, in array order; each identity is the button's index in
	/// mResponseData.button, which GetButtonInstFromIdentity searches.
	/// </summary>
	private System.Collections.Generic.List<PN_UI_ButtonForCustomizeDlg> mButtonList = null;
	/// <summary>
	/// At most one web view is held; CreateWebView destroys the previous one before making a new
	/// one.
	/// </summary>
	private PN_UI_WebViewOfFullScreen mWebView = null;
	private System.Collections.Generic.List<PN_NewArrivalsInfo> mArrivalsInfoList = new System.Collections.Generic.List<PN_NewArrivalsInfo>();
	
	protected override void OnAwake()
	{	
		// Requires a GameObject named PlayScreen2D with a ZUIScreen; the overlay and every view
		// below are sized to that screen.
		GameObject inRootObject = GameObject.Find("PlayScreen2D");
		mPlayScreen = inRootObject.GetComponent<ZUIScreen>();
		
		
		mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay Screen", "UI");
		mOverlayScreen.AlignmentCenter();
		mOverlayScreen.AnchorCenter();
		mOverlayScreen.SetSize(mPlayScreen.size);
		mOverlayScreen.SetCameraDepth(51.0f);
		mOverlayScreen.colorFill = false;
		mOverlayScreen.interaction.throwToParent = false;
		mOverlayScreen.interaction.enabled = true;
		
		// ルート
		mRoot = mOverlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.size);


		
		//BG背景
		mBG = mRoot.AddView<ZUIImage>("BG");
		mBG.AlignmentCenter();
		mBG.AnchorCenter();
		mBG.SetSize(mPlayScreen.size);
		mBG.SetLocation(0,0);
		mBG.SetColor(0x99000000);
		
		mBG.depth = 51.0f;
		// Starts invisible so that the fade in IE_WaitBgFadeIn can raise it.
		mBG.alpha = 0.0f;

		// ポップアップメインコンテンツ
		mContents = mRoot.AddView<ZUIView>("Contents");
		mContents.AlignmentCenter();
		mContents.AnchorCenter();
		mContents.SetSize(mPlayScreen.size);
		mContents.SetLocation(0,0);

		// The notify data must be in place before this component wakes, since it is read here
		// without a check.
		mCustomData = PN_CommonUtility.mCustomzeNotifyData.Data;
		mResponseData = mCustomData.mData;

		// The fade-in is deferred to a coroutine so it can wait for the root's own transition to
		// finish.
		mRoot.StartCoroutine(IE_WaitBgFadeIn());
		
		// Must exist before SetUpUI, which adds each created button to it.
		mButtonList = new System.Collections.Generic.List<PN_UI_ButtonForCustomizeDlg>();
		SetUpUI();
		return;
	}
	
	/// <summary>
	/// Polls once per frame until mRoot's transition stops playing, then fades the background in
	/// over 0.2 and plays the window-in motion on the contents.
	/// </summary>
	protected IEnumerator IE_WaitBgFadeIn()
	{
		while(true)
		{
			if( mRoot.transition.IsPlaying() == false )
			{
				PN_Motion.FadeIn((ZUIView)mBG,0.0f,0.2f);
				PN_Motion.WindowIn(mContents);
				
				break;
			}
			yield return null;
		}
		
		yield return null;
	}

	private bool OverWriteResponceData_d()
	{
		return false;
	}
	/// <summary>
	/// Decides whether the check box moves down by one button height. It returns true when
	/// invalid_flag_position is 2, or otherwise when the response has exactly one button, and false
	/// on any null data. Example: position 1 with two buttons gives false, position 1 with one
	/// button gives true.
	/// </summary>
	private bool IsBottomCheckBox()
	{
		if( mCustomData == null )
		{
			return false;
		}
		if( mCustomData.mData == null )
		{
			return false;
		}
		
		if( mCustomData.mData.invalid_flag_position == 2 )
		{
			return true;
		}

		if( mResponseData == null )
		{
			return false;
		}
		if( mResponseData.button == null )
		{
			return false;
		}
		
		int tLen = mResponseData.button.Length;
		if( tLen == 1 )
		{
			return true;
		}
		return false;
	}

	private bool SetUpCheckBox()
	{
		// Position 0 means no check box at all; any other value builds it.
		if( mCustomData.mData.invalid_flag_position == 0 )
		{
			return false;
		}

		Texture2D checkTex = PN_Resources.Load("Textures/_Scene_41_CustomizeNotifyOverlay/","icon_custom_check",typeof(Texture2D)) as Texture2D;
		ZUIView tPositionRoot = mFrameView.AddView<ZUIView>("checkRoot");
		tPositionRoot.SetLocationY(-14.0f);
		tPositionRoot.SetSizeY(30.0f);
		
		// Enable and Disable share one spot and only one is active at a time; OnCheckBoxDelegete
		// tells them apart by these names.
		mEnableCheck = tPositionRoot.AddView<PN_Button>();
		mEnableCheck.depth = -5.0f;
		mEnableCheck.SetOnClickDelegate(OnCheckBoxDelegete);
		mEnableCheck.SetTexture(checkTex);
		mEnableCheck.name = "Enable";
		mEnableCheck.AlignmentLeftBottom();
		mEnableCheck.AnchorLeftBottom();
		mEnableCheck.SetActive(false);
		mEnableCheck.DisableModify();


		// Despite its name, this value is passed as the X coordinate of both check buttons.
		float tPosY = 58.0f;
		// With the frame forced to 820 by 500 this is 500 - 58 - 84 = 358; the bottom case adds
		// the button height and gives 442.
		float tButtonY = mFrameView.size.y + -mBtnLocationY - mBtnSize.y;
		bool tIsBottom = IsBottomCheckBox();
		if( tIsBottom == true )
		{
			tButtonY += mBtnSize.y;
		}
		
		mEnableCheck.SetLocation(tPosY,tButtonY);
		mEnableCheck.AlignmentLeftCenter();


		Texture2D radioTex = PN_Resources.Load("Textures/_Scene_41_CustomizeNotifyOverlay/","icon_custom_input",typeof(Texture2D)) as Texture2D;
		
		mDisableCheck = tPositionRoot.AddView<PN_Button>();
		mDisableCheck.depth = -5.0f;
		mDisableCheck.SetOnClickDelegate(OnCheckBoxDelegete);
		mDisableCheck.name = "Disable";
		mDisableCheck.SetTexture(radioTex);
		mDisableCheck.AlignmentLeftBottom();
		mDisableCheck.AnchorLeftBottom();
		mDisableCheck.SetActive(true);
		mDisableCheck.DisableModify();		
		
		
		
		mDisableCheck.SetLocation(tPosY,tButtonY);
		mDisableCheck.AlignmentLeftCenter();
		
		ZUILabel label = PN_CommonUI.CreateNormalLabel(tPositionRoot,30,"次回から表示しない","CheckBox");
		


		// The label Y is 42 less than the buttons' Y, e.g. 316 for 358, at X 125 beside the icon.
		float tLabelY = tButtonY - 42.0f;

		float tLabelX = 125.0f;
		label.AlignmentLeftCenter();
		label.AnchorLeftTop();
		label.SetLocation(tLabelX,tLabelY);

		return true;
	}
		
	private string GetBackGroundImageNameFromCustomData()
	{
		float tF = 0.0f;
		if( float.TryParse(mResponseData.display_graphic, out tF) == true )
		{
			return string.Empty;
		}

		return mResponseData.display_graphic;
	}
	
	private string GetTitleTextFromCustomData()
	{
		return mResponseData.title;
	}
	
	private float GetButtonPositionFromCustomeData(PN_NetCustomizeDlgButton tData)
	{
		if( tData == null )
		{
			return 0.0f;
		}
		
		float tMargin = 28.666666f;
		float tDefPos = 60.0f + tMargin;
		if( PN_CommonUtility.RangeEqualOn( 1.0f, tData.display_position, 3.0f ) == false )
		{
			return 0.0f;
		}
		
		int tPosInt = tData.display_position - 1;
		float tSelectPos = tDefPos + ( mBtnSize.x + 14.0f ) * tPosInt;
			
		return tSelectPos;
	}

	/// <summary>
	/// Builds one response button with the brown texture, a label from tData.name and identity tId;
	/// returns false only for null data.
	/// </summary>
	private bool CreateGeneralButtonFromCustomData(PN_NetCustomizeDlgButton tData,ZUIView tParent,int tId)
	{
		if( tData == null )
		{
			return false;
		}
		
		Texture2D normal_tex = PN_Resources.Load("Sprites/99_Common/btn_brown","btn_M_brown",typeof(Texture2D)) as Texture2D;
		
		
		PN_UI_ButtonForCustomizeDlg tButton = tParent.AddView<PN_UI_ButtonForCustomizeDlg>();
		
		tButton.depth = -5.0f;
		tButton.SetOnClickDelegate(OnCustomClickCallBack);
		tButton.SetTexture(normal_tex);

		// Resized when its current size differs from 216 by 84, so every custom button ends up the
		// same size.
		if( tButton.size.x != mBtnSize.x ||
		   tButton.size.y != mBtnSize.y)
		{
			tButton.SetSize(mBtnSize);
		}
		
		
		// ボタンの横幅サイズを考慮した上で移動する座標を算出する
		float tWidth = (mFrameSize.x - (mBtnSize.x * mBtnMax)) / (mBtnMax + 1);
		
		// tWidth works out to (820 - 216 * 3) / 4 = 43; the left button is inset by 43, the right
		// one by -43, and centre or unknown positions stay at 0.
		float tPosition = 0.0f;
		
		switch(tData.display_position)
		{
		case (int)DISP_POS._LEFT:
		{
			tButton.AlignmentLeftBottom();
			tButton.AnchorLeftBottom();
			tPosition = tWidth;
			break;
		}
		case (int)DISP_POS._CENTER:
		{
			tButton.AlignmentCenterBottom();
			tButton.AnchorCenterBottom();
			break;
		}
		case (int)DISP_POS._RIGHT:
		{
			tButton.AlignmentRightBottom();
			tButton.AnchorRightBottom();
			tPosition = -tWidth;
			break;
		}
		default :
		{
			break;
		}
		}
		
		// All buttons share Y -58 from the bottom anchor, so two entries with the same
		// display_position overlap.
		tButton.SetLocation(tPosition,-mBtnLocationY);
		// The identity is the index into mResponseData.button, which is how OnCustomClickCallBack
		// finds the data again.
		tButton.identity = tId.ToString();
		tButton.se = PN_SoundADX.OK;
		
		tButton.CustomizeData = tData;
		PN_CommonUI.CreateNormalLabel(tButton,27, tData.name,"Btn Label");
		mButtonList.Add(tButton);
		return true;
	}
	
	
	private void SetUpUI()
	{
		ZUIImage tCommonBg = mContents.AddView<ZUIImage>("CommonBG");
		tCommonBg.SetTexture(null);
		
		tCommonBg.SetSize(mContents.size);
		tCommonBg.SetDepth(-0.1f);
		
		mFrameView = mContents.AddView<ZUIImage>("FrameView");
		mFrameView.AlignmentCenter();
		mFrameView.AnchorCenter();


		
		
		
		
		// フレーム画像
		string tPathTest = "Sprites/@CampaignBanner";

		string tBackGroundTexName = GetBackGroundImageNameFromCustomData();
		
		// An image dialog needs display_type 1 and a non-numeric graphic name. Type 2, any other
		// type, and type 1 with an empty or numeric name all get the news_frame texture with
		// display_detail as a text label.
		if( mResponseData.display_type == 1 && tBackGroundTexName != string.Empty )
		{
			// 画像を使ったダイアログ
			if( tBackGroundTexName != string.Empty )
			{
				mFrameView.SetTexture((PN_Resources.Load(tPathTest, tBackGroundTexName, typeof(Texture2D))as Texture2D));
				mUseDefaultBackGroundTexture = false;
			}
		}
		else if( mCustomData.mData.display_type == 2 )
		{
			tBackGroundTexName = "news_frame";
			mFrameView.SetTexture((PN_Resources.Load(mPath,tBackGroundTexName,typeof(Texture2D))as Texture2D));
			
			// テキストを使ったダイアログ
			ZUILabel tTextLabel = mFrameView.AddLabel(mResponseData.display_detail);
			
			
			tTextLabel.SetFontSize(80.0f);
			tTextLabel.SetLineWidth(730.0f);
			
			mUseDefaultBackGroundTexture = true;
		}
		else
		{
			// 不正な値が指定された場合は文字ダイアログにフェールセーフをかける
			tBackGroundTexName = "news_frame";
			mFrameView.SetTexture((PN_Resources.Load(mPath,tBackGroundTexName,typeof(Texture2D))as Texture2D));
			
			// テキストを使ったダイアログ
			ZUILabel tTextLabel = mFrameView.AddLabel(mResponseData.display_detail);
			
			
			tTextLabel.SetFontSize(80.0f);
			tTextLabel.SetLineWidth(730.0f);
			
			mUseDefaultBackGroundTexture = true;
		}
		
		
		
		// Whatever texture was set, the frame ends at 820 by 500, with a warning when it had to be
		// resized; the check box and the button spacing rely on this size.
		if( mFrameView.size.x != mFrameSize.x ||
		   mFrameView.size.y != mFrameSize.y )
		{			
			mFrameView.SetSize(mFrameSize);
			Debug.LogWarning("CastomizeDlg Size is Illegal");
		}
		
		PN_Button tCloseBtn = mFrameView.AddView<PN_Button>();
		tCloseBtn.depth = -5.0f;
		tCloseBtn.SetOnClickDelegate(OnClick);
		tCloseBtn.SetTexture((PN_Resources.Load("TextureNew/00.common/UI/dialog/","btn_close",typeof(Texture2D))as Texture2D));
		
		tCloseBtn.AlignmentRightTop();
		tCloseBtn.AnchorRightTop();

		// The close button sits at (20, -20) from the top-right corner on the default frame and at
		// (0, 5) on a campaign image.
		float tX = 20.0f;
		float tY = -20.0f;
		if( mUseDefaultBackGroundTexture == false )
		{
			tX = 0.0f;
			tY = 5.0f;
		}
		tCloseBtn.SetLocation(tX,tY);
		tCloseBtn.name = "close btn";
		tCloseBtn.se = PN_SoundADX.OK;


		
		// フレーム画像内にメッセージをのせる
		ZUILabel tInfoLabel = mFrameView.AddView<ZUILabel>("InformationLabel");
		
		tInfoLabel.AlignmentCenter();
		tInfoLabel.AnchorCenter();
		string tTitleText = GetTitleTextFromCustomData();
		tInfoLabel.SetText(tTitleText);
		
		tInfoLabel.SetFontSize(34.0f);
		tInfoLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		tInfoLabel.SetEffectColor(0xFF3F0000);
		tInfoLabel.SetLocation(0,-203.0f);
		tInfoLabel.SetDepth(-10.0f);


		// With no button array the method returns here, so neither the footer nor the check box is
		// built.
		if( mResponseData.button == null )
		{
			return;
		}
		
		{
			int tButtonLength = mResponseData.button.Length;
			// Null entries are skipped but still use up their index, so identities match array
			// positions.
			for( int iLoop = 0 ; iLoop < tButtonLength ; iLoop += 1 )
			{
				PN_NetCustomizeDlgButton tData = mResponseData.button[iLoop];
				if( tData == null )
				{
					continue;
				}
				CreateGeneralButtonFromCustomData(tData,mFrameView,iLoop);
			}
		}
		

		{
			ZUIView tFooterView = mContents.AddView<ZUIView>("FooterInfo");
			
			tFooterView.AlignmentCenterBottom();
			tFooterView.AnchorCenterBottom();
			
			tFooterView.SetSize(960,155);
			tFooterView.SetLocation(0,-15);
			tFooterView.SetDepth(-1.0f);
		}


		// Built last because it reads mFrameView.size after the size has been forced.
		SetUpCheckBox();
		return;
	}

	/// <summary>
	/// Linear search of the response array for the entry whose index, as a string, equals tId;
	/// returns null for no match or a null array.
	/// </summary>
	private PN_NetCustomizeDlgButton GetButtonDataFromId(string tId)
	{
		if( mResponseData.button == null )
		{
			return null;
		}
		int tMax = mResponseData.button.Length;
		for( int iLoop = 0 ; iLoop < tMax ; iLoop += 1 )
		{
			PN_NetCustomizeDlgButton tData = mResponseData.button[iLoop];
			if( tData == null )
			{
				continue;
			}
			string tIndexText = iLoop.ToString();
			if( tId != tIndexText )
			{
				continue;
			}
			return tData;
		}
		
		return null;
	}

	/// <summary>
	/// Stores the check-box state under a per-dialog key built from the response id. When the key
	/// does not exist yet, it writes 1 whatever bRepeat is; after that it writes 1 for true and 0
	/// for false. Example: a first Disable click writes 1, and a following Enable click writes 0.
	/// Returns false only when there is no response data.
	/// </summary>
	private bool SetUpCheckBoxFlag(bool bRepeat)
	{
		if( mResponseData == null )
		{
			return false;
		}

		string tKey = PN_CustomzeNotifyDataManager.GetPrefsKey(mResponseData.id);
		bool tHas = PlayerPrefs.HasKey(tKey);
		if( tHas == false )
		{
			PlayerPrefs.SetInt(tKey,1);
			return true;
		}

		int tFlag = bRepeat == true ? 1 : 0;
		PlayerPrefs.SetInt(tKey,tFlag);

		return true;
	}
	
	/// <summary>
	/// Swaps which of the two check buttons is visible and records the new state; any other pointer
	/// name is ignored.
	/// </summary>
	public void OnCheckBoxDelegete(ZUIPointer p)
	{
		switch(p.name)
		{
		case "Enable":
		{
			mEnableCheck.SetActive(false);
			mDisableCheck.SetActive(true);

			SetUpCheckBoxFlag(false);
			break;
		}
		case "Disable":
		{
			mEnableCheck.SetActive(true);
			mDisableCheck.SetActive(false);
			SetUpCheckBoxFlag(true);
			break;
		}
		default:
			break;
		}
	}

	private bool SetUpShowDlgTimer()
	{
		return true;
	}

	public void OnCustomClickCallBack(ZUIPointer p)
	{
		// Acts only for pointer state 0, as OnClick does.
		if(p.state!=0)
		{
			return;
		}

		// p.identity is the array index set in CreateGeneralButtonFromCustomData.
		PN_NetCustomizeDlgButton tData = GetButtonDataFromId(p.identity);
		if( tData == null )
		{
			return;
		}


		{
			int tAction = tData.action_status;
			switch(tAction)
			{
			case (int)ACTION_STATUS._SCENE:
				{
					// action_detail is handed to the shared notify data as the next scene before
					// the dialog closes.
					PN_CommonUtility.mCustomzeNotifyData.SetUpNextSceneFromString(tData.action_detail);
					mRoot.StartCoroutine(IE_End());
					break;
				}
			case (int)ACTION_STATUS._CALL_API:
				{
					// The identity is passed on so the coroutine can find the pressed button
					// again.
					mRoot.StartCoroutine(IE_CallAPI(tData,p.identity));
					break;
				}

			case (int)ACTION_STATUS._WEB_VIEW:
				{
					// Opens a web view over the dialog; the dialog stays open, and the web view's
					// "close" action removes only the web view.
					CreateWebView(tData);
					break;
				}
			default:
				{
					// フェイルセーフ
					PN_CommonUtility.mCustomzeNotifyData.SetUpNextSceneFromString(tData.action_detail);
					mRoot.StartCoroutine(IE_End());
					break;
				}
			}			

			return;
		}
	}

	/// <summary>
	/// Returns the first listed button whose identity equals tIdentity, or null.
	/// </summary>
	private PN_UI_ButtonForCustomizeDlg GetButtonInstFromIdentity(string tIdentity)
	{
		int tMax = mButtonList.Count;
		for( int iLoop = 0 ; iLoop < tMax ; iLoop += 1 )
		{
			PN_UI_ButtonForCustomizeDlg tData = mButtonList[iLoop];
			if( tData == null )
			{
				continue;
			}
			string tDataIdentity = tData.identity;
			if( tDataIdentity != tIdentity )
			{
				continue;
			}
			return tData;
		}
		return null;
	}

	/// <summary>
	/// Passes the flag to every non-null button created for the response; always returns true.
	/// </summary>
	private bool SetAbort(bool tAbort)
	{
		int tMax = mButtonList.Count;
		for( int iLoop = 0 ; iLoop < tMax ; iLoop += 1 )
		{
			PN_UI_ButtonForCustomizeDlg tButton = mButtonList[iLoop];
			if( tButton == null )
			{
				continue;
			}
			tButton.SetAbort(tAbort);
		}
		return true;
	}

	/// <summary>
	/// Sets abort on all buttons, sends the request with action_detail and campaign_id, and waits
	/// for PN_Network. When the request fails, the coroutine ends here, leaving abort set and the
	/// dialog open. On success the pressed button is hidden, and a PN_UI_SocialPoint animation is
	/// built on a child view of the same size and location at the button's depth minus 10. Once it
	/// reaches frame 35, abort is cleared and the dialog closes.
	/// </summary>
	private IEnumerator IE_CallAPI(PN_NetCustomizeDlgButton tData,string tIdentity)
	{
		SetAbort(true);
		PN_NetCustomDialogAPI tAPI = new PN_NetCustomDialogAPI();
		tAPI.CallAPI(tData.action_detail,tData.campaign_id);

		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		
		if(!PN_Network.isSuccess)
		{
			yield break;
		}

		PN_UI_ButtonForCustomizeDlg tButton = GetButtonInstFromIdentity(tIdentity);
		if( tButton == null )
		{
			mRoot.StartCoroutine(IE_End());
			yield break;
		}

		tButton.SetAlpha(0.0f);
		
		PN_UI_SocialPoint tSocialPointData = new PN_UI_SocialPoint();
		
		if( tSocialPointData == null )
		{
			mRoot.StartCoroutine(IE_End());
			yield break;
		}
		
		ZUIView tChild = tButton.AddView<ZUIView>();
		tChild.SetAlpha(0.0f);
		tChild.SetSize(tButton.size);
		tChild.SetLocation(tButton.location);
		tSocialPointData.Create(tChild,tButton.depth - 10.0f,0);
		
		while(true)
		{
			if(tSocialPointData.IsReachingFrameEx(35))
			{
				break;
			}
			yield return null;
		}
		
		
		SetAbort(false);
		mRoot.StartCoroutine(IE_End());
	}

	private string GetWebViewURL(string tURL)
	{
		// Appends action_detail to the player server URL under "web/", e.g. "news" becomes
		// playerServerUrl + "web/news".
		return PN_Player.playerServerUrl + "web/" + tURL;
	}

	private bool CreateWebView(PN_NetCustomizeDlgButton tData)
	{
		if( tData == null )
		{
			return false;
		}

		// Any earlier web view is destroyed first, so only one exists.
		DestroyWebViewInst();

		string tMakeURL = GetWebViewURL(tData.action_detail);
		
		mWebView = new PN_UI_WebViewOfFullScreen();
		mWebView.Create(mRoot,51, tMakeURL, OnWebViewActionCallBack);

		return true;
	}

	private bool DestroyWebViewInst()
	{
		if( mWebView == null )
		{
			return false;
		}
		mWebView.Destroy();
		mWebView = null;

		return true;
	}

	private void OnWebViewActionCallBack(string tAction)
	{
		// Only the "close" action is handled, by destroying the web view; null and other strings
		// are ignored.
		if( tAction == null )
		{
			return;
		}
		
		switch(tAction)
		{
		case "close":
			{
				DestroyWebViewInst();
				break;
			}
		default :
			break;
		}
	}
	
	
	/// <summary>
	/// Closes only for the pointer named "close btn" at state 0, after setting the next scene from
	/// an empty string.
	/// </summary>
	public void OnClick(ZUIPointer p)
	{
		if(!p.name.Equals("close btn"))
		{
			return;
		}
		
		if(p.state!=0)
		{
			return;
		}

		PN_CommonUtility.mCustomzeNotifyData.SetUpNextSceneFromString(string.Empty);
		mRoot.StartCoroutine(IE_End());
	}
	
	/// <summary>
	/// Starts the background fade-out and the window-out motion together, then hooks the teardown
	/// to the end of the contents' transition.
	/// </summary>
	private IEnumerator IE_End()
	{
		{
			PN_Motion.FadeOut((ZUIView)mBG,0.0f,0.2f);
			PN_Motion.WindowOut(mContents);
			
			mContents.transition.SetOnFinishDelegate(OnFinishEndMotion);
		}
		yield return null;
	}
	
	private ZUIMotion GetStartAndEndMotion(bool isStart)
	{
		Vector2 tPlayScreenSize = mPlayScreen.size;
		Vector2 tToMovePosition = new Vector2(-tPlayScreenSize.x * 0.5f + 40.0f , -tPlayScreenSize.y * 0.5f + 120.0f);
		
		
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
		
		tMotion.alpha.enabled = true;
		tMotion.alpha.duration = 0.30f;
		tMotion.alpha.start = isStart == true ? 0.0f : 1.0f;
		tMotion.alpha.end = isStart == true ? 1.0f : 0.0f;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		
		tMotion.scale.enabled = true;
		tMotion.scale.duration = 0.30f;
		tMotion.scale.start = isStart == true ? Vector2.zero : Vector2.one;
		tMotion.scale.end = isStart == true ? Vector2.one : Vector2.zero;
		tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
		
		return tMotion;
	}
	

	
	private void OnFinishEndMotion(ZUITransition t)
	{
		// The delegate is cleared first so the teardown cannot run again from the same transition.
		if(t!=null)
		{
			t.SetOnFinishDelegate(null);
		}



		mButtonList.Clear();
		mButtonList = null;
		// Clears the shared notify data kept for this dialog before the overlay is destroyed.
		PN_CommonUtility.mCustomzeNotifyData.RemoveRunTimeData();
		
		mOverlayScreen.Destroy();

		// RemoveScene destroys the SubSceneController GameObject that PN_Scene_41_Controller
		// created to hold this component.
		PN_Scene_41_Controller.RemoveScene();
		PN_SceneManager.RemoveOverlayScene(null);


		if(mNextScene != PN_SceneManager.SCENE.Non) {
			PN_SceneManager.ChangeScene(mNextScene);
		}
	}
}
