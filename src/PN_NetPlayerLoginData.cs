/*
 * Serializable login counter record of a player, with total and consecutive login counts and int
 * timestamps.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerLoginData : PN_NetDataBase
{

	public int id;						//!< ID
	public int player_id;				//!< プレイヤーID

	public int total_login_count;		//!< タイトルログイン回数
	public int continual_login_count;	//!< 連続タイトルログイン回数
	public int last_login_date;			//!< 最終タイトルログイン日（日付基準）

	public int created_at;				//!< 作成日時
	public int updated_at;				//!< 更新日時

}
