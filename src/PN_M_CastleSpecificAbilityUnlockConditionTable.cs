/*
 * Loads unlock-condition rows for castle special abilities from CSV into a shared static list and
 * indexes them by their own id. Each row points to an ability through castle_specific_ability_id,
 * so hash cannot look up conditions by ability; that needs a scan of list. LoadAll fills the list
 * through LoadAllBase, which calls LoadSlow for each row, and then rebuilds hash.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_CastleSpecificAbilityUnlockConditionTable : PN_MasterDataBase
{
	public int id; // id
	public int unlock_condition_type; // 開放条件タイプ
	public int unlock_condition_content; // 開放条件内容
	public int unlock_condition_value; // 開放条件値
	/// <summary>
	/// Holds an id from the special ability table, matched by value only; nothing in this class
	/// checks that such a row exists.
	/// </summary>
	public int castle_specific_ability_id; // 特殊能力id
	public static List<PN_M_CastleSpecificAbilityUnlockConditionTable> list;
	public static Dictionary<int,PN_M_CastleSpecificAbilityUnlockConditionTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_CastleSpecificAbilityUnlockConditionTable> (tName,ref list);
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
		unlock_condition_type = tCSV.GetInt (i ["unlock_condition_type"]);
		unlock_condition_content = tCSV.GetInt (i ["unlock_condition_content"]);
		unlock_condition_value = tCSV.GetInt (i ["unlock_condition_value"]);
		castle_specific_ability_id = tCSV.GetInt (i ["castle_specific_ability_id"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_CastleSpecificAbilityUnlockConditionTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			hash.Add (list [i].id, list [i]);
		}
	}

}
