/*
 * Per-rarity growth settings are read from a CSV: base level cap, cap gain, an experience
 * interval, two float corrections and a price column. LoadAll fills the list through LoadSlow.
 * MakeHash then keys the rows by their rarity value, not their id, so each rarity should appear
 * once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： モンスターのレアリティテーブル
[Serializable]
public class PN_M_MonsterRarityTable : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							rarity;							// レアリティ
	public int							level_max_base;					// 基本レベル上限値
	public int							level_max_gain;					// レベルアップによって上がるレベル値
	public int							level_gain_count;				// レベルアップするのに必要な経験値の変動間隔
	public float						summon_cost_correction;			// 召喚コスト計算で使用するレアリティ補正
	public float						necessary_experience_correction;// 必要経験値計算で使用するレアリティ補正
	public int							price;							// フォーメーション選択画面とガチャの結果画面に「売却」ボタンが表示されるユニットのレアリティの最大値

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_MonsterRarityTable>				list;
	public static Dictionary<int, PN_M_MonsterRarityTable>	hash;

	// インスタンス化
	public PN_M_MonsterRarityTable()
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
		// On a negative count the rarity lookup is not rebuilt.
		int rCnt = LoadAllBase<PN_M_MonsterRarityTable>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// Rows with a non-positive id are refused before the rarity column is read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		rarity = tCSV.GetInt(i["rarity"]);
		level_max_base = tCSV.GetInt(i["level_max_base"]);
		level_max_gain = tCSV.GetInt(i["level_max_gain"]);
		level_gain_count = tCSV.GetInt(i["level_gain_count"]);
		summon_cost_correction = tCSV.GetFloat(i["summon_cost_correction"]);
		necessary_experience_correction = tCSV.GetFloat(i["necessary_experience_correction"]);
		price = tCSV.GetInt(i["price"]);

		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_MonsterRarityTable>();
		// Add throws ArgumentException on a repeated key, so two rows with the same rarity stop
		// the build partway, with the earlier rows already in the new dictionary.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].rarity, list[i]);
		}
	}
}
