/*
 * Numeric game settings, each an id and a float parameter, are read from a CSV into the list.
 * MakeHash indexes them by id, and the first row wins on a repeated id. GetParameter does not use
 * that dictionary; it reads the list by position, with the enum value as the index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： ゲーム設定摘要計数
public class PN_M_GameConfigData : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public float						parameter;

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_GameConfigData>					list;
	public static Dictionary<int, PN_M_GameConfigData>		hash;

	// インスタンス化
	public PN_M_GameConfigData()
	{
	}

	// 指定番号の情報をゲットする
	public static float GetParameter(eGameConfigType tType)
	{
		// Values from 0 to Count minus 1 read that position, and anything at or above Count yields
		// 0.0f. With 5 rows, type value 7 returns 0.0f, while value 2 returns the third row's
		// parameter whatever that row's id is.
		int rID = (int)tType;
		if(rID >= list.Count) return 0.0f;

		return list[rID].parameter;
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
		int rCnt = LoadAllBase<PN_M_GameConfigData>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A row with id zero or below is refused before its parameter is read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		parameter = tCSV.GetFloat(i["parameter"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_GameConfigData>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			int findKey = list[i].id;
			if(hash.ContainsKey(findKey) == false) hash.Add(findKey, list[i]);
		}
	}
}
