/*
 * Builds a continue dialog with a time gauge, the player's orb count and a continue button that
 * shows the continue cost. Create's tMode picks the title and which one-off tutorial may run, and
 * in those tutorial cases it marks the battle's continue as free. A button click reports result 1
 * to the alert delegate with a null identity. WindowIn plays the show motion and refreshes both
 * orb labels from current values, and WindowOut plays the hide motion.
 */
using UnityEngine;

public class PN_UI_ContinueBoard {
	
	/// <summary>
	/// Callback shape for the dialog's result; this board only passes a null identity and result 1.
	/// </summary>
	public delegate void OnAlertDelegate(string tIdentity, int tResult);
	
	public ZUIImage rootView;
	ZUIAtlas mAtlas;
	public ZUIProgressBar timeBar;
	ZUILabel mOrbLabel;
	ZUILabel mUseOrbLabel;
	OnAlertDelegate mOnAlertDelegate;	

	public OnAlertDelegate onAlertDelegate
	{
		get{ return mOnAlertDelegate; }
		set{ mOnAlertDelegate = value; }
	}

	public void SetOnAlertDelegate(OnAlertDelegate tOnAlertDelegate)
	{
		onAlertDelegate = tOnAlertDelegate;
	}

	
	void OnClickDelegate(ZUIPointer p)
	{
		// Reports only on the Always click state, and only when a delegate has been set.
		if (p.state == (int)ZUIClickType.Always)
		{
			if (mOnAlertDelegate != null)
			{
				mOnAlertDelegate(null, 1);
			}
		}
	}
	
	/// <summary>
	/// mTime counts Update calls; time starts at 1.0 and drains once mTime passes 30.
	/// </summary>
	int mTime;
	float time = 1.0f;

	// Return Value
	public ZUIImage Create(ZUIView tParent, float tDepth, int tMode) 
	{
		// Frame
		rootView = tParent.AddView<ZUIImage>("Frame View");
		rootView.AlignmentCenter();
		rootView.AnchorCenter();
		rootView.SetLocation(0,0);
		rootView.depth = tDepth;
		rootView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/dialog/", "base"));
		rootView.SetBorder(100, 100, 140, 110);
		rootView.SetSize(380.0f, 468.0f);
		
		mAtlas = PN_Resources.Load("Textures/_Scene_30_Game/continue_atlas", typeof(ZUIAtlas)) as ZUIAtlas;		
		Texture2D tentex = PN_Resources.Load("Textures/_Scene_30_Game/continue_bar", typeof(Texture2D)) as Texture2D;
		Texture2D tbackgaude = PN_Resources.Load("Textures/_Scene_30_Game/continue_gaudebase", typeof(Texture2D)) as Texture2D;
		Texture2D tchare = PN_Resources.Load("Textures/_Scene_30_Game/continue/nav_07", typeof(Texture2D)) as Texture2D;
		
		// Character View
		ZUIImage thumb = rootView.AddView<ZUIImage>("CharaImage");
		thumb.AlignmentCenterTop();
		thumb.AnchorCenterTop();
		thumb.SetTexture(tchare);
		thumb.SetLocation(-20, 20);
		thumb.SetScale(0.75f);
		
		
		// Any positive tMode gets the first title and zero or negative gets the second; only 0 and
		// 1 reach the tutorial blocks below.
		string tTitle = null;
		if (tMode > 0)
		{
			tTitle = "全滅";
		}
		else
		{
			tTitle = "時間切れ";
		}
	
		
		ZUILabel tLabel = PN_CommonUI.CreateTitleLabel(rootView, tTitle);
		tLabel.SetLocationY(36);
		
		// Exposed as timeBar; its ratio text is hidden.
		ZUIProgressBar tGauge = rootView.AddView<ZUIProgressBar>("Gauge", "H");
		tGauge.AlignmentCenter();
		tGauge.AnchorCenter();
		tGauge.SetLocation(0, 13);
		tGauge.SetSize(300.0f, 40.0f);
		tGauge.frame.SetTexture(tbackgaude);
		tGauge.frame.SetBorder(26, 26, 0, 0);
		tGauge.thumb.SetTexture(tentex);
		tGauge.thumb.SetBorder(9,9,0,0);
		tGauge.SetThumbPadding(15,14,8,13);
		tGauge.ratio.visible = false;
		tGauge.SetDepth(-15.0f);
		
		timeBar = tGauge;
		
		// Mode 1 of CreateOrbImageSet builds a text label with the player's orb count, placed
		// inside the gauge.
		ZUIView t_ObView = CreateOrbImageSet((ZUIView)tGauge, PN_Player.playerOrb, 1);
		
		t_ObView.AlignmentCenterBottom();
		t_ObView.AnchorCenterBottom();
		t_ObView.SetLocationY(26);
		
		PN_Button tButton = PN_CommonUI.CreateDecisionButton((ZUIView)rootView, "ContinueButton", OnClickDelegate);
		tButton.SetTutorialThresold(eTutorialStatus.Start);
		tButton.AlignmentCenterBottom();
		tButton.AnchorCenterBottom();
		tButton.SetSize(250,110);
		tButton.SetLocationY(-42);
		tButton.name = "ContinueButton";
	
		ZUILabel tButtonLabel = tButton.AddView<ZUILabel>("BtnTitleLabel");
		tButtonLabel.AlignmentCenterTop();
		tButtonLabel.AnchorCenterTop();
		tButtonLabel.SetLocationY(24);
		tButtonLabel.SetFontSize(24);
		tButtonLabel.SetColor(0xFFFFFEE7);
		tButtonLabel.SetEffectColor(0xFF0D6C0C);
		tButtonLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		tButtonLabel.SetText(PN_M_Label.Label("game_continue_board"));
		
		// Mode 0 builds an orb icon and a ×cost label for the continue cost, placed on the button.
		ZUIView tObRootView = CreateOrbImageSet(tButton, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.Continue), 0);
	
