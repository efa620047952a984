/*
 * Item master rows are read from a CSV: name, category tag, resource id, effect kind and amount, a
 * transfer flag and a description. LoadAll fills the list through LoadSlow and, only when the base
 * loader reports success, MakeHash indexes the rows by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： アイテムマスター
[Serializable]
public class PN_M_ItemData : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public string						name;						// アイテム名
	public int							category;					// アイテム種別(タグ)
	public int							resource_identifer;			// リソースID
	public int							effect_type;				// 効果の種類
	public int							effect_point;				// 効果値
	public bool							transferable_flag;			// 転送可フラグ
	public string						description;				// 説明文

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_ItemData>					list;
	public static Dictionary<int, PN_M_ItemData>		hash;

	// インスタンス化
	public PN_M_ItemData()
	{
	}

	// データ数取得
	public static int Count()
	{
		// Before LoadAll has run, list is null and the count is 0.
		if(list == null) return 0;
		return list.Count;
	}

	// CSV全読み込み
	public static bool LoadAll(string tName)
	{
		int rCnt = LoadAllBase<PN_M_ItemData>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// Rows with id zero or below are refused before the other columns are read; what happens
		// to a refused row is up to the base loader.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		name = tCSV.GetString(i["name"]);
		category = tCSV.GetInt(i["category"]);
		resource_identifer = tCSV.GetInt(i["resource_identifer"]);
		effect_type = tCSV.GetInt(i["effect_type"]);
		effect_point = tCSV.GetInt(i["effect_point"]);
		transferable_flag = tCSV.GetBoolean(i["transferable_flag"]);
		description = tCSV.GetString(i["description"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_ItemData>();
		// Add throws ArgumentException on a repeated id, so item ids must be unique.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].id, list[i]);
		}
	}
}
