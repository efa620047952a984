/*
 * Loads castle special ability rows from CSV into a shared static list and indexes them by id in
 * hash. LoadAll runs LoadSlow for each row through LoadAllBase and then calls MakeHash, and Count
 * returns 0 before any load.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_CastleSpecificAbilityTable : PN_MasterDataBase
{
	public int id; // id
	public int category; // 能力分類
	public string name; // 特殊能力名
	public int type; // 種別
	public int icon_graphic; // 技能图标
	public float parameter; // 参数
	public int rank; // 开放等级
	public string description; // 说明
	public static List<PN_M_CastleSpecificAbilityTable> list;
	public static Dictionary<int,PN_M_CastleSpecificAbilityTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_CastleSpecificAbilityTable> (tName,ref list);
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
		category = tCSV.GetInt (i ["category"]);
		name = tCSV.GetString (i ["name"]);
		type = tCSV.GetInt (i ["type"]);
		icon_graphic = tCSV.GetInt (i ["icon_graphic"]);
		// parameter is the only float column and is read with GetFloat; the other columns are ints
		// or strings.
		parameter = tCSV.GetFloat (i ["parameter"]);
		rank = tCSV.GetInt (i ["rank"]);
		description = tCSV.GetString (i ["description"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_CastleSpecificAbilityTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			// There is no duplicate check, so a repeated id makes Add throw ArgumentException
			// partway through the rebuild.
			hash.Add (list [i].id, list [i]);
		}
	}

}
