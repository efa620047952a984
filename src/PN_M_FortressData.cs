/*
 * Cannon rows are read from a CSV. Each holds the unlock cost in two currencies, start and stop
 * sound numbers, a sprite number, a safety range, a display scale, a ground anchor height and a
 * collision box. LoadAll fills the list through LoadSlow and, only on success, MakeHash indexes
 * the rows by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： 砲台マスター
[Serializable]
public class PN_M_FortressData :	PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public string						name;						// 砲台名
	public string						cannon_name;				// 砲弾名
	public int							skill_id;					// 使用するスキルID
	public bool							default_lock;				// デフォルトロックの有無
	public int							amount_of_game_money;		// 解放に必要なゲーム内通貨の額
	public int							amount_of_real_money;		// 解放に必要な課金通貨の額
	public int							start_se;					// 砲台起動時のSE
	public int							stop_se;					// 砲台停止時のSE
	public int							sprite;						// 砲台スプライト
	public float							safety_range;				// 安全地帯の範囲
	public float							display_scale;				// 砲台表示尺度
	public float							height_from_the_ground;		// 接地アンカーのY座標
	/// <summary>
	/// The collision box is four floats stored as read; LoadSlow applies no scale to them.
	/// </summary>
	public float							collision_x;				// 敵との衝突判定デフォルトのX座標
	public float							collision_y;				// 敵との衝突判定デフォルトのY座標
	public float							collision_width;			// 判定の横幅
	public float							collision_height;			// 判定の縦幅
	public bool							detail_display_flag;		// 砲台の詳細表示の可否
	public string						release_description;		// 解放条件や説明文
	public string						description;				// 説明文
	public string						unlock_condition_description;// 解放条件(設計説明用データであるため、システムでは使用しない)

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_FortressData>				list;
	public static Dictionary<int, PN_M_FortressData>	hash;

	// インスタンス化
	public PN_M_FortressData()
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
		// A negative count from the loader skips MakeHash and leaves the old dictionary in place.
		int rCnt = LoadAllBase<PN_M_FortressData>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// An id of zero or below rejects the row before any of the other nineteen columns are
		// read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		name = tCSV.GetString(i["name"]);
		cannon_name = tCSV.GetString(i["cannon_name"]);
		skill_id = tCSV.GetInt(i["skill_id"]);
		default_lock = tCSV.GetBoolean(i["default_lock"]);
		amount_of_game_money = tCSV.GetInt(i["amount_of_game_money"]);
		amount_of_real_money = tCSV.GetInt(i["amount_of_real_money"]);
		start_se = tCSV.GetInt(i["start_se"]);
		stop_se = tCSV.GetInt(i["stop_se"]);
		sprite = tCSV.GetInt(i["sprite"]);
		// Each column's position is looked up by header name in i, then read through GetInt,
		// GetFloat, GetString or GetBoolean to match the field's type.
		safety_range = tCSV.GetFloat(i["safety_range"]);
		display_scale = tCSV.GetFloat(i["display_scale"]);
		height_from_the_ground = tCSV.GetFloat(i["height_from_the_ground"]);
		collision_x = tCSV.GetFloat(i["collision_x"]);
		collision_y = tCSV.GetFloat(i["collision_y"]);
		collision_width = tCSV.GetFloat(i["collision_width"]);
		collision_height = tCSV.GetFloat(i["collision_height"]);
		detail_display_flag = tCSV.GetBoolean(i["detail_display_flag"]);
		release_description = tCSV.GetString(i["release_description"]);
		description = tCSV.GetString(i["description"]);
		// This column is read even though the system does not use it. The indexer on i throws
		// KeyNotFoundException when a header is absent, so the CSV must keep this column.
		unlock_condition_description = tCSV.GetString(i["unlock_condition_description"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_FortressData>();
		// Add throws ArgumentException on a repeated id, so cannon ids must be unique.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].id, list[i]);
		}
	}
}
