/*
 * Plain holder linking two user ids, with per-app and external data kept as untyped dictionaries.
 */
using System.Collections.Generic;

public class PN_SollevikFriendData
{
	public string guid;						//!< ユーザID
	public string friendGuid;						//!< フレンドのユーザID
	public Dictionary<string , object>apps;		//!< アプリ別情報
	public Dictionary<string , object>externals;		//!< 外部連携情報
	public string delDate;						//!< リソース削除日時
}
