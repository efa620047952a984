using System;
using UnityEngine;

/// <summary>
/// Dialog shown when the player lacks lapis. Closing reports 0 to the alert delegate; the OK button
/// or a scene-finish callback reports 1. The window is destroyed once its out-transition ends.
/// </summary>
public class PN_UI_NoLapisBoard
{
	// アラートの結果: 閉じる(0)はコンティニュー待ちへ戻る、OK(1)はコンティニューをやめてラピス購入へ
	public enum eUI_AlertResultNoLapisBoard
	{
		StepUp = 0,
		Cancel,
	}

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
		// The screen catches pointer input and keeps it from reaching views behind the dialog.
		this.rootScreen.interaction.enabled = true;
		this.rootScreen.interaction.throwToParent = false;
		this.mClayWindow = new PN_UI_SmallClayWindo();
		// The clay window owns the framed panel; every view below hangs off the panel it returns,
		// so they go when the root screen is destroyed.
		this.rootView = this.mClayWindow.Create(this.rootScreen, 1f, -50f, string.Empty);
		ZUIImage zUIImage = this.rootView.AddView<ZUIImage>("top label");
		zUIImage.AlignmentCenterTop();
		zUIImage.AnchorCenterTop();
		zUIImage.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/continue/title_continue_04", typeof(Texture2D)) as Texture2D);
		zUIImage.SetLocationY(15f);
		Texture2D texture2D = PN_Resources.Load("Textures/_Scene_30_Game/continue/nav_08", typeof(Texture2D)) as Texture2D;
		ZUIImage zUIImage2 = this.rootView.AddView<ZUIImage>("CharaImage");
		zUIImage2.AlignmentLeftCenter();
		zUIImage2.AnchorLeftCenter();
		zUIImage2.SetTexture(texture2D);
		zUIImage2.SetLocation(8f, 23f);
		zUIImage2.SetScale(0.9f);
		ZUIImage zUIImage3 = zUIImage2.AddView<ZUIImage>("fukidasi");
		zUIImage3.AlignmentCenter();
		zUIImage3.AnchorLeftCenter();
		zUIImage3.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/continue/balloon", typeof(Texture2D)) as Texture2D);
		zUIImage3.SetLocation(71f, -88f);
		ZUILabel zUILabel = zUIImage3.AddView<ZUILabel>("label");
		zUILabel.SetFont(PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont);
		zUILabel.AlignmentCenter();
		zUILabel.AnchorCenter();
		zUILabel.SetFontSize(25f);
		zUILabel.SetLocationX(6f);
		zUILabel.SetColor(4281928448u);
		zUILabel.text = "ラピスが足りないわ…";
		// The green button is labelled OK but stored as the shop button; any click not named
		// "cancel" counts as result 1.
		ZUIButton zUIButton = this.mClayWindow.CreateGreenBtn(this.rootView, 0);
		zUIButton.AlignmentRightBottom();
		zUIButton.AnchorRightBottom();
		zUIButton.SetLocation(-60f, -60f);
		zUIButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegate));
		zUIButton.AddLabel("OK");
		zUIButton.name = "ContinueButton";
		this.mShopButton = zUIButton;
		ZUIButton zUIButton2 = this.rootView.AddView<ZUIButton>("cancell");
		zUIButton2.AlignmentRightTop();
		zUIButton2.AnchorRightTop();
		zUIButton2.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
		zUIButton2.name = "cancel";
		zUIButton2.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickDelegate));
		this.mCloseButton = zUIButton2;
	}

	private void OnClickDelegate(ZUIPointer p)
	{
		// Acts only on pointer state 0; other states are ignored so a single tap fires once.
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
	/// Both buttons are aborted before the callback runs, so a second tap during the out-animation
	/// cannot report a second result.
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
		// The finish handler must be attached before the window starts moving out, or the root
		// screen would never be destroyed.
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
		// The handler is cleared first so the transition cannot call back into a destroyed screen.
		t.SetOnFinishDelegate(null);
		this.rootScreen.Destroy();
	}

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

	public delegate void OnAlertDelegate(string tIdentity, int tResult);

	public delegate ZUIView OnAlertContentDelegate(ZUIView tParent, float y);
}
