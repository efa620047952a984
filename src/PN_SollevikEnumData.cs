#region ENISHAPI用EnumData
/// <summary>
/// 連携結果の種別.
/// </summary>
public enum PN_SollevikResult
{
    /// <summary>
    /// The values are explicit and do not follow declaration order. Doing is 0 and Unknown is -1.
    /// </summary>
    Succeed = 1,	// 連携成功
    Cancel  = 2,	// 連携キャンセル
    Error   = 3,	// 連携エラー
    Doing   = 0,	// 処理中
    Unknown = -1	// 不明
}

/// <summary>
/// 通知方法の種別.
/// ビットフラグになってますので、通知したい方法をOrして指定して下さい.
/// </summary>
public enum PN_SollevikRemoteNotificationType
{
	/// <summary>
	/// These are bit flags. Combine them with OR, for example Alert | Sound = 5.
	/// </summary>
	None	= 0,	// 通知なし
	Alert	= 1,	// 音つきアラート
	Bagdge	= 2,	// アイコンにバッヂ
	Sound	= 4,	// 音のみ
}
#endregion	ENISHAPI用EnumData
