/*
 * Holds the player's per-fortress records and resolves their display, level and skill values from
 * the master tables. Records come from a CSV through LoadDummyAll, or from server data through
 * SetNetDataAll (a full rebuild) and SetNetDataByPart (a merge). All three keep the static list,
 * hash (keyed by record id) and hashFortress (keyed by fortress_id) in step. Instance properties
 * look up PN_M_FortressData by fortress_id on each access, and look up level values by scanning
 * PN_M_FortressLevelInformationTable for the fortress_id and level pair. The static current record
 * is picked by list position, so the list order set by the loaders matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_P_FortressData : PN_PlayerDataBase
{
	//======================================================
	// Class
	//======================================================
	public int	id;
	public int	player_id;
	public int	fortress_id;
	/// <summary>
	/// Starts at 1 so a record built without server or CSV data reads level 1 rows; level-based
	/// getters use it, and cost and rapis read level+1.
	/// </summary>
	public int	level = 1;
	public int	exp;
	/// <summary>
	/// Holds a __STATUS value as an int: 0 locked, 1 released, 2 unlocked.
	/// </summary>
	public int	status;

	//------------------------------------------------------
	// ListDummy
	//------------------------------------------------------
	public static	List<PN_P_FortressData>				list;
	/// <summary>
	/// Keyed by record id; Dictionary.Add in MakeHash throws ArgumentException on a repeated id.
	/// </summary>
	public static	Dictionary<int, PN_P_FortressData>	hash;
	/// <summary>
	/// Keyed by fortress_id, one record per fortress; SetNetDataByPart uses it to tell whether a
	/// fortress already has a record.
	/// </summary>
	public static	Dictionary<int, PN_P_FortressData>	hashFortress;

	//------------------------------------------------------
	// Interface
	//------------------------------------------------------
	public static	int	Count(){ return ( list == null ) ? 0 : list.Count; }

	/// <summary>
	/// Fills list through the base loader, then rebuilds both lookups from it; a negative loader
	/// result skips the rebuild and returns false.
	/// </summary>
	public static bool LoadDummyAll( string tPath )
	{
		int	result = PN_PlayerDataBase.LoadAllBase<PN_P_FortressData>( tPath, ref list );
		if ( result < 0 ){ return false; }
		MakeHash();
		MakeHashFortress();
		return true;
	}
	
	public override bool LoadDummy( CSVObject tCSV )
	{
		// Column 0 is skipped, so fields start at column 1 in the order id, player_id,
		// fortress_id, exp, level, status, with exp read before level.
		int	pos = 1;

		id = tCSV.GetInt( pos++ );
		// A row whose id is zero or negative stops here and returns false, leaving the remaining
		// fields unread.
		if ( id <= 0 ){ return false; }

		player_id = tCSV.GetInt( pos++ );
		fortress_id = tCSV.GetInt( pos++ );
		exp = tCSV.GetInt( pos++ );
		level = tCSV.GetInt( pos++ );
		status = tCSV.GetInt( pos++ );

		return true;
	}

	//------------------------------------------------------
	// Hash
	//------------------------------------------------------
	public static void	MakeHash()
	{
		// Any earlier dictionary is emptied and replaced, so records no longer in list stop
		// resolving; list itself must be non-null.
		if ( hash != null )
		{
			hash.Clear();
			hash = null;
		}

		hash = new Dictionary<int, PN_P_FortressData>();
		int	i, max = list.Count;
		for ( i = 0; i < max; i++ )
		{
			hash.Add( list[i].id, list[i] );
		}
	}

	public static void	MakeHashFortress()
	{
		if ( hashFortress != null )
		{
			hashFortress.Clear();
			hashFortress = null;
		}
		
		hashFortress = new Dictionary<int, PN_P_FortressData>();
		int	i, max = list.Count;
		for ( i = 0; i < max; i++ )
		{
			// Two records with the same fortress_id make Add throw, so list may hold only one
			// record per fortress when this runs.
			hashFortress.Add( list[i].fortress_id, list[i] );
		}
	}
	
	//======================================================
	// Master
	//======================================================
	public	PN_M_FortressData	master
	{
		get
		{
			// Returns null and logs when the master table has no row for fortress_id; the wrapper
			// properties below dereference that result directly.
			if ( PN_M_FortressData.hash.ContainsKey(fortress_id) )
			{ return PN_M_FortressData.hash[fortress_id]; }
			Debug.Log("fortress master error = " + fortress_id );
			return null;
		}
	}
	
	public	string	name { get{ return this.master.name; } }
	
	public	int	skillId{ get{ return this.master.skill_id; } }
	
	public	string	cannonName{ get{ return this.master.cannon_name; } }
	
	public	string	skillName
	{
		get
		{
			// An unknown skillId leaves data null, so the default value is returned.
			PN_M_FortressSkillData	data;
			PN_M_FortressSkillData.hash.TryGetValue( skillId, out data );
			return ( data == null ) ? string.Empty : data.name;
		}
	}
	
	public	ballet.balletKind	skillType
	{
		get
		{
			PN_M_FortressSkillData	data;
			// Same lookup as skillName; an unknown skill maps to __NONE, otherwise the stored type
			// number is cast to the enum.
			PN_M_FortressSkillData.hash.TryGetValue( skillId, out data );
			return ( data == null ) ? ballet.balletKind.__NONE : (ballet.balletKind)data.type;
		}
	}

	public	int	skillAttackSe
	{
		get
		{
			PN_M_FortressSkillData	data;
			PN_M_FortressSkillData.hash.TryGetValue( skillId, out data );
			// -1 is returned when the skill row is missing; skillAttackHitSe and skillEffectId use
			// the same fallback.
			return ( data == null ) ? -1 : data.attack_se;
		}
	}

	public	int	skillAttackHitSe
	{
		get
		{
			PN_M_FortressSkillData	data;
			PN_M_FortressSkillData.hash.TryGetValue( skillId, out data );
			return ( data == null ) ? -1 : data.attack_hit_se;
		}
	}

	public	int	skillEffectId
	{
		get
		{
			PN_M_FortressSkillData	data;
			PN_M_FortressSkillData.hash.TryGetValue( skillId, out data );
			return ( data == null ) ? -1 : data.effect;
		}
	}

	public	string	skillDescription
	{
		get
		{
			PN_M_FortressSkillData	data;
			PN_M_FortressSkillData.hash.TryGetValue( skillId, out data );
			return ( data == null ) ? string.Empty : data.description;
		}
	}
	
	public	bool	buyControl		{ get{ return this.master.default_lock; } }
	public	int		unlockGold		{ get{ return this.master.amount_of_game_money; } }
	public	int		unlockRapis		{ get{ return this.master.amount_of_real_money; } }
	public	int		startSe			{ get{ return this.master.start_se; } }
	public	int		stopSe			{ get{ return this.master.stop_se; } }
	public	int		sprite			{ get{ return this.master.sprite; } }
	public	float	scale			{ get{ return this.master.display_scale; } }
	public	float	safetyRange		{ get{ return this.master.safety_range; } }
	public	float	height			{ get{ return this.master.height_from_the_ground; } }
	/// <summary>
	/// Built from master collision_x and collision_y on each read, so it reflects the master row's
	/// current values.
	/// </summary>
	public	Vector2	offset			{ get{ return new Vector2( this.master.collision_x, this.master.collision_y ); } }
	public	Vector2	collision		{ get{ return new Vector2( this.master.collision_width, this.master.collision_height ); } }
	public	string	description	{ get{ return this.master.description; } }
	public	string	descriptionOfUnlock { get{ return this.master.unlock_condition_description; } }

	/// <summary>
	/// hp, power and the two display percentages read the row for the current level, while cost and
	/// rapis read the next level's row.
	/// </summary>
	public	int		hp				{ get{ return GetHpOnLevel(level); } }
	public	string	levelupMessage	{ get{ return this.GetLevelupMessage(level); } }
	public	string	GetLevelupMessage( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		return ( data == null ) ? string.Empty : data.levelup_message;
	}

	public	int	GetHpOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		return ( data == null ) ? 0 : data.hp;
	}

	public	bool	detailDispFlg	{ get{ return this.master.detail_display_flag; } }
	public	string	releaseDescription	{ get{ return this.master.release_description; } }

	public	int		power			{ get{ return GetPowerOnLevel(level); } }

	public	int	GetPowerOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		return ( data == null ) ? 0 : data.power;
	}

	public	float	hpDispPercentage { get{ return GetHpDispPercentageOnLevel(level); } }

	public	float	GetHpDispPercentageOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		// The stored value is a whole-number percentage: 150 becomes 1.5f, and a missing row gives
		// 0.
		return ( data == null ) ? 0.0f : (float)data.hp_display_percentage / 100.0f;
	}

	public	float	powerDispPercentage { get{ return GetPowerDispPercentageOnLevel(level); } }

	public	float	GetPowerDispPercentageOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		return ( data == null ) ? 0.0f : (float)data.power_display_percentage / 100.0f;
	}

	/// <summary>
	/// Price of the next level: at level 3 this reads the level 4 row's unlock_cost_of_game_money;
	/// at the top level no such row exists and 0 is returned.
	/// </summary>
	public	int	cost			{ get{ return GetCostOnLevel( level+1 ); } }

	public	int	GetCostOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		return ( data == null ) ? 0 : data.unlock_cost_of_game_money;
	}

	public	int	rapis			{ get{ return GetRapisOnLevel( level+1 ); } }

	public	int	GetRapisOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		return ( data == null ) ? 0 : data.unlock_cost_of_real_money;
	}

	public	float	recoveryTime	{ get{ return GetRecoveryTimeOnLevel(level); } }

	public	float	GetRecoveryTimeOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		if ( data == null ){ return 1.0f; }
		// A zero or negative time is overwritten with 1.0 inside the shared master row itself, so
		// every later reader of that row sees 1.0 too.
		if ( data.skill_gauge_recovery_time <= 0.0f ){ data.skill_gauge_recovery_time = 1.0f; }
		return ( data == null ) ? 1.0f : data.skill_gauge_recovery_time;
	}
	
	public	int[]	abilityIdLIst	{ get{ return GetAbilityIdListOnLevel(level); } }

	public	int[]	GetAbilityIdListOnLevel( int tLevel )
	{
		PN_M_FortressLevelInformationTable	data = GetDataOfLevel(tLevel);
		if ( data == null ){ return null; }
		// Always four entries in slot order; the ability getters treat ids below 1 as empty slots.
		int[]	list =	{
							data.specific_ability1_id,
							data.specific_ability2_id,
							data.specific_ability3_id,
							data.specific_ability4_id
						};
		return list;
	}
	
	// 存在しない場合はnull
	private PN_M_FortressLevelInformationTable	GetDataOfLevel( int tLevel )
	{
		// Linear scan returning the first row that matches both fortress_id and tLevel; each
		// level-based getter repeats this scan over the whole level table.
		int	i, max = PN_M_FortressLevelInformationTable.Count();
		for ( i = 0; i < max; i++ )
		{
			PN_M_FortressLevelInformationTable	data = PN_M_FortressLevelInformationTable.list[i];
			if ( data.fortress_id != fortress_id ){ continue; }
			if ( data.level != tLevel ){ continue; }
			return data;
		}
		return null;
	}
	
	public	int[]	skillParameterOfInt { get{ return GetSkillParameterOfIntOnLevel(level); } }

	public	int[]	GetSkillParameterOfIntOnLevel( int tLevel )
	{
		// Skill rows are matched by skillId, which is resolved through master, rather than by
		// fortress_id.
		PN_M_FortressSkillLevelInformationTable	data = GetSkillDataOfLevel(tLevel);
		if ( data == null ){ return null; }
		int[]	list =	{
							data.parameter_int1,
							data.parameter_int2,
							data.parameter_int3,
							data.parameter_int4,
							data.parameter_int5
						};
		return list;
	}
	
	public	float[]	skillParameterOfFloat	{ get{ return GetSkillParameterOfFloatOnLevel(level); } }

	public	float[]	GetSkillParameterOfFloatOnLevel( int tLevel )
	{
		PN_M_FortressSkillLevelInformationTable	data = GetSkillDataOfLevel(tLevel);
		if ( data == null ){ return null; }
		float[]	list =	{
							data.parameter_float1,
							data.parameter_float2,
							data.parameter_float3,
							data.parameter_float4,
							data.parameter_float5
						};
		return list;
	}
	
	private PN_M_FortressSkillLevelInformationTable	GetSkillDataOfLevel( int tLevel )
	{
		int	i, max = PN_M_FortressSkillLevelInformationTable.Count();
		for ( i = 0; i < max; i++ )
		{
			PN_M_FortressSkillLevelInformationTable		data = PN_M_FortressSkillLevelInformationTable.list[i];
			if ( data.skill_id != skillId ){ continue; }
			if ( data.level != tLevel ){ continue; }
			return data;
		}
		return null;
	}
	
	public int LevelMax()
	{
		// Counts every level row for this fortress; with one row per level from 1 upward the count
		// equals the highest level, and a fortress with no rows gives 0.
		var retList = new List<PN_M_FortressLevelInformationTable>();
		
		int	i, max = PN_M_FortressLevelInformationTable.Count();
		for ( i = 0; i < max; i++ )
		{
			PN_M_FortressLevelInformationTable	data = PN_M_FortressLevelInformationTable.list[i];
			if ( data.fortress_id!= fortress_id ){ continue; }
			retList.Add(data);
		}
		
		return retList.Count;
	}
	
	/// <summary>
	/// Value holder filled from one PN_M_FortressSpecificAbilityTable row by the two ability
	/// collectors below.
	/// </summary>
	public class Ability
	{
		public	int		category;
		public	string	name;
		public	int		type;
		public	int		parameter;
		public	string	description;
		public	int		rank;
		public	int		invocation_type;
		
		public	Ability( int tCategory, string tName, int tType, int tParameter, int tRank, int tInvocation_type, string tDescription )
		{
			category      = tCategory;
			name          = tName;
			type          = tType;
			parameter     = tParameter;
			description   = tDescription;
			rank          = tRank;
			invocation_type = tInvocation_type;
		}
	}
	
	public	Ability[]	abilityDataList  { get{ return GetAbilityDataListOnLevel(level); } }
	public List<Ability>	alwaysAbilityDataList { get{ return GetAlwaysAbilityDataListOnLevel(level); } }
	
	/// <summary>
	/// Collects only abilities whose invocation_type is 1, merged by type, and returns null rather
	/// than an empty list when none qualify. A level row must exist for tLevel so that the id list
	/// is non-null.
	/// </summary>
	public List<Ability>	GetAlwaysAbilityDataListOnLevel( int tLevel )
	{
		var retList = new List<Ability>();
		int[]	idList = GetAbilityIdListOnLevel( tLevel );
		int	i, max = idList.Length;
		for ( i = 0; i < max; i++ )
		{
			// 効果IDの指定がなければ持ち場能力の所得を飛ばす
			if ( idList[i] < 1 ){ continue; }

			// 効果IDに関連する技表データ
			PN_M_FortressSpecificAbilityTable	effectMasterData = PN_M_FortressSpecificAbilityTable.hash[idList[i]];
			if ( effectMasterData == null ){ continue; }
			
			// Only invocation_type 1 passes here; GetAbilityDataListOnLevel instead drops only 0
			// and keeps every other value.
			if (effectMasterData.invocation_type != 1) { continue; }
			
			Ability	tempItem = new Ability( effectMasterData.category,
											effectMasterData.name,
											effectMasterData.effect_type,
											effectMasterData.effect_parameter,
											effectMasterData.rank, 
											effectMasterData.invocation_type,
											effectMasterData.description );
			bool	isExists = false;
			// Merge by type: a new entry replaces the first same-type entry with a lower rank.
			// Trace: type 3 rank 1 then type 3 rank 2 leaves one entry of rank 2; in the reverse
			// order rank 1 is not greater, no match is found, and both entries are kept.
			for (int j = 0; j < retList.Count; j++) {
				if (tempItem.type == retList[j].type && tempItem.rank > retList[j].rank) {
					retList[j] = tempItem;
					isExists = true;
					break;
				}
			}
			
			if (!isExists) {
				retList.Add(tempItem);
			}
		}
		if ( retList.Count == 0 ){ return null; }
		return retList;
	}
	
	/// <summary>
	/// Collects every ability whose invocation_type is not 0 for tLevel, merged by type in the same
	/// way, and returns an empty array, not null, when none qualify.
	/// </summary>
	public	Ability[]	GetAbilityDataListOnLevel( int tLevel )
	{
		// 持ち場能力のデータを集める
		var retList = new List<Ability>();
		int[]	idList = GetAbilityIdListOnLevel( tLevel );
		int	i, max = idList.Length;
		for ( i = 0; i < max; i++ )
		{
			// 効果IDの指定がなければ持ち場能力の所得を飛ばす
			if ( idList[i] < 1 ){ continue; }

			// 効果IDに関連する技表データ
			PN_M_FortressSpecificAbilityTable	effectMasterData = PN_M_FortressSpecificAbilityTable.hash[idList[i]];
			if ( effectMasterData == null ){ continue; }
			
			if (effectMasterData.invocation_type == 0) { continue; }
			
			Ability		tempItem = new Ability( effectMasterData.category,
											effectMasterData.name,
											effectMasterData.effect_type,
											effectMasterData.effect_parameter,
											effectMasterData.rank,
											effectMasterData.invocation_type,
											effectMasterData.description );
			bool	isExists = false;
			for (int j = 0; j < retList.Count; j++) {
				if (tempItem.type == retList[j].type && tempItem.rank > retList[j].rank) {
					retList[j] = tempItem;
					isExists = true;
					break;
				}
			}
			
			if (!isExists) {
				retList.Add(tempItem);
			}
		}

		if (retList.Count == 0) { return retList.ToArray(); }

		return retList.ToArray();
	}

	//------------------------------------------------------
	// Sound
	//------------------------------------------------------
	public static	ADXAudioSource	PlaySuddenStart()
	{
		// Ids of 0 or 1 count as unset and fall back to the default start sound; only ids above 1
		// are played as given.
		int	id = current.startSe;
		return ( 1 < id ) ? PN_SoundADX.PlaySE(id) : PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Base_running2);
	}
	
	public static	ADXAudioSource	PlaySuddenEnd()
	{
		int	id = current.stopSe;
		// Same rule as PlaySuddenStart, with a different default sound.
		return ( 1 < id ) ? PN_SoundADX.PlaySE(id) : PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Base_sudden_acceleration5);
	}
	
	//======================================================
	// Player
	//======================================================
	public static	PN_P_FortressData	current
	{
		get
		{
			// Indexes list by position, not by id or fortress_id, so the result depends on the
			// order the loaders built; an index outside list throws.
			return list[PN_Player.currentFortressNo];
		}
	}

	//======================================================
	// List
	//======================================================
	public enum __STATUS
	{
		__LOCK = 0,		// ロック状態
		__RELEASE,		// 解放状態（バーチャ）
		__UNLOCK,		// アンロック状態（所持中）
	}
	
	//------------------------------------------------------
	public static void	SetNetDataByPart( PN_NetFortressData[] tList )
	{
		// Each collection is created only if absent, so existing records are kept and merged into.
		if (hash == null){ hash = new Dictionary<int, PN_P_FortressData>(); }
		if (hashFortress == null){ hashFortress = new Dictionary<int, PN_P_FortressData>(); }
		if (list == null){ list = new List<PN_P_FortressData>(); }
		
		// 全マスターデータ回して、持っていないものを追加していく
		foreach (PN_M_FortressData mData in PN_M_FortressData.list) {
			// Placeholders are added only for masters with detail_display_flag set. They use the
			// master id as their record id, start locked at level 1, and go into list and
			// hashFortress but not hash.
			if ( mData.detail_display_flag && !hashFortress.ContainsKey(mData.id) ) {
				PN_P_FortressData addData = new PN_P_FortressData();
				addData.id= mData.id;
				addData.fortress_id = mData.id;
				addData.level       = 1;
				addData.status      = ( int )PN_P_FortressData.__STATUS.__LOCK;
				list.Add ( addData );
				hashFortress.Add( addData.fortress_id, addData );
			}
		}
		
		// Each server record is matched first by record id and then by fortress_id; otherwise it
		// is appended as a new record.
		foreach ( PN_NetFortressData tFortress in tList ){
		   if ( hash.ContainsKey( tFortress.id ) ){ 
						PN_P_FortressData current = hash[tFortress.id];
			             current.id = tFortress.id;
						 // If fortress_id changes here, hashFortress still files the record under
						 // its old key.
						 current.fortress_id = tFortress.fortress_id;
						 current.level = tFortress.level;
						 current.status = tFortress.status;
						 
						 // Finds the record by id in list; when this is the same instance taken
						 // from hash, these writes repeat the ones above.
						 PN_P_FortressData listCurrent = list.Find(delegate(PN_P_FortressData s)
						 { return s.id == tFortress.id;});
						 if (listCurrent != null) {
							Debug.Log("〜〜〜〜〜〜NEW FORTRESS LIST〜〜〜〜〜〜〜〜");
							 listCurrent.fortress_id = tFortress.fortress_id;
						 	 listCurrent.level = tFortress.level;
						 	 listCurrent.status = tFortress.status;
						 }
			             Debug.Log("id =" + current.id +" name = " + listCurrent.name);
			    }
				else if ( hashFortress.ContainsKey( tFortress.fortress_id ) ){
				
						// A placeholder found by fortress_id is given the server id here. The list
						// search below looks up that same entry.
						PN_P_FortressData current = hashFortress[tFortress.fortress_id];
			             current.id = tFortress.id;
						 current.fortress_id = tFortress.fortress_id;
						 current.level = tFortress.level;
						 current.status = tFortress.status;
						 
						 PN_P_FortressData listCurrent = list.Find(delegate(PN_P_FortressData s)
						 { return s == current;});
						 if (listCurrent != null) {
							Debug.Log("〜〜〜〜〜〜NEW FORTRESS LIST〜〜〜〜〜〜〜〜");
							 listCurrent.id = tFortress.id;
							 listCurrent.fortress_id = tFortress.fortress_id;
						 	 listCurrent.level = tFortress.level;
						 	 listCurrent.status = tFortress.status;
						 }
			             // The placeholder now carries the server id, so it is added to hash under
			             // that id unless the id is already present.
			             if (!hash.ContainsKey( current.id )) {
			             	 hash.Add( current.id, current );
			             }
			             Debug.Log("id =" + current.id +" name = " + listCurrent.name);
			    }
				else{
						// Neither key is known, so the new record is registered in list, hash and
						// hashFortress together.
						PN_P_FortressData current = new PN_P_FortressData();
			             current.id = tFortress.id;
						 current.fortress_id = tFortress.fortress_id;
						 current.level = tFortress.level;
						 current.status = tFortress.status;
						list.Add( current );
			            hash.Add( current.id, current );
			            hashFortress.Add( current.fortress_id, current );
			    }
		}
	}
	
	//------------------------------------------------------
	public static void	SetNetDataAll( List<PN_NetFortressData> tList )
	{
		// Full rebuild: list is cleared in place rather than replaced. With no server data both
		// lookups are rebuilt from the now empty list, leaving no records at all, not even locked
		// placeholders.
		if ( list == null ){ list = new List<PN_P_FortressData>(); } else { list.Clear(); }

		if ( tList == null || tList.Count == 0 ){ MakeHash(); MakeHashFortress(); return; }

		hash = new Dictionary<int, PN_P_FortressData>();
		PN_P_FortressData	server;
		// Builds one record per master row in master order, so list positions follow
		// PN_M_FortressData.list. Server rows whose fortress_id matches no master are dropped, and
		// only the first server row for each fortress is used.
		foreach ( PN_M_FortressData master in PN_M_FortressData.list )
		{
			server = new PN_P_FortressData();
			foreach ( PN_NetFortressData data in tList )
			{
				if ( data.fortress_id == master.id )
				{
					server.id			= data.id;
					server.player_id	= data.player_id;
					server.fortress_id	= data.fortress_id;
					server.level		= data.level;
					server.status		= data.status;
					list.Add( server );
					// Add throws if two matched server rows share an id.
					hash.Add( server.id, server );
					break;
				}
			}
			// An id still at 0 means no server row matched, so the record becomes a locked level 1
			// placeholder whose id is the master id.
			if ( server.id == 0 )
			{
				server.id			= master.id;
				server.player_id	= 0;
				server.fortress_id	= master.id;
				server.level		= 1;
				server.status		= ( int )PN_P_FortressData.__STATUS.__LOCK;
				list.Add( server );
			}
		}
		
		Debug.Log("list = " + list.Count);
		// Placeholders enter hash here only when their master id is not already used as a server
		// record id; hashFortress is then rebuilt from the complete list.
		foreach ( PN_P_FortressData entry in list ){ if ( !hash.ContainsKey( entry.id ) ){ hash.Add( entry.id, entry ); } }
		MakeHashFortress();
	}
	
	//------------------------------------------------------
	public static	void	ShowList()
	{
		Debug.Log("================== FortressList");
		int	i, max = list.Count;
		for ( i = 0; i < max; i++ )
		{
			PN_P_FortressData	data = list[i];
			Debug.Log("index [ " + i +" ]");
			Debug.Log("id       : " + data.id );
			Debug.Log("fortress_id : " + data.fortress_id );
			Debug.Log("name     : " + data.name );
			Debug.Log("level    : " + data.level );
		}
	}
}
