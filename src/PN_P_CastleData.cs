/*
 * Wraps one castle level and reads its limits, soul settings, rewards, unlock conditions and
 * abilities from static master tables keyed by that level. Instances come from GetByLevel or
 * GetByMaxLevel, which raise the level to at least 1. Most properties go through the master
 * lookup, which returns null for an unknown level, so reading them then throws
 * NullReferenceException. Held ability ids live in the static castleSpecificAbilityIdList, filled
 * by SetNetDataByPart, and the ability queries read that shared list rather than anything stored
 * per instance. GetSubSkillData compares two castle levels to find the abilities that the unlock
 * condition table grants at the later level and not at the earlier one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 拠点データクラス.
/// </summary>
[System.Serializable]
public class PN_P_CastleData : PN_PlayerDataBase
{
	/// <summary>
	/// Key into PN_M_CastleData.hash for every master-backed property, and the value
	/// GetCastleSkillData compares against unlock condition values.
	/// </summary>
	public int			masterLevel;

	static public PN_P_CastleData GetByLevel()
	{
		// Ties the castle level to the player's current level, so castle limits follow
		// PN_Player.playerLevel.
		int tLevel = PN_Player.playerLevel;

		return GetByLevel( tLevel );
	}
	static public PN_P_CastleData GetByLevel( int tLevel )
	{
		// Only the lower bound is clamped, so 0 or -3 become 1, while a level above the master
		// table passes through and fails later at the master lookup.
		if ( tLevel < 1 )
		{
			tLevel = 1;
		}

		return new PN_P_CastleData() { masterLevel = tLevel };
	}

	static public PN_P_CastleData GetByMaxLevel()
	{
		// Uses the highest level found in the castle master list, independent of the player's
		// level.
		int tLevel = GetMaxLevel();

		Debug.Log("@@@@@@@@@@@@@ tLevel : " + tLevel );

		if ( tLevel < 1 )
		{
			tLevel = 1;
		}
		
		return new PN_P_CastleData() { masterLevel = tLevel };
	}

	static private int GetMaxLevel()
	{
		// Starting at 1 means an empty master list yields 1. Example: table levels 1, 3 and 2 give
		// 3.
		int ret = 1;
		
		for( int i=0; i<PN_M_CastleData.list.Count; i++ )
		{
			if( PN_M_CastleData.list[i].level > ret )
			{
				ret = PN_M_CastleData.list[i].level;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// マスターデータのショートカット.
	/// </summary>
	/// <value>The master.</value>
	PN_M_CastleData	master
	{
		get
		{
			// The ContainsKey check avoids KeyNotFoundException; on a miss it logs and returns
			// null, so the properties below that dereference master throw NullReferenceException
			// instead.
			if( PN_M_CastleData.hash.ContainsKey(masterLevel) )
			{
				return PN_M_CastleData.hash[masterLevel];
			}
			Debug.Log("castle master error = " + masterLevel);
			return null;
		}
	}

	/// <summary>
	/// 友達数上限.
	/// </summary>
	/// <value>The count.</value>
	public int				friendCount				{ get { return master.friend_count_max; } }
	/// <summary>
	/// クエストサポーター数上限.
	/// </summary>
	/// <returns>The count.</returns>
	public int				supporterCount			{ get { return master.quest_supporter_count_max ; } }

	/// <summary>
	/// チームを作れる数.
	/// </summary>
	/// <returns>The deck count.</returns>
	public int				deckCount				{ get { return master.deck_count_max; } }

	/// <summary>
	/// deckCount and deckSlotCount bound which deck ids and slot indices PN_P_DeckData.GetNetData
	/// sends to the server.
	/// </summary>
	public int				deckSlotCount			{ get { return master.deck_slot_count_max; } }

	/// <summary>
	/// ソウルランク.
	/// </summary>
	/// <returns>The rank.</returns>
	public int				soulRank				{ get { return master.soul_rank; } }

	public string			description				{ get { return master.description; } }

	public string			unlockDescription		{ get { return master.unlock_condition_description; } }

	/// <summary>
	/// ソウルレベルの最大値.
	/// </summary>
	/// <value>The soul level max.</value>
	public int				soulLevelMax			{ get{ PN_M_CastleSoulTable m = PN_M_CastleSoulTable.hash[soulRank]; return m.level_max; } }
	/// <summary>
	/// ソウルポイントの初期値.
	/// </summary>
	/// <value>The soul initial point.</value>
	public int				soulInitialPoint		{ get{ PN_M_CastleSoulTable m = PN_M_CastleSoulTable.hash[soulRank]; return m.initial_point; } }
	/// <summary>
	/// Gets the soul max point.
	/// </summary>
	/// <returns>The soul max point.</returns>
	public int GetsoulMaxPoint()
	{
		// The soul values take two lookups: soul_rank from the castle master, then
		// PN_M_CastleSoulTable.hash indexed directly, so a rank missing from that table throws
		// KeyNotFoundException. This returns the level-10 cap, the same column GetSoulTable uses
		// for its top row.
		PN_M_CastleSoulTable m = PN_M_CastleSoulTable.hash[soulRank]; 
		return m.flare_soul_max_of_level_10;
	}

	/// <summary>
	/// One row of the soul table: cost to reach the level, full as the soul cap and gain as the
	/// creation rate.
	/// </summary>
	public class FlareSoul
	{
		public int cost;
		public int full;
		public int gain;
	}

	public Dictionary<int, FlareSoul> GetSoulTable()
	{
		Dictionary<int, FlareSoul> returnSoulTable = new Dictionary<int, FlareSoul>();

		PN_M_CastleSoulTable m = PN_M_CastleSoulTable.hash[soulRank];
		
		// Keys run from 1 to level_max, but only levels 1 to 10 have columns, so higher levels are
		// built and dropped without an entry, and level_max of 0 or less gives an empty
		// dictionary. Example: level_max 3 gives keys 1, 2 and 3 from the _1 to _3 columns.
		for (int i = 1; i <= m.level_max; i++)
		{
			FlareSoul fs = new FlareSoul();

			if (i == 1)
			{
				fs.cost = m.need_cost_for_level_1;
				fs.full = m.flare_soul_max_of_level_1;
				fs.gain = m.flare_soul_create_rate_of_level_1;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 2)
			{
				fs.cost = m.need_cost_for_level_2;
				fs.full = m.flare_soul_max_of_level_2;
				fs.gain = m.flare_soul_create_rate_of_level_2;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 3)
			{
				fs.cost = m.need_cost_for_level_3;
				fs.full = m.flare_soul_max_of_level_3;
				fs.gain = m.flare_soul_create_rate_of_level_3;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 4)
			{
				fs.cost = m.need_cost_for_level_4;
				fs.full = m.flare_soul_max_of_level_4;
				fs.gain = m.flare_soul_create_rate_of_level_4;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 5)
			{
				fs.cost = m.need_cost_for_level_5;
				fs.full = m.flare_soul_max_of_level_5;
				fs.gain = m.flare_soul_create_rate_of_level_5;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 6)
			{
				fs.cost = m.need_cost_for_level_6;
				fs.full = m.flare_soul_max_of_level_6;
				fs.gain = m.flare_soul_create_rate_of_level_6;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 7)
			{
				fs.cost = m.need_cost_for_level_7;
				fs.full = m.flare_soul_max_of_level_7;
				fs.gain = m.flare_soul_create_rate_of_level_7;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 8)
			{
				fs.cost = m.need_cost_for_level_8;
				fs.full = m.flare_soul_max_of_level_8;
				fs.gain = m.flare_soul_create_rate_of_level_8;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 9)
			{
				fs.cost = m.need_cost_for_level_9;
				fs.full = m.flare_soul_max_of_level_9;
				fs.gain = m.flare_soul_create_rate_of_level_9;

				returnSoulTable.Add(i, fs);
			}
			else if (i == 10)
			{
				fs.cost = m.need_cost_for_level_10;
				fs.full = m.flare_soul_max_of_level_10;
				fs.gain = m.flare_soul_create_rate_of_level_10;

				returnSoulTable.Add(i, fs);
			}
		}

		return returnSoulTable;
	}

	/// <summary>
	/// One reward row; the constructor below is fed resource_type, resource_content and
	/// resource_value.
	/// </summary>
	public class Reward
	{
		public int		type;
		/// <summary>
		/// Slime, BigSlimeなど
		/// </summary>
		public string	contentId;
		public int		parameter;	// コンティニュー回数を増やすときなどに必要.

		public Reward( int tType, string tContentId, int tParameter )
		{
			type = tType;
			contentId = tContentId;
			parameter = tParameter;
		}
	}
	
	public PN_P_CastleData.Reward[] GetRewardListOfLevel( int tLevel )
	{
		List<PN_P_CastleData.Reward> n = new List<PN_P_CastleData.Reward>();
		
		// Scans the whole reward table and keeps rows whose level equals tLevel, in table order;
		// this instance's masterLevel is not used.
		for( int i=0; i<PN_M_CastleRewardTable.Count(); i++ )
		{
			PN_M_CastleRewardTable m = PN_M_CastleRewardTable.list[i];
			
			if( m.level != tLevel )
			{
				continue;
			}
			PN_P_CastleData.Reward	dReward = new PN_P_CastleData.Reward( m.resource_type, m.resource_content, m.resource_value );
			n.Add( dReward );
		}
		
		/* 正常パス */
		if( n.Count == 0 )
		{
			// No match returns null rather than an empty array, so callers must check for null
			// before iterating.
			return null;
		}
		return n.ToArray();
	}

	/// <summary>
	/// A copy of one specific-ability master row; type drives deduplication in GetAbilityList and
	/// matching in GetAbilityByType.
	/// </summary>
	public class Ability
	{
		public int		id;					// specific_ability_id
		public int		category;			// 系統. "体力, 攻撃力, ユニットスキル"など
		public string	name;               // member_name
		public int		type;               // 体力上昇、スキル発動率、など. 技ごと
		public int		icon_graphic;       // icon_graphic
		public float	parameter;			// スキル発動率、経験値上昇、攻撃力上昇、防御力上昇、体力増加など
		public int		rank;               // 1,2,3など. 下位、上位という概念で使用できる
		public string	description;        // description
		

		public Ability( int tId, int tCategory, string tName, int tType, int tIcon_Graphic, float tParameter, int tRank, string tDescription)
		{
			id				= tId;
			category		= tCategory;	
			name			= tName;
			type			= tType;
			icon_graphic	= tIcon_Graphic;
			parameter		= tParameter;
			rank			= tRank;
			description		= tDescription;
		}
	}

	public PN_P_CastleData.Ability GetAbilityByType( eCastleAbilityTDType tType )
	{
		// Uses the deduplicated list, so only the highest rank of each type held is matched.
		// GetAbilityList returns null when no ability is held, and null is returned then.
		PN_P_CastleData.Ability[] list = GetAbilityList();
		if( list == null )
		{
			return null;
		}

		foreach (PN_P_CastleData.Ability model in list)
		{
			// The enum is compared by its integer value; since GetAbilityList keeps at most one
			// ability per type, the first match is the only one.
			if( (int)tType == model.type )
			{
				return model;
			}
		}

		return null;
	}

	public PN_P_CastleData.Ability[] GetAbilityList()
	{
		List<PN_P_CastleData.Ability> n = new List<PN_P_CastleData.Ability>();

		// Reads the static held-id list, so every instance returns the same abilities whatever its
		// level. Each id indexes the master hash directly, so an id missing from the master table
		// throws KeyNotFoundException.
		foreach (int castleSpecificAbilityId in castleSpecificAbilityIdList)
		{
			PN_M_CastleSpecificAbilityTable m = PN_M_CastleSpecificAbilityTable.hash[castleSpecificAbilityId];

			PN_P_CastleData.Ability	dAbility = new PN_P_CastleData.Ability( m.id, m.category, m.name, m.type, m.icon_graphic, m.parameter, m.rank, m.description);

			bool found = false;

			for ( int j = 0; j < n.Count; j++)
			{
				if (n[j].type == dAbility.type)
				{
					found = true;
					// Only a strictly higher rank replaces the stored entry; an equal rank keeps
					// the first. Example: type 5 at rank 1 then rank 3 stores rank 3, and a later
					// rank 2 is ignored.
					if (n[j].rank < dAbility.rank)
					{
						// 上位があるときは上書き.
						n[j] = dAbility;
					}
				}
			}
			// Only a type not yet stored is appended; any rank of a stored type sets found.
			if( found == false )
			{
				n.Add( dAbility );
			}

		}

		/* 正常パス */
		if( n.Count == 0 )
		{
			// Returns null, not an empty array, when no ability is held, which GetAbilityByType,
			// GetAbilityCompList and GetCategoryList each check.
			return null;
		}
		return n.ToArray();
	}
	/// <summary>
	/// Orders ascending by category, then type, then rank; passed as the comparison to the Sort
	/// call below.
	/// </summary>
	static private int CompareAccount( PN_M_CastleSpecificAbilityTable x, PN_M_CastleSpecificAbilityTable y )
	{
		if (x.category > y.category )
		{
			return 1;
		}
		if (x.category < y.category )
		{
			return -1;
		}
		if (x.type > y.type )
		{
			return 1;
		}
		if (x.type < y.type )
		{
			return -1;
		}
		if (x.rank > y.rank )
		{
			return 1;
		}
		if (x.rank < y.rank )
		{
			return -1;
		}
		return 0;
	}
	
	public static Dictionary<int, Dictionary<int, List<PN_P_CastleData.Ability>>> GetAbilityCompList()
	{
		// The castle comes from the player's level, but the abilities themselves come from the
		// static held-id list.
		PN_P_CastleData castle = PN_P_CastleData.GetByLevel();
		PN_P_CastleData.Ability[] castleAbilityList = castle.GetAbilityList();
		//Dictionary<category, Dictionary<type, List<PN_P_CastleData.Ability>>>
		Dictionary<int, Dictionary<int, List<PN_P_CastleData.Ability>>> returnHash = new Dictionary<int, Dictionary<int, List<PN_P_CastleData.Ability>>>();

		List<PN_M_CastleSpecificAbilityTable> castleSpecificAbilityList = PN_M_CastleSpecificAbilityTable.list;

		//解析しやすいように、カテゴリー、タイプ、ランクでソートする.
		castleSpecificAbilityList.Sort( CompareAccount );

		// Groups held abilities as category -> type -> list; an empty result is returned if the
		// player holds no abilities, because GetAbilityList then returns null.
		if (castleAbilityList == null)
		{
			return returnHash;
		}
		foreach (PN_P_CastleData.Ability ability in castleAbilityList)
		{
			// Finds or creates the category dictionary and then the type list before appending.
			// Because types are unique after deduplication, each inner list ends up with one
			// ability. Example: (category 1, type 2) and (category 1, type 4) give {1: {2: [a], 4:
			// [b]}}.
			List<PN_P_CastleData.Ability> returnList = null;
			if (returnHash.ContainsKey(ability.category))
			{
				if (returnHash[ability.category].ContainsKey(ability.type))
				{
					returnList = returnHash[ability.category][ability.type];
				}
				else
				{
					returnList = new List<PN_P_CastleData.Ability>();

					returnHash[ability.category].Add(ability.type, returnList);
				}
			}
			else
			{
				Dictionary<int, List<PN_P_CastleData.Ability>> tmpHash = null;
				tmpHash = new Dictionary<int, List<PN_P_CastleData.Ability>>();
				returnHash.Add(ability.category, tmpHash);

				returnList = new List<PN_P_CastleData.Ability>();
				returnHash[ability.category].Add(ability.type, returnList);
			}

			returnList.Add(ability);
		}

		return returnHash;
	}

	public static List<int> GetCategoryList()
	{
		List<int> categoryTable = new List<int>();

		PN_P_CastleData castle = PN_P_CastleData.GetByLevel();
		PN_P_CastleData.Ability[] castleAbilityList = castle.GetAbilityList();
		if (castleAbilityList == null)
		{
			return categoryTable;
		}

		foreach (PN_P_CastleData.Ability ability in castleAbilityList)
		{
			// Contains keeps each category once, so the result has no duplicates.
			if (!categoryTable.Contains(ability.category))
				categoryTable.Add(ability.category);
		}

		// The subtraction comparison sorts categories ascending, e.g. 3, 1, 2 becomes 1, 2, 3.
		categoryTable.Sort((int a, int b) =>
		                   {
							return a - b;
						   });

		return categoryTable;
	}

	// 開放条件タイプ(Unlock.type)
	public enum eUnlockType
	{
		GameMoney = 1,
	}

	/// <summary>
	/// One unlock condition row, fed unlock_condition_type, unlock_condition_content and
	/// unlock_condition_value by GetUnlockListOfLevel.
	/// </summary>
	public class Unlock
	{
		public int		type;			// ゴールド、フレアソウル、拠点ランク
		public int		contentId;		// なら3、とかのはず？
		public int		parameter;		// なら1000000、などの個数

		public Unlock( int tType, int tContentId, int tParameter )
		{
			type			= tType;
			contentId		= tContentId;
			parameter		= tParameter;
		}
	}
	public PN_P_CastleData.Unlock[] GetUnlockListOfLevel( int tLevel )
	{
		List<PN_P_CastleData.Unlock> n = new List<PN_P_CastleData.Unlock>();
		
		// Same pattern as the reward lookup: a linear scan matching level exactly, and null when
		// nothing matches.
		for( int i=0; i<PN_M_CastleUnlockConditionTable.Count(); i++ )
		{
			PN_M_CastleUnlockConditionTable m = PN_M_CastleUnlockConditionTable.list[i];
			
			if( m.level != tLevel )
			{
				continue;
			}
			PN_P_CastleData.Unlock	dUnlock = new PN_P_CastleData.Unlock( m.unlock_condition_type, m.unlock_condition_content, m.unlock_condition_value );
			n.Add( dUnlock );
		}
		
		/* 正常パス */
		if( n.Count == 0 )
		{
			return null;
		}
		return n.ToArray();
	}
	
	//ネット関連
	
	//この拠点に含まれる特殊効果IDの一覧.
	public static List<int> castleSpecificAbilityIdList = new List<int>();
	//拠点における計算せいアビリティ.
	public static List<int> castleSpecificAbilityCompIdList = new List<int>();
	
	/// <summary>
	/// Merges rather than replaces: ids already in the list are skipped and the list is never
	/// cleared here. The PlayerPrefs key CastleAbility_ plus the id is set to 1 only when absent
	/// and only for ids new to the list, so an existing stored value is kept.
	/// </summary>
	static public void SetNetDataByPart(PN_NetPlayerSpecificAbilityData [] tList)
	{
		Debug.Log("********SetNetDataByPart********");
		foreach( PN_NetPlayerSpecificAbilityData l in tList )
		{
			if( !IsSpecificAbilityDataExsited(l.castle_specific_ability_id) )
			{
				if( !PlayerPrefs.HasKey("CastleAbility_"+l.castle_specific_ability_id) )
				{
					PlayerPrefs.SetInt ("CastleAbility_"+l.castle_specific_ability_id, 1);
				}
				castleSpecificAbilityIdList.Add( l.castle_specific_ability_id );
			}
			
		}
	}
	
	/// <summary>
	/// A linear scan of the held-id list; SetNetDataByPart calls it once per incoming id.
	/// </summary>
	static public bool IsSpecificAbilityDataExsited(int specific_ability_id)
	{
		foreach (int castleSpecificAbilityId in castleSpecificAbilityIdList)
		{
			if(castleSpecificAbilityId == specific_ability_id)
			{
				return true;
			}
		}
		return false;
	}

	static public bool IsHomeLevelUpSkillExsited
	{
		get
		{
			foreach (int castleSpecificAbilityId in castleSpecificAbilityIdList)
			{
				PN_M_CastleSpecificAbilityTable m = PN_M_CastleSpecificAbilityTable.hash[castleSpecificAbilityId];
				// True as soon as any held ability's master row has type 12; a held id missing
				// from the master hash throws KeyNotFoundException.
				if (m.type == 12)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Unlike SetNetDataByPart, this clears its list and refills it from tList, keeping duplicates
	/// and order as received.
	/// </summary>
	static public void SetNetDataAll(PN_NetPlayerSpecificAbilityData [] tList)
	{
		castleSpecificAbilityCompIdList.Clear();
		foreach( PN_NetPlayerSpecificAbilityData l in tList )
		{
			castleSpecificAbilityCompIdList.Add( l.castle_specific_ability_id );
		}
	}
	
	static public string GetUnlockType(int tID)
	{
		string[] type =  new string[]
		{"ゴールド","クエスト「id」をクリア","拠点「id」を獲得","拠点「id」体解禁","ユニット「」種獲得","ログイン合計「id」日","ミッション「id」個クリア"};
		
		// tID indexes the array directly, so only 0 to 6 are valid and other values throw
		// IndexOutOfRangeException; the array is rebuilt on every call.
		return type[tID];
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 拠点特殊効果表.
	/// </summary>
	/// <param name="_tCastle">拠点データ.</param>
	/// <param name="tId">IDマスター.</param>
	/// <param name="tDataList">特殊効果表.</param>
	static private bool AddAbilityListFromIdList( PN_P_CastleData				_tCastle,
	                                              int							tId,
	                                              ref List<PN_M_CastleSpecificAbilityTable>	tDataList )
	{
		if( tDataList == null ){ return false; }
		if( _tCastle == null ){ return false; }
		
		List<PN_M_CastleSpecificAbilityTable>	dList = PN_M_CastleSpecificAbilityTable.list;
		
		// Adds only the first master row whose id equals tId and returns true, or false when none
		// matches; _tCastle is only null-checked.
		for( int i=0, imax=dList.Count; i<imax; i++ )
		{
			PN_M_CastleSpecificAbilityTable dData = dList[i];
			if( dData == null ){ continue; }
			
			if( dData.id != tId ){ continue; }
			
			tDataList.Add( dData );
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 拠点特殊効果表.
	/// </summary>
	/// <param name="_tCastle">拠点データ.</param>
	/// <param name="tDataList">特殊効果表.</param>
	static private bool GetCastleSkillData( PN_P_CastleData				_tCastle,
	                                        ref List<PN_M_CastleSpecificAbilityTable>	tDataList )
	{
		//NGチェック.
		if( _tCastle == null ){ return false; }
		if( tDataList == null ){ return false; }
		
		//拠点のレベルを取得.
		int		dLevel				= _tCastle.masterLevel;
		
		//特殊効果条件テーブルを取得.
		List<PN_M_CastleSpecificAbilityUnlockConditionTable>	dSpecificUnlockConditionTableList
		= PN_M_CastleSpecificAbilityUnlockConditionTable.list;
		if( dSpecificUnlockConditionTableList == null ){ return false; }
		
		int		dMax	= dSpecificUnlockConditionTableList.Count;
		if( dMax == 0 ){ return false; }
		
		//テーブル数分ループ.
		for( int i=0; i<dMax; i++ )
		{
			// Collects the abilities whose condition is type 1 with a value exactly equal to this
			// castle's level, so the list holds the abilities granted at that level alone, not
			// every level up to it. Null rows and other condition types are skipped.
			PN_M_CastleSpecificAbilityUnlockConditionTable	dSpecificUnlockConditionTable = dSpecificUnlockConditionTableList[i];
			if( dSpecificUnlockConditionTable == null ){ continue; }
			
			//種類を確認.
			//1 拠点レベル.
			if( dSpecificUnlockConditionTable.unlock_condition_type != 1 ){ continue; }
			
			//値を確認.
			if( dSpecificUnlockConditionTable.unlock_condition_value != dLevel ){ continue; }
			
			//拠点特殊効果idを取得する.
			AddAbilityListFromIdList(
				_tCastle,
				dSpecificUnlockConditionTable.castle_specific_ability_id,
				ref tDataList
			);
		}
		
		// True even when nothing matched; false comes only from the null and empty guards above.
		return true;
	}
	/// <summary>
	/// 拠点特殊効果表にあるか.
	/// </summary>
	/// <param name="tDataList">特殊効果表.</param>
	/// <param name="tAbility">拠点特殊効果.</param>
	static private bool IsNewAbility( ref List<PN_M_CastleSpecificAbilityTable>	tDataList,
	                                  ref PN_M_CastleSpecificAbilityTable			tAbility )
	{
		//NGチェック.
		if( tDataList == null ){ return false; }
		if( tAbility == null ){ return false; }
		
		int		dMax	= tDataList.Count;
		// An empty source list makes every destination ability count as new.
		if( dMax == 0 ){ return true; }
		
		//チェック中の拠点特殊効果分ループ.
		for( int i=0; i<dMax; i++ )
		{
			// Matching is on name, rank and type, not on id, so a different row sharing those
			// three values still counts as already held.
			PN_M_CastleSpecificAbilityTable		dAbility	= tDataList[i];
			
			// Returns false as soon as an earlier entry matches in name, rank and type.
			if( dAbility.name == tAbility.name &&
			    dAbility.rank == tAbility.rank &&
			    dAbility.type == tAbility.type ){ return false; }
		}
		
		return true;
	}
	/// <summary>
	/// 拠点特殊効果.
	/// </summary>
	/// <param name="_tCastleSrc">拠点リザルト前.</param>
	/// <param name="_tCastleDst">拠点リザルト後.</param>
	static public List<PN_M_CastleSpecificAbilityTable> GetSubSkillData( PN_P_CastleData				_tCastleSrc,
	                                                                     PN_P_CastleData				_tCastleDst )
	{
		//NGチェック.
		if( _tCastleSrc == null ){ return null; }
		if( _tCastleDst == null ){ return null; }
		
		
		//拠点リザルト前の特殊効果種類を取得.
		List<PN_M_CastleSpecificAbilityTable>	dAbilityListSrc	= new List<PN_M_CastleSpecificAbilityTable>();
		List<PN_M_CastleSpecificAbilityTable>	dAbilityListDst	= new List<PN_M_CastleSpecificAbilityTable>();
		
		// The boolean results are ignored; on failure a list stays empty. Example: src level 3 and
		// dst level 4 collect the abilities granted at exactly 3 and at exactly 4, and the level-4
		// entries with no name, rank and type match among the level-3 ones are returned.
		GetCastleSkillData( _tCastleSrc, ref dAbilityListSrc );
		GetCastleSkillData( _tCastleDst, ref dAbilityListDst );

		List<PN_M_CastleSpecificAbilityTable>	returnList	= new List<PN_M_CastleSpecificAbilityTable>();
		
		//拠点リザルト後の特殊効果分ループ.
		for( int i=0, dMax=dAbilityListDst.Count; i<dMax; i++ )
		{
			PN_M_CastleSpecificAbilityTable		dAbilityDst	= dAbilityListDst[i];
			
			if( dAbilityDst == null ){ continue; }
			
			//新規に解放された特殊効果かどうか状態を返す.
			if( !IsNewAbility(ref dAbilityListSrc, ref dAbilityDst ) ){ continue; }
			
			returnList.Add( dAbilityDst );
		}

		// Keeps destination order; an empty list means nothing new, and null is returned only when
		// either castle is null.
		return returnList;
	}
	///////////////////////////////////////////////////////////////////////////////////////////////
	
}
