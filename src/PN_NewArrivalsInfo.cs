/*
 * Builds one row of the new-arrivals list from a PN_NetNewsDetailData. Create stores the data and
 * two int callbacks, then builds the root view and a title label. MakeButton then picks the main
 * and sub buttons by news category and ends by setting the like target, the sub-button position
 * and the font sizes. Category 0 rows are driven by an admin_news array: each entry's
 * display_position selects the main or sub button, and clicks go back through the stored callbacks
 * with that button's scene number or dialog id. The identity strings "main" and "sub" are how the
 * click handlers tell the two buttons apart.
 */
using System;
using UnityEngine;

[Serializable]
public class PN_NewArrivalsInfo : PN_NewArrivalsWindowBase
{
	public PN_NetNewsDetailData netNewsData;

	/// <summary>
	/// Called with mainBtnSceneNum or subBtnSceneNum when a scene-change admin button is clicked.
	/// It is invoked without a null check, so it must be non-null whenever such a button exists.
	/// </summary>
	private PN_NewArrivalsInfo.OnClickDelegate mCallBackGotoScene;

	/// <summary>
	/// Called with mainBtnCustomDlgId or subBtnCustomDlgId when an admin button with a nonzero
	/// customize_dialog_id is clicked. It has the same non-null requirement as the scene callback.
	/// </summary>
	private PN_NewArrivalsInfo.OnClickDelegate mCallBackCostomDlg;

	/// <summary>
	/// Set to true once any admin entry sets up a custom-dialog button; it never goes back to false
	/// in this class.
	/// </summary>
	private bool mPushAlreadyReadInfo;

	/// <summary>
	/// True when a category 0 item carries an admin_news array, even an empty one or one whose
	/// entries made no buttons.
	/// </summary>
	private bool mAdminNewsEnable;

	public bool PushAlreadyReadInfo
	{
		get
		{
			return this.mPushAlreadyReadInfo;
		}
	}

	public bool AdminNewsEnable
	{
		get
		{
			return this.mAdminNewsEnable;
		}
	}

	/// <summary>
	/// netNewsData and rootView must be set before MakeButton, which reads both. tData must be
	/// non-null here because its title is read directly, although MakeButton itself tolerates null
	/// data.
	/// </summary>
	public ZUIView Create(ZUIView tParent, Vector2 tSize, PN_NetNewsDetailData tData, PN_NewArrivalsInfo.OnClickDelegate tGotoScene, PN_NewArrivalsInfo.OnClickDelegate tCustomDlg)
	{
		this.netNewsData = tData;
		this.mCallBackGotoScene = tGotoScene;
		this.mCallBackCostomDlg = tCustomDlg;
		this.MakeRootView(tParent, tSize);
		this.contentLabel = this.SetLabel(this.rootView, tData.title, 22f);
		this.MakeButton();
		this.SetContentLabelLineWidth(tParent);
		return this.rootView;
	}

	/// <summary>
	/// Creates the watch button in the referenced slot only when that slot is empty; otherwise it
	/// returns false and leaves the existing button untouched.
	/// </summary>
	private bool MakeToSocialLogButton(ref PN_Button _tBtn)
	{
		if (_tBtn != null)
		{
			return false;
		}
		_tBtn = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
		_tBtn.AddDefaultLabel(PN_M_Label.Label("newarrivals_watch"));
		_tBtn.name = PN_NewArrivalsWindowBase.ACTION_SCENE_SOCIALLOG;
		return true;
	}

	/// <summary>
	/// display_position 1 maps to the sub button and 2 to the main button, creating a fresh button
	/// and replacing the field each time. Any other value yields null, so the caller skips the
	/// entry.
	/// </summary>
	private PN_Button GetButtonFromDisplayPosition(int tDisplayPosition, int tColorType)
	{
		if (tDisplayPosition != 1)
		{
			if (tDisplayPosition == 2)
			{
				this.mainButton = base.MakeButton(this.rootView, tColorType);
				this.mainButton.identity = "main";
				return this.mainButton;
			}
		}
		else
		{
			this.subButton = base.MakeButton(this.rootView, tColorType);
			this.subButton.identity = "sub";
			return this.subButton;
		}
		return null;
	}

	/// <summary>
	/// button_type 1 gives brown and 2 gives green; any other type passes -1 on as the color.
	/// </summary>
	private int GetButtonColorNumFromBtnType(int tBtnType)
	{
		if (tBtnType != 1)
		{
			if (tBtnType == 2)
			{
				return PN_NewArrivalsWindowBase.SSS_GREEN;
			}
		}
		else
		{
			return PN_NewArrivalsWindowBase.SSS_BROWN;
		}
		return -1;
	}

