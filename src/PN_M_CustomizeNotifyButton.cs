/*
 * Button rows keep their values in the private mData record, not in fields of this class. LoadAll
 * fills the list through LoadSlow, and MakeHash indexes it by mData.id, keeping the first row for
 * a repeated id. GetDataFromGroupNumber scans that dictionary and appends every record of one
 * group to a caller's list. PN_M_CustomizeNotifyDialog calls it while its own rows load, so this
 * table must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;

// マスターデータ： 予約通知ダイアログのボタン情報
public class PN_M_CustomizeNotifyButton : PN_MasterDataBase
{
	private PN_M_CustomizeNotifyButtonData mData;
	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_CustomizeNotifyButton>				list;

	// データ保持ハッシュ
	public static Dictionary<int, PN_M_CustomizeNotifyButton>		hash;
	public static Dictionary<int, PN_M_CustomizeNotifyButton>		hashOfIndex;

	// インスタンス化
	public PN_M_CustomizeNotifyButton()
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
		int rCnt = LoadAllBase<PN_M_CustomizeNotifyButton>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A zero or negative id rejects the row before the other columns are read into mData.
		mData.id = tCSV.GetInt(i["id"]); if(mData.id <= 0) return false;
		mData.name = tCSV.GetString(i["name"]);
		mData.group_number = tCSV.GetInt(i["group_number"]);
		mData.display_position = tCSV.GetInt(i["display_position"]);
		mData.action_Status = tCSV.GetInt(i["display_position"]);
		mData.action_detail = tCSV.GetString(i["action_detail"]);

		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_CustomizeNotifyButton>();

		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
			// The key comes from the record inside each row, since the row object has no id field
			// of its own.
			int findKey = list[i].mData.id;
			if(hash.ContainsKey(findKey) == false) hash.Add(findKey, list[i]);
		}
	}

	//グループ番号からデータを取得する
	//ダイアログ用
	public static bool GetDataFromGroupNumber(int tGroupNum,ref List<PN_M_CustomizeNotifyButtonData> tArData)
	{
		//ハッシュでループ
		foreach (KeyValuePair<int, PN_M_CustomizeNotifyButton> pair1 in hash)
		{
			//指定したグループ番号があるかどうか調べる
			if(pair1.Value.mData.group_number != tGroupNum)	continue;

			// Matches are appended to what the list already holds, so repeated calls keep growing
			// it. The loop reads hash with no null check, so MakeHash must have run first.
			tArData.Add(pair1.Value.mData);
		}
		// The result is true whether or not any record matched; a caller can only tell from how
		// much the list grew.
		return true;
	}
}
