/*
 * Loads per-level fortress rows from CSV into a shared static list and indexes them by id. Each
 * row ties a fortress_id and a level to stats, two unlock costs, a skill gauge time and four
 * special ability ids. Finding a fortress's row for a given level means scanning list, because
 * hash is keyed only by id. LoadAll calls LoadAllBase, which runs LoadSlow for each row, and then
 * MakeHash.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_FortressLevelInformationTable : PN_MasterDataBase
{
	public int id; // ID
	public int fortress_id; // 要塞ID
	public int level; // レベル
	public string levelup_message; // レベルアップメッセージ
	public int unlock_cost_of_game_money; // シニャー消費コスト
	public int unlock_cost_of_real_money; // 有料トークン消費コスト
	public int hp; // HP
	/// <summary>
	/// The display percentages and the skill gauge time are floats read with GetFloat, while hp and
	/// power stay ints.
	/// </summary>
	public float hp_display_percentage; // HP強さ表示割合
	public int power; // 攻撃力
	public float power_display_percentage; // 攻撃力強さ表示割合
	public float skill_gauge_recovery_time; // スキルゲージ回復必要時間
	/// <summary>
	/// There are four fixed ability slots, each holding an id matched by value. Whether a slot may
	/// be left empty is decided by the data, not here.
	/// </summary>
	public int specific_ability1_id; // 特殊能力1
	public int specific_ability2_id; // 特殊能力2
	public int specific_ability3_id; // 特殊能力3
	public int specific_ability4_id; // 特殊能力4
	public static List<PN_M_FortressLevelInformationTable> list;
	public static Dictionary<int,PN_M_FortressLevelInformationTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_FortressLevelInformationTable> (tName,ref list);
		if (ret < 0) {
			return false;
		}
		MakeHash ();
		return true;
	}

	public override bool LoadSlow (CSVObject tCSV, Dictionary<string,int> i)
	{
		id = tCSV.GetInt (i ["id"]);
		if (id <= 0) {
			return false;
		}
		fortress_id = tCSV.GetInt (i ["fortress_id"]);
		level = tCSV.GetInt (i ["level"]);
		levelup_message = tCSV.GetString (i ["levelup_message"]);
		unlock_cost_of_game_money = tCSV.GetInt (i ["unlock_cost_of_game_money"]);
		unlock_cost_of_real_money = tCSV.GetInt (i ["unlock_cost_of_real_money"]);
		hp = tCSV.GetInt (i ["hp"]);
		hp_display_percentage = tCSV.GetFloat (i ["hp_display_percentage"]);
		power = tCSV.GetInt (i ["power"]);
		power_display_percentage = tCSV.GetFloat (i ["power_display_percentage"]);
		skill_gauge_recovery_time = tCSV.GetFloat (i ["skill_gauge_recovery_time"]);
		specific_ability1_id = tCSV.GetInt (i ["specific_ability1_id"]);
		specific_ability2_id = tCSV.GetInt (i ["specific_ability2_id"]);
		specific_ability3_id = tCSV.GetInt (i ["specific_ability3_id"]);
		specific_ability4_id = tCSV.GetInt (i ["specific_ability4_id"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_FortressLevelInformationTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			hash.Add (list [i].id, list [i]);
		}
	}

}