	/// <summary>
	/// A nonzero customize_dialog_id wins over action_status, and in that case the button stores
	/// the dialog id. Otherwise action_status, even zero, is stored as the scene number. Example:
	/// display_position 2, button_type 1, customize_dialog_id 0 and action_status 5 give a brown
	/// main button whose click calls the scene callback with 5. Two entries with the same position
	/// both create buttons, but the field and stored number come from the last entry, and both
	/// handlers read that shared value.
	/// </summary>
	private bool MakeAdminNewsBtn(PN_NetAdminNews tAdminNews)
	{
		if (tAdminNews == null)
		{
			return false;
		}
		int buttonColorNumFromBtnType = this.GetButtonColorNumFromBtnType(tAdminNews.button_type);
		PN_Button buttonFromDisplayPosition = this.GetButtonFromDisplayPosition(tAdminNews.display_position, buttonColorNumFromBtnType);
		if (buttonFromDisplayPosition == null)
		{
			return false;
		}
		buttonFromDisplayPosition.AddDefaultLabel(tAdminNews.name);
		if (tAdminNews.customize_dialog_id != 0)
		{
			buttonFromDisplayPosition.name = PN_NewArrivalsWindowBase.ACTION_OPEN_USTOMIZEDIALOG;
		}
		else if (tAdminNews.action_status != 0)
		{
			buttonFromDisplayPosition.name = PN_NewArrivalsWindowBase.ACTION_GOTO_OTHER_SCENE;
		}
		else
		{
			buttonFromDisplayPosition.name = PN_NewArrivalsWindowBase.ACTION_GOTO_OTHER_SCENE;
		}
		if (buttonFromDisplayPosition == this.mainButton && buttonFromDisplayPosition.name == PN_NewArrivalsWindowBase.ACTION_OPEN_USTOMIZEDIALOG)
		{
			this.mainBtnCustomDlgId = tAdminNews.customize_dialog_id;
			buttonFromDisplayPosition.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegateCustomDlg));
			if (!this.mPushAlreadyReadInfo)
			{
				this.mPushAlreadyReadInfo = true;
			}
		}
		else if (buttonFromDisplayPosition == this.subButton && buttonFromDisplayPosition.name == PN_NewArrivalsWindowBase.ACTION_OPEN_USTOMIZEDIALOG)
		{
			this.subBtnCustomDlgId = tAdminNews.customize_dialog_id;
			buttonFromDisplayPosition.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegateCustomDlg));
			if (!this.mPushAlreadyReadInfo)
			{
				this.mPushAlreadyReadInfo = true;
			}
		}
		else if (buttonFromDisplayPosition == this.mainButton && buttonFromDisplayPosition.name == PN_NewArrivalsWindowBase.ACTION_GOTO_OTHER_SCENE)
		{
			this.mainBtnSceneNum = tAdminNews.action_status;
			buttonFromDisplayPosition.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegateGotoScene));
		}
		else if (buttonFromDisplayPosition == this.subButton && buttonFromDisplayPosition.name == PN_NewArrivalsWindowBase.ACTION_GOTO_OTHER_SCENE)
		{
			this.subBtnSceneNum = tAdminNews.action_status;
			buttonFromDisplayPosition.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegateGotoScene));
		}
		return true;
	}

	/// <summary>
	/// Returns false only for a null array. Null entries are skipped and each entry's result is
	/// ignored, so true does not mean a button was made.
	/// </summary>
	private bool MakeAdminNewsBtnArray(PN_NetAdminNews[] tAdminNewsArry)
	{
		if (tAdminNewsArry == null)
		{
			return false;
		}
		int tNewsCount = tAdminNewsArry.Length;
		for (int i = 0; i < tNewsCount; i++)
		{
			PN_NetAdminNews tAdminNews = tAdminNewsArry[i];
			if (tAdminNews != null)
			{
				this.MakeAdminNewsBtn(tAdminNews);
			}
		}
		return true;
	}

	private void MakeButton()
	{
		if (this.netNewsData == null)
		{
			return;
		}
		// collect_flag overrides the category: only a main watch button is made, and the method
		// returns before the like-target, sub-position and font-size steps.
		if (this.netNewsData.collect_flag)
		{
			this.MakeToSocialLogButton(ref this.mainButton);
			return;
		}
		switch (this.netNewsData.category)
		{
		// Category 0 is admin news; without news_options or admin_news it makes no buttons but
		// still runs the trailing steps.
		case 0:
			if (this.netNewsData.news_options == null)
			{
				break;
			}
			if (this.netNewsData.news_options.admin_news != null)
			{
				this.MakeAdminNewsBtnArray(this.netNewsData.news_options.admin_news);
				this.mAdminNewsEnable = true;
				break;
			}
			break;
		case 1:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("common_nice"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_NICE;
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_watch"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_SCENE_SOCIALLOG;
			break;
		case 2:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_accept"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_APPRY;
			// A friend entry with status 2 turns the accept button straight into its disabled
			// accepted state.
			if (this.IsAppledFriend())
			{
				this.UpdateFriendAppryLabel();
			}
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_visit"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_FARM;
			break;
		case 3:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("common_nice"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_NICE;
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_visit"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_FARM;
			break;
		case 4:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_visit"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_FARM;
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_invite_record"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_INVITE;
			break;
		// Category 5 needs the full news_options.target_player.player chain; if any link is null,
		// no buttons are made.
		case 5:
			if (this.netNewsData.news_options == null)
			{
				break;
			}
			if (this.netNewsData.news_options.target_player == null)
			{
				break;
			}
			if (this.netNewsData.news_options.target_player.player == null)
			{
				break;
			}
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_visit"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_FARM;
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_invite_record"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_INVITE;
			break;
		case 6:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_get"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_GETPRECENT;
			break;
		case 7:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_get"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_GETPRECENT;
			break;
		}
		// These steps run on every path except collect_flag, including categories that made no
		// buttons.
		this.SetSendNicePlayerID(this.netNewsData);
		this.SetSubButtonPos();
		this.SetButtonFontSize();
	}

	/// <summary>
	/// Only friend status 2 counts; a missing news_options or player_friend gives false.
	/// netNewsData must be non-null.
	/// </summary>
	public bool IsAppledFriend()
	{
		return this.netNewsData.news_options != null && this.netNewsData.news_options.player_friend != null && this.netNewsData.news_options.player_friend.status == 2;
	}

	/// <summary>
	/// Returns false outside category 2 or when no main button exists. Otherwise it relabels the
	/// button as accepted, keeps the apply action name, and disables and grays it.
	/// </summary>
	public bool UpdateFriendAppryLabel()
	{
		if (this.netNewsData.category != 2)
		{
			return false;
		}
		if (!this.mainButton)
		{
			return false;
		}
		this.mainButton.GetLabel().text = PN_M_Label.Label("newarrivals_accepted");
		this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_APPRY;
		this.mainButton.SetAbort(true);
		this.mainButton.SetGrayscale(true);
		return true;
	}

	/// <summary>
	/// The social-log player is passed only while send_nice_player_id is still -1, whereas
	/// player_friend is passed whenever it is present.
	/// </summary>
	private void SetSendNicePlayerID(PN_NetNewsDetailData tData)
	{
		if (tData.news_options != null)
		{
			if (tData.news_options.player_sociallog != null && this.send_nice_player_id == -1)
			{
				this.SetSendNicePlayerID(tData.news_options.player_sociallog);
			}
			if (tData.news_options.player_friend != null)
			{
				this.SetSendNicePlayerID(tData.news_options.player_friend);
			}
		}
	}

	/// <summary>
	/// Picks the stored scene number by the clicked pointer's identity; any identity other than
	/// "main" or "sub" does nothing.
	/// </summary>
	private void OnClickDelegateGotoScene(ZUIPointer p)
	{
		if (p.identity == "main")
		{
			this.mCallBackGotoScene(this.mainBtnSceneNum);
		}
		else if (p.identity == "sub")
		{
			this.mCallBackGotoScene(this.subBtnSceneNum);
		}
	}

	/// <summary>
	/// Uses the same identity routing as the scene handler, but with the custom-dialog ids.
	/// </summary>
	private void OnClickDelegateCustomDlg(ZUIPointer p)
	{
		if (p.identity == "main")
		{
			this.mCallBackCostomDlg(this.mainBtnCustomDlgId);
		}
		else if (p.identity == "sub")
		{
			this.mCallBackCostomDlg(this.subBtnCustomDlgId);
		}
	}

	/// <summary>
	/// Receives a scene number or a dialog id; the click handlers here ignore the returned bool.
	/// </summary>
	public delegate bool OnClickDelegate(int tNum);
}
