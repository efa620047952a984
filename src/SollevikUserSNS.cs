/*
 * Holds one SNS link for a user: provider, external id, nickname, credentials and profile. The
 * nested credential object and both dictionaries are created up front, so StoreResponseData can
 * write token and secret directly.
 */
using System.Collections.Generic;

public class PN_SollevikCredentialData
{
	public string token;	//!< トークン
	public string secret;	//!< シークレット
}

public class PN_SollevikUserSNSData
{
	public string guid;				//!< ユーザID
	public string provider;			//!< プロバイダ
	public string externalUid;		//!< 外部サービスのユーザID
	public string nickname;			//!< ニックネーム
	public PN_SollevikCredentialData credentialsObj = new PN_SollevikCredentialData();	//!< 認証情報
	public string delDate;			//!< 削除日時
	public Dictionary<string , object> profile		= new Dictionary<string , object> ();	//!< プロフィール
	public Dictionary<string , object> credential	= new Dictionary<string , object> ();	//!< 認証情報
}
