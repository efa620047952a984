/*
 * Loads monster animations and icon textures, and plays monster animations in UI views. All
 * monster animations share the bundle "Sprites/@Monster", with one folder per monster named
 * "@NNNN/". On the enemy side (site 1) the folder number is the sprite number plus 1000. Create
 * stops only when idle is missing, while CheckResources tries every asset and logs each one it
 * cannot find. Icons come from a separate bundle through LoadTexture, and the static view and
 * balloon helpers work the same way as the boss versions.
 */
using UnityEngine;

/// <summary>
/// モンスターデータ
/// </summary>
public class PN_MonsterSprite
{
#region Path
	/// <summary>
	/// Suffixes appended to the per-monster folder, which already ends in a slash.
	/// </summary>
	private const string mPath_Idle = "Animations/Idle";
	private const string mPath_Walk = "Animations/Walk";
	private const string mPath_Attack = "Animations/Attack";
	private const string mPath_Damage = "Animations/Damage";
	private const string mPath_Stance = "Animations/Stance";
	private const string mPath_Victory = "Animations/Victory";
	private const string mPath_Icon = "Textures/Icon";
#endregion


	/// <summary>
	/// Holds the computed folder number after the site offset, not the raw sprite number.
	/// </summary>
	public int number;
	public SsAnimation idle;
	public SsAnimation walk;
	public SsAnimation attack;
	public SsAnimation damage;
	public SsAnimation stance;
	public SsAnimation victory;
	public Texture2D icon;

	public static PN_MonsterSprite Load(int tNumber, int tSite){
		PN_MonsterSprite item = new PN_MonsterSprite();
		// Returns null only when Create fails, which happens when idle cannot be loaded.
		if(!item.Create(tNumber, tSite))return null;

		return item;
	}
	
	//リソースの存在チェック　主にデバッグで使用
	public static bool CheckMonsterResources(string tName, int tMasterId, int tNumber, int tSite){
		PN_MonsterSprite item = new PN_MonsterSprite();
		// Uses a throwaway instance; the loaded assets are discarded and only the success flag is
		// returned.
		return item.CheckResources(tName, tMasterId, tNumber, tSite);
	}
	
	public bool CheckResources(string tName, int tMasterId, int tNumber, int tSite){
		//キャラクター画像番号を計算で出す
		number = CalculateNumber(tNumber, tSite);
		
		//アセットバンドルのパス
		string folderName = GetAssetBundlePath(number);
		//相対ファイルパス　@0001とか@0002とか
		string assetRelativePath = GetInnerPath(number);
		//デバッグ用、プレイヤーか敵か
		string site = tSite == 0 ? "Player" : "Enemy";
		
		// Every asset is still tried after a failure, so one call logs every missing asset, not
		// just the first.
		bool isSuccess = true;
		
		idle   = PN_Resources.Load(folderName, assetRelativePath + mPath_Idle, typeof(SsAnimation)) as SsAnimation;
		if (idle == null) {
			isSuccess = false;
			Debug.LogWarning("Site=" + site + "|" + tName + "|masterId= " + tMasterId + ":idle is not found");
		}
		walk   = PN_Resources.Load(folderName, assetRelativePath + mPath_Walk, typeof(SsAnimation)) as SsAnimation;
		if (walk == null) {
			isSuccess = false;
			Debug.LogWarning("Site=" + site + "|" + tName + "|masterId= " + tMasterId + ":walk is not found");
		}
		attack = PN_Resources.Load(folderName, assetRelativePath + mPath_Attack, typeof(SsAnimation)) as SsAnimation;
		if (attack == null) {
			isSuccess = false;
			Debug.LogWarning("Site=" + site + "|" + tName + "|masterId= " + tMasterId + ":attack is not found");
		}
		damage = PN_Resources.Load(folderName, assetRelativePath + mPath_Damage, typeof(SsAnimation)) as SsAnimation;
		if (damage == null) {
			isSuccess = false;
			Debug.LogWarning("Site=" + site + "|" + tName + "|masterId= " + tMasterId + ":damage is not found");
		}
		stance = PN_Resources.Load(folderName, assetRelativePath + mPath_Stance, typeof(SsAnimation)) as SsAnimation;
		if (stance == null) {
			isSuccess = false;
			Debug.LogWarning("Site=" + site + "|" + tName + "|masterId= " + tMasterId + ":stance is not found");
		}
		victory= PN_Resources.Load(folderName, assetRelativePath + mPath_Victory, typeof(SsAnimation)) as SsAnimation;
		//attackarryなどがあるのでアニメーションがない場合がある
		if (victory == null) {
			isSuccess = false;
			// A missing victory animation still clears isSuccess, but it is logged as a plain
			// message without site, name or id.
			Debug.Log("victory is not found");
		}
		//敵のアイコンはとりあえず置いてない　プロパティエラー防止のためにプレイヤー限定にしておく
		if (tSite == 0) {
			//テクスチャデータを取得
			icon   = PN_Resources.Load(folderName, assetRelativePath+mPath_Icon, typeof(Texture2D)) as Texture2D;
			// The icon is checked only for site 0 and is read from the monster bundle at
			// "@NNNN/Textures/Icon". Create instead reads the icon from the separate icon bundle
			// through LoadTexture.
			if (icon == null) {
				isSuccess = false;
				Debug.LogWarning("Site=" + site + "|" + tName + "|masterId= " + tMasterId + ":icon is not found");
			}
		}
		
		return isSuccess;
	}
	
	private int CalculateNumber(int tNumber, int tSite){
		int ret = tNumber ;
		if (tSite == 1) {
			// Enemy assets are offset by 1000, so player sprite 25 and enemy sprite 25 use
			// different folders.
			ret += 1000;
		}
		return ret;
	}
	
