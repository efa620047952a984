/*
 * Plain holder for an app profile: user id, app id, level, nickname and a list of status
 * parameters.
 */
using UnityEngine;
using Sollevik;
using System.Collections.Generic;

public class PN_SollevikAppProfileData
{
	public string guid;				//!< ユーザID
	public string appId;			//!< アプリケーションID
	public string level;			//!< OpenSocial:レベル
	public string nickname;			//!< OpenSocial:ニックネーム
	public List<PN_SollevikParamData> _params;			//!< ステータスパラメータ
}
