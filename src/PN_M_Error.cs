/*
 * Error definitions are read from a CSV: a title, a message, a picture id and two buttons with
 * their types. LoadAll fills the list via LoadSlow, then MakeHash builds hash and hashOfIndex.
 * Both are keyed by error_number rather than id, so an error is found by its number and the two
 * dictionaries hold the same entries.
 */
using UnityEngine;
using System.Collections.Generic;

// マスターデータ： エラーの管理
public class PN_M_Error : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							error_number;		// エラー番号
	public string						error_title;		// エラータイトル
	public int							chara_id;			// キャラクター画像ID
	public string						button1;			// ボタン1
	public int							button_type1;		// ボタン1の種類
	public string						button2;			// ボタン2
	public int							button_type2;		// ボタン2の種類
	public string						error_message;		// エラーメッセージ

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_Error>					list;

	// データ保持ハッシュ
	public static Dictionary<int, PN_M_Error>			hash;
	public static Dictionary<int, PN_M_Error>			hashOfIndex;

	// インスタンス化
	public PN_M_Error()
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
		// If the base loader returns a negative count, neither dictionary is rebuilt.
		int rCnt = LoadAllBase<PN_M_Error>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// The row is refused when id is zero or less, before the error number is read.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		error_number = tCSV.GetInt(i["error_number"]);
		error_title = tCSV.GetString(i["error_title"]);
		chara_id = tCSV.GetInt(i["chara_id"]);
		button1 = tCSV.GetString(i["button1"]);
		button_type1 = tCSV.GetInt(i["button_type1"]);
		button2 = tCSV.GetString(i["button2"]);
		button_type2 = tCSV.GetInt(i["button_type2"]);
		error_message = tCSV.GetString(i["error_message"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_Error>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			// Rows sharing an error_number keep only the first: ids 4 and 9 both numbered 100
			// leave id 4 under key 100.
			int findKey = list[i].error_number;
			if(hash.ContainsKey(findKey) == false) hash.Add(findKey, list[i]);
		}

		if(hashOfIndex != null) { hashOfIndex.Clear(); hashOfIndex = null; }

		// ハッシュ
		hashOfIndex = new Dictionary<int, PN_M_Error>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			int findKey = list[i].error_number;
			if(hashOfIndex.ContainsKey(findKey) == false) hashOfIndex.Add(findKey, list[i]);
		}
	}
}
