/*
 * Builds and animates a monster detail pane. On the left it shows a large monster icon with
 * element, rarity and summon-cost badges. On the right it shows a panel that compares a before and
 * an after monster record by level, level cap, power, HP and an experience bar, followed by either
 * a rank box or a description. Create loads atlases and animations first, builds the icon side,
 * then hands the atlases to cDetailPane, which builds the comparison panel. Callers then drive the
 * display through the Window*, NewIconMotion, StartExpAnim and success-animation methods and poll
 * isFinish once per frame; WindowOut ends by destroying the whole root.
 */
using UnityEngine;

public class PN_UI_MonsterDetailsPane
{
    /// <summary>
    /// Sizes the monster icon, and is also the growth factor of the experience count-up step in
    /// cDetailPane.IE_AnimExpBar.
    /// </summary>
    public const float		ICON_SCALE		= 1.2f;
    /// <summary>
    /// Horizontal offset of the monster icon from the root's center; the badge root is placed 4
    /// units further right, at -208.
    /// </summary>
    public const float		ICON_POS_X		= -212;
    public const float		ICON_POS_Y		= 0;
    
    /// <summary>
    /// Base durations in seconds, multiplied by timeScale each time a motion is built.
    /// </summary>
    protected const float	MOTION_ALPHA_TIME	= 0.2f;
    protected const float	MOTION_LOCATION_TIME	= 0.2f;

    /// <summary>
    /// Root view sized to the parent. Every view built here hangs under it, so destroying it in
    /// OnFinishMotionOut removes the whole pane.
    /// </summary>
    protected ZUIView mRoot;
    
    /// <summary>
    /// Large monster icon returned by CreateMonsterIcon; MonsterIconMotion and WindowMotion fade
    /// its alpha.
    /// </summary>
    protected ZUIImage      mStateIcon;
    /// <summary>
    /// Container for the element, rarity and summon-cost badges; it is created at alpha 0.
    /// </summary>
    protected ZUIView       mStateIconRoot;
    
    protected ZUIImage      mElementIcon;
    protected ZUIImage      mRaretyIcon;
    protected ZUIImage      mSoulIcon;

    /// <summary>
    /// Assigned only when the pane is created with tNew true, and NewIconMotion depends on it.
    /// </summary>
    protected ZUIView       mNewIcon;
    
    /// <summary>
    /// Indexed by element_type minus one, so element types 1 to 4 map to these four entries. Any
    /// other value throws IndexOutOfRangeException in CreateMonsterTypeIcon.
    /// </summary>
    public static string[] AtlasElementName =
    {
        "icon_elem_zero",
        "icon_elem_fire",
        "icon_elem_water",
        "icon_elem_tree"
    };
    
    protected cDetailPane   mDetailPane;

    protected cGoKohoEfect  mGokohoEffect;
    protected cKiraKiraEffect mKirakiraEffect;
    
    protected ZUIAtlas	    mMonsterDetailAtlas;
    protected ZUIAtlas	    mMonsterElementAtlas;
    protected ZUIAtlas	    mMonsterBattleTypeAtlas;
    protected ZUIAtlas	    mMonsterRarety68Atlas;

    /// <summary>
    /// Every duration and delay is multiplied by this value at the moment a motion is built, so
    /// changing it leaves motions that are already playing unchanged. For example, 2 turns the 0.2
    /// second fades into 0.4 seconds.
    /// </summary>
    protected float         mTimeScale = 1f;
    public SsAnimation	mGreatSucces;
    public SsAnimation	mSucces;
    /// <summary>
    /// Set by a click on the root; lets isFinish report completion before its call count runs out.
    /// </summary>
    private bool	mFinishFlag;
    /// <summary>
    /// Counts isFinish calls.
    /// </summary>
    private int		wait;
    /// <summary>
    /// Sprite of the latest success animation; null before StartSuccessSSA and after
    /// destroySuccessSSA.
    /// </summary>
    public SsSprite		spriteView;
    
    public float timeScale
    {
        get
        {
            return mTimeScale;
        }
        set
        {
            mTimeScale = value;
        }
    }
    public ZUIView root
    {
        get
        {
            return mRoot;
        }
    }

    public ZUIImage stateIcon
	{
	    get
	    {
		return mStateIcon;
	    }
	}
    public ZUIView stateiconRoot
	{
	    get
	    {
		return mStateIconRoot;
	    }
	}
    public cDetailPane detailpane
	{
	    get
	    {
		return mDetailPane;
	    }
	}    


    /// <summary>
    /// Runs on each Create and must come before the icon and detail panel are built, because both
    /// read these atlases.
    /// </summary>
    protected void LoadAtlasImage()
    {
	mMonsterDetailAtlas	= PN_Resources.Load("Textures/_Scene_Common/", "MonsterDetailTDResultAtlas", typeof( ZUIAtlas ) ) as ZUIAtlas;
	mMonsterElementAtlas	= PN_Resources.Load("Textures/_Scene_Common/", "MonsterElementIconAtlas", typeof( ZUIAtlas ) ) as ZUIAtlas;
	mMonsterBattleTypeAtlas	= PN_Resources.Load("Textures/_Scene_Common/", "MonsterBattleTypeIconAtlas", typeof( ZUIAtlas ) ) as ZUIAtlas;
	mMonsterRarety68Atlas	= PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_large", "rarity_large", typeof( ZUIAtlas ) ) as ZUIAtlas;
    }

    private SsAnimation LoadSSA( string tPath, string tFile ) 
    {
	return PN_Resources.Load(tPath, tFile, typeof(SsAnimation)) as SsAnimation;
    }


    protected void LoadSSAnimation()
    {
	mGreatSucces = LoadSSA( "Animation/Direction/Text", "text_txt_daiseikou_ssa" );
	mSucces = LoadSSA( "Animation/Direction/Text", "text_txt_seikou_ssa" );
    }

    /// <summary>
    /// Copies the network record's fields onto a new monster record; any field not listed keeps its
    /// default.
    /// </summary>
    static public PN_P_MonsterData ConvertPN_NetPlayerMonsterDataToPN_P_MonsterData( PN_NetPlayerMonsterData tData )
    {
	    PN_P_MonsterData tRet = new PN_P_MonsterData
	    {
		masterId = tData.monster_id,
		experience = tData.experience,
		limitBreak = tData.limit_break_count,
		level = tData.level,
		boost = tData.boost_count,
		id = tData.id,
	    };
	    return tRet;
    }

    /// <summary>
    /// Both records share the master id and differ only in level, and every other field keeps its
    /// default. The name is laid out with tLeftName true.
    /// </summary>
    public void CreateGashaDetail( ZUIView tParent, int tMonsterMasterId, int tLevel, int tAlevel, bool tNew )
    {
	PN_P_MonsterData tBforMonster = new PN_P_MonsterData();
	tBforMonster.masterId	= tMonsterMasterId;
	tBforMonster.level	= tLevel;
	PN_P_MonsterData tAfterMonster = new PN_P_MonsterData();
	tAfterMonster.masterId	= tMonsterMasterId;
	tAfterMonster.level	= tAlevel;

	Create( tParent, tBforMonster, tAfterMonster, tNew, true );
    }

