/// <summary>
/// Builds a modal error dialog on itself from a status code and message, then stores the pressed
/// button's action in PN_Network.errorActionType and destroys itself. The content comes from fixed
/// texts for codes -9999 and -9998, from built-in locale texts for a few codes while the PN_M_Error
/// table is not loaded, or from the table entry for the code, with entry 9999 as fallback. Without
/// a table, codes 1201 and 1117 skip the dialog entirely. Initialize then lays out a fade panel,
/// frame, character, speech board, labels and one or two buttons wired to OnClicked.
/// </summary>
public class PN_UI_ErrorWindow : ZUIScreen
{
	private ZUIView mErrorWindowBase;

	private ZUIImage mFadePanel;

	private PN_M_Error mError;

	private ZUIScreen mRoot => this;

	public void Initialize(int tStatusCode, string tErrorMessage)
	{
		// Both shorter overloads pass empty strings, which the full overload treats as no title
		// and no %NUM value.
		Initialize(tStatusCode, string.Empty, tErrorMessage);
	}

	public void Initialize(int tStatusCode, string tErrorTitle, string tErrorMessage)
	{
		Initialize(tStatusCode, tErrorTitle, tErrorMessage, string.Empty);
	}

	public void Initialize(int tStatusCode, string tErrorTitle, string tErrorMessage, string tVariantStr)
	{
		ZUIInputManager.abort = false;
		// -9999 and -9998 are handled before the table is consulted, so they never use table text;
		// an empty title falls back to the connect_error text.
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
			// The button_type values are cast to eErrorActionType in OnClicked and stored in
			// PN_Network.errorActionType.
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
			// Differs from -9999 only in the close button text and character id 12.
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
				// 1201 and 1117 set NormalFlow and destroy the window at once, so none of the
				// layout below is built.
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
						// The status code replaces tVariantStr, so any %NUM in the unknown-error
						// text shows the code, e.g. 503.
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
			PN_M_Error tTableError = PN_M_Error.hash[tStatusCode];
			mError = new PN_M_Error();
			mError.button1 = tTableError.button1;
			mError.button2 = tTableError.button2;
			mError.chara_id = tTableError.chara_id;
			mError.error_message = tTableError.error_message;
			mError.error_number = tTableError.error_number;
			mError.error_title = tTableError.error_title;
			mError.id = tTableError.id;
			mError.button_type1 = tTableError.button_type1;
			mError.button_type2 = tTableError.button_type2;
		}
		else
		{
			// Codes missing from the table take entry 9999, so that entry has to be present.
			PN_M_Error tFallbackError = PN_M_Error.hash[9999];
			mError = new PN_M_Error();
			mError.button1 = tFallbackError.button1;
			mError.button2 = tFallbackError.button2;
			mError.chara_id = tFallbackError.chara_id;
			mError.error_message = tFallbackError.error_message;
			mError.error_number = tFallbackError.error_number;
			mError.error_title = tFallbackError.error_title;
			mError.id = tFallbackError.id;
			mError.button_type1 = tFallbackError.button_type1;
			mError.button_type2 = tFallbackError.button_type2;
		}
		// Every %NUM in the message is replaced, e.g. "Error %NUM" with "42" gives "Error 42"; an
		// empty tVariantStr leaves the message as is.
		if (tVariantStr.Length > 0)
		{
			mError.error_message = RepairText(mError.error_message, tVariantStr);
		}
		ZUIScreen playScreen = PN_SceneManager.GetPlayScreen();
		PN_TutorialManager.Instance.SetTutorialInputBlock(false);
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		// The dialog root covers the whole play screen, and the fade panel below is sized to match
		// it.
		mRoot.SetSize(playScreen.GetSize());
		mRoot.colorFill = false;
		mRoot.cameraDepth = 61f;
		mRoot.interaction.enabled = true;
		mRoot.interaction.throwToParent = false;
		mFadePanel = mRoot.AddView<ZUIImage>("EroorFadePanel");
		mFadePanel.AlignmentCenter();
		mFadePanel.AnchorCenter();
		mFadePanel.SetSize(mRoot.GetSize());
		mFadePanel.SetColor(2130706432u);
		// The fade panel takes depth 0 while later parts use negative depths, down to -40 for the
		// message label.
		mFadePanel.depth = 0f;
		mErrorWindowBase = mRoot.AddView<ZUIView>("ErrorWindow");
		mErrorWindowBase.AlignmentCenter();
		mErrorWindowBase.AnchorCenter();
		mErrorWindowBase.SetSize(mRoot.GetSize());
		mErrorWindowBase.SetLocation(UnityEngine.Vector2.zero);
		mErrorWindowBase.SetDepth(-2f);
		ZUIImage tFrameImage = mErrorWindowBase.AddView<ZUIImage>("Frame");
		tFrameImage.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dialogbase", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		tFrameImage.AnchorCenter();
		tFrameImage.AlignmentCenter();
		tFrameImage.SetSize(520f, 370f);
		tFrameImage.SetBorder(30, 30, 0, 0);
		// The character id comes from the chosen content; branches that set no chara_id keep the
		// value of a new PN_M_Error.
		ZUIImage tCharaImage = PN_CommonFactory.CreateCharacterImage(mError.chara_id, mRoot);
		tCharaImage.SetDepth(-20f);
		tCharaImage.SetLocation(-330f, 18f);
		// A scale of -1 on X mirrors the character image horizontally.
		tCharaImage.SetScale(-1f, 1f);
		ZUIImage tBoardImage = mRoot.AddView<ZUIImage>("Board");
		tBoardImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/balloon/", "balloon_04", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
		tBoardImage.AlignmentCenter();
		tBoardImage.AnchorCenter();
		tBoardImage.SetDepth(-30f);
		tBoardImage.SetLocationY(-20f);
		tBoardImage.SetBorder(80, 80, 0, 0);
		tBoardImage.SetSize(450f, 138f);
		ZUILabel tMessageLabel = tBoardImage.AddView<ZUILabel>();
		tMessageLabel.SetSize(400f, 330f);
		tMessageLabel.AlignmentCenter();
		tMessageLabel.AnchorCenter();
		tMessageLabel.SetLocationY(0f);
		tMessageLabel.SetColor(4281928448u);
		tMessageLabel.SetDepth(-40f);
		tMessageLabel.SetLineWidth(380f);
		tMessageLabel.SetText(mError.error_message);
		ZUILabel tTitleLabel = tBoardImage.AddView<ZUILabel>("Title");
		tTitleLabel.AlignmentCenter();
		tTitleLabel.AnchorCenter();
		tTitleLabel.SetLocation(0f, -100f);
		tTitleLabel.SetText(mError.error_title);
		tTitleLabel.SetFontSize(32f);
		tTitleLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
		tTitleLabel.SetColor(4281928448u);
		tTitleLabel.textAlignment = ZUILabel.ZUITextAlignment.Center;
		tTitleLabel.encoding = true;
		// Both buttons share this one texture.
		UnityEngine.Texture2D tButtonTexture = PN_Resources.Load("Sprites/99_Common/", "btn_brown/btn_SS_brown", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		PN_Button tButton = tBoardImage.AddView<PN_Button>("Button1");
		tButton.SetTutorialThresold(eTutorialStatus.Start);
		tButton.AnchorCenter();
		tButton.AlignmentCenter();
		tButton.SetTexture(tButtonTexture);
		tButton.SetIdentity("Button1");
		tButton.SetOnClickDelegate(OnClicked);
		tButton.SetDepth(-10f);
		ZUILabel tButtonLabel = tButton.AddView<ZUILabel>("Label1");
		tButtonLabel.AnchorCenter();
		tButtonLabel.AlignmentCenter();
		tButtonLabel.SetDepth(-20f);
		tButtonLabel.SetText(mError.button1);
		tButtonLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		tButtonLabel.SetEffectColor(4281928448u);
		tButtonLabel.SetColor(4294967015u);
		float tButtonY = 132f;
		// With no second button text, Button1 is centred at y 132; otherwise Button1 and Button2
		// sit 120 units left and right of centre.
		if (mError.button2.Length == 0)
		{
			tButton.SetLocation(0f, tButtonY);
		}
		else
		{
			tButton.SetLocation(-120f, tButtonY);
			tButton = tBoardImage.AddView<PN_Button>("Button2");
			tButton.SetTutorialThresold(eTutorialStatus.Start);
			tButton.AnchorCenter();
			tButton.AlignmentCenter();
			tButton.SetTexture(tButtonTexture);
			tButton.SetIdentity("Button2");
			tButton.SetOnClickDelegate(OnClicked);
			tButton.SetLocation(120f, tButtonY);
			tButton.SetDepth(-10f);
			tButtonLabel = tButton.AddView<ZUILabel>("Label2");
			tButtonLabel.AnchorCenter();
			tButtonLabel.AlignmentCenter();
			tButtonLabel.SetDepth(-20f);
			tButtonLabel.SetText(mError.button2);
			tButtonLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			tButtonLabel.SetEffectColor(4281928448u);
			tButtonLabel.SetColor(4294967015u);
		}
		// The log shows the status code and the message as passed in, not the text chosen for
		// display.
		Debug.LogWarning(tStatusCode + ":" + tErrorMessage);
	}

	private string RepairText(string tText, string tVariantStr)
	{
		string tRepairedText = tText.Replace("%NUM", tVariantStr);
		return tRepairedText;
	}

	private void OnClicked(ZUIPointer p)
	{
		// The button identity picks which stored action type is cast to eErrorActionType; the
		// window is destroyed whatever the identity.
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
