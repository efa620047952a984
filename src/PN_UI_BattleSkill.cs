/*
 * Drives the battle skill button: an arc gauge that follows skill power, and a button that slides
 * in once power is full. When the tutorial status is too early, Create returns before building
 * anything, so root stays null and Update returns at once. Update sets the arc on every call and
 * plays the slide-in once per full gauge. OnPress starts a cut-in whose callback, CutinFinish,
 * runs the owner's skill, slides everything back and clears mIsIn and mUseSkill.
 */
using UnityEngine;

public class PN_UI_BattleSkill {
	/// <summary>
	/// Base duration of the slide motions in seconds; it is divided by owner.gameSpeed, so at speed
	/// 2 a slide takes 0.15.
	/// </summary>
	const float mButtonTime = 0.30f;
	const float mButtonPosX = 20.0f;
	/// <summary>
	/// mArcMax is the arc end and also the start for an empty gauge; mArcRange is how far a full
	/// gauge pulls the start back, so full power leaves the start at 0.7 - 0.55 = 0.15.
	/// </summary>
	const float mArcMax = 0.7f;
	const float mArcRange = 0.55f;
	
	public PN_Battle owner;
	float mBombWidth;
	/// <summary>
	/// Set when the slide-in plays so it runs once per full gauge; only CutinFinish clears it.
	/// </summary>
	bool mIsIn;
	float mBombButtonOffset;
	ZUIAtlas mCannonAtlas;
	Texture2D mCannonTex;
	ZUIImage mFrame;
	ZUIImage mBombBase;
	ZUIButton mBombButton;
	int mCount;
	ZUIArc mThumb;
	/// <summary>
	/// Becomes true on the first accepted press and switches which tutorial-panel check Update
	/// applies.
	/// </summary>
	bool mAlreadyBattleSkillPlayed = false;
	
	bool mUseSkill;
	
	public ZUIView root;
	
	float mScale = 1.0f;
	
	private bool IsTutorialDisplayPermited
	{
		get
		{
			// Relies on the enum's declared order: every status from UnlockConsumeFlareSoul onward counts
			// as permitted.
			return (int)PN_TutorialManager.Instance.currentStatus >= (int)eTutorialStatus.UnlockConsumeFlareSoul;
		}
	}

