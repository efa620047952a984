/*
 * Loads castle unlock-condition rows from CSV into a shared static list and indexes them by id.
 * Several rows may share a castle level, and hash is keyed only by id, so finding the conditions
 * for one level means scanning list. LoadAll runs LoadAllBase, which calls LoadSlow for each row,
 * and then MakeHash.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_CastleUnlockConditionTable : PN_MasterDataBase
{
	public int id; // id
	public int level; // 城level
	public int unlock_condition_type; // 開放条件タイプ
	public int unlock_condition_content; // 開放条件内容
	public int unlock_condition_value; // 開放条件値
	public static List<PN_M_CastleUnlockConditionTable> list;
	public static Dictionary<int,PN_M_CastleUnlockConditionTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_CastleUnlockConditionTable> (tName,ref list);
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
		level = tCSV.GetInt (i ["level"]);
		unlock_condition_type = tCSV.GetInt (i ["unlock_condition_type"]);
		unlock_condition_content = tCSV.GetInt (i ["unlock_condition_content"]);
		unlock_condition_value = tCSV.GetInt (i ["unlock_condition_value"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_CastleUnlockConditionTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			// A repeated id makes Add throw ArgumentException and leaves hash partly built.
			hash.Add (list [i].id, list [i]);
		}
	}

}
