/*
 * Shared base for news dialogs. It builds a full-size screen root with a contents view, places a
 * background, frame and close button on it, and fades and scales the contents in and out.
 * CreateRootWindow must run before CreateCommonUI and the coroutines, since they use mContents and
 * mRoot. A close goes through OnClickCancel, which plays the closing motion; when the motion
 * finishes, OnFinishEndMotion sets IsFinish and hides the contents. The coroutines send a like or
 * a friend request, wait for the network round trip on mRoot, and show an OK alert on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_NewsDialogBase
{
	protected const string mPath = "Textures/_Scene_09_Present";

	protected const string CLOSE_BTN_NAME = "close btn";

	/// <summary>
	/// Same value as the font size GetTopMessageSize applies.
	/// </summary>
	protected const float TOP_FONT_SIZE = 34f;

	protected const string ICON_PATH = "Textures/_Scene_09_Present/itemicon";

	protected ZUIScreen mRoot;

	protected ZUIView mContents;

	protected ZUIImage mFrameView;

	protected PN_Button mCloseButton;

	public ZUIButton farmButton;

	public PN_NewsDialogBase.FarmButtonDelegate farmbuttonDelegate;

	public ZUIButton nextSceneButton;

	protected bool mIsFinish;

	public bool IsFinish
	{
		get
		{
			return this.mIsFinish;
		}
	}

	/// <summary>
	/// The screen root and the inner contents view both take the parent's size and are centered.
	/// The root handles touches itself instead of passing them to its parent.
	/// </summary>
	protected void CreateRootWindow(ZUIView tParent, float tDepth, float tCameraDepth, string tName)
	{
		this.mRoot = tParent.AddView<ZUIScreen>("ContentRoot");
		this.mRoot.SetSize(tParent.GetSize());
		this.mRoot.AlignmentCenter();
		this.mRoot.AnchorCenter();
		this.mRoot.SetCameraDepth(tCameraDepth);
		this.mRoot.SetDepth(tDepth);
		this.mRoot.name = tName;
		this.mRoot.interaction.enabled = true;
		this.mRoot.interaction.throwToParent = false;
		this.mContents = this.mRoot.AddView<ZUIView>("ContentRoot");
		this.mContents.SetSize(tParent.GetSize());
		this.mContents.AlignmentCenter();
		this.mContents.AnchorCenter();
	}

	/// <summary>
	/// Reads mContents.size, so CreateRootWindow has to run first. The background is added under
	/// tParent, while the frame and close button go under mContents.
	/// </summary>
	protected void CreateCommonUI(ZUIView tParent, ZUIInteraction.OnClickDelegate tOnClickDelegate)
	{
		ZUIImage backgroundImage = tParent.AddView<ZUIImage>("CommonBG");
		backgroundImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Common_BG01", typeof(Texture2D)) as Texture2D);
		backgroundImage.SetSize(this.mContents.size);
		backgroundImage.SetDepth(-0.1f);
		this.mFrameView = this.mContents.AddView<ZUIImage>("FrameView");
		this.mFrameView.AlignmentCenter();
		this.mFrameView.AnchorCenter();
		this.mFrameView.SetTexture(PN_Resources.Load("Textures/_Scene_09_Present", "news_frame", typeof(Texture2D)) as Texture2D);
		this.mCloseButton = this.mFrameView.AddView<PN_Button>();
		this.mCloseButton.depth = -5f;
		this.mCloseButton.SetOnClickDelegate(tOnClickDelegate);
		this.mCloseButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
		this.mCloseButton.AlignmentRightTop();
		this.mCloseButton.AnchorRightTop();
		this.mCloseButton.SetLocation(20f, -20f);
		this.mCloseButton.name = "close btn";
		this.mCloseButton.se = PN_SoundADX.OK;
	}

	protected ZUIMotion GetStartAndEndMotion(bool isStart)
	{
		return this.GetStartAndEndMotion(isStart, false);
	}

	/// <summary>
	/// Opening runs alpha from 0 to 1 and scale from 0 to 1; closing runs alpha from 1 to 0 and
	/// scale from 1 to 0, both over 0.3 s. With isOk, both take 0.2 s and the closing scale grows
	/// to 1.2 instead of shrinking, so the view swells as it fades.
	/// </summary>
	protected ZUIMotion GetStartAndEndMotion(bool isStart, bool isOk)
	{
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.alpha.enabled = true;
		motion.alpha.duration = 0.3f;
		motion.alpha.start = ((!isStart) ? 1f : 0f);
		motion.alpha.end = ((!isStart) ? 0f : 1f);
		motion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		motion.scale.enabled = true;
		motion.scale.duration = 0.3f;
		if (isOk)
		{
			motion.scale.start = ((!isStart) ? Vector2.one : Vector2.zero);
			motion.scale.end = ((!isStart) ? new Vector2(1.2f, 1.2f) : Vector2.one);
			motion.alpha.duration = 0.2f;
			motion.scale.duration = 0.2f;
		}
		else
		{
			motion.scale.start = ((!isStart) ? Vector2.one : Vector2.zero);
			motion.scale.end = ((!isStart) ? Vector2.zero : Vector2.one);
		}
		motion.scale.place = ZUIPlace.AbsoluteAndReplace;
		return motion;
	}

	public virtual void Create(ZUIView tParent, object tData, float tDepth, string tTopString)
	{
	}

	public virtual void Destroy()
	{
	}

	/// <summary>
	/// A null entry gets the box icon. resource_type 1 uses the monster icon, types 3 to 6 use
	/// fixed icons, and any other type, 2 included, loads an item icon by resource_content.
	/// </summary>
	public static Texture2D GetPresentTexture(PN_NetSaveResourceData tData)
	{
		if (tData == null)
		{
			return PN_Resources.Load("Textures/_Scene_09_Present/itemicon", "box", typeof(Texture2D)) as Texture2D;
		}
		int resource_type = tData.resource_type;
		switch (resource_type)
		{
		case 1:
			return PN_MonsterSprite.LoadIconTexture(tData.resource_content);
		default:
			return PN_UI_Item.LoadIcon(tData.resource_content);
		case 3:
			return PN_Resources.Load("Textures/_Scene_09_Present/itemicon", "gold_c", typeof(Texture2D)) as Texture2D;
		case 4:
			return PN_Resources.Load("Textures/_Scene_09_Present/itemicon", "lapis_icon", typeof(Texture2D)) as Texture2D;
		case 5:
			return PN_Resources.Load("Textures/_Scene_09_Present/itemicon", "ticket", typeof(Texture2D)) as Texture2D;
		case 6:
			return PN_Resources.Load("Textures/_Scene_09_Present/itemicon", "exp_item_b", typeof(Texture2D)) as Texture2D;
		}
	}

	/// <summary>
	/// Applies the top font size and text to an existing label, substituting a placeholder for a
	/// null message. It measures nothing and does nothing for a null label.
	/// </summary>
	protected void GetTopMessageSize(string tMessage, ref ZUILabel rLabel)
	{
		if (rLabel != null)
		{
			rLabel.SetFontSize(34f);
			if (tMessage == null)
			{
				rLabel.text = "Message is NULL";
			}
			else
			{
				rLabel.text = tMessage;
			}
		}
	}

	/// <summary>
	/// Acts only on pointer state 0, and switches off the clicked button's ZUIButton component
	/// while the closing motion plays. Without mContents nothing happens and IsFinish stays false.
	/// </summary>
	protected void OnClickCancel(ZUIPointer p)
	{
		if (p.state != 0)
		{
			return;
		}
		if (this.mContents != null)
		{
			this.mContents.transition.Play(this.GetStartAndEndMotion(false));
			this.mContents.transition.SetOnFinishDelegate(new ZUITransition.OnFinishDelegate(this.OnFinishEndMotion));
			ZUIButton component = p.gameObject.GetComponent<ZUIButton>();
			if (component != null)
			{
				Debug.Log("btn enable false");
				component.enabled = false;
			}
		}
	}

	/// <summary>
	/// Clears the finish delegate, marks the dialog finished and forces alpha to 0, so the contents
	/// stay hidden after the motion.
	/// </summary>
	protected virtual void OnFinishEndMotion(ZUITransition t)
	{
		if (t != null)
		{
			t.SetOnFinishDelegate(null);
		}
		this.mIsFinish = true;
		if (this.mContents != null)
		{
			this.mContents.SetAlpha(0f);
		}
	}

	protected ZUIButton MakeButton(ZUIView tParent, int btnType)
	{
		return PN_NewArrivalsWindowBase.MakeCommonButton(tParent, btnType);
	}

	protected Texture2D LoadNavi(string tFileName)
	{
		return PN_Resources.Load("TextureNew/00.common/UI/chara/", tFileName, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// Needs mRoot to host the network coroutine. A failed request ends silently; on success it
	/// waits one frame and then shows an OK-only alert.
	/// </summary>
	protected IEnumerator IE_Nice(int player_id, int tLocation)
	{
		int[] tPlayerIds = new int[1] { player_id };
		PN_Debug.Log("SEND LIKE :" + player_id);
		PN_NetFriendAPI friendApi = new PN_NetFriendAPI();
		friendApi.SendLike(tPlayerIds, tLocation);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		if (!PN_Network.isSuccess)
		{
			yield break;
		}
		yield return null;
		string[] tButtonName = new string[]
		{
			"OK"
		};
		PN_AlertDialog.Open(this.mRoot, 100, string.Empty, PN_M_Label.Label("newsdialog_send_nice"), tButtonName, null);
		yield break;
	}

	/// <summary>
	/// Follows the same flow as IE_Nice, but sends a friend request for one player.
	/// </summary>
	protected IEnumerator IE_FrendRequestSend(int terget_player_id)
	{
		PN_NetFriendAPI friendApi = new PN_NetFriendAPI();
		friendApi.Send(terget_player_id);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		if (!PN_Network.isSuccess)
		{
			yield break;
		}
		yield return null;
		string[] tButtonName = new string[]
		{
			"OK"
		};
		PN_AlertDialog.Open(this.mRoot, 100, string.Empty, PN_M_Label.Label("newsdialog_send_friend"), tButtonName, null);
		yield break;
	}

	public delegate void FarmButtonDelegate(object o);
}
