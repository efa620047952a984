/*
 * Loads fortress special ability rows from CSV into a shared static list and indexes them by id.
 * LoadAll runs LoadAllBase, which uses LoadSlow for each row, and then MakeHash; Count returns 0
 * before any load.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_FortressSpecificAbilityTable : PN_MasterDataBase
{
	public int id; // id
	public int category; // 能力分類
	public string name; // 特殊能力名
	public int effect_type; // 効果種別
	/// <summary>
	/// Unlike the float parameter of the castle ability table, this parameter is an int.
	/// </summary>
	public int effect_parameter; // パラメータ
	public int rank; // 開放ランク
	public int invocation_type; // 発動種別
	public string description; // 説明
	public static List<PN_M_FortressSpecificAbilityTable> list;
	public static Dictionary<int,PN_M_FortressSpecificAbilityTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_FortressSpecificAbilityTable> (tName,ref list);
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
		effect_type = tCSV.GetInt (i ["effect_type"]);
		effect_parameter = tCSV.GetInt (i ["effect_parameter"]);
		rank = tCSV.GetInt (i ["rank"]);
		invocation_type = tCSV.GetInt (i ["invocation_type"]);
		description = tCSV.GetString (i ["description"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		// hash is built fresh on each call, and a repeated id makes Add throw ArgumentException.
		hash = new Dictionary<int,PN_M_FortressSpecificAbilityTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			hash.Add (list [i].id, list [i]);
		}
	}

}
