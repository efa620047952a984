/*
 * Holds castle reward rows read from CSV. LoadAll fills the shared static list through
 * LoadAllBase, which calls LoadSlow for each row, and then MakeHash indexes the rows by id. Count
 * reads the list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_CastleRewardTable : PN_MasterDataBase
{
	public int id; // id
	public int level; // 城level
	public int resource_type; // 報酬タイプ
	public string resource_content; // 報酬内容
	public int resource_value; // 報酬値
	public static List<PN_M_CastleRewardTable> list;
	public static Dictionary<int,PN_M_CastleRewardTable> hash;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_CastleRewardTable> (tName,ref list);
		if (ret < 0) {
			return false;
		}
		// MakeHash runs only after a successful load, so a failed load leaves hash as it was.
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
		resource_type = tCSV.GetInt (i ["resource_type"]);
		resource_content = tCSV.GetString (i ["resource_content"]);
		resource_value = tCSV.GetInt (i ["resource_value"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_CastleRewardTable> ();
		int max = list.Count;
		for (int i=0; i<max; i++) {
			int tID = list [i].id;
			// When an id repeats, the first row in list wins and the later ones are skipped; with
			// ids 3, 3 only the first row is kept.
			if (!hash.ContainsKey (tID)) {
				hash.Add (tID, list [i]);
			}
		}
	}

}