    /// <summary>
    /// Never marks the monster as new, so the panel shows the rank box rather than the description.
    /// </summary>
    public void CreateTEResultDetal( ZUIView tParent, PN_P_MonsterData tBMonster
		     ,PN_P_MonsterData tAMonster )
    {
	Create( tParent, tBMonster, tAMonster, false, true );
    }
    
    /// <summary>
    /// The order matters: the atlases and animations load first, then the root is built, then the
    /// icon side, then the detail panel that receives the atlases. The icon side uses the after
    /// record's master id.
    /// </summary>
    private void	Create( ZUIView tParent, PN_P_MonsterData tBMonster
		     ,PN_P_MonsterData tAMonster, bool tNew, bool tLeftName )
    {
	LoadAtlasImage();
	LoadSSAnimation();

        mRoot = tParent.AddView<ZUIView>("MonsterDetailsPaneRoot");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        // The root takes the parent's full size, so the click handler below covers the parent's
        // whole area.
        mRoot.SetSize( tParent.GetSize() );
        mRoot.interaction.enabled	= true;
        // Clicks stop at the root instead of passing to the parent, and OnClickDelegate turns them
        // into the finish flag.
        mRoot.interaction.throwToParent = false;

        mRoot.SetOnClickDelegate( OnClickDelegate );

        mStateIcon = CreateMonsterIcon( mRoot, null, tAMonster.masterId, tNew );

        mRoot.interaction.enabled = true;
        mRoot.interaction.throwToParent = false;

        // The panel receives the detail, battle-type and rarity atlases; the element atlas stays
        // here for the badge.
        mDetailPane = new cDetailPane(mMonsterDetailAtlas, mMonsterBattleTypeAtlas, mMonsterRarety68Atlas);
        mDetailPane.Create(mRoot, tBMonster, tAMonster, tLeftName, tNew);
    }

    /// <summary>
    /// Valid only after Create; starts the panel's experience count-up coroutine.
    /// </summary>
    public void	StartExpAnim()
    {
	mDetailPane.StartExpAnim();
    }
    

    /// <summary>
    /// Builds the large icon first, then the badge root beside it with the element icon, rarity
    /// icon and summon cost. It then adds the optional new tag and the two flash effects as
    /// children of the icon. A fresh record carrying only the master id is used to read the master
    /// data: element, rarity, summon cost and effect name.
    /// </summary>
    protected ZUIImage CreateMonsterIcon( ZUIView tParent, ZUIImage tMonsterIcon, int tMonsterMasterId, bool tNew )
    {
        PN_P_MonsterData tMonsterData	    = new PN_P_MonsterData();
        tMonsterData.masterId               = tMonsterMasterId;
        ZUIImage tMonsterIconPrt	=	null;
        tMonsterIconPrt			= tParent.AddView<ZUIImage>("Monster Icon");
        tMonsterIconPrt.SetTexture( PN_MonsterSprite.LoadFullIconTexture(tMonsterMasterId) );
        tMonsterIconPrt.AlignmentCenter();
        tMonsterIconPrt.AnchorCenter();
        tMonsterIconPrt.SetLocation( ICON_POS_X, 15.0f );
        tMonsterIconPrt.SetScale( ICON_SCALE );

        mStateIconRoot = tParent.AddView<ZUIView>("StateIconRoot");
        mStateIconRoot.AlignmentCenter();
        mStateIconRoot.AnchorCenter();
        mStateIconRoot.alpha = 0.0f;
        mStateIconRoot.SetLocationX( ICON_POS_X + 4.0f );

        // element_type is one-based in the master data, so subtracting one indexes
        // AtlasElementName.
        mElementIcon = CreateMonsterTypeIcon( mStateIconRoot
	    , tMonsterData.master.element_type - 1, new Vector2(150, -160) );
        
        mRaretyIcon = CreateRarety68Icon(mStateIconRoot, tMonsterData.master.rarity, new Vector2(-180f, 154f));

        Texture2D tsco = PN_Resources.Load( "Textures/_Scene_30_Game/", "frasco_001", typeof(Texture2D) ) as Texture2D;

        ZUIView tSoulView = mStateIconRoot.AddView<ZUIView>("SoulView");
        tSoulView.AlignmentRightCenter();
        tSoulView.AnchorRightCenter();
        tSoulView.SetLocation(172.0f, 154f);
        // With a null atlas name, CreateAtlasImage sets no sprite, so the texture loaded above is
        // applied directly afterwards.
        mSoulIcon = CreateAtlasImage( tSoulView, new Vector2(0.0f, -2f), null, mMonsterDetailAtlas );

        mSoulIcon.AlignmentLeftCenter();
        mSoulIcon.AnchorLeftCenter();
        mSoulIcon.SetTexture( tsco );
        mSoulIcon.name = "SoulIcon";
	ZUILabel tNumLabel = PN_CommonUI.CreateNormalLabel(tSoulView, 36, ""+tMonsterData.master.summon_cost, "soulnum");
	tNumLabel.AlignmentRightCenter();
	tNumLabel.AnchorRightCenter();
	// The soul view is exactly as wide as the icon plus the number, so its right-center alignment
	// keeps the pair together. For example, a 40-wide icon and a 30-wide label give 70.
	tSoulView.SetSize(mSoulIcon.size.x + tNumLabel.size.x, mSoulIcon.size.y);
        
        if (tNew == true)
        {
            SsAnimation tNewAnim = (SsAnimation)PN_Resources.Load("Animation/UI/Txt_new", "txt_txt_new_ssa", typeof( SsAnimation ) );
            mNewIcon = tMonsterIconPrt.AddView<ZUIView>("new Icon");
            mNewIcon.AlignmentCenter();
            mNewIcon.AnchorCenter();
            mNewIcon.SetLocation( -102.0f, -137f );
            mNewIcon.SetRotation( 20.0f );
            // Starts at scale zero and stays hidden until NewIconMotion grows it.
            mNewIcon.SetScale( 0.0f );
            PN_CommonUI.AddSprite( mNewIcon, tNewAnim, 0 );
        }

	// Both effects attach to the icon, so they follow its position; cSSAEffect cancels the icon's
	// scale.
	mGokohoEffect = new cGoKohoEfect();
	mGokohoEffect.Create( tMonsterIconPrt, tMonsterData );

	mKirakiraEffect = new cKiraKiraEffect();
	mKirakiraEffect.Create( tMonsterIconPrt );
	
        return tMonsterIconPrt;
    }

    /// <summary>
    /// With a null tAtlasName no atlas is applied, tAtlas is ignored, and the caller sets the image
    /// itself.
    /// </summary>
    protected ZUIImage	CreateAtlasImage( ZUIView tParent, Vector2 tPos, string tAtlasName, ZUIAtlas tAtlas )
    {
        ZUIImage	tImage;
        tImage	= tParent.AddView<ZUIImage>();
        tImage.AlignmentCenter();
        tImage.AnchorCenter();
        tImage.SetLocation( tPos );
	if (tAtlasName != null)
	{
	    tImage.SetAtlas( tAtlas, tAtlasName, true);
	}
	return tImage;
    }

