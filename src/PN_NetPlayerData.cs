/*
 * Serializable player profile: identity, level, the two energy values each with a last used time,
 * both currencies, social point and device platform details. PN_NetCommonResponseParameter fills
 * one from the response's player object.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerData : PN_NetDataBase
{
	public int id;
	public string name;

	public string sollevik_user_id;
	public int level;
	public int quest_energy;
	public int quest_energy_last_used_time;
	public int raid_energy;
	public int raid_energy_last_used_time;
	public int game_money;
	public int real_money;	//!< プレミアム通貨
	public int quest_energy_recovery_interval_time;
	public int social_point;
	public string platform;	//!< プラットフォーム名
	public string platform_version;	//!< プラットフォームバージョン
	public string platform_manufacturer;	//!< メーカー
	public string platform_machine;	//!< モデル
	public int created_at;	//!< 作成日時
}
