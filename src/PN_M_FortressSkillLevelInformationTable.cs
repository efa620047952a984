/*
 * Loads per-level parameter rows for fortress skills from CSV into a shared static list and
 * indexes them by row id. Each row pairs a skill_id and a level with five generic int and five
 * generic float parameters, whose meaning is left to the code that reads them. LoadAll calls
 * LoadAllBase, which runs LoadSlow for each row, and then MakeHash; Count returns 0 before any
 * load.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_FortressSkillLevelInformationTable : PN_MasterDataBase
{
	public int id; // id
	/// <summary>
	/// Links to a skill row by value. The parameters for one skill at one level are found by
	/// scanning list for a matching skill_id and level, because hash uses only id.
	/// </summary>
	public int skill_id; // スキルID
	public int level; // 強化Lv
	public int parameter_int1; // int値1
	public int parameter_int2; // int値2
	public int parameter_int3; // int値3
	public int parameter_int4; // int値4
	public int parameter_int5; // int値5
	public float parameter_float1; // float値1
	public float parameter_float2; // float値2
	public float parameter_float3; // float値3
	public float parameter_float4; // float値4
	public float parameter_float5; // float値5
	public static List<PN_M_FortressSkillLevelInformationTable> list;
	public static Dictionary<int,PN_M_FortressSkillLevelInformationTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_FortressSkillLevelInformationTable> (tName,ref list);
		if (ret < 0) {
			return false;
		}
		MakeHash ();
		return true;
	}

	public override bool LoadSlow (CSVObject tCSV, Dictionary<string,int> i)
	{
		// Rejects the row when id is 0 or negative, before any other column is read.
		id = tCSV.GetInt (i ["id"]);
		if (id <= 0) {
			return false;
		}
		skill_id = tCSV.GetInt (i ["skill_id"]);
		level = tCSV.GetInt (i ["level"]);
		parameter_int1 = tCSV.GetInt (i ["parameter_int1"]);
		parameter_int2 = tCSV.GetInt (i ["parameter_int2"]);
		parameter_int3 = tCSV.GetInt (i ["parameter_int3"]);
		parameter_int4 = tCSV.GetInt (i ["parameter_int4"]);
		parameter_int5 = tCSV.GetInt (i ["parameter_int5"]);
		parameter_float1 = tCSV.GetFloat (i ["parameter_float1"]);
		parameter_float2 = tCSV.GetFloat (i ["parameter_float2"]);
		parameter_float3 = tCSV.GetFloat (i ["parameter_float3"]);
		parameter_float4 = tCSV.GetFloat (i ["parameter_float4"]);
		parameter_float5 = tCSV.GetFloat (i ["parameter_float5"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_FortressSkillLevelInformationTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			hash.Add (list [i].id, list [i]);
		}
	}

}
