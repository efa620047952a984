/*
 * One float correction per battle type is read from a CSV. LoadAll fills the list via LoadSlow,
 * and MakeHash keys the rows by battle_type, so a correction is found from the type directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： モンスターのパラメータ計算で使用するタイプ補正テーブル
[Serializable]
public class PN_M_MonsterTypeCorrectionTable : PN_MasterDataBase
{
	// データ保持変数
	public int		id;
	public int		battle_type;	// 戦闘タイプ
	public float	correction;		// 補正値

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_MonsterTypeCorrectionTable>				list;
	public static Dictionary<int, PN_M_MonsterTypeCorrectionTable>	hash;

	// インスタンス化
	public PN_M_MonsterTypeCorrectionTable()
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
		// A negative count from the loader leaves the previous lookup in place.
		int rCnt = LoadAllBase<PN_M_MonsterTypeCorrectionTable>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A non-positive id rejects the row before battle_type and correction are read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		battle_type = tCSV.GetInt(i["battle_type"]);
		correction = tCSV.GetFloat(i["correction"]);

		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_MonsterTypeCorrectionTable>();
		// Add throws ArgumentException when a battle_type repeats, so each type must appear in one
		// row only.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].battle_type, list[i]);
		}
	}
}
