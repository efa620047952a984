/*
 * Builds the data-transfer dialog, which asks for a transfer code and a password, and handles its
 * three buttons. Initialize lays out every view on this screen and keeps only the two text fields.
 * OnClicked tells the buttons apart by pointer name. It opens the inquiry web page, closes the
 * screen, or starts IE_NetInheritAPI on the scene manager. That coroutine sends both texts to the
 * authorization API and shows a result window. After a success it resets the tutorial and sound
 * and moves to the GameStart scene.
 */
using System.Collections;
using UnityEngine;

public class PN_TransferCode : ZUIScreen
{
	private ZUIView mErrorWindowBase;

	private ZUIImage mFadePanel;

	private ZUITextField mInviteNameBox;

	private ZUITextField mPasswordNameBox;

	/// <summary>
	/// Alias so the layout code below treats this screen as the root view.
	/// </summary>
	private ZUIScreen mRoot => this;

	public void Initialize()
	{
		ZUIFont font = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;

		ZUIInputManager.abort = false;

		ZUIScreen playScreen = PN_SceneManager.GetPlayScreen();
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(playScreen.GetSize());
		mRoot.colorFill = false;
		mRoot.cameraDepth = 11f;
		mRoot.interaction.enabled = true;
		mRoot.interaction.throwToParent = false;

		ZUIImage bg = mRoot.AddView<ZUIImage>("bg");
		bg.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "base2", typeof(Texture2D)) as Texture2D));
		bg.AlignmentCenter();
		bg.AnchorCenter();

		ZUILabel title = bg.AddView<ZUILabel>("title");
		title.AlignmentCenterTop();
		title.AnchorCenterTop();
		title.SetLocationY(17f);
		title.SetColor(4294964957u);
		title.SetEffectColor(4281868812u);
		title.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		title.SetFontSize(34f);
		title.SetText(PN_M_Label.Label("common_dataTransfer"));

		PN_Button btnClose = bg.AddView<PN_Button>("Close btn");
		btnClose.SetTutorialThresold(eTutorialStatus.Start);
		btnClose.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D));
		btnClose.AlignmentRightTop();
		btnClose.AnchorRightTop();
		btnClose.SetOnClickDelegate(OnClicked);
		btnClose.SetLocation(20f, -20f);
		// OnClicked matches this name, not the "Close btn" view name above, just as it matches
		// "OK" and "Inquiry" for the other two buttons. Renaming any of them stops its click from
		// being handled.
		btnClose.name = "CloseButton";

		ZUILabel opBoxLabel = bg.AddView<ZUILabel>("InfoLabel");
		opBoxLabel.SetFontSize(26f);
		opBoxLabel.SetColor(4281928448u);
		opBoxLabel.SetText(PN_M_Label.Label("transfer_codeAndPass"));
		opBoxLabel.SetLocation(58f, 80f);
		opBoxLabel.SetFont(font);

		ZUIView inviteView = bg.AddView<ZUILabel>("Invite Input View");
		inviteView.AlignmentLeftTop();
		inviteView.AnchorLeftTop();
		inviteView.SetLocation(58f, 132f);
		inviteView.SetSize(500f, 50f);

		ZUIImage inviteFrame = inviteView.AddView<ZUIImage>("Invite Code Frame");
		inviteFrame.AlignmentLeftCenter();
		inviteFrame.AnchorLeftCenter();
		inviteFrame.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D));
		inviteFrame.SetBorder(18, 18, 18, 18);
		inviteFrame.SetSize(490f, 46f);
		inviteFrame.SetLocation(0f, 0f);
		inviteFrame.SetDepth(-3f);

		// Of everything built here, only the two text fields are kept in fields, because
		// IE_NetInheritAPI reads their text when OK is tapped.
		mInviteNameBox = inviteFrame.AddView<ZUITextField>("Invite Code Name");
		mInviteNameBox.AlignmentLeftCenter();
		mInviteNameBox.AnchorLeftCenter();
		mInviteNameBox.SetSize(460f, 28f);
		mInviteNameBox.label.SetColor(4294967015u);
		mInviteNameBox.placeholder.SetColor(4294967015u);
		mInviteNameBox.placeholder.SetFont(font);
		mInviteNameBox.SetLocation(10f, 0f);
		mInviteNameBox.softwareKeyboardNoWait = true;
		mInviteNameBox.SetDepth(-4f);
		mInviteNameBox.placeholder.text = PN_M_Label.Label("transfer_codeInput");
		mInviteNameBox.keyboardType = ZUITextField.ZUIKeyboardType.ASCIICapable;

		ZUIView passwordView = bg.AddView<ZUILabel>("Password Input View");
		passwordView.AlignmentLeftTop();
		passwordView.AnchorLeftTop();
		passwordView.SetLocation(58f, 199f);
		passwordView.SetSize(500f, 50f);

		ZUIImage passwordFrame = passwordView.AddView<ZUIImage>("Password Code Frame");
		passwordFrame.AlignmentLeftCenter();
		passwordFrame.AnchorLeftCenter();
		passwordFrame.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D));
		passwordFrame.SetBorder(18, 18, 18, 18);
		passwordFrame.SetSize(490f, 46f);
		passwordFrame.SetLocation(0f, 0f);
		passwordFrame.SetDepth(-3f);

		mPasswordNameBox = passwordFrame.AddView<ZUITextField>("Password Code Name");
		mPasswordNameBox.AlignmentLeftCenter();
		mPasswordNameBox.AnchorLeftCenter();
		mPasswordNameBox.SetSize(460f, 28f);
		mPasswordNameBox.label.SetColor(4294967015u);
		mPasswordNameBox.placeholder.SetColor(4294967015u);
		mPasswordNameBox.placeholder.SetFont(font);
		mPasswordNameBox.SetLocation(10f, 0f);
		mPasswordNameBox.softwareKeyboardNoWait = true;
		mPasswordNameBox.SetDepth(-4f);
		mPasswordNameBox.placeholder.text = PN_M_Label.Label("transfer_passInput");
		mPasswordNameBox.keyboardType = ZUITextField.ZUIKeyboardType.ASCIICapable;

		PN_Button linkButton = PN_CommonUI.CreateDefaultButton(bg, "Inquiry", OnClicked);
		linkButton.AlignmentRightTop();
		linkButton.AnchorRightTop();
		linkButton.SetSize(190f, 76f);
		linkButton.SetDepth(-12f);
		linkButton.SetLocation(-56f, 75f);
		linkButton.SetTutorialThresold(eTutorialStatus.Start);
		PN_CommonUI.CreateNormalLabel(linkButton, 24, PN_M_Label.Label("other_inquiry"), "Inquiry_Title");

		Texture2D buttonTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof(Texture2D)) as Texture2D;
		PN_Button btnOk0 = bg.AddView<PN_Button>();
		btnOk0.SetTutorialThresold(eTutorialStatus.Start);
		btnOk0.depth = -12f;
		btnOk0.SetOnClickDelegate(OnClicked);
		btnOk0.name = "OK";
		btnOk0.AlignmentRightTop();
		btnOk0.AnchorRightTop();
		btnOk0.SetLocation(-56f, 164f);
		btnOk0.SetTexture(buttonTexture);
		btnOk0.SetBorder(49, 40, 26, 26);
		btnOk0.SetSize(190f, 84f);
		btnOk0.SetDepth(-12f);
		btnOk0.name = "OK";

		ZUILabel okLabel = btnOk0.AddView<ZUILabel>("OK Label");
		okLabel.AlignmentCenter();
		okLabel.AnchorCenter();
		okLabel.SetText(PN_M_Label.Label("common_dataTransfer2"));
		okLabel.SetShadowOffset(1f, 1f);
		okLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		okLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		okLabel.SetColor(4294967015u);
		okLabel.SetEffectColor(4281928448u);
		okLabel.SetDepth(-20f);

		ZUIImage textBase = bg.AddView<ZUIImage>("Text Frame");
		textBase.AlignmentCenterTop();
		textBase.AnchorCenterTop();
		textBase.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "info_base", typeof(Texture2D)) as Texture2D));
		textBase.SetSize(704f, 166f);
		textBase.SetBorder(30, 30, 30, 30);
		textBase.SetLocationY(270f);

		ZUIScrollView scrollView = textBase.AddView<ZUIScrollView>("Scroll View");
		scrollView.AlignmentCenterTop();
		scrollView.AnchorCenterTop();
		// With the 704 x 166 frame this gives a 664 x 160 view, inset 20 on each side and placed 3
		// down.
		scrollView.SetSize(textBase.size.x - 40f, textBase.size.y - 6f);
		scrollView.SetLocation(0f, 3f);
		// The content starts at zero height and is sized to the text at the end of Initialize.
		scrollView.contentView.SetSize(scrollView.size.x, 0f);
		scrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
		scrollView.SetClipSoftness(0f, 16f);

		ZUILabel textLabel = scrollView.contentView.AddView<ZUILabel>("Info Text");
		textLabel.AlignmentCenterTop();
		textLabel.AnchorCenterTop();
		// The label wraps 10 inside each side of the view, so with a 664-wide view it is 644 wide.
		textLabel.SetLineWidth(scrollView.size.x - 20f);
		textLabel.SetColor(4294967015u);
		textLabel.SetLocation(0f, 10f);
		textLabel.SetText(PN_M_Label.Label("transfer_text"));
		textLabel.SetFont(font);

		// Read after the text and font are set. The 20 covers the label's 10 top offset and an
		// equal gap below, so a 300-high text gives 320 of scrollable content.
		scrollView.contentView.SetSizeY(textLabel.size.y + 20f);
	}

	private void OnClicked(ZUIPointer p)
	{
		if (p.name == "Inquiry")
		{
			// Opens the inquiry page as an overlay. The URL comes from the table entry for the
			// current server name and is unescaped first. The android URL field is used whatever
			// the platform.
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.WebView, 10f, OnSceneFinishDelegate, WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].inquiry_android_url));
		}
		else if (p.name == "CloseButton")
		{
			// Removes this screen immediately.
			DestroyImmediate();
		}
		else if (p.name == "OK")
		{
			// Started on the scene manager's instance, so the coroutine's life belongs to the
			// manager rather than to this screen.
			PN_SceneManager.GetInstance().StartCoroutine(IE_NetInheritAPI());
		}
	}

	/// <summary>
	/// Finish callback for the inquiry overlay; nothing needs doing when it closes.
	/// </summary>
	private void OnSceneFinishDelegate(Object tObject)
	{
	}

	/// <summary>
	/// Sends the code and password, waits until the result is neither Unknown nor Doing, then
	/// shows a message window and waits for it to be closed.
	/// </summary>
	private IEnumerator IE_NetInheritAPI()
	{
		PN_SollevikAuthorizationAPI tAuthorizationAPI = new PN_SollevikAuthorizationAPI();
		// Both texts are read once here, so edits made after the tap do not change this request.
		tAuthorizationAPI.AuthorizeWithCode(mInviteNameBox.text, mPasswordNameBox.text);
		// Polls once per frame; if the result stays Unknown or Doing this loop never ends.
		while (tAuthorizationAPI.result == PN_SollevikResult.Unknown || tAuthorizationAPI.result == PN_SollevikResult.Doing)
		{
			yield return null;
		}
		// Results other than Succeed and Error end the coroutine without any window.
		if (tAuthorizationAPI.result == PN_SollevikResult.Succeed)
		{
			PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
			// The window is a child of this screen, and each outcome passes its own code to it.
			tErrorWindow.Initialize(-1008, string.Empty);
			while (tErrorWindow != null)
			{
				yield return null;
			}
			// Runs only once the window is gone: the tutorial is reset and all sound stopped
			// before switching to GameStart.
			PN_TutorialManager.Instance.Reset();
			PN_SoundADX.StopAll();
			PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.GameStart);
		}
		else if (tAuthorizationAPI.result == PN_SollevikResult.Error)
		{
			// On error the dialog stays open after the window closes, so the code and password can
			// be edited and sent again.
			PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
			tErrorWindow.Initialize(-1002, string.Empty);
			while (tErrorWindow != null)
			{
				yield return null;
			}
		}
	}
}
