/*
 * Draw weights per rank are read from a CSV. LoadAll fills the list via LoadSlow, and MakeHash
 * keys the rows by rank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： モンスター排出比率テーブル
[Serializable]
public class PN_M_MonsterWeightTable : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							rank;			// ランク
	public float						weight;			// 排出比率（任意の数値。内部で比率を計算する）

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_MonsterWeightTable>					list;
	public static Dictionary<int, PN_M_MonsterWeightTable>		hash;

	// インスタンス化
	public PN_M_MonsterWeightTable()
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
		// MakeHash is skipped when the base loader returns a negative count.
		int rCnt = LoadAllBase<PN_M_MonsterWeightTable>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A row with id zero or less is refused before its rank and weight are read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		rank = tCSV.GetInt(i["rank"]);
		// The weight is stored as read; no ratio is computed here.
		weight = tCSV.GetFloat(i["weight"]);
		
		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_MonsterWeightTable>();
		// Add throws ArgumentException on a repeated rank, so each rank needs its own row.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].rank, list[i]);
		}
	}
}
