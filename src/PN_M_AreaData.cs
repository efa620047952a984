/*
 * Loads area master rows from a CSV and keeps them in one static list with two lookups over it.
 * LoadAll has the base loader fill the list through LoadSlow, one instance per row. It then calls
 * MakeHash, which builds hash keyed by id and hashOfIndex keyed by the area number in index. Both
 * lookups keep the first row for a key and ignore later rows with the same key. LoadAll must have
 * succeeded before either dictionary is read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： エリアの情報
[Serializable]
public class PN_M_AreaData :	PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							index;						// エリア番号
	public string						name;						// エリア名
	public int							open_condition_area_id;		// エリア開放条件あるいは帰属する親エリアのエリア番号
	public int							background_graphic;			// 背景グラフィック
	public int							title_graphic;				// エリアタイトルグラフィック
	public bool							open_enable_flag;			// エリア開放可能状態フラグ
	public string						end_flash_file_name;		// エリア終了時に再生するフラッシュファイル名
	public string						download_tag;				// ダウンロードタグ
	public int							start_unixtime;				// 開始日時
	public int							end_unixtime;				// 終了日時

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_AreaData>					list;

	// データ保持ハッシュ
	public static Dictionary<int, PN_M_AreaData>		hash;
	public static Dictionary<int, PN_M_AreaData>		hashOfIndex;

	// インスタンス化
	public PN_M_AreaData()
	{
	}

	// データ数取得
	public static int Count()
	{
		// Count gives 0 before any load, so it does not fail on the null list.
		if(list == null) return 0;
		return list.Count;
	}

	// CSV全読み込み
	public static bool LoadAll(string tName)
	{
		// A negative count from the base loader means failure, so MakeHash is skipped and hash and
		// hashOfIndex keep what they held before.
		int rCnt = LoadAllBase<PN_M_AreaData>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// An id of zero or less rejects the row as a column error before any other column is read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		index = tCSV.GetInt(i["index"]);
		name = tCSV.GetString(i["name"]);
		open_condition_area_id = tCSV.GetInt(i["open_condition_area_id"]);
		background_graphic = tCSV.GetInt(i["background_graphic"]);
		title_graphic = tCSV.GetInt(i["title_graphic"]);
		open_enable_flag = tCSV.GetBoolean(i["open_enable_flag"]);
		end_flash_file_name = tCSV.GetString(i["end_flash_file_name"]);
		download_tag = tCSV.GetString(i["download_tag"]);
		start_unixtime = tCSV.GetInt(i["start_unixtime"]);
		end_unixtime = tCSV.GetInt(i["end_unixtime"]);

		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		// The old dictionary is emptied and dropped, so a reload never mixes in entries from an
		// earlier list.
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_AreaData>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			int findKey = list[i].id;
			if(hash.ContainsKey(findKey) == false) hash.Add(findKey, list[i]);
		}

		if(hashOfIndex != null) { hashOfIndex.Clear(); hashOfIndex = null; }

		// ハッシュ
		hashOfIndex = new Dictionary<int, PN_M_AreaData>();

		// Rows sharing an index resolve to the earlier one in list order; rows with ids 3 and 8
		// both at index 1 leave id 3 under key 1.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			int findKey = list[i].index;
			if(hashOfIndex.ContainsKey(findKey) == false) hashOfIndex.Add(findKey, list[i]);
		}
	}
}
