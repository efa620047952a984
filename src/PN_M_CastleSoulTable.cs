/*
 * Loads castle soul rows from CSV into a shared static list and indexes them by rank rather than
 * by id. LoadAll hands each row to LoadSlow through LoadAllBase and then rebuilds hash with
 * MakeHash, and Count reports the list size, or 0 before any load. Each row carries ten per-level
 * values for three series: cost, flare soul max and flare soul create rate. Every value is its own
 * field read from its own column.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_CastleSoulTable : PN_MasterDataBase
{
	public int id; // id
	public int rank; // 灵魂等级
	/// <summary>
	/// The per-level fields below run from Lv1 to Lv10 only, so no field in this class holds a
	/// value for a level above 10.
	/// </summary>
	public int level_max; // 灵魂级别MAX
	public int initial_point; // 開始ポイント
	/// <summary>
	/// There is no array here, so code that wants the cost for level n must pick the matching field
	/// by name, for example need_cost_for_level_3 for n = 3.
	/// </summary>
	public int need_cost_for_level_1; // 消費コストLv1
	public int need_cost_for_level_2; // 消費コストLv2
	public int need_cost_for_level_3; // 消費コストLv3
	public int need_cost_for_level_4; // 消費コストLv4
	public int need_cost_for_level_5; // 消費コストLv5
	public int need_cost_for_level_6; // 消費コストLv6
	public int need_cost_for_level_7; // 消費コストLv7
	public int need_cost_for_level_8; // 消費コストLv8
	public int need_cost_for_level_9; // 消費コストLv9
	public int need_cost_for_level_10; // 消費コストLv10
	/// <summary>
	/// Flare soul maxima follow the same one-field-per-level layout as the costs above.
	/// </summary>
	public int flare_soul_max_of_level_1; // 最大火炎灵魂Lv1
	public int flare_soul_max_of_level_2; // 最大火炎灵魂Lv2
	public int flare_soul_max_of_level_3; // 最大火炎灵魂Lv3
	public int flare_soul_max_of_level_4; // 最大火炎灵魂Lv4
	public int flare_soul_max_of_level_5; // 最大火炎灵魂Lv5
	public int flare_soul_max_of_level_6; // 最大火炎灵魂Lv6
	public int flare_soul_max_of_level_7; // 最大火炎灵魂Lv7
	public int flare_soul_max_of_level_8; // 最大火炎灵魂Lv8
	public int flare_soul_max_of_level_9; // 最大火炎灵魂Lv9
	public int flare_soul_max_of_level_10; // 最大火炎灵魂Lv10
	/// <summary>
	/// Creation rates are ints taken straight from the CSV, and their scale is not set anywhere in
	/// this class.
	/// </summary>
	public int flare_soul_create_rate_of_level_1; // 发生率Lv1
	public int flare_soul_create_rate_of_level_2; // 发生率Lv2
	public int flare_soul_create_rate_of_level_3; // 发生率Lv3
	public int flare_soul_create_rate_of_level_4; // 发生率Lv4
	public int flare_soul_create_rate_of_level_5; // 发生率Lv5
	public int flare_soul_create_rate_of_level_6; // 发生率Lv6
	public int flare_soul_create_rate_of_level_7; // 发生率Lv7
	public int flare_soul_create_rate_of_level_8; // 发生率Lv8
	public int flare_soul_create_rate_of_level_9; // 发生率Lv9
	public int flare_soul_create_rate_of_level_10; // 发生率Lv10
	/// <summary>
	/// Shared by every instance and filled by LoadAll; before any load it is null, which Count
	/// turns into 0.
	/// </summary>
	public static List<PN_M_CastleSoulTable> list;
	/// <summary>
	/// Keyed by rank, not by id, so a lookup here takes a rank value.
	/// </summary>
	public static Dictionary<int,PN_M_CastleSoulTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_CastleSoulTable> (tName,ref list);
		if (ret < 0) {
			return false;
		}
		MakeHash ();
		return true;
	}

	public override bool LoadSlow (CSVObject tCSV, Dictionary<string,int> i)
	{
		// A non-positive id rejects the row before any other column is read. A column name missing
		// from i makes the dictionary indexer throw KeyNotFoundException.
		id = tCSV.GetInt (i ["id"]);
		if (id <= 0) {
			return false;
		}
		rank = tCSV.GetInt (i ["rank"]);
		level_max = tCSV.GetInt (i ["level_max"]);
		initial_point = tCSV.GetInt (i ["initial_point"]);
		need_cost_for_level_1 = tCSV.GetInt (i ["need_cost_for_level_1"]);
		need_cost_for_level_2 = tCSV.GetInt (i ["need_cost_for_level_2"]);
		need_cost_for_level_3 = tCSV.GetInt (i ["need_cost_for_level_3"]);
		need_cost_for_level_4 = tCSV.GetInt (i ["need_cost_for_level_4"]);
		need_cost_for_level_5 = tCSV.GetInt (i ["need_cost_for_level_5"]);
		need_cost_for_level_6 = tCSV.GetInt (i ["need_cost_for_level_6"]);
		need_cost_for_level_7 = tCSV.GetInt (i ["need_cost_for_level_7"]);
		need_cost_for_level_8 = tCSV.GetInt (i ["need_cost_for_level_8"]);
		need_cost_for_level_9 = tCSV.GetInt (i ["need_cost_for_level_9"]);
		need_cost_for_level_10 = tCSV.GetInt (i ["need_cost_for_level_10"]);
		flare_soul_max_of_level_1 = tCSV.GetInt (i ["flare_soul_max_of_level_1"]);
		flare_soul_max_of_level_2 = tCSV.GetInt (i ["flare_soul_max_of_level_2"]);
		flare_soul_max_of_level_3 = tCSV.GetInt (i ["flare_soul_max_of_level_3"]);
		flare_soul_max_of_level_4 = tCSV.GetInt (i ["flare_soul_max_of_level_4"]);
		flare_soul_max_of_level_5 = tCSV.GetInt (i ["flare_soul_max_of_level_5"]);
		flare_soul_max_of_level_6 = tCSV.GetInt (i ["flare_soul_max_of_level_6"]);
		flare_soul_max_of_level_7 = tCSV.GetInt (i ["flare_soul_max_of_level_7"]);
		flare_soul_max_of_level_8 = tCSV.GetInt (i ["flare_soul_max_of_level_8"]);
		flare_soul_max_of_level_9 = tCSV.GetInt (i ["flare_soul_max_of_level_9"]);
		flare_soul_max_of_level_10 = tCSV.GetInt (i ["flare_soul_max_of_level_10"]);
		flare_soul_create_rate_of_level_1 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_1"]);
		flare_soul_create_rate_of_level_2 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_2"]);
		flare_soul_create_rate_of_level_3 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_3"]);
		flare_soul_create_rate_of_level_4 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_4"]);
		flare_soul_create_rate_of_level_5 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_5"]);
		flare_soul_create_rate_of_level_6 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_6"]);
		flare_soul_create_rate_of_level_7 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_7"]);
		flare_soul_create_rate_of_level_8 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_8"]);
		flare_soul_create_rate_of_level_9 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_9"]);
		flare_soul_create_rate_of_level_10 = tCSV.GetInt (i ["flare_soul_create_rate_of_level_10"]);
		return true;
	}

	public static void MakeHash ()
	{
		// The old dictionary is cleared before it is dropped, so any caller still holding it sees
		// it empty.
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int, PN_M_CastleSoulTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			// Add has no ContainsKey check, so two rows with the same rank make it throw
			// ArgumentException, leaving hash with only the rows before the repeat.
			hash.Add (list [i].rank, list [i]);
		}
	}

}
