/*
 * Loads a boss's animations from an asset bundle and plays them in UI views. Load and Create build
 * one bundle path from the boss number, zero-padded to four digits, and fill all eight animation
 * fields from paths inside that bundle; boss 7, for example, reads "Animations/Idle" from
 * "Sprites/Boss/@0007". CreateSpriteView attaches an SsSprite to a new child view, gives it an
 * animation and starts playback. The balloon helpers look up a sprite part named "balloon".
 * LoadAnimation fetches one named animation from the same bundle.
 */
using UnityEngine;

/// <summary>
/// 対ボスのスプライト読込
/// </summary>
public class PN_BossSprite
{
#region Paths
	/// <summary>
	/// Paths inside the boss's bundle, joined unchanged to the bundle path in Create.
	/// </summary>
	private const string mPath_Idle    = "Animations/Idle";
	private const string mPath_Walk    = "Animations/Walk";
	private const string mPath_Attack  = "Animations/Attack";
	private const string mPath_Damage  = "Animations/Damage";
	private const string mPath_Stance  = "Animations/Stance";
	private const string mPath_Victory = "Animations/Victory";
	private const string mPath_Skill   = "Animations/Skill";
	private const string mPath_Death   = "Animations/Death";
#endregion


    /// <summary>
    /// 番号
    /// </summary>
	public int number;

    /// <summary>
    /// 通常時
    /// </summary>
	public SsAnimation idle;

    /// <summary>
    /// 移動時
    /// </summary>
	public SsAnimation walk;

    /// <summary>
    /// 攻撃時
    /// </summary>
	public SsAnimation attack;

    /// <summary>
    /// ダメージ時
    /// </summary>
	public SsAnimation damage;

    /// <summary>
    /// ポーズ時
    /// </summary>
	public SsAnimation stance;

    /// <summary>
    /// 勝利時
    /// </summary>
	public SsAnimation victory;

    /// <summary>
    /// スキル使用時
    /// </summary>
	public SsAnimation skill;

    /// <summary>
    /// 死亡時
    /// </summary>
	public SsAnimation death;

	public PN_BossSprite(){}

    /// <summary>
    /// データをロード
    /// </summary>
	public static PN_BossSprite Load( int tNumber  ){

		PN_BossSprite item = new PN_BossSprite();
		// Create returns true on every path, so Load always returns an instance. A missing asset,
		// or one that is not an SsAnimation (the "as" cast gives null), only leaves that animation
		// field null.
		if( !item.Create( tNumber ) )return null;

		return item;
	}

    /// <summary>
    /// 各アニメーションデータを生成
    /// </summary>
	public bool Create( int tNumber ){
		number = tNumber;
		string tmp = "Sprites/Boss";
		// D4 pads to at least four digits: 12 gives "/@0012", while 12345 stays "/@12345".
		string tmp2 = "/@"+string.Format("{0:D4}",tNumber);
		idle    = PN_Resources.Load(tmp+tmp2, mPath_Idle   , typeof(SsAnimation)) as SsAnimation;
		walk    = PN_Resources.Load(tmp+tmp2, mPath_Walk   , typeof(SsAnimation)) as SsAnimation;
		attack  = PN_Resources.Load(tmp+tmp2, mPath_Attack , typeof(SsAnimation)) as SsAnimation;
		damage  = PN_Resources.Load(tmp+tmp2, mPath_Damage , typeof(SsAnimation)) as SsAnimation;
		stance  = PN_Resources.Load(tmp+tmp2, mPath_Stance , typeof(SsAnimation)) as SsAnimation;
		victory = PN_Resources.Load(tmp+tmp2, mPath_Victory, typeof(SsAnimation)) as SsAnimation;
		skill   = PN_Resources.Load(tmp+tmp2, mPath_Skill  , typeof(SsAnimation)) as SsAnimation;
		death   = PN_Resources.Load(tmp+tmp2, mPath_Death  , typeof(SsAnimation)) as SsAnimation;
		return true;
	}

	public static Vector2 GetBalloonPosition( ZUIView figureView ){
		SsSprite sprite = figureView.gameObject.GetComponent<SsSprite>();
		SsPart tmp = sprite.GetPart( "balloon" );
		// With no balloon part this returns (0, 0), which looks the same as a balloon placed at
		// the origin.
		if( tmp == null )return new Vector2( 0.0f, 0.0f );
		Transform tbl = tmp.CreateTransform();
		// The part's local position comes from a newly created transform, and its y sign is
		// flipped, so local (10, 20) comes back as (10, -20).
		return new Vector2( tbl.localPosition.x, tbl.localPosition.y * -1 );
	}

	public static SsPart GetMonsterBalloon( ZUIView figureView ){
		SsSprite sprite = figureView.gameObject.GetComponent<SsSprite>();
		SsPart tmp = sprite.GetPart( "balloon" );
		// Returns null when the sprite has no "balloon" part, so callers must check for null.
		if( tmp == null )return null;
		return tmp;
	}

    /// <summary>
    /// スプライトビューを生成
    /// </summary>
	public static ZUIView CreateSpriteView( ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip )
	{
		ZUIView figureView = tParent.AddView<ZUIView>( "SpriteView" );
		SsSprite figure = figureView.gameObject.AddComponent<SsSprite>();
		figure.Animation = null;
		figure.Animation = tAnimation;
		// Auto-play is turned off and Play is called below, so playback starts during this call
		// rather than when the component starts.
		figure.PlayAtStart = false;
		// Negative repeat counts are raised to 0 before they go to PlayCount; for example, -3
		// becomes 0.
		if( tRepeat < 0 ){
			tRepeat = 0;
		}
		figure.PlayCount = tRepeat;
		figure.hFlip = tHFlip;
		figure.vFlip = tVFlip;
		figure.Play();
		// Depth is set after playback starts, on the child view rather than on tParent.
		figureView.SetDepth( tDepth );
		return figureView;
	}

    /// <summary>
    /// アニメーションデータを生成
    /// </summary>
	public static SsAnimation LoadAnimation( int tNumber, string tName){
	
		// The name gets a "/Animations/" prefix, with a leading slash, so boss 3 and "Walk" read
		// "/Animations/Walk" from "Sprites/Boss/@0003".
		string tmp = "Sprites/Boss/@"+string.Format("{0:D4}",tNumber);
		tName = "/Animations/"+tName;
		return PN_Resources.Load(tmp, tName, typeof(SsAnimation)) as SsAnimation;
	}

}