    protected ZUIImage CreateMonsterTypeIcon( ZUIView tParent, int tType, Vector2 tPos )
    {
	ZUIImage tElementIcon = CreateAtlasImage( tParent, tPos, AtlasElementName[tType], mMonsterElementAtlas );

	tElementIcon.name = "ElementIcon";
        return tElementIcon;
    }

    /// <summary>
    /// Builds the sprite name by plain concatenation: tType 5 gives rarity_large_05, and tType 12
    /// gives rarity_large_012.
    /// </summary>
    public ZUIImage	CreateRarety68Icon(ZUIView tParent, int tType, Vector2 tPos)
    {
	string tRarityName = "rarity_large_0"+tType;
	ZUIImage tRaretyIcon = CreateAtlasImage( tParent, tPos, tRarityName, mMonsterRarety68Atlas);
	tRaretyIcon.AlignmentLeftCenter();
	tRaretyIcon.AnchorLeftCenter();
	    
	tRaretyIcon.name = "RaretyIcon";
	return tRaretyIcon;
    }
    
    /// <summary>
    /// Fades the icon and panel in while the panel slides from one panel width to the right back to
    /// its resting spot. For example, a 480-wide panel starts offset by 480.
    /// </summary>
    public void	WindowIn()
    {
	Vector2 tRunLocation = new Vector2(mDetailPane.root.GetSize().x, 0f);
	WindowMotion(0,1,tRunLocation,Vector2.zero);
    }

    /// <summary>
    /// Mirror of WindowIn that slides to the left. The finish delegate is registered on the panel's
    /// transition, so the whole root is destroyed once the panel's motion ends.
    /// </summary>
    public void	WindowOut()
    {
	Vector2 tRunLocation = new Vector2(-mDetailPane.root.GetSize().x, 0f);
	WindowMotion(1,0,Vector2.zero,tRunLocation);

	mDetailPane.root.SetOnFinishDelegate(OnFinishMotionOut);
    }

    /// <summary>
    /// Same slide and fade as WindowIn but applied to the panel only: the icon's alpha is
    /// untouched.
    /// </summary>
    public void    WindowInDetailOnry()
    {
	Vector2 tRunLocation = new Vector2(mDetailPane.root.GetSize().x, 0f);

	ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
	SetMotionAlpah(ref tMotion, 0f, 1f, MOTION_ALPHA_TIME, 0f);
	SetMotionLocation(ref tMotion, tRunLocation, Vector2.zero, MOTION_LOCATION_TIME);
	mDetailPane.root.transition.Play( tMotion );
    }

    /// <summary>
    /// Slides the panel out to the left while fading it. No finish delegate is set, so unlike
    /// WindowOut the root stays alive.
    /// </summary>
    public void WindowOutDetailOnry()
    {
	Vector2 tRunLocation = new Vector2(-mDetailPane.root.GetSize().x, 0f);

	ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
	SetMotionAlpah(ref tMotion, 1f, 0f, MOTION_ALPHA_TIME, 0f);
	SetMotionLocation(ref tMotion, Vector2.zero, tRunLocation, MOTION_LOCATION_TIME);
	mDetailPane.root.transition.Play( tMotion );
    }

    /// <summary>
    /// With tIn true, the new tag grows from 0 to full size on a bouncing curve after tDelay, and
    /// both flash effects start. With tIn false, it shrinks on the default curve and the effects
    /// are left alone. Requires a pane created with tNew true, because mNewIcon is null otherwise.
    /// </summary>
    public void	NewIconMotion(bool tIn, float tDelay)
    {
        ZUIMotion tMotion4 = ScriptableObject.CreateInstance<ZUIMotion>();
        Vector2 tScaleStart = tIn == true ? Vector2.zero : Vector2.one;
        Vector2 tScaleEnd = tIn == true ? Vector2.one : Vector2.zero;
        SetMotionScale(ref tMotion4, tScaleStart, tScaleEnd, MOTION_ALPHA_TIME, tDelay);

        if (tIn == true)
        {
            tMotion4.scale.curve = ZUICurve.EaseInBounce;
        }

        // Sets the scaling center to (0.6, 1) before the motion plays, so the tag grows and
        // shrinks around that point.
        mNewIcon.SetCenter(0.6f,1f);
        mNewIcon.transition.Play( tMotion4 );
        if (tIn == true)
        {
            mGokohoEffect.StartEffect();
        }
        if (tIn == true)
        {
            mKirakiraEffect.StartEffect();
        }
    }

    /// <summary>
    /// Fades only the element badge from 0 to 1; its parent, mStateIconRoot, has its own alpha.
    /// </summary>
    public void	ElementIconIn()
    {
	ZUIMotion tMotionIn = ScriptableObject.CreateInstance<ZUIMotion>();
	SetMotionAlpah(ref tMotionIn, 0f, 1f, MOTION_ALPHA_TIME, 0f);
	mElementIcon.transition.Play( tMotionIn );
    }

    /// <summary>
    /// isIn picks the direction: true fades the monster icon from 0 to 1, false from 1 to 0.
    /// </summary>
    public void	MonsterIconMotion(bool isIn)
    {
	float st = isIn ? 0.0f : 1.0f;
	float en = isIn ? 1.0f : 0.0f;

        ZUIMotion tMotion1 = ScriptableObject.CreateInstance<ZUIMotion>();
	SetMotionAlpah(ref tMotion1, st, en, MOTION_ALPHA_TIME, 0f);
        mStateIcon.transition.Play( tMotion1 );
    }
    

    public void WindowInDetailAndElementIcon()
    {
	WindowInDetailOnry();
	ElementIconIn();
    }
    public void WindowInDetailAndStateIcons()
    {
	WindowInDetailOnry();
    }

    public void	WindowOutnDetailAndStateIcons()
    {
	WindowOutDetailOnry();
    }

    /// <summary>
    /// tA0 and tA1 are the start and end alpha, and tV0 and tV1 are the panel's start and end
    /// offsets. The icon only fades, while the panel fades and slides; both use the same scaled
    /// time.
    /// </summary>
    public void WindowMotion( float tA0, float tA1, Vector2 tV0, Vector2 tV1)
    {
	ZUIMotion tMotion1 = ScriptableObject.CreateInstance<ZUIMotion>();
	SetMotionAlpah(ref tMotion1, tA0, tA1, MOTION_ALPHA_TIME, 0f);
	mStateIcon.transition.Play( tMotion1 );

	ZUIMotion tMotion31 = ScriptableObject.CreateInstance<ZUIMotion>();
	SetMotionAlpah(ref tMotion31, tA0, tA1, MOTION_ALPHA_TIME, 0f);
	SetMotionLocation(ref tMotion31, tV0, tV1, MOTION_LOCATION_TIME);
	mDetailPane.root.transition.Play( tMotion31 );
    }

