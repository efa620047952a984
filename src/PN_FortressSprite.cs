/*
 * Loads a fortress's animations from a per-fortress bundle at "Sprites/Fortress/@NNNN" and plays
 * them in UI views. Fortress numbers below 100 add a two-digit level folder in front of each path,
 * so fortress 5 at level 3 reads "03/Animations/Idle"; numbers of 100 or more ignore the level.
 * Number 9999 loads nothing and leaves every animation null. Load fills six animations, LoadLight
 * fills only idle, and LoadAnimation fetches one animation by name using the same path rules.
 */
using UnityEngine;

/// <summary>
/// 対城スプライトデータ
/// </summary>
public class PN_FortressSprite
{
#region Path
	private const string mPath_Idle  = "Animations/Idle";
	private const string mPath_Attack  = "Animations/Attack";
	private const string mPath_Stop	  = "Animations/Stop";
	private const string mPath_Walk  = "Animations/Walk";
	private const string mPath_Start = "Animations/Start";
	private const string mPath_Break = "Animations/Break";
#endregion

	/// <summary>
	/// Both values are stored before any early return, so a 9999 instance still records its number
	/// and level.
	/// </summary>
	public int number;
	public int level;
    /// <summary>
    /// 待機時
    /// </summary>
	public SsAnimation idle;
    /// <summary>
    /// 崩壊時
    /// </summary>
	public SsAnimation down;
	public SsAnimation move;
    /// <summary>
    /// 攻撃時
    /// </summary>
	public SsAnimation attack;
	public SsAnimation stop;
	public SsAnimation walk;
	public SsAnimation start;
    /// <summary>
    /// 城崩壊時
    /// </summary>
	public SsAnimation Break;

	public PN_FortressSprite(){}

	private static string GetAssetBundlePath( int tNumber ){
		string tmp = string.Empty;
		tmp = "Sprites/Fortress/@"+string.Format("{0:D4}",tNumber);
		return tmp;
	}
	/// <summary>
	/// Always returns an empty string, so inner paths begin with the level folder or with
	/// "Animations/".
	/// </summary>
	private static string GetInnerPath( int tNumber ){
		string tmp = string.Empty;
		tmp = string.Empty;
		return tmp;
	}

    /// <summary>
    /// データをロード
    /// </summary>
	public static PN_FortressSprite Load(int tNumber, int tLevel){

		PN_FortressSprite item = new PN_FortressSprite( );
		// Create returns true on every path, so Load never returns null; missing assets show up
		// only as null animation fields.
		if( !item.Create( tNumber, tLevel ) )return null;

		return item;
	}

    /// <summary>
    /// 各アニメーションデータを生成
    /// </summary>
	public bool Create( int tNumber, int tLevel ){
		number = tNumber;
		level = tLevel;
		// 9999 returns early, before any path is built or any load happens.
		if(tNumber == 9999)return true;
		string tmp = GetAssetBundlePath(tNumber);
		string tmp2 = GetInnerPath(tNumber);
		string tmp3 = string.Empty;
		// Only numbers below 100 have per-level folders; level 12 becomes "12/" and level 3
		// becomes "03/".
		if(tNumber < 100)
		{
			tmp3 = string.Format("{0:D2}",tLevel)+"/";
		}
		// The loads use the bundle path from tmp and the inner path built from tmp2 + tmp3 +
		// constant; for example, fortress 5 at level 3 reads "03/Animations/Idle" from
		// "Sprites/Fortress/@0005".
		idle  = PN_Resources.Load(tmp, tmp2+tmp3+mPath_Idle, typeof(SsAnimation)) as SsAnimation;
		attack= PN_Resources.Load(tmp, tmp2+tmp3+mPath_Attack, typeof(SsAnimation)) as SsAnimation;
		walk  = PN_Resources.Load(tmp, tmp2+tmp3+mPath_Walk, typeof(SsAnimation)) as SsAnimation;
		stop  = PN_Resources.Load(tmp, tmp2+tmp3+mPath_Stop, typeof(SsAnimation)) as SsAnimation;
		start = PN_Resources.Load(tmp, tmp2+tmp3+mPath_Start, typeof(SsAnimation)) as SsAnimation;
		Break = PN_Resources.Load(tmp, tmp2+tmp3+mPath_Break, typeof(SsAnimation)) as SsAnimation;
		return true;
	}

    /// <summary>
    /// 軽量化されたデータをロード
    /// </summary>
	public static PN_FortressSprite LoadLight(int tNumber, int tLevel){

		PN_FortressSprite item = new PN_FortressSprite( );
		if( !item.CreateLight( tNumber, tLevel ) )return null;

		return item;
	}

    /// <summary>
    /// 軽量化されたデータを生成
    /// </summary>
	public bool CreateLight( int tNumber, int tLevel ) {
		// Follows the same path rules as Create but loads only idle, leaving attack, walk, stop,
		// start and Break null.
		number = tNumber;
		level = tLevel;
		if(tNumber == 9999)return true;
		// Uses the number field, which was just set from tNumber, so the path is the same as it
		// would be with tNumber.
		string tmp = GetAssetBundlePath(number);
		string tmp2 = GetInnerPath(number);
		string tmp3 = string.Empty;
		if(tNumber < 100)
		{
			tmp3 = string.Format("{0:D2}",tLevel)+"/";
		}
		idle  = PN_Resources.Load(tmp, tmp2+tmp3+mPath_Idle, typeof(SsAnimation)) as SsAnimation;
		return true;
	}

    /// <summary>
    /// スプライトビューを生成
    /// </summary>
	public static ZUIView CreateSpriteView(ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip)
	{
		ZUIView figureView = tParent.AddView<ZUIView>( "SpriteView" );
		SsSprite figure = figureView.gameObject.AddComponent<SsSprite>();
		figure.Animation = null;
		figure.Animation = tAnimation;
		figure.PlayAtStart = false;
		// Unlike the boss and monster versions, tRepeat is passed through unchanged here, negative
		// values included.
		figure.PlayCount = tRepeat;
		figure.hFlip = tHFlip;
		figure.vFlip = tVFlip;
		figure.Play();
		figureView.SetDepth( tDepth );
		return figureView;
	}

    /// <summary>
    /// アニメーションデータを生成
    /// </summary>
	public static SsAnimation LoadAnimation( int tNumber, int tLevel, string tName){

		string tmp = GetAssetBundlePath( tNumber );
		string tmp2 = GetInnerPath(tNumber);
		string tmp3 = string.Empty;
		if(tNumber < 100)
		{
			tmp3 = string.Format("{0:D2}",tLevel)+"/";
		}
		// Fortress 5, level 12 and "Attack" read "12/Animations/Attack"; fortress 150 reads
		// "Animations/Attack" whatever the level.
		return PN_Resources.Load(tmp, tmp2+tmp3+"Animations/"+tName, typeof(SsAnimation)) as SsAnimation;
	}
}
