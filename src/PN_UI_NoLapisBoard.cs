/*
 * Shows a full-screen overlay telling the player they are short of lapis, with an OK button and a
 * close button, and reports the choice through a callback. Create must run first: it builds the
 * screen, the clay window, the speech balloon and both buttons, and WindowIn then plays the entry
 * motion. A click on either button goes to OnOverRayFinish, which stops both buttons' interaction,
 * passes 0 (close) or 1 (OK) to the alert delegate with a null identity, and starts WindowOut.
 * When the exit transition ends, OnFinishWindowOut destroys the root screen, so the overlay cannot
 * be shown again without another Create.
 */
using System;
using UnityEngine;

public class PN_UI_NoLapisBoard
{
	// アラートの結果: 閉じる(0)はコンティニュー待ちへ戻る、OK(1)はコンティニューをやめてラピス購入へ
	public enum eUI_AlertResultNoLapisBoard
	{
		StepUp = 0,
		Cancel,
	}

	/// <summary>
	/// Owns the entry and exit motion; WindowIn, WindowOut and IsAnimation do nothing or return
	/// false while it is null, that is, before Create.
	/// </summary>
	private PN_UI_SmallClayWindo mClayWindow;

	private ZUIImage rootView;

	private ZUIScreen rootScreen;

	private ZUIButton mShopButton;

	private ZUIButton mCloseButton;

	private PN_UI_NoLapisBoard.OnAlertDelegate mOnAlertDelegate;

	private PN_UI_NoLapisBoard.OnAlertContentDelegate mOnAlertContentDelegate;

	public PN_UI_NoLapisBoard()
	{
	}