    /// <summary>
    /// The alpha track uses absolute placement, so start and end are literal alpha values; the
    /// delay is scaled like the duration.
    /// </summary>
    private void SetMotionAlpah( ref ZUIMotion tDestMotion, float tA0, float tA1, float tTime, float tDelay )
    {
	tDestMotion.alpha.enabled = true;
	tDestMotion.alpha.start = tA0;
	tDestMotion.alpha.end = tA1;
	tDestMotion.alpha.duration = tTime * timeScale;
	tDestMotion.alpha.delay = tDelay * timeScale;
	tDestMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
    }

    /// <summary>
    /// This track has no delay and uses relative placement, so its start and end are offsets, with
    /// Vector2.zero as the panel's own resting spot.
    /// </summary>
    private void SetMotionLocation( ref ZUIMotion tDestMotion, Vector2 tV0, Vector2 tV1, float tTime )
    {
	tDestMotion.location.enabled = true;
	tDestMotion.location.start = tV0;
	tDestMotion.location.end = tV1;
	tDestMotion.location.duration = tTime * timeScale;
	tDestMotion.location.place = ZUIPlace.RelativeAndReplace;
    }

    private void SetMotionScale( ref ZUIMotion tDestMotion, Vector2 tS0, Vector2 tS1, float tTime, float tDelay )
    {
	tDestMotion.scale.enabled = true;
	tDestMotion.scale.start = tS0;
	tDestMotion.scale.end = tS1;
	tDestMotion.scale.duration = tTime * timeScale;
	tDestMotion.scale.delay = tDelay * timeScale;
	tDestMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
    }

    /// <summary>
    /// Registered by WindowOut. Destroying mRoot removes the icon side, the panel and any success
    /// animation view under it.
    /// </summary>
    private void OnFinishMotionOut( ZUITransition t )
	{
		this.mRoot.Destroy();
	}

    /// <summary>
    /// Only pointer events whose state equals ZUIClickType.Always set the flag.
    /// </summary>
    private void OnClickDelegate( ZUIPointer p )
    {
	if (p.state == (int)ZUIClickType.Always)
	{
	    mFinishFlag = true;
	}
    }

    public bool	isFinish(){ return isFinish(false); }
    
    /// <summary>
    /// Increments wait on each call, so it is meant to be polled once per frame. It returns true
    /// from the 46th call on, or as soon as a click has set mFinishFlag. With tSuccess false it
    /// also calls WindowOut before returning true; with tSuccess true it returns without starting
    /// any motion.
    /// </summary>
    public bool	isFinish(bool tSuccess)
    {
	wait++;
	if (wait > 45 || mFinishFlag)
	{
	    if (tSuccess == true) return true;
	    WindowOut();
	    return true;
	}
	return false;
    }


    /// <summary>
    /// An isGreatSuccess of 2 plays the great-success animation, and any other value plays the
    /// normal one. The animation plays once on a new child of the root, at tPos and depth tDepth.
    /// </summary>
    public void StartSuccessSSA( int isGreatSuccess, Vector2 tPos, float tDepth )
    {
	ZUIView tSSAroot = mRoot.AddView<ZUIView>("success ssa view");
	tSSAroot.AlignmentCenter();
	tSSAroot.AnchorCenter();
	tSSAroot.SetDepth(tDepth);
	tSSAroot.SetLocation( tPos );
	spriteView = tSSAroot.AddComponent<SsSprite>();
	if (spriteView != null)
	{
	    if (isGreatSuccess == 2) {
		spriteView.Animation = mGreatSucces;
	    } else {
		spriteView.Animation = mSucces;
	    }
	    spriteView.PlayCount = 1;
	    spriteView.Play();
	}
    }

    /// <summary>
    /// Returns true when no success animation exists, so polling before StartSuccessSSA ends
    /// immediately.
    /// </summary>
    public bool	isFinishSuccessSSA()
    {
	if( spriteView == null )	return true;
	return spriteView.IsAnimationFinished();
    }


    /// <summary>
    /// Destroys the GameObject that carries the sprite and clears the field, so later calls do
    /// nothing.
    /// </summary>
    public void destroySuccessSSA()
    {
	if (spriteView != null)
	{
	    Object.Destroy( spriteView.gameObject );
	    spriteView = null;
	}
    }
    /// <summary>
    /// Right half of the pane: a name plate with the battle type, a stat comparison box, an
    /// experience bar, and either the description or a rank box. It keeps the before and after
    /// records from Create so StartExpAnim can count experience between them.
    /// </summary>
    public class cDetailPane
    {
	private const float		DETAIL_TEXT_OFFSET_X =  -143f;
	private const float		DETAIL_TEXT_OFFSET_Y =  40;
	private const float		DETAIL_TEXT_SIZE     =  26f;

	private const float		DETAIL_TEXT_RIGHT_OFFSET_X =  18f;
	
	private ZUIAtlas		mUIAtlas;

	private ZUIAtlas		mBattleIconAtlas;
	private ZUIAtlas		mRaretyIconAtlas;
	
	public  ZUIView         root;
	public  ZUIImage	nameBackImage;
	public  ZUIImage        detailBaseImage;
	public  ZUIImage        detailBackImage;
	public ZUIProgressBar  mExpBar;
	public ZUILabel mExpLabel;
	private	PN_P_MonsterData	mMonster;
	private PN_P_MonsterData	mAMonster;
	public cDetailPane( ZUIAtlas tUIAtlas, ZUIAtlas tBIConAtlas, ZUIAtlas tRIConAtlas )
	{
	    mUIAtlas = tUIAtlas;
	    mBattleIconAtlas = tBIConAtlas;
	    mRaretyIconAtlas = tRIConAtlas;
	}
	    
	public void	Create( ZUIView tParent, PN_P_MonsterData tBMonster
			     , PN_P_MonsterData tAMonster, bool tLeftName, bool tNew )
	{
	    root = tParent.AddView<ZUIView>("DetailRoot");
	    root.AlignmentRightTop();
	    root.AnchorRightTop();
	    // Half the parent's width at full height, pinned to the top right; for example, a 960 by
	    // 640 parent gives 480 by 640.
	    root.SetSize(tParent.GetSize().x * 0.5f , tParent.GetSize().y);

	    mMonster = tBMonster;
	    mAMonster = tAMonster;
	    
	    // The name and battle type come from the after record.
	    SetMonsgterName(root, tAMonster, tLeftName);
	    SetMonsterText(root, tBMonster, tAMonster, tNew);
	}

