/*
 * Loads fortress skill rows from CSV into a shared static list and indexes them by id in hash.
 * LoadAll runs LoadAllBase, which calls LoadSlow for each row, and then MakeHash; Count returns 0
 * until a list exists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_FortressSkillData : PN_MasterDataBase
{
	public int id; // id
	public string name; // スキル名
	public int type; // 種別
	/// <summary>
	/// The firing sound and the hit sound are stored as int ids, and nothing in this class resolves
	/// them.
	/// </summary>
	public int attack_se; // 攻撃時効果SE
	public int attack_hit_se; // 攻撃命中時効果SE
	public int effect; // 効果
	public string description; // 説明
	public static List<PN_M_FortressSkillData> list;
	public static Dictionary<int,PN_M_FortressSkillData> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_FortressSkillData> (tName,ref list);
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
		name = tCSV.GetString (i ["name"]);
		type = tCSV.GetInt (i ["type"]);
		attack_se = tCSV.GetInt (i ["attack_se"]);
		attack_hit_se = tCSV.GetInt (i ["attack_hit_se"]);
		effect = tCSV.GetInt (i ["effect"]);
		description = tCSV.GetString (i ["description"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_FortressSkillData> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			// Add is called without a ContainsKey check, so a repeated id throws
			// ArgumentException.
			hash.Add (list [i].id, list [i]);
		}
	}

}
