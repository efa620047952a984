/*
 * Loads detail rows for tower defence event campaigns from CSV into a shared static list and
 * builds two dictionaries from it. LoadAll fills list through LoadAllBase, which calls LoadSlow
 * for each row, and then MakeHash builds hash and hashOfIndex. Count gives 0 before any load.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_M_EventTowerDefenceDetail : PN_MasterDataBase
{
	public int id; // id
	/// <summary>
	/// Links the row to an event by value only. The rows of one campaign are found by scanning
	/// list, because both dictionaries are keyed by id.
	/// </summary>
	public int campaign_id; // キャンペーンID
	public int category; // イベント分類
	public int target_type; // 攻略要素種別
	public int target_id; // 攻略要素ID
	public int incremental_rate; // 熱度加成
	public int icon_id; // 図示ID
	public string icon_text; // 図示文字列
	public static List<PN_M_EventTowerDefenceDetail> list;
	public static Dictionary<int,PN_M_EventTowerDefenceDetail> hash;
	/// <summary>
	/// Filled the same way as hash, keyed by id with the first row kept when an id repeats, so both
	/// dictionaries hold the same pairs.
	/// </summary>
	public static Dictionary<int,PN_M_EventTowerDefenceDetail> hashOfIndex;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_EventTowerDefenceDetail> (tName,ref list);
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
		campaign_id = tCSV.GetInt (i ["campaign_id"]);
		category = tCSV.GetInt (i ["category"]);
		target_type = tCSV.GetInt (i ["target_type"]);
		target_id = tCSV.GetInt (i ["target_id"]);
		incremental_rate = tCSV.GetInt (i ["incremental_rate"]);
		icon_id = tCSV.GetInt (i ["icon_id"]);
		icon_text = tCSV.GetString (i ["icon_text"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_EventTowerDefenceDetail> ();
		{
			int max = list.Count;
			for (int i=0; i<max; i++) {
				int tID = list [i].id;
				if (!hash.ContainsKey (tID)) {
					hash.Add (tID, list [i]);
				}
			}
		}
		if (hashOfIndex != null) {
			hashOfIndex.Clear ();
			hashOfIndex = null;
		}
		hashOfIndex = new Dictionary<int,PN_M_EventTowerDefenceDetail> ();
		{
			int max = list.Count;
			for (int i=0; i<max; i++) {
				int tID = list [i].id;
				if (!hashOfIndex.ContainsKey (tID)) {
					hashOfIndex.Add (tID, list [i]);
				}
			}
		}
	}

}
