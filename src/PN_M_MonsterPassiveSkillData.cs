/*
 * Monster passive skill rows are read from a CSV: name, text, type, a gacha priority score, two
 * float parameters and a rank. LoadAll fills the list via LoadSlow and then MakeHash indexes it by
 * id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： モンスターのパッシブスキルマスター
[Serializable]
public class PN_M_MonsterPassiveSkillData : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public string						name;				// スキル名
	public string						description;		// スキル説明文
	public int							type;				// スキルの種類
	public int							score;				// ガチャ排出優先度
	public float						parameter1;			// スキルパラメータ１
	public float						parameter2;			// スキルパラメータ２
	public int							rank;				// スキルの高さ

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_MonsterPassiveSkillData>				list;
	public static Dictionary<int, PN_M_MonsterPassiveSkillData>		hash;

	// インスタンス化
	public PN_M_MonsterPassiveSkillData()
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
		// MakeHash runs only after a non-negative count from the base loader.
		int rCnt = LoadAllBase<PN_M_MonsterPassiveSkillData>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A skill with id zero or below is rejected before its name is read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		name = tCSV.GetString(i["name"]);
		description = tCSV.GetString(i["description"]);
		type = tCSV.GetInt(i["type"]);
		score = tCSV.GetInt(i["score"]);
		// Both parameters are read as plain floats with no range check.
		parameter1 = tCSV.GetFloat(i["parameter1"]);
		parameter2 = tCSV.GetFloat(i["parameter2"]);
		rank = tCSV.GetInt(i["rank"]);

		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_MonsterPassiveSkillData>();
		// Add throws ArgumentException on a repeated id, so skill ids must be unique.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].id, list[i]);
		}
	}
}
