/*
 * Holds one row of the stage master table and keeps the loaded rows in the static list and the
 * id-keyed hash. LoadAll passes the file name to LoadAllBase, which fills list by calling LoadSlow
 * on a fresh instance for each CSV data row and keeps only rows with a positive id. Only a
 * successful load goes on to MakeHash, so hash is rebuilt from list after each good load.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// ステージデータ.
/// </summary>
[System.Serializable]
public class PN_M_StageData : PN_MasterDataBase
{
	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

	////////////////////////////////////////////////////////////////
	// ■ マスタデータ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// シーケンシャルID.
	/// </summary>
	public int	id;

	/// <summary>
	/// 順番.
	/// </summary>
	public int	index;

	/// <summary>
	/// ステージ名.
	/// </summary>
	public string	name;

	/// <summary>
	/// 対象エリアのID.
	/// </summary>
	public int	area_id;

	/// <summary>
	/// エリア内で表示するための必ず1始まりでダブリ番号の無い通し番号.
	/// </summary>
	public int	identification_number;

	/// <summary>
	/// 難易度アイコン.
	/// </summary>
	public int	icon_graphic;
	
	/// <summary>
	/// 難易度アイコン表示サイズ
	/// </summary>
	public float	icon_graphic_scale;

	/// <summary>
	/// 難易度アイコン表示Ｘ位置
	/// </summary>
	public float	icon_coordinate_x;

	/// <summary>
	/// 難易度アイコン表示Ｙ位置
	/// </summary>
	public float	icon_coordinate_y;

	/// <summary>
	/// 開放条件となるステージ.
	/// </summary>
	public int	open_condition_stage_id;
	
	/// <summary>
    /// 有効フラグ.
	/// </summary>
	public bool	open_enable_flag;

	/// <summary>
	/// 日替わり開放条件ID.
	/// </summary>
	public int	daily_open_condition_id;

	/// <summary>
	/// 再生するアニメーションのファイル名.
	/// </summary>
	public string	op_flash_file_name;

	/// <summary>
	/// 開始時刻.
	/// </summary>
	public int	start_unixtime;

	/// <summary>
	/// 終了時刻.
	/// </summary>
	public int	end_unitxtime;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_StageData> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_StageData> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_StageData() {}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		// Before any LoadAll, list is null, so this reports 0 rather than throwing.
		if (list == null)
		{
			return 0;
		}

		return list.Count;
	}

	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name='tName'>
	/// CSVのファイル名(拡張子を除いたパス).
	/// </param>
	public static bool LoadAll(string tName) 
	{
		int	r = LoadAllBase<PN_M_StageData>(tName, ref list);
		// LoadAllBase returns -1 when the CSV cannot be read from the zip; list has already been
		// replaced by an empty list, and hash keeps whatever the previous MakeHash built.
		if (r < 0)
		{
			return false;
		}
		// MakeHash reads list directly, so it must run after LoadAllBase has set it.
		MakeHash();

		return true;
	}

	/// <summary>
	/// CSVを元に構築（遅く正確な方式）.
	/// </summary>
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string,int> i) 
	{
		// Each column is looked up by its header name through i, and a header missing from the CSV
		// makes the indexer throw KeyNotFoundException. An id of 0 or below rejects the row, so
		// LoadSlowAll does not add it.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}

		index = tCSV.GetInt(i["index"]);
		name = tCSV.GetString(i["name"]);
		area_id = tCSV.GetInt(i["area_id"]);
		identification_number = tCSV.GetInt(i["identification_number"]);
		icon_graphic = tCSV.GetInt(i["icon_graphic"]);
		icon_graphic_scale = tCSV.GetFloat(i["icon_graphic_scale"]);
		icon_coordinate_x = tCSV.GetFloat(i["icon_coordinate_x"]);
		icon_coordinate_y = tCSV.GetFloat(i["icon_coordinate_y"]);
		open_condition_stage_id = tCSV.GetInt(i["open_condition_stage_id"]);
		open_enable_flag = tCSV.GetBoolean(i["open_enable_flag"]);
		daily_open_condition_id = tCSV.GetInt(i["daily_open_condition_id"]);
		op_flash_file_name = tCSV.GetString(i["op_flash_file_name"]);
		start_unixtime = tCSV.GetInt(i["start_unixtime"]);
		end_unitxtime = tCSV.GetInt(i["end_unitxtime"]);
		
		return true;
	}

	public static void MakeHash()
	{
		// The old dictionary is emptied and dropped before a new one is made, so rows from an
		// earlier load never survive a reload.
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		hash = new Dictionary<int, PN_M_StageData>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Dictionary.Add throws ArgumentException if two rows share an id, which stops the
			// rebuild partway.
			hash.Add(list[a].id, list[a]);
		}
	}
}
