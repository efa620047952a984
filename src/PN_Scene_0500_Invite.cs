/*
 * Builds and runs a friend-invite screen: OnAwake creates the whole view tree under mRoot, then
 * plays slide-in motions on the bottom buttons. Each button registers the same OnClick, which
 * switches on the pointer's name; its case labels match the name values set on the buttons.
 * Entering a friend's code and pressing OK runs IE_Invite, which sends the code through a serial
 * API, waits for the network coroutine and then shows a reward alert or an error window. Other
 * branches copy the player's own code, share it by mail or LINE, open a review page, show a detail
 * web view, or fade out and return to the farm scene. The button and text-field fields are filled
 * during MakeView and read later by SlideShow and OnClick, so view building must come first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene controller for the invite screen; it relies on the inherited mRoot and mPlayScreen, which
/// MakeView and MakeBaseFrame set.
/// </summary>
public class PN_Scene_0500_Invite : PN_SceneController
{
	/// <summary>
	/// Atlas for the digit sprites that MakeInviteUI uses to draw the invite count.
	/// </summary>
	const string NUMBER_BULE_ATLAS_PATH = "Textures/_Scene_30_Game/number_default";
	/// <summary>
	/// Friend-code input field; OnClick reads it for the empty check and IE_Invite sends its text
	/// as the serial.
	/// </summary>
	ZUITextField mInviteNameBox = null;
	/// <summary>
	/// Kept as a field so the CopyButton case can deactivate it after one copy.
	/// </summary>
	PN_Button mCopyButton = null;
	PN_Button mBackButton = null;
	/// <summary>
	/// Back, review and the social buttons below are fields because SlideShow animates them after
	/// MakeView returns.
	/// </summary>
	PN_Button mReviewButton = null;

	PN_Button mMailButton = null;
	PN_Button mLineButton = null;
	PN_Button mTwitterButton = null;
	PN_Button mFacebookButton = null;
	/// <summary>
	/// One-entry button caption array passed to the alert that confirms a copy.
	/// </summary>
	private string[] tButtonName = new string[]{PN_M_Label.Label("common_ok")};
	
	/// <summary>
	/// The order matters: SlideShow reads the button fields, which stay null until MakeView has
	/// built them.
	/// </summary>
	protected override void OnAwake () 
	{
		LoadResource ();
		MakeView ();
		SlideShow ();
	}
	
	private void LoadResource() {

	}

	/// <summary>
	/// 画面デザイン理に関わるものを纏めてい記述
	/// </summary>
	private void MakeView()
	{
		// mPlayScreen must be set before MakeBaseFrame, which adds mRoot to it.
		mPlayScreen = PN_SceneManager.GetPlayScreen ();	// プレイ画面を取得
		MakeBaseFrame();
	}
	
	
	/// <summary>
	/// 大枠などの土台を作成
	/// </summary>
	private void MakeBaseFrame() {

		// 土台
		mRoot = mPlayScreen.AddView< ZUIView > ("Root");
		// The root is centred and sized to the play screen, so all child alignments are relative
		// to the full screen.
		mRoot.AlignmentCenter ();
		mRoot.AnchorCenter ();
		mRoot.SetSize(mPlayScreen.size);
		
		// The 0.2 second fade-in runs as a coroutine on mRoot, so it belongs to the root view
		// rather than this component.
		mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));

		// 背景
		ZUIImage back_image = mRoot.AddView<ZUIImage>("BG");
		back_image.AlignmentCenter();
		back_image.AnchorCenter();
		back_image.SetTexture((Texture)PN_Resources.Load("TextureNew/15.campaign/UI/01_friend", "image_friend_top", typeof(Texture2D)) as Texture2D);
		back_image.SetSize(1136.0f, 640.0f);

		Texture2D tex = PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof( Texture2D ) ) as Texture2D;
		mBackButton = mRoot.AddView<PN_Button>();
		mBackButton.depth = -14f;
		mBackButton.SetOnClickDelegate(OnClick);
		mBackButton.se = PN_SoundADX.Cancel;
		mBackButton.SetScale(0.9f, 0.9f);
		mBackButton.name = "BackButton";
		mBackButton.AlignmentLeftBottom();
		mBackButton.AnchorLeftBottom();
		mBackButton.SetLocation(0, 0);
		mBackButton.SetTexture(tex);
		mBackButton.SetDepth(-5.0f);
		mBackButton.identity = "BackButton";

		// Both builders attach to mRoot, so they can only run after the root exists.
		MakeInviteUI();
		MakeSNSButtons();

		tex = PN_Resources.Load("TextureNew/11.gacha/UI/btn_decision_s", typeof(Texture2D)) as Texture2D;
		mReviewButton = mRoot.AddView<PN_Button>("Review Button");
		mReviewButton.depth = -14f;
		mReviewButton.SetOnClickDelegate(OnClick);
		mReviewButton.se = PN_SoundADX.Cancel;
		mReviewButton.SetScale(0.9f, 0.9f);
		mReviewButton.name = "ReviewButton";
		mReviewButton.AlignmentRightBottom();
		mReviewButton.AnchorRightBottom();
		mReviewButton.SetLocation(0, -5);
		mReviewButton.SetTexture(tex);
		mReviewButton.SetDepth(-5.0f);
		mReviewButton.identity = "ReviewButton";
		mReviewButton.SetSizeX(233.0f);
		mReviewButton.SetBorder(20, 20, 0, 0);

		ZUILabel rev_label = mReviewButton.AddView<ZUILabel>("Estimate Label");
		rev_label.AlignmentCenter();
		rev_label.AnchorCenter();
		rev_label.SetFontSize(26.0f);
		rev_label.SetColor(0xFFFFFEE7);
		rev_label.SetDepth(-5.0f);
		rev_label.SetText(PN_M_Label.Label("invite_review"));
		rev_label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);

		// The banner is built inside this container; the container is switched off below, so the
		// banner only shows if the view is activated.
		ZUIView mContentsView = mRoot.AddView<ZUIView> ("Contents View");
		mContentsView.AlignmentCenter ();
		mContentsView.AnchorCenter ();
		mContentsView.SetSize(mRoot.size);
		mContentsView.SetLocation(0, 0);

		// Banner
		ZUIImage banner_img = mContentsView.AddView< ZUIImage > ("Banner");
		banner_img.AlignmentCenterTop();
		banner_img.AnchorCenterTop();
		banner_img.SetTexture ((Texture)PN_Resources.Load("TextureNew/15.campaign/UI/01_friend", "list_campaign_friend_01", typeof(Texture2D)) as Texture2D);
		banner_img.SetDepth(-5.0f);
		banner_img.SetLocationY(40.0f);

		mContentsView.SetActive(false);

		tex = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_default_sss", typeof(Texture2D)) as Texture2D;
		Debug.Log("PN_M_WebViewUrlTable.hash [PN_Define.GetServerName ()].friend_detail_url = " + PN_M_WebViewUrlTable.hash [PN_Define.GetServerName ()].friend_detail_url);
		// The detail button exists only when the URL table entry for the current server name has a
		// friend_detail_url; without it the "Detail" case in OnClick cannot fire.
		if(PN_M_WebViewUrlTable.hash [PN_Define.GetServerName ()].friend_detail_url != null)
		{
			PN_Button det_btn = mRoot.AddView<PN_Button>("Detail Button");
			det_btn.depth = -14f;
			det_btn.SetOnClickDelegate(OnClick);
			det_btn.AlignmentCenter();
			det_btn.AnchorCenter();
			det_btn.SetLocation(0.0f, 170.0f);
			det_btn.SetTexture(tex);
			det_btn.SetBorder(30,30,30,30);
			det_btn.SetSize(250.0f, 62.0f);
			det_btn.name = "Detail";

			ZUILabel det_lbl = det_btn.AddLabel(PN_M_Label.Label ("invite_detail"));
			det_lbl.SetEffectColor(0xFF390B00);
		}

		// 吹き出し
		Texture2D bln_tex = PN_Resources.Load("TextureNew/00.common/UI/balloon/", "balloon_03", typeof( Texture2D ) ) as Texture2D;
		// The balloon sits at the bottom right, 90 units down from the review button's corner, and
		// holds the invite_balloon text.
		ZUIImage Balloon = mRoot.AddView<ZUIImage>("Balloon BG");
		Balloon.AlignmentRightBottom();
		Balloon.AnchorRightBottom();
		Balloon.SetTexture( bln_tex );
		Balloon.SetDepth(-5.0f);
		Balloon.SetScale(0.8f);
		Balloon.SetLocation(0.0f, -90.0f);

		ZUILabel invitedetail = Balloon.AddView<ZUILabel>("Balloon Label");
		invitedetail.AlignmentCenter();
		invitedetail.AnchorCenter();
		invitedetail.SetFontSize(27.0f);
		invitedetail.SetColor(0xFF390B00);
		invitedetail.SetDepth(-5.0f);
		invitedetail.SetText(PN_M_Label.Label ("invite_balloon"));
		invitedetail.SetLineSpace(6);
	}

	/// <summary>
	/// 招待コード入力系のUIを作成
	/// </summary>
	private void MakeInviteUI() {
		// All textures for the panel, the code bar and the two buttons are loaded before any view
		// is created.
		Texture2D btn_tex = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof( Texture2D ) ) as Texture2D;
		Texture2D btn_s_tex = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_default_sss", typeof( Texture2D ) ) as Texture2D;
		Texture2D inv_tex = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend", "base_friend_request_01", typeof( Texture2D ) ) as Texture2D;
		Texture2D inv_t_tex = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend", "base_friend_request_02", typeof( Texture2D ) ) as Texture2D;
		ZUIImage InviteSection = mRoot.AddView<ZUIImage>("Invite BG");
		InviteSection.AlignmentCenter();
		InviteSection.AnchorCenter();
		InviteSection.SetDepth(-10.0f);
		InviteSection.SetTexture(inv_tex);
		InviteSection.SetScale(1.0f);
		InviteSection.SetBorder(30,30,30,30);
		InviteSection.SetSize(466.0f, 164.0f);
		InviteSection.SetLocation(0.0f, 50.0f);
		InviteSection.SetVisible(false);

		ZUIAtlas NUMBER_BULE_ATLAS = PN_Resources.Load(NUMBER_BULE_ATLAS_PATH, typeof(ZUIAtlas)) as ZUIAtlas;
		ZUINumber Mynum = InviteSection.AddView<ZUINumber>("Invite Num");
		Mynum.AlignmentCenter();
		Mynum.AnchorCenter();
		// The invite count is read once, when the screen is built.
		Mynum.number = PN_Player.invite_count;
		Mynum.SetFontSize(34.0f);
		Mynum.effectType = ZUIRenderer.ZUIEffectType.Outline;
		Mynum.SetLocation(60f, -109f);
		Mynum.SetAtlas(NUMBER_BULE_ATLAS);

		// InviteCode
		ZUIView ConsoleCode = InviteSection.AddView<ZUILabel>("Invite Code View");
		// Though added as a ZUILabel, this row acts as a container for the code bar and the copy
		// button.
		ConsoleCode.AlignmentCenterTop();
		ConsoleCode.AnchorCenterTop();
		ConsoleCode.SetDepth(-10.0f);
		ConsoleCode.SetLocation(0.0f, 15.0f);
		ConsoleCode.SetSize(420.0f, 50.0f);
		
		ZUIImage invitebar = ConsoleCode.AddView<ZUIImage>("Invite Code BG");
		invitebar.AlignmentLeftCenter();
		invitebar.AnchorLeftCenter();
		invitebar.SetDepth(-12.0f);
		invitebar.SetTexture(inv_t_tex);
		invitebar.SetSize(285.0f, 39.0f);
		invitebar.SetLocation(20.0f, 0f);

		ZUIFont font_2 = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
		ZUILabel invitecode = invitebar.AddView<ZUILabel>("Invite Code Title");
		invitecode.AlignmentLeftCenter();
		invitecode.AnchorLeftCenter();
		invitecode.SetLocation(10f, 2f);
		invitecode.SetFontSize(20.0f);
		invitecode.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		invitecode.SetColor(0xFFFFFEE7);
		invitecode.SetEffectColor(0xFF390B00);
		invitecode.SetDepth(-12.0f);
		invitecode.SetText(PN_M_Label.Label ("invite_code"));
		invitecode.SetFont(font_2);
		
		ZUILabel ConsoleCodeName = invitebar.AddView<ZUILabel>("Invite Code");
		ConsoleCodeName.AlignmentRightCenter();
		ConsoleCodeName.AnchorRightCenter();
		ConsoleCodeName.SetLocation(-10f, 2f);
		ConsoleCodeName.SetFontSize(20.0f);
		ConsoleCodeName.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		ConsoleCodeName.SetColor(0xFFFFFEE7);
		ConsoleCodeName.SetEffectColor(0xFF390B00);
		ConsoleCodeName.SetDepth(-12.0f);
		// Concatenating with string.Empty turns the code into a string, and a null code gives
		// empty text instead of passing null.
		ConsoleCodeName.SetText(string.Empty + PN_Player.invite_code);
		ConsoleCodeName.SetTextSpace(6);
		ConsoleCodeName.SetFont(font_2);

		// The copy button shares the row's right edge; OnClick matches it by the name
		// "CopyButton".
		mCopyButton = ConsoleCode.AddView< PN_Button >("CopyButton");
		mCopyButton.depth = -12f;
		mCopyButton.SetOnClickDelegate(OnClick);
		mCopyButton.AlignmentRightCenter();
		mCopyButton.AnchorRightCenter();
		mCopyButton.name = "CopyButton";
		mCopyButton.SetLocation(0, 0);
		mCopyButton.SetTexture( btn_s_tex );
		// Same border and size as the OK button so the two rows line up.
		mCopyButton.SetBorder(49, 40, 26, 26);
		mCopyButton.SetSize(105f, 66f);
		mCopyButton.SetDepth(-12.0f);
		
		ZUILabel text = mCopyButton.AddView< ZUILabel >("CopyLabel");
		text.AlignmentCenter();
		text.AnchorCenter();
		text.SetLocation(0, 0);
		text.SetFontSize(22.0f);
		text.SetShadowOffset(1, 1);
		text.SetEffectType( ZUIRenderer.ZUIEffectType.Outline );
		text.SetColor(0xFFFFFEE7);
		text.SetEffectColor(0xFF390B00);
		text.SetDepth(-20.0f);
		text.SetText( PN_M_Label.Label("invite_copy") );
		
		// InviteCode Input
		ZUIView ConsoleCodeInput = InviteSection.AddView<ZUILabel>("Invite Input View");
		// The input row sits 70 units below the code row (85 against 15) with the same 420 by 50
		// size.
		ConsoleCodeInput.AlignmentCenterTop();
		ConsoleCodeInput.AnchorCenterTop();
		ConsoleCodeInput.SetDepth(-10.0f);
		ConsoleCodeInput.SetLocation(0.0f, 85.0f);
		ConsoleCodeInput.SetSize(420.0f, 50.0f);
		
		ZUIImage inputbar = ConsoleCodeInput.AddView<ZUIImage>("Invite Code Frame");
		inputbar.AlignmentLeftCenter();
		inputbar.AnchorLeftCenter();
		inputbar.SetTexture((Texture) PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
		inputbar.SetBorder(18, 18, 18, 18);
		inputbar.SetSize(285.0f, 46.0f);	
		inputbar.SetLocation(20f, 0f);
		inputbar.SetDepth(-3f);
		
		// Only this field's text decides between the empty-code error and the invite request in
		// OnClick.
		mInviteNameBox = inputbar.AddView<ZUITextField>("Invite Code Name");
		mInviteNameBox.AlignmentLeftCenter();
		mInviteNameBox.AnchorLeftCenter();
		mInviteNameBox.SetSize(250.0f, 28.0f);
		mInviteNameBox.label.SetColor( 0xFFFFFEE7 );
		mInviteNameBox.placeholder.SetColor( 0xFFFFFEE7 );
		mInviteNameBox.SetLocation(10.0f, 0.0f);
		mInviteNameBox.softwareKeyboardNoWait = true;
		mInviteNameBox.SetDepth(-4.0f);
		mInviteNameBox.placeholder.text = "友達のコードを入力する";
		mInviteNameBox.placeholder.SetFont(font_2);
		
		// OnClick finds this button by the name "OKButton".
		PN_Button ok_btn = ConsoleCodeInput.AddView<PN_Button> ("OKButton");
		ok_btn.depth = -12f;
		ok_btn.SetOnClickDelegate (OnClick);
		ok_btn.AlignmentRightCenter();
		ok_btn.AnchorRightCenter();
		ok_btn.SetLocation(0.0f, 0.0f);
		ok_btn.name = "OKButton";
		ok_btn.SetTexture(btn_tex);
		ok_btn.SetBorder (49, 40, 26, 26);
		ok_btn.SetSize (105.0f, 66.0f);
		ok_btn.SetDepth (-12.0f);
		
		ZUILabel txt = ok_btn.AddView< ZUILabel >("OKLabel");
		txt.AlignmentCenter();
		txt.AnchorCenter();
		txt.SetLocation(0, 0);
		txt.SetFontSize(22.0f);
		txt.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		txt.SetShadowOffset(1, 1);
		txt.SetColor(0xFFFFFEE7);
		txt.SetEffectColor(0xFF390B00);
		txt.SetDepth(-20.0f);
		// The caption is the literal "OK", not an entry from the label table.
		txt.SetText ("OK");
	}

	/// <summary>
	/// ナビゲーションキャラをつくる
	/// </summary>
	private void MakeNaviChara()
	{
		Texture2D navi_tex = PN_Resources.Load("TextureNew/00.common/UI/chara/", "chara_020403", typeof( Texture2D ) ) as Texture2D;
		ZUIImage NaviChara = mRoot.AddView<ZUIImage>("Navi Chara");
		NaviChara.AlignmentCenterBottom();
		NaviChara.AnchorCenterBottom();
		NaviChara.SetDepth(-10.0f);
		NaviChara.SetTexture (navi_tex);
		NaviChara.SetScale(0.7f);
		NaviChara.SetLocation(-240.0f, 150.0f);
		NaviChara.SetReverseY(true);
		
		// 吹き出し
		Texture2D bln_tex = PN_Resources.Load("TextureNew/00.common/UI/balloon/", "balloon_03", typeof( Texture2D ) ) as Texture2D;
		ZUIImage Balloon = NaviChara.AddView<ZUIImage>("Balloon BG");
		Balloon.AlignmentRightCenter();
		Balloon.AnchorCenter();
		Balloon.SetTexture( bln_tex );
		Balloon.SetScale(0.9f);
		Balloon.SetLocation(40.0f, -55.0f);// 位置調整用
		Balloon.SetReverseY(true);
		
		ZUILabel invitedetail = Balloon.AddView<ZUILabel>("Balloon Label");
		invitedetail.AlignmentCenter();
		invitedetail.AnchorCenter();
		invitedetail.SetFontSize(27.0f);
		invitedetail.SetColor(0xFF390B00);
		invitedetail.SetDepth(-5.0f);
		invitedetail.SetText(PN_M_Label.Label ("invite_sns"));
		// The balloon text wraps at a width of 160 and is limited to two lines.
		invitedetail.SetLineWidth(160.0f);
		invitedetail.SetLineCount(2);
		invitedetail.SetLineSpace(6);
	}

	/// <summary>
	/// SNSへのボタンを作成
	/// </summary>
	private void MakeSNSButtons() {
		// All four social button textures come from the same campaign folder.
		Texture2D mail_tex = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_mail", typeof( Texture2D ) ) as Texture2D;
		Texture2D line_tex = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_line", typeof( Texture2D ) ) as Texture2D;
		Texture2D twitter_tex = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_twetter", typeof( Texture2D ) ) as Texture2D;
		Texture2D facebook_tex = PN_Resources.Load("TextureNew/15.campaign/UI/01_friend/", "btn_fb", typeof( Texture2D ) ) as Texture2D;

		mMailButton = mRoot.AddView<PN_Button>("Mail");
		mMailButton.depth = -14f;
		mMailButton.SetOnClickDelegate(OnClick);
		mMailButton.se = PN_SoundADX.Cancel;
		mMailButton.SetScale(0.9f, 0.9f);
		mMailButton.name = "MailButton";
		mMailButton.AlignmentCenterBottom();
		mMailButton.AnchorCenterBottom();
		// The social buttons sit on one bottom-centre row at x = 40, 120, 200 and 280, a step of
		// 80.
		mMailButton.SetLocation(40, -5);
		mMailButton.SetTexture(mail_tex);
		mMailButton.SetDepth(-5.0f);
		mMailButton.identity = "MailButton";

		mLineButton = mRoot.AddView<PN_Button>("Line");
		mLineButton.depth = -14f;
		mLineButton.SetOnClickDelegate(OnClick);
		mLineButton.se = PN_SoundADX.Cancel;
		mLineButton.SetScale(0.9f, 0.9f);
		mLineButton.name = "LineButton";
		mLineButton.AlignmentCenterBottom();
		mLineButton.AnchorCenterBottom();
		mLineButton.SetLocation(120, -5);
		mLineButton.SetTexture(line_tex);
		mLineButton.SetDepth(-5.0f);
		mLineButton.identity = "LineButton";

		mTwitterButton = mRoot.AddView<PN_Button>("Twitter");
		mTwitterButton.depth = -14f;
		mTwitterButton.SetOnClickDelegate(OnClick);
		mTwitterButton.se = PN_SoundADX.Cancel;
		mTwitterButton.SetScale(0.9f, 0.9f);
		mTwitterButton.name = "TwitterButton";
		mTwitterButton.AlignmentCenterBottom();
		mTwitterButton.AnchorCenterBottom();
		mTwitterButton.SetLocation(200, -5);
		mTwitterButton.SetTexture(twitter_tex);
		mTwitterButton.SetDepth(-5.0f);
		mTwitterButton.identity = "TwitterButton";

		mFacebookButton = mRoot.AddView<PN_Button>("Facebook");
		mFacebookButton.depth = -14f;
		mFacebookButton.SetOnClickDelegate(OnClick);
		mFacebookButton.se = PN_SoundADX.Cancel;
		mFacebookButton.SetScale(0.9f, 0.9f);
		mFacebookButton.name = "FacebookButton";
		mFacebookButton.AlignmentCenterBottom();
		mFacebookButton.AnchorCenterBottom();
		mFacebookButton.SetLocation(280, -5);
		mFacebookButton.SetTexture(facebook_tex);
		mFacebookButton.SetDepth(-5.0f);
		mFacebookButton.identity = "FacebookButton";

		// With these two switched off, only the mail and LINE buttons show, which are the two
		// SlideShow animates.
		mTwitterButton.SetActive(false);
		mFacebookButton.SetActive(false);
	}

	/// <summary>
	/// 各ボタンにアニメーションを付ける
	/// </summary>
	private void SlideShow()
	{
		// The course numbers match UI_SLIDE_ANIM_COURSE: 3 is LEFT, 4 is RIGHT, 2 is BOTTOM; the
		// LINE button's 0.1 delay makes it arrive just after the mail button.
		SlideInAnimation(mBackButton, 3, 0.0f);		// 戻るボタン
		SlideInAnimation(mReviewButton, 4, 0.0f);		// レビューボタン
		SlideInAnimation(mMailButton, 2, 0.0f);		// メール
		SlideInAnimation(mLineButton, 2, 0.1f);		// ライン
	}
	/// <summary>
	/// 表示アニメーションの移動方向
	/// </summary>
	enum UI_SLIDE_ANIM_COURSE
	{
		/// <summary>
		/// Values start at 1 and are compared with the plain int that SlideInAnimation receives.
		/// </summary>
		UP = 1,
		BOTTOM = 2,
		LEFT = 3,
		RIGHT = 4,
	}
	/// <summary>
	/// ボタンにスライドインのアニメーションを付ける
	/// </summary>
	/// <param name="button">Button.</param>
	/// <param name="course">Course.</param>
	private void SlideInAnimation(PN_Button button, int course, float delay)
	{
		// Each call builds its own 0.4 second motion, so buttons animate independently.
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.duration = 0.4f;
		motion.location.enabled = true;
		// A course value outside 1 to 4 sets no start or end, leaving only the duration, delay and
		// curve on the motion.
		if(course == (int)UI_SLIDE_ANIM_COURSE.UP)
		{
			// 上から
			motion.location.SetStart(0.0f, -300.0f);
			// The UP and RIGHT starts are 300 units out, while BOTTOM and LEFT start 150 units
			// out; all end at (0, 0).
			motion.location.SetEnd(0.0f, 0.0f);
		}
		else if(course == (int)UI_SLIDE_ANIM_COURSE.BOTTOM)
		{
			// 下から
			motion.location.SetStart(0.0f, 150.0f);
			motion.location.SetEnd(0.0f, 0.0f);
		}
		else if(course == (int)UI_SLIDE_ANIM_COURSE.LEFT)
		{
			// 左から
			motion.location.SetStart(-150.0f, 0.0f);
			motion.location.SetEnd(0.0f, 0.0f);
		}
		else if(course == (int)UI_SLIDE_ANIM_COURSE.RIGHT)
		{
			// 右から
			motion.location.SetStart(300.0f, 0.0f);
			motion.location.SetEnd(0.0f, 0.0f);
		}
		// The delay applies only to the location track, e.g. 0.1 for the LINE button.
		motion.location.delay = delay;
		motion.location.curve = ZUICurve.EaseOut;
		motion.location.place = ZUIPlace.RelativeAndReplace;
		
		button.transition.Play(motion);
	}
	
	/// <summary>
	/// クリックイベント
	/// </summary>
	/// <param name="p">P.</param>
	private void OnClick( ZUIPointer p )
	{
		// Each case label is the name value given to a button when it was built.
		switch ( p.name ) {
		case "BackButton":
			mRoot.StartCoroutine (IE_FadeOut ());
			break;

		case "OKButton":
			// An empty field shows an error window with code -1143, and nothing is sent.
			if (mInviteNameBox.text == string.Empty)
			{
				PN_UI_ErrorWindow tErrorWindow = mRoot.AddView< PN_UI_ErrorWindow >("ErrorWindow");
				tErrorWindow.Initialize(-1143, string.Empty);
			}
			else
			{
				// The request coroutine runs on mRoot, like the error and alert windows it may
				// open.
				mRoot.StartCoroutine(IE_Invite());
			}
			//入力完了ボタン
			break;
			
		case "CopyButton":
		{
			// Copies the player's code, confirms with a one-button alert, then hides the copy
			// button for the rest of this screen.
			ClipboardHelper.Clipboard(PN_Player.invite_code);
			PN_AlertDialog.Open(mRoot, 100, "", PN_M_Label.Label("invite_copied"), tButtonName, null);
			mCopyButton.SetActive(false);
		}
			break;

		case "Detail":
			// Opens a web view overlay with the unescaped URL from the same table entry that
			// decided whether this button exists.
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.WebView, 10.0f, null, new object[] { WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].friend_detail_url) });
			break;

		case "MailButton":		
			// The mail has no recipient; its body joins the main, iOS, Android and friend-code
			// labels and ends with the player's code.
			PN_CommonUtility.SendMail(string.Empty, PN_M_Label.Label("invite_mail_title"), PN_M_Label.Label ("invite_mail_main") + PN_M_Label.Label ("invite_mail_ios") 
			                                                                  + PN_M_Label.Label ("invite_mail_android") + PN_M_Label.Label ("invite_mail_friendcode") 
			                                                                  + PN_Player.invite_code);
				break;
				
		case "LineButton":
			// The LINE share uses the same text as the mail body, URL-escaped and appended to the
			// message URL.
			string tLineUrl = "http://line.me/R/msg/text/?" + WWW.EscapeURL(PN_M_Label.Label ("invite_mail_main") + PN_M_Label.Label ("invite_mail_ios") 
			                                                                + PN_M_Label.Label ("invite_mail_android") + PN_M_Label.Label ("invite_mail_friendcode") 
			                                                                + PN_Player.invite_code);
			Application.OpenURL(tLineUrl);
			break;
		case "TwitterButton":
			Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("テキスト #senkami"));
			break;

		case "FacebookButton":
			break;

		#region Review Action
		case "ReviewButton":
			// The review API coroutine runs on the scene manager instance, not on mRoot, and the
			// review URL opens at once without waiting for it.
			PN_SceneManager.GetInstance().StartCoroutine(IE_ConnectNetAPI());

			string tReviewUrl = PN_Player.app_review_url;
			Application.OpenURL(tReviewUrl);
			break;
		#endregion
		}
	
	}

	/// <summary>
	/// 審査時の評価を計上するためのAPI
	/// </summary>
	/// <returns>The connect net API.</returns>
	IEnumerator IE_ConnectNetAPI()
	{
		// The request is built first, and then the network coroutine runs and is waited on, the
		// same order IE_Invite uses.
		PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
		tAPI.ApiReview();
		
		//ネットワーク接続 
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
	}
	
	/// <summary>
	/// 終了のシーンへの移行フェード
	/// </summary>
	/// <returns>The fade out.</returns>
	private IEnumerator IE_FadeOut()
	{
		// The fade must finish first, because RemoveScene destroys the SubSceneController object
		// that carries this component before the switch to MyFarm.
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));		
		PN_Scene_05_Controller.RemoveScene ();
		PN_SceneManager.ChangeScene (PN_SceneManager.SCENE.MyFarm);

	}

	/// <summary>
	/// 招待コードAPI
	/// </summary>
	/// <returns>The invite.</returns>
	private IEnumerator IE_Invite()
	{
		PN_NetSerialAPI tSerial = new PN_NetSerialAPI();
		// The entered text goes out as a FRIEND_INVITE serial.
		tSerial.SendSerial(mInviteNameBox.text, (int)PN_Define.serialtype.FRIEND_INVITE, 0);
		// Waits for the network coroutine; PN_Network.isSuccess is checked only after it has
		// finished.
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));

		// On a failed connection, nothing more happens here.
		if (PN_Network.isSuccess == false) yield break;

		// Three outcomes: no serial data, a confirmed serial giving the alert and an event, or an
		// unconfirmed serial; the first and last both show error -1002.
		if (tSerial.netSerialData == null)	// 使用できなかった以外のエラー
		{
			// エラーウィンドウを出して、閉じられるまで待つ
			PN_UI_ErrorWindow tErrorWindow = mRoot.AddView< PN_UI_ErrorWindow >("ErrorWindow");
			tErrorWindow.Initialize(-1002, string.Empty);
			// The loop ends when the window is destroyed, because a destroyed Unity object
			// compares equal to null.
			while(tErrorWindow != null)
			{
				yield return null;
			}
		}
		else if(tSerial.netSerialData.is_confirmed)
		{
			// The alert's callback is tOnAlertDelegate, which takes no action, so closing the
			// dialog is all that happens.
			PN_AlertDialog.Open (mRoot, 10, PN_M_Label.Label ("invite_present_get"), PN_M_Label.Label ("common_ok"), tOnAlertDelegate);		// "友達招待特典を受け取りました"

			//－－－－Partytrack－－－－//
			PN_Partytrack.SendFriendInviteEvent();
		}else
		{
			// エラーウィンドウを出して、閉じられるまで待つ
			PN_UI_ErrorWindow tErrorWindow = mRoot.AddView< PN_UI_ErrorWindow >("ErrorWindow");
			tErrorWindow.Initialize(-1002, string.Empty);
			while(tErrorWindow != null)
			{
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// An empty handler that fills the callback slot PN_AlertDialog.Open requires.
	/// </summary>
	private void tOnAlertDelegate(string tIdentity, int tResult)
	{

	}
	

	/// <summary>
	/// アラートウィンドウ
	/// </summary>
	/// <returns>The detail pop.</returns>
	IEnumerator IE_DetailPop()
	{
		// ウィンドウを作成
		PN_Scene_0500_Invitedetail tDetailWindow = mRoot.AddView< PN_Scene_0500_Invitedetail >("Detail Window");
		// The window is initialised before the fade-in starts; the coroutine then waits each frame
		// until the window reports IsFinish.
		tDetailWindow.Initialize();
		// ウィンドウをフェードイン
		PN_Motion.FadeIn(tDetailWindow, 0.0f, 0.2f);
		while(!tDetailWindow.IsFinish)
		{
			yield return null;
		}
		
		// ウィンドウをフェードアウト
		PN_Motion.FadeOut(tDetailWindow, 0.0f, 0.2f);
		// The loop ends only when alpha reaches exactly 0.0 after the 0.2 second fade-out.
		while(tDetailWindow.alpha != 0.0f)
		{
			yield return null;
		}
		
		// Destruction comes last, after the fade-out wait, so the window stays visible while it
		// fades.
		tDetailWindow.DestroyImmediate();
	}
}
