/*
 * Loads tower defence event rows from CSV into a shared static list and indexes them twice by id,
 * in hash and in hashOfIndex. MakeHash builds both and keeps the first row when an id repeats.
 * LoadAll calls LoadAllBase, which uses LoadSlow for each row, before MakeHash.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_M_Event_TowerDefence : PN_MasterDataBase
{
	public int id; // id
	public string name; // イベント名称
	public int category; // イベント分類
	public int banner_graphic; // イベントバナー
	/// <summary>
	/// Read with GetBoolean; how the CSV text maps to true or false is decided by CSVObject.
	/// </summary>
	public bool enable_flag; // 有効フラグ
	/// <summary>
	/// The start and end times are read as plain ints. Nothing in this class compares them with the
	/// clock or checks that the end comes after the start.
	/// </summary>
	public int start_unixtime; // 開始時間
	public int end_unixtime; // 終了時間
	public static List<PN_M_Event_TowerDefence> list;
	public static Dictionary<int,PN_M_Event_TowerDefence> hash;
	public static Dictionary<int,PN_M_Event_TowerDefence> hashOfIndex;

	public static int Count ()
	{
		if (list == null) {
			return 0;
		}
		return list.Count;
	}

	public static bool LoadAll (string tName)
	{
		int ret = LoadAllBase<PN_M_Event_TowerDefence> (tName,ref list);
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
		category = tCSV.GetInt (i ["category"]);
		banner_graphic = tCSV.GetInt (i ["banner_graphic"]);
		enable_flag = tCSV.GetBoolean (i ["enable_flag"]);
		start_unixtime = tCSV.GetInt (i ["start_unixtime"]);
		end_unixtime = tCSV.GetInt (i ["end_unixtime"]);
		return true;
	}

	public static void MakeHash ()
	{
		if (hash != null) {
			hash.Clear ();
			hash = null;
		}
		hash = new Dictionary<int,PN_M_Event_TowerDefence> ();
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
		hashOfIndex = new Dictionary<int,PN_M_Event_TowerDefence> ();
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
