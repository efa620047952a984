using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// チュートリアル.
/// </summary>
[System.Serializable]
public class PN_M_TutorialData : PN_MasterDataBase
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
	public int		id;

	/// <summary>
	/// 次のid.
	/// </summary>
	public int		next_id;

	/// <summary>
	/// セーブ状態.
	/// </summary>
	public int		save_status;

	/// <summary>
	/// 送信するセーブ状態.
	/// </summary>
	public int		send_save_status;
	
	/// <summary>
	/// チュートリアル状態.
	/// </summary>
	public int		tutorial_status;

	/// <summary>
	/// ここで使うタイプ.
	/// </summary>
    public int		tutorial_type;

	/// <summary>
	/// ここで使うタイプ.入力版.
	/// </summary>
    public string	input_tutorial_type;

	/// <summary>
	/// 特殊操作.
	/// </summary>
    public bool		specific_manipulate_mode;

	/// <summary>
	/// 関数名.
	/// </summary>
    public string	func_name;

	/// <summary>
	/// 関数の待ちフレーム.
	/// </summary>
    public float	func_wait_frame;

	/// <summary>
	/// チュートリアルで左に出るキャラ.
	/// </summary>
	public int		left_chara_id;

	/// <summary>
	/// アニメーションタイプ.左.
	/// </summary>
	public int		left_chara_anim_type;

	/// <summary>
	/// アニメーションタイプ.左.入力版.
	/// </summary>
	public int		input_left_chara_anim_type;

	/// <summary>
	/// 立ち絵を表示する位置指定.TutorialCharaPos
	/// </summary>
	public int		left_chara_pos_id;

	/// <summary>
	/// 立ち絵を表示する位置指定入力版.TutorialCharaPos
	/// </summary>
	public string		input_left_chara_pos_id;

	/// <summary>
	/// ADV制御.
	/// </summary>
	public int		adv_ctl;
	
	/// <summary>
	/// ADV制御.入力版.
	/// </summary>
	public string		input_adv_ctl;

	/// <summary>
	/// 左に表示するウィンドウのタイプ.指定タイプはTutorialWindowMode
	/// </summary>
	public int		left_board_type = 1;

	/// <summary>
	/// 左に表示するテキスト.
	/// </summary>
	public string		left_description;

	/// <summary>
	/// 左表示時間.
	/// </summary>
	public float		left_description_wait_frame;

	/// <summary>
	/// 右に出るキャラ.
	/// </summary>
	public int		right_chara_id;

	/// <summary>
	/// アニメーションタイプ.右.
	/// </summary>
	public int		right_chara_anim_type;

	/// <summary>
	/// アニメーションタイプ.右.入力版.
	/// </summary>
	public int 		input_right_chara_anim_type;
	/// <summary>
	/// 立ち絵を表示する位置指定.TutorialCharaPos
	/// </summary>
	public int 		right_chara_pos_id;

	/// <summary>
	/// 立ち絵を表示する位置指定.入力｜TutorialCharaPos
	/// </summary>
	public string 		input_right_chara_pos_id;

	/// <summary>
	/// 右に表示するウィンドウのタイプ.指定タイプはTutorialWindowMode
	/// </summary>
	public int		right_board_type = 1;
	
	/// <summary>
	/// 右に表示するテキスト.
	/// </summary>
	public string		right_description;
	
	/// <summary>
	/// 右表示時間.
	/// </summary>
	public float		right_description_wait_frame;

	/// <summary>
	/// 対象ボタン指定.
	/// </summary>
	public string		button_name;

	/// <summary>
	/// 対象ボタン指定のオフセット.
	/// </summary>
	public float		button_offset_x;

	/// <summary>
	/// 対象ボタン指定のオフセット.
	/// </summary>
	public float		button_offset_y;

	/// <summary>
	/// 対象ボタンのヒット判定のサイズ.
	/// </summary>
	public float		button_hit_scale_factor_x;

	/// <summary>
	/// 対象ボタンのヒット判定のサイズ.
	/// </summary>
	public float		button_hit_scale_factor_y;
	
	/// <summary>
	/// 対象ボタンのヒット判定のオフセット.
	/// </summary>
	public float		button_hit_offset_x;

	/// <summary>
	/// 対象ボタンのヒット判定のオフセット.
	/// </summary>
	public float		button_hit_offset_y;
	/// <summary>
	/// 対象ボタンのサイズ.
	/// </summary>
	public float		button_scale_factor_x;
	
	/// <summary>
	/// 対象ボタンのサイズ.
	/// </summary>
	public float		button_scale_factor_y;

	/// <summary>
	/// 対象ボタン指定に表示する画像１.
	/// </summary>
	public string		light1_name;

	/// <summary>
	/// 対象ボタン指定に表示する画像１のオフセット.
	/// </summary>
	public float		light1_offset_x;

	/// <summary>
	/// 対象ボタン指定に表示する画像１のオフセット.
	/// </summary>
	public float		light1_offset_y;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像１のサイズ.
	/// </summary>
	public float		light1_scale_factor_x;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像１のサイズ.
	/// </summary>
	public float		light1_scale_factor_y;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像２.
	/// </summary>
	public string		light2_name;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像２のオフセット.
	/// </summary>
	public float		light2_offset_x;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像２のオフセット.
	/// </summary>
	public float		light2_offset_y;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像２のサイズ.
	/// </summary>
	public float		light2_scale_factor_x;
	
	/// <summary>
	/// 対象ボタン指定に表示する画像２のサイズ.
	/// </summary>
	public float		light2_scale_factor_y;

	/// <summary>
	/// ブロックモード.
	/// </summary>
	public bool		td_block_mode;

	/// <summary>
	/// トリガー.
	/// </summary>
	public int		td_trigger;

	/// <summary>
	/// トリガー.入力版.
	/// </summary>
	public string		input_td_trigger;

	/// <summary>
	/// トリガーパラメータ.
	/// </summary>
	public float		td_trigger_parameter;

	/// <summary>
	/// トリガーパラメータ2.
	/// </summary>
	public float		td_trigger_parameter2;

	/// <summary>
	/// メニュータイプ.
	/// </summary>
	public int		menu_type;

	/// <summary>
	/// メニュータイプ.入力版.
	/// </summary>
	public string		input_menu_type;

	/// <summary>
	/// 矢印対象.
	/// </summary>
	public string		arrow_target_name;

	/// <summary>
	/// 矢印タイプ.
	/// </summary>
	public int		arrow_type;

	/// <summary>
	/// 矢印タイプ.入力版.
	/// </summary>
	public string		input_arrow_type;

	/// <summary>
	/// 矢印追従X.
	/// </summary>
	public float		arrow_distance_offset_x;

	/// <summary>
	/// 矢印追従Y.
	/// </summary>
	public float		arrow_distance_offset_y;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_TutorialData> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_TutorialData> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_TutorialData() {}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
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
		// Returns false without touching hash when nothing could be read; the list is still reset
		// to empty.
		int	r = LoadAllBase<PN_M_TutorialData>(tName, ref list);
		if (r < 0)
		{
			return false;
		}
		MakeHash();

		return true;
	}

	/// <summary>
	/// CSVを元に構築（遅く正確な方式）.
	/// </summary>
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string,int> i) 
	{
		// Rows whose id is zero or below are skipped, so next_id links should point only at
		// positive ids.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		// next_id is stored as read; nothing here checks that it names an existing row or that the
		// chain ends.
		next_id = tCSV.GetInt(i["next_id"]);
		save_status = tCSV.GetInt(i["save_status"]);
		send_save_status = tCSV.GetInt(i["send_save_status"]);
		tutorial_status = tCSV.GetInt(i["tutorial_status"]);
		tutorial_type = tCSV.GetInt(i["tutorial_type"]);
		input_tutorial_type = tCSV.GetString(i["input_tutorial_type"]);
		specific_manipulate_mode = tCSV.GetBoolean(i["specific_manipulate_mode"]);
		func_name = tCSV.GetString(i["func_name"]);
		func_wait_frame = tCSV.GetFloat(i["func_wait_frame"]);
		left_chara_id = tCSV.GetInt(i["left_chara_id"]);
		left_chara_anim_type = tCSV.GetInt(i["left_chara_anim_type"]);
		// Read as an int although the sibling input_* columns are read as strings.
		input_left_chara_anim_type = tCSV.GetInt(i["input_left_chara_anim_type"]);
		left_chara_pos_id = tCSV.GetInt(i["left_chara_pos_id"]);
		input_left_chara_pos_id = tCSV.GetString(i["input_left_chara_pos_id"]);
		adv_ctl = tCSV.GetInt(i["adv_ctl"]);
		input_adv_ctl = tCSV.GetString(i["input_adv_ctl"]);
		// The field initialiser of 1 is always overwritten here; it only holds for objects not
		// built from CSV.
		left_board_type = tCSV.GetInt(i["left_board_type"]);
		left_description = tCSV.GetString(i["left_description"]);
		// Wait values are read as floats even though they are named in frames.
		left_description_wait_frame = tCSV.GetFloat(i["left_description_wait_frame"]);
		right_chara_id = tCSV.GetInt(i["right_chara_id"]);
		right_chara_anim_type = tCSV.GetInt(i["right_chara_anim_type"]);
		// Read as an int like its left-hand counterpart, while the position and other input_*
		// columns are strings.
		input_right_chara_anim_type = tCSV.GetInt(i["input_right_chara_anim_type"]);
		right_chara_pos_id = tCSV.GetInt(i["right_chara_pos_id"]);
		input_right_chara_pos_id = tCSV.GetString(i["input_right_chara_pos_id"]);
		// Overwrites the default of 1 with whatever the column holds, including the parser's value
		// for an empty cell.
		right_board_type = tCSV.GetInt(i["right_board_type"]);
		right_description = tCSV.GetString(i["right_description"]);
		right_description_wait_frame = tCSV.GetFloat(i["right_description_wait_frame"]);
		button_name = tCSV.GetString(i["button_name"]);
		button_offset_x = tCSV.GetFloat(i["button_offset_x"]);
		button_offset_y = tCSV.GetFloat(i["button_offset_y"]);
		button_hit_scale_factor_x = tCSV.GetFloat(i["button_hit_scale_factor_x"]);
		button_hit_scale_factor_y = tCSV.GetFloat(i["button_hit_scale_factor_y"]);
		button_hit_offset_x = tCSV.GetFloat(i["button_hit_offset_x"]);
		button_hit_offset_y = tCSV.GetFloat(i["button_hit_offset_y"]);
		button_scale_factor_x = tCSV.GetFloat(i["button_scale_factor_x"]);
		button_scale_factor_y = tCSV.GetFloat(i["button_scale_factor_y"]);
		light1_name = tCSV.GetString(i["light1_name"]);
		light1_offset_x = tCSV.GetFloat(i["light1_offset_x"]);
		light1_offset_y = tCSV.GetFloat(i["light1_offset_y"]);
		light1_scale_factor_x = tCSV.GetFloat(i["light1_scale_factor_x"]);
		light1_scale_factor_y = tCSV.GetFloat(i["light1_scale_factor_y"]);
		light2_name = tCSV.GetString(i["light2_name"]);
		light2_offset_x = tCSV.GetFloat(i["light2_offset_x"]);
		light2_offset_y = tCSV.GetFloat(i["light2_offset_y"]);
		light2_scale_factor_x = tCSV.GetFloat(i["light2_scale_factor_x"]);
		light2_scale_factor_y = tCSV.GetFloat(i["light2_scale_factor_y"]);
		// Boolean parsing rules come from CSVObject.GetBoolean; the column is expected to hold a
		// value it accepts.
		td_block_mode = tCSV.GetBoolean(i["td_block_mode"]);
		td_trigger = tCSV.GetInt(i["td_trigger"]);
		input_td_trigger = tCSV.GetString(i["input_td_trigger"]);
		td_trigger_parameter = tCSV.GetFloat(i["td_trigger_parameter"]);
		td_trigger_parameter2 = tCSV.GetFloat(i["td_trigger_parameter2"]);
		menu_type = tCSV.GetInt(i["menu_type"]);
		input_menu_type = tCSV.GetString(i["input_menu_type"]);
		arrow_target_name = tCSV.GetString(i["arrow_target_name"]);
		arrow_type = tCSV.GetInt(i["arrow_type"]);
		input_arrow_type = tCSV.GetString(i["input_arrow_type"]);
		arrow_distance_offset_x = tCSV.GetFloat(i["arrow_distance_offset_x"]);
		// Every column listed above must be present in the header row or the row throws on the
		// indexer.
		arrow_distance_offset_y = tCSV.GetFloat(i["arrow_distance_offset_y"]);

		return true;
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated id, so every tutorial step id must be unique.
	/// </summary>
	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		hash = new Dictionary<int, PN_M_TutorialData>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			hash.Add(list[a].id, list[a]);
		}
	}
}
