/*
 * Builds the battle pause dialog: BGM and SE volume sliders, a return button, a top-right close
 * button and, once the tutorial is finished, restart and give-up buttons. mUserClose records the
 * chosen action (0 none, 1 close, 2 give up, 3 restart), and every button acts only while it is 0,
 * so the first choice locks out the others. Close and give-up start WindowOut immediately. Restart
 * first recovers life, may take the player through AP-recovery dialogs, a purchase overlay or a
 * network request, and closes only after the battle-start request succeeds. When the exit motion
 * ends, WindowOutDelegate calls the delegate that matches mUserClose with that code and destroys
 * the root view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_UI_PauseWindow
{
	private const float mSceneFontSize = 30f;

	private const float mGaugeW = 300f;

	private const float mGaugeH = 45f;

	private static Dictionary<string, string> mT;

	private Texture2D mSoundFrameTex;

	private Texture2D mSoundGage;

	private Texture2D mTumamiTex;

	private ZUIImage mBgmCursor;

	private ZUIImage mBgmGage;

	private ZUIImage mSeCursor;

	private ZUIImage mSeGage;

	private ZUIAtlas mAtlas;

	public ZUIImage rootView;

	private ZUIView mScreenView;

	private ZUIScreen mRootScreen;

	/// <summary>
	/// The restart flow sets this back to 0 when a dialog returns Other2, when the battle-start
	/// request fails, or after the lapis purchase overlay finishes, so the dialog stays usable.
	/// </summary>
	private int mUserClose;

	/// <summary>
	/// Only the knob press handler changes this; presses on a slider frame move the slider only
	/// while it is true.
	/// </summary>
	private bool mIsPress;

	private PN_UI_PauseWindow.buttonDelegate mCloseWindowDelegate;

	private PN_UI_PauseWindow.buttonDelegate mGiveUpDelegate;

	private PN_UI_PauseWindow.buttonDelegate mRestartDelegate;

	public PN_UI_PauseWindow.buttonDelegate closeDelegate
	{
		get
		{
			return this.mCloseWindowDelegate;
		}
		set
		{
			this.mCloseWindowDelegate = value;
		}
	}

	public PN_UI_PauseWindow.buttonDelegate giveupDelegate
	{
		get
		{
			return this.mGiveUpDelegate;
		}
		set
		{
			this.mGiveUpDelegate = value;
		}
	}

	public PN_UI_PauseWindow.buttonDelegate restartDelegate
	{
		get
		{
			return this.mRestartDelegate;
		}
		set
		{
			this.mRestartDelegate = value;
		}
	}

	public ZUIImage Create(ZUIView tParent, float tDepth, ZUIAtlas tAtlas)
	{
		// The atlas is needed later for the close button and AddButtonLabelImage, so it must be
		// non-null.
		this.mAtlas = tAtlas;
		this.mSoundFrameTex = (PN_Resources.Load("Textures/_Scene_13_Other/UI_Gage_Patch", typeof(Texture2D)) as Texture2D);
		this.mSoundGage = (PN_Resources.Load("Textures/_Scene_13_Other/UI_SoundGage", typeof(Texture2D)) as Texture2D);
		this.mTumamiTex = (PN_Resources.Load("Textures/_Scene_30_Game/pause_btn_knob", typeof(Texture2D)) as Texture2D);
		this.rootView = tParent.AddView<ZUIImage>("Frame View");
		this.rootView.AlignmentCenter();
		this.rootView.AnchorCenter();
		this.rootView.SetLocation(0f, 0f);
		this.rootView.depth = tDepth;
		this.rootView.SetTexture(PN_Resources.LoadTexture("TextureNew/02.quest_battle/UI/pause/", "pause_flame"));
		this.rootView.SetBorder(0, 0, 130, 110);
		this.rootView.SetSize(642f, 368f);
		this.DrawBgmVolume(this.rootView, -5f);
		this.DrawSeVolume(this.rootView, -5f);
		ZUILabel tTitleLabel = PN_CommonUI.CreateTitleLabel(this.rootView, PN_M_Label.Label("game_pause_title"));
		tTitleLabel.SetLocationY(15f);
		ZUIImage tNavImage = this.rootView.AddView<ZUIImage>();
		tNavImage.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "nav_1", typeof(Texture2D)) as Texture2D);
		tNavImage.AlignmentRightCenter();
		tNavImage.AnchorRightCenter();
		tNavImage.SetLocation(150f, 26f);
		// Restart and give-up exist only after the tutorial is finished; otherwise the return
		// button is centred at the bottom on its own.
		if (PN_TutorialManager.Instance.isTutorialFinished)
		{
			PN_Button tRestartButton = PN_CommonUI.CreateDefaultButton(this.rootView, "Init Button", new ZUIInteraction.OnClickDelegate(this.OnClickRestartButton));
			tRestartButton.AlignmentLeftBottom();
			tRestartButton.SetSize(190f, 88f);
			tRestartButton.AnchorLeftBottom();
			tRestartButton.SetLocation(25f, -30f);
			tRestartButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickRestartButton));
			tRestartButton.SetColliderScale(1.05f, 1.5f);
			ZUILabel tRestartLabel = PN_CommonUI.CreateNormalLabel(tRestartButton, 24, PN_M_Label.Label("game_pause_redo"), "Init Label");
			tRestartLabel.SetFontSize(23f);
			tRestartLabel.SetLocationY(-12f);
			ZUIView tHeartView = tRestartButton.AddView<ZUIView>("Heart View");
			tHeartView.AlignmentCenterBottom();
			tHeartView.AnchorCenterBottom();
			tHeartView.SetSize(70f, 40f);
			tHeartView.SetLocation(-4f, -11f);
			ZUIImage tHeartImage = tHeartView.AddView<ZUIImage>("HeartIcon");
			tHeartImage.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/icon/", "ap_icon"));
			tHeartImage.SetLocation(0f, -1f);
			tHeartImage.SetScale(0.7f, 0.7f);
			ZUILabel tCostLabel = PN_CommonUI.CreateNormalLabel(tHeartView, 24, "×1", "Num Label");
			tCostLabel.AlignmentRightCenter();
			tCostLabel.AnchorRightCenter();
			tCostLabel.SetFontSize(23f);
			tCostLabel.SetLocationY(0f);
			tCostLabel.depth = -2f;
			PN_Button tGiveupButton = PN_CommonUI.CreateDefaultButton(this.rootView, "Sarender Btn", new ZUIInteraction.OnClickDelegate(this.OnClickGiveupButton));
			tGiveupButton.AlignmentCenterBottom();
			tGiveupButton.SetSize(190f, 88f);
			tGiveupButton.AnchorCenterBottom();
			tGiveupButton.SetLocation(0f, -30f);
			tGiveupButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickGiveupButton));
			tGiveupButton.SetColliderScale(1.05f, 1.5f);
			ZUILabel tGiveupLabel = PN_CommonUI.CreateNormalLabel(tGiveupButton, 24, PN_M_Label.Label("game_pause_giveup"), "Sarender Label");
			tGiveupLabel.SetFontSize(23f);
		}
		// Uses the same handler as the top-right close button, so both report code 1.
		PN_Button tBackButton = PN_CommonUI.CreateDecisionButton(this.rootView, "Back Btn", new ZUIInteraction.OnClickDelegate(this.OnClickCloseButton));
		tBackButton.SetSize(190f, 88f);
		ZUILabel tBackLabel = PN_CommonUI.CreateNormalLabel(tBackButton, 24, PN_M_Label.Label("game_pause_restart"), "Back Label");
		tBackLabel.SetFontSize(23f);
		tBackButton.SetColliderScale(1.05f, 1.5f);
		// With three buttons the return button moves to the right corner; otherwise it takes the
		// centre spot the give-up button would use.
		if (PN_TutorialManager.Instance.isTutorialFinished)
		{
			tBackButton.AlignmentRightBottom();
			tBackButton.AnchorRightBottom();
			tBackButton.SetLocation(-25f, -30f);
		}
		else
		{
			tBackButton.AlignmentCenterBottom();
			tBackButton.AnchorCenterBottom();
			tBackButton.SetLocation(0f, -30f);
		}
		ZUIButton tCloseButton = this.rootView.AddView<ZUIButton>();
		tCloseButton.AlignmentRightTop();
		tCloseButton.AnchorRightTop();
		tCloseButton.SetAtlas(this.mAtlas, "btn_close", true);
		tCloseButton.SetDepth(-10f);
		tCloseButton.SetLocation(20f, -20f);
		tCloseButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClickCloseButton));
		tCloseButton.SetColliderScale(1.5f);
		return this.rootView;
	}

	/// <summary>
	/// Adds a centred image from mAtlas, picked by name, onto a button and returns it.
	/// </summary>
	private ZUIImage AddButtonLabelImage(ZUIButton tBtn, string tAtlasName)
	{
		ZUIImage tLabelImage = tBtn.AddView<ZUIImage>("BtnImage");
		tLabelImage.AlignmentCenter();
		tLabelImage.AnchorCenter();
		tLabelImage.SetAtlas(this.mAtlas, tAtlasName, true);
		return tLabelImage;
	}

	public virtual void WindowIn()
	{
		PN_Motion.WindowIn(this.rootView);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
	}

	public virtual void WindowOut()
	{
		PN_Motion.WindowOut(this.rootView);
		// Attaches the finish callback that dispatches by mUserClose; every closing path goes
		// through here.
		this.rootView.transition.SetOnFinishDelegate(new ZUITransition.OnFinishDelegate(this.WindowOutDelegate));
	}

	/// <summary>
	/// Reads rootView's transition directly, so it must be called after Create.
	/// </summary>
	public bool IsAnimation()
	{
		return this.rootView.transition.isPlaying;
	}

	private void OnClickCloseButton(ZUIPointer p)
	{
		// Setting 1 blocks every other button while the window slides out.
		if (this.mUserClose == 0)
		{
			this.WindowOut();
			this.mUserClose = 1;
			PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
		}
	}

	private void OnClickRestartButton(ZUIPointer p)
	{
		if (this.mUserClose == 0)
		{
			// Set before any asynchronous work so that other taps are ignored while life recovery
			// and network calls run.
			this.mUserClose = 3;
			PN_SoundADX.PlaySE(PN_SoundADX.OK);
			PN_Player.RecoverLifeAndAura();
			// After the life-recovery call, positive life goes straight to restart; otherwise the
			// player is offered recovery.
			if (0 < PN_Player.playerLife)
			{
				PN_SceneManager.GetInstance().StartCoroutine(this.IE_PushRestartButton());
			}
			else
			{
				PN_SceneManager.GetInstance().StartCoroutine(this.IE_CheckRecoverPlayerLife());
			}
		}
	}

	/// <summary>
	/// Shows up to three error windows in turn and waits a frame at a time until each reference
	/// compares equal to null. Codes -1130 and -1126 show the AP-recovery cost; if the player picks
	/// Other2 at any step, the flow is cancelled and mUserClose returns to 0.
	/// </summary>
	private IEnumerator IE_CheckRecoverPlayerLife()
	{
		PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
		tErrorWindow.Initialize(-1130, string.Empty, string.Empty, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.RecoverAP).ToString());
		while (tErrorWindow != null)
		{
			yield return null;
		}
		if (PN_Network.errorActionType == eErrorActionType.Other2)
		{
			this.mUserClose = 0;
			yield break;
		}
		tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
		tErrorWindow.Initialize(-1126, string.Empty, string.Empty, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.RecoverAP).ToString());
		while (tErrorWindow != null)
		{
			yield return null;
		}
		if (PN_Network.errorActionType == eErrorActionType.Other2)
		{
			this.mUserClose = 0;
			yield break;
		}
		// With no orbs, a third window (-1128) is shown, then the lapis purchase overlay;
		// otherwise AP is recovered over the network.
		if (PN_Player.playerOrb <= 0)
		{
			tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
			tErrorWindow.Initialize(-1128, string.Empty);
			while (tErrorWindow != null)
			{
				yield return null;
			}
			if (PN_Network.errorActionType == eErrorActionType.Other2)
			{
				this.mUserClose = 0;
				yield break;
			}
			// The overlay's finish callback only resets mUserClose, so after buying the player
			// must press restart again.
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.LapisPuchaseOverlay, 10f, new PN_SceneManager.OnSceneFinishDelegate(this.OnLapisLapisPuchaseDelegate), new object[0]);
		}
		else
		{
			PN_SceneManager.GetInstance().StartCoroutine(this.IE_NetRecoverPlayerLife());
		}
		yield break;
	}

	private void OnLapisLapisPuchaseDelegate(UnityEngine.Object tObject)
	{
		this.mUserClose = 0;
	}

	/// <summary>
	/// Queues the AP recovery request with its lapis cost, waits for the shared network coroutine,
	/// then starts the restart coroutine.
	/// </summary>
	private IEnumerator IE_NetRecoverPlayerLife()
	{
		PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
		tAPI.RecoverAP(PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.RecoverAP));
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
		PN_SceneManager.GetInstance().StartCoroutine(this.IE_PushRestartButton());
		yield break;
	}

	private IEnumerator IE_PushRestartButton()
	{
		// The restart begins only after the battle-start request succeeds. On failure the window
		// stays open and mUserClose is set back to 0, so the player can try again.
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Battle.GetInstance().IE_NetTDStart());
		if (!PN_Network.isSuccess)
		{
			this.mUserClose = 0;
			yield break;
		}
		// Sets the battle's result status before the window closes; the restart delegate then runs
		// from WindowOutDelegate with code 3.
		PN_Battle.GetInstance().mBattleResultStatus = 6;
		this.mUserClose = 3;
		this.WindowOut();
		yield break;
	}

	private void OnClickGiveupButton(ZUIPointer p)
	{
		if (this.mUserClose == 0)
		{
			this.WindowOut();
			this.mUserClose = 2;
			PN_SoundADX.PlaySE(PN_SoundADX.OK);
		}
	}

	private void WindowOutDelegate(ZUITransition tTransition)
	{
		// Code 0 calls no delegate, and a missing delegate is skipped; in every case the root
		// view's GameObject is destroyed, so rootView must not be used afterwards.
		if (this.mUserClose == 1)
		{
			if (this.mCloseWindowDelegate != null)
			{
				this.mCloseWindowDelegate(this.mUserClose);
			}
		}
		else if (this.mUserClose == 2)
		{
			if (this.mGiveUpDelegate != null)
			{
				this.mGiveUpDelegate(this.mUserClose);
			}
		}
		else if (this.mUserClose == 3 && this.mRestartDelegate != null)
		{
			this.mRestartDelegate(this.mUserClose);
		}
		UnityEngine.Object.Destroy(this.rootView.gameObject);
	}

	/// <summary>
	/// The 300-wide frame matches mGaugeW; the gauge width and knob x are both 300 × volume, so a
	/// volume of 0.5 places the knob at 150.
	/// </summary>
	private void DrawBgmVolume(ZUIView tParent, float tDepth)
	{
		ZUIView tBgmView = tParent.AddView<ZUIView>("BGMViewRoot");
		tBgmView.SetSize(604f, 72f);
		tBgmView.SetLocation(50f, 58f);
		tBgmView.SetDepth(tDepth);
		ZUILabel tBgmLabel = PN_CommonUI.CreateNormalLabel(tBgmView, 24, PN_M_Label.Label("game_pause_bgm"), "BGM_Label");
		tBgmLabel.AlignmentLeftCenter();
		tBgmLabel.AnchorLeftCenter();
		tBgmLabel.SetLocationY(21f);
		ZUIImage tBgmFrameImage = tBgmView.AddView<ZUIImage>("BGMVolumeFrame");
		tBgmFrameImage.SetTexture(this.mSoundFrameTex);
		tBgmFrameImage.SetBorder(12, 12, 0, 0);
		tBgmFrameImage.SetLocation(-50f, 0f);
		tBgmFrameImage.SetSize(300f, 30f);
		tBgmFrameImage.AlignmentCenterBottom();
		tBgmFrameImage.AnchorCenterBottom();
		tBgmFrameImage.SetDepth(-1f);
		tBgmFrameImage.interaction.SetEnabled(true);
		// Presses on the frame go to SoundCursorDelegate, which tells the two sliders apart by the
		// frame's name, "BGMVolumeFrame".
		tBgmFrameImage.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.SoundCursorDelegate));
		float tSliderX = mGaugeW * PN_Player.bgmVolume;
		this.mBgmGage = tBgmFrameImage.AddView<ZUIImage>("BgmGage");
		this.mBgmGage.SetTexture(this.mSoundGage);
		this.mBgmGage.SetLocation(6f, 0f);
		this.mBgmGage.SetSize(tSliderX, 16f);
		this.mBgmGage.AlignmentLeftCenter();
		this.mBgmGage.AnchorLeftCenter();
		this.mBgmGage.SetDepth(-1f);
		this.mBgmCursor = tBgmFrameImage.AddView<ZUIImage>("BGM Cursor");
		this.mBgmCursor.SetTexture(this.mTumamiTex);
		this.mBgmCursor.AlignmentLeftCenter();
		this.mBgmCursor.AnchorCenter();
		this.mBgmCursor.SetLocationX(tSliderX);
		this.mBgmCursor.SetDepth(-2f);
		// The knob handler sets mIsPress; without a knob press, frame presses are ignored.
		this.mBgmCursor.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.CursorPressDelegate));
	}

	private void DrawSeVolume(ZUIView tParent, float tDepth)
	{
		ZUIView tSeView = tParent.AddView<ZUIView>("SEViewRoot");
		tSeView.SetSize(604f, 72f);
		tSeView.SetLocation(50f, 130f);
		tSeView.SetDepth(tDepth);
		ZUILabel tSeLabel = PN_CommonUI.CreateNormalLabel(tSeView, 24, PN_M_Label.Label("game_pause_se"), "SE_Label");
		tSeLabel.AlignmentLeftCenter();
		tSeLabel.AnchorLeftCenter();
		tSeLabel.SetLocationY(21f);
		ZUIImage tSeFrameImage = tSeView.AddView<ZUIImage>("SEVolumeFrame");
		tSeFrameImage.SetTexture(this.mSoundFrameTex);
		tSeFrameImage.SetBorder(12, 12, 0, 0);
		tSeFrameImage.SetLocation(-50f, 0f);
		tSeFrameImage.SetSize(300f, 30f);
		tSeFrameImage.AlignmentCenterBottom();
		tSeFrameImage.AnchorCenterBottom();
		tSeFrameImage.SetDepth(-1f);
		tSeFrameImage.interaction.SetEnabled(true);
		// This frame's name, "SEVolumeFrame", is what SoundCursorDelegate checks to pick the SE
		// slider.
		tSeFrameImage.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.SoundCursorDelegate));
		float tSliderX = mGaugeW * PN_Player.seVolume;
		this.mSeGage = tSeFrameImage.AddView<ZUIImage>("SeGage");
		this.mSeGage.SetTexture(this.mSoundGage);
		this.mSeGage.SetLocation(6f, -1f);
		this.mSeGage.SetSize(tSliderX, 16f);
		this.mSeGage.AlignmentLeftCenter();
		this.mSeGage.AnchorLeftCenter();
		this.mSeGage.SetDepth(-1f);
		this.mSeCursor = tSeFrameImage.AddView<ZUIImage>("SE Cursor");
		this.mSeCursor.SetTexture(this.mTumamiTex);
		this.mSeCursor.AlignmentLeftCenter();
		this.mSeCursor.AnchorCenter();
		this.mSeCursor.SetLocationX(tSliderX);
		this.mSeCursor.SetDepth(-2f);
		this.mSeCursor.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.CursorPressDelegate));
	}

	private void SoundCursorDelegate(ZUIPointer p)
	{
		if (!this.mIsPress)
		{
			return;
		}
		// Clamps x to 0 through 300; for example, −12 becomes 0 and 340 becomes 300.
		float tSliderX = p.location.x;
		if (tSliderX < 0f)
		{
			tSliderX = 0f;
		}
		if (tSliderX > mGaugeW)
		{
			tSliderX = mGaugeW;
		}
		if (p.name == "BGMVolumeFrame")
		{
			this.mBgmCursor.SetLocationX(tSliderX);
			this.mBgmGage.SetSize(tSliderX, 16f);
			PN_Player.bgmVolume = tSliderX / mGaugeW;
			// Snaps near-full values to 1: x = 299.5 gives about 0.9983, which becomes 1.
			if (PN_Player.bgmVolume >= 0.998f)
			{
				PN_Player.bgmVolume = 1f;
			}
			// BGM volume is applied to the sound system immediately; SE volume below is only
			// stored in PN_Player.
			PN_SoundADX.SetBGMVolume(PN_Player.bgmVolume);
		}
		else if (p.name == "SEVolumeFrame")
		{
			this.mSeCursor.SetLocationX(tSliderX);
			this.mSeGage.SetSize(tSliderX, 16f);
			PN_Player.seVolume = tSliderX / mGaugeW;
			if (PN_Player.seVolume >= 0.998f)
			{
				PN_Player.seVolume = 1f;
			}
		}
	}

	private void CursorPressDelegate(ZUIPointer p)
	{
		Debug.Log("CursorPressDelegate ::" + p.state);
		// States 1 and 2 start or continue a drag; any other state ends it, and ending a drag on
		// the SE knob plays the cancel sound.
		if (p.state == 1 || p.state == 2)
		{
			this.mIsPress = true;
		}
		else
		{
			if (p.name == "SE Cursor")
			{
				PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
			}
			this.mIsPress = false;
		}
	}

	/// <summary>
	/// tMode receives mUserClose: 1 for close or return, 2 for give-up, 3 for restart.
	/// </summary>
	public delegate void buttonDelegate(int tMode);
}