	/// <summary>
	/// The name plate is stretched to 403 wide with 30-unit side borders, and the battle-type icon
	/// hangs just past its left edge at x -10.
	/// </summary>
	private void SetMonsgterName( ZUIView tParent, PN_P_MonsterData tMonster, bool tLeft)
	{
	    nameBackImage = tParent.AddView<ZUIImage>("nameBackImage");
	    nameBackImage.AlignmentLeftTop();
	    nameBackImage.AnchorLeftTop();

	    float bx = 30;
	    nameBackImage.SetLocation(bx, 136);
	    nameBackImage.SetAtlas(mUIAtlas, "name_base_001", true);
	    nameBackImage.SetBorder(30, 30, 0, 0);
	    nameBackImage.SetSize(403f, nameBackImage.size.y);
	    
	    ZUILabel tMn = PN_CommonUI.CreateNormalLabel(nameBackImage, 24, tMonster.name, "nameLabel");	    
	    tMn.AlignmentLeftCenter();
	    tMn.AnchorLeftCenter();
	    tMn.SetLocation(58f, 0);

            CreateBattleTypeIcon(nameBackImage, tMonster.master.battle_type - 1);
	}

	/// <summary>
	/// tType is battle_type minus one. Values 0 to 3 select the four names; any other value throws
	/// IndexOutOfRangeException.
	/// </summary>
	public ZUIImage CreateBattleTypeIcon( ZUIImage tParent, int tType )
	{
	    string[] tBattleTypeName =
		{
		    "icon_type_balance",
		    "icon_type_guard",
		    "icon_type_sky",
		    "icon_type_shooting"
		};
	    ZUIImage tBatteTypeIcon = tParent.AddView<ZUIImage>("batteleTypeIcon");
	    tBatteTypeIcon.AlignmentLeftCenter();
	    tBatteTypeIcon.AnchorLeftCenter();
	    tBatteTypeIcon.SetLocationX( -10 );
	    tBatteTypeIcon.SetAtlas( mBattleIconAtlas, tBattleTypeName[tType], true );
	    
	    return tBatteTypeIcon;
	}

	/// <summary>
	/// Builds the "level / cap" row at tPosY, 13 units in from the right. When the two values
	/// differ, each half shows before, arrow and after at a fixed width of 120. When they are
	/// equal, it shows only the before value, sized to its text. The separator is placed by the cap
	/// half's width, and the core view takes the sum of the three widths.
	/// </summary>
	private void	MakeLevelView( ZUIView tParent, PN_P_MonsterData tMonster, PN_P_MonsterData tAMonster, float tPosY )
	{
	    float tDiffWitdh = 120;
	    ZUIView tLevelCoreView = tParent.AddView<ZUIView>("LevelCoreView");
	    tLevelCoreView.AlignmentRightTop();
	    tLevelCoreView.AnchorRightTop();
            tLevelCoreView.SetLocation( -13.0f, tPosY );

	    ZUIView tLevelView = tLevelCoreView.AddView<ZUIView>("LevelView");
	    tLevelView.AlignmentLeftCenter();
	    tLevelView.AnchorLeftCenter();
            tLevelView.SetLocation(0f, 0f);
	    tLevelView.SetSizeY(27f);

	    ZUIView tLevelMaxView = tLevelCoreView.AddView<ZUIView>("LevelMaxView");
	    tLevelMaxView.AlignmentRightCenter();
	    tLevelMaxView.AnchorRightCenter();
            tLevelMaxView.SetLocation(0f, 0f);
	    tLevelMaxView.SetSizeY(27f);

	    if (tAMonster.level != tMonster.level)
	    {
		tLevelView.SetSizeX(tDiffWitdh);
		ZUILabel tLevidLabel = PN_CommonUI.CreateNormalLabel(tLevelView, 26, "" + tMonster.level, "Level");
		tLevidLabel.AlignmentLeftCenter();
		tLevidLabel.AnchorLeftCenter();
		tLevidLabel.SetLocation(0f, 0f);
		
		ZUIImage tArrow = tLevelView.AddView<ZUIImage>("Arrow");
		tArrow.AlignmentCenter();
		tArrow.AnchorCenter();
		tArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );

		ZUILabel tAlevidLabel = PN_CommonUI.CreateNormalLabel(tLevelView, 26, ""+tAMonster.level, "Level_r");
		tAlevidLabel.AlignmentRightCenter();
		tAlevidLabel.AnchorRightCenter();
		tAlevidLabel.SetLocation(0f, 0f);
		// The after value gets the highlight color that every changed value in this panel uses.
		tAlevidLabel.SetColor( 0xFFB4FF53 );
	    }
	    else
	    {
		ZUILabel tLevidLabel = PN_CommonUI.CreateNormalLabel(tLevelView, 26, ""+tMonster.level, "Level");
		tLevidLabel.AlignmentLeftCenter();
		tLevidLabel.AnchorLeftCenter();
		tLevidLabel.SetLocation(0f, 0f);
		
		tLevelView.SetSizeX(tLevidLabel.size.x);
	    }

	    if( tAMonster.limitMaxLevel != tMonster.limitMaxLevel )
	    {
		tLevelMaxView.SetSizeX(tDiffWitdh);
		ZUILabel tLimitLevidLabel = PN_CommonUI.CreateNormalLabel(tLevelMaxView, 22, ""+tMonster.limitMaxLevel, "Level");
		tLimitLevidLabel.AlignmentLeftCenter();
		tLimitLevidLabel.AnchorLeftCenter();
		tLimitLevidLabel.SetColor( 0xFFE7D7B1 );
		tLimitLevidLabel.SetLocation(0f, 0f);
		
		ZUIImage tLimitArrow = tLevelMaxView.AddView<ZUIImage>("Arrow");
		tLimitArrow.AlignmentCenter();
		tLimitArrow.AnchorCenter();
		tLimitArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );

		ZUILabel tLimitAlevidLabel = PN_CommonUI.CreateNormalLabel(tLevelMaxView, 22, ""+tAMonster.limitMaxLevel, "Level_r");
		tLimitAlevidLabel.AlignmentRightCenter();
		tLimitAlevidLabel.AnchorRightCenter();
		tLimitAlevidLabel.SetLocation(0f, 0f);
		tLimitAlevidLabel.SetColor( 0xFFB4FF53 );
	    }
	    else
	    {
		ZUILabel tLimitLevidLabel = PN_CommonUI.CreateNormalLabel(tLevelMaxView, 22, ""+tMonster.limitMaxLevel, "Level");
		tLimitLevidLabel.AlignmentLeftCenter();
		tLimitLevidLabel.AnchorLeftCenter();
		tLimitLevidLabel.SetColor( 0xFFE7D7B1 );
		tLimitLevidLabel.SetLocation(0f, 0f);
		
		tLevelMaxView.SetSizeX(tLimitLevidLabel.size.x);
	    }

	    ZUILabel tSepaLabel = PN_CommonUI.CreateNormalLabel(tLevelCoreView, 22, " / ", "SepaLabel");
	    tSepaLabel.AlignmentRightCenter();
	    tSepaLabel.AnchorRightCenter();
	    // Puts the separator's right edge at the cap half's left edge; for example, a 120-wide cap
	    // view at x 0 places it at -120.
	    tSepaLabel.SetLocation(-tLevelMaxView.size.x-tLevelMaxView.location.x , 0);
	    tSepaLabel.SetColor( 0xFFA78363 );

