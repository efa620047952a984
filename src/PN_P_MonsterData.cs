/*
 * Keeps the player's owned monsters as a static list plus a dictionary keyed by id, filled from
 * CSV dummy data, a full server list or partial server updates. Each instance stores only its own
 * progress (level, experience, limit breaks, boost) and derives its stats on demand from its
 * master row, found through masterId, and from the rank, boost, growth and rarity tables. Derived
 * values chain: score uses DPS, HP, critical and cost corrections, summonCost uses score, and
 * soulBonus uses summonCost. Loaders rebuild hash through MakeHash whenever they replace list, and
 * every stat lookup needs those master tables to be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable ]
public class PN_P_MonsterData : PN_PlayerDataBase {
	// モンスターデータ
	public int id;
	/// <summary>
	/// Key into PN_M_MonsterData.hash, used by master and so by nearly every derived property.
	/// </summary>
	public int masterId;
	public int level = 1;
	public int experience;
	/// <summary>
	/// Multiplied by gainLevel in limitMaxLevel to raise the level cap.
	/// </summary>
	public int limitBreak;
	/// <summary>
	/// Key into PN_M_MonsterBoostTable for BoostDPS, BoostHP and GetRankStr, and the value tested
	/// by Boost-type passive skill conditions.
	/// </summary>
	public int boost;
	/// <summary>
	/// Filled only from the server's score field; LoadDummy leaves it at 0.
	/// </summary>
	public int recommendScore;
	
	/// <summary>
	/// Holds the monsters in load order; hash refers to the same instances, so an edit made through
	/// one is seen through the other.
	/// </summary>
	public static List<PN_P_MonsterData> list;
	/// <summary>
	/// Built from list by MakeHash, or kept in step with it by SetNetDataByPart.
	/// </summary>
	public static Dictionary< int, PN_P_MonsterData > hash;
	
	
	
	// ============================================
	
	public int tutorialOverrideSummonCost = -1;
	/// <summary>
	/// Same rule as the cost override: summonWait uses it only when it is above 0.
	/// </summary>
	public float tutorialOverrideSummonWait = -1;
	
	// ============================================
		
	/// <summary>
	/// Counts this instance.
	/// </summary>
	public static int Count()
	{
		// Returns 0 before any load and after Reset.
		if( list == null ) return 0;
		return list.Count;
	}	// Count
	
	/// <summary>
	/// すべてのデータを読み込む
	/// </summary>
	public static bool LoadDummyAll( string tPath )
	{
		// LoadAllBase fills list through the ref parameter; a negative count means failure, and
		// hash is then left as it was.
		int n = LoadAllBase< PN_P_MonsterData >( tPath, ref list );
		if( n < 0 ) return false;
		MakeHash();
		return true;
	}	// LoadDummyAll
	
	
	/// <summary>
	/// ダミーデーターから情報を読み込む
	/// </summary>
	public override bool LoadDummy( CSVObject tCSV )
	{
		// Column 0 is skipped, and fields are read in the order id, masterId, level, experience,
		// limitBreak, boost.
		int i = 1;
		id = tCSV.GetInt( i ); ++ i;
		// Returning here leaves the remaining fields at their defaults, so level stays 1.
		if( id <= 0 ) return false;	// idが無ければ取得しない
		masterId = tCSV.GetInt( i ); ++ i;
		level = tCSV.GetInt( i ); ++ i;
		experience = tCSV.GetInt( i ); ++ i;
		limitBreak = tCSV.GetInt( i ); ++ i;
		boost = tCSV.GetInt( i ); ++ i;
		
		return true;
	}	// LoadDummy
	
	/// <summary>
	/// ハッシュをつくる
	/// </summary>
	public static void MakeHash()
	{
		// The old dictionary is dropped and a fresh one built; list must not be null, and a
		// repeated id makes Add throw.
		if( hash != null )
		{
			hash.Clear();
			hash = null;
		}
		
		hash = new Dictionary< int,PN_P_MonsterData >();
		for( int i = 0, max = list.Count; i < max; ++ i )
		{
			hash.Add( list[ i ].id, list[ i ] );
		}
	}	// MakeHash
	
	/// <summary>
	/// ハッシュをリセットする
	/// </summary>
	public static void Reset()
	{
		// Both collections end up null, so MakeHash will throw until list is assigned again.
		if( hash != null )
		{
			hash.Clear();
			hash = null;
		}
		
		if( list != null )
		{
			list.Clear();
			list = null;
		}
	}
	
	/// <summary>
	/// 指定したモンスターが所持しているかどうか
	/// </summary>
	public static bool IsMonsterExsited( int tMonsterId )
	{
		// Checks the master data dictionary with the given id, not the player's own hash.
		return PN_M_MonsterData.hash.ContainsKey(tMonsterId);
	}
	
	/// <summary>
	/// マスターデータを返す
	/// </summary>
	public	PN_M_MonsterData master{
		get{
			// An unknown masterId is logged and falls back to the master row with key 2; if that
			// key is also missing, the indexer throws.
			if( PN_M_MonsterData.hash.ContainsKey( masterId ) ) return PN_M_MonsterData.hash[ masterId ];

			Debug.Log("monser master error = " + masterId);
			return PN_M_MonsterData.hash[2];
		}
	}
	public	string	name{ get{ return master.name;} }
	public	int		battleType{ get{ return master.battle_type;} }
	public	int		monsterSize{ get{ return master.monster_size;} }
	public	int		rarity{ get{ return master.rarity;} }
	public 	int		element{ get{ return master.element_type; } }
		
	public 	string 	description{ get { return master.description; } }
	public	float	dps{ get {return GetDPS(level);} }
	public	float	GetDPS( int tLevel )
	{
		float dps_base 	= master.dps_base;
		float dps_max 	= master.dps_max;
		// dps_max includes the largest boost percentage, which is removed here to get the
		// unboosted ceiling; dps_max 200 with maxBoostDPS 20 gives 160.
		float dps_maxWithoutBoost = dps_max * ( 1 - maxBoostDPS * 0.01f );
		
		float gap = dps_maxWithoutBoost - dps_base;
		// The growth table's cumulative factor scales the stat along the curve: at fullMaxLevel
		// dps1 reaches the unboosted ceiling, and at a factor of 0 it stays at dps_base. For base
		// 100, ceiling 160, full factor 60 and level factor 30, per_factor is 1 and dps1 is 130.
		float full_factor = PN_MonsterGrowingFactorTable.hash[ fullMaxLevel ].cumulative_factor;
		float per_factor = gap / full_factor;
		float dps1 = per_factor * PN_MonsterGrowingFactorTable.hash[ tLevel ].cumulative_factor + dps_base;
		
		// The current boost adds a percentage of the full dps_max: BoostDPS 10 with dps_max 200
		// adds 20, giving 150.
		float dps = dps1 + dps_max * (BoostDPS * 0.01f);
		return dps;
	}
	/// <summary>
	/// DPS divided by attacks per second, truncated to an int.
	/// </summary>
	public	int		attack{ get { return (int)(dps / attackSpeed); } }
	/// <summary>
	/// Uses the same growth curve as GetDPS, always at the current level, and is truncated to an
	/// int.
	/// </summary>
	public 	int		hp{ get {
			float hp_base = (float)master.hp_base;
			float hp_max = (float)master.hp_max;
			float hp_maxWithoutBoost = hp_max * ( 1 - maxBoostHP * 0.01f );
			
			float gap = hp_maxWithoutBoost - hp_base;
			float full_factor = PN_MonsterGrowingFactorTable.hash[ fullMaxLevel ].cumulative_factor;
			float per_factor = gap / full_factor;
			float hp1 = per_factor * PN_MonsterGrowingFactorTable.hash[ level ].cumulative_factor + hp_base;
			
			float hp = hp1 + hp_max * (BoostHP * 0.01f);
			return (int)hp;
		} }
	public	float	attackRange{ get { return master.attack_range; } }
	public	float	attackSpeed{ get {
			float speed = 0;
			// Rank 0 means the master row's own value is used; any other rank reads the shared
			// rank table. The properties below follow the same pattern.
			int rank = master.attack_speed_rank;
			if( rank == 0 ) //攻撃速度ランクで指定
				speed = master.attack_speed;
			else
				speed = PN_M_MonsterAttackSpeedTable.hash[ rank ].speed;
			return speed;
		} }
	/// <summary>
	/// Seconds between attacks, the reciprocal of attackSpeed.
	/// </summary>
	public	float attackWait{get{ return 1f/attackSpeed;} }
	public	float	attackDelay{ get { return master.attack_detection_delay; } }
	public	float	attackSpeedCostCorrection{ get {
			float correction = 0;
			int rank = master.attack_speed_rank;
			if( rank == 0 ) //攻撃速度ランクで指定
				correction = master.attack_speed_cost_correction;
			else
				correction = PN_M_MonsterAttackSpeedTable.hash[ rank ].correction;
			return correction;
		} }
	public	float	moveSpeed{ get {
			float speed = 0;
			int rank = master.move_speed_rank;
			if( rank == 0 ) //移動速度ランクで指定
				speed = master.move_speed;
			else
				speed = PN_M_MonsterMoveSpeedTable.hash[ rank ].speed;
			return speed;
		} }
	public	float moveSpeedCostCorrection{ get {
			float correction = 0;
			int rank = master.move_speed_rank;
			if( rank == 0 ) //移動速度ランクで指定
				correction = master.move_speed_cost_correction;
			else
				correction = PN_M_MonsterMoveSpeedTable.hash[ rank ].correction;
			return correction;
		} }
	public	float	critical{ get {
			float c = 0;
			int rank = master.critical_rank;
			if( rank == 0 )	//クリティカルランクで指定
				c = master.critical;
			else
				c = PN_M_MonsterCriticalTable.hash[ rank ].critical;
			return c;
		} }
	public	float	weight{ get {
			float w = 0;
			int rank = master.weight_rank;
			if( rank == 0 )		//重量ランクで指定
				w = master.weight;
			else
				w = PN_M_MonsterWeightTable.hash[ rank ].weight;
			return w;
		} }
	public	int		summonCost{ get {
			// The order of precedence is the tutorial override, then a non-zero fixed master cost,
			// then the cost derived from score.
			if( tutorialOverrideSummonCost > 0 ) return tutorialOverrideSummonCost;
			if( master.summon_cost != 0 ) return master.summon_cost;	// カード保存があったらそれを返す
			// Score is scaled by two percentage corrections: score 5000, rarity correction 100 and
			// master correction 120 give 6000.
			float score_t = score * PN_M_MonsterRarityTable.hash[ rarity ].summon_cost_correction * 0.01f * master.summon_cost_correction * 0.01f;
			// Rounds down to a multiple of 10: 6000 becomes 600, and 6789 becomes 670.
			int res = (int)((score_t * 0.01f)) * 10;
			
			return res;
		} }
	/* GD2.0 參照点：4.15　召喚に関して */
	public	float summonWait{ get {
			if( tutorialOverrideSummonWait > 0 ) return tutorialOverrideSummonWait;
			float level_necessary = 0.1f;
			// Adds 0.1 seconds for each level above 1: cooldown_correction 3 at level 11 gives
			// 4.0.
			float waitTime = master.cooldown_correction + level_necessary * (level - 1);
			return waitTime;
		} }
	public	float	height{ get { return master.height_from_the_ground; } }
	public int		soulBonus{
		get {
			float wA = 0.33f;
			// One third of summonCost, scaled by a percentage: 600 × 0.33 × 100% gives 198.
			int bonus = (int)(summonCost * wA * master.flaresoul_correction * 0.01f);
			return bonus;
		} }
	public Vector2	offset{ get { return new Vector2(master.collision_x, master.collision_y); } }
	public Vector2	collision{ get { return new Vector2(master.collision_width, master.collision_height); } }
	public float	safetyRange{ get{ return master.safety_range; } }

	public int		attackSe{ get { return master.attack_se; } }
	public int		attackHitSe{ get { return master.attack_hit_se; } }
		
	public int		identifier{ get { return master.sprite_identifier; } }
	public int		sprite{
		get {
			//ボスは5000番台
			if (master.boss_id != 0) {
				// Boss sprites are offset by 5000 from their identifier.
				return master.sprite_identifier + 5000;
			}
			return master.sprite_identifier;
		}
	}

	public int		longattack_id{ get{return master.longattack_sprite_identifier;} }
	
	/// <summary>
	/// When the hit sprite id is 0, the element value is used in its place.
	/// </summary>
	public int		hit_sprite{		get	{ return master.hit_sprite_identifier!=0?master.hit_sprite_identifier:element;}	}

	public float	scale{ get { return master.battle_graphic_scale; } }
	
	public int		price{ get{ return PN_M_MonsterRarityTable.hash[ master.rarity ].price; } }

	/// <summary>
	/// Knock-back type 3 returns the full HP and type 2 returns 1; any other type returns HP times
	/// execute_hp_rate percent, truncated, so hp 1000 at rate 25 gives 250.
	/// </summary>
	public int		knockbackDamage{
		get{
			//executeLastであれば、最大HPを与える
			if(PN_M_MonsterKnockBackTable.hash[ master.monster_knock_back_id ].type == 3 ) { return hp; }
			//noExecuteであれば、表記上は0%だが仕様では１ダメージない
			if(PN_M_MonsterKnockBackTable.hash[ master.monster_knock_back_id ].type == 2 ) { return 1; }
			//execute, executeLinkageの場合
			return (int)(hp * (PN_M_MonsterKnockBackTable.hash[ master.monster_knock_back_id ].execute_hp_rate / 100f) );
		}
	}
	
	public	int		baseMaxLevel{ get{ return master.level_max; } }
	/// <summary>
	/// Cap after the current limit breaks: level_max 50, gain 5 and limitBreak 2 give 60.
	/// </summary>
	public	int		limitMaxLevel{ get{ return baseMaxLevel + gainLevel * limitBreak; } }
	/// <summary>
	/// Cap with every limit break applied: level_max 50, 4 breaks and gain 5 give 70. The stat
	/// curves use it as their end point.
	/// </summary>
	public	int		fullMaxLevel{ get{ return master.level_max + master.limit_break_count_max * master.increase_level_of_limit_break; } }
	public	int		gainLevel{ get{ return master.increase_level_of_limit_break; } }
	public	int		levelGainCount{ get{ return master.limit_break_count_max; } }
	
	/// <summary>
	/// Limit-break maximum plus evolution rank, minus 1.
	/// </summary>
	public	int		maxBoostCount{ get { return master.limit_break_count_max + master.evolution_rank - 1; } }
	public	float	BoostDPS{ get { return PN_M_MonsterBoostTable.hash[ boost ].dps; } }
	public	float	BoostHP{ get { return PN_M_MonsterBoostTable.hash[ boost ].hp; } }
	
	/// <summary>
	/// Uses Count - 1 as the key, so the boost table's keys must run from 0 without gaps, with the
	/// largest boost under the last key.
	/// </summary>
	public	float	maxBoostDPS{ get { return PN_M_MonsterBoostTable.hash[ PN_M_MonsterBoostTable.hash.Count - 1 ].dps; } }
	public	float	maxBoostHP{ get { return PN_M_MonsterBoostTable.hash[ PN_M_MonsterBoostTable.hash.Count - 1 ].hp; } }
	/// <summary>
	/// The share of the current HP that comes from the boost, rounded up; hp already includes that
	/// boost.
	/// </summary>
	public	int		addBoostHP{ get{ float add = hp * (BoostHP / 100.0F); return Mathf.CeilToInt(add);} }
	public	int		addBoostDps{ get{ float add = dps * (BoostDPS / 100.0F); return Mathf.CeilToInt(add);} }
	public	int		GetTotalDps(){ return (int)dps; }//※プレイヤーデータを追加して放り込まないと、ブーストの値が取れない
	/// <summary>
	/// Experience needed for the step to the next level, not a running total.
	/// </summary>
	public	int		nextExperience{ get{ return GetNextExperience( level + 1 );} }
	public	int		GetNextExperience( int tLevel )
	{
		int exp = 0;
		// A rarity matching none of the enum cases leaves the result at 0.
		switch((eMonsterRarity)rarity) {
		case eMonsterRarity.One:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity1_necessary_experience;
			break;
		case eMonsterRarity.Two:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity2_necessary_experience;
			break;
		case eMonsterRarity.Three:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity3_necessary_experience;
			break;
		case eMonsterRarity.Four:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity4_necessary_experience;
			break;
		case eMonsterRarity.Five:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity5_necessary_experience;
			break;
		case eMonsterRarity.Six:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity6_necessary_experience;
			break;
		case eMonsterRarity.Seven:
			exp = PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity7_necessary_experience;
			break;
		}
		return exp;
	}
	public	float	GetNowExperiencePercentage()
	{
		// Starts at level 1 and subtracts each level's requirement until the remainder no longer
		// covers the next one, then returns the fraction reached within that level. With 100
		// needed for level 2, 150 for level 3 and 180 experience, 80 is left over, giving 80/150 ≈
		// 0.53. An exact fit, such as 100 experience, returns 1.0, and 0 experience returns 0.
		int experience = GetExperience();
		int remainePointer = 0;
		int levelTemp = 1;
		while(true){
			remainePointer = experience;
			experience -= GetNextExperience( levelTemp+1 );
			
			//can't levelup
			if(experience <= 0){
				return (float)remainePointer / (float)GetNextExperience( levelTemp + 1 );
			}
			
			levelTemp++;
		}
	}
	/// <summary>
	/// Same rarity switch as GetNextExperience, but it reads the cumulative-total column.
	/// </summary>
	private int GetTotalExperienceContainNoneOfCurrentExp( int tLevel )
	{
		int exp = 0;
		switch((eMonsterRarity)rarity) {
		case eMonsterRarity.One:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity1_total_experience;
			break;
		case eMonsterRarity.Two:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity2_total_experience;
			break;
		case eMonsterRarity.Three:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity3_total_experience;
			break;
		case eMonsterRarity.Four:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity4_total_experience;
			break;
		case eMonsterRarity.Five:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity5_total_experience;
			break;
		case eMonsterRarity.Six:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity6_total_experience;
			break;
		case eMonsterRarity.Seven:
			exp += PN_M_MonsterLevelUpExperienceTable.hash[ tLevel ].rarity7_total_experience;
			break;
		}
		return exp;
	}
	// 経験値の増加値（最低値から。現在経験値を引いた値）
	public	int GetAddInitialExperience()
	{
		// Looks up the cumulative total for level 1 only.
		return GetTotalExperienceContainNoneOfCurrentExp(1);
	}
	public	int GetExperience(){
		return experience;
	}
	public	int GetAddExperience( int tElement, int tRarity )
	{
		// Current experience plus the level-1 total, scaled by a percentage rate; with 900 + 100
		// and a rate of 150 the result is 1500.
		float exp = experience;
		exp += GetAddInitialExperience();
		//テーブルではマイナスレアで指定出来るように
		PN_M_MonsterExperienceIncreaseRateTable ert = 
		PN_M_MonsterExperienceIncreaseRateTable.hash[ rarity - tRarity ];
		// Compares tElement with this monster's element to choose between the two rates.
		if( tElement != element ) exp *= ert.another_battle_type_increase_rate / 100f;
		else exp *= ert.same_battle_type_increase_rate / 100f;
		
		// Rounded up, so any fraction counts as a whole point.
		return Mathf.CeilToInt(exp);
	}
	
	public	string	GetRankStr()
	{
		// A boost value at or beyond the table count returns an empty string rather than looking
		// it up.
		if( PN_M_MonsterBoostTable.hash.Count > boost )
			return PN_M_MonsterBoostTable.hash[ boost ].name;
		else
			return string.Empty;
	}
		
	public 	float	score{ get{ return GetScore(level); } }
	public	float	GetScore( int tLevel )
	{
		//スコア計算で使用するDPSは、バフを含まない
		float tDps = GetDPS(tLevel);
		
		float criticalPer = critical * 0.01f;
		// Expected damage with critical hits doing double: DPS 100 at 20% critical gives 40 + 80 =
		// 120.
		float attackWithCritical = tDps * 2f * criticalPer + tDps * ( 1f - criticalPer );
		
		float concW = 5;
		
		// Attack is weighted 5 times against HP (120 × 5 + 1000 = 1600), then three percentage
		// corrections are applied.
		float points = attackWithCritical * concW + hp;
		float scoreH		= points 
							* attackSpeedCostCorrection * 0.01f
							* moveSpeedCostCorrection * 0.01f
							* PN_M_MonsterTypeCorrectionTable.hash[ battleType ].correction * 0.01f;
		
		return scoreH;
	}
	
	
	public int proficiency {
		// Always returns 1; the setter discards its value.
		get{return 1;}
		set{}
	}
	
	
