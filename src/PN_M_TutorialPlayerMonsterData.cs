/*
 * Holds one tutorial player monster row: a monster id with its level, cost, summon wait and tag.
 * LoadAll reads every row through LoadAllBase and keeps those with a positive id in list. MakeHash
 * then indexes them by id in hash.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// チュートリアル. プレイヤーモンスター.
/// </summary>
[System.Serializable]
public class PN_M_TutorialPlayerMonsterData : PN_MasterDataBase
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
	/// モンスターID.
	/// </summary>
	public int	monsterId;

	/// <summary>
	/// レベル.
	/// </summary>
	public int	level;

	/// <summary>
	/// コスト.
	/// </summary>
	public int	cost;

	/// <summary>
	/// 召喚からの待ち時間.
	/// </summary>
	public float	summonWait;

	/// <summary>
	/// タグ.
	/// </summary>
	public string	tag;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_TutorialPlayerMonsterData> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_TutorialPlayerMonsterData> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_TutorialPlayerMonsterData() {}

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
		int	r = LoadAllBase<PN_M_TutorialPlayerMonsterData>(tName, ref list);
		// On a failed read, list is left empty and hash is not touched.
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
		// Rows with id 0 or less are rejected before other columns are read.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		// The CSV columns are snake_case (monster_id, summon_wait) while the fields are camelCase.
		// Each header must exist, or the lookup throws.
		monsterId = tCSV.GetInt(i["monster_id"]);
		level = tCSV.GetInt(i["level"]);
		cost = tCSV.GetInt(i["cost"]);
		// summon_wait is the one fractional column, read with GetFloat.
		summonWait = tCSV.GetFloat(i["summon_wait"]);
		tag = tCSV.GetString(i["tag"]);
		
		return true;
	}

	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		// Built anew on each call, which drops entries from any earlier load.
		hash = new Dictionary<int, PN_M_TutorialPlayerMonsterData>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Add throws ArgumentException if two rows share an id.
			hash.Add(list[a].id, list[a]);
		}
	}
}