	/// <summary>
	/// Ignores its argument; every monster shares one bundle and is told apart only by the inner
	/// folder.
	/// </summary>
	private string GetAssetBundlePath( int tNumber ){
		string tmp = string.Empty;
		tmp = "Sprites/@Monster";
		return tmp;
	}
	private string GetInnerPath( int tNumber ){
		string tmp = string.Empty;
		// The trailing slash lets the mPath constants be appended directly, giving for example
		// "@0025/Animations/Walk".
		tmp = "@"+string.Format("{0:D4}",tNumber)+"/";
		return tmp;
	}

	public bool Create( int tNumber, int tSite ){
		number = CalculateNumber(tNumber, tSite);

		string tmp = GetAssetBundlePath(number);
		string tmp2 = GetInnerPath(number);
		idle   = PN_Resources.Load(tmp , tmp2+mPath_Idle   , typeof(SsAnimation)) as SsAnimation;
		if( idle == null )return false;//必ず存在するのでloadに失敗したら強制的にここで終了

		// Once idle loads, the remaining animations may still come back null without making Create
		// fail.
		walk   = PN_Resources.Load(tmp , tmp2+mPath_Walk   , typeof(SsAnimation)) as SsAnimation;
		attack = PN_Resources.Load(tmp , tmp2+mPath_Attack , typeof(SsAnimation)) as SsAnimation;
		damage = PN_Resources.Load(tmp , tmp2+mPath_Damage , typeof(SsAnimation)) as SsAnimation;
		stance = PN_Resources.Load(tmp , tmp2+mPath_Stance , typeof(SsAnimation)) as SsAnimation;
		victory= PN_Resources.Load(tmp , tmp2+mPath_Victory, typeof(SsAnimation)) as SsAnimation;
		//テクスチャデータを取得
		icon   = LoadTexture( tNumber , "Icon" );
		// The icon above was loaded with the raw tNumber, not the offset number, so enemy sprite
		// 25 takes its animations from "@1025" but its icon from "@0025".
		return true;
	}

	public static UnityEngine.Vector2 GetBalloonPosition( ZUIView figureView ){
		SsSprite sprite = figureView.gameObject.GetComponent<SsSprite>();
		SsPart tmp = sprite.GetPart( "balloon" );
		if( tmp == null )return new UnityEngine.Vector2( 0.0f, 0.0f );
		Transform tbl = tmp.CreateTransform();
		// Same as the boss version: (0, 0) when there is no balloon part, and y is negated, so
		// (10, 20) becomes (10, -20).
		return new UnityEngine.Vector2( tbl.localPosition.x, tbl.localPosition.y * -1 );
	}

	public static SsPart GetMonsterBalloon( ZUIView figureView ){
		SsSprite sprite = figureView.gameObject.GetComponent<SsSprite>();
		SsPart tmp = sprite.GetPart( "balloon" );
		if( tmp == null )return null;
		return tmp;
	}
	
	public static ZUIView CreateSpriteView( ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip )
	{
		ZUIView figureView = tParent.AddView<ZUIView>( "SpriteView" );
		SsSprite figure = figureView.gameObject.AddComponent<SsSprite>();
		figure.Animation = null;
		figure.Animation = tAnimation;
		figure.PlayAtStart = false;
		// Negative repeat counts are raised to 0; for example, -1 becomes 0.
		if( tRepeat < 0 ){
			tRepeat = 0;
		}
		figure.PlayCount = tRepeat;
		figure.hFlip = tHFlip;
		figure.vFlip = tVFlip;
		figure.Play();
		figureView.SetDepth( tDepth );
		return figureView;
	}
	
	public static SsAnimation LoadAnimation( int tNumber, string tName){
	
		string tmp = "Sprites/@Monster";
		// No site offset is applied here, so reading an enemy animation needs the already-offset
		// number, for example 1025.
		string tmp2 = "@"+string.Format("{0:D4}",tNumber) + "/Animations/";
		return PN_Resources.Load(tmp, tmp2+tName, typeof(SsAnimation)) as SsAnimation;
	}
	//アイコンのアセットバンドルは特別
	//アイコンのアセットバンドルのパスを返す
	private static string GetAssetBundleIconPath(){
		return "Textures/@MonsterIcon";
	}
	//テクスチャのパスを返す
	private static string GetTextureName(string tName){
		return "Textures/"+tName;
	}
	//アセットバンドル内に含まれる個別アセット名、種類を指定し、アセットハンドルを取得するメソッド
	public static Texture2D LoadTexture(int tNumber, string tName){
		string assetBundlePath = GetAssetBundleIconPath();
		// Sprite 25 and "full" read "@0025/Textures/full" from the bundle "Textures/@MonsterIcon".
		string innerPath = "@"+string.Format("{0:D4}",tNumber) + "/"
			+ GetTextureName(tName);
		return PN_Resources.Load(assetBundlePath, innerPath, typeof(Texture2D)) as Texture2D;
	}

	public static Texture2D LoadIconTexture(int tMasterId)
	{
		// A temporary monster data object is given the master id, and its sprite value is read to
		// get the sprite number for the texture lookup.
		PN_P_MonsterData data = new PN_P_MonsterData();
		data.masterId = tMasterId;
		return LoadTexture( data.sprite , "Icon" );
	}
	
	public static Texture2D LoadFullIconTexture(int tMasterId)
	{
		PN_P_MonsterData data = new PN_P_MonsterData();
		data.masterId = tMasterId;
		return LoadTexture( data.sprite , "full" );
	}
	
	public static Texture2D LoadFullIconTextureBySprite(int tSprite)
	{
		return LoadTexture( tSprite , "full" );
	}

	public delegate bool OnLoadFinishedDelegate( Texture2D tTexture );
	private static OnLoadFinishedDelegate mCallBack;
}
