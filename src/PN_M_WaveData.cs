/*
 * Holds one battle wave row: its group and order within the group, three AI group numbers, the
 * enemy fortress and soul settings, rewards and background placement. LoadAll reads the CSV
 * through LoadAllBase and keeps rows with a positive id in list, then MakeHash maps each id to its
 * row. Nothing in this class indexes by group_number or wave_number, so finding one group's waves
 * means scanning list.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// ウェーブデータ.
/// </summary>
[System.Serializable]
public class PN_M_WaveData : PN_MasterDataBase
{
	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

	////////////////////////////////////////////////////////////////
	// ■ マスタデータ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// シーケンシャルID.
	/// </summary>
	public int	id;

	/// <summary>
	/// ウェーブグループ番号.
	/// </summary>
	public int	group_number;

	/// <summary>
	/// ウェーブの順番.
	/// </summary>
	public int	wave_number;

	/// <summary>
	/// デフォルトAI情報グループ番号.
	/// </summary>
	public int	default_ai_information_group_number;

	/// <summary>
	/// AIを切り替えるまでの間、使用するデッキ情報のグループID.
	/// </summary>
	public int	manual_ai_infomation_group_number;

	/// <summary>
	/// 自動でAI情報を切り替えるための条件のグループid.
	/// </summary>
	public int	ai_switching_condition_group_number;

	/// <summary>
	/// 敵要塞ID.
	/// </summary>
	public int	enemy_fortress_id;

	/// <summary>
	/// 敵要塞のHPビジュアル用の最大HP.
	/// </summary>
	public int	enemy_fortress_hp;

	/// <summary>
	/// 敵要塞の距離倍率.
	/// </summary>
	public int	enemy_fortress_distance_rate;

	/// <summary>
	/// 敵の魂の増加量.
	/// </summary>
	public int	enemy_soul_gain;
	
	/// <summary>
	/// 敵の魂の最大値.
	/// </summary>
	public int	enemy_soul_max;
	/// <summary>
	/// スキル演出時のゲーム中央位置
	/// </summary>
	public int	center_position;

	/// <summary>
	/// クリア制限時間ボーナス.
	/// </summary>
	public int	clear_limit_time_bonus;

	/// <summary>
	/// このバトルに勝ったときにもらえる経験値.
	/// </summary>
	public int	gain_experience;

	/// <summary>
	/// このバトルに勝ったときにもらえるゲームマネーの数.
	/// </summary>
	public int	gain_game_money;

	/// <summary>
	/// 背景グラフィック.
	/// </summary>
	public int	background_graphic;

	/// <summary>
	/// 背景の表示X位置.
	/// </summary>
	public float		background_display_x;

	/// <summary>
	/// 背景の表示Y位置.
	/// </summary>
	public float		background_display_y;
	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_WaveData> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_WaveData> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_WaveData() {}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		// Returns 0 while list is still null, that is, before the first load.
		if (list == null)
		{
			return 0;
		}

		return list.Count;
	}

	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name='tName'>
	/// CSVのファイル名(拡張子を除いたパス).
	/// </param>
	public static bool LoadAll(string tName) 
	{
		int	r = LoadAllBase<PN_M_WaveData>(tName, ref list);
		// On failure, list is already empty and hash still holds the previous load's entries.
		if (r < 0)
		{
			return false;
		}
		// Runs only after list is filled, since MakeHash reads list.Count without a null check.
		MakeHash();

		return true;
	}

	/// <summary>
	/// CSVを元に構築（遅く正確な方式）.
	/// </summary>
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string,int> i) 
	{
		// An id of 0 or less rejects the row before the rest is read, and LoadSlowAll then leaves
		// it out.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		// Every column below is looked up by header name, and any missing header throws
		// KeyNotFoundException.
		group_number = tCSV.GetInt(i["group_number"]);
		// group_number and wave_number are stored as read. Their order in list is the CSV row
		// order and is not sorted by these values.
		wave_number = tCSV.GetInt(i["wave_number"]);
		default_ai_information_group_number = tCSV.GetInt(i["default_ai_information_group_number"]);
		manual_ai_infomation_group_number = tCSV.GetInt(i["manual_ai_infomation_group_number"]);
		ai_switching_condition_group_number = tCSV.GetInt(i["ai_switching_condition_group_number"]);
		enemy_fortress_id = tCSV.GetInt(i["enemy_fortress_id"]);
		enemy_fortress_hp = tCSV.GetInt(i["enemy_fortress_hp"]);
		enemy_fortress_distance_rate = tCSV.GetInt(i["enemy_fortress_distance_rate"]);
		enemy_soul_gain = tCSV.GetInt(i["enemy_soul_gain"]);
		enemy_soul_max = tCSV.GetInt(i["enemy_soul_max"]);
		center_position = tCSV.GetInt(i["center_position"]);
		clear_limit_time_bonus = tCSV.GetInt(i["clear_limit_time_bonus"]);
		gain_experience = tCSV.GetInt(i["gain_experience"]);
		gain_game_money = tCSV.GetInt(i["gain_game_money"]);
		background_graphic = tCSV.GetInt(i["background_graphic"]);
		// Only the two background positions are fractional and read with GetFloat; all other wave
		// values are integers.
		background_display_x = tCSV.GetFloat(i["background_display_x"]);
		background_display_y = tCSV.GetFloat(i["background_display_y"]);

		return true;
	}

	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		// A new dictionary on every call keeps waves from an earlier load out of the index.
		hash = new Dictionary<int, PN_M_WaveData>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Two rows with the same id make Add throw ArgumentException, leaving hash partly
			// filled.
			hash.Add(list[a].id, list[a]);
		}
	}
}
