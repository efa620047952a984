/*
 * Holds one row of the tutorial dialog table: a scene number, a title, six graphic names and three
 * parameter strings. LoadAll fills the static list through LoadAllBase and, on success, MakeHash
 * builds two id-keyed dictionaries, hash and hashOfIndex, from the same list. Unlike most of the
 * other tables, duplicate ids are tolerated: both dictionaries return the first row with a given
 * id.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// チュートリアル. ダイアログ.
/// </summary>
[System.Serializable]
public class PN_M_TutorialApplyDialog : PN_MasterDataBase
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
	/// 表示シーン番号.
	/// </summary>
	public int	display_scene_number;

	/// <summary>
	/// タイトル.
	/// </summary>
	public string	title;

	/// <summary>
	/// 表示グラフィック1.
	/// </summary>
	public string	display_graphic_1;

	/// <summary>
	/// 表示グラフィック2.
	/// </summary>
	public string	display_graphic_2;

	/// <summary>
	/// 表示グラフィック3.
	/// </summary>
	public string	display_graphic_3;

	/// <summary>
	/// 表示グラフィック4.
	/// </summary>
	public string	display_graphic_4;

	/// <summary>
	/// 表示グラフィック5.
	/// </summary>
	public string	display_graphic_5;

	/// <summary>
	/// 表示グラフィック6.
	/// </summary>
	public string	display_graphic_6;

	/// <summary>
	/// 表示パラメータ1.
	/// </summary>
	public string	parameter_1;
	
	/// <summary>
	/// 表示パラメータ2.
	/// </summary>
	public string	parameter_2;
	
	/// <summary>
	/// 表示パラメータ3.
	/// </summary>
	public string	parameter_3;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////
	
	// リスト.
	public static List<PN_M_TutorialApplyDialog> list = null;
		
	// ハッシュ.
	public static Dictionary<int, PN_M_TutorialApplyDialog> hash  = null;
	// インデックス指定版
	public static Dictionary<int, PN_M_TutorialApplyDialog> hashOfIndex  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_TutorialApplyDialog() {}
	
	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		// Returns 0 while no load has happened, since list starts as null.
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
		int	r = LoadAllBase<PN_M_TutorialApplyDialog>(tName, ref list);
		// A negative result means nothing was loaded, and both dictionaries are left as they were.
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
		// The id check comes first, so a row with id 0 or less is skipped without reading its
		// other columns.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		// Every other column must be present by name in the header row; an absent header throws
		// from the indexer.
		display_scene_number = tCSV.GetInt(i["display_scene_number"]);
		title = tCSV.GetString(i["title"]);
		display_graphic_1 = tCSV.GetString(i["display_graphic_1"]);
		display_graphic_2 = tCSV.GetString(i["display_graphic_2"]);
		display_graphic_3 = tCSV.GetString(i["display_graphic_3"]);
		display_graphic_4 = tCSV.GetString(i["display_graphic_4"]);
		display_graphic_5 = tCSV.GetString(i["display_graphic_5"]);
		display_graphic_6 = tCSV.GetString(i["display_graphic_6"]);
		parameter_1 = tCSV.GetString(i["parameter_1"]);
		parameter_2 = tCSV.GetString(i["parameter_2"]);
		parameter_3 = tCSV.GetString(i["parameter_3"]);
		
		return true;
	}
	
	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		// Rebuilt from scratch on each call so that a reload does not mix old and new rows.
		hash = new Dictionary<int, PN_M_TutorialApplyDialog>();
		int 	b = list.Count;
		for(int a=0; a<b; a++)
		{
			int	t = list[a].id;
			// ContainsKey guards Add, so with rows of id 5, 5, 7 the dictionary ends up with two
			// entries, and id 5 maps to the first of those rows.
			if (!hash.ContainsKey(t))
			{
				hash.Add(t, list[a]);
			}
		}
		
		if (hashOfIndex != null)
		{
			hashOfIndex.Clear();
			hashOfIndex = null;
		}
		// hashOfIndex is filled by the same loop over list with the same id key as hash, so for
		// any id both return the same row.
		hashOfIndex = new Dictionary<int, PN_M_TutorialApplyDialog>();
		b = list.Count;
		for(int a=0; a<b; a++)
		{
			int	t = list[a].id;
			// The same first-occurrence rule applies here; later duplicates are silently ignored.
			if (!hashOfIndex.ContainsKey(t))
			{
				hashOfIndex.Add(t, list[a]);
			}
		}
	}
}
