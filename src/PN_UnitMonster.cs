/*
 * Runs one monster unit in a side-scrolling battle. Create builds a view tree on the background
 * view (root, translate, figure, shadow and an optional effect view), scales power and life by the
 * owner's ability factors for site 0, and fills the drop slots. Action is then called once per
 * tick as a state machine over mUnitState that covers appearance, idle, walking, attacking,
 * knockback, status effects and death. Targets come from the owner's mUnitList through IsTarget,
 * GetAnyTargets and CheckAnyTargets, and hits go out through AttackDamage into the target's
 * ReceiveDamage or a new PN_LongAttack. SetUnitState, mParalyzeCount, wait, guard and
 * mAttackWaitFlg are the shared state that keeps these steps in order, and many skill hooks near
 * the end return neutral values (100 or false).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Works on inherited members such as mOwner, site, rootView, mUnitState, wait, lifeNow and
/// lifeMax; site 0 units get the owner's ability multipliers throughout, site 1 units do not.
/// </summary>
public class PN_UnitMonster : PN_UnitMovable
{
    /// <summary>
    /// Tick count used when ReceiveParalyzed is called without a duration; Action lowers
    /// mParalyzeCount by one per call while paralyzed, so this lasts 90 Action calls.
    /// </summary>
    protected const int _PARALYZE_COUNT_MAX = 90;

	/// <summary>
	/// Spawn offsets used by Create: a site 0 unit starts 40 behind x along its facing direction
	/// with its translate view at y -70, while an enemy starts 5 ahead with the translate view at y
	/// -20, unless the enemy fortress is invisible.
	/// </summary>
	protected const int playerAddOffsetX = -40;
	protected const int playerAddOffsetY = -70;
	protected const int enemyAddOffsetY = -20;
    protected const int enemyAddOffsetX = 5;
	
	/// <summary>
	/// Starting values for mAppearAnimTime; the appearance arc in Action adds
	/// mAppearAddAnimTime[site] (2) each tick from here, and Action compares against these to
	/// detect the very first appearance tick.
	/// </summary>
	public const float mEnemyAppearAnimTimeDefault = -30.0f;
	public const float mPlayerAppearAnimTimeDefault = -25.0f;
	
	// モーション番号 (PN_MONSTER_MOTION)
	public const int POSE_IDLE = (int)PN_MONSTER_MOTION.IDLE;
	/// <summary>
	/// Motion numbers handed to PlayAnimation; SetAnimation maps motion numbers 0 through 5 to the
	/// sprite set's idle, walk, attack, damage, stance and victory clips.
	/// </summary>
	public const int POSE_WALK = (int)PN_MONSTER_MOTION.WALK;
	public const int POSE_ATTACK = (int)PN_MONSTER_MOTION.ATTACK;
	public const int POSE_DAMAGE = (int)PN_MONSTER_MOTION.DAMAGE;
	public const int POSE_STANCE = (int)PN_MONSTER_MOTION.STANCE;
	
    /// <summary>敵味方バトルタイプ</summary>
    public enum eUnitAppearType
    {
        /// <summary>
        /// Compared with mAppearType in Action, where only the wave-start value is tested; Create
        /// tests the raw value 2 for the same case to skip the enemy's zero-scale start.
        /// </summary>
        __APPEAR_TYPE_NORMAL,
        __APPEAR_TYPE_BOSS,
        __APPEAR_TYPE_WAVE_START,
    }

	/// <summary>モンスターデータ</summary>
	public PN_P_MonsterData		monster;
	
	/// <summary>ヘルパー対応モンスターかどうか</summary>
	public bool helper;
	
	/// <summary>
	/// Set by MorphIntoScale: true whenever the translate view is scaled above 1.
	/// </summary>
	public bool isBig = false;
	/// <summary>基礎攻撃力</summary>
	protected float power;
	
	/// <summary>洗脳状態か</summary>
    private bool mBrainWashing;
		
	/// <summary>移動Offset値</summary>
	private float mMoveOffset =  Random.Range(PN_UnitMonster.mEnemyAppearAnimTimeDefault, 30);
	/// <summary>撃破獲得ソウル</summary>
	protected int[] drop = new int[4];

	/// <summary>攻撃対象</summary>
	protected PN_UnitMovable target;
	/// <summary>守備力</summary>
	protected float guard = 0.0f;
	/// <summary>ノックバック量</summary>
	protected float knockback = 0.0f;
	/// <summary>ノックバック補間量</summary>
	private int knockbackCount = 0;
	/// <summary>
	/// Together with knockbackCount and moveStore this holds the eased knockback in progress; the
	/// coefficient is sqrt(distance) / 10, fixed when a knockback starts.
	/// </summary>
	private float knockbackCoefficient = 0.0f;
	/// <summary>
	/// Last cumulative knockback offset (a negative square); each Knockback step moves by the
	/// difference between the new offset and this stored one.
	/// </summary>
	private float moveStore = 0.0f;
	
	/// <summary>ノックバックフラグ（通常スティックなし）</summary>
	protected bool knockbackFlg = false;	

	/// <summary>麻痺状態残数</summary>
	protected int mParalyzeCount = 0;
	/// <summary>腹太鼓残数</summary>
	protected int mBellyDrumCount = 0;
	/// <summary>発動したデッキ状態指標</summary>
	protected int mDeckStateIndex = 0;
	/// <summary>エフェクトビュー</summary>
	protected ZUIView effectView = null;
	/// <summary>背景ビュー</summary>
	protected ZUIView mBGView = null;
	/// <summary>デバッグビュー</summary>
	protected ZUIView debugView = null;
	
	/// <summary>開始状態</summary>
	protected bool awake = true;
	/// <summary>攻撃遅延時間</summary>
	protected int mDelay = 0;
	/// <summary>攻撃可能フラグ</summary>
	protected bool mAttackWaitFlg = false;
	/// <summary>攻撃無効判定時間</summary>
	protected int mAttackDisableDamage = 0;
	
	/// <summary>出現時タイプ</summary>
	public int mAppearType = 0;
	/// <summary>待機戻りフラグ</summary>
	public bool p_return = false;
	/// <summary>味方フォートレス位置 </summary>
	public float			s_position = 0.0f;
	/// <summary>敵フォートレス位置</summary>
	public float			d_position = 0.0f;
	

	/// <summary>出現アニメ計算値</summary>
	private float mAppearAnimTime = 0.0f;
	
	/// <summary>基準高さ</summary>
	public float		baseLine = 0.0f;
	
	/// <summary>体力計算</summary>
	protected float mHp_rate = 1.0f;
	/// <summary>dps計算</summary>
	protected float mDps_rate = 1.0f;
	/// <summary>攻撃間隔</summary>
	protected float mAttack_frequency_rate = 1.0f;
	/// <summary>移動速度</summary>
	protected float mMove_speed_rate = 1.0f;
	/// <summary>クリティカル計算</summary>
	protected  float mCritical_rate = 1.0f;
	/// <summary>重量計算</summary>
	protected float mWeight_rate = 1.0f;
	/// <summary>召喚コスト</summary>
	protected float mSummons_cost_rate = 1.0f;
	/// <summary>召喚時間</summary>
	protected float mCool_down_rate = 1.0f;


	#region 追加
	/// <summary>
	/// Reference height for flying units' shadows: the shadow factor is (500 - height) / 500, so a
	/// unit flying at height 100 gets 0.8 and one at 250 gets 0.5.
	/// </summary>
	protected float mShadowScaleBase =500f;
	#endregion
	
	#region 追加
	/// <summary>モンスターの移動が止まる</summary>
	public bool mStopPositionFlag = false;
	/// <summary>モンスターの移動が止まる（本物）</summary>
	public bool mMoveStopFlag = false;	
	/// <summary>体力ゲージ</summary>
	private PN_UnitHpBar mUnitBar;
	#endregion
	
	/// <summary>出現アニメ計算に使われる加算値</summary>
	private float[] mAppearAddAnimTime = new float[]{ 2.0f , 2.0f };
	
	/// <summary>歩く際の音鳴らすタイマー</summary>
	private int mWalkTimer = 0;
	
	/// <summary>凍結効果</summary>
	private PN_Effect mFrozenEffect;
	
	/// <summary>地震時に縮める前のダメージアニメ終了フレーム</summary>
	private static Dictionary<SsAnimation, int> mQuakeBaseEndFrame = new Dictionary<SsAnimation, int>();

	#region 追加
	/// <summary>尻尾切り攻撃がクリティカルだったか</summary>
	public bool mLastKnockBackFlag = false;
	#endregion
	
	
	/// <summary>技発動回数</summary>
	protected int skillUseCount = 0;
	
	/// <summary>毒ランク</summary>
	protected int poisonRank = -1;
	/// <summary>毒レベル</summary>
	protected int poisonLevel = -1;
	/// <summary>毒間隔</summary>
	protected int poisonWait = 0;
	
	/// <summary>麻痺ランク</summary>
	protected int paralysisRank = -1;
	/// <summary>麻痺レベル</summary>
	protected int paralysisLevel = -1;
	/// <summary>麻痺確率</summary>
	protected int paralysisTime = 0;
	
	/// <summary>クリティカルランク</summary>
	protected int criticalRank = -1;
	/// <summary>クリティカルレベル</summary>
	protected int criticalLevel = -1;

	/// <summary>必殺ランク</summary>
	protected int desperateRank = -1;
	/// <summary>必殺レベル</summary>
	protected int desperateLevel = -1;

	/// <summary>長射程攻撃ランク</summary>
	protected int longAttackRank = -1;
	/// <summary>長射程攻撃レベル</summary>
	protected int longAttackLevel = -1;
	
	/// <summary>多段攻撃ランク</summary>
	protected int multiAttackRank = -1;
	/// <summary>多段攻撃レベル</summary>
	protected int multiAttackLevel = -1;

	/// <summary>全方位攻撃ランク</summary>
	protected int allAttackRank = -1;
	/// <summary>全方位攻撃レベル</summary>
	protected int allAttackLevel = -1;

	/// <summary>連続攻撃ランク</summary>
	protected int doubleAttackRank = -1;
	/// <summary>連続攻撃レベル</summary>
	protected int doubleAttackLevel = -1;
	/// <summary>連続攻撃カウント</summary>
	protected int doubleAttackCount = 0;
	
	/// <summary>特攻ランク</summary>
	protected int destructRank = -1;
	/// <summary>特攻レベル</summary>
	protected int destructLevel = -1;
	
	/// <summary>応援ランク</summary>
	protected int cheerRank = -1;
	/// <summary>応援レベル</summary>
	protected int cheerLevel = -1;
	/// <summary>応援時間</summary>
	protected int cheerTime = 0;
	
	/// <summary>反撃ランク</summary>
	protected int counterRank = -1;
	/// <summary>反撃レベル</summary>
	protected int counterLevel = -1;	
	
	/// <summary>防衛本能分ランク</summary>
	protected int defenseRank = -1;
	/// <summary>防衛本能分レベル</summary>
	protected int defenseLevel = -1;
	
	/// <summary>行動力ランク</summary>
	protected int moveRank = -1;
	/// <summary>行動力レベル</summary>
	protected int moveLevel = -1;
	
	/// <summary>継続ダメージ力</summary>
	protected float dotDamage = 0.0f;
	/// <summary>継続ダメージインターバル</summary>
	protected int dotWait = 0;
	/// <summary>継続ダメージカウンタ</summary>
	private int dotWaitCounter = 0;
	

	
	/// <summary>
	/// Set only by BrainWashing; IsDead reads the backing field to swap the site back before the
	/// death handling.
	/// </summary>
	public bool isBrainWashing{ get{ return this.mBrainWashing; } }
	
    /// <summary>敵を取得した際の重さ</summary>
	public float weight { 
    get{ 
        // Base weight from the monster data; site 0 units multiply it by weightUp from their
        // unitSpecialAbilityInfoDict entry, read here without a ContainsKey check. It feeds the
        // knockback distance formulas, so heavier units are pushed back less.
        float weight = this.monster.weight;

        if(this.site == 0)
        {
            weight *= this.mOwner.unitSpecialAbilityInfoDict[ this.mOwner.UnitSpecialAbilityKey( this.monster ) ].weightUp;
        }
        return weight;
    } }
	
	/// <summary>
	/// Overload that creates the unit with appear type 0, the normal appearance.
	/// </summary>
	public virtual void Create( PN_Battle tOwner, PN_P_MonsterData tMonster, ZUIView tBG, int tSite,
		float x, float y, SsAnimation tUnitShadow, SsAnimation tSkillEffect, float tEffectScale, int[] tDrop )
	{
		Create( tOwner, tMonster, tBG, tSite, x, y, tUnitShadow, tSkillEffect, tEffectScale, tDrop, 0 );
	}
	
	/// <summary>
	/// Must run before Action. It sets mOwner and site first because every later step (spawn
	/// offsets, sprite pool key, ability multipliers) branches on them, then builds rootView,
	/// translateView and figureView in that order since each is added as a child of the one before.
	/// </summary>
	public void Create( PN_Battle tOwner, PN_P_MonsterData tMonster, ZUIView tBG, int tSite,
		float x, float y, SsAnimation tUnitShadow, SsAnimation tSkillEffect, float tEffectScale, int[] tDrop, int tAppearType )
	{
		mOwner = tOwner;
		mBGView = tBG;
		mAppearType = tAppearType;
		
		
		this.site = tSite;
		this.monster = tMonster;
		
		rootView = tBG.AddView<ZUIView>("Unit");
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		rootView.SetSize( 96f, 96f );
		rootView.SetCenter( 0.5f, 1f );
		{
			// Enemies start at zero scale so the appearance can grow them, except at wave start
			// (type 2) or behind an invisible enemy fortress; player units always start at zero
			// scale. Action sets the root back to scale 1 on its first tick.
			PN_UnitFortress f = this.mOwner.mUnitFortress[1];
			if( this.site == 1 )
			{
				if( tAppearType == 2 )
				{
					rootView.SetScale( 1f, 1f, 1f );
				}
				else if( f.mInvisibleFlg == true )
				{
					rootView.SetScale( 1f, 1f, 1f );
				}
				else
				{
					rootView.SetScale( 0f, 0f, 1f );					
				}
				this.mAppearAnimTime = PN_UnitMonster.mEnemyAppearAnimTimeDefault;
			}
			else
			{
				rootView.SetScale( 0f, 0f, 1f );
				this.mAppearAnimTime = PN_UnitMonster.mPlayerAppearAnimTimeDefault;
			}
		}
		if( this.site == 0 )
		{	
			// Example: x = 200 with a facing sign of +1 gives position 160; with -1 it gives 240.
			this.position = x + (float)PN_UnitMonster.playerAddOffsetX * (float)this.GetAheadSign();
		}
		else
		{
			PN_UnitFortress f = this.mOwner.mUnitFortress[1];
		
			if( f.mInvisibleFlg == true )
			{
				this.position = x;
			}
			else
			{
				// Enemy example: x = 200 with facing sign -1 gives 195; an invisible enemy
				// fortress keeps the unit exactly at x.
				this.position = x + (float)PN_UnitMonster.enemyAddOffsetX * (float)this.GetAheadSign();
			}
		}
		
		this.line = y;		
		this.height = tMonster.height;
		// The line y shifts both screen height and depth: y = 20 gives location y 728 and depth
		// -40 - (5 + 2) = -47, so units on different lines get distinct depths.
		rootView.SetLocation( position, 708f + y );
		rootView.depth = -40f - (5f + y * 0.1f);
		
		translateView = rootView.AddView<ZUIView>("Translate");
		translateView.AlignmentCenter();
		translateView.AnchorCenter();
		translateView.SetSize( 96f, 96f );
		translateView.SetCenter( 0.5f, 0.5f );
		// Monster size is applied here on the translate view; SetTranslateViewScale later
		// multiplies by monster.scale again, while MorphIntoScale and ClearTranslatePos overwrite
		// the scale directly.
		translateView.SetScale( tMonster.scale, tMonster.scale, 0.01f );
		{
			if( this.site == 1 )
			{
				PN_UnitFortress f = this.mOwner.mUnitFortress[1];
				if( f != null )
				{
					if( f.mInvisibleFlg == true )
					{
						translateView.SetLocation( 0f, 0f );
					}
					else
					{
						// A null enemy fortress falls back to the normal enemy offset.
						translateView.SetLocation( 0f, (float)PN_UnitMonster.enemyAddOffsetY );
					}
				}
				else
				{
					translateView.SetLocation( 0f, (float)PN_UnitMonster.enemyAddOffsetY );
				}
			}
			else
			{
				translateView.SetLocation( 0f, (float)PN_UnitMonster.playerAddOffsetY );
			}
        }
		translateView.depth = 0f;
		
		figureView = translateView.AddView<ZUIView>("Figure");
		figureView.AlignmentCenterBottom();
		figureView.AnchorCenter();
		figureView.SetSize( 96f, 96f );
		figureView.SetCenter( 0.5f, 1f );
		figureView.SetScale( 1f, 1f, 0.01f );					
		figureView.SetLocation( 0f, 0f );
		figureView.depth = 0f;
		
		// baseLine is the landing threshold for the appearance and rolling-attack arcs in Action;
		// for example, height 30 gives -30.
		this.baseLine = this.height * -1f;
		
		// hFlip follows GetFigureSign so the sprite faces its side's direction; the effect and
		// shadow sprites copy the same flip.
		mSsSprite = figureView.gameObject.AddComponent<SsSprite>();
		mSsSprite.hFlip = GetFigureSign();
		
		PlayAnimation( POSE_IDLE, 0 );
		
		if( tSkillEffect != null )
		{
			AddEffect( tSkillEffect, tEffectScale );
		}

		// Ground units keep 1; flying units shrink the shadow with height through
		// mShadowScaleBase.
		float shadowMagni = 1f;
		if(monster.battleType == (int)GameSys.Unit.unitType.__FLIGHT)
		{
			shadowMagni = (this.mShadowScaleBase - height) / this.mShadowScaleBase;
		}
		
		shadowView = tBG.AddView<ZUIView>("Shadow");
		shadowView.AlignmentCenterTop();
		shadowView.AnchorCenter();
		shadowView.SetSize( 96f, 16f );
		// Width scales with collision width against the 96 base: collision.x 192 on the ground
		// gives 0.7 * 2 = 1.4.
		shadowView.SetScale( 0.7f * (tMonster.collision.x / 96f) * shadowMagni, 1f, 1f );
		shadowView.SetLocation( rootView.GetLocation() );
		shadowView.depth = 0f;
		
		SsSprite ssShadow = shadowView.gameObject.AddComponent<SsSprite>();
		ssShadow.hFlip = GetFigureSign();
		ssShadow.Animation = null;
		ssShadow.Animation = tUnitShadow;
		// PlayAtStart is off, so the explicit Play below starts the shadow clip; the effect sprite
		// in AddEffect uses the same sequence.
		ssShadow.PlayAtStart = false;
		ssShadow.PlayCount = 0;
		ssShadow.Play();
		
		target = null;
		// Base power and life come from the monster data. For site 0 each is multiplied by the
		// global factor, the battle-type factor and the element factor; for example, attack 100
		// with factors 1.1, 1.0 and 1.2 gives 132.
		power = tMonster.attack * 1f;
		lifeMax = tMonster.hp * 1f;
		if( site == 0 )
		{
			power *= mOwner.specialAbilityFactor.powerUp;
			power *= mOwner.specialAbilityFactor.powerUpOnlyUnitType[monster.battleType];
			power *= mOwner.specialAbilityFactor.powerUpOnlyElementType[monster.element];
			
			lifeMax *= mOwner.specialAbilityFactor.hpUp;
			lifeMax *= mOwner.specialAbilityFactor.hpUpOnlyUnitType[monster.battleType];
			lifeMax *= mOwner.specialAbilityFactor.hpUpOnlyElementType[monster.element];
			
			string key = mOwner.UnitSpecialAbilityKey(monster);
			// The per-unit multipliers are applied only when the owner has an entry for this
			// monster's key.
			if( mOwner.unitSpecialAbilityInfoDict.ContainsKey(key) == true)
			{
				power *= mOwner.unitSpecialAbilityInfoDict[key].powerUp;
				lifeMax *= mOwner.unitSpecialAbilityInfoDict[key].hpUp;
			}
		}
		// Life starts full and guard starts at knockbackDamage; guard is what ReceiveDamage wears
		// down to trigger a knockback.
		lifeNow = this.lifeMax;
		guard = tMonster.knockbackDamage;
			
		SetUnitState( STATE_IDLE );
		
		// With wait at 0, the first idle tick in Action can start moving as soon as the game state
		// allows it.
		wait = 0;
		
		// Debug overlays are always built and only hidden when drawCollision is off;
		// debugUnitPoint adds to debugCollisionView, so it must come after debugCollisionRect.
		debugCollisionRect();
		debugUnitPoint( this.mSsSprite );
		
		// The slots are reset before copying, so a shorter or null tDrop leaves the remaining
		// slots at 0.
		drop[0] = 0;
		drop[1] = 0;
		drop[2] = 0;
		drop[3] = 0;
		
		if( tDrop != null )
		{
			for( int i = 0; i < tDrop.Length; i ++ )
			{
				drop[i] = tDrop[i];
			}
		}
	}
	
    #region PN_UnitHpBar表示と操作
    public bool CreateHpBar()
    {
        // The bar sits at (collision.x - 80) * facing sign and -collision.y on rootView and is 160
        // wide; collision.x 120 facing +1 puts it at x 40. Once created, UpdateLifeNow refreshes
        // it every Action tick.
        mUnitBar = new PN_UnitHpBar();
        mUnitBar.Create( this.mOwner, rootView, (this.monster.collision.x - 80f) * this.GetAheadSign(), - this.monster.collision.y, 160f, 20 );
        return true;
    }
   public bool CheckMiddleBoss()
   {
       // True when no HP bar was created; ReceiveDamageByCannon checks this on a site 1 attacker
       // to apply the config coefficient.
       if(mUnitBar == null)
       {
           return true;
       }
       return false;
   }
    public override void UpdateLifeNow()
    {
        // Called at the start of every Action; units without a bar skip the update.
        if (mUnitBar != null)
        {

            mUnitBar.UpdateLife( lifeNow, lifeMax );
        }
    }
    #endregion

	protected void debugCollisionRect()
	{
		// Builds three translucent boxes: red for the collision box, green for the safety range
		// (48 below the center) and blue for the attack range (48 above). Each range box is
		// centered half the collision width plus half its range ahead; offset 0, collision 100 and
		// attackRange 40 put the blue box 70 ahead.
		debugCollisionView = rootView.AddView<ZUIView>("debugCollisionView");
		debugCollisionView.AlignmentCenterBottom();
		debugCollisionView.AnchorCenterBottom();
		debugCollisionView.SetSize( 96f, 96f );
		debugCollisionView.SetCenter( 0.5f, 1f );
		
		Vector2 center = GetCenterPosition();
		
		ZUIImage uiImage = debugCollisionView.AddView<ZUIImage>("collisionView");
		uiImage.AlignmentCenterBottom();
		uiImage.AnchorCenter();
		uiImage.SetSize( monster.collision.x, monster.collision.y );
		uiImage.SetLocation( monster.offset.x * GetAheadSign() + center.x, monster.offset.y + center.y );
		uiImage.depth = -1.2f;
		uiImage.color = new Color32( 255, 0, 0, 128 );
		
		ZUIImage safetyView = debugCollisionView.AddView<ZUIImage>("safetyView");
		safetyView.AlignmentCenterBottom();
		safetyView.AnchorCenter();
		safetyView.SetSize( monster.safetyRange, monster.collision.y / 2 );
		safetyView.SetLocation( (monster.offset.x + monster.collision.x / 2 + monster.safetyRange / 2) * GetAheadSign() + center.x, monster.offset.y + center.y - 48f );
		safetyView.depth = -1.3f;
		safetyView.color = new Color32( 0, 255, 0, 128 );
		
		ZUIImage attackView = debugCollisionView.AddView<ZUIImage>("attackView");
		attackView.AlignmentCenterBottom();
		attackView.AnchorCenter();
		attackView.SetSize( monster.attackRange, monster.collision.y / 2 );
		attackView.SetLocation( (monster.offset.x + monster.collision.x / 2 + monster.attackRange / 2) * GetAheadSign() + center.x, monster.offset.y + center.y + 48f );
		attackView.depth = -1.4f;
		attackView.color = new Color32( 0, 0, 255, 128 );
		
		// drawCollision is read only here, at creation time.
		if( this.mOwner.drawCollision == false )
		{
			debugCollisionView.SetActive( false );
		}
		
	}
	
	protected void debugUnitPoint( SsSprite sprite )
	{
		// A marker is added only for each named sprite part that exists, at the position the
		// matching getter computes.
		SsPart balloonPart = sprite.GetPart("balloon");
		SsPart centerPart = sprite.GetPart("center");
		SsPart spCenterPart = sprite.GetPart("sp_center");
		SsPart shotPart = sprite.GetPart("shot");
		
		
		if( balloonPart != null )
		{
			Vector2 balloon = GetBallonPosition(  false );

			ZUIImage balloonView = debugCollisionView.AddView<ZUIImage>("baloonView");
			balloonView.AlignmentCenterBottom();
			balloonView.AnchorCenter();
			balloonView.SetSize( 10, 10 );
			balloonView.SetLocation( balloon.x, balloon.y );
			balloonView.depth = -2f;
			balloonView.color = new Color32( 0, 0, 0, 255 );
		}
		if( centerPart != null )
		{
			Vector2 center = GetCenterPosition();

			ZUIImage centerView = debugCollisionView.AddView<ZUIImage>("centerView");
			centerView.AlignmentCenterBottom();
			centerView.AnchorCenter();
			centerView.SetSize( 10, 10 );
			centerView.SetCenter( 0.5f, 1f );
			centerView.SetLocation( center.x, center.y );
			centerView.depth = -2f;
			centerView.color = new Color32( 0, 0, 0, 255 );
		}
		if( spCenterPart != null )
		{
			Vector2 spcenter = GetSpCenterPosition();

			ZUIImage spcenterView = debugCollisionView.AddView<ZUIImage>("spcenterView");
			spcenterView.AlignmentCenterBottom();
			spcenterView.AnchorCenter();
			spcenterView.SetSize( 10, 10 );
			spcenterView.SetLocation( spcenter.x, spcenter.y );
			spcenterView.depth = -2f;
			spcenterView.color = new Color32( 0, 0, 0, 255 );
		}
		if( shotPart != null )
		{	
			Vector2 shot = GetShotPosition( false );

			ZUIImage shotView = debugCollisionView.AddView<ZUIImage>("shotView");
			shotView.AlignmentCenterBottom();
			shotView.AnchorCenter();
			shotView.SetSize( 10, 10 );
			shotView.SetLocation( shot.x, shot.y );
			shotView.depth = -2f;
			shotView.color = new Color32( 0, 0, 255, 255 );
		}
	}
	
	protected override void SetHeight( float h )
	{
		// Places figure and effect relative to the monster height, so h = 0 puts them at
		// -monster.height; SetHeightCore below takes the raw y instead.
		if( figureView != null )
		{
			figureView.SetLocation( 0f, -monster.height - h );
		}
		if( effectView != null )
		{
			effectView.SetLocation( 0f, -monster.height - h );
		}
	}

	protected void SetHeightCore( float h )
	{
		if( figureView != null )
		{
			figureView.SetLocation( 0f, h );
		}
		if( effectView != null )
		{
			effectView.SetLocation( 0f, h );
		}
	}
	
	protected void SetTransHeight( float h )
	{
		// Same split for the translate view: SetTransHeight(0) lands it at -monster.height, while
		// the appearance and rolling arcs pass raw values to SetTransHeightCore.
		if( translateView != null )
		{
			translateView.SetLocation( 0f, -monster.height - h );
		}
	}
	
	public void SetTransHeightCore( float h )
	{
		if( translateView != null )
		{
			translateView.SetLocation( 0f, h );
		}
	}
	
	public override void RecoverFull()
	{
		// RecoverFull and Kill only change lifeNow; the death itself happens later, when Action
		// calls IsDead.
		lifeNow = lifeMax;
	}
	
	public override void Kill()
	{
		lifeNow = 0f;
	}
	
	/// <summary>
	/// SsSpriteにアニメーションを設定します.
	/// </summary>
	/// <param name="tSsSprite">SsSprite.</param>
	/// <param name="tMotionNumber">Motion number.</param>
	protected override void SetAnimation( SsSprite tSsSprite, int tMotionNumber )
	{
		// Clearing first means that an unknown motion number, or a missing sprite set, leaves the
		// sprite with no animation.
		tSsSprite.Animation = null;
		
		PN_MonsterSprite sprite = null;
		// Enemy sprite sets are pooled under sprite + 1000, so sprite 12 is read from key 1012 for
		// site 1 and from key 12 for site 0.
		if( site == 1 )
		{
			sprite = this.mOwner.mMonsterSpritePool[ ( monster.sprite + 1000 ) ];	
		}
		else
		{
			sprite = this.mOwner.mMonsterSpritePool[ monster.sprite];
		}
		if( sprite == null )
		{
			return;
		}
		if( tMotionNumber == 0 )
		{
			tSsSprite.Animation = sprite.idle;
		}
		else if( tMotionNumber == 1 )
		{
			tSsSprite.Animation = sprite.walk;
			
			// Every switch to walk adds DelegateKeyframeCallback to the sp_center part, so
			// user-data keys in the walk clip can set mMoveStopFlag.
			SsPart tmpPart = tSsSprite.GetPart( "sp_center" );

			if( tmpPart != null )
			{
				tmpPart.OnUserDataKey += DelegateKeyframeCallback;
			}
		}
		else if( tMotionNumber == 2 )
		{
			tSsSprite.Animation = sprite.attack;
		}
		else if( tMotionNumber == 3 )
		{
			tSsSprite.Animation = sprite.damage;
		}
		else if( tMotionNumber == 4 )
		{
			tSsSprite.Animation = sprite.stance;		
		}
		else if( tMotionNumber == 5 )
		{
			tSsSprite.Animation = sprite.victory;
		}
		// Playback speed follows the owner's gameSpeed for every motion.
		tSsSprite.Speed = mOwner.gameSpeed;
	}

	/// <summary>
	/// エフェクトビューのアニメーションを一時停止.
	/// </summary>
	protected override void PauseEffectAnimation()
	{
		if( this.effectView != null )
		{
			// These effect calls use the SsSprite that AddEffect puts on the effect view.
			SsSprite sprite = this.effectView.gameObject.GetComponent<SsSprite>();
			sprite.Pause();
		}
	}

	/// <summary>
	/// エフェクトビューのアニメーションを再開.
	/// </summary>
	protected override void StartEffectAnimation()
	{
		if( this.effectView != null )
		{
			SsSprite sprite = this.effectView.gameObject.GetComponent<SsSprite>();
			sprite.Play();
		}
	}

	/// <summary>
	/// エフェクトビューのアニメーション再生速度を設定
	/// </summary>
	protected override void SetEffectAnimationSpeed( float tSpeed )
	{
		if( this.effectView != null )
		{
			SsSprite sprite = this.effectView.gameObject.GetComponent<SsSprite>();
			sprite.Speed = tSpeed;
		}
	}

	/// <summary>
	/// Idles this instance.
	/// </summary>
	public void SetIdle()
	{
		SetUnitState( STATE_IDLE );
		// Rebuilds the cool-down as frameRate times attackWait, divided by attackSpeedUp for site
		// 0: frameRate 30, attackWait 2 and attackSpeedUp 1.25 give 48 ticks. The walk pose plays
		// while the state is idle.
		float ttWait = this.monster.attackWait;
		if( site == 0 )
		{
			ttWait /= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].attackSpeedUp;
		}
		wait = (int)(mOwner.frameRate * ttWait );
		
		PlayAnimation( POSE_WALK, 0 );
	}

	/// <summary>
	/// TranslateViewの拡大率を設定
	/// </summary>
	public void SetTranslateViewScale( float tScale )
	{
		if( this.translateView != null )
		{
			// tScale is relative to the monster's own scale: monster.scale 1.5 with tScale 2 gives
			// 3.
			float mx = monster.scale * tScale;
			if( monster.scale > 1.85f ) Debug.Log( "sclale : " + mx + " tscale :" + tScale );
			this.translateView.SetScale( mx );
			
		}
	}
	
	/// <summary>
	/// TranslateViewの拡大率を取得
	/// </summary>
	public Vector3 GetTranslateViewScale()
	{
		if( this.translateView != null )
		{
			// Both scale getters return Vector3.zero when the view has not been built.
			return this.translateView.scale;
		}
		return Vector3.zero;
	}
	/// <summary>
	/// FigureViewの拡大率を設定
	/// </summary>
	public void SetFigureViewScale( float tScale )
	{
		if( this.figureView != null )
		{
			this.figureView.SetScale( tScale );
		}
	}

	/// <summary>
	/// FigureViewの拡大率を取得
	/// </summary>
	public Vector3 GetFigureViewScale()
	{
		if( this.figureView != null )
		{
			return this.figureView.scale;
		}

		return Vector3.zero;
	}
	
	/// <summary>
	/// モンスターの拡大率を取得します.
	/// </summary>
	/// <returns>拡大率</returns>
	public float GetMosterFigureScale()
	{
		return this.monster.GetFigureScale();
	}
	
	//////////////////////////////////////////////////////////////////////////
	// 破壊
	public override bool ReceiveNonEffectDamage( PN_UnitMovable tVictimizer, float tDamage )
	{
		// Applies damage with no guard loss, knockback, hit effect or damage-wait check; returns
		// true while life stays above zero.
		CalculateMurderInfo( tVictimizer );
		this.lifeNow -= tDamage;
		if( lifeNow < 0f )
		{
			this.lifeNow = 0f;
		}
		return this.lifeNow > 0f;
	}
	public override bool ReceiveDamage( PN_UnitMovable tVictimizer, float tDamage, int tDamegeKind, bool knockbackFlg, int tUnitKind )
	{
		// Order: record the attacker, reduce by element resistance for site 0, apply damage,
		// request balloons, wear guard, spawn the hit effect, then decide on knockback.
		// CalculateMurderInfo must run first because the resistance lookup reads
		// mMurdererInfo.element.
		CalculateMurderInfo( tVictimizer );
		if( this.site == 0 )
		{
			// preventDamage is a fraction of the hit: damage 100 with a 0.2 factor for the
			// attacker's element leaves 80.
			float preventDamage = tDamage * this.mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].preventDamageByElement[this.mMurdererInfo.element];
			tDamage -= preventDamage;
		}
		lifeNow -= tDamage;
		
		if( lifeNow < 0f )
		{
			lifeNow = 0f;
		}
		
		
        if (site == 0)
        {
            // Player units announce low health at 30 percent or less (balloon 4) and at 50 percent
            // or less (balloon 3); bosses only at 30 percent. A balloon is requested on every hit
            // that qualifies.
            if (lifeNow / lifeMax <= 0.3)
            {
                mOwner.mBallonMan.MakeBallon(4, this);
            }
            else if (lifeNow / lifeMax <= 0.5)
            {
                mOwner.mBallonMan.MakeBallon(3, this);
            }
        }
		else if( this is PN_UnitBoss )
		{
			if (lifeNow / lifeMax <= 0.3)
            {
				mOwner.mBallonMan.MakeBallon( (int)PN_BallonMessage.BallonNumber.ENEMY_SECONDARY_BOYS, this ); 
            }
		}

		// Guard drops by the same damage; when it reaches zero the unit is knocked back even if
		// alive, and guard is refilled.
		this.guard -= tDamage;
		if( guard < 0f )
		{
			guard = 0f;
		}
		#region 追加
		{
			PN_Effect tmpEffect = new PN_Effect();
			float rect_radius = UnityEngine.Random.Range( 0.7f, 1.3f );
			float effectOffsetX = UnityEngine.Random.Range( -10, 10 );
			float effectOffsetY = UnityEngine.Random.Range( -10, 10 );
			float effectRotation = UnityEngine.Random.Range( 0, 360 );

			// Kinds 0 through 4 get up to 10 units of random position jitter and a random
			// rotation; higher kinds are centered and unrotated. Size varies between 0.7 and 1.3
			// in both cases.
			if( tDamegeKind <= 4 )
			{
				tmpEffect.Create( mOwner, mOwner.mHitEffect[tDamegeKind], mOwner.GetCharacterLayer(), site,
					GetHitPosition().x + effectOffsetX, GetHitPosition().y + effectOffsetY, -170f, 0f, rect_radius,  rect_radius, 1, null );
				tmpEffect.figureView.SetRotation( effectRotation );
			}
			else
			{
				tmpEffect.Create( mOwner, mOwner.mHitEffect[tDamegeKind], mOwner.GetCharacterLayer(), site,
					GetHitPosition().x , GetHitPosition().y, -170f, 0f, rect_radius,  rect_radius, 1, null );
			}
			mOwner.mEffectList.Add( tmpEffect );
		}
		#endregion
		// Knockback starts when life or guard runs out, and the freeze states keep their pose. A
		// death returns false before guard is refilled. Otherwise Alive runs the destruct and
		// counter hooks.
		if ( lifeNow == 0f || guard == 0f )
		{
			if( mUnitState != STATE_FREEZE_START && mUnitState != STATE_FREEZE_END )
			{
				PlayAnimation( POSE_DAMAGE, 1 );
			}
			SetUnitState( STATE_KNOCKBACK );
			knockback = GetKnockbackDist();
			if( lifeNow == 0f )
			{
				return false;
			}
			guard = monster.knockbackDamage;
		}
		else
		{
			Alive( this, false );
		}
		return true;
	}

	/// <summary>
	/// 対象にダメージを与え、ノックバック.
	/// </summary>
	/// <param name="tDamage">ダメージ.</param>
	/// <param name="tDamegeKind">ダメージエフェクトの種類</param>
	/// <param name="point">ノックバックパワー.</param>
	/// <param name="tWait">待機時間.(使用しない処理)</param>
	public virtual bool ReceiveDamageAndForceKnockback( float tDamage, int tDamegeKind, float tKnockBackDist, int tWait )
	{
		// State and distance are set before the damage-wait check, so during mDamegeWait the unit
		// is still knocked back but takes no damage. The new damage wait copies the unit's current
		// wait counter.
		PlayAnimation( POSE_DAMAGE, 1 );
		SetUnitState( STATE_KNOCKBACK );
		knockback = GetKnockbackDist( tKnockBackDist );
		if( mDamegeWait > 0 )
		{
			return true;
		}
		
		this.lifeNow -= tDamage;
		
		if( lifeNow < 0 )
		{
			lifeNow = 0;
		}
		
		this.mDamegeWait = this.wait;
		
		#region 追加
		mLastKnockBackFlag = true;
		#endregion
		
		return true;
	}
	
	/// <summary>
	/// ダメージテスト
	/// </summary>
	public override bool ReceiveDamageByCannon( PN_UnitMovable tVictimizer, float tDamage, int tDamegeKind, bool knockbackFlg, int wait )
	{
		// While mDamegeWait is positive the hit is ignored entirely; afterwards the wait argument
		// restarts it, and Action counts it down once per tick.
		if( this.mDamegeWait > 0 )
		{
			return true;
		}	
		if(tVictimizer is PN_UnitMonster)
		{
            // When the attacker is a site 1 monster without an HP bar, damage is multiplied by the
            // CannnonToMiddleBossAttackCoefficient config value.
            PN_UnitMonster tmp = tVictimizer as PN_UnitMonster;
            //大砲に設定されているボス消化ボス特効
            if(tmp.site == 1 && tmp.CheckMiddleBoss() == true )
			{
                tDamage *= PN_M_GameConfigData.GetParameter(eGameConfigType.CannnonToMiddleBossAttackCoefficient);
			}
		}
		CalculateMurderInfo( tVictimizer );
		
		
		lifeNow -= tDamage;

		if( lifeNow < 0f )
		{
			lifeNow = 0f;
		}
		
		this.mDamegeWait = wait;
		

		
		// The unit always enters knockback, but the distance is recalculated only when life or
		// guard reaches zero. Otherwise knockback keeps its previous value, and a value of 0 makes
		// Knockback return false on the next tick.
		PlayAnimation( POSE_DAMAGE, 1 );
		SetUnitState( STATE_KNOCKBACK );
		guard -= tDamage;
		
		if( guard < 0 )
		{
			guard = 0f;
		}
		if( lifeNow == 0f || guard == 0f )
		{
			knockback = GetKnockbackDist();
			guard = monster.knockbackDamage;
		}

		return true;
	}
		
	/// <summary>
	/// ダメージテスト
	/// </summary>
	public virtual bool ReceiveDamageByKyoshin( float tDamage, int tDamegeKind, float tKockBackPower, int tWait )
	{

		// As on the cannon path, hits during mDamegeWait are ignored; there is no guard check, and
		// the distance always comes from tKockBackPower.
		if( this.mDamegeWait > 0 )
		{
			return true;
		}
		this.lifeNow -= tDamage;

		if( lifeNow < 0f )
		{
			lifeNow = 0f;
		}
		
		this.mDamegeWait = tWait;
		

		
		PlayAnimation( POSE_DAMAGE, 1 );
		SetUnitState( STATE_KNOCKBACK );
		
		knockback = GetKnockbackDist( tKockBackPower );

		return true;
	}
	
	protected override void SetSetSkillLabelEffectLocation( ZUILabel tLabelView )
	{
		// Places the skill label above the collision center, a further quarter of the collision
		// height up.
		float centerY = GetCollisionCenter( true ).y;
		tLabelView.SetLocation( this.monster.offset.x * GetAheadSign(), -centerY - this.monster.collision.y * 0.25f );
	}
	
	protected void AddEffect( SsAnimation tEffect, float tEffectScale )
	{
		// Without rootView there is nothing to attach to. An existing effect view is destroyed
		// immediately, so at most one effect view exists.
		if( rootView == null )
		{
			return;
		}
		
		if( effectView != null )
		{
			UnityEngine.Object.DestroyImmediate( effectView.gameObject );
			effectView = null;
		}

		effectView = rootView.AddView<ZUIView>("Effect");
		effectView.AlignmentCenter();
		effectView.AnchorCenter();
		effectView.SetSize( 16f, 16f );
		effectView.SetCenter( 0.5f, 0.5f );
		effectView.SetScale( tEffectScale, tEffectScale, 0.1f );					
		// The effect sits at -monster.height so that SetHeight moves it together with the figure.
		effectView.SetLocation( 0f, -this.monster.height );
		effectView.depth = -0.02f;

		SsSprite ssEffect = effectView.gameObject.AddComponent<SsSprite>();
		ssEffect.hFlip = GetFigureSign();
		ssEffect.Animation = null;
		ssEffect.Animation = tEffect;
		ssEffect.PlayAtStart = false;
		ssEffect.PlayCount = 0;
		ssEffect.Play();
	}

	//////////////////////////////////////////////


	public float GetAdvanceDistance()
	{
		#region 移動が止まっている
		// Either stop flag makes the unit stand still: mStopPositionFlag comes from Move's
		// fortress clamp and mMoveStopFlag from walk keyframes.
		if (mStopPositionFlag == true || this.mMoveStopFlag == true)
		{
			return 0.0f;
		}
		#endregion
		// Distance per tick is (moveSpeed + mMoveOffset), times the site 0 speed factors, times
		// mMove_speed_rate, divided by frameRate and signed by facing. moveSpeed 60, offset 0,
		// rate 1, frameRate 30 and facing +1 give 2 per tick. GetParalysis and GetMove both return
		// 100, so they leave the value unchanged.
		float tmpSpeed = this.monster.moveSpeed + mMoveOffset;
		if( site == 0 )
		{
			tmpSpeed *= mOwner.specialAbilityFactor.speedUp;
			tmpSpeed *= mOwner.specialAbilityFactor.speedUpOnlyUnitType[monster.battleType];
			tmpSpeed *= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].moveSpeedUp;
		}
		
		Debug.Log( "moveSpeed = " + tmpSpeed );
		
		float advanceDist = tmpSpeed * this.mMove_speed_rate / mOwner.frameRate * GetAheadSign();
		
		#region 麻痺によるの移動速度の増減
		advanceDist *= GetParalysis() / 100f;
		#endregion
		
		#region 行動力技の移動速度の増減
		advanceDist *= GetMove() / 100f;
		#endregion
			
		return advanceDist;
	}
	
	
	
	
	protected void Move()
	{
		float advanceDist = GetAdvanceDistance();
		Move( advanceDist );
	}
	
	protected void MoveBack()
	{
		// Backing off uses the bare moveSpeed, without the random offset, ability factors or speed
		// rate.
		float advanceDist = monster.moveSpeed / mOwner.frameRate * GetAheadSign();
		
		#region 麻痺によるの移動速度の増減
		advanceDist *= GetParalysis() / 100f;
		#endregion
		
		#region 行動力技の移動速度の増減
		advanceDist *= GetMove() / 100f;
		#endregion		
		Move( -advanceDist );
	}

	protected void Move( float ax )
	{
		#region 追加
		// During a wave, a site 0 unit may not pass the enemy fortress safety front. The first
		// check snaps a unit that is already at or past it and skips the move; the second clamps a
		// move that overshoots.
		bool positionflag = true;
		bool old = this.mStopPositionFlag;
		if( site == 0 && mOwner.mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING )
		{
			if( mOwner.mUnitFortress != null )
			{
				float page = mOwner.mUnitFortress[1 - site].GetSafetyFrontX();
				// Example: with the front at 900, a unit at 898 moving 5 reaches 903 and is set
				// back to 900 with mStopPositionFlag raised.
				if( rootView.location.x >= page )
				{
					positionflag = false;
					mStopPositionFlag = true;
					rootView.SetLocation( page, rootView.location.y );
				}
			}
		}
		
		if( positionflag == true )
		{
			rootView.Move( ax, 0f );
			if( site == 0 && mOwner.mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING )
			{
				if( mOwner.mUnitFortress != null )
				{
					float page = mOwner.mUnitFortress[1 - site].GetSafetyFrontX();
					if( rootView.location.x > page )
					{
						mStopPositionFlag = true;
						rootView.SetLocation( page, rootView.location.y );
					}
				}
			}
		}
		#endregion

		// position mirrors rootView after every move, and targeting reads it.
		position = rootView.location.x;

		if( shadowView != null )
		{
			shadowView.SetLocation( rootView.GetLocation() );
		}
		if( this.debugView != null )
		{
			Vector2 vec = this.GetScreenLocation();
			this.debugView.SetLocation( vec.x, vec.y - this.height );
		}
		// The state switches to idle-attack with the stance pose only on the call where the stop
		// flag changes, not on later calls.
		if( mStopPositionFlag != old )
		{
			SetUnitState( STATE_IDLE_ATTACK );
			PlayAnimation( POSE_STANCE, 0 );
		}
	}

	private void Attack ()
	{
		
		// During attacks the shadow follows the body part (or body_B when there is no body part),
		// mirrored by the facing sign, so it stays under the moving figure.
		if( shadowView != null )
		{
			SsPart part = this.mSsSprite.GetPart("body");
			if(part)
			{
				shadowView.SetLocation( rootView.GetLocation().x + part._pos.x * GetAheadSign() * -1, rootView.GetLocation().y );
			
			}else{
				SsPart part_B = this.mSsSprite.GetPart("body_B");
				if(part_B)
				{
					shadowView.SetLocation( rootView.GetLocation().x + part_B._pos.x * GetAheadSign() * -1, rootView.GetLocation().y );
				}
			}
		}
	}
	
	private bool Knockback ()
	{
		return Knockback( false );
	}
	
	private bool Knockback( bool tDeath )
	{
		// Site 0 units scale the stored distance by the knockbackDown factors; a zero result means
		// no knockback, and returning false lets Action move on.
		float ktKnockback = knockback;
		
		if( site == 0 )
		{
			ktKnockback *= mOwner.specialAbilityFactor.knockbackDown;
			ktKnockback *= mOwner.specialAbilityFactor.knockbackDownOnlyUnitType[monster.battleType];
		}		
		
		if( ktKnockback == 0f )
		{
			return false;
		}
		// The first call sets the count to 10 and the coefficient to sqrt(distance) / 10. For
		// knockback 100 the coefficient is 1 and moveStore -100, and calls then move 19, 17, 15
		// ... 3 units backwards as the count falls from 9 to 1. Each step is shorter, and
		// knockback is cleared when the count reaches 0.
		if( knockbackCount == 0 )
		{
			knockbackCount = 10;
			knockbackCoefficient = UnityEngine.Mathf.Sqrt( ktKnockback ) / (float)knockbackCount;
			moveStore = 0f;
			float t = knockbackCoefficient * (float)knockbackCount;
			float m = -(t * t);
			moveStore = m;
			knockbackCount --;
		}
		
		float yu = knockbackCoefficient * (float)knockbackCount;
		float l = -(yu * yu);
		float k = l - moveStore;
		Move( k * GetAheadSign() * -1 );
		moveStore = l;
		knockbackCount --;
		
		if( knockbackCount == 0 )
		{
			knockback = 0f;
		}
		#region 毒テスト
		// Being pushed back clears the fortress stop flag, so the unit can walk forward again.
		this.mStopPositionFlag = false;
		#endregion
		
		return true;
	}
	
	private bool MoveUp()
	{
		// True while the current animation plays; the dead state returns this from Action.
		return IsPlayAnimation();
	}
	public void ReceiveParalyzed()
	{
		ReceiveParalyzed( _PARALYZE_COUNT_MAX );
	}
	public PN_Effect ReceiveParalyzed( int tTime )
	{
		#region 追加
		//表示エフェクトを少し変更
		PN_Effect tmpEffect = new PN_Effect();
		// The effect timer equals the paralysis ticks, so the effect ends with the status.
		tmpEffect.Create( mOwner, mOwner.mHitEffect[5], mOwner.GetEffectLayer(), site,
			GetCollisionCenter().x, GetCollisionCenter().y, -170f, 0f, 2f, 2f, 0, null );
		tmpEffect.mTimer = tTime;
		mOwner.mEffectList.Add( tmpEffect );
		// The count is written before SetUnitState. A unit that is already paralyzed, quaking,
		// stopped or in freeze-end with ticks left keeps its current state, and only its count is
		// replaced.
		mParalyzeCount = tTime;
		#endregion

		SetUnitState( STATE_PARALYSIS );
		// mZombiFlg keeps IsDead from finishing while the status lasts, so a unit at zero life
		// stays on the field until the status ends.
		mZombiFlg = true;
		
		mOwner.OnUnitStatusChanged( this );
		return tmpEffect;
	}

	public void ReceiveFreeze( float tDotDamege, int tDotWaitTime, int tFrozenTime )
	{
		#region 追加
		// dotWait is 30 ticks per unit of tDotWaitTime, so 2 gives 60; CheckDamageOverTime applies
		// dotDamage each time its counter reaches dotWait.
		dotDamage = tDotDamege;
		dotWait = 30 * tDotWaitTime;
		dotWaitCounter = 0;
		#endregion
	
		// Frozen for 30 ticks per unit of tFrozenTime; the countdown starts only in freeze-end,
		// after the current animation has finished in freeze-start.
		mParalyzeCount = 30 * tFrozenTime;
		SetUnitState( STATE_FREEZE_START );
		mZombiFlg = true;
		mOwner.OnUnitStatusChanged( this );
	}
	
	public void ReceiveQuake( int tStopTime )
	{
		ReceiveQuake( tStopTime, true );
	}
	
	public void ReceiveQuake( int tStopTime, bool tDamageMotion )
	{
		// Uses the same 30 ticks per unit as freeze, so 3 gives 90.
		mParalyzeCount = 30 * tStopTime;
		SetUnitState( STATE_QUAKE );
		

		mZombiFlg = true;
		
		if( tDamageMotion == true )
		{
			PlayAnimation( POSE_DAMAGE, 1 );
		
		
			if( this.mSsSprite != null && this.mSsSprite.Animation != null )
			{
				int baseEnd;
				// The base end frame is cached per animation in a static dictionary shared by all
				// monsters. Repeated quakes therefore halve the first recorded length, not the
				// already shortened one: EndFrame 40 becomes 20 every time.
				if( mQuakeBaseEndFrame.TryGetValue( mSsSprite.Animation, out baseEnd ) == false )
				{
					baseEnd = mSsSprite.Animation.EndFrame;
					mQuakeBaseEndFrame[mSsSprite.Animation] = baseEnd;
				}
				int ss = baseEnd / 2;
				mSsSprite.Animation.EndFrame = ss;
			}
		}
		mOwner.OnUnitStatusChanged( this );
	}
	
	
	public void ReceiveStopTimeSkill( int tStopTime )
	{
		// Once in this state, SetUnitState refuses every change, so only Action's stop branch can
		// leave it.
		mParalyzeCount = 30 * tStopTime;
		SetUnitState( PN_UnitMovable.STATE_MOVE_STOP_STOP );
		
		mZombiFlg = true;
		mOwner.OnUnitStatusChanged( this );
	}
	
	public void ReceiveCyclone()
	{
		// Sets a very long count and, unlike the other statuses, leaves mZombiFlg as it is.
		mParalyzeCount = 30000;
		SetUnitState( PN_UnitMovable.STATE_CYCLONE );
		mOwner.OnUnitStatusChanged( this );
	}
	
	
	public void RecoveryParalyzeCount()
	{
		// With the count at zero, the next Action tick ends paralysis, freeze-end or quake, and
		// SetUnitState no longer blocks.
		mParalyzeCount = 0;
	}

	public void SetZombiFlg( bool tFlg )
	{
		mZombiFlg = tFlg;
	}
	
    /// <summary>
    /// 腹太鼓を発動
    /// </summary>
    /// <param name="_time">効果時間</param>
    /// <param name="elevatedLevel">優先度</param>
    /// <param name="index">デッキステートをあらわす数値</param>
	public void ReceiveBellyDorum( float tTime , float tElevatedLevel, int tIndex )
	{
        // The duration is truncated before multiplying: tTime 2.7 becomes 2 and gives 60 ticks,
        // and tTime 0 gives 0.
        mDeckStateIndex = tIndex;
		mBellyDrumCount = (int)tTime * 30;

        // An out-of-range wave number returns without changing rates or power; the index and
        // duration above are already stored.
        int wave_length = mOwner.mWaveList.Length;
        //不正
        if (PN_CommonUtility.RangeEqualOn(0, mOwner.mWaveNumber, wave_length - 1) == false)
        {
            Debug.LogWarning(" mOwner.mWaveNumber is Over Flow!");
            return;
        }
        int index_length = mOwner.mWaveList[mOwner.mWaveNumber].aiStatusData.Length;
        PN_P_WaveData.StatusRate rate;
        if (PN_CommonUtility.RangeEqualOn(0, tIndex, index_length - 1) == false)
        {
            Debug.LogWarning("aiStatusData is Stack Over Flow! index is" + tIndex + "StackSize is " + index_length);
            // For an index outside aiStatusData, a fallback rate with attackRate 200 and
            // attackSpeedRate 50 (percentages, like the table's) is used.
            rate = new PN_P_WaveData.StatusRate();
            rate.attackRate = 200;
            rate.attackSpeedRate = 50;
        }
        else
        {
            rate = mOwner.mWaveList[mOwner.mWaveNumber].aiStatusData[tIndex].statusRate;
        }
        // mDps_rate folds in tElevatedLevel, so attackRate 200 with level 1.5 gives 3. Power is
        // multiplied, not reset, so each call compounds with the current power.
        mDps_rate = rate.attackRate * tElevatedLevel / 100;
		mAttack_frequency_rate = rate.attackSpeedRate / 100;
		
		power *= mDps_rate / mAttack_frequency_rate;
	    // Levels above 1 force balloon 5 even when the balloon manager would otherwise skip it.
	    if(tElevatedLevel > 1.0f)
        {
            mOwner.mBallonMan.ForceMakeBallon(5, this);
        }
        mOwner.OnUnitStatusChanged(this);
	}
	
	/// <summary>
	/// AIステータスによって、パラメーターを再設定します.
	/// </summary>
	public void SetBufParameter( PN_P_WaveData.StatusRate tRate )
	{		
		// Rates arrive as percentages and are stored as multipliers. Power is multiplied by attack
		// rate over attack-speed rate, and life is scaled and refilled, so each call compounds
		// with earlier calls.
		mHp_rate = tRate.hpRate / 100;
		mDps_rate = tRate.attackRate / 100;
		mAttack_frequency_rate = tRate.attackSpeedRate / 100;
		mMove_speed_rate = tRate.moveSpeedRate / 100;
		mCritical_rate = tRate.criticalRate / 100;
		mWeight_rate = tRate.weightRate / 100;
		mSummons_cost_rate = tRate.summonCostRate / 100;
		mCool_down_rate = tRate.summonWaitRate / 100;
			
		power *= mDps_rate / mAttack_frequency_rate;
		lifeMax *= mHp_rate;
		lifeNow = this.lifeMax;
	}
	
	/// <summary>
	/// ウェイトを設定します.
	/// </summary>
	/// <param name="tWait">ウェイト時間</param>
	public void SetWait( int tWait )
	{
			// Sets the tick countdown that the idle state burns down before acting.
			wait = tWait;
	}

	/// <summary>
	/// 影のサイズを変更します.
	/// ユニットの倍率を変更した際につかいます.
	/// </summary>
	public void SetShadowScale()
	{
		// Unlike Create, this uses 1.2 on both axes; it is meant for use after the unit's scale
		// has changed.
		float tmpMagni = 1f;
		if( monster.battleType == (int)GameSys.Unit.unitType.__FLIGHT )
		{
			tmpMagni = ( mShadowScaleBase - height ) / mShadowScaleBase;
		}
		if( shadowView != null )
		{
			shadowView.SetScale( 1.2f * (monster.collision.x / 96f) * tmpMagni, 1.2f, 1f );
		}
	}

	public void MorphIntoScale( float tScale )
	{
		if( translateView != null )
		{
			// isBig tracks whether the translate scale is above 1; the belly drum check in Action
			// reads the same scale.
			if( tScale > 1.0f )
			{
				this.isBig = true;
			}
			else
			{
				this.isBig = false;
			}
			translateView.SetScale( tScale );
		}
	}
	
    #region 洗脳攻撃
    /// <summary>
    /// Brains the washing.
    /// </summary>
    public void BrainWashing()
    {
        // Switches to the other side and mirrors the root view horizontally; IsDead swaps the side
        // back before the death handling.
        if (this.site == 1)
        {
            site = 0;
        }
        else
        {
            site = 1;
        }
        //反転アニメーション
        this.rootView.SetScale(- this.rootView.scale.x, this.rootView.scale.y, this.rootView.scale.z);
        //洗脳されている時Trueになる
        this.mBrainWashing = true;
    }
	
	public IEnumerator IE_PlayHelpAppearAnim()
	{
		this.helper = true;
		// Over 0.7 seconds of real time the unit flies from 150 left of its spot to 5 right of it,
		// spins -720 degrees and grows from zero to its current figure scale. The y offset is
		// sin(90 + 90t) * -200: -200 at the start, about -141 halfway and 0 at the end. Needs
		// shadowView and figureView to exist.
		Vector2 tStartPos = this.rootView.location;
		Vector2 tEndPos = tStartPos;
		tStartPos.x -= 150;
		tEndPos.x += PN_UnitMonster.enemyAddOffsetX;
		float tElapsedTime = 0f;
		float tEndTime = 0.7f;
		
		// The shadow is hidden during the flight and shown again at the end.
		this.shadowView.SetActive( false );
		Vector2 tStartScale = (Vector2)this.figureView.scale;
		
		while( true )
		{
			// The last frame snaps to the exact end values, because elapsed time rarely lands on
			// 0.7 exactly.
			if( tElapsedTime >= tEndTime )
			{
				this.rootView.location = tEndPos;
				this.figureView.SetRotation( 0f );
				this.figureView.SetScale( tStartScale.x, tStartScale.y );
				break;
			}
			Vector2 tPos = Vector2.Lerp( tStartPos, tEndPos, tElapsedTime / tEndTime );
			tPos.y += Mathf.Sin( Mathf.Deg2Rad * ( 90 + 90 * tElapsedTime / tEndTime ) ) * -200f;
			this.rootView.location = tPos;
			
			Vector2 tScale = Vector2.Lerp( Vector2.zero, tStartScale, tElapsedTime / tEndTime );
			this.figureView.SetScale( tScale.x, tScale.y );
			
			this.figureView.SetRotation( -720 * tElapsedTime / tEndTime );
			
			yield return null;
			tElapsedTime += Time.deltaTime;
		}
		this.shadowView.SetActive( true );
		yield break;
	}
    #endregion 洗脳攻撃
	
	#region 敵を持っていったときの挙動（移動速度変更？）
	public float knockbackDistance
	{
		get
		{
			// Distance is (2.5 - weight / 100) * 120: weight 50 gives 240, weight 250 gives 0, and
			// anything heavier gives a negative distance.
			float MAXWEIGHT = 100;
			float RESISTFACTOR = 120;
			float REFERENCEWEIGHT = 2.5f;
			
			//weightは敵の重さ
			float ret = 
				( ( weight / MAXWEIGHT  ) * -1 + REFERENCEWEIGHT ) * RESISTFACTOR;
			return ret;
		}
	}
	#endregion

	public float GetKnockbackDistance( float rate )
	{

		// Uses the default resist factor of 120.
		return this.GetKnockbackDistance( rate, 120 );

	}
	
	public float GetKnockbackDistance( float rate, float powar )
	{
		float MAXWEIGHT = 100;
		float RESISTFACTOR = powar;
		float REFERENCEWEIGHT = 2.5f;
		
		// rate scales the weight: weight 100, rate 1 and power 120 give (2.5 - 1) * 120 = 180,
		// while rate 2 gives 60.
		float ret = 
			( ( this.weight * rate/ MAXWEIGHT  ) * -1 + REFERENCEWEIGHT ) * RESISTFACTOR;
		
		Debug.Log ( "rate = " + rate + " weight = " + weight + " Dist = " + ret );

		return ret;
	}
	
	public void ClearTranslatePos()
	{
		// Resets the translate view to its landed height and unit scale, which drops the
		// monster.scale set in Create.
		translateView.SetLocation( 0f, -( monster.height ) );
        translateView.SetScale( 1f, 1f );
	}
	
	/// <summary>
	/// キーフレームのユーザーデータコールバック登録デリゲート
	/// </summary>
	/// <param name="part"></param>
	/// <param name="value"></param>
	public void DelegateKeyframeCallback( SsPart part, SsAttrValueInterface value )
	{
		SsUserDataKeyValue tmp = value as SsUserDataKeyValue;
		// Acts only while walking: a "stop" string or number 2 halts movement through
		// GetAdvanceDistance, and "start" or 1 resumes it.
		if( this.mUnitState == STATE_MOVE )
		{
			if( tmp.String == "stop" || tmp.Num == 2 )
			{
				mMoveStopFlag = true;
			}
			else if( tmp.String == "start" || tmp.Num == 1 )
			{
				mMoveStopFlag = false;
			}
		}
	}
	
	public override bool Action ()
	{
		// Re-reads position from the view at the start of each tick, then refreshes the HP bar.
		position = rootView.location.x;

		if( this.debugView != null )
		{
			Vector2 vec = this.GetScreenLocation();
			this.debugView.SetLocation( vec.x, vec.y - this.height );
		}
        UpdateLifeNow();
		// Runs for state numbers from STATE_IDLE up to just below STATE_KNOCKBACK: first-tick
		// setup, poison, damage over time and the death check.
		if( mUnitState >= STATE_IDLE && mUnitState < STATE_KNOCKBACK )
		{
			// First tick only: applies the defense hook, restores root scale 1 and picks the
			// entry. Enemies at wave start or behind an invisible fortress go straight to idle at
			// landed height; every other unit plays the appearance.
			if( awake )
			{
				CheckSkillInvocation( 4, null, false );
				if( IsDefense() )
				{
					this.lifeMax = this.lifeMax * GetDefense() / 100f;
					this.lifeNow = this.lifeMax;
				}
				
				awake = false;
				rootView.SetScale( 1f, 1f, 1f );		
				if( site == 1 )
				{	
					
					PN_UnitFortress f = this.mOwner.mUnitFortress[site];

					if( this.mAppearType == (int)eUnitAppearType.__APPEAR_TYPE_WAVE_START )
					{
						SetUnitState( STATE_IDLE );
						translateView.SetLocationY( -height );
					}
					else if( f.mInvisibleFlg == true )
					{
						SetUnitState( STATE_IDLE );
						translateView.SetLocationY( -height );
					}
					else
					{
						SetUnitState( STATE_APPEAR );
					}
				}
				else
				{
					SetUnitState( STATE_APPEAR );
				}
			}

			CheckPoison();
			#region 追加(ダメージを継続して与える技)
			CheckDamageOverTime();
			#endregion
			// A unit whose life reached zero through poison or damage over time dies here, before
			// the paralysis and cheer checks.
			if( IsDead() )
			{
				SetUnitState( STATE_DEAD );
				return true;
			}
			CheckParalysis();
			
			CheckCheer();
		}

		if(mUnitState == STATE_APPEAR)
		{
			float anim;
			if( site == 0 )
			{
				anim = PN_UnitMonster.mPlayerAppearAnimTimeDefault;
			}
			else
			{
				anim = PN_UnitMonster.mEnemyAppearAnimTimeDefault;
			}
			// mAppearAnimTime equals its default only before the first increment below, so the
			// entry motions are added once.
			if( mAppearAnimTime == anim )
			{
				if( site == 0 )
				{
					// Player entry: scale 0.2 to 1 with two full turns over 0.5 seconds divided by
					// gameSpeed, plus exit smoke from the player's fortress.
					ZUIMotion tmpMotion = ScriptableObject.CreateInstance<ZUIMotion>();
					tmpMotion.delay = 0.0f;
					tmpMotion.duration = 0.5f / mOwner.gameSpeed;
					tmpMotion.location.enabled = false;
					tmpMotion.scale.enabled = true;
					tmpMotion.scale.SetStart( 0.2f, 0.2f );
					tmpMotion.scale.SetEnd( 1.0f, 1.0f );
					tmpMotion.scale.curve = ZUICurve.EaseInOut;
					tmpMotion.scale.autoReverseAtFinish = true;
					tmpMotion.rotation.enabled = true;
					tmpMotion.rotation.start = 0f;
					tmpMotion.rotation.end = (site==0 ? -720 : 720);
					tmpMotion.rotation.curve = ZUICurve.EaseOut;
					translateView.transition.Add("Play", tmpMotion);
					translateView.transition.Play("Play");
				}
				else
				{
					// Enemy entry chains three motions through next, a squash and stretch that
					// ends at normal size; each duration is divided by gameSpeed.
					ZUIMotion tmpMotion = ScriptableObject.CreateInstance<ZUIMotion>();
					tmpMotion.delay = 0.0f;
					tmpMotion.duration = 0.16f / mOwner.gameSpeed;
					tmpMotion.location.enabled = false;
					tmpMotion.scale.enabled = true;
					tmpMotion.scale.SetStart( 0.2f, 0.2f );
					tmpMotion.scale.SetEnd( 0.5f, 1.8f );
					tmpMotion.scale.curve = ZUICurve.EaseIn;
					tmpMotion.scale.autoReverseAtFinish = true;
					tmpMotion.next = "Play3";
					
					ZUIMotion tmpMotion3 = ScriptableObject.CreateInstance<ZUIMotion>();
					tmpMotion3.delay = 0.0f;
					tmpMotion3.duration = 0.14f / mOwner.gameSpeed;
					tmpMotion3.location.enabled = false;
					tmpMotion3.scale.enabled = true;
					tmpMotion3.scale.SetStart( 0.5f, 1.8f );
					tmpMotion3.scale.SetEnd( 1.6f, 1.0f );
					tmpMotion3.scale.curve = ZUICurve.EaseIn;
					tmpMotion3.next = "Play4";
					
					ZUIMotion tmpMotion4 = ScriptableObject.CreateInstance<ZUIMotion>();
					tmpMotion4.delay = 0.0f;
					tmpMotion4.duration = 0.2f / mOwner.gameSpeed;
					tmpMotion4.location.enabled = false;
					tmpMotion4.scale.enabled = true;
					tmpMotion3.scale.SetStart( 1.5f, 1.0f );
					tmpMotion4.scale.SetEnd( 1f, 1.0f );
					tmpMotion4.scale.curve = ZUICurve.EaseIn;
					tmpMotion4.scale.autoReverseAtFinish = true;
					
					translateView.transition.Add("Play", tmpMotion);
					translateView.transition.Add("Play3", tmpMotion3);
					translateView.transition.Add("Play4", tmpMotion4);
					translateView.transition.Play("Play");
				}
				if( site == 0 )
				{
					mOwner.mUnitFortress[0].AnimExitSmoke();
				}
			}
			// Height follows y = t * 12 + t * t * 0.4 as t rises by 2 per tick. From the player
			// start, t = -23 gives y = -64.4; the curve bottoms out at t = -15 (y = -90) and is 0
			// at t = -30 and t = 0. Meanwhile the unit moves 10 per tick for players and -2 for
			// enemies, not signed by facing.
			mAppearAnimTime += mAppearAddAnimTime[site];
				//現在押した位置から、20位置一定後に出現_放物曲線描写
				float y = mAppearAnimTime * 12f + mAppearAnimTime * mAppearAnimTime * 0.4f;

				SetTransHeightCore( PN_UnitMonster.enemyAddOffsetY + y );
                Move(site == 0 ? 10 : -2);
			if(site == 0)
			{
				// Player units can strike during the drop through the rolling attack.
				targetEnemy( true );
			}
			// The unit lands once -20 + y passes baseLine with t above 0. A player first has t
			// above 0 at t = 1 (tick 13, y = 12.4, enough for heights above 7.6); an enemy at t =
			// 2 (tick 16).
			if( PN_UnitMonster.enemyAddOffsetY + y > baseLine && mAppearAnimTime > 0f )
			{
				if (site == 0)
				{
					if(monster.battleType == 2)
					{
						mOwner.mBallonMan.MakeBallon(2, this); // 出現 高高度フレイ
					}
					else
					{
						mOwner.mBallonMan.MakeBallon(1, this); // 出現
					}
				}
				else
				{
					mOwner.mBallonMan.MakeBallon( (int)PN_BallonMessage.BallonNumber.ENEMY_BOSS_ENTRANCE, this );
				}
				SetTransHeight( 0f );
				SetUnitState( STATE_IDLE );
				return true;
			}
		}
		#region 待機中
		else if( mUnitState == STATE_IDLE ) // 待機中
		{
			Debug.Log( "mOwner.mGameState = " + mOwner.mGameState );
			// Game states 0, 1 and 6 hold units in idle. Otherwise the wait countdown runs first;
			// then the unit walks, or takes its stance when it has no speed or is held at the
			// fortress.
			if( mOwner.mGameState == 0
				|| mOwner.mGameState == 1
				|| mOwner.mGameState == 6 )
			{
				// 出撃するまでは動かない
				return true;
			}
			else
			{
				if( wait > 0 )
				{
					wait --;
					return true;
				}
			
				if( monster.moveSpeed == 0f || mStopPositionFlag )
				{
					SetUnitState( STATE_IDLE_ATTACK ); //今行動中
					PlayAnimation( POSE_STANCE, 0 );
				}
				else
				{
					SetUnitState( STATE_MOVE ); //今行動中
					PlayAnimation( POSE_WALK, 0 );				
				}
			}
		}
		#endregion
		#region SE
		else if( mUnitState == STATE_MOVE )
		{
			#region 歩く際のSE
			// During a wave, a walking player unit requests its walk balloon once every frameRate
			// ticks.
			mWalkTimer++;
			
			float tmpShowTime = mOwner.frameRate;
			
			if( mOwner.mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING 
				&& this.site == 0 
				&& mWalkTimer >= tmpShowTime )
			{
				mOwner.mBallonMan.MakeBallon( (int)PN_BallonMessage.BallonNumber.PLAYER_SUBORDINATE_WALK, this );
				mWalkTimer = 0;
			}
			#endregion
			// A flying unit that is ahead of the other side's most forward collision point backs
			// off instead of targeting, except in game state 4.
			if (monster.battleType == (int)GameSys.Unit.unitType.__FLIGHT && mOwner.mGameState != 4 )
			{
				float position = this.rootView.location.x;
				float temrPosition = mOwner.GetMostFrontCollision( 1 - site );
				
				if ( GetAheadSign() > 0 )
				{
					//値が小さい = 敵に近い
					if (temrPosition < position)
					{
						MoveBack();
						return true;
					}
				} else {
					if ( position < temrPosition )
					{
						MoveBack();
						return true;
					}
				}
			}
			
			// True from targetEnemy means movement was halted for the game phase, so the rest of
			// the tick is skipped.
			bool result = targetEnemy( false );
			if( result == true )
			{
				return true;
			}
			if( mUnitState != STATE_MOVE )
			{
				mWalkTimer = 0;
			}
			
		}
		#endregion
		else if( mUnitState == STATE_IDLE_ATTACK ) // 攻撃待機中
		{
			bool result = targetEnemy( false );	
			if( result )
			{
				return true;
			}
		}
		else if( mUnitState == STATE_ATTACK ) // 攻撃中
		{
			// attackEnemy runs every tick but deals damage only after a keyframe clears
			// mAttackWaitFlg; when the animation ends, the unit returns to idle.
			attackEnemy( false );
			Attack();
			if( IsPlayAnimation() == false )
			{
				PlayAnimation( POSE_STANCE, 0 );
				SetUnitState( STATE_IDLE );
				
				CancelDoubleAttack();
				if( IsDoubleAttack() == false )
				{
					// Cool-down is frameRate times attackWait over attackSpeedUp, plus 0 to 9
					// random ticks; a missing entry or zero attackSpeedUp falls back to attackWait
					// 1. frameRate 30, attackWait 1.5 and attackSpeedUp 1 give 45 to 54.
					float ttWait = monster.attackWait;
				
					if( site == 0 )
					{
						if( monster == null )
						{
							ttWait = 1;
							Debug.LogWarning( "monster is null" );
						}
						else
						{
							string key = mOwner.UnitSpecialAbilityKey( monster );
							if( mOwner.unitSpecialAbilityInfoDict.ContainsKey( key ) == false )
							{
								ttWait = 1;
								Debug.LogWarning( "key not found" );
							}else if( mOwner.unitSpecialAbilityInfoDict[key].attackSpeedUp == 0 ){
								Debug.LogWarning( "attackSpeedUp is zero" );
								ttWait = 1;
							}else{
								ttWait /= mOwner.unitSpecialAbilityInfoDict[key].attackSpeedUp;
							}
						}
					}				
					wait = (int)( mOwner.frameRate * ttWait ) + Random.Range( 0, 10 );
				}
				else
				{
					// A double attack would wait only one tick; IsDoubleAttack returns false.
					wait = 1;
				}
			}
		}
		else if( mUnitState == STATE_KNOCKBACK ) // ノックバック中
		{
			// Keeps returning while the knockback curve is moving the unit.
			if( Knockback() )
			{
				return true;
			}
			if( IsDead() )
			{
				Debug.Log( "IsDead" );
				SetUnitState( STATE_DEAD ); //STATE_DEAD状態遷移
			}
			else
			{
				// Recovery waits while a battle skill is running. The unit stays in knockback
				// until skillState returns to 0.
				if( mOwner.skillState != 0 )
				{
					return true;
				}
				// Alive runs the destruct and counter hooks with no attacker. The unit then waits
				// for the sprite's current animation to end before returning to idle with a fresh
				// cool-down.
				Alive( null, true );
				
				
				if( mSsSprite.IsPlaying() ) return true;
				
				
				
				PlayAnimation( POSE_IDLE, 0 );
				SetUnitState( STATE_IDLE );
				float ttWait = monster.attackWait;
				
				if( site == 0 )
				{
					ttWait /= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].attackSpeedUp;
				}
				
				wait = (int)( mOwner.frameRate * ttWait ) + Random.Range( 0, 10 );
			}
		}
		#region 麻痺
		else if( mUnitState == STATE_PARALYSIS ) // 麻痺
		{
			// Counts the paralysis down. At zero the unit walks again and the zombie flag lifts,
			// which lets a unit at zero life die on a later tick.
			if( mParalyzeCount > 0 )
			{
				mParalyzeCount--;
			}
			else
			{
				SetUnitState( STATE_MOVE );
				mZombiFlg = false;
			}
		}
		#endregion
		#region 凍結
		else if( mUnitState == STATE_FREEZE_START ) 
		{
			// Waits for the current animation to finish (or for a PlayCount of 0 or less). It then
			// enters freeze-end with the damage pose and a freeze effect whose timer is 300.
			SsSprite tmp = ((GameObject)figureView.gameObject).GetComponent<SsSprite>();
			if( tmp.PlayCount <= 0 || IsPlayAnimation() == false )
			{
				SetUnitState( STATE_FREEZE_END );
				PlayAnimation( PN_UnitMonster.POSE_DAMAGE, 1 );//一瞬固める
				PN_Effect_FreezeAction tmpEffect = new PN_Effect_FreezeAction();
				tmpEffect.Create( mOwner, mOwner.mHitEffect[9], mOwner.GetEffectLayer(), site, GetCollisionCenter().x, GetCollisionCenter().y + monster.collision.y * 0.5f, -170f, 0f, 2f,  2f, 1, null );
				int ttm = tmp.Animation.EndFrame;
				tmp.Animation.EndFrame = ttm;
				tmpEffect.mTimer = 300;
				mFrozenEffect = tmpEffect;
				mOwner.mEffectList.Add( tmpEffect );
			}
		}
		#endregion
		#region 凍結緩和
		else if( mUnitState == STATE_FREEZE_END )
		{
			// The frozen countdown. At zero the freeze effect is ended by setting its timer to 0,
			// a thaw effect plays and the unit walks again.
			if( mParalyzeCount > 0 )
			{
				mParalyzeCount--;
			}
			else
			{
				if( mFrozenEffect != null )
				{
					mFrozenEffect.mTimer = 0;
					mFrozenEffect = null;
				}
				PN_Effect tmpEffect = new PN_Effect();
				tmpEffect.Create( mOwner, mOwner.mHitEffect[10], mOwner.GetEffectLayer(), site, GetCollisionCenter().x, GetCollisionCenter().y + monster.collision.y * 0.5f, -170f, 0f, 2f,  2f, 1, null );
				mOwner.mEffectList.Add( tmpEffect );
				mParalyzeCount = 0;
				PlayAnimation( PN_UnitMonster.POSE_WALK, 0 );
				SetUnitState( STATE_MOVE );
				mZombiFlg = false;
			}
		}
		#endregion
		#region 地震使用中
		else if( mUnitState == STATE_QUAKE ) 
		{
			// Quake countdown; at zero the unit walks and the zombie flag lifts.
			if( mParalyzeCount > 0 )
			{
				mParalyzeCount--;
			}
			else
			{
				PlayAnimation( PN_UnitMonster.POSE_WALK, 0 );
				SetUnitState( STATE_MOVE );
				
				mZombiFlg = false;
			}
		}
		#endregion
        #region ストップモンスター独自(モンスター自体が止まる処理)
        else if( mUnitState == PN_UnitMovable.STATE_MOVE_STOP_STOP )
		{
			if( mOwner != null )
			{
				// While the owner's skillStopFrame is positive, the count is held at 10 and
				// animation is paused. Afterwards mUnitState is assigned directly, because
				// SetUnitState refuses to leave this state.
				if( mOwner.skillStopFrame > 0 )
				{
					mParalyzeCount = 10;
					PauseAnimation();
				}
				else
				{
					mParalyzeCount = 0;
					PlayAnimation( PN_UnitMonster.POSE_WALK, 0 );
					mUnitState = PN_UnitMovable.STATE_MOVE;
					mZombiFlg = false;
				}
			}
		}
        #endregion
		else if( mUnitState == STATE_DEAD ) // 死亡移動中
		{
			// Bosses stay in this branch. Other units return whether the death animation is still
			// playing, so Action returns false once it ends.
			if( this is PN_UnitBoss )
			{
				Debug.Log( "Boss Death" );
			}
			else
			{
				bool tPlaying = MoveUp();
				return tPlaying;
			}
		}
		else if( mUnitState == STATE_ROLLING_ATTACK )
		{
			// The rolling-attack arc is y = t * 10 + t * t * 0.5 and continues from the current
			// mAppearAnimTime, which RollingAttack does not reset; landing uses the same test as
			// the appearance.
			mAppearAnimTime += mAppearAddAnimTime[site];
				float y = mAppearAnimTime * 10f + mAppearAnimTime * mAppearAnimTime * 0.5f;
				SetTransHeightCore( PN_UnitMonster.enemyAddOffsetY + y );
				
				if( PN_UnitMonster.enemyAddOffsetY + y > baseLine && mAppearAnimTime > 0f )
				{
					SetTransHeight( 0f );
					SetUnitState( STATE_IDLE );
					return true;
				}
		}
		// The belly drum counts down in every state. On expiry ReceiveBellyDorum runs again with
		// zero duration and level 1, and an enlarged unit shrinks back through the coroutine.
		if( mBellyDrumCount > 0 )
		{
			mBellyDrumCount--;
			if( mBellyDrumCount <= 0 )
			{
				mBellyDrumCount = 0;
				ReceiveBellyDorum( 0, 1, mDeckStateIndex );
				Debug.Log( "BellyDrum End" );
				
                if (translateView.scale.x > 1f)
                {
                    // 腹太鼓効果時間終了時 スケールが変わるアニメ
                    rootView.StartCoroutine(IE_ScaleBellyDrumAnimatin());
                    SetAnimationSpeed( 1f );
                }
			}
		}
		
		// The damage wait counts down once per tick, whatever the state.
		if( mDamegeWait > 0 )
		{
			mDamegeWait--;
		}

		return true;
	}
    
    /// <summary>
    /// 腹太鼓効果時間終了時 Scaleをもとに戻す
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_ScaleBellyDrumAnimatin()
	{
		// Shrinks in three steps of a third of the excess, 0.25 seconds apart, clamped at 1: scale
		// 1.6 goes to 1.4, 1.2 and 1.0.
		if( this.translateView.scale.x <= 1.0f )
        {
            yield break;
        }
        //一定間隔ごとに
        float tDefaultScale = this.translateView.scale.x;
        float tSub = ( tDefaultScale - 1 ) / 3f;
		float tScale = tDefaultScale;
		while( true )
		{
			tScale -= tSub;
			
			tScale = Mathf.Clamp( tScale, 1f, tScale );
			
			this.MorphIntoScale( tScale );
			yield return new WaitForSeconds( 0.25f );
            if (tScale <= 1f)
            {
                break;
            }
            yield return null;
		}
		yield return null;
	}
	
	public void SetUnitState( int tState )
	{		
		// Refuses changes while paralysis, freeze-end or quake still has ticks left, and always
		// while in the stop state. Code that must leave these states clears mParalyzeCount first
		// or assigns mUnitState directly.
		if( mUnitState == STATE_PARALYSIS && mParalyzeCount > 0 )
		{
			return;
		}
		
		if( mUnitState == STATE_FREEZE_END && mParalyzeCount > 0 )
		{
			return;
		}
		
		if( mUnitState == STATE_QUAKE && mParalyzeCount > 0 )
		{
			return;
		}
        //止まっているモンスター
		if( mUnitState == STATE_MOVE_STOP_STOP )
		{
			return;
		}
		mUnitState = tState;
	}
	
	/// <summary>ユニットの目標を定義する.不動攻撃は攻撃可能に移行する</summary>
	/// <param name="rollingAttack">ローリングアタックフラグ</param>
	private bool targetEnemy( bool rollingAttack )
	{
		// rMove is true when nothing is in range, and the unit then walks unless the phase forbids
		// it. Outside a wave, a site 0 unit stops on retry, in states 4 and 5, or once past
		// tmpPosition (the arm site position in states 1 and 3, otherwise 0); a site 1 unit does
		// not move at all. Battle types 5 and 6 never walk.
		bool rMove;
		PN_UnitMovable result = IsTarget( this.mOwner.mUnitList, out rMove, rollingAttack );			
		if( rMove )
		{
			if( this.mOwner.mGameState != (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING && site == 0 )
			{
				if( this.mOwner.retry == true
					|| this.mOwner.mGameState == 4
					|| this.mOwner.mGameState == 5 )
				{
					// リトライ時に進行方向フォートレスに触れれば消える
					return true;
				}
			
				float tmpPosition = 0f;
			
				if( this.mOwner.mGameState == 1 )
				{
					tmpPosition = this.mOwner.GetArmSitePosition( 0, mOwner.mWaveNumber );

				}
				else if( this.mOwner.mGameState == 3 )
				{
					tmpPosition = this.mOwner.GetArmSitePosition( 0, (mOwner.mWaveNumber + 1) );					
				}
				
				if( this.rootView.location.x > tmpPosition )
				{
					return true;
				}
			}
			if( mOwner.mGameState != (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING && site == 1 )
			{
				return true;
			}	
            
			if (monster.battleType != 5 
				&& monster.battleType != 6)
			{
	            Move();
			}
		}
		else
		{
			// With a target in range, the unit attacks only during a wave and only a living target
			// below the knockback state; a rolling attack also deals its damage at once.
			if( mOwner.mGameState != (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING )
			{
				return true;
			}
			if( result != null )
			{
				if( result.mUnitState < STATE_KNOCKBACK
					&& result.IsAlive() == true )
				{
					if( rollingAttack == true )
					{
						RollingAttack( result );
						attackEnemy( true );
					}
					else
					{
						Attack( result );
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>ユニットの目標を攻撃する</summary>
	/// <param name="rollingFlg">ローリングアタックフラグ</param>
	private bool attackEnemy( bool rollingFlg )
	{
		// Deals damage once per clear of mAttackWaitFlg. A single target is hit (rolling or
		// normal) and cleared when no damage landed, and then the one-shot skill flags are reset;
		// the all-attack path hits every opposing unit.
		if( mAttackWaitFlg == false )
		{
			mAttackWaitFlg = true;
			bool allAttackFlg = IsAllAttack();
			if( allAttackFlg == false )
			{
				if( rollingFlg )
				{
					if( RollingAttackDamage( target ) == false)
					{
						target = null;
					}
				}
				else
				{
					if( AttackDamage( target ) == false )
					{
						target = null;
					}
				}
				CancelCritical();
				CancelDesperate();
				CancelLongAttack();
				CancelMultiAttack();
			}
			else
			{
				AttackAll();
				CancelAllAttack();
			}
			return true;
		}
		return false;
	}
	
	/// <summary>ローリングアタック開始</summary>
	/// <param name="rollingFlg">ローリングアタックフラグ</param>
	private void RollingAttack( PN_UnitMovable tTarget )
	{
		// Sets up the rolling attack and clears mAttackWaitFlg, so the attackEnemy call right
		// after it in targetEnemy can land the hit.
		target = tTarget;
		SetUnitState( STATE_ROLLING_ATTACK );
		mAttackWaitFlg = false;
		mDelay = 1;
	}
	
	
	/// <summary>攻撃判定処理のコールバック</summary>
	/// <param name="part">Part.</param>
	/// <param name="value">Value.</param>
	public void DelegateAttackKeyframeCallback( SsPart part, SsAttrValueInterface value )
	{
		
		SsUserDataKeyValue tmp = value as SsUserDataKeyValue;
		// Each shot_start key (or number 3) in an attack animation allows one more hit and is
		// counted; AttackDamage skips melee damage once the count passes 1.
		if( this.mUnitState == STATE_ATTACK )
		{
			if( tmp.Num == 3 || tmp.String == "shot_start" )
			{
				mAttackWaitFlg = false;
				mAttackDisableDamage ++;
			}
		}
	}
	
	
	/// <summary>ユニット攻撃動作開始</summary>
	/// <param name="tTarget">ターゲットユニット</param>
	private void Attack( PN_UnitMovable tTarget )
	{
		// Picks the target (the farthest in scaled range when the long-attack hook is active),
		// plays the attack pose, resets the hit counter and plays the attack sound for
		// non-projectile types. It also hooks the sp_center part, or the shot part for types 4 and
		// 6, for shot keyframes. mAttackWaitFlg is left true, so damage waits for a keyframe.
		CheckSkillInvocation( (int)eSkillInvocationType.__ATTACK_INVOCATION, null, false );
		float rScale = 1f;

		if( IsLongAttack( out rScale ) )
		{
			target = GetLongestTarget( mOwner.mUnitList, rScale );
			#region 追加
			target.SetSkillLabelEffect( "ロングアタック対象", 0xff0000ff, 1f );
			#endregion
		}
		else
		{
			target = tTarget;
		}
		PlayAnimation( POSE_ATTACK, 1 );
		SetUnitState( STATE_ATTACK );
		
		mAttackDisableDamage = 0;
		
		//攻撃SEを再生
		if( monster.battleType != 4 && monster.battleType != 6 )
		{
			PlayAttackSe();
		}
		
		SsSprite ssUnit = figureView.gameObject.GetComponent<SsSprite>();
		if( monster.battleType != 4
			&& monster.battleType != 6 )
		{
			SsPart attackPart = ssUnit.GetPart("sp_center");
			if( attackPart != null )
			{
				attackPart.OnUserDataKey += DelegateAttackKeyframeCallback;
			}
		}
		else
		{
			SsPart attackPart = ssUnit.GetPart("shot");
			if( attackPart != null )
			{
				attackPart.OnUserDataKey += DelegateAttackKeyframeCallback;
			}			
		}
		mAttackWaitFlg = true;
	}

	/// <summary>ユニット広域攻撃動作開始</summary>
	/// <param name="tScale">射程倍率</param>
	private bool AttackWide( float tScale )
	{
		// Hits every opposing unit in the scaled range; returns false when there is none.
		PN_UnitMovable[] tmpUnits =GetAnyTargets( mOwner.mUnitList, tScale );
		//ターゲットが0以下であれば、処理中断
		if( tmpUnits == null )
		{
			return false;
		}
		foreach( PN_UnitMovable target in tmpUnits )
		{
			AttackDamage( target );
		}
		return true;
	}
	
	/// <summary>ユニット全体攻撃動作開始</summary>
	private bool AttackAll()
	{
		// Hits every opposing unit regardless of range.
		PN_UnitMovable[] tmpUnits =GetAllTargets( mOwner.mUnitList );
		if( tmpUnits == null )
		{
			return false;
		}
		foreach( PN_UnitMovable target in tmpUnits )
		{
			AttackDamage( target );
		}
		return true;
	}
	
	/// <summary>
	/// ローリングアタック開始
	/// </summary>
	/// <param name="tTarget">対象</param>
	/// <returns>ダメージを与えられたかどうか</returns>
	private bool RollingAttackDamage( PN_UnitMovable tTarget )
	{
		// Forces knockback on the next AttackDamage.
		this.knockbackFlg = true;

		return AttackDamage( tTarget );
	}
	
	/// <summary>ユニットが対象にダメージを与える</summary>
	private bool AttackDamage( PN_UnitMovable tTarget )
	{
		// Returns false for a null target, a unit no longer in mUnitList, a unit in knockback or a
		// later state, or a dead one.
		if( tTarget == null )
		{
			Debug.Log( "tTarget null" );
			return false;
		}
		if( !mOwner.mUnitList.Contains( tTarget ) )
		{
			Debug.Log( "tTarget Contains false" );
			return false;
		}
		if( tTarget.mUnitState >= STATE_KNOCKBACK || tTarget.IsAlive() == false )
		{
			return false;
		}

		float damage = power;
		
		// critical is a percentage compared with a random roll from 0 to 100, so critical 10 with
		// all multipliers at 1 crits about one hit in ten. A crit always knocks back and uses hit
		// effect 7.
		float critical = this.monster.critical * this.mCritical_rate;
		
		if( site == 0 )
		{
			critical *=  mOwner.specialAbilityFactor.criticalUp;
			critical *=  mOwner.specialAbilityFactor.criticalUpOnlyUnitType[monster.battleType];
			critical *=  mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].criticalUp;
			
			if( tTarget is PN_UnitMonster )
			{
				PN_UnitMonster tTargetMonster = (PN_UnitMonster)tTarget;
				// Site 0 damage against monsters is multiplied by this unit's element, battle-type
				// and boss bonuses.
				damage *= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].powerUpByElement[tTargetMonster.monster.element];
				damage *= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].powerUpByType[tTargetMonster.monster.battleType];
				if( tTargetMonster.monster.master.boss_flg == (int)GameSys.Unit.unitBossType.__BOSS )
				{
					damage *= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monster)].powerUpByBoss;
				}
			}
		}	
		
		float tmpCriticalRand = Random.Range( 0.0f, 100.0f );
		
		bool knockback = false;
		bool isCritical = false;
		
		if( critical > tmpCriticalRand )
		{
			isCritical = true;
			knockback = true;
			this.knockbackFlg = false;
		}
		
		// A pending rolling knockback is consumed here; a critical already consumed it above.
		if( this.knockbackFlg )
		{
			knockback = true;
			this.knockbackFlg = false;
		}
		#region 追加
		if( isCritical == true && site == 0 )
		{
			mOwner.mBallonMan.MakeBallon( (int)PN_BallonMessage.BallonNumber.MYUNIT_ATTACK_CRITICAL, this );
		}
		#endregion
			
		bool result = false;
		
		// Types 4 and 6 fire a PN_LongAttack carrying the damage, critical and knockback flags,
		// and this method then returns false. Other types deal damage now, but only while
		// mAttackDisableDamage is 0 or 1.
		if( monster.battleType == 4 || monster.battleType == 6 )
		{
			#region 飛行ユニット処理
			PlayAttackSe();
			PN_LongAttack tLA = new PN_LongAttack();
			
			tLA.mDamage = damage;
			tLA.mCriticalFlg = isCritical;
			tLA.mKnockbackFlg = knockback;
			tLA.Create( mOwner, mBGView, this, tTarget );
			mOwner.mLongAttackList.Add( tLA );
			#endregion
		}
		else
		{
			PlayHitSe( tTarget, isCritical );
			if( mAttackDisableDamage <= 1 )
			{
				result = tTarget.ReceiveDamage( this, damage, isCritical == true ? 7 : GetHitEffectKind(), knockback, 0 );
			}
			
			if (tTarget is PN_UnitMonster)
			{
				CheckSkillInvocation( (int)eSkillInvocationType.__POISON_INVOCATION, (PN_UnitMonster)tTarget, false );
			}
		}
		return result;
	}
	
	public float GetLongAttackSpeed()
	{
		// Projectile speed per tick is moveSpeed / frameRate signed by facing: 90 at 30 gives 3.
		return monster.moveSpeed / mOwner.frameRate * GetAheadSign();
	}
	
	/// <summary>攻撃に飛んでいくのエフェクトの種類</summary>
	public int GetHitEffectKind ()
	{
		// エフェクトがなければ通常エフェクトでヒット
		if( monster.hit_sprite <= 4 )
		{
			// Random.Range with int bounds excludes the maximum, so hit sprites up to 4 give kind
			// 0; others map to hit_sprite - 1, so 6 gives effect 5.
			return 0 + Random.Range( 0, 1 );
		}else{
			return monster.hit_sprite - 1;
		}
	}
	
	#region  敵を持っていったときの挙動
	public float GetKnockbackDist ()
	{
		// Both overloads use mWeight_rate from SetBufParameter; the default resist factor is 120.
		return GetKnockbackDistance( this.mWeight_rate );
	}
	
	public float GetKnockbackDist ( float tPower )
	{
		return GetKnockbackDistance( this.mWeight_rate, tPower );
	}
	#endregion 

	/// <summary>攻撃のヒット音</summary>
	public void PlayHitSe(PN_UnitMovable tTarget, bool tCriticalFlg)
	{
		// Volume drops to 0.4 outside a wave. The critical sound wins, then the boss sound;
		// otherwise attackHitSe 0 is silent, 1 plays the small blow and any other value is passed
		// on as the sound id.
		float tSePlayVol = 1.0f;
		if( mOwner.mGameState != (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING )
		{
			tSePlayVol = 0.4f;
		}
		//クリティカル時のSE
		if( tCriticalFlg )
		{
			PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Critical, tSePlayVol );
		}
		else if( tTarget is PN_UnitBoss )
		{
			PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Damage_to_azcans_base, tSePlayVol); //Boss2
		}
		else 
		{
			if(this.monster.attackHitSe == 0)
			{
			}
			else if (this.monster.attackHitSe == 1)
			{
				PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Small_blow, tSePlayVol); //kat
			}
			else
			{
				PN_SoundADX.PlaySE(this.monster.attackHitSe, tSePlayVol);
			}
		}
	}
	
	/// <summary>攻撃の発射音</summary>
	public void PlayAttackSe()
	{	
		// Same volume and id rules as PlayHitSe, using attackSe.
		float tSePlayVol = 1.0f;
		if( mOwner.mGameState != (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING )
		{
			tSePlayVol = 0.4f;
		}
		if(this.monster.attackSe == 0)
		{
		}
		else if(this.monster.attackSe == 1)
		{
			PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Small_blow, tSePlayVol );
		}
		else
		{
			PN_SoundADX.PlaySE( this.monster.attackSe, tSePlayVol );
		}
	}
////////////////////////////////////////////////////////////////////////////
	
	/// <summary>判定位置(中心)を取得</summary>
	public override Vector2 GetCollisionCenter()
	{
		return GetCollisionCenter( false );
	}
	
	/// <summary>判定位置(中心)を取得</summary>
	public override Vector2 GetCollisionCenter( bool localFlg )
	{
		// localFlg returns the offset from rootView; otherwise the result is in world coordinates.
		// Root x 300, offset.x 10 facing -1 and center.x -5 give 285.
		Vector2 center = GetCenterPosition();
		float x = 0f;
		float y = 0f;
		if( !localFlg )
		{
			x = rootView.location.x;
			y = rootView.location.y;
		}
		
		float rx = x + monster.offset.x * GetAheadSign() + center.x;
		float ry = y + monster.offset.y + center.y;
		return new Vector2( rx, ry );	
	}
	/// <summary>被弾エフェクト位置(中心)を取得</summary>
	public override Vector2 GetHitPosition()
	{
		// Hit effects appear 40 ahead of the collision center in the facing direction.
		float cX = GetCollisionCenter().x;
		float cY = GetCollisionCenter().y;
		
		float x = cX + 40f * (float)GetAheadSign();
		float y = cY;
		
		return new Vector2( x, y );
	}
 
	
	public Vector2 GetSpCenterPosition()
	{
		// キーとなるところがsp_centerなのかbodyなのか分からないので、ユニットによって変えてしまっている・・
		// bodyはモンスター自身に表記があるのでそこが原因かと思う、でも劇スプライトが洗練されると修正されそうなのでこのまま・・・
		
		SsPart tmpPart = mSsSprite.GetPart( "sp_center" );

		// A missing part gives zero. Part offsets are mirrored by the negative facing sign, y is
		// negated, and both are scaled by monster.scale.
		if( tmpPart == null )
		{
			return new Vector2( 0f, 0f );
		}
		
		Transform tmpTransform = tmpPart.CreateTransform();
		return new Vector2( tmpTransform.localPosition.x * GetAheadSign() * -1 * monster.scale, tmpTransform.localPosition.y * monster.scale * -1 );
	}
	
	/// <summary>画面位置(セリフ)を取得</summary>
	public override Vector2 GetBallonPosition( bool rootFlg )
	{
		// A missing figure gives a far off-screen 65535 point; a missing balloon part gives zero.
		if( figureView == null )
		{
			return new Vector2( 65535f, 65535f );
		}
		
		SsPart tmpPart = mSsSprite.GetPart("balloon");

		if( tmpPart == null )
		{
			return new Vector2( 0f, 0f );
		}
		

		
		Transform tmpTransform = tmpPart.CreateTransform();

		float x = 0;
		float y = 0;
		
		if( rootFlg )
		{
			x = rootView.location.x;
			y = rootView.location.y;
		}
		return new Vector2( 
			x + tmpTransform.localPosition.x * GetAheadSign() * -1 * monster.scale , 
			y + tmpTransform.localPosition.y * -1 * monster.scale - this.height );
	}
	
	/// <summary>中心スプライトの立ち絵からの相対位置を取得</summary>
	public Vector2 GetCenterPosition()
	{
		// Center part position relative to the standing figure, minus height; every collision and
		// range calculation adds it.
		SsPart tmpPart = mSsSprite.GetPart( "center" );

		if( tmpPart == null )
		{
			return new Vector2( 0f, 0f );
		}
		
		Transform tmpTransform = tmpPart.CreateTransform();
		return new Vector2( 
			tmpTransform.localPosition.x * GetAheadSign() * -1 * monster.scale , 
			tmpTransform.localPosition.y * - 1 * monster.scale - this.height );
	}
	
	/// <summary>攻撃地点スプライトの立ち絵からの相対位置を取得</summary>
	public Vector2 GetShotPosition( bool rootFlg )
	{
		return GetPartPosition( rootFlg, "shot", monster.scale );
	}
    
    /// <summary>
    /// SsPartの座標を取得
    /// </summary>
    /// <param name="partName">取得がしたいパーツ名</param>
    /// <returns></returns>
    public Vector2 GetPartPosition(bool rootFlg , string tPartName )
    {
        // Both part getters delegate to the three-argument overload with the monster's scale.
        return GetPartPosition(rootFlg, tPartName, monster.scale);
    }
	/// <summary>ユニットの判定領域の中心位置X</summary>
	public override float GetCollisionCenterX()
	{
		return GetCollisionCenter().x;
	}
	
	public override float GetCollisionCenterY()
	{
		return GetCollisionCenter().y;
	}	
	
	/// <summary>ユニットの判定領域の先端位置X</summary>
	public override float GetCollisionFrontX()
	{
		// The front edge is the offset position plus half the collision width in the facing
		// direction: position 100, offset 10, collision 60 and facing -1 give 90 - 30 = 60.
		float position = this.position + monster.offset.x * GetAheadSign();
		float tmpFL = monster.collision.x * 0.5f;
		if( GetAheadSign() > 0 )
		{
			return position + tmpFL;
		}
		else
		{
			return position - tmpFL;
		}
	}
	
	/// <summary>ユニットの判定領域の終端位置X</summary>
	public override float GetCollisionBackX()
	{
		// The back edge is the opposite side; the same numbers give 120.
		float position = this.position + monster.offset.x * GetAheadSign();
		float tmpFL = monster.collision.x * 0.5f;
		if( GetAheadSign() > 0 )
		{
			return position - tmpFL;
		}
		else
		{
			return position + tmpFL;
		}
	}
	/// <summary>ユニットの判定領域の安全マージン先端位置X</summary>
	public override float GetSafetyFrontX()
	{
		// The safety front extends the front edge by safetyRange in the facing direction and adds
		// the center part x.
		return this.GetCollisionFrontX() + monster.safetyRange * GetAheadSign() + this.GetCenterPosition().x;
	}
	
	public override bool IsCollisionHit( float x0, float x1, bool flag )
	{
		float tmpSafe = 0f;
		
		// flag false widens the box by safetyRange on both sides, and touching edges count as a
		// hit. Center 100, collision 40 and safety 10 cover 70 to 130.
		if( !flag )
		{
			tmpSafe = monster.safetyRange;
		}
		float tmpCenterX = this.GetCollisionCenter().x;
		
		float fc = tmpCenterX - ( monster.collision.x * 0.5f + tmpSafe );
		float ft = tmpCenterX + ( monster.collision.x * 0.5f + tmpSafe );
	
		if( x1 < fc || x0 > ft )
		{
			return false;
		}		
		return true;
	}
	
	public virtual Rect GetCollisionRect()
	{
		Rect tmpRect = new Rect();
		
		// The rectangle is stretched by height above and below the collision center, so elevated
		// units can still be crossed by a line.
		float tmpX = monster.collision.x * 0.5f;
		float tmpY = monster.collision.y * 0.5f;
		Vector2 tmpCenter = this.GetCollisionCenter();
		tmpRect.xMin = tmpCenter.x - tmpX;
		tmpRect.xMax = tmpCenter.x + tmpX;
		
		tmpRect.yMin = tmpCenter.y - tmpY - this.height;
		tmpRect.yMax = tmpCenter.y + tmpY + this.height;
		
		return tmpRect;
	}
	
	public override bool IsIntersectionLineToRect( Vector2 tLocatorNow, Vector2 tLocatorPrev )
	{
		Rect tmpRect = this.GetCollisionRect();
		
		Vector2 tmpCrossPoint = new Vector2();
		
		int r = PN_CommonUtility.CollisionLineToRect( tLocatorNow, tLocatorPrev, tmpRect, ref tmpCrossPoint );
		
		// Any crossing found by CollisionLineToRect counts as a hit.
		if( r == 0 )
		{
			return false;
		}
		return true;
	}
	
	public override bool IsCollisionHit( float centerX, float centerY, float width, float height, bool flag )
	{
		// The safety margin only widens the box horizontally, and strict comparisons mean touching
		// edges do not count, unlike the two-point overload.
		float tmpSafe = 0f;
		
		if( !flag )
		{
			tmpSafe = monster.safetyRange;
		}
		float tmpCenterX = this.GetCollisionCenter().x;
		
		float left = tmpCenterX - ( monster.collision.x * 0.5f + tmpSafe );
		float right = tmpCenterX + ( monster.collision.x * 0.5f + tmpSafe );
		
		float tLeft = centerX - width * 0.5f;
		float tRight = centerX + width * 0.5f;
		
		float tmpCenterY = this.GetCollisionCenter().y;
		
		float top = tmpCenterY - monster.collision.y * 0.5f;
		float bottom = tmpCenterY + monster.collision.y * 0.5f;
		
		float tTop = centerY - height * 0.5f;
		float tBottom = centerY + height * 0.5f;
		
	
		if( left < tRight && tLeft < right && top < tBottom && tTop < bottom )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>死亡判定</summary>
	public virtual bool IsDead()
	{
		// 0撃
		if( lifeNow > 0f )
		{
			return false;
		}

		// Life is at most zero here, and while a status sets mZombiFlg the unit stays alive.
		// Otherwise this method performs the whole death: it undoes brainwashing, plays the death
		// animation, scales the figure by size, removes shadow and effect, plays a panned sound,
		// counts the kill, may drop treasure and notifies the owner. It returns true on every such
		// call, so callers switch to STATE_DEAD right after.
		if( mZombiFlg )
		{
			return false;
		}
		if( this.mBrainWashing == true )
        {
            this.site = this.site == (int)GameSys.Game.site._PLAYER ? (int)GameSys.Game.site._ENEMY : (int)GameSys.Game.site._PLAYER;
		}
		PlayAnimation( site == 0 ? mOwner.death_player : mOwner.death_enemy, 1);
		// Sizes up to 2 shrink the figure to half, sizes up to 4 to 0.7, and larger sizes stay at
		// 1.
		if (monster.monsterSize <= 2) {
			figureView.SetScale( 0.5f, 0.5f, 0.1f );
		} else if (monster.monsterSize <= 4) {
			figureView.SetScale( 0.7f, 0.7f, 0.1f );
		} else {
			figureView.SetScale( 1f, 1f, 0.1f );
		}
		
		if( shadowView != null )
		{
			UnityEngine.Object.Destroy( shadowView.gameObject );
			shadowView = null;
		}
		if( effectView != null )
		{
			UnityEngine.Object.Destroy( effectView.gameObject );
			effectView = null;
		}
		
		// Sound pan follows screen x divided by 480.
		Vector2 vec = this.GetScreenLocation();
		if( site == 0 )
		{
			PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Ally_death, 1f, vec.x / 480f );
		}
		else
		{
			PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Enemy_death, 1f, vec.x / 480f );	
		}	
		// A unit with a deck index adds to its side's kill count for that deck slot.
		if( mDeckIndex != -1 )
		{
			mOwner.player[site].mKillUnit[mDeckIndex]++;
		}
        if (this.mOwner.mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING && this.site == 1)
        {
            // Enemy deaths during a wave raise the kill count, give soulBonus to the player and
            // roll for a drop.
            mOwner.kill++;
            mOwner.player[1 - site].GainFlareSoul(monster.soulBonus);
            
            PN_Battle_Drop.DROP_TYPE dtype = mOwner.battleDrop.GetDrop(this.monster.masterId);
    			// A drop of type 0 to 5 creates a treasure at y 440, but only while the treasure
    			// counts add up to less than 5; existing treasures slide left, indexed from the
    			// list count downwards.
    			if( -1 < (int)dtype
    				&& (int)dtype <= 5 )
    			{
    				int rem = 0;
    				for( int i = 0; i < mOwner.treasure.Length; i ++ )
    				{
    					rem += mOwner.treasure[i];
    				}
    				if( rem < 5 )
    				{
						{
							int j = mOwner.mTreasureList.Count;
	        				foreach( PN_Treasure t in mOwner.mTreasureList )
	        				{
								if(t != null)
								{
									Debug.Log( "set left index :" + j  + " / " + mOwner.mTreasureList.Count );
	        					    t.PlayLeftAnimation( mOwner.gameSpeed, j );
								}
								j--;
	        				}
						}
	    				Vector2 position = GetScreenLocationForTreasure();
	    				position.y = 440f;
	    				PN_Treasure tTreasure = new PN_Treasure();
	    				tTreasure.Create( mOwner, (int)dtype, mOwner.mUIUpperView, mOwner.battleDrop.allRewardNum - 1, position );
	    				mOwner.mTreasureList.Add( tTreasure );
					}
    			}
        }
		mOwner.OnUnitDied( mMurdererInfo, this );
		return true;
	}
	
	/// <summary>攻撃応戦の復活処理</summary>
	/// <param name="tAttacker">攻撃者</param>
	/// <param name="tKnockback">ノックバック状態かどうか</param>
	private void Alive( PN_UnitMonster tAttacker, bool tKnockback )
	{
		// IsDestruct and IsCounter return false, so neither branch runs. The destruct branch would
		// hit everything in range and then set life to zero.
		CheckSkillInvocation( (int)PN_UnitMovable.eSkillInvocationType.__DESTRUCT_INVOCATION, tAttacker, tKnockback );

		float rScale = 1f;
		if( IsDestruct( out rScale ) )
		{
			PN_UnitMovable[] tmpUnits =GetAnyTargets( mOwner.mUnitList, rScale );
			if( tmpUnits == null )
			{
				return;
			}
			foreach( PN_UnitMovable target in tmpUnits )
			{
				AttackDamage( target );
			}
			lifeNow = 0f;
			if( IsDead() )
			{
				SetUnitState( STATE_DEAD );
			}
		}
		if( IsCounter() ) // モンスターだけ
		{
			#region 追加
			tAttacker.SetSkillLabelEffect( "カウンターダメージ", 0xffff0000, 0.8f );
			#endregion
			AttackDamage( tAttacker );
		}
	}
	
	
	/// <summary>
	/// スキル発動を確認する
	/// </summary>
	/// <param name="tCase">発動パターンIndex</param>
	/// <param name="tTarget">対象モンスター</param>
	/// <param name="tKnockback"></param>
	/// <returns></returns>
	private bool CheckSkillInvocation( int tCase, PN_UnitMonster tTarget, bool tKnockback )
	{
		// Returns false for enemies and for units at zero life; the call has no other effect.
		if( site == 1 || lifeNow == 0 )
		{
			return false;
		}

		return true;
	}
	
	/// <summary>毒をチェック</summary>
	private float CheckPoison()
	{
		// These hooks return neutral values (0 for poison, 100 percent for the multipliers, false
		// for the Is checks), so callers using them leave values unchanged.
		return 0f;
	}
	
	/// <summary>麻痺をチェック</summary>
	private void CheckParalysis()
	{
	}
	
	/// <summary>移動速度(%)を取得</summary>
	private float GetParalysis() 
	{
		return 100f;
	}	
	
	/// <summary>クリティカル(%)を取得</summary>
	private float GetCritical()
	{
		return 100f;
	}
	
	/// <summary>クリティカルをキャンセル</summary>
	private void CancelCritical()
	{
		criticalRank = -1;
		criticalLevel = -1;
	}
	
	/// <summary>必殺(%)を取得</summary>
	private float GetDesperate()
	{
		return 100f;
	}
	
	/// <summary>必殺をキャンセル</summary>
	private void CancelDesperate() 
	{
		// A desperate strike costs half of max life after the attack but leaves at least 1: life
		// 80 of 200 becomes 1, and life 180 becomes 80.
		if( desperateRank > 0 && desperateLevel > 0 )
		{
			lifeNow -= lifeMax * 0.5f;
			if( lifeNow < 1.0f )
			{
				lifeNow = 1.0f;
			}
		}
		desperateRank = -1;
		desperateLevel = -1;
	}	
	
	/// <summary>長射程攻撃(%)を取得</summary>
	private bool IsLongAttack( out float rScale ) 
	{
		rScale = 1f;
		return false;
	}
	
	/// <summary>長射程攻撃(%)を取得</summary>
	private float GetLongAttack() 
	{
		return 100f;
	}	
	
	/// <summary>長射程攻撃をキャンセル</summary>
	private void CancelLongAttack() 
	{
		longAttackRank = -1;
		longAttackLevel = -1;
	}	

	/// <summary>多段攻撃を取得</summary>
	private bool IsMultiAttack( out float rScale )
	{
		rScale = 1f;
		return false;
	}
	
	/// <summary>多段攻撃(%)を取得</summary>
	private float GetMultiAttack()
	{
		return 100f;
	}
	
	/// <summary>多段攻撃をキャンセル</summary>
	private void CancelMultiAttack()
	{
		multiAttackRank = -1;
		multiAttackLevel = -1;
	}
	
	/// <summary>全方位攻撃を取得</summary>
	private bool IsAllAttack()
	{
		return false;
	}
	
	/// <summary>全方位攻撃(%)を取得</summary>
	private float GetAllAttack()
	{
		return 100f;
	}
	
	/// <summary>全方位攻撃をキャンセル</summary>
	private void CancelAllAttack()
	{
		allAttackRank = -1;
		allAttackLevel = -1;
	}	

	/// <summary>連続攻撃(%)を取得</summary>
	private bool IsDoubleAttack()
	{
		return false;
	}	
	
	/// <summary>連続攻撃(%)をキャンセル</summary>
	private void CancelDoubleAttack()
	{
		// Counts down the remaining extra hits; rank and level are reset once none remain.
		if( doubleAttackCount > 0 )
		{
			doubleAttackCount --;
		}
		if( doubleAttackCount == 0 )
		{
			doubleAttackRank = -1;
			doubleAttackLevel = -1;
		}
	}
	
	/// <summary>自爆を取得</summary>
	private bool IsDestruct( out float rScale )
	{
		rScale = 1f;
		return false;
	}
	
	/// <summary>自爆(%)を取得</summary>
	private float GetDestruct()
	{
		return 100f;
	}	
	
	/// <summary>応援を取得</summary>
	private void SetCheerEffect( int tRank, int tLevel  )
	{
	}

	/// <summary>応援をチェック</summary>
	private void CheckCheer()
	{
	}
	
	/// <summary>攻撃速度(%)を取得</summary>
	private float GetCheer() 
	{
		return 100f;
	}	

	/// <summary>反撃(%)を取得</summary>
	private bool IsCounter()
	{
		return false;
	}	
	
	/// <summary>防衛本能(%)を取得</summary>
	private bool IsDefense() 
	{
		return false;
	}	

	/// <summary>防衛本能(%)を取得</summary>
	private float GetDefense() 
	{
		return 100f;
	}	
	
	/// <summary>行動力(%)を取得</summary>
	private float GetMove()
	{
		return 100f;
	}

    #region 追加(ダメージ継続取得箇所)
    /// <summary>
    /// ダメージ発生系の値
    /// </summary>

    private void CheckDamageOverTime()
	{
		// Counts ticks and applies dotDamage each time the counter reaches dotWait, keeping any
		// remainder. dotWait 60 with dotDamage 5 deals 5 every 60 ticks, dotWait 0 deals it every
		// tick, and dotDamage 0 turns it off.
		if( dotDamage > 0 )
		{
			dotWaitCounter ++;
			if( dotWait <= dotWaitCounter )
			{
				dotWaitCounter -= dotWait;
				if( dotWaitCounter < 0 )
				{
					dotWaitCounter = 0;
				}
				lifeNow -= dotDamage;
				if( lifeNow < 0f )
				{
					lifeNow = 0f;
				}
			}
		}
	}
    #endregion

	private PN_UnitMonster[] GetBehalfTargets( List<PN_Unit> tUnits, float tRange )
	{
		// Collects live same-side monsters, other than this one, whose collision box overlaps
		// ±tRange around this unit's offset position; returns null when there are none. Their
		// offsets are mirrored with this unit's facing sign.
		float position = this.position + monster.offset.x * GetAheadSign();
		float position0 = position - tRange;
		float position1 = position + tRange;
		
		List<PN_UnitMonster> tmpList = new List<PN_UnitMonster>();
		int tmpCount = tUnits.Count;
		
		if( tmpCount > 0 )
		{
			for( int i = 0; i < tmpCount; i ++ )
			{
				if( tUnits[i] is PN_UnitMonster )
				{
					PN_UnitMonster tmpp = tUnits[i] as PN_UnitMonster;
					if( tmpp.mUnitState == PN_Unit.STATE_DISABLE )
					{
						continue;
					}
					if( tmpp != this && tmpp.site == site )
					{
						float tmpCenterX;
						float tmp2, tmp3;
						
						Vector2 tmp4 = tmpp.GetCenterPosition();
						
						tmpCenterX = tmpp.position + tmpp.monster.offset.x * GetAheadSign() + tmp4.x;
	
						tmp2 = tmpCenterX - tmpp.monster.collision.x * 0.5f;
						tmp3 = tmpCenterX + tmpp.monster.collision.x * 0.5f;
	
						if( position1 < tmp2 || position0 > tmp3 )
						{
							continue;
						}
						tmpList.Add( tmpp );
					}
				}
			}
		}
		if( tmpList.Count == 0 )
		{
			return null;		
		}
		return tmpList.ToArray();
	}
	
	public PN_UnitMovable[] GetAnyTargets( List<PN_Unit> tUnitList, bool rangeFlag )
	{
		// false uses the attack range at scale 1; true, the rolling-attack case, uses only half
		// the collision width plus the center part x.
		if( !rangeFlag )
		{
			return GetAnyTargets( tUnitList, 1f );
		}
		else
		{
			return GetAnyTargetsSimple( tUnitList );
		}
	}
		
	public PN_UnitMovable[] GetAnyTargets( List<PN_Unit> tUnitList, float tRangeScale )
	{
		int battleType = monster.battleType;
		// The window runs from the center to front ahead of it: position 100 with offset and
		// center 0, collision 60, attackRange 50, scale 1 and facing +1 give 100 to 180.
		float position = this.position + monster.offset.x * GetAheadSign() + GetCenterPosition().x;
		float front = monster.collision.x * 0.5f + monster.attackRange * tRangeScale;
		float x0, x1;
		
		if( this.GetAheadSign() > 0 )
		{
			x0 = position;
			x1 = position + front;
		}
		else
		{
			x0 = position - front;
			x1 = position;
		}
		return CheckAnyTargets( tUnitList, battleType, x0, x1 );
	}
	
	public PN_UnitMovable[] GetAnyTargetsSimple( List<PN_Unit> tUnitList )
	{
		int battleType = monster.battleType;
		float position = this.position + monster.offset.x * GetAheadSign();
		// This variant adds no attack range.
		float front = monster.collision.x * 0.5f
		+ GetCenterPosition().x;
		float x0, x1;
		
		if( GetAheadSign() > 0 )
		{
			x0 = position;
			x1 = position + front;
		}
		else
		{
			x0 = position - front;
			x1 = position;
		}
		return CheckAnyTargets( tUnitList, battleType, x0, x1 );
	}
	
	public PN_UnitMovable[] CheckAnyTargets( List<PN_Unit> tUnitList, int battleType, float x0, float x1 )
	{
		// Keeps opposing units that overlap x0 to x1 including their safety margin. Disabled or
		// dead monsters, invisible fortresses, and type 3 monsters when the attacker's type is 2
		// or lower are skipped. Returns null, not an empty array, when nothing qualifies.
		List<PN_UnitMovable> tmpList = new List<PN_UnitMovable>();
		int tmpCount = tUnitList.Count;
		
		if( tmpCount > 0 )
		{
			for( int i = 0; i < tmpCount; i ++ )
			{
				if( tUnitList[i] is PN_UnitMovable )
				{
					bool tTargetable;
					PN_UnitMovable tmpp = tUnitList[i] as PN_UnitMovable;
					if( tmpp != this && tmpp.site != site )
					{
						tTargetable = true;
						if( tmpp is PN_UnitMonster )
						{
							PN_UnitMonster tmpm = tmpp as PN_UnitMonster;
							if( tmpp.mUnitState == PN_Unit.STATE_DISABLE )
							{
								tTargetable = false;
							}
							if( tmpp.mUnitState == PN_Unit.STATE_DEAD )
							{
								tTargetable = false;
							}
							if( battleType <= 2
								&& tmpm.monster.battleType == 3 )
							{
								tTargetable = false;
							}
						}
						else if( tmpp is PN_UnitFortress )
						{
							PN_UnitFortress tmpm = (PN_UnitFortress)tmpp;
							if( tmpm.mInvisibleFlg == true )
							{
								tTargetable = false;
							}
						}
						if( tTargetable && tmpp.IsCollisionHit( x0, x1, false ) )
						{
							tmpList.Add( tmpp );
						}
					}
				}
			}
		}
		if( tmpList.Count == 0 )
		{
			return null;		
		}
		return tmpList.ToArray();
	}
	
	/// <summary>最も適正な射程位置の敵のPNUnitを返す</summary>
	public PN_UnitMovable GetLongestTarget( List<PN_Unit> tUnitList, float tRangeScale )
	{
		// Picks the target farthest from this unit's offset position; on ties the first one stays.
		PN_UnitMovable[] tmpUnitArray = GetAnyTargets( tUnitList, tRangeScale );
		
		float position = this.position + monster.offset.x * GetAheadSign();
		float fc;
		int i;
		int to = tmpUnitArray.Length;
		int index = -1;
		float tSafety;
		float tTemp = 0.0f;
		for( i = 0; i < to; i ++ )
		{
			fc = tmpUnitArray[i].GetCollisionCenterX();
			tSafety = fc - position;
			if( tSafety < 0f )
			{
				tSafety = -tSafety;
			}
			if( tSafety > tTemp )
			{
				index = i;
				tTemp = tSafety;
			}
		}
		return tmpUnitArray[index];
	}	

	public PN_UnitMovable[] GetAllTargets( List<PN_Unit> tUnitList )
	{
		// Applies no range or state filter, only the opposing side.
		List<PN_UnitMovable> tmpList = new List<PN_UnitMovable>();
		int tmpCount = tUnitList.Count;
		
		if( tmpCount > 0 )
		{
			for( int i = 0; i < tmpCount; i ++ )
			{
				if( tUnitList[i] is PN_UnitMovable )
				{
					PN_UnitMovable tmpp = tUnitList[i] as PN_UnitMovable;
					if( tmpp != this && tmpp.site != site )
					{
						tmpList.Add( tmpp );
					}
				}
			}
		}
		if( tmpList.Count == 0 )
		{
			return null;		
		}
		
		return tmpList.ToArray();
	}
	
	public PN_UnitMovable IsTarget( List<PN_Unit> tUnitList, out bool rMove, bool rollingAttack )
	{
		// A single candidate wins at once. Otherwise, ignoring fortresses, it keeps those whose
		// safety front is within 2 of the nearest (distances 50, 51 and 60 keep the first two),
		// then prefers battle type 2 if any, then the smallest safetyRange, and takes the first in
		// list order.
		PN_UnitMovable[] tmpArray = GetAnyTargets( tUnitList, rollingAttack );
		if( tmpArray == null )
		{
			rMove = true;
			return null;
		}

		rMove = false;
				
		int i;
		int to = tmpArray.Length;
		if( to == 1 )
		{
			return tmpArray[0];
		}
		else
		{
			float position = this.GetCollisionCenter( true ).x;
			
			float fc, dist;
			
			List<PN_UnitMovable> tmpList = new List<PN_UnitMovable>();
	
			float tSafety = 1000000;
			// まずは相手の一番近い安全判定をしている奴を
			for( i = 0; i < to; i ++ )
			{
				if( tmpArray[i] is PN_UnitFortress )
				{
					continue;
				}
				fc = tmpArray[i].GetSafetyFrontX();
				dist = fc - position;
				
				if( dist < 0f )
				{
					dist = -dist;
				}
			
				if( dist < tSafety )
				{
					tSafety = dist;
				}
			}
		
			for( i = 0; i < to; i ++ )
			{
				if( tmpArray[i] is PN_UnitFortress )
				{
					continue;
				}
				fc = tmpArray[i].GetSafetyFrontX();
				dist = fc - position;
				
				if( dist < 0f )
				{
					dist = -dist;
				}
	
				if( dist <= tSafety + 2f && dist >= tSafety - 2f )
				{
					tmpList.Add( tmpArray[i] );
				}
			}
			
			tmpArray = tmpList.ToArray();
			to = tmpArray.Length;
		
			if( to == 1 )
			{
				return tmpArray[0];
			}
			tmpList.Clear();
	
			for( i = 0; i < to; i ++ )
			{
				if( tmpArray[i] is PN_UnitMonster )
				{
					PN_UnitMonster tmpm = (PN_UnitMonster)tmpArray[i];
					if( tmpm.monster.battleType == 2 )
					{
						tmpList.Add( tmpArray[i] );
					}
				}
			}
			
			if( tmpList.Count == 1 )
			{
				return tmpList[0];
			}
		
			if( tmpList.Count > 0 )
			{
				tmpArray = tmpList.ToArray();
				tmpList.Clear();
			}
			
			to = tmpArray.Length;
			tSafety = 1000000;
	
			for( i = 0; i < to; i ++)
			{
				if( tmpArray[i] is PN_UnitMonster )
				{
					PN_UnitMonster tmpm = (PN_UnitMonster)tmpArray[i];
					
					dist = tmpm.monster.safetyRange;
					
					if( dist < tSafety )
					{
						tSafety = dist;
					}
				}
			}
	
			for( i = 0; i < to; i ++)
			{
				if( tmpArray[i] is PN_UnitMonster )
				{
					PN_UnitMonster tmpm = (PN_UnitMonster)tmpArray[i];
					
					dist = tmpm.monster.safetyRange;
					
					if( dist == tSafety )
					{
						tmpList.Add( tmpArray[i] );
					}
				}
			}
			tmpArray = tmpList.ToArray();
			to = tmpArray.Length;
			
			if( to == 0 )
			{
				return null;
			}
			else if( to == 1 )
			{
				return tmpArray[0];
			}
			else 
			{
				return tmpArray[0];
			}
		}
	}
	
	public bool IsTargetInRange( PN_UnitMovable tTarget )
	{
		// Range check for one target, using the attack range at scale 1 plus the center part x.
		float position = this.position + monster.offset.x * GetAheadSign();
		float front = monster.collision.x * 0.5f + monster.attackRange
		+ GetCenterPosition().x;
		float x0, x1;
		
		if ( GetAheadSign() > 0 )
		{
			x0 = position;
			x1 = position + front;
		} else {
			x0 = position - front;
			x1 = position;
		}
		
		return tTarget.IsCollisionHit( x0, x1, false );
	}
	
	public bool IsTargetAsFortressOrBoss( List<PN_Unit> tUnitList )
	{
		// Looks 1.2 times the attack range ahead and reports whether any opposing fortress or boss
		// is inside.
		float position = this.position + monster.offset.x * GetAheadSign() + GetCenterPosition().x;
		float front = monster.collision.x * 0.5f + monster.attackRange * 1.2f;
		float x0, x1;
		
		if ( GetAheadSign() > 0 )
		{
			x0 = position;
			x1 = position + front;
		} else {
			x0 = position - front;
			x1 = position;
		}
		
		int tmpCount = tUnitList.Count;
		
		if( tmpCount > 0 )
		{
			for( int i = 0; i < tmpCount; i ++ )
			{
				if( tUnitList[i] is PN_UnitMovable )
				{
					PN_UnitMovable tmpp = tUnitList[i] as PN_UnitMovable;
					if( tmpp != this && tmpp.site != site )
					{
						if( tmpp is PN_UnitFortress || tmpp is PN_UnitBoss )
						{
							if( tmpp.IsCollisionHit( x0, x1, false ) )
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}
}
