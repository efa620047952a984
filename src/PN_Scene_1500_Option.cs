/*
 * Builds an options screen inside the play screen and reacts to its controls: two volume sliders,
 * two on/off switch pairs for local and server notifications, and buttons for data transfer, full
 * download and closing. The four switch buttons sit in noticeButton as pairs (0/1 local, 2/3
 * server), and the selected side of each pair sits in notice. The local choice is written to
 * PlayerPrefs on each click. The server choice is only sent over the network when the screen
 * closes, and only if it differs from the value loaded at startup. Closing saves the volumes,
 * fades out and changes to the MyFarm scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Scene_1500_Option : PN_SceneController
{
	private ZUIView mBase;
	private ZUIButton debugButton;
	private ZUIButton debugButton2;
	/// <summary>
	/// Server-notification value read from PlayerPrefs in CreateView; IE_FadeOut compares notice[1]
	/// with it to decide whether a network update is needed.
	/// </summary>
	private bool mServerNotify;
	/// <summary>
	/// SetSlider fills this in call order, so index 0 is the BGM slider and 1 the SE slider;
	/// progressBar is filled alongside it with the same indexes.
	/// </summary>
	private List<ZUIScrollBar> scrollBar = new List<ZUIScrollBar>();
	private List<ZUIProgressBar> progressBar = new List<ZUIProgressBar>();
	/// <summary>
	/// Selected side of each switch pair: element 0 is local notification, element 1 server
	/// notification. These defaults only pick the first textures in CreateView, because the
	/// PlayerPrefs checks there overwrite both.
	/// </summary>
	private bool[] notice = new bool[]
	{
		false,
		true
	};
	/// <summary>
	/// Switch buttons in pairs: even indexes are the ON side and odd ones the OFF side (see
	/// SetOnOffLabel), with 0/1 for local and 2/3 for server notification.
	/// </summary>
	private PN_Button[] noticeButton = new PN_Button[4];

	protected override void OnAwake()
	{
		this.mPlayScreen = PN_SceneManager.GetPlayScreen();
		this.CreateView();
	}

	private void LoadTexture()
	{
	}

	private void CreateView()
	{
		this.mRoot = this.mPlayScreen.AddView<ZUIView>("Root");
		this.mRoot.AlignmentCenter();
		this.mRoot.AnchorCenter();
		this.mRoot.SetSize(this.mPlayScreen.size);
		this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(this.mRoot, 0.2f));
		this.mBase = this.mRoot.AddView<ZUIView>("Base");
		this.mBase.AlignmentCenter();
		this.mBase.AnchorCenter();
		this.mBase.SetSize(this.mPlayScreen.size);
		ZUIImage tBGImage = this.mRoot.AddView<ZUIImage>("BGImage");
		tBGImage.AlignmentCenter();
		tBGImage.AnchorCenter();
		tBGImage.depth = 10f;
		tBGImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(Texture2D)) as Texture2D);
		tBGImage.SetScale(1.1111112f, 1f);
		ZUIImage tBGMaskImage = this.mRoot.AddView<ZUIImage>("BGMaskImage");
		tBGMaskImage.AlignmentCenter();
		tBGMaskImage.AnchorCenter();
		tBGMaskImage.depth = 9f;
		tBGMaskImage.SetSize(this.mRoot.size);
		tBGMaskImage.SetColor(2566914048u);
		// The dialog hangs under mBase rather than mRoot, so the fades of mBase in IE_Transfer
		// hide and restore the dialog while the background stays visible.
		ZUIView tMainView = this.mBase.AddView<ZUIView>("main");
		tMainView.depth = 8f;
		tMainView.SetSize(776f, 494f);
		tMainView.AlignmentCenter();
		tMainView.AnchorCenter();
		ZUIImage tDialogImage = PN_CommonUI.CreateDialogView(tMainView, new Vector2(806f, 470f), PN_M_Label.Label("option_title"), "btn_close", new ZUIInteraction.OnClickDelegate(this.OnClick));
		tDialogImage.AlignmentCenter();
		tDialogImage.AnchorCenter();
		PN_Button tButton = PN_CommonUI.CreateDefaultButton(tDialogImage, "button 01", new ZUIInteraction.OnClickDelegate(this.OnClick));
		tButton.SetLocation(516f, 216f);
		tButton.SetSize(248f, 98f);
		tButton.SetDepth(-10f);
		PN_CommonUI.CreateNormalLabel(tButton, 24, PN_M_Label.Label("common_dataTransfer"), "Transfer");
		tButton.name = "Transfer";
		tButton.identity = "Transfer";
		tButton = PN_CommonUI.CreateDefaultButton(tDialogImage, "button 02", new ZUIInteraction.OnClickDelegate(this.OnClick));
		tButton.SetLocation(516f, 328f);
		tButton.SetSize(248f, 98f);
		tButton.SetDepth(-10f);
		PN_CommonUI.CreateNormalLabel(tButton, 24, PN_M_Label.Label("option_download"), "DownLoad");
		tButton.name = "DownLoad";
		tButton.identity = "DownLoad";
		ZUIView tSubView = tDialogImage.AddView<ZUIView>("subview");
		tSubView.SetSize(500f, 400f);
		tSubView.SetLocation(0f, 0f);
		string[] tRowTitles = new string[]
		{
			PN_M_Label.Label("option_bgm"),
			PN_M_Label.Label("option_se"),
			PN_M_Label.Label("option_localNotify"),
			PN_M_Label.Label("option_serverNotify")
		};
		// Rows start at 124 and are 68 apart, so the labels sit at y 124, 192, 260 and 328; the
		// sliders and switches below use the same formula so each lines up with its label.
		int tTopY = 124;
		int tRowSpacing = 68;
		for (int i = 0; i < tRowTitles.Length; i++)
		{
			ZUILabel tRowLabel = PN_CommonUI.CreateNormalLabel(tSubView, 24, tRowTitles[i], tRowTitles[i]);
			tRowLabel.AlignmentLeftTop();
			tRowLabel.AnchorLeftCenter();
			tRowLabel.SetLocation(44f, tTopY + i * tRowSpacing);
		}
		// Order matters: BGM is created first so it becomes index 0 in scrollBar and progressBar,
		// which the volume setup below and VolumeChange rely on.
		this.SetSlider(tSubView, new Vector2(138f, tTopY + 0 * tRowSpacing), "BGM");
		this.SetSlider(tSubView, new Vector2(138f, tTopY + 1 * tRowSpacing), "SE");
		// Initial textures come from the notice defaults: the ON side gets switch_on when the flag
		// is true, and the OFF side gets the opposite.
		PN_Button tNoticeButton = this.SetButton(tSubView, "TextureNew/00.common/UI/switch/", (!this.notice[0]) ? "switch_off" : "switch_on", new Vector2(277f, tTopY + 2 * tRowSpacing), new Vector2(96f, 46f), -3f, new ZUIInteraction.OnClickDelegate(this.ClickNotice));
		this.noticeButton[0] = tNoticeButton;
		tButton = this.SetButton(tSubView, "TextureNew/00.common/UI/switch/", (!this.notice[0]) ? "switch_on" : "switch_off", new Vector2(382f, tTopY + 2 * tRowSpacing), new Vector2(96f, 46f), -3f, new ZUIInteraction.OnClickDelegate(this.ClickNotice));
		this.noticeButton[1] = tButton;
		PN_Button tSwitchOrDebugButton = this.SetButton(tSubView, "TextureNew/00.common/UI/switch/", (!this.notice[1]) ? "switch_off" : "switch_on", new Vector2(277f, tTopY + 3 * tRowSpacing), new Vector2(96f, 46f), -3f, new ZUIInteraction.OnClickDelegate(this.ClickNotice));
		this.noticeButton[2] = tSwitchOrDebugButton;
		tButton = this.SetButton(tSubView, "TextureNew/00.common/UI/switch/", (!this.notice[1]) ? "switch_on" : "switch_off", new Vector2(382f, tTopY + 3 * tRowSpacing), new Vector2(96f, 46f), -3f, new ZUIInteraction.OnClickDelegate(this.ClickNotice));
		this.noticeButton[3] = tButton;
		// Runs only after all four slots are filled, because BtnSelect reads noticeButton. It
		// gives each button its ON/OFF label and makes the button showing switch_on unclickable,
		// so only the other side of a pair reacts.
		for (int j = 0; j < this.noticeButton.Length; j++)
		{
			this.noticeButton[j].SetBorder(25, 25, 5, 5);
			if (this.noticeButton[j].texture.name == "switch_on")
			{
				this.BtnSelect(j, "switch_on", false);
			}
			else
			{
				this.BtnSelect(j, "switch_off", true);
			}
		}
		// Debug buttons are created only for development and staging servers; debugButton is only
		// set here, and ChangeDebugMode is only wired to the button made here.
		if (PN_SceneManager.GetInstance().playerServer == PN_SceneManager.PLAYER_SERVER.DEVELOPMENT || PN_SceneManager.GetInstance().playerServer == PN_SceneManager.PLAYER_SERVER.STAGING)
		{
			tSwitchOrDebugButton = this.SetButton(this.mBase, "Sprites/99_Common/", "btn_brown/btn_M_brown", Vector2.zero, new Vector2(250f, 40f), -10f, new ZUIInteraction.OnClickDelegate(this.ChangeDebugMode));
			tSwitchOrDebugButton.AlignmentLeftTop();
			tSwitchOrDebugButton.AnchorLeftTop();
			tSwitchOrDebugButton.AddLabel("DebugMode : " + PN_Work.debugMode.ToString());
			tSwitchOrDebugButton.depth = -900f;
			this.debugButton = tSwitchOrDebugButton;
			tSwitchOrDebugButton = this.SetButton(this.mBase, "Sprites/99_Common/", "btn_brown/btn_M_brown", new Vector2(270f, 0f), new Vector2(250f, 40f), -10f, new ZUIInteraction.OnClickDelegate(this.ChangePushDebug));
			tSwitchOrDebugButton.AlignmentLeftTop();
			tSwitchOrDebugButton.AnchorLeftTop();
			tSwitchOrDebugButton.AddLabel("Push Debug");
			tSwitchOrDebugButton.depth = -900f;
			this.debugButton2 = tSwitchOrDebugButton;
		}
		Debug.Log(PN_Player.GetBgmVolume() + " : " + PN_Player.seVolume);
		// Volume is mapped onto the slider track. With the 0.2 present ratio set in SetSlider the
		// track spans 0.8, so a volume of 0.5 gives state 0.4, and GetScrollBarState divides that
		// back to 0.5 for the progress bar.
		this.scrollBar[0].SetState(PN_Player.GetBgmVolume() * (1f - this.scrollBar[0].presentRatio));
		this.progressBar[0].SetState(this.GetScrollBarState(0));
		this.scrollBar[1].SetState(PN_Player.seVolume * (1f - this.scrollBar[1].presentRatio));
		this.progressBar[1].SetState(this.GetScrollBarState(1));
		// A stored 0 selects OFF and any other value selects ON; with no key stored yet, local
		// notification defaults to ON.
		if (PlayerPrefs.HasKey("LocalNotification"))
		{
			if (PlayerPrefs.GetInt("LocalNotification") == 0)
			{
				this.BtnSelect(0, "switch_off", true);
				this.BtnSelect(1, "switch_on", false);
				this.notice[0] = false;
			}
			else
			{
				this.BtnSelect(0, "switch_on", false);
				this.BtnSelect(1, "switch_off", true);
				this.notice[0] = true;
			}
		}
		else
		{
			this.BtnSelect(0, "switch_on", false);
			this.BtnSelect(1, "switch_off", true);
			this.notice[0] = true;
		}
		// Same rule for server notification, and mServerNotify records the starting value so
		// IE_FadeOut only calls the server when the player changed it.
		if (PlayerPrefs.HasKey("ServerNotification"))
		{
			if (PlayerPrefs.GetInt("ServerNotification") == 0)
			{
				Debug.Log("Set = 0");
				this.BtnSelect(2, "switch_off", true);
				this.BtnSelect(3, "switch_on", false);
				this.notice[1] = false;
				this.mServerNotify = false;
			}
			else
			{
				Debug.Log("Set = 1");
				this.BtnSelect(2, "switch_on", false);
				this.BtnSelect(3, "switch_off", true);
				this.notice[1] = true;
				this.mServerNotify = true;
			}
		}
		else
		{
			Debug.Log("SetNON");
			this.BtnSelect(2, "switch_on", false);
			this.BtnSelect(3, "switch_off", true);
			this.notice[1] = true;
			this.mServerNotify = true;
		}
	}

	/// <summary>
	/// Flips the global debug flag and refreshes the button's label; pointer states other than
	/// ZUIClickType.Always are ignored.
	/// </summary>
	private void ChangeDebugMode(ZUIPointer p)
	{
		if (p.state != (int)ZUIClickType.Always)
		{
			return;
		}
		PN_Work.debugMode = !PN_Work.debugMode;
		this.debugButton.GetLabel().SetText("DebugMode : " + PN_Work.debugMode.ToString());
	}

	/// <summary>
	/// Registers a push API instance for alert notifications with empty callbacks; it is only
	/// reachable from the Push Debug button on development and staging.
	/// </summary>
	private void ChangePushDebug(ZUIPointer p)
	{
		if (p.state != (int)ZUIClickType.Always)
		{
			return;
		}
		PN_SollevikPushAPI tPushAPI = new PN_SollevikPushAPI();
		tPushAPI.Register(PN_SollevikRemoteNotificationType.Alert, delegate(string message, Hashtable payload)
		{
		}, delegate(string message, Hashtable payload)
		{
		});
	}

	/// <summary>
	/// Loads a texture from _path and _name and adds a left-top aligned button of the given size,
	/// location and depth under _rootView, sending its clicks to clickEvent.
	/// </summary>
	private PN_Button SetButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent)
	{
		Texture2D texture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		PN_Button tButton = _rootView.AddView<PN_Button>();
		tButton.AlignmentLeftTop();
		tButton.AnchorLeftCenter();
		tButton.depth = _depth;
		tButton.SetTexture(texture);
		tButton.SetOnClickDelegate(clickEvent);
		tButton.SetSize(_size);
		tButton.SetLocation(_location);
		return tButton;
	}

	/// <summary>
	/// Each call adds a scroll bar whose knob the player drags and a progress bar child that shows
	/// the value as a fill. Both are appended to the lists, so call order defines the index.
	/// Presses go to VolumeChange, and _identity tells it which slider sent them.
	/// </summary>
	private ZUIScrollBar SetSlider(ZUIView _rootView, Vector2 _location, string _identity)
	{
		ZUIScrollBar tScrollBar = _rootView.AddView<ZUIScrollBar>("scrollBar");
		tScrollBar.AlignmentLeftTop();
		tScrollBar.AnchorLeftCenter();
		tScrollBar.SetSize(346f, 66f);
		tScrollBar.SetLocation(_location);
		tScrollBar.SetMinimumRatio(0.1f);
		tScrollBar.SetPresentRatio(0.2f);
		tScrollBar.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.VolumeChange));
		tScrollBar.SetIdentity(_identity);
		ZUIProgressBar tProgressBar = tScrollBar.AddView<ZUIProgressBar>("progress");
		tProgressBar.SetSize(310f, 40f);
		tProgressBar.AlignmentCenter();
		tProgressBar.AnchorCenter();
		tProgressBar.SetThumb(tProgressBar.frame.AddView<ZUIImage>("thumb"));
		tProgressBar.thumb.SetTexture(PN_Resources.Load("Sprites/99_Common/", "slider/slider_bar", typeof(Texture2D)) as Texture2D);
		tProgressBar.frame.SetTexture(PN_Resources.Load("Sprites/99_Common/", "slider/slider_base", typeof(Texture2D)) as Texture2D);
		tProgressBar.ratio = null;
		tProgressBar.thumb.SetBorder(10, 10, 9, 9);
		tProgressBar.frame.SetBorder(10, 10, 9, 9);
		tProgressBar.thumb.SetPadding(4, 5, 5, 10);
		tScrollBar.SetThumb(tScrollBar.frame.AddView<ZUIImage>("frame"));
		tScrollBar.thumb.SetTexture(PN_Resources.Load("Sprites/99_Common/", "slider/slider_knob", typeof(Texture2D)) as Texture2D);
		// The scroll bar's own frame is made transparent so only the progress bar and the knob are
		// visible.
		tScrollBar.frame.SetColor(Color.clear);
		tScrollBar.thumb.SetDepth(-5f);
		tScrollBar.thumb.SetSize(66f, 66f);
		this.scrollBar.Add(tScrollBar);
		this.progressBar.Add(tProgressBar);
		return tScrollBar;
	}

	/// <summary>
	/// Adds an image view named after its texture file and places it left-top at _location; passing
	/// Vector2.zero as _size leaves the size untouched.
	/// </summary>
	private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
		ZUIImage tImage = _rootView.AddView<ZUIImage>(_name);
		Texture2D texture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		tImage.AlignmentLeftTop();
		tImage.AnchorLeftTop();
		tImage.SetTexture(texture);
		tImage.SetLocation(_location);
		if (_size != Vector2.zero)
		{
			tImage.SetSize(_size);
		}
		tImage.SetDepth(_depth);
		return tImage;
	}

	/// <summary>
	/// Handles presses on either slider: identity BGM maps to index 0, SE to 1, and any other
	/// identity returns early. The normalized value updates the progress bar. BGM volume is then
	/// applied to the sound system at once, while SE volume is only stored. Neither is persisted
	/// until the close button calls SaveAudioVolume.
	/// </summary>
	public void VolumeChange(ZUIPointer p)
	{
		int tIndex = (!(p.identity == "BGM")) ? 1 : 0;
		if (tIndex == 1 && p.identity != "SE")
		{
			return;
		}
		float scrollBarState = this.GetScrollBarState(tIndex);
		this.progressBar[tIndex].SetState(scrollBarState);
		if (tIndex == 0)
		{
			PN_Player.bgmVolume = scrollBarState;
			PN_SoundADX.SetBGMVolume(PN_Player.bgmVolume);
		}
		else if (tIndex == 1)
		{
			PN_Player.seVolume = scrollBarState;
			// The sample effect plays only when the press ends, not on every move.
			if (p.state == (int)ZUIPressType.End)
			{
				PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
			}
		}
	}

	/// <summary>
	/// Converts the knob position into a volume by dividing it by the track length; for example,
	/// presentRatio 0.2 and state 0.6 give 0.6 / 0.8 = 0.75.
	/// </summary>
	private float GetScrollBarState(int index)
	{
		float tTrackLength = 1f - this.scrollBar[index].presentRatio;
		return this.scrollBar[index].state / tTrackLength;
	}

	/// <summary>
	/// Routes the dialog's clicks: the close button is matched by name, and the download and
	/// transfer buttons by the identity set in CreateView.
	/// </summary>
	private void OnClick(ZUIPointer p)
	{
		if (p.name == "btn_close")
		{
			PN_Player.SaveAudioVolume();
			this.mRoot.StartCoroutine(this.IE_FadeOut());
		}
		else if (p.identity == "DownLoad")
		{
			// The screen is hidden while the download overlay runs; OnSceneFinishDelegate
			// reactivates both objects when that scene finishes.
			this.mRoot.SetActive(false);
			base.gameObject.SetActive(false);
			PN_SaveManager.Instance.SetData<int>(eSaveType.FullDownload, 1);
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.DownloadWithTag, 10f, new PN_SceneManager.OnSceneFinishDelegate(this.OnSceneFinishDelegate), new object[0]);
		}
		else if (p.identity == "Transfer")
		{
			this.mRoot.StartCoroutine(this.IE_Transfer());
		}
	}

	/// <summary>
	/// Waits for the 0.2 second fade and pins alpha at 0. It sends the server-notification setting
	/// only when it changed, and only then removes this scene and switches to MyFarm, so the
	/// network call completes before the scene is torn down.
	/// </summary>
	private IEnumerator IE_FadeOut()
	{
		yield return this.mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(this.mRoot, 0.2f));
		this.mRoot.alpha = 0f;
		if (this.mServerNotify != this.notice[1])
		{
			Debug.Log("notice [1] = " + this.notice[1]);
			yield return this.mRoot.StartCoroutine(this.IE_NoticeSettingUpdate(this.notice[1]));
		}
		PN_Scene_15_Controller.RemoveScene();
		PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
		yield break;
	}

	private void OnSceneFinishDelegate(UnityEngine.Object tObject)
	{
		base.gameObject.SetActive(true);
		this.mRoot.SetActive(true);
	}

	/// <summary>
	/// Each branch fires only when the clicked button is the side not yet selected, so clicking the
	/// current side changes nothing. Local changes are saved to PlayerPrefs at once, while server
	/// changes only update notice[1] until the screen closes.
	/// </summary>
	private void ClickNotice(ZUIPointer p)
	{
		if (p.gameObject == this.noticeButton[0].gameObject && !this.notice[0])
		{
			this.BtnSelect(0, "switch_on", false);
			this.BtnSelect(1, "switch_off", true);
			this.notice[0] = true;
			PlayerPrefs.SetInt("LocalNotification", 1);
			PlayerPrefs.Save();
		}
		else if (p.gameObject == this.noticeButton[1].gameObject && this.notice[0])
		{
			this.BtnSelect(0, "switch_off", true);
			this.BtnSelect(1, "switch_on", false);
			this.notice[0] = false;
			PlayerPrefs.SetInt("LocalNotification", 0);
			PlayerPrefs.Save();
		}
		else if (p.gameObject == this.noticeButton[2].gameObject && !this.notice[1])
		{
			this.BtnSelect(2, "switch_on", false);
			this.BtnSelect(3, "switch_off", true);
			this.notice[1] = true;
		}
		else if (p.gameObject == this.noticeButton[3].gameObject && this.notice[1])
		{
			this.BtnSelect(2, "switch_off", true);
			this.BtnSelect(3, "switch_on", false);
			this.notice[1] = false;
		}
	}

	/// <summary>
	/// Blocks input while the config request runs. It stores the receive flag returned by the
	/// server rather than tFlg, so PlayerPrefs holds what the server reports.
	/// </summary>
	private IEnumerator IE_NoticeSettingUpdate(bool tFlg)
	{
		ZUIInputManager.abort = true;
		PN_NetConfigUpdate tAPI = new PN_NetConfigUpdate();
		tAPI.ConfigUpdate(tFlg);
		yield return this.mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		PlayerPrefs.SetInt("ServerNotification", (!tAPI.configUpdateData.push_config.receive) ? 0 : 1);
		Debug.Log("PlayerPrefs = " + PlayerPrefs.GetInt("ServerNotification"));
		PlayerPrefs.Save();
		Debug.Log("tAPI.configUpdateData.push_config.receive = " + tAPI.configUpdateData.push_config.receive);
		ZUIInputManager.abort = false;
		yield break;
	}

	/// <summary>
	/// Shows a switch button in the given state: callers give the selected side switch_on and
	/// disable it, and give the other side switch_off and keep it clickable.
	/// </summary>
	private void BtnSelect(int arrayNum, string BtnTexName, bool _enable)
	{
		Texture2D tTex = PN_Resources.Load("TextureNew/00.common/UI/switch/", BtnTexName, typeof(Texture2D)) as Texture2D;
		this.BtnReset(this.noticeButton[arrayNum], tTex, _enable);
		this.SetOnOffLabel(arrayNum, _enable);
	}

	/// <summary>
	/// Size and border are read before SetTexture and reapplied after it, keeping the button's
	/// layout fixed across texture swaps.
	/// </summary>
	private void BtnReset(PN_Button _btn, Texture2D _btntex, bool _enable)
	{
		Vector2 size = _btn.size;
		RectOffset border = _btn.border;
		_btn.SetTexture(_btntex);
		_btn.SetSize(size);
		_btn.SetBorder(border);
		_btn.interaction.SetEnabled(_enable);
	}

	/// <summary>
	/// Even indexes read ON and odd ones read OFF, and the label colour marks whether the button is
	/// enabled. A label is added first if the button has none.
	/// </summary>
	private void SetOnOffLabel(int tIndex, bool tEnable)
	{
		if (tIndex > this.noticeButton.Length)
		{
			return;
		}
		if (this.noticeButton[tIndex] == null)
		{
			return;
		}
		PN_Button tButton = this.noticeButton[tIndex];
		if (tButton.GetLabel() == null)
		{
			tButton.AddLabel(string.Empty);
		}
		string tOnOffText = (tIndex % 2 != 0) ? "OFF" : "ON";
		if (tEnable)
		{
			tButton.GetLabel().SetColor(4294967015u);
		}
		else
		{
			tButton.GetLabel().SetColor(4291162136u);
		}
		tButton.GetLabel().text = tOnOffText;
		tButton.GetLabel().AlignmentCenter();
		tButton.GetLabel().AnchorCenter();
		tButton.GetLabel().SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
	}

	protected override void OnLateUpdate()
	{
	}

	/// <summary>
	/// Swaps the options dialog for the transfer passcode window and waits until it closes. If no
	/// transfer code was produced, the dialog fades back in here. Otherwise the code and password
	/// are copied before the window is destroyed and then shown by IE_ShowTransfer, which restores
	/// the dialog itself.
	/// </summary>
	private IEnumerator IE_Transfer()
	{
		PN_Motion.FadeOut(this.mBase, 0f, 0.2f);
		PN_UI_TransferPassCode tTransferWindow = this.mRoot.AddView<PN_UI_TransferPassCode>("Transfer Window");
		tTransferWindow.Initialize();
		PN_Motion.FadeIn(tTransferWindow, 0f, 0.2f);
		while (tTransferWindow.mEnable)
		{
			yield return null;
		}
		PN_Motion.FadeOut(tTransferWindow, 0f, 0.2f);
		if (tTransferWindow.mTransferCode == string.Empty)
		{
			PN_Motion.FadeIn(this.mBase, 0f, 0.2f);
		}
		// Waiting for alpha 0 lets the fade-out finish before DestroyImmediate removes the window.
		while (tTransferWindow.alpha != 0f)
		{
			yield return null;
		}
		if (tTransferWindow.mTransferCode != string.Empty)
		{
			string tCode = tTransferWindow.mTransferCode;
			string tPass = tTransferWindow.mPassword;
			tTransferWindow.DestroyImmediate();
			yield return this.mRoot.StartCoroutine(this.IE_ShowTransfer(tCode, tPass));
		}
		else
		{
			tTransferWindow.DestroyImmediate();
		}
		yield break;
	}

	/// <summary>
	/// Shows the transfer code and password and waits until the window closes. It then fades the
	/// window out, restores the dialog, and destroys the window once it is fully transparent.
	/// </summary>
	private IEnumerator IE_ShowTransfer(string tTransferCode, string tPassword)
	{
		PN_UI_ShowTransferCode tShowTransferWindow = this.mRoot.AddView<PN_UI_ShowTransferCode>("Transfer Show Window");
		tShowTransferWindow.Initialize(tTransferCode, tPassword);
		PN_Motion.FadeIn(tShowTransferWindow, 0f, 0.2f);
		while (tShowTransferWindow.mEnable)
		{
			yield return null;
		}
		PN_Motion.FadeOut(tShowTransferWindow, 0f, 0.2f);
		PN_Motion.FadeIn(this.mBase, 0f, 0.2f);
		while (tShowTransferWindow.alpha != 0f)
		{
			yield return null;
		}
		tShowTransferWindow.DestroyImmediate();
		yield break;
	}

	/// <summary>
	/// Texture names of the two switch states, the same strings passed to BtnSelect.
	/// </summary>
	private struct TextureName
	{
		public const string base_On = "switch_on";

		public const string base_Off = "switch_off";
	}
}
