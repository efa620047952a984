/*
 * Holds one row of first-quest tutorial data: a fortress id and level plus eight deck monster ids.
 * LoadAll fills list from the CSV through LoadAllBase, which constructs one instance per data row
 * and calls LoadSlow on it. MakeHash then indexes the kept rows by id. Field names differ from the
 * CSV column names, so LoadSlow carries the mapping between them.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// チュートリアル. 初回クエスト専用データ.
/// </summary>
public class PN_M_TutorialFirstQuestData : PN_MasterDataBase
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
	/// 要塞ID
	/// </summary>
	public int		fortressId;

	/// <summary>
	/// 要塞レベル
	/// </summary>
	public int		fortressLevel;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId1;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId2;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId3;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId4;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId5;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId6;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId7;

	/// <summary>
	/// デッキに配置するモンスターID
	/// </summary>
	public int		deckMonsterId8;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_TutorialFirstQuestData> list = null;

	// ハッシュ.
	public static Dictionary<int, PN_M_TutorialFirstQuestData> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_TutorialFirstQuestData() {}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		// Guards against a call before LoadAll, when list is still null.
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
		int	r = LoadAllBase<PN_M_TutorialFirstQuestData>(tName, ref list);
		// A negative result means LoadAllBase could not read the file, and hash is not rebuilt.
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
		// An id of 0 or less returns false, and LoadSlowAll leaves that row out of list.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		// The columns fortress_id and fortress_level feed the camelCase fields, so renaming either
		// side means changing this mapping.
		fortressId = tCSV.GetInt(i["fortress_id"]);
		fortressLevel = tCSV.GetInt(i["fortress_level"]);
		// Deck slots 1 to 8 come from the columns monster_deck1 to monster_deck8; for example,
		// monster_deck3 fills deckMonsterId3.
		deckMonsterId1 = tCSV.GetInt(i["monster_deck1"]);
		deckMonsterId2 = tCSV.GetInt(i["monster_deck2"]);
		deckMonsterId3 = tCSV.GetInt(i["monster_deck3"]);
		deckMonsterId4 = tCSV.GetInt(i["monster_deck4"]);
		deckMonsterId5 = tCSV.GetInt(i["monster_deck5"]);
		deckMonsterId6 = tCSV.GetInt(i["monster_deck6"]);
		deckMonsterId7 = tCSV.GetInt(i["monster_deck7"]);
		deckMonsterId8 = tCSV.GetInt(i["monster_deck8"]);

		return true;
	}

	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		// Replaces any earlier dictionary so that ids from a previous load cannot linger.
		hash = new Dictionary<int, PN_M_TutorialFirstQuestData>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Duplicate ids throw ArgumentException from Add.
			hash.Add(list[a].id, list[a]);
		}
	}
}