	public void Create(PN_Battle tOwner, ZUIView tRoot, ZUIView tParent)
	{
		if (!this.IsTutorialDisplayPermited)
		{
			return;
		}
	
		owner = tOwner;
		float tScale = 1.0f;
		mScale = tScale;
		
		CreateImageResources();
		
		ZUIAtlas.ZUISource tSource = mCannonAtlas.GetSource("charge_base");
		ZUIView tView = tRoot.AddView<ZUIView>("BombBase");
		tView.AlignmentLeftTop();
		tView.AnchorLeftTop();
		tView.SetCenter(0.0f, 0.0f);
		tView.SetSize(tSource.region.width, tSource.region.height);
		tView.SetScale(tScale);
		tView.SetLocation(mButtonPosX * tScale, 103.0f * tScale);
		root = tView;
		
		mFrame = tView.AddView<ZUIImage>("Bomb Base");
		mFrame.AlignmentLeftTop();
		mFrame.AnchorLeftTop();
		mFrame.SetAtlas(mCannonAtlas, "charge_base");
		mFrame.SetDepth(-1.0f);
		
		ZUIImage tFrame = mFrame.AddView<ZUIImage>("BombFrame");
		tFrame.AlignmentCenter();
		tFrame.AnchorCenter();
		tFrame.SetAtlas(mCannonAtlas, "charge_base");
		tFrame.SetDepth(-1.0f);
		
		mThumb = tFrame.AddView<ZUIArc>("Arc");
		mThumb.SetTexture(mCannonTex);
		mThumb.AlignmentCenter();
		mThumb.AnchorCenter();
		mThumb.startPosition = 0.69f;
		mThumb.endPosition = mArcMax;
		mThumb.direction = ZUIArc.ZUIDirection.Right;
		
		mBombWidth = mCannonAtlas.GetSource("go").region.width * tScale;
		float tBombHeight = mCannonAtlas.GetSource("go").region.height * tScale;
		
		// One and a half button widths plus the left margin. For example, a 100-wide "go" source
		// at scale 1 gives 100 + 20 + 50 = 170. It is the hidden x for the base and the slid-out x
		// for the frame.
		mBombButtonOffset = mBombWidth + mButtonPosX * tScale + mBombWidth * 0.5f;
		
		mBombBase = tRoot.AddView<ZUIImage>("SkillBase");
		mBombBase.AlignmentLeftTop();
		mBombBase.AnchorCenter();
		mBombBase.SetSize(mBombWidth, tBombHeight);
		mBombBase.SetScale(tScale);
		mBombBase.SetLocation(-mBombButtonOffset,103.0f * mScale);
		mBombBase.SetCenter(0.0f, 0.0f);
		mBombBase.SetColor(0x00000000);
		
		mBombButton = mBombBase.AddView<ZUIButton>("BombMaxButton");
		mBombButton.AlignmentCenter();
		mBombButton.AnchorCenter();
		mBombButton.SetAtlas(mCannonAtlas, "go");
		mBombButton.SetAlpha(0.0f);
		mBombButton.SetOnClickDelegate(OnPress);
		mBombButton.interaction.disableInTransition = false;
		mBombButton.SetColliderPadding(0, 0, 0, 30);
		
		// Set SSA
		var ssaRoot = mBombButton.AddView<ZUIView>("MaxSsa");
		ssaRoot.SetSize(mBombButton.GetSize());
		ssaRoot.AlignmentCenter();
		ssaRoot.AnchorCenter();
		
		var ssSprite = ssaRoot.gameObject.AddComponent<SsSprite>();
		SsAnimation ssAnimation = PN_Resources.Load("Textures/_Scene_30_Game/", "btn_baseskill/btn_baseskill_btn_baseskill_ssa", typeof(SsAnimation)) as SsAnimation;
		ssSprite.Animation = ssAnimation;
		ssSprite.Play();
		
		// Stays built but hidden until the fortress skill unlocks; Update does nothing while root is
		// inactive.
		if (!PN_TutorialManager.Instance.tutorialUnlockStatus[(int)ePlayerTutorialCategory.FortressSkill])
		{
			this.root.SetActive(false);
		}
	}
	
