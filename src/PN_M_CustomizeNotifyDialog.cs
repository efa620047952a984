/*
 * Notify dialog rows are loaded from a CSV, along with one shared static list of button records.
 * LoadAll first empties mButtonData, then the base loader calls LoadSlow for each row. Each row
 * reads its columns and appends the buttons of its custom_button_group_number from
 * PN_M_CustomizeNotifyButton to mButtonData. That lookup reads the button table's dictionary, so
 * the button master must be loaded before this one. MakeHash finally indexes the dialog rows by
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

// マスターデータ： 予約通知ダイアログの情報
public class PN_M_CustomizeNotifyDialog :	PN_MasterDataBase
{
	// データ保持変数
	public int							id;
	public int							title;						// ダイアログタイトル
	public int							display_graphic;			// サムネイルグラフィック
	public int							display_scene;				// 通知発生シーン
	public int							display_scene_detail;		// 通知発生シーン詳細	この項目を予約済みをクリックした後のシーンSceneSelectHomeにした場合、
												// 出力先の予約済みシーンSceneNotificationListに対し、表示側シーンが「ホーム画面」、使用するボタングループ番号が「1」のダイアログが適用される
												// 出力側のシーンを通知表示「SNS同意画面SceneSns」かつ0の場合、タイトル画面(まだユーザー情報がないのでシーンから判断できないため)にとした動きをする
	public int							display_timming;			// 通知表示タイミング
	public bool							repeat_flag;				// リピートフラグ(true;表示しない false:表示する)
	public int							invalid_flag_position;		// 無効条件(前回＝通知ダイアログで「表示しない」チェック中),チェック外
	public int							custom_button_group_number;	// ボタン表示グループ番号	この項目は予約通知ボタンマスター(T_PN_M_CustomizeNoptifyButton) と紐付いています。予約通知ボタンマスター の対応する通知表示シーン(display_scene)、対応する予約ボタンタイミング(display_timming)、ボタングループ番号(group_number)、
												// 表示ボタンを元に、表示されるボタンが決定されます。
	public bool							enable_flag;				// フラグ有効状態(true：有効　false：無効)
	public int							start_unixtime;				// 通知表示開始 (UNIXTIME：指定のUNIX時間から有効になります)
	public int							end_unixtime;				// 終了日時（UNIXTIME：指定のUNIX時間まで有効です）
	public string						description;				// 備考
	
	/// <summary>
	/// LoadSlow never sets this field, so a freshly loaded row has it false.
	/// </summary>
	public bool							notifyFlag;					// メニューの表示/非表示するか

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_M_CustomizeNotifyDialog>				list;

	// データ保持ハッシュ
	public static Dictionary<int, PN_M_CustomizeNotifyDialog>		hash;
	public static Dictionary<int, PN_M_CustomizeNotifyDialog>		hashOfIndex;

	// インスタンス化
	public PN_M_CustomizeNotifyDialog()
	{
	}
	//マスター情報から作ったボタンを格納する
	public static List<PN_M_CustomizeNotifyButtonData>	mButtonData= new List<PN_M_CustomizeNotifyButtonData>();

	// データ数取得
	public static int Count()
	{
		if(list == null) return 0;
		return list.Count;
	}

	// CSV全読み込み
	public static bool LoadAll(string tName)
	{
		// Emptying first keeps buttons from an earlier load out of the list; every row loaded
		// after this point appends to it.
		mButtonData.Clear();
		int rCnt = LoadAllBase<PN_M_CustomizeNotifyDialog>(tName, ref list);
		if(rCnt < 0) return false;
		MakeHash();
		return true;
	}

	// 個別データ読み込み： リターン（false： カラム異常）
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
	{
		// A row refused here for a non-positive id never reaches the button lookup below.
		id = tCSV.GetInt(i["id"]); if(id <= 0) return false;
		title = tCSV.GetInt(i["title"]);
		display_graphic = tCSV.GetInt(i["display_graphic"]);
		display_scene = tCSV.GetInt(i["display_scene"]);
		display_scene_detail = tCSV.GetInt(i["display_scene_detail"]);
		display_timming = tCSV.GetInt(i["display_timming"]);
		repeat_flag = tCSV.GetBool(i["repeat_flag"]);
		invalid_flag_position = tCSV.GetInt(i["invalid_flag_position"]);
		custom_button_group_number = tCSV.GetInt(i["custom_button_group_number"]);
		enable_flag = tCSV.GetBool(i["enable_flag"]);
		start_unixtime = tCSV.GetInt(i["start_unixtime"]);
		end_unixtime = tCSV.GetInt(i["end_unixtime"]);
		description = tCSV.GetString(i["description"]);

		//ボタングループ番号からボタン情報を取得し配列に格納する
		PN_M_CustomizeNotifyButton.GetDataFromGroupNumber(custom_button_group_number,ref mButtonData);
		// The lookup's result is not checked, so a row is accepted even when its group has no
		// buttons. Two rows with the same group number each append that group's buttons to the
		// shared list.
		return true;
	}
	
	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_M_CustomizeNotifyDialog>();
		// Add throws ArgumentException on a repeated id, so dialog ids must be unique.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].id, list[i]);
		}
	}
}
