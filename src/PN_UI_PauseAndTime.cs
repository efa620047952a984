/*
 * Draws the battle HUD panel at the top-left that holds the pause button and a countdown gauge.
 * Create stores the click callback and the time limit, loads the textures, and builds the panel
 * scaled by the owner's uiScale. The battle then calls Refresh with the remaining time; the gauge
 * fill follows remaining divided by the limit, and its thumb turns yellow and then red, at most
 * once each, until ReSetTimer or ResetWarning resets the flags. Pause clicks reach the callback
 * only on pointer state 1, and never on the configured wave of the flare-soul level-up tutorial.
 */
using UnityEngine;

public class PN_UI_PauseAndTime
{
	public delegate void OnClickDelegate();

	public ZUINumber[] numberView = new ZUINumber[3];

	public ZUIImage[] colonView = new ZUIImage[2];

	private ZUIAtlas mTexAtlas;

	public ZUIImage rootView;

	private ZUIButton buttonView;

	private ZUIArc mTimeArc;

	/// <summary>
	/// Divisor for every ratio in Refresh; a limit of 0 makes the float division give infinity or
	/// NaN instead of a fraction.
	/// </summary>
	private int mTimeLimitMax;

	private ZUIImage mAlertBase;

	private ZUIImage mAlertWindow;

	private PN_UI_PauseAndTime.OnClickDelegate mOnClickDelegate;

	private ZUIAtlas mNumber0Atlas;

	private ZUIAtlas mNumber1Atlas;

	/// <summary>
	/// Makes sure the time-up step in Refresh runs once; only ResetWarning clears it.
	/// </summary>
	private bool mTimeUpOn;

	public PN_Battle owner;

	/// <summary>
	/// True means the yellow switch below 50% is still pending; Refresh clears it when it applies
	/// the colour.
	/// </summary>
	private bool is50 = true;

	/// <summary>
	/// True means the red switch below 10% is still pending.
	/// </summary>
	private bool is10 = true;

	/// <summary>
	/// The three animation methods act only when this is non-null and then also use mImage0 and
	/// mImage1; OnFinish clears all three.
	/// </summary>
	private ZUIView mBase;

	private ZUIImage mImage0;

	private ZUIImage mImage1;

	private ZUIProgressBar mTimerGuarge;

	private Texture2D mBaseTex;

	private Texture2D mPauseBtnTex;

	private Texture2D mTimerBlue;

	private Texture2D mTimerYellow;

	private Texture2D mTimerRed;

	public PN_UI_PauseAndTime(PN_Battle tOwner)
	{
		this.owner = tOwner;
	}

	public void Create(ZUIView tParent, PN_UI_PauseAndTime.OnClickDelegate tOnClickDelegate, int tTimeLinit)
	{
		float uIScale = this.owner.uiScale;
		this.mOnClickDelegate = tOnClickDelegate;
		this.mTimeLimitMax = tTimeLinit;
		this.CreateImageResources();
		ZUIImage tBaseImage = tParent.AddView<ZUIImage>("PauseBase");
		tBaseImage.SetTexture(this.mBaseTex);
		tBaseImage.AlignmentLeftTop();
		tBaseImage.AnchorLeftTop();
		// The offset is multiplied by uiScale and the base is scaled as a whole, so the child
		// positions below are given in unscaled units.
		tBaseImage.SetLocation(5f * uIScale, 4f * uIScale);
		tBaseImage.SetDepth(-1f);
		tBaseImage.SetScale(uIScale);
		tBaseImage.SetCenter(0f, 0f);
		this.rootView = tBaseImage;
		this.buttonView = tBaseImage.AddView<ZUIButton>("Pause");
		this.buttonView.SetTexture(this.mPauseBtnTex);
		this.buttonView.AlignmentCenter();
		this.buttonView.AnchorCenter();
		this.buttonView.SetLocation(-101f, -6f);
		this.buttonView.SetDepth(-3f);
		this.buttonView.identity = "Pause";
		this.buttonView.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		this.buttonView.SetColliderScale(1f, 1.1f);
		// Collider scale and padding change only the pause button's touch area, not how it is
		// drawn.
		this.buttonView.SetColliderPadding(0f, 200f, 0f, 0f);
		this.mTimerGuarge = tBaseImage.AddView<ZUIProgressBar>("timer");
		this.mTimerGuarge.AlignmentCenterTop();
		this.mTimerGuarge.AnchorCenterTop();
		this.mTimerGuarge.SetLocation(28f, 53f);
		// The height comes from the blue texture, so CreateImageResources must run before this
		// line.
		this.mTimerGuarge.SetSize(199f, (float)(this.mTimerBlue.height + 2));
		// With the frame texture removed and the ratio text hidden, only the thumb is visible;
		// state 1 means a full gauge.
		this.mTimerGuarge.frame.SetTexture(null);
		this.mTimerGuarge.thumb.SetTexture(this.mTimerBlue);
		this.mTimerGuarge.ratio.visible = false;
		this.mTimerGuarge.state = 1f;
		// The whole panel stays hidden until the tutorial reaches the ClearFirstBattle step.
		if (PN_TutorialManager.Instance.currentStatus < eTutorialStatus.ClearFirstBattle)
		{
			this.rootView.SetActive(false);
		}
	}

