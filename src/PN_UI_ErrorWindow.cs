/// <summary>
/// Modal error dialog. The status code picks the title, message and buttons; the button pressed
/// writes its action type to PN_Network.errorActionType.
/// </summary>
public class PN_UI_ErrorWindow : ZUIScreen
{
	private ZUIView mErrorWindowBase;

	private ZUIImage mFadePanel;

	private PN_M_Error mError;

	private ZUIScreen mRoot => this;

	public void Initialize(int tStatusCode, string tErrorMessage)
	{
		Initialize(tStatusCode, string.Empty, tErrorMessage);
	}

	public void Initialize(int tStatusCode, string tErrorTitle, string tErrorMessage)
	{
		Initialize(tStatusCode, tErrorTitle, tErrorMessage, string.Empty);
	}

	/// <summary>
	/// Codes -9999 and -9998 are local connection errors and use the message passed in. Other codes
	/// use the PN_M_Error table; if the table is not loaded, a fixed set of localized texts is used
	/// instead.
	/// </summary>
	public void Initialize(int tStatusCode, string tErrorTitle, string tErrorMessage, string tVariantStr)
	{
		ZUIInputManager.abort = false;
		if (tStatusCode == -9999)
		{
			mError = new PN_M_Error();
			mError.button1 = PN_Locale._w("retry");
			mError.error_message = tErrorMessage;
			if (tErrorTitle.Length > 0)
			{
				mError.error_title = tErrorTitle;
			}
			else
			{
				mError.error_title = PN_Locale._w("connect_error");
			}
			mError.button_type1 = 3;
			mError.button_type2 = 0;
			mError.button2 = string.Empty;
		}
		else if (tStatusCode == -9998)
		{
			mError = new PN_M_Error();
			mError.button1 = PN_Locale._w("close");
			mError.error_message = tErrorMessage;
			if (tErrorTitle.Length > 0)
			{
				mError.error_title = tErrorTitle;
			}
			else
			{
				mError.error_title = PN_Locale._w("connect_error");
			}
			mError.button_type1 = 3;
			mError.button_type2 = 0;
			mError.button2 = string.Empty;
			mError.chara_id = 12;
		}
		else if (PN_M_Error.hash == null)
		{
			mError = new PN_M_Error();
			if (tStatusCode == -1004)
			{
				mError.button1 = PN_Locale._w("download");
				mError.error_message = PN_Locale._w("download_new_data");
				mError.error_title = PN_Locale._w("data_refresh");
				mError.button_type1 = 1;
				mError.button_type2 = 0;
				mError.button2 = string.Empty;
				mError.chara_id = 18;
			}
			else if (tStatusCode == 9905)
			{
				mError.button1 = PN_Locale._w("update");
				mError.error_message = PN_Locale._w("new_version");
				mError.error_title = PN_Locale._w("move_store");
				mError.button_type1 = 4;
				mError.button_type2 = 0;
				mError.button2 = string.Empty;
				mError.chara_id = 1;
			}
			else
			{
				// 1201 and 1117 open no dialog: the action is set to normal flow and this screen
				// is destroyed at once.
				if (tStatusCode == 1201)
				{
					PN_Network.errorActionType = eErrorActionType.NormalFlow;
					Debug.Log("################Normal Flow#####################");
					DestroyImmediate();
					return;
				}
				if (tStatusCode == 1115)
				{
					mError.button1 = PN_Locale._w("reboot");
					mError.error_message = PN_Locale._w("boot_other_device");
					mError.error_title = PN_Locale._w("system_error");
					mError.button_type1 = 1;
					mError.button_type2 = 0;
					mError.button2 = string.Empty;
					mError.chara_id = 1;
				}
				else if (tStatusCode == 9901)
				{
					mError.button1 = PN_Locale._w("maintenance_close");
					mError.error_message = PN_Locale._w("maintenance_now");
					mError.error_title = PN_Locale._w("maintenance");
					mError.button_type1 = 1;
					mError.button_type2 = 0;
					mError.button2 = string.Empty;
					mError.chara_id = 1;
				}
				else
				{
					if (tStatusCode == 1117)
					{
						PN_Network.errorActionType = eErrorActionType.NormalFlow;
						Debug.Log("################Normal Flow#####################");
						DestroyImmediate();
						return;
					}
					if (tStatusCode == 1118)
					{
						mError.button1 = PN_Locale._w("account_ban_close");
						mError.error_message = PN_Locale._w("system_error_1118");
						mError.error_title = PN_Locale._w("system_error");
						mError.button_type1 = 1;
						mError.button_type2 = 0;
						mError.button2 = string.Empty;
						mError.chara_id = 1;
					}
					else if (tStatusCode == -1142)
					{
						mError.button1 = PN_Locale._w("reboot");
						mError.error_message = PN_Locale._w("system_error_-1142");
						mError.error_title = PN_Locale._w("system_error");
						mError.button_type1 = 1;
						mError.button_type2 = 0;
						mError.button2 = string.Empty;
						mError.chara_id = 23;
					}
					else
					{
						// For unknown codes the code itself becomes the variant text, so it can
						// fill the %NUM slot in the message.
						tVariantStr = tStatusCode.ToString();
						mError.button1 = PN_Locale._w("reboot");
						mError.error_message = PN_Locale._w("unknown_error_text");
						mError.error_title = PN_Locale._w("unknown_error");
						mError.button_type1 = 1;
						mError.button_type2 = 0;
						mError.button2 = string.Empty;
					}
				}
			}
		}
		else if (PN_M_Error.hash.ContainsKey(tStatusCode))
		{
			PN_M_Error pN_M_Error = PN_M_Error.hash[tStatusCode];
			// The entry is copied so that later %NUM replacement does not change the shared table.
			mError = new PN_M_Error();
			mError.button1 = pN_M_Error.button1;
			mError.button2 = pN_M_Error.button2;
			mError.chara_id = pN_M_Error.chara_id;
			mError.error_message = pN_M_Error.error_message;
			mError.error_number = pN_M_Error.error_number;
			mError.error_title = pN_M_Error.error_title;
			mError.id = pN_M_Error.id;
			mError.button_type1 = pN_M_Error.button_type1;
			mError.button_type2 = pN_M_Error.button_type2;
		}
		else
		{
			PN_M_Error pN_M_Error2 = PN_M_Error.hash[9999];
			mError = new PN_M_Error();
			mError.button1 = pN_M_Error2.button1;
			mError.button2 = pN_M_Error2.button2;
			mError.chara_id = pN_M_Error2.chara_id;
			mError.error_message = pN_M_Error2.error_message;
			mError.error_number = pN_M_Error2.error_number;
			mError.error_title = pN_M_Error2.error_title;
			mError.id = pN_M_Error2.id;
			mError.button_type1 = pN_M_Error2.button_type1;
			mError.button_type2 = pN_M_Error2.button_type2;
		}
		if (tVariantStr.Length > 0)
		{
			mError.error_message = RepairText(mError.error_message, tVariantStr);
		}
		ZUIScreen playScreen = PN_SceneManager.GetPlayScreen();
		// The tutorial input block is lifted so the dialog's buttons can be pressed during a
		// tutorial.
		PN_TutorialManager.Instance.SetTutorialInputBlock(false);
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(playScreen.GetSize());
		mRoot.colorFill = false;
		// A high camera depth and input not passed to the parent keep the dialog above other
		// screens and stop clicks reaching them.
		mRoot.cameraDepth = 61f;
		mRoot.interaction.enabled = true;
		mRoot.interaction.throwToParent = false;
		mFadePanel = mRoot.AddView<ZUIImage>("EroorFadePanel");
		mFadePanel.AlignmentCenter();
		mFadePanel.AnchorCenter();
		mFadePanel.SetSize(mRoot.GetSize());
		mFadePanel.SetColor(2130706432u);
		mFadePanel.depth = 0f;
		mErrorWindowBase = mRoot.AddView<ZUIView>("ErrorWindow");
		mErrorWindowBase.AlignmentCenter();
		mErrorWindowBase.AnchorCenter();
		mErrorWindowBase.SetSize(mRoot.GetSize());
		mErrorWindowBase.SetLocation(UnityEngine.Vector2.zero);
		mErrorWindowBase.SetDepth(-2f);
		ZUIImage zUIImage = mErrorWindowBase.AddView<ZUIImage>("Frame");
		zUIImage.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dialogbase", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		zUIImage.AnchorCenter();
		zUIImage.AlignmentCenter();
		zUIImage.SetSize(520f, 370f);
		zUIImage.SetBorder(30, 30, 0, 0);
		ZUIImage zUIImage2 = PN_CommonFactory.CreateCharacterImage(mError.chara_id, mRoot);
		zUIImage2.SetDepth(-20f);
		zUIImage2.SetLocation(-330f, 18f);
		zUIImage2.SetScale(-1f, 1f);
		ZUIImage zUIImage3 = mRoot.AddView<ZUIImage>("Board");
		zUIImage3.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/balloon/", "balloon_04", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		zUIImage3.AlignmentCenter();
		zUIImage3.AnchorCenter();
		zUIImage3.SetDepth(-30f);
		zUIImage3.SetLocationY(-20f);
		zUIImage3.SetBorder(80, 80, 0, 0);
		zUIImage3.SetSize(450f, 138f);
		ZUILabel zUILabel = zUIImage3.AddView<ZUILabel>();
		zUILabel.SetSize(400f, 330f);
		zUILabel.AlignmentCenter();
		zUILabel.AnchorCenter();
		zUILabel.SetLocationY(0f);
		zUILabel.SetColor(4281928448u);
		zUILabel.SetDepth(-40f);
		zUILabel.SetLineWidth(380f);
		zUILabel.SetText(mError.error_message);
		ZUILabel zUILabel2 = zUIImage3.AddView<ZUILabel>("Title");
		zUILabel2.AlignmentCenter();
		zUILabel2.AnchorCenter();
		zUILabel2.SetLocation(0f, -100f);
		zUILabel2.SetText(mError.error_title);
		zUILabel2.SetFontSize(32f);
		zUILabel2.SetEffectType(ZUIRenderer.ZUIEffectType.None);
		zUILabel2.SetColor(4281928448u);
		zUILabel2.textAlignment = ZUILabel.ZUITextAlignment.Center;
		zUILabel2.encoding = true;
		UnityEngine.Texture2D texture = PN_Resources.Load("Sprites/99_Common/", "btn_brown/btn_SS_brown", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		PN_Button tButton = zUIImage3.AddView<PN_Button>("Button1");
		tButton.SetTutorialThresold(eTutorialStatus.Start);
		tButton.AnchorCenter();
		tButton.AlignmentCenter();
		tButton.SetTexture(texture);
		tButton.SetIdentity("Button1");
		tButton.SetOnClickDelegate(OnClicked);
		tButton.SetDepth(-10f);
		ZUILabel zUILabel3 = tButton.AddView<ZUILabel>("Label1");
		zUILabel3.AnchorCenter();
		zUILabel3.AlignmentCenter();
		zUILabel3.SetDepth(-20f);
		zUILabel3.SetText(mError.button1);
		zUILabel3.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		zUILabel3.SetEffectColor(4281928448u);
		zUILabel3.SetColor(4294967015u);
		float tButtonY = 132f;
		// With no second label there is one centered button; otherwise the two buttons sit 120
		// units left and right of center.
		if (mError.button2.Length == 0)
		{
			tButton.SetLocation(0f, tButtonY);
		}
		else
		{
			tButton.SetLocation(-120f, tButtonY);
			tButton = zUIImage3.AddView<PN_Button>("Button2");
			tButton.SetTutorialThresold(eTutorialStatus.Start);
			tButton.AnchorCenter();
			tButton.AlignmentCenter();
			tButton.SetTexture(texture);
			tButton.SetIdentity("Button2");
			tButton.SetOnClickDelegate(OnClicked);
			tButton.SetLocation(120f, tButtonY);
			tButton.SetDepth(-10f);
			zUILabel3 = tButton.AddView<ZUILabel>("Label2");
			zUILabel3.AnchorCenter();
			zUILabel3.AlignmentCenter();
			zUILabel3.SetDepth(-20f);
			zUILabel3.SetText(mError.button2);
			zUILabel3.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			zUILabel3.SetEffectColor(4281928448u);
			zUILabel3.SetColor(4294967015u);
		}
		Debug.LogWarning(tStatusCode + ":" + tErrorMessage);
	}

	private string RepairText(string tText, string tVariantStr)
	{
		string tRepairedText = tText.Replace("%NUM", tVariantStr);
		return tRepairedText;
	}

	/// <summary>
	/// The button identity picks which button type becomes the action, then the dialog closes.
	/// </summary>
	private void OnClicked(ZUIPointer p)
	{
		switch (p.identity)
		{
		case "Button1":
			PN_Network.errorActionType = (eErrorActionType)mError.button_type1;
			break;
		case "Button2":
			PN_Network.errorActionType = (eErrorActionType)mError.button_type2;
			break;
		}
		DestroyImmediate();
	}
}