	    // Because the right-anchored core is exactly as wide as its three parts, the left-aligned
	    // level half ends right at the separator.
	    tLevelCoreView.SetSize(tLevelMaxView.size.x + tSepaLabel.size.x + tLevelView.size.x,
				   29f);
	}

	/// <summary>
	/// Same before, arrow, after pattern as the level halves, but 260 wide and with number labels.
	/// </summary>
	private void	MakePowerView( ZUIView tParent, PN_P_MonsterData tMonster, PN_P_MonsterData tAMonster, float tPosY )
	{
	    float tDiffWitdh = 260.0f;
	    // Power is the truncated dps, which holds the boost bonus, computed the same way for both records.
	    int tPower = (int)tMonster.dps;
	    int tApower = (int)tAMonster.dps;
	    ZUIView tPowerCoreView = tParent.AddView<ZUIView>("PowerCoreView");
	    tPowerCoreView.AlignmentRightTop();
	    tPowerCoreView.AnchorRightTop();
	    tPowerCoreView.SetLocation( -13.0f, tPosY );

	    tPowerCoreView.SetSizeY(27f);

	    if( tPower != tApower )
	    {
		tPowerCoreView.SetSizeX(tDiffWitdh);
		PN_NumLabel tPowerLabel = PN_CommonUI.CreateNumLabel(tPowerCoreView, 26, ""+tPower, "Power");
		tPowerLabel.AlignmentLeftCenter();
		tPowerLabel.AnchorLeftCenter();
		tPowerLabel.SetLocation(0f, 0f);

		ZUIImage tPowerArrow = tPowerCoreView.AddView<ZUIImage>("Arrow");
		tPowerArrow.AlignmentCenter();
		tPowerArrow.AnchorCenter();
		tPowerArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );

		PN_NumLabel tAPowerLabel = PN_CommonUI.CreateNumLabel(tPowerCoreView, 26, ""+tApower, "Power_r");
		tAPowerLabel.AlignmentRightCenter();
		tAPowerLabel.AnchorRightCenter();
		tAPowerLabel.SetLocation(0f, 0f);
		tAPowerLabel.SetColor( 0xFFB4FF53 );
	    }
	    else
	    {
		PN_NumLabel tPowerLabel = PN_CommonUI.CreateNumLabel(tPowerCoreView, 26, ""+tPower, "Power");
		tPowerLabel.AlignmentLeftCenter();
		tPowerLabel.AnchorLeftCenter();
		tPowerLabel.SetLocation(0f, 0f);

		tPowerCoreView.SetSizeX(tPowerLabel.size.x );
	    }
	}

	
	
	/// <summary>
	/// Same pattern for HP, compared as integers.
	/// </summary>
	private void	MakeHpView( ZUIView tParent, PN_P_MonsterData tMonster, PN_P_MonsterData tAMonster, float tPosY )
	{
	    float tDiffWitdh = 260.0f;
	    int tHp = tMonster.hp;
	    int tAhp = tAMonster.hp;
	    ZUIView tHpCoreView = tParent.AddView<ZUIView>("HpCoreView");
	    tHpCoreView.AlignmentRightTop();
	    tHpCoreView.AnchorRightTop();
	    tHpCoreView.SetLocation(-13.0f, tPosY);
	    tHpCoreView.SetSizeY(27f);

	    if (tHp != tAhp)
	    {
		tHpCoreView.SetSizeX(tDiffWitdh);
		PN_NumLabel tHpLabel = PN_CommonUI.CreateNumLabel(tHpCoreView, 26, ""+tHp, "Hp");
		tHpLabel.AlignmentLeftCenter();
		tHpLabel.AnchorLeftCenter();
		tHpLabel.SetLocation(0f, 0f);
		
		ZUIImage tHpArrow = tHpCoreView.AddView<ZUIImage>("Arrow");
		tHpArrow.AlignmentCenter();
		tHpArrow.AnchorCenter();
		tHpArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );

		PN_NumLabel tAHpLabel = PN_CommonUI.CreateNumLabel(tHpCoreView, 26, ""+tAhp, "Hp_r");
		tAHpLabel.AlignmentRightCenter();
		tAHpLabel.AnchorRightCenter();
		tAHpLabel.SetLocation(0f, 0f);
		tAHpLabel.SetColor( 0xFFB4FF53 );
	    }
	    else
	    {
		PN_NumLabel tHpLabel = PN_CommonUI.CreateNumLabel(tHpCoreView, 26, ""+tHp, "Hp");
		tHpLabel.AlignmentLeftCenter();
		tHpLabel.AnchorLeftCenter();
		tHpLabel.SetLocation(0f, 0f);

		tHpCoreView.SetSizeX(tHpLabel.size.x);
	    }
	}

	/// <summary>
	/// When the rank strings differ, the title and the before rank sit on the top line, an arrow is
	/// centered below them, and the after rank is right-aligned on a second line. When they are
	/// equal, a single vertically centered line shows the title on the left and the rank on the
	/// right.
	/// </summary>
	private void	MakeRankView( ZUIView tParent, PN_P_MonsterData tMonster, PN_P_MonsterData tAMonster, float tPosY)
	{
	    if (tMonster.GetRankStr() != tAMonster.GetRankStr())
	    {
		ZUILabel tRankTitle = PN_CommonUI.CreateNormalLabel(tParent, 24, "ランク", "Rank Title");
		tRankTitle.AlignmentLeftTop();
		tRankTitle.AnchorLeftTop();
		tRankTitle.SetLocation(14, 14);
		tRankTitle.SetColor( 0xFFFFEF3B );
		
		ZUILabel tRankText  = PN_CommonUI.CreateNormalLabel(tParent, 24, tMonster.GetRankStr(), "Rank");
		tRankText.AlignmentLeftTop();
		tRankText.AnchorLeftTop();
		tRankText.SetLocation(100, 14);

		ZUIImage tArrow = tParent.AddView<ZUIImage>("Arrow");
		tArrow.AlignmentCenterTop();
		tArrow.AnchorCenterTop();
		tArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );
		tArrow.SetLocationY(48);

		ZUILabel tRankAText  = PN_CommonUI.CreateNormalLabel(tParent, 24, tAMonster.GetRankStr(), "Rank");
		tRankAText.AlignmentRightTop();
		tRankAText.AnchorRightTop();
		tRankAText.SetLocation(-13, 49);
		tRankAText.SetColor( 0xFFB4FF53 );
	    }
	    else
	    {
		ZUILabel tRankTitle = PN_CommonUI.CreateNormalLabel(tParent, 24, "ランク", "Rank Title");
		tRankTitle.AlignmentLeftCenter();
		tRankTitle.AnchorLeftCenter();
		tRankTitle.SetLocationX(14);
		tRankTitle.SetColor( 0xFFFFEF3B );
		
		ZUILabel tRankText  = PN_CommonUI.CreateNormalLabel(tParent, 24, tMonster.GetRankStr(), "Rank");
		tRankText.AlignmentRightCenter();
		tRankText.AnchorRightCenter();
		tRankText.SetLocationX(-13);
	    }	    
	}

	/// <summary>
	/// Lays out the rows inside a 403 by 330 base. The stats box starts 20 units down; inside it
	/// the Lv title sits at y 20, a divider at 84, the power title at 99 and HP at 138. Each stat
	/// row is placed at its title's y so the title and value line up.
	/// </summary>
	private void SetMonsterText( ZUIView tParent, PN_P_MonsterData tMonster, PN_P_MonsterData tAMonster, bool tNew )
	{
	    detailBaseImage = tParent.AddView<ZUIImage>("detailBaseImage");

	    detailBaseImage.AlignmentLeftTop();
	    detailBaseImage.AnchorLeftTop();

	    float bx = 21;
	    detailBaseImage.SetLocation(bx, 210);
	    detailBaseImage.SetTexture( PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/", "status02_01"));
	    detailBaseImage.SetBorder(40, 70, 40, 70);
	    detailBaseImage.SetSize(403f, 330f);

	    ZUIImage	tBBG = detailBaseImage.AddView<ZUIImage>("detailBackImage");
	    tBBG.SetTexture( PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/", "base_01"));
	    tBBG.AlignmentCenterTop();
	    tBBG.AnchorCenterTop();
	    tBBG.SetBorder(40, 40, 40, 40);
	    tBBG.SetSize(352f, 174f);
	    tBBG.SetLocation(0, 20f);

	    float iline = 84;
	    

	    ZUILabel tLvTittle = PN_CommonUI.CreateNormalLabel(tBBG, 24, "Lv.", "Lv Title");
	    tLvTittle.AlignmentLeftTop();
	    tLvTittle.AnchorLeftTop();
	    tLvTittle.SetColor( 0xFFFFEF3B );
	    tLvTittle.SetLocation(14f, 20f);
	    
	    ZUIImage tLine1 = PN_CommonUI.CreateLine(tBBG, 308f);
	    tLine1.SetLocationY( iline );

	    ZUILabel tP1Tittle = PN_CommonUI.CreateNormalLabel(tBBG, 24, "強さ", "Power Title");
	    tP1Tittle.AlignmentLeftTop();
	    tP1Tittle.AnchorLeftTop();
	    tP1Tittle.SetColor( 0xFFFFEF3B );
	    tP1Tittle.SetLocation(14f, iline + 15);

	    ZUILabel tHPTittle = PN_CommonUI.CreateNormalLabel(tBBG, 24, "HP", "HP Title");
	    tHPTittle.AlignmentLeftTop();
	    tHPTittle.AnchorLeftTop();
	    tHPTittle.SetColor( 0xFFFFEF3B );
	    tHPTittle.SetLocation(14f, tP1Tittle.location.y + 39 );

	    
	    mExpBar = tBBG.AddView<ZUIProgressBar>("Exp Frame");
	    mExpBar.AlignmentRightTop();
	    mExpBar.AnchorRightTop();
	    mExpBar.SetLocation(-10, 54);
	    mExpBar.SetSize(300, 22);

	    mExpBar.frame.SetTexture((Texture)PN_Resources.Load("Sprites/99_Common/slider", "bar_base", typeof(Texture2D)) as Texture2D);
	    mExpBar.frame.SetBorder(15, 15, 10, 10);
	    mExpBar.thumb.SetTexture((Texture)PN_Resources.Load("Sprites/99_Common/slider", "bar_grow", typeof(Texture2D)) as Texture2D);
	    mExpBar.thumb.SetBorder(10, 10, -4,-4);
	    mExpBar.thumb.SetPadding(0, 0, 0, 0);
	    // The bar starts at the before record's fraction through its current level, and the label
	    // shows that value truncated, so 0.457 becomes 45%.
	    mExpBar.state = tMonster.GetNowExperiencePercentage();
	    mExpBar.ratio.visible = false;
	    mExpBar.SetDepth( -13 );

	    mExpLabel = PN_CommonUI.CreateNormalLabel(mExpBar, 20,	"", "Exp Label");
	    mExpLabel.AlignmentRightCenter();
	    mExpLabel.AnchorRightCenter();
	    mExpLabel.SetLocationX(-10);
	    mExpLabel.depth = -10;
	    mExpLabel.text = "" + (int)(mExpBar.state * 100.0f) + "%";
	    

	    MakeLevelView(tBBG, tMonster, tAMonster, tLvTittle.location.y);
	    MakePowerView(tBBG, tMonster, tAMonster, tP1Tittle.location.y);
	    MakeHpView(tBBG, tMonster, tAMonster, tHPTittle.location.y);

	    // A new monster shows the before record's description inside the base. Otherwise a rank
	    // box is placed at 99 + 118 = 217 units down.
	    if (tNew == true)
	    {
		ZUIFont tFont = PN_Resources.Load( "Fonts/", "PNFont_Seura", typeof( ZUIFont ) ) as ZUIFont;
		ZUILabel tLabel = detailBaseImage.AddView<ZUILabel>("DetailLabel");
		tLabel.AlignmentCenter();
		tLabel.AnchorCenter();
		tLabel.SetLocation( 0f, 70f );
		tLabel.SetFont( tFont );
		tLabel.identity = "DetailLabel";
		tLabel.SetFontSize(20f);
		tLabel.SetColor( 0xFF390B00 );
		tLabel.SetDepth(-10);

		tLabel.SetText(tMonster.description);
		tLabel.SetLineWidth(320f);
	    }
	    else
	    {
		ZUIImage	tRBG = detailBaseImage.AddView<ZUIImage>("RankBackImage");
		tRBG.AlignmentCenterTop();
		tRBG.AnchorCenterTop();
		tRBG.SetTexture( PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/", "base_01"));
		tRBG.SetBorder(20, 20, 20, 20);
		tRBG.SetSize(352f, 84f);
		tRBG.SetLocation(0, tP1Tittle.location.y+118);
		MakeRankView( tRBG, tMonster, tAMonster, tHPTittle.location.y );
		
	    }
	}
	public void StartExpAnim()
	{
	    root.StartCoroutine( IE_AnimExpBar( mMonster, mAMonster ) );
	}
	/// <summary>
	/// Counts experience up from the before record towards the after record, one step per frame.
	/// The step starts at 1 and grows as (int)(step * 1.2) + 1, and the last step takes whatever
	/// remains: a gap of 10 runs steps 1, 2, 3 and then 4. Each step adds to tMonsterCopy's
	/// experience and asks PN_UI_TDCombineBase.GetExpState for the bar fraction and level.
	/// </summary>
	private System.Collections.IEnumerator IE_AnimExpBar( PN_P_MonsterData tMonster
					 , PN_P_MonsterData tAMonster )
	{
	    int tLevelNow = 0;
	    ADXAudioSource tSource = PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Count_roll );
	    PN_P_MonsterData tMonsterCopy = tMonster;
	    // Equal experience ends the coroutine at once, leaving the bar as SetMonsterText drew it.
	    if( tAMonster.GetExperience() == tMonster.GetExperience() )	yield break;
	    
	    int tExpCount = tAMonster.GetExperience() - tMonster.GetExperience();
	    int tExp = 0;
	    int tDecNumber = 1;
	    while(true)
	    {
		if (tDecNumber < tExpCount)
		{
		    tExp += tDecNumber;
		    tExpCount -= tDecNumber;
		} else {
		    tExp += tExpCount;
		    tDecNumber = tExpCount;
		    tExpCount = 0;
		}
		tMonsterCopy.experience += tDecNumber;
		float gageparcent = PN_UI_TDCombineBase.GetExpState( tMonsterCopy, ref tLevelNow );
		// Once the level reaches the after record's cap, the bar is forced full and the remaining
		// count is dropped, so the loop ends on this step.
		if( tLevelNow == tAMonster.limitMaxLevel )
		{
		    gageparcent = 1.0f;
		    tExpCount = 0;
		}
		mExpBar.state = gageparcent;
		mExpLabel.text = "" + (int)(gageparcent * 100.0f) + "%";
		if( tExpCount <= 0 )	break;
		tDecNumber = (int)(tDecNumber * PN_UI_MonsterDetailsPane.ICON_SCALE) + 1;
		
		// Waits one frame between steps.
		yield return null;
	    }
	    PN_SoundADX.StopSEFade( tSource, 0.2f );
	}

	/// <summary>
	/// Draws an optional before and after pair at tPosY. Either string may be null to leave that
	/// side out, and the arrow appears only when both exist. The after value gets the highlight
	/// color only when a before value is also shown.
	/// </summary>
	private void	SetDetailLabel( ZUIView tParent, string tName, string tString, string tRightString, float tPosY)
	{
	    if (tString != null)
	    {
		ZUILabel tLabel = PN_CommonUI.CreateNormalLabel(tParent, 24, tString, tName);
		tLabel.text = tString;
		tLabel.AlignmentRightTop();
		tLabel.AnchorRightTop();
		tLabel.SetLocation( DETAIL_TEXT_OFFSET_X, tPosY );
	    }
	    
	    if ((tString != null)&&(tRightString != null))
	    {
		ZUIImage tArrow = tParent.AddView<ZUIImage>("Arrow");
		tArrow.AlignmentRightTop();
		tArrow.AnchorRightTop();
		tArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );
		tArrow.SetLocation(-114, tPosY);
	    }


	    if (tRightString != null)
	    {
		ZUILabel tAfterLabel = PN_CommonUI.CreateNormalLabel(tParent, 24, tRightString, tName+"_r");
		tAfterLabel.text = tRightString;
		tAfterLabel.AlignmentRightTop();
		tAfterLabel.AnchorRightTop();
		tAfterLabel.SetLocation( -DETAIL_TEXT_RIGHT_OFFSET_X, tPosY );
		if (tString != null)
		{
		    tAfterLabel.SetColor( 0xFFB4FF53 );
		}
	    }
	}

	private void	SetDetailCenterLabel( ZUIView tParent, string tName, string tString, string tRightString, float tPosY)
	{
	    if (tString != null)
	    {
		ZUILabel tLabel = PN_CommonUI.CreateNormalLabel(tParent, 24, tString, tName);
		tLabel.text = tString;
		tLabel.AlignmentLeftTop();
		tLabel.AnchorLeftTop();
		tLabel.SetLocation( 103, tPosY );
	    }
	    
	    if ((tString != null)&&(tRightString != null))
	    {
		ZUIImage tArrow = tParent.AddView<ZUIImage>("Arrow");
		tArrow.AlignmentCenterTop();
		tArrow.AnchorCenterTop();
		tArrow.SetTexture(
		    PN_Resources.LoadTexture("TextureNew/06.monster/UI/composition/",
					     "icon_arrow_composition")
		    );
		tArrow.SetLocation(0, tPosY+28);
	    }


	    if (tRightString != null)
	    {
		ZUILabel tAfterLabel = PN_CommonUI.CreateNormalLabel(tParent, 24, tRightString, tName+"_r");
		tAfterLabel.text = tRightString;
		tAfterLabel.AlignmentRightTop();
		tAfterLabel.AnchorRightTop();
		tAfterLabel.SetLocation( -10, tPosY+28 );
		if (tString != null)
		{
		    tAfterLabel.SetColor( 0xFFB4FF53 );
		}
	    }
	}
    }


    /// <summary>
    /// Base class for one-shot sprite animations laid over a view: a subclass's Create builds the
    /// root and sprite and sets animationSSA, and StartEffect plays it.
    /// </summary>
    public class cSSAEffect
    {
	public	ZUIView		rootview;
	public	SsSprite	sprite;
	public	int		loopCount;
	protected SsAnimation animationSSA;

	protected void CreateRootAndSpriteView( ZUIView tParent )
	{
	    rootview = tParent.AddView<ZUIView>(GetType().Name+"_root");
	    rootview.AlignmentCenter();
	    rootview.AnchorCenter();
	    rootview.SetDepth(0.1f);
	    // Cancels the parent's horizontal scale so the effect draws at its own size; a parent at
	    // 1.2 gives 1 / 1.2, about 0.833.
	    rootview.SetScale(1.0f/tParent.scale.x);
	    
	    sprite = rootview.AddComponent<SsSprite>();
	    // Nothing plays until StartEffect is called.
	    sprite.PlayAtStart = false;	    
	}

	public virtual void	Create( ZUIView tParent )
	{
	}
	
	/// <summary>
	/// Returns without playing if Create never ran or the animation did not load; otherwise it
	/// plays loopCount times.
	/// </summary>
	public virtual void	StartEffect()
	{
	    if (rootview     == null ) return;
	    if (sprite       == null ) return;
	    if (animationSSA == null ) return;

	    sprite.Animation = animationSSA;
	    sprite.PlayCount = loopCount;
	    sprite.Play();
	}
	
	protected SsAnimation LoadSSA( string tFile )
	{
	    return PN_Resources.Load(tFile, typeof(SsAnimation)) as SsAnimation;
	}
    }

    public class cGoKohoEfect : cSSAEffect
    {
	private string mFileName = string.Empty;


	/// <summary>
	/// The name must be stored before calling the single-argument Create, because that override
	/// builds the load path from it.
	/// </summary>
	public void Create( ZUIView tParent, PN_P_MonsterData tDestMonster )
	{
	    mFileName = tDestMonster.gokohoTypeName;
	    Create(tParent);
	}
	public override void Create( ZUIView tParent )
	{
	    CreateRootAndSpriteView(tParent);
	    animationSSA = LoadSSA("Animation/Direction/Flash/"+mFileName);
	}
    }

    /// <summary>
    /// Plays one fixed sparkle animation, the same for every monster.
    /// </summary>
    public class cKiraKiraEffect : cSSAEffect
    {
	public override void Create( ZUIView tParent )
	{
	    CreateRootAndSpriteView(tParent);
	    animationSSA = LoadSSA("Animation/Direction/Flash/kirakira_kirakira_ssa");	    
	}
    }
}