		tObRootView.SetLocation(-16, -20);
		
		// During the tutorial, or before the continue hint is done, the continue is free and a
		// one-off tutorial explains it.
		if (tMode == 1)
		{
			// An unfinished tutorial takes priority over a locked continue category; mode 1 uses
			// the fortress-die tutorial variants.
			if (!PN_TutorialManager.Instance.isTutorialFinished)
			{
				PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorial(eTutorialMenuType.ContinueByFortressDie));
				PN_Battle.GetInstance().isFreeContinue = true;
			}
			else if (!PN_TutorialManager.Instance.tutorialUnlockStatus[(int)ePlayerTutorialCategory.Continue])
			{
				PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorial(eTutorialMenuType.ContinueByFortressDieForOneOff));
				PN_Battle.GetInstance().isFreeContinue = true;
			}
		}
		
		// Mode 0 repeats the same two cases with the time-up tutorials.
		if (tMode == 0)
		{
			if (!PN_TutorialManager.Instance.isTutorialFinished)
			{
				PN_Battle.GetInstance().isFreeContinue = true;					
				PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorial(eTutorialMenuType.ContinueByTimeUp));
			}
			else if (!PN_TutorialManager.Instance.tutorialUnlockStatus[(int)ePlayerTutorialCategory.Continue])
			{
				PN_Battle.GetInstance().isFreeContinue = true;
				PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorial(eTutorialMenuType.ContinueByTimeUpForOneOff));
			}
		}
		
		return rootView;
	}


	/// <summary>
	/// tMode here is separate from Create's. A positive value builds a plain orb-count label kept
	/// in mOrbLabel; zero or less builds an icon-and-count row kept in mUseOrbLabel. UpdateLabel
	/// later rewrites whichever label exists.
	/// </summary>
	ZUIView CreateOrbImageSet(ZUIView tParent, int tOrbNum, int tMode)
	{
		if (tMode > 0)
		{
			ZUIView tView = tParent.AddView<ZUIView>("orbe");
			mOrbLabel = tView.AddView<ZUILabel>("lavel");
			mOrbLabel.AlignmentCenter();
			mOrbLabel.AnchorCenter();
			mOrbLabel.SetColor(0xFF390B00);
			mOrbLabel.SetFontSize(25.0f);
			mOrbLabel.text = PN_M_Label.Label("game_continue_board_lapis") + tOrbNum.ToString();
			mOrbLabel.SetFontSize(23);
			
			return tView;
		}
		else
		{
			ZUIView tObRootView = tParent.AddView<ZUIView>("Orb View");
		
			tObRootView.AlignmentCenterBottom();
			tObRootView.AnchorCenterBottom();
			tObRootView.SetSize(0, 40);
		
			ZUIImage tOrb = tObRootView.AddView<ZUIImage>("Orb");
			tOrb.AlignmentLeftCenter();
			tOrb.AnchorRightCenter();
			tOrb.SetScale(0.8f, 0.8f);
			tOrb.SetAtlas(mAtlas, "orb", true);

			mUseOrbLabel = tObRootView.AddView<ZUILabel>("Label");
			mUseOrbLabel.AlignmentRightCenter();
			mUseOrbLabel.AnchorLeftCenter();
			mUseOrbLabel.text = "×" + tOrbNum.ToString();
			mUseOrbLabel.SetFontSize(30.0f);
			mUseOrbLabel.SetFontSize(23);

			mUseOrbLabel.SetColor(0xFFFFFEE7);
			mUseOrbLabel.SetEffectColor(0xFF0D6C0C);
			mUseOrbLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
			
			return tObRootView;		
		}
	}

	public void Update()
	{
		// After 30 calls, time falls by 0.01 per call and stops at 0, so from 1.0 it empties about
		// 100 calls later.
		mTime++;
		if ( mTime > 30 )
		{
			time -= 0.01f;
			if ( time < 0.0f ) time = 0.0f;
		}
	}
	
	/// <summary>
	/// tOrbNum feeds only the count label; the cost label always reads the continue cost again.
	/// </summary>
	public void UpdateLabel(int tOrbNum)
	{
		if (mOrbLabel != null)
		{
			mOrbLabel.text = PN_M_Label.Label("game_continue_board_lapis") + tOrbNum.ToString();
		}
		
		if (mUseOrbLabel != null)
		{
			mUseOrbLabel.text = "×" + PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.Continue).ToString();
		}
	}
	
	public virtual void WindowIn() {
		PN_Motion.WindowIn(rootView);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
		// Refreshes the labels with the current orb count each time the window opens.
		UpdateLabel(PN_Player.playerOrb);
	}

	public virtual void WindowOut() {
		PN_Motion.WindowOut(rootView);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_slide);
	}	

	/// <summary>
	/// True while rootView's transition is playing; Create must have run first.
	/// </summary>
	public bool IsAnimation()
	{
		return rootView.transition.isPlaying;
	}	
}
