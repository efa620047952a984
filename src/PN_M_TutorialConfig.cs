/*
 * Holds the tutorial settings row: the area, stage and quest used for the flare soul and fortress
 * level-up events, a rental monster, a delay and a battle flag. Rows are loaded into list and
 * indexed by id like the other master tables. Instance reads the row with id 1 from hash, so
 * LoadAll must have succeeded and the CSV must contain an id 1 row before Instance is used.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// チュートリアル. 設定.
/// </summary>
public class PN_M_TutorialConfig : PN_MasterDataBase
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
	/// メニューからの戦闘があるか.
	/// </summary>
    public bool		menu_skip_battle_on;

	/// <summary>
	/// チュートリアルでのフレアソウル育成イベントのエリア.
	/// </summary>
	public int		flare_soul_lvup_area_id;

	/// <summary>
	/// チュートリアルでのフレアソウル育成イベントのステージ.
	/// </summary>
	public int		flare_soul_lvup_stage_id;

	/// <summary>
	/// チュートリアルでのフレアソウル育成イベントのクエスト.
	/// </summary>
	public int		flare_soul_lvup_quest_id;

	/// <summary>
	/// チュートリアルでのフレアソウル育成イベントのレンタルモンスター.
	/// </summary>
	public int		flare_soul_lvup_rental_mosnter_id;

	/// <summary>
	/// チュートリアルでのフレアソウル育成イベントのディレイ時間.
	/// </summary>
	public float		flare_soul_lvup_delay_time;

	/// <summary>
	/// チュートリアルでの要塞育成イベントのエリア.
	/// </summary>
	public int		fortress_lvup_area_id;

	/// <summary>
	/// チュートリアルでの要塞育成イベントのステージ.
	/// </summary>
	public int		fortress_lvup_stage_id;

	/// <summary>
	/// チュートリアルでの要塞育成イベントのクエスト.
	/// </summary>
	public int		fortress_lvup_quest_id;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_TutorialConfig> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_TutorialConfig> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_TutorialConfig() {}

	/// <summary>
	/// ID 1 の設定.
	/// </summary>
	public static PN_M_TutorialConfig Instance {
		get {
			// Indexes hash directly. If no load has run, hash is null and this throws
			// NullReferenceException; if id 1 is absent, it throws KeyNotFoundException.
			return hash[1];
		}
	}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		// Returns 0 before any load, as list starts null.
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
		int	r = LoadAllBase<PN_M_TutorialConfig>(tName, ref list);
		// On failure MakeHash is skipped, so Instance still sees the previous hash, or null if
		// none was ever built.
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
		// Rows with id 0 or less are rejected before any other column is read.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		menu_skip_battle_on = tCSV.GetBoolean(i["menu_skip_battle_on"]);
		flare_soul_lvup_area_id = tCSV.GetInt(i["flare_soul_lvup_area_id"]);
		flare_soul_lvup_stage_id = tCSV.GetInt(i["flare_soul_lvup_stage_id"]);
		flare_soul_lvup_quest_id = tCSV.GetInt(i["flare_soul_lvup_quest_id"]);
		flare_soul_lvup_rental_mosnter_id = tCSV.GetInt(i["flare_soul_lvup_rental_mosnter_id"]);
		flare_soul_lvup_delay_time = tCSV.GetInt(i["flare_soul_lvup_delay_time"]);
		fortress_lvup_area_id = tCSV.GetInt(i["fortress_lvup_area_id"]);
		fortress_lvup_stage_id = tCSV.GetInt(i["fortress_lvup_stage_id"]);
		fortress_lvup_quest_id = tCSV.GetInt(i["fortress_lvup_quest_id"]);

		return true;
	}

	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		// A fresh dictionary each time keeps a reload from carrying over settings rows from the
		// previous file.
		hash = new Dictionary<int, PN_M_TutorialConfig>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Two rows with the same id make Add throw ArgumentException.
			hash.Add(list[a].id, list[a]);
		}
	}
}