	public void Create(ZUIView tParent, float tDepth, float tCameraDepth)
	{
		ZUIScreen playScreen = PN_SceneManager.GetPlayScreen();
		this.rootScreen = tParent.AddView<ZUIScreen>("PN_UI_NoLapisBoard");
		this.rootScreen.AlignmentCenter();
		this.rootScreen.AnchorCenter();
		this.rootScreen.SetSize(playScreen.GetSize());
		this.rootScreen.colorFill = false;
		this.rootScreen.cameraDepth = tCameraDepth;
		this.rootScreen.interaction.enabled = true;
		this.rootScreen.interaction.throwToParent = false;
		this.mClayWindow = new PN_UI_SmallClayWindo();
		// Every later child is added to the content view that the clay window returns, not to
		// rootScreen directly.
		this.rootView = this.mClayWindow.Create(this.rootScreen, 1f, -50f, string.Empty);
		ZUIImage tTitleImage = this.rootView.AddView<ZUIImage>("top label");
		tTitleImage.AlignmentCenterTop();
		tTitleImage.AnchorCenterTop();
		tTitleImage.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/continue/title_continue_04", typeof(Texture2D)) as Texture2D);
		tTitleImage.SetLocationY(15f);
		Texture2D tCharaTexture = PN_Resources.Load("Textures/_Scene_30_Game/continue/nav_08", typeof(Texture2D)) as Texture2D;
		ZUIImage tCharaImage = this.rootView.AddView<ZUIImage>("CharaImage");
		tCharaImage.AlignmentLeftCenter();
		tCharaImage.AnchorLeftCenter();
		tCharaImage.SetTexture(tCharaTexture);
		tCharaImage.SetLocation(8f, 23f);
		tCharaImage.SetScale(0.9f);
		ZUIImage tBalloonImage = tCharaImage.AddView<ZUIImage>("fukidasi");
		tBalloonImage.AlignmentCenter();
		tBalloonImage.AnchorLeftCenter();
		tBalloonImage.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/continue/balloon", typeof(Texture2D)) as Texture2D);
		tBalloonImage.SetLocation(71f, -88f);
		ZUILabel tBalloonLabel = tBalloonImage.AddView<ZUILabel>("label");
		tBalloonLabel.SetFont(PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont);
		tBalloonLabel.AlignmentCenter();
		tBalloonLabel.AnchorCenter();
		tBalloonLabel.SetFontSize(25f);
		tBalloonLabel.SetLocationX(6f);
		tBalloonLabel.SetColor(4281928448u);
		tBalloonLabel.text = "ラピスが足りないわ…";
		// The OK button keeps the name "ContinueButton"; OnClickDelegate only tests for "cancel",
		// so this or any other sender reports 1.
		ZUIButton tOkButton = this.mClayWindow.CreateGreenBtn(this.rootView, 0);
		tOkButton.AlignmentRightBottom();
		tOkButton.AnchorRightBottom();
		tOkButton.SetLocation(-60f, -60f);
		tOkButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegate));
		tOkButton.AddLabel("OK");
		tOkButton.name = "ContinueButton";
		this.mShopButton = tOkButton;
		ZUIButton tCloseButton = this.rootView.AddView<ZUIButton>("cancell");
		tCloseButton.AlignmentRightTop();
		tCloseButton.AnchorRightTop();
		tCloseButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
		// The view is created as "cancell" but renamed here; OnClickDelegate compares p.name with
		// "cancel", so both strings must change together.
		tCloseButton.name = "cancel";
		tCloseButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegate));
		this.mCloseButton = tCloseButton;
	}

	/// <summary>
	/// Acts only on pointer state 0; the button named "cancel" maps to result 0 and every other
	/// sender maps to result 1.
	/// </summary>
	private void OnClickDelegate(ZUIPointer p)
	{
		if (p.state != 0)
		{
			return;
		}
		if (p.name == "cancel")
		{
			this.OnOverRayFinish(0);
			return;
		}
		this.OnOverRayFinish(1);
	}

	private void OnSceneFinishDelegate(UnityEngine.Object tObject)
	{
		this.OnOverRayFinish(1);
	}

	/// <summary>
	/// Sets abort on both buttons before anything else, so the buttons are already stopped when the
	/// callback runs and the window slides out; the callback is skipped if none was set.
	/// </summary>
	private void OnOverRayFinish(int tIndex)
	{
		if (this.mShopButton != null)
		{
			this.mShopButton.interaction.abort = true;
		}
		if (this.mCloseButton != null)
		{
			this.mCloseButton.interaction.abort = true;
		}
		if (this.mOnAlertDelegate != null)
		{
			this.mOnAlertDelegate(null, tIndex);
		}
		this.WindowOut();
	}

	public virtual void WindowIn()
	{
		if (this.mClayWindow == null)
		{
			return;
		}
		this.mClayWindow.WindowIn();
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
	}

	public virtual void WindowOut()
	{
		if (this.mClayWindow == null)
		{
			return;
		}
		// The finish callback is attached before WindowOut starts the motion, so it is in place
		// when the transition ends.
		this.mClayWindow.rootView.transition.SetOnFinishDelegate(new ZUITransition.OnFinishDelegate(this.OnFinishWindowOut));
		this.mClayWindow.WindowOut();
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_slide);
	}

	public bool IsAnimation()
	{
		return !(this.mClayWindow == null) && this.mClayWindow.IsAnimation();
	}

	private void OnFinishWindowOut(ZUITransition t)
	{
		// The callback is cleared before the screen is destroyed so this transition cannot call it
		// a second time.
		t.SetOnFinishDelegate(null);
		this.rootScreen.Destroy();
	}

	/// <summary>
	/// Same as assigning onAlertDelegate; the callback receives a null identity and a result of 0
	/// or 1 from OnOverRayFinish.
	/// </summary>
	public void SetOnAlertDelegate(PN_UI_NoLapisBoard.OnAlertDelegate tOnAlertDelegate)
	{
		this.onAlertDelegate = tOnAlertDelegate;
	}

	public void SetOnAlertContentDelegate(PN_UI_NoLapisBoard.OnAlertContentDelegate tOnAlertContentDelegate)
	{
		this.onAlertContentDelegate = tOnAlertContentDelegate;
	}

	public PN_UI_NoLapisBoard.OnAlertDelegate onAlertDelegate
	{
		get
		{
			return this.mOnAlertDelegate;
		}
		set
		{
			this.mOnAlertDelegate = value;
		}
	}

	public PN_UI_NoLapisBoard.OnAlertContentDelegate onAlertContentDelegate
	{
		get
		{
			return this.mOnAlertContentDelegate;
		}
		set
		{
			this.mOnAlertContentDelegate = value;
		}
	}

	/// <summary>
	/// tIdentity is always null when this class calls it; tResult is 0 after the close button and 1
	/// after any other button.
	/// </summary>
	public delegate void OnAlertDelegate(string tIdentity, int tResult);

	public delegate ZUIView OnAlertContentDelegate(ZUIView tParent, float y);
}
