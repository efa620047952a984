/*
 * Help text rows are read from a CSV by LoadAll through LoadSlow. MakeHash then puts them in a
 * dictionary keyed by button_name, so help is found by the button's name string rather than by id.
 */
using UnityEngine;
using System.Collections.Generic;

// マスターデータ： ヘルプテーブル
public class PN_M_HelpTable : PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public string						button_name;			// ボタン名
	public string						help_text;				// ヘルプ文章
	public int							disp_place;				// 表示場所（１：ゲーム説明に表示　２：ボタン名の横に表示）
	public string						description;			// 説明文

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_HelpTable>					list;
	public static Dictionary<string, PN_M_HelpTable>	hash;

	// インスタンス化
	public PN_M_HelpTable()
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
		int rCnt = LoadAllBase<PN_M_HelpTable>(tName, ref list);
		// A negative count from the base loader leaves the old name lookup untouched.
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A non-positive id rejects the row before the button name is read, so that row can never
		// be found by name.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		button_name = tCSV.GetString(i["button_name"]);
		help_text = tCSV.GetString(i["help_text"]);
		disp_place = tCSV.GetInt(i["disp_place"]);
		description = tCSV.GetString(i["description"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<string, PN_M_HelpTable>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			// String keys compare exactly and case-sensitively under the default comparer. Two
			// rows with the same button name leave only the first reachable.
			string findKey = list[i].button_name;
			if(hash.ContainsKey(findKey) == false) hash.Add(findKey, list[i]);
		}
	}
}
