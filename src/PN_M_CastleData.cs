/*
 * Castle level rows come from a CSV: LoadAll has the base loader fill the list through LoadSlow,
 * then MakeHash indexes it. The dictionary is keyed by level rather than id, so a castle's friend,
 * supporter, deck and slot limits are found from the level number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： 城レベルの情報
[Serializable]
public class PN_M_CastleData :	PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							level;						// 城レベル
	public int							friend_count_max;			// 友達の最大登録数
	public int							quest_supporter_count_max;	// クエストに同行できるサポート数
	public int							deck_count_max;				// デッキ最大登録数
	public int							deck_slot_count_max;		// デッキスロット数
	public int							soul_rank;					// 魂のランク（城の周りに配置された魂の数）
	public string						unlock_condition_description;// 解放条件説明文
	public string						description;				// 説明文

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_CastleData>				list;
	public static Dictionary<int, PN_M_CastleData>	hash;

	// インスタンス化
	public PN_M_CastleData()
	{
	}

	// データ数取得
	public static int Count()
	{
		if(list == null) return 0;
		return list.Count;
	}

	// CSV全読み込み
	public static bool LoadAll(string tName)
	{
		// On a negative count from the loader, MakeHash is not run and the previous dictionary
		// stays in place.
		int rCnt = LoadAllBase<PN_M_CastleData>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A row whose id is zero or below is refused before its other columns are read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		level = tCSV.GetInt(i["level"]);
		friend_count_max = tCSV.GetInt(i["friend_count_max"]);
		quest_supporter_count_max = tCSV.GetInt(i["quest_supporter_count_max"]);
		deck_count_max = tCSV.GetInt(i["deck_count_max"]);
		deck_slot_count_max = tCSV.GetInt(i["deck_slot_count_max"]);
		soul_rank = tCSV.GetInt(i["soul_rank"]);
		unlock_condition_description = tCSV.GetString(i["unlock_condition_description"]);
		description = tCSV.GetString(i["description"]);

		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_CastleData>();
		// Dictionary.Add throws ArgumentException on a repeated key, so every row must carry a
		// distinct level. Unlike the tables that check with ContainsKey, nothing here skips
		// duplicates.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].level, list[i]);
		}
	}
}
