/// <summary>
/// Carries a transfer code and whether it can still be used.
/// </summary>
public class PN_SollevikInheritCodeData
{
	public string guid;	//!< ユーザID
	public string appId;	//!< アプリケーションID
	public string code;	//!< 引き継ぎコード
	public bool available;	//!< この引き継ぎコードを使用した引き継ぎが可能かどうか
}
