/*
 * Rows giving monsters skills are read from a CSV: a group number, an unlock condition kind and
 * value, and a skill id. LoadAll fills the list via LoadSlow, and MakeHash indexes it by id only.
 * Finding every row of one group_number therefore means scanning list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： モンスターの所持スキルマスター
[Serializable]
public class PN_M_MonsterPossessionSkillTable : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							group_number;		// 所持スキル設定グループ番号
	public int							condition_type;		// 習得条件の種類
	public int							condition_value;	// 条件値
	public int							skill_id;			// スキルIDアクティブスキル又はパッシブスキルのどちらかのID

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_MonsterPossessionSkillTable>			list;
	public static Dictionary<int, PN_M_MonsterPossessionSkillTable>	hash;

	// インスタンス化
	public PN_M_MonsterPossessionSkillTable()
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
		// A failed load, shown by a negative count, skips rebuilding hash.
		int rCnt = LoadAllBase<PN_M_MonsterPossessionSkillTable>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A row whose id is zero or less is refused before its group and condition are read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		group_number = tCSV.GetInt(i["group_number"]);
		condition_type = tCSV.GetInt(i["condition_type"]);
		condition_value = tCSV.GetInt(i["condition_value"]);
		skill_id = tCSV.GetInt(i["skill_id"]);

		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_MonsterPossessionSkillTable>();
		// Add throws ArgumentException on a repeated id, so each row needs its own id.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].id, list[i]);
		}
	}
}