	void CreateImageResources()
	{
		mCannonAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "btn_cannon", typeof(ZUIAtlas)) as ZUIAtlas;
		mCannonTex = PN_Resources.Load("Textures/_Scene_30_Game/", "charge_gauge", typeof(Texture2D)) as Texture2D;
	}

	public void Update(int tSkillPowerNow, int tSkillPowerMax)
	{
		// root is null when Create returned early because of the tutorial status.
		if (this.root == null || !this.root.GetActive())
		{
			return;
		}
	
		if (!this.IsTutorialDisplayPermited)
		{
			return;
		}
		
		// Before the first skill use, Update waits during the first tutorial quest until the
		// tutorial panel has been shown; after that use, it pauses while a tutorial panel is
		// showing.
		if (!mAlreadyBattleSkillPlayed)
		{
			if (owner.isFirstTutorialQuest && !owner.isTutorialPanelShowed)
			{
				return;
			}
		}
		else
		{
			if (owner.isTutorialPanelShowed)
			{
				return;			
			}
		}
		
		// Maps power to the arc start: at 30 of 60 the ratio is 0.5 and the start is 0.7 - 0.275 =
		// 0.425.
		float tRatio = (float)tSkillPowerNow / (float)tSkillPowerMax;
		float tArc = mArcMax - mArcRange * tRatio;
		// Only an empty gauge gives exactly 0.7, because 0.55 * 0 subtracts nothing; the nudge
		// keeps startPosition strictly below endPosition.
		if (tArc == mArcMax)
		{
			tArc = mArcMax - 0.0001f;
		}
		mThumb.startPosition = tArc;

		if (owner.skillPowerNow >= owner.skillPowerMax && mIsIn == false)
		{
			mIsIn = true;
			
			// Set Motion
			ZUIMotion motion;
			
			// In
			motion = ScriptableObject.CreateInstance<ZUIMotion>();
			motion.location.enabled = true;
			motion.location.repeat = 0;
			// The base slides from the hidden x to 10 while the frame slides the opposite way.
			motion.location.start = new Vector2(-mBombButtonOffset, 103.0f * mScale);
			motion.location.end = new Vector2(10.0f, 103.0f * mScale);
			motion.location.duration = mButtonTime / owner.gameSpeed;
			motion.location.curve = ZUICurve.EaseOut;
			motion.location.place = ZUIPlace.AbsoluteAndReplace;
			mBombBase.transition.Play(motion);
			
			motion = ScriptableObject.CreateInstance<ZUIMotion>();
			motion.location.enabled = true;
			motion.location.repeat = 0;
			motion.location.start = new Vector2(10.0f,0.0f);
			motion.location.end = new Vector2(-mBombButtonOffset,0.0f);
			motion.location.duration = mButtonTime / owner.gameSpeed;
			motion.location.curve = ZUICurve.EaseOut;
			motion.location.place = ZUIPlace.AbsoluteAndReplace;
			mFrame.transition.Play(motion);
			
			PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Charge_completion );
			
			// Random.Range with ints excludes the upper bound, so 0, 1 and 2 each pick one of the
			// three voice lines.
			int tRand = Random.Range(0,3);
			if( tRand == 0 ){ PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Weapon_ready ); }
			else if( tRand == 1 ){ PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Stand_by ); }
			else{ PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.ShotOK ); }
		}
	}
	
	public void CutinFinish(ZUIView tView)
	{	
		// The skill itself runs here, after the cut-in, not at press time.
		owner.ExecuteSkill();
		
		mIsIn = false;
		mUseSkill = false;
		
		// Set Motion
		ZUIMotion motion;
		
		// Out
		motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.location.enabled = true;
		motion.location.repeat = 0;
		motion.location.start = new Vector2(10.0f,103.0f * mScale);
		motion.location.end = new Vector2(-mBombButtonOffset,103.0f * mScale);
		motion.location.duration = mButtonTime / owner.gameSpeed;
		motion.location.curve = ZUICurve.EaseOut;
		motion.location.place = ZUIPlace.AbsoluteAndReplace;
		mBombBase.transition.Play(motion);
		
		motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.location.enabled = true;
		motion.location.repeat = 0;
		motion.location.start = new Vector2(-mBombButtonOffset, 0.0f);
		motion.location.end = new Vector2(10.0f,0.0f);
		motion.location.duration = mButtonTime / owner.gameSpeed;
		motion.location.curve = ZUICurve.EaseOut;
		motion.location.place = ZUIPlace.AbsoluteAndReplace;
		mFrame.transition.Play(motion);
	}

	public void OnPress(ZUIPointer p)
	{
		if (owner.isTDBlockedByTutorial)
		{
			return;
		}
	
		// Acts only on the start of a press, with full power, while the frame is not mid-slide and
		// no cut-in is pending.
		if (p.state == (int)ZUIPressType.Start && owner.skillPowerNow >= owner.skillPowerMax && !mFrame.transition.isPlaying && !mUseSkill) 
		{
			mUseSkill = true;

			PN_UI_BattleSkillCutIn tCutIn = new PN_UI_BattleSkillCutIn();
			tCutIn.Create(owner.mRoot);
			// The auto-destroy component gets the cut-in root, a time of 1.0 and CutinFinish as
			// its callback; that callback is what resets this class for the next use.
			PN_UI_AutoDestroy tAutoDestroy = tCutIn.mRootView.gameObject.AddComponent<PN_UI_AutoDestroy>();
			
			tCutIn.mRootView.SetDepth(-555.0f);
			
			tAutoDestroy.time = 1.0f;
			tAutoDestroy.mFunc = CutinFinish;
			tAutoDestroy.destView = tCutIn.mRootView;
			
			PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Summons );
			
			mAlreadyBattleSkillPlayed = true;
		}
	}
}
