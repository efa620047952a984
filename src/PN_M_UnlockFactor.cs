/*
 * Holds one unlock-factor row: a category, an integer parameter and a description text. LoadAll
 * fills list via LoadAllBase, which calls LoadSlow for each CSV data row and keeps rows with a
 * positive id. MakeHash then maps each id to its row in hash.
 */
using UnityEngine;

using System.Text;
using System.Collections.Generic;

/// <summary>
/// 機能開放要素.
/// </summary>
public class PN_M_UnlockFactor : PN_MasterDataBase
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
	public int id;

	/// <summary>
	/// 機能開放カテゴリ.
	/// </summary>
	public int category;

	/// <summary>
	/// 機能開放パラメーター.
	/// </summary>
	public int parameter;

	/// <summary>
	/// 説明文.
	/// </summary>
	public string description;
	
	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_UnlockFactor> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_UnlockFactor> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_UnlockFactor() {}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		// Returns 0 before any load, since list starts null.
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
		int	r = LoadAllBase<PN_M_UnlockFactor>(tName, ref list);
		// A negative result leaves list empty and skips MakeHash.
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
		// An id of 0 or below drops the row, and every other column must have a header or the
		// lookup throws.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		category = tCSV.GetInt(i["category"]);
		parameter = tCSV.GetInt(i["parameter"]);
		description = tCSV.GetString(i["description"]);

		return true;
	}

	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		// Uses a fresh dictionary for each rebuild, so reloads start empty.
		hash = new Dictionary<int, PN_M_UnlockFactor>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Add throws ArgumentException on a repeated id, so ids in the CSV must be unique.
			hash.Add(list[a].id, list[a]);
		}
	}
}
