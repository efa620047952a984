/*
 * Shows a modal invite details screen: a dimmed backdrop and a framed window with a title, a close
 * button and a scroll view. The scroll view holds banners, a character with a speech balloon,
 * twenty-one reward entries and a share panel. Initialize builds the screen and then fills the
 * scroll content. A single click handler serves every button by pointer name, and the close button
 * only sets IsFinish for the caller to poll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Scene_0500_Invitedetail : ZUIScreen
{
	private ZUIView                         mErrorWindowBase;
	private ZUIImage						mFadePanel;
	private ZUITextField                    mInviteNameBox;
	private ZUIScrollView     mScrollView;
	
	//<summary>
	//終了ステータスになっているかどうか。
	//</summary>
	public bool IsFinish;


	/// <summary>
	/// Alias for the screen itself, so views are added directly to this screen.
	/// </summary>
	private ZUIScreen mRoot
    {
        get
        {
            return this;
        }
    }

	public void Initialize()
	{
	    ZUIInputManager.abort = false;
        ZUIScreen rootScreen = PN_SceneManager.GetPlayScreen();

	    mRoot.AlignmentCenter();
	    mRoot.AnchorCenter();
        mRoot.SetSize(rootScreen.GetSize());

	    mRoot.colorFill = false;

		mRoot.cameraDepth = 51.0f;
		
		mRoot.interaction.enabled = true;
		mRoot.interaction.throwToParent = false;


		// 全体の表示
        ZUIImage tBg = mRoot.AddView<ZUIImage>("bg");
        tBg.AlignmentCenter();
        tBg.AnchorCenter();
        tBg.SetSize(mRoot.size);
        tBg.SetColor(0x99000000);
        tBg.depth = 0;

        // The window base reuses the name bg; its texture, depth and children tell it apart from
        // the backdrop.
        ZUIImage tWindowBase = mRoot.AddView<ZUIImage>("bg");
        tWindowBase.SetTexture(PN_Resources.Load("Sprites/99_Common/", "status_base_4_1", typeof(Texture2D)) as Texture2D);
		tWindowBase.AlignmentCenter();
		tWindowBase.AnchorCenter();
        tWindowBase.depth = -1;
		
		ZUILabel tTitle     = tWindowBase.AddView<ZUILabel>("title");
        tTitle.AlignmentCenterTop();
        tTitle.AnchorCenterTop();
		tTitle.SetLocationY(27);
        tTitle.SetColor(0xfffff6dd);
      	tTitle.SetEffectColor(0xff38220c);
        tTitle.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tTitle.SetFontSize(34);
		tTitle.SetText(PN_M_Label.Label("invitedetail_present"));

		
		// 閉じるボタンの設定
        PN_Button closeBtn = tWindowBase.AddView<PN_Button>("Close btn");
        closeBtn.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
        closeBtn.AlignmentRightTop();
        closeBtn.AnchorCenterTop();
        closeBtn.SetOnClickDelegate(OnClicked);
        closeBtn.SetLocation(-40, 0);
        // OnClicked matches on the name CloseButton to finish the screen.
        closeBtn.name = "CloseButton";

		//掲示板
		mScrollView = tWindowBase.AddView<ZUIScrollView>("Scroll View");
		mScrollView.AlignmentCenterTop();
		mScrollView.AnchorCenterTop();
		// A 720 by 380 viewport placed 86 units below the window top; the content inside is sized
		// separately at the end of InitContents.
		mScrollView.SetSize(720, 380);
		mScrollView.SetLocation(0, 86);
		mScrollView.SetGridSnapEnabled(true);
		mScrollView.SetScalingEnabled(false);
		mScrollView.SetBounces(true);
		mScrollView.SetClipSoftness(10, 10);
		mScrollView.scrollBarIH.visible = false;

		InitContents();
	}
	
	private void InitContents() {
		//メインコンテンツを設置
		Texture2D tMainContentsTex = PN_Resources.LoadTexture("TextureNew/15.campaign/UI/01_friend", "friend_monster_detail_0001");
		ZUIImage tMainContents     = mScrollView.contentView.AddView<ZUIImage>("Main Contents");
        tMainContents.AlignmentCenterTop();
        tMainContents.AnchorCenterTop();
        tMainContents.SetTexture(tMainContentsTex);
		tMainContents.SetLocation(0, 20);
		
		
		
		//sub score
		Texture2D tSubScoreTex = PN_Resources.LoadTexture("TextureNew/15.campaign/UI/01_friend", "friend_monster_detail_0002");
		ZUIImage tSubScore     = mScrollView.contentView.AddView<ZUIImage>("Sub Contents");
        tSubScore.AlignmentCenterTop();
        tSubScore.AnchorCenterTop();
        tSubScore.SetTexture(tSubScoreTex);
		tSubScore.SetLocation(0, 390);
		
		// キャラ
		Texture2D tCharTex = PN_Resources.LoadTexture("TextureNew/00.common/UI/chara/", "chara_020403");
		ZUIImage tCharImage     = mScrollView.contentView.AddView<ZUIImage>("Char Image");
        tCharImage.AlignmentRightTop();
        tCharImage.AnchorRightTop();
        tCharImage.SetTexture(tCharTex);
		tCharImage.SetScale(0.4f,0.4f);
		tCharImage.SetLocation(-10, 658);
		
		
		
		// ふきだし
		Texture2D tTexBallon = PN_Resources.LoadTexture("TextureNew/00.common/UI/balloon/", "balloon_04");
		ZUIImage mImgBallon	= mScrollView.contentView.AddView<ZUIImage>("Ballon Image");
		
        mImgBallon.AlignmentLeftTop();
        mImgBallon.AnchorLeftTop();
        mImgBallon.SetTexture(tTexBallon);
        mImgBallon.SetBorder(100, 100, 0, 0);
        mImgBallon.SetLocation(60, 760);
        mImgBallon.SetSize(400, 138);
		mImgBallon.SetReverseX(true);
        
        ZUILabel mLabelInfo = mImgBallon.AddView<ZUILabel>("Info Label");
        mLabelInfo.AlignmentCenter();
        mLabelInfo.AnchorCenter();
        mLabelInfo.SetText(PN_M_Label.Label("invitedetail_chara1"));
        mLabelInfo.SetFontSize(20);
        mLabelInfo.SetColor(0xff390b00);
		
		
		
		
		Texture2D tTexAcquisition = PN_Resources.LoadTexture("TextureNew/15.campaign/UI/01_friend", "kakutoku");

		// tCount starts at 1 and grows after each odd entry, so i - tCount is the row index:
		// entries 1 and 2 give row 0, entries 3 and 4 give row 1, and entry 21 gives row 10.
		int 	tLength 	= 21;
		float	tHeight		= 0f;
		int 	tCount  	= 1;
		
		int		tInvite 	= PN_Player.invite_count;

		for(int i = 1; i <= tLength; i++) {
			// Names are zero-padded to four digits: entry 5 loads friend_request_detail_0005 and
			// entry 12 loads friend_request_detail_0012.
			string tTextureName = "friend_request_detail_";
			int tLanth = i.ToString().Length;
			if(tLanth == 1) {
				tTextureName = tTextureName + "000" + i.ToString();
			}
			else if(tLanth == 2) {
				tTextureName = tTextureName + "00" + i.ToString();
			}
			
			Texture2D tTexReqContents = PN_Resources.LoadTexture("TextureNew/15.campaign/UI/01_friend", tTextureName);
			ZUIImage tImgContents     = mScrollView.contentView.AddView<ZUIImage>("Sub " + i.ToString() + "Contents");
			
			// Odd entries go in the left column, 28 units in from the left edge; even entries go
			// in the right column, 28 units in from the right edge, on the same row as the odd
			// entry before them.
			float	tDefualMarginX = (float)(i%2);
			
			if(tDefualMarginX >= 1) {
				tDefualMarginX = 28;
				// A row's y is 912 plus 224 per row, so entry 3 lands at 1136.
				float tSubContentsDefaultPositionY = (float)(912 + (i - tCount) * 224);
				tCount = tCount + 1;
				
				// Entry 21 has no partner, so it is centred at y 3152, and tHeight becomes 3376,
				// where the share panel begins.
				if(i == tLength) {
					tImgContents.AlignmentCenterTop();
					tImgContents.AnchorCenterTop();
					
					tDefualMarginX = 0;
					
					tHeight = tSubContentsDefaultPositionY + 224f;
				}
				else {
					tImgContents.AlignmentLeftTop();
					tImgContents.AnchorLeftTop();
				}
				
				tImgContents.SetLocation(tDefualMarginX, tSubContentsDefaultPositionY);
				
				
			}
			else {
				tDefualMarginX = -28;
				tImgContents.AlignmentRightTop();
				tImgContents.AnchorRightTop();
				// Only the right column entries get depth -10.
				tImgContents.SetDepth(-10);
				tImgContents.SetLocation(tDefualMarginX, (float)(912 + (i - tCount) * 224));
			}
			
			
			tImgContents.SetTexture(tTexReqContents);
			// Entries numbered from 1 up to the invite count get the acquired stamp in their
			// bottom right corner; a count of 0 stamps none, and any count over 21 stamps all.
			if(i <= tInvite) {
				ZUIImage tAcquisition = tImgContents.AddView<ZUIImage>("Get Stamp");
				tAcquisition.AlignmentRightBottom();
		        tAcquisition.AnchorRightBottom();
				tAcquisition.SetTexture(tTexAcquisition);
				tAcquisition.SetLocation(0, 0);
			}
			
		}

		MakeSNSButton(tHeight);
		// Content height is fixed at 3600, just past the share panel, which starts at 3376 and is
		// 220 tall, so it ends at 3596.
		mScrollView.contentView.SetSize(720, 3600);
	}

	/// <summary>
	/// Builds the share panel at the given height: a message label, four share buttons and a review
	/// button, all wired to OnClicked and told apart by name.
	/// </summary>
	private void MakeSNSButton(float positionY) {
		// Created as a label but used only as a container view.
		ZUIView mContainer = mScrollView.contentView.AddView<ZUILabel>("SNS View");

		mContainer.AlignmentCenterTop();
		mContainer.AnchorCenterTop();
		mContainer.SetDepth(-10);
		mContainer.SetLocation(0, positionY);
		mContainer.SetSize(500, 220);

		ZUILabel mLabel = mContainer.AddView<ZUILabel>("label");
		mLabel.AlignmentCenterTop();
		mLabel.AnchorCenterTop();
		mLabel.SetColor(0xff390b00);
		mLabel.SetFontSize(30);
		mLabel.SetText(PN_M_Label.Label("invitedetail_chara2"));

		Texture2D tShareSNSMail 	= PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_mail", typeof(Texture2D)) as Texture2D;
		Texture2D tShareSNSLine 	= PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_line", typeof(Texture2D)) as Texture2D;
		Texture2D tShareSNSTwitter	= PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_twetter", typeof(Texture2D)) as Texture2D;
		Texture2D tShareSNSfacebook = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_fb", typeof(Texture2D)) as Texture2D;

		PN_Button tMailBtn = mContainer.AddView<PN_Button>("Mail");
		tMailBtn.depth = -14.0f;
		tMailBtn.SetOnClickDelegate(OnClicked);
		tMailBtn.se 	= (int)PN_SoundADX.SE.Tap_button_cancel;
		tMailBtn.SetScale(0.9f , 0.9f);
		tMailBtn.name = "MailButton";
		tMailBtn.AlignmentCenterTop();
		tMailBtn.AnchorCenterTop();
		// The four share buttons sit 40 units down, 90 apart, at offsets 150, 60, -30 and -120
		// from the panel's centre.
		tMailBtn.SetLocation(150, 40);
		tMailBtn.SetTexture(tShareSNSMail);
		tMailBtn.SetDepth(-5);
		tMailBtn.identity = "MailButton";

		PN_Button tLineBtn = mContainer.AddView<PN_Button>("Line");
		tLineBtn.depth = -14.0f;
		tLineBtn.SetOnClickDelegate(OnClicked);
		tLineBtn.se 	= (int)PN_SoundADX.SE.Tap_button_cancel;
		tLineBtn.SetScale(0.9f , 0.9f);
		tLineBtn.name = "LineButton";
		tLineBtn.AlignmentCenterTop();
		tLineBtn.AnchorCenterTop();
		tLineBtn.SetLocation(60, 40);
		tLineBtn.SetTexture(tShareSNSLine);
		tLineBtn.SetDepth(-5);
		tLineBtn.identity = "LineButton";

		PN_Button tTwitterBtn = mContainer.AddView<PN_Button>("Twitter");
		tTwitterBtn.depth = -14.0f;
		tTwitterBtn.SetOnClickDelegate(OnClicked);
		tTwitterBtn.se 	= (int)PN_SoundADX.SE.Tap_button_cancel;
		tTwitterBtn.SetScale(0.9f , 0.9f);
		tTwitterBtn.name = "TwitterButton";
		tTwitterBtn.AlignmentCenterTop();
		tTwitterBtn.AnchorCenterTop();
		tTwitterBtn.SetLocation(-30, 40);
		tTwitterBtn.SetTexture(tShareSNSTwitter);
		tTwitterBtn.SetDepth(-5);
		tTwitterBtn.identity = "TwitterButton";

		PN_Button tFacebookBtn = mContainer.AddView<PN_Button>("Facebook");
		tFacebookBtn.depth = -14.0f;
		tFacebookBtn.SetOnClickDelegate(OnClicked);
		tFacebookBtn.se 	= (int)PN_SoundADX.SE.Tap_button_cancel;
		tFacebookBtn.SetScale(0.9f , 0.9f);
		tFacebookBtn.name = "FacebookButton";
		tFacebookBtn.AlignmentCenterTop();
		tFacebookBtn.AnchorCenterTop();
		tFacebookBtn.SetLocation(-120, 40);
		tFacebookBtn.SetTexture(tShareSNSfacebook);
		tFacebookBtn.SetDepth(-5);
		tFacebookBtn.identity = "FacebookButton";

		Texture2D tEstimateBtnTex = PN_Resources.Load("TextureNew/11.gacha/UI/btn_decision_s", typeof(Texture2D)) as Texture2D;
		PN_Button tEstimateBtn = mContainer.AddView<PN_Button>("Estimate Button");
		tEstimateBtn.depth = -14.0f;
		tEstimateBtn.SetOnClickDelegate(OnClicked);
		tEstimateBtn.se 	= (int)PN_SoundADX.SE.Tap_button_cancel;
		tEstimateBtn.SetScale(0.9f , 0.9f);
		tEstimateBtn.name = "EstimateButton";
		tEstimateBtn.AlignmentCenterBottom();
		tEstimateBtn.AnchorCenterBottom();
		tEstimateBtn.SetLocation(0, -5);
		tEstimateBtn.SetTexture(tEstimateBtnTex);
		tEstimateBtn.SetDepth(-5);
		tEstimateBtn.identity = "EstimateButton";
		tEstimateBtn.SetSizeX(233);
		tEstimateBtn.SetBorder(20, 20, 0, 0);
		ZUILabel mLabelBtn = tEstimateBtn.AddLabel(PN_M_Label.Label("invite_review"));
		mLabelBtn.SetEffectColor(0xff390b00);
		mLabelBtn.SetFontSize(26);

		// The buttons at offsets 60 and -120 are hidden, leaving the buttons at 150 and -30
		// visible.
		tLineBtn.SetActive(false);
		tFacebookBtn.SetActive(false);

	}

	/// <summary>
	/// Queues the review API request and runs the shared network coroutine until it ends.
	/// </summary>
	IEnumerator IE_ConnectNetAPI() {
		PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
		tAPI.ApiReview();
		
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
	}

	/// <summary>
	/// Dispatches on the pointer name, which matches the name each button was given; a name with no
	/// case here does nothing.
	/// </summary>
	private void OnClicked(ZUIPointer p) {
		switch(p.name) {
			case "CloseButton" : //閉じるボタン
				IsFinish = true;
				break;
			case "MailButton" :
				// The mail has an empty recipient. Its body joins the main text, the iOS and
				// Android texts and the friend code label, followed by the player's invite code.
				PN_CommonUtility.SendMail(string.Empty, PN_M_Label.Label("invite_mail_title"), PN_M_Label.Label("invite_mail_main") + PN_M_Label.Label("invite_mail_ios") + PN_M_Label.Label("invite_mail_android") +PN_M_Label.Label("invite_mail_friendcode") + PN_Player.invite_code);
				break;
			case "LineButton" :
                // Builds the same text as the mail body, URL-escapes it, appends it to a share URL
                // and opens it; this button is hidden when the panel is built.
                string line = "http://line.me/R/msg/text/?" + WWW.EscapeURL(PN_M_Label.Label("invite_mail_main") + PN_M_Label.Label("invite_mail_ios") + PN_M_Label.Label("invite_mail_android") +PN_M_Label.Label("invite_mail_friendcode") + PN_Player.invite_code);
                Application.OpenURL(line);
				break;
			case "EstimateButton":
				// The review request runs on the scene manager, and the review page opens at once
				// without waiting for that request to finish.
				PN_SceneManager.GetInstance().StartCoroutine(IE_ConnectNetAPI());
					string tReviewURL = PN_Player.app_review_url;
                    Application.OpenURL(tReviewURL);
				break;
		}
	}

}
