/*
 * Character picture rows, each an id, a reverse flag and a file path, are read from a CSV by
 * LoadAll through LoadSlow. MakeHash then builds hash and hashOfIndex. Both are keyed by id, so
 * the two dictionaries hold the same entries, and for a repeated id each keeps the first row.
 */
using UnityEngine;
using System.Collections.Generic;

// マスターデータ： キャラ立ち絵の情報
public class PN_M_CharacterPictureInfo :	PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public bool							reverse;				// リバースフラグ(true:表　false:裏)
	public string						path;					// ファイルパス（システム使用）

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_CharacterPictureInfo>				list;

	// データ保持ハッシュ
	public static Dictionary<int, PN_M_CharacterPictureInfo>		hash;
	public static Dictionary<int, PN_M_CharacterPictureInfo>		hashOfIndex;

	// インスタンス化
	public PN_M_CharacterPictureInfo()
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
		// MakeHash runs only when the base loader reports a non-negative count.
		int rCnt = LoadAllBase<PN_M_CharacterPictureInfo>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A non-positive id ends the row as a column error, and reverse and path are left unread.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		reverse = tCSV.GetBoolean(i["reverse"]);
		path = tCSV.GetString(i["path"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_CharacterPictureInfo>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			int findKey = list[i].id;
			// A duplicate id is ignored rather than thrown on, so the earliest row in the list
			// wins.
			if(hash.ContainsKey(findKey) == false) hash.Add(findKey, list[i]);
		}

		if(hashOfIndex != null) { hashOfIndex.Clear(); hashOfIndex = null; }

		// ハッシュ
		hashOfIndex = new Dictionary<int, PN_M_CharacterPictureInfo>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			int findKey = list[i].id;
			if(hashOfIndex.ContainsKey(findKey) == false) hashOfIndex.Add(findKey, list[i]);
		}
	}
}