	private void CreateImageResources()
	{
		this.mBaseTex = (PN_Resources.Load("Textures/_Scene_30_Game/timer", "base", typeof(Texture2D)) as Texture2D);
		this.mPauseBtnTex = (PN_Resources.Load("Textures/_Scene_30_Game/timer", "btn_menu", typeof(Texture2D)) as Texture2D);
		this.mTimerBlue = (PN_Resources.Load("Textures/_Scene_30_Game/timer", "time_gauge_01", typeof(Texture2D)) as Texture2D);
		this.mTimerYellow = (PN_Resources.Load("Textures/_Scene_30_Game/timer", "time_gauge_02", typeof(Texture2D)) as Texture2D);
		this.mTimerRed = (PN_Resources.Load("Textures/_Scene_30_Game/timer", "time_gauge_03", typeof(Texture2D)) as Texture2D);
	}

	public void OnClick(ZUIPointer p)
	{
		PN_Battle tBattle = PN_Battle.GetInstance();
		// On the configured wave of this tutorial, taps are dropped before the state check, so no
		// sound plays either.
		if (tBattle.isFlareSoulLevelUpTutorial && tBattle.mWaveNumber == (int)PN_M_GameConfigData.GetParameter(eGameConfigType.WaveNumberByFlareSoulLvUpTutorial))
		{
			return;
		}
		// The OK sound plays before the callback, and only on state 1.
		if (p.state == 1)
		{
			PN_SoundADX.PlaySE(PN_SoundADX.OK);
			if (this.mOnClickDelegate != null)
			{
				this.mOnClickDelegate();
			}
		}
	}

	public void SetEnabled(bool tState)
	{
		// Affects only the pause button's input; the gauge keeps updating.
		this.buttonView.interaction.enabled = tState;
	}

	public void ResetWarning()
	{
		this.mTimeUpOn = false;
		this.ReSetTimer();
	}

	/// <summary>
	/// Returns the thumb to blue at full length and resets both flags; it does nothing until Create
	/// has built the gauge, and it leaves mTimeUpOn unchanged.
	/// </summary>
	public void ReSetTimer()
	{
		if (this.mTimerGuarge != null)
		{
			this.is50 = true;
			this.is10 = true;
			this.mTimerGuarge.thumb.SetTexture(this.mTimerBlue);
			this.mTimerGuarge.state = 1f;
		}
	}

	public void Refresh(int tLimitTime)
	{
		if (this.mTimerGuarge != null)
		{
			// Example with a limit of 60: 27 seconds left gives 0.45, so the thumb turns yellow; 5
			// left gives about 0.083, which is under 0.1 and turns it red. Red is tested first.
			this.mTimerGuarge.state = (float)tLimitTime / (float)this.mTimeLimitMax;
			if (this.mTimerGuarge.state < 0.1f && this.is10)
			{
				this.is10 = false;
				this.mTimerGuarge.thumb.SetTexture(this.mTimerRed);
			}
			else if (this.mTimerGuarge.state < 0.5f && this.is50)
			{
				this.is50 = false;
				this.mTimerGuarge.thumb.SetTexture(this.mTimerYellow);
			}
		}
		// The same ratio is computed again for the arc; below 0.01 the arc is hidden rather than
		// drawn near zero length.
		float tRatio = (float)tLimitTime / (float)this.mTimeLimitMax;
		if (this.mTimeArc != null)
		{
			if (tRatio < 0.01f)
			{
				this.mTimeArc.visible = false;
			}
			else
			{
				this.mTimeArc.visible = true;
				this.mTimeArc.endPosition = tRatio;
			}
		}
		// The owner's warningTime is the threshold; the flag makes this run once per ResetWarning
		// cycle.
		if (tLimitTime <= this.owner.warningTime && !this.mTimeUpOn)
		{
			this.MakeTimeUpView(this.owner.mRoot);
			this.mTimeUpOn = true;
		}
	}

	private void MakeTimeUpView(ZUIView tParent)
	{
	}

	/// <summary>
	/// Matches the transition finish callback; dropping the references makes Pause, Start and
	/// SetAllAnimationSpeed do nothing.
	/// </summary>
	public void OnFinish(ZUITransition tTransition)
	{
		this.mBase = null;
		this.mImage0 = null;
		this.mImage1 = null;
	}

	/// <summary>
	/// The non-null check covers only mBase; the other two images are expected to be set whenever
	/// mBase is.
	/// </summary>
	public void PauseAllAnimation()
	{
		if (this.mBase != null)
		{
			Debug.Log("リミットタイムＵＩをポーズするよ");
			this.mBase.transition.Pause();
			this.mImage0.transition.Pause();
			this.mImage1.transition.Pause();
		}
	}

	public void StartAllAnimation()
	{
		if (this.mBase != null)
		{
			this.mBase.transition.Replay();
			this.mImage0.transition.Replay();
			this.mImage1.transition.Replay();
		}
	}

	public void SetAllAnimationSpeed(float tSpeed)
	{
		if (this.mBase != null)
		{
			this.mBase.transition.timeScale = tSpeed;
			this.mImage0.transition.timeScale = tSpeed;
			this.mImage1.transition.timeScale = tSpeed;
		}
	}
}
