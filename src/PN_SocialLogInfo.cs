/*
 * Builds one social-log row. Create stores the model and builds the root view and a label with the
 * time on the first line and the message on the second. MakeButton then chooses buttons by
 * category, sets the like target and positions the buttons. The gift accessors read the present
 * attached to the same model.
 */
using UnityEngine;

public class PN_SocialLogInfo : PN_NewArrivalsWindowBase
{
	private const int NICE = 1;

	private const int FRIEND_ACCEPT = 2;

	private const int FRIEND_REQUEST = 3;

	private const int GIFT = 4;

	private const int INVITATION = 5;

	private const int PRE_RGIST = 6;

	public const int LOGSET_NICE = 900;

	public const int LOGSET_ACCEPT = 910;

	public const int LOGSET_REQUEXT = 920;

	public PN_NetPlayerSocialLogModel socialLogModel = null;

	/// <summary>
	/// Falls back to -1 when options or player_present is missing; socialLogModel itself must
	/// already be set.
	/// </summary>
	public int giftID
	{
		get
		{
			if (this.socialLogModel.options != null)
			{
				if (this.socialLogModel.options.player_present != null)
				{
					return this.socialLogModel.options.player_present.id;
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// Null under the same conditions in which giftID returns -1.
	/// </summary>
	public string giftBody
	{
		get
		{
			if (this.socialLogModel.options != null)
			{
				if (this.socialLogModel.options.player_present != null)
				{
					return this.socialLogModel.options.player_present.title;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The model is stored before the view is built because MakeButton reads socialLogModel. The
	/// line width is set only after the buttons exist.
	/// </summary>
	public ZUIView Create(ZUIView tParent, Vector2 tSize, PN_NetPlayerSocialLogModel tData)
	{
		this.socialLogModel = tData;
		this.MakeRootView(tParent, tSize);
		string tText = base.GetTimeLabel(this.socialLogModel.created_at) + "\n" + tData.message;
		this.contentLabel = this.SetLabel(this.rootView, tText, 22f);
		this.MakeButton();
		this.SetContentLabelLineWidth(tParent);
		return this.rootView;
	}

	/// <summary>
	/// Status 4 means the request can still be accepted; any other status, or a missing options or
	/// player_friend, gives false.
	/// </summary>
	public bool IsAppledFriend()
	{
		return this.socialLogModel.options != null && this.socialLogModel.options.player_friend != null && this.socialLogModel.options.player_friend.status == 4;
	}

	private void MakeButton()
	{
		switch (this.socialLogModel.category)
		{
		case NICE:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("common_nice"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_NICE;
			this.SetSendNicePlayerID(this.socialLogModel);
			break;
		// options must be non-null for this category, and with no player_friend no buttons are
		// made. Otherwise status 4 gives an active accept button and any other status a disabled,
		// grayed accepted button with no action name; a visit sub button is added either way.
		case FRIEND_ACCEPT:
			if (this.socialLogModel.options.player_friend != null)
			{
				this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
				if (this.IsAppledFriend())
				{
					this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_accept"));
					this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_APPRY;
				}
				else
				{
					this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_accepted"));
					this.mainButton.interaction.enabled = false;
					this.mainButton.SetGrayscale(true);
				}
				this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
				this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_visit"));
				this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_FARM;
			}
			break;
		case FRIEND_REQUEST:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("common_nice"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_NICE;
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_visit"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_FARM;
			break;
		case GIFT:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_get2"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_GETPRECENT;
			break;
		// Invitation rows get a main button that goes to the news scene and a sub button that
		// sends a friend request.
		case INVITATION:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_get2"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_SCENE_NEWS;
			this.subButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_BROWN);
			this.subButton.AddDefaultLabel(PN_M_Label.Label("friend_invitation_friend"));
			this.subButton.name = PN_NewArrivalsWindowBase.ACTION_FRIEND_REQUEST;
			break;
		case PRE_RGIST:
			this.mainButton = base.MakeButton(this.rootView, PN_NewArrivalsWindowBase.SSS_GREEN);
			this.mainButton.AddDefaultLabel(PN_M_Label.Label("newarrivals_detail"));
			this.mainButton.name = PN_NewArrivalsWindowBase.ACTION_PRE_REGISTRATION;
			break;
		}
		// Runs for every category, including unknown ones that made no buttons.
		this.SetSendNicePlayerID(this.socialLogModel);
		this.SetSubButtonPos();
		this.SetButtonFontSize();
	}
}