//	=====================================
	// ここから、パッシブスキル関係

	/// <summary>
	/// マスターデータから、表示されるパッシブスキルを返す
	/// </summary>
	public List<PN_M_MonsterPossessionSkillTable> GetPossessionSkills()
	{
		// Returns a new list on each call, holding the possession rows whose group matches the
		// master's group number.
		return PN_M_MonsterPossessionSkillTable.list.FindAll( 
			delegate( PN_M_MonsterPossessionSkillTable s ) { return s.group_number == master.possession_skill_group_number; }
		);
	}
	
	
	/// <summary>
	/// パッシブスキル一覧を取得
	/// </summary>
	public List<PN_M_MonsterPassiveSkillData> GetPassiveSkills()
	{
		return GetPassiveSkills( level, boost );
	}
	public List<PN_M_MonsterPassiveSkillData> GetPassiveSkills( int tLevel, int tBoost )
	{
		List<PN_M_MonsterPossessionSkillTable> skillSetList = GetPossessionSkills();
		List<PN_M_MonsterPassiveSkillData> skillDataList = new List<PN_M_MonsterPassiveSkillData>();
		
		foreach( PN_M_MonsterPossessionSkillTable skill in skillSetList )
		{
			// Level entries are tested against tLevel and Boost entries against tBoost; any other
			// condition type is skipped.
			switch((eMonsterPossesionSkillType)skill.condition_type)
			{
			case eMonsterPossesionSkillType.Level:
				if (tLevel >= skill.condition_value) {
					PN_M_MonsterPassiveSkillData d = PN_M_MonsterPassiveSkillData.hash[skill.skill_id];
					
					// When a skill of the same type is already in the list, the higher rank
					// replaces it there. d is only appended when no skill of its type is present.
					bool dup = false;
					for (int f = 0; f < skillDataList.Count; f++) {
						//同じタイプのスキルがかぶっている場合、高いRankを採用
						if(d.type == skillDataList[f].type){
							if(d.rank > skillDataList[f].rank){
								skillDataList[f] = d;
							}
							dup = true;
							break;
						}
					}
					if(!dup) skillDataList.Add(d);
				}
				break;
			case eMonsterPossesionSkillType.Boost:
				if (tBoost >= skill.condition_value) {
					PN_M_MonsterPassiveSkillData d = PN_M_MonsterPassiveSkillData.hash[skill.skill_id];
					
					for (int f = 0; f < skillDataList.Count; f++) {
						//同じタイプのスキルがかぶっている場合、高いRankを採用
						if(d.type == skillDataList[f].type){
							if(d.rank > skillDataList[f].rank){
								skillDataList[f] = d;
							}
							break;
						}
					}
					skillDataList.Add(d);
				}
				break;
			default:
				break;
			}
		}
		return skillDataList;
	}
	
	/// <summary>
	/// パッシブスキル表示用テーブルを取得
	/// </summary>
	public PN_M_MonsterPassiveSkillData[] GetDispSkillTable()
	{
		return GetDispSkillTable( level, boost );
	}
	public PN_M_MonsterPassiveSkillData[] GetDispSkillTable( int tLevel, int tBoost )
	{
		// Four display slots: each passive fills the first empty slot or overwrites a slot holding
		// the same type, so a later entry replaces an earlier one. Unfilled slots stay null.
		PN_M_MonsterPassiveSkillData[] table = new PN_M_MonsterPassiveSkillData[ 4 ];
		
		//スキルを取ってくる
		List<PN_M_MonsterPassiveSkillData> passiveList = GetPassiveSkills( tLevel, tBoost );
		
		foreach( PN_M_MonsterPassiveSkillData passive in passiveList )
		{
			bool exist = false;
			for( int i = 0; i < table.Length; ++ i )
			{
				//スキルが存在していない場合は、そのまま突っ込む
				if( table[ i ] == null )
				{
					table[ i ] = passive;
					exist = true;
					break;
				}
			
				//同じスキルの場合は後のもので上書きする
				if( table[ i ].type == passive.type )
				{
					table[ i ] = passive;
				
					exist = true;
					break;
				}
			}
		
			//存在していなくて、テーブルスペースが無い場合は、追加する
			if( ! exist && table.Length != 4 )
			{
				table[ table.Length ] = passive;
			}
		}
		
		return table;
	}
	
	/// <summary>
	/// マスターデータの情報からBossスキルを返す
	/// </summary>
	public BossSkill boosSkill{ get{ return new BossSkill( master.boss_id, 1 ); }}
	
	public BossSkill GetBossSkill( int tLevel )
	{
		return new BossSkill( master.boss_id, tLevel );
	}
	
		/// <summary>
	/// ボスが使うスキルのデータを返す
	/// </summary>
	public class BossSkill { 
		//スキル表示用の名前
		public string name;
		//スキルＰ初期化ポイント
		public float initializePoint;
		//スキルＰ上昇速度 (１秒のＰ)
		public float chargePoint;
		//スキルＰー待機中一観柱
		public float standbyPoint;
		//スキルＰー発動中一回
		public float executePoint;
		//キャンセル_回復
		public float cancelTotalDamage;
		//クールダウン時間(SP溜め直しまでの時間)
		public float cooldownTime;
		//攻撃SE
		public int attackSe;
		//攻撃ヒットSE
		public int attackHitSe;
		//ダメージ値
		public float[] parameter;
		
		/// <summary>
		/// Copies the boss skill row for tId, then takes the six parameters from the first
		/// parameter row whose skill id and level both match; if no row matches, parameter stays
		/// null.
		/// </summary>
		public BossSkill( int tId, int tLevel )
		{
			PN_M_MonsterBossSkillTable table = PN_M_MonsterBossSkillTable.hash[ tId ];
			if( table != null )
			{
				name = table.name;

				initializePoint = table.energy_initialize;
				chargePoint = table.energy_charge_point_per_second;
										 
				standbyPoint = table.energy_standby_point;						

				executePoint = table.energy_execute_point;

				cancelTotalDamage = table.cancel_total_damage;
				
				cooldownTime = table.cooldown_time;

				attackSe = table.attack_se;
				attackHitSe = table.attack_hit_se;
				
				//個別パラメータを探して放り込む
				for( int i = 0, max = PN_M_MonsterBossSkillParameterTable.Count(); i < max; ++ i )
				{
					if( PN_M_MonsterBossSkillParameterTable.list[ i ].skill_id == tId
					&& PN_M_MonsterBossSkillParameterTable.list[ i ].skill_level == tLevel )
					{
						PN_M_MonsterBossSkillParameterTable data = PN_M_MonsterBossSkillParameterTable.list[ i ];
						parameter = new float[ 6 ] { data.parameter1, data.parameter2, data.parameter3, data.parameter4,  data.parameter5,  data.parameter6 };
						break;
					}
				}
				
				
			}
		}
	}
	
	
		/// <summary>
		// 遠距離攻撃を返す
		/// </summary>
		public class LongAttack {
		/// <summary>
		/// Plain holder for a long-attack table row, filled only through the constructor.
		/// </summary>
		public int kind;
		public float speed;
		public  int sprite; 
		public string description;
		
		public LongAttack(int tKind, float tSpeed, int tSprite, string tDescription)
		{
			kind = tKind;
			speed = tSpeed;
			sprite = tSprite;
			description = tDescription;	
		
		
		}	
	}
	
	
	public int longAttack_kind{
		get{
			// An unknown id logs a warning and returns kind 0.
			if( PN_M_MonsterLongAttackTable.hash.ContainsKey( longattack_id )){
				return PN_M_MonsterLongAttackTable.hash[longattack_id ].kind;
			}
			Debug.LogWarning("PN_M_MonsterLongAttackTable key is NotFound. Key is " + longattack_id );
			return 0;
		}
	}
	
	public int longattack_sprite {
		get{
			//マスターデータのリリースでIDが４（ウィスプ）が存在しない状態になってしまったの
			//で、もし存在しなかったときは単に0を返す・・
			
			if(longattack_id == 0){	
			// An id of 0 returns 0 without any lookup; an unknown id also returns 0, after a
			// warning.
			return 0;	}
			
				if(!PN_M_MonsterLongAttackTable.hash.ContainsKey(longattack_id)	)
				{
					Debug.LogWarning("longattack_sprite Key is invalid. key is" + longattack_id);
					return 0;
				}
				return PN_M_MonsterLongAttackTable.hash[longattack_id].sprite;
		}
	}
	
	public float longAttack_speed {
		get{
			// Unlike kind and sprite, this looks the id up directly, with no key check.
			return PN_M_MonsterLongAttackTable.hash[ longattack_id ].speed;
		}
	}
	
	public LongAttack longAttack{ 
		get{
			// Keyed by the master's long-attack identifier, the same value longattack_id returns.
			PN_M_MonsterLongAttackTable attack = PN_M_MonsterLongAttackTable.hash[ master.longattack_sprite_identifier ];
			if(attack == null) {return null;}
		
			return new LongAttack( attack.kind, attack.speed, attack.sprite, attack.description );
		}	
	}
	
	
	/// <summary>
	/// 吹き出しを返す
	/// </summary>
	public static Ballon GetBallonById( int tId )
	{	
		// An unknown id returns null instead of a Ballon.
		if( ! PN_M_MonsterBallonTable.hash.ContainsKey( tId) ) return null;
		return new Ballon( PN_M_MonsterBallonTable.hash[ tId ].probability, PN_M_MonsterBallonTable.hash[ tId ].priority );
	}
	
	
	
	/// <summary>
	/// タップしたときの吹き出しのクラス
	/// </summary>
	public class Ballon {
		// 表出頻度
		public float probability;
		/// <summary>
		/// Copied from the balloon table along with probability.
		/// </summary>
		public float priority;
		
		public Ballon( float tProbability, float tPriority )
		{
			probability = tProbability;
			priority = tPriority;
		}
	}
	
	//==================================================
	//フィギュアのスケールを返す
	/// <summary>
	/// リストで使用するスケールを返す
	/// </summary>
	public	float	GetFigureScale()
	{
		// monsterSize 0–4 picks a list scale, so size 2 gives 0.68; any other size keeps 1.
		float res = 1f;
		//動的フロートの宣言が出来ないのでそのまま置く
		float[] scale = new float[] { 1f, 0.82f, 0.68f, 0.58f, 0.52f };
		if( 0 <= monsterSize && monsterSize < scale.Length )
		{
			res = scale[ monsterSize ];
		}
		return res;
	}
	
	/// <summary>
	/// ホーム画面で使用するスケールを返す
	/// </summary>
	public	float	GetHomeFigureScale()
	{
		float res = 1f;
		//動的フロートの宣言が出来ないのでそのまま置く
		float[] scale = new float[] { 1f, 0.9f, 0.82f, 0.76f, 0.72f };
		if( 0 <= monsterSize && monsterSize < scale.Length )
		{
			res = scale[ monsterSize ];
		}
		return res;
	}
	
	/// <summary>
	/// リストで使用するDepth値を返す
	/// </summary>
	public	float	GetFigureDepth( int tIndex )
	{
		//バトルタイプ３は別の列を使う
 float[] data = new float[] { 16, 14, 12, 10, 8, 6, 4, 2, 0 };
 
 		// Maps the eight slot indexes to positions in data. Battle type 3 uses kryo, which is
 		// shifted 3 further along, so index 2 gives 12 by default and 6 for type 3. An index
 		// outside 0–7 returns 0.
 		int[] res = new int[] { 0, 1, 2, 2, 3, 3, 4, 4 };
 		int[] kryo = new int[] { 3, 4, 5, 5, 6, 6, 7, 7 };
		
		if( tIndex < 0 || tIndex >= 8 ) return 0;
		switch(battleType) {
		case 3:
			return data[ kryo[ tIndex ] ];
		default:
			return data[ res[ tIndex ] ];
		}
	}

	public int gokohoType{
		// Rarity 3 or lower gives 0; anything higher gives 1.
		get{return rarity<=3?0:1;}
	}
	
	public string gokohoTypeName{
		get{
			if(gokohoType == 0){
				// The effect asset names chosen by gokohoType.
				return "egg_eff_normal_ssa";
			}else{
				return "egg_eff_rare_ssa";
			}
		}
	}
	
	
	// ============================================================
	// ネット関連
	public static void SetNetDataByPart( PN_NetPlayerMonsterData[] tList )
	{
		// Merges a partial update. Existing ids are updated in place, so references held elsewhere
		// see the change. Logically deleted ids are removed from both collections, new live ids
		// are appended, and deleted ids that were never held are ignored.
		if(list == null) {
			list = new List<PN_P_MonsterData>();
		}
		if(hash == null) {
			hash = new Dictionary<int, PN_P_MonsterData>();
		}

		foreach( PN_NetPlayerMonsterData d in tList )
		{
			//既存であれば、データを更新
			if(hash.ContainsKey ( d.id )) {
				//logical_delete
				if(d.logical_delete_flag == false) {

					PN_P_MonsterData oldData = hash[d.id];

					oldData.id = d.id;
					oldData.masterId = d.monster_id;
					oldData.level = d.level;
					oldData.experience = d.experience;
					oldData.limitBreak = d.limit_break_count;
					oldData.boost = d.boost_count;
					oldData.recommendScore = d.score;
				}
				else {
					list.Remove(hash[d.id]);
					hash.Remove(d.id);
				}
			}
			else if(d.logical_delete_flag == false){
				//ない場合は突っ込む
				PN_P_MonsterData monsterData = new PN_P_MonsterData();
				monsterData.id = d.id;
				monsterData.masterId = d.monster_id;
				monsterData.level = d.level;
				monsterData.experience = d.experience;
				monsterData.limitBreak = d.limit_break_count;
				monsterData.boost = d.boost_count;
				monsterData.recommendScore = d.score;
				
				list.Add( monsterData );
				hash.Add( monsterData.id, monsterData );
			}
		}

	}

	/// <summary>
	/// Replaces the whole set: list is cleared in place, refilled in server order, and hash is
	/// rebuilt. A null or empty input leaves both empty.
	/// </summary>
	public static void SetNetDataAll( List<PN_NetMonsterData> tList ) {
		if( list == null ) list = new List< PN_P_MonsterData >();
		else list.Clear();
		if(tList == null || tList.Count == 0)	{ MakeHash(); return; }

		for(int i = 0; i < tList.Count; ++ i) {
			PN_P_MonsterData monsterData = new PN_P_MonsterData();
			monsterData.id = tList[i].id;
			monsterData.masterId = tList[i].monsterId;
			monsterData.level = tList[i].level;
			monsterData.experience = tList[i].experience;
			monsterData.limitBreak = tList[i].limitBreakCount;
			monsterData.boost = tList[i].boostCount;
			monsterData.recommendScore = tList[i].score;
			list.Add(monsterData);
		}
		MakeHash();
	}
	
	public static void ShowList()
	{
		// Logs each entry; name goes through master, so each masterId is resolved as it is
		// printed.
		int count = list.Count;
		Debug.Log("================== MonsterList");
		
		for(int i=0; i<count; ++i){
			PN_P_MonsterData data = list[i];
			Debug.Log("index [ "+ i +" ]");
			Debug.Log("id       : "+data.id);
			Debug.Log("masterId : "+data.masterId);
			Debug.Log("name     : "+data.name);
			Debug.Log("level    : "+data.level);
			Debug.Log("exp      : "+data.experience);
		}
	}
	
	// ゲーム用　ネット
	public static	PN_P_MonsterData	GetData( int tMasterId, int tLevel )
	{
		// Builds a standalone instance that is not added to list or hash; id and boost stay 0.
		PN_P_MonsterData data = new PN_P_MonsterData();
		data.masterId = tMasterId;
		data.level = tLevel;
		return data;
	}
}
