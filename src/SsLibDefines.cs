// __ssupro_ignore_issue__

/// <summary>
/// SSアニメーションバージョン
/// </summary>
public enum SsAnimeFormatVersion
{
	/// <summary>Ver1.0</summary>
	V100 = 0x00010070,
    /// <summary>
    /// Each version is packed as hex digits, for example 0x00032000 for 3.20.
    /// </summary>
    V199 = 0x00019900,
    V200 = 0x00020000,
	V300 = 0x00030000,
	V315 = 0x00031500,
	V320 = 0x00032000,
	V332 = 0x00033200,
    V400 = 0x00040000,
}
/// <summary>
/// 情報取得を試みた属性の最終状態　その他もろもろ
/// </summary>
public enum SsInheritanceType
{
	/// <summary>
	/// Num is a count of members, not a real type.
	/// </summary>
	Parent,		//継承形式:親ステータスを継承
	Self,		//継承形式: 自身のステータスを使用
	Num,		//数
};
/// <summary>再生時のカラーブレンド方法</summary>
public enum SsColorBlendOperation
{
	/// <summary>
	/// Num marks the number of operations and is not a valid blend.
	/// </summary>
	Non = 0,	//何もしない
	Mix,		//混ぜる
	Mul,		//乗算
	Add,		//加算
	Sub,		//減算
	Num,		//数
};
/// <summary>カラーブレンド対象(再生時)</summary>
public enum SsColorBlendTarget
{
	/// <summary>
	/// Num gives the count of targets.
	/// </summary>
	None = 0,	//なし
	Overall,	//単体
	Vertex,		//頂点
	Num,		//数
};
/// <summary>再生時のアルファブレンド方法</summary>
public enum SsAlphaBlendOperation
{
	/// <summary>
	/// Num is a count of members only.
	/// </summary>
	Non = 0,	//何もしない
	Mix,		//混ぜる
	Mul,		//乗算
	Add,		//加算
	Sub,		//減算
	Num,		//数
};

/// <summary>アニメ再生方向</summary>
public enum SsAnimePlayDirection {
    /// <summary>
    /// The values are explicit, from 0 to 3.
    /// </summary>
    Forward      = 0, //0. 順再生
    Reverse      = 1, //1. 逆再生
    RoundTrip    = 2, //2. 往復
    ReverseRoundTrip = 3, //3. 逆往復
};
