/*
 * Holds the player's progress for each quest and ties each record to its quest master row by
 * masterId. All other quest details come through pass-through properties that read that master
 * row. The static list is filled in one of two ways: MakeAll builds it from master data, and
 * LoadDummyAll loads it from CSV and drops rows with no master. MakeHash must run after either of
 * these, because SetNetData*, GetNewQuestId and the mission count look rows up only through hash.
 * Network updates only overwrite fields on rows that already exist and never add rows. The mission
 * helpers walk the quest's mission ids in order and read each mission's clearFlag from the player
 * mission data.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_P_QuestData : PN_PlayerDataBase
{
	/// <summary>
	/// Cap applied by getClearMission; missionIdList still returns four ids.
	/// </summary>
	public const int missionMax = 3;
			
	/// <summary>
	/// Player record id. MakeAll sets it to -1, and it stays -1 until network or CSV data fills it.
	/// </summary>
	public int id;
	/// <summary>
	/// Quest master id. It is the key for hash and for the master lookup behind every pass-through
	/// property.
	/// </summary>
	public int masterId;
	public int playCount;
	public int clearCount;
	public int lastTime;
	/// <summary>
	/// Only SetNetDataByPart sets this to true. SetNetDataAll leaves it unchanged.
	/// </summary>
	public bool playable;

	/// <summary>
	/// list keeps every row in master or CSV order. hash indexes the same objects by masterId, so a
	/// change made through one is seen through the other.
	/// </summary>
	public static List<PN_P_QuestData> list;		//player list
	public static Dictionary<int, PN_P_QuestData> hash;	//player list

	public PN_P_QuestData()
	{

    }
    
    //-------------------------------------------
    // クエスト最大数の取得
    //-------------------------------------------
	public int MissionMax
	{
		get{ return missionMax; }
	}
	
    //-------------------------------------------
    // クエスト数の取得
    //-------------------------------------------
	public static int Count()
	{
		if(list == null) return 0;
		return list.Count;
	}

    //-------------------------------------------
    // マスターデータからプレイヤーデータ作成
    //-------------------------------------------
	public static void MakeAll()
	{
		// Reuses the existing list object when there is one, so anyone holding a reference sees
		// the refill.
		if(list == null){
			 list = new List<PN_P_QuestData>();
		}else{
			list.Clear();
		}

	    // Creates one row per master row, in master order, with only id and masterId set. Progress
	    // stays at default values until network data arrives.
	    int max = PN_M_QuestData.Count();
		for(int i = 0; i < max; i++){
			PN_P_QuestData tData = new PN_P_QuestData();
			tData.id = -1;
			tData.masterId = PN_M_QuestData.list[i].id;
	        
			list.Add(tData);
		}

		// ハッシュ作成
		MakeHash();
	}

    //-------------------------------------------
    // ロード処理
    //-------------------------------------------
	public static bool LoadDummyAll(string tPath)
	{
		// LoadAllBase replaces list by ref. A negative count means failure, and in that case hash
		// is left unchanged.
		int count = LoadAllBase<PN_P_QuestData>(tPath, ref list);
        if (count < 0)
        { 
        	return false;
        }

		// Filtering has to come before MakeHash so that hash holds only rows whose master can be
		// found.
		ReduceList();

		// ハッシュ作成
		MakeHash();
        
        return true;
	}
	
    //-------------------------------------------
    // CSVロード処理（親）
    //-------------------------------------------
	public override bool LoadDummy(CSVObject tCSV)
	{
		// Reads the columns from index 1 onward, in the order id, masterId, playCount, clearCount,
		// lastTime. Index 0 is not read here.
		int tIndex = 1;
		id = tCSV.GetInt(tIndex++);

		//idが有効であるか調査
		if(id <= 0){
			// A row with id 0 or below is rejected before any other column is read.
			return false;
		}

		masterId = tCSV.GetInt(tIndex++);
		playCount = tCSV.GetInt(tIndex++);
		clearCount = tCSV.GetInt(tIndex++);
		lastTime = tCSV.GetInt(tIndex++);
		
		return true;
	}
	
    //-------------------------------------------
    // 読み込みデータ減少
    //-------------------------------------------
	public static void ReduceList()
	{
		int max = list.Count;

		PN_P_QuestData data = null;

		// Builds a new list instead of removing rows in place, so list becomes a new object and
		// older references still hold the unfiltered rows.
		List<PN_P_QuestData> work = new List<PN_P_QuestData>();

		for(int i = 0; i < max; i++){

			data = list[i];

			if(!PN_M_QuestData.hash.ContainsKey(data.masterId)){
				continue;
			}

			work.Add(data);
		}

		list = work;
	}
    
    //-------------------------------------------
    // ハッシュ作成
    //-------------------------------------------
	public static void MakeHash()
	{
		// The old dictionary is emptied before it is dropped, so any code still holding it sees it
		// empty.
		if(hash != null){
			hash.Clear();
			hash = null;
		}

		hash = new Dictionary<int, PN_P_QuestData>();

		int max = list.Count;
		for(int i = 0; i < max; i++){
			int key = list[i].masterId;
			// When masterIds repeat, the first row in list order is kept and later ones can be
			// reached only through list.
			if(!hash.ContainsKey(key)){
				hash.Add(key, list[i]);
				continue;
			}
		}
	}
	

	/// <summary>
	/// When masterId has no master row, this logs and returns null, and every pass-through property
	/// below then throws NullReferenceException.
	/// </summary>
	private PN_M_QuestData master{get{
		if(PN_M_QuestData.hash.ContainsKey(masterId)){
			return PN_M_QuestData.hash[masterId];
		}

		Debug.Log("quest master error = " + masterId);
		return null;
	}}
	

	/// <summary>
	/// order_number of the quest within its stage; GetListByStageId uses it as the key.
	/// </summary>
	public int index{get{return master.order_number;}}
	public string name{get{return master.name;}}
	public int stageId{get{return master.stage_id;}}
	public int image{get{return master.icon_graphic;}}
	public int battleBackground{get{return master.background_graphic;}}
	public int SortieReadyBackgroundGrapchic{get{return master.sortie_ready_background_graphic; }}
	/// <summary>
	/// Every access builds a new four-element array, so callers may change it. The helpers below
	/// skip slots whose id is 0.
	/// </summary>
	public int[] missionIdList{get{
		int[] list = {
			master.mission1_id,
			master.mission2_id,
			master.mission3_id,
			master.mission4_id
		};
		return list;
	}}
	public int enemyDeckId{get{return master.enemy_deck_id;}}
	/// <summary>
	/// Element i holds the weight for i pieces, taken from the master's 0 to 3 piece columns.
	/// </summary>
	public int[] eggDropWeightList{get{
		int[] list = {
			master.egg_drop_0pieces_rate,
			master.egg_drop_1pieces_rate,
			master.egg_drop_2pieces_rate,
			master.egg_drop_3pieces_rate
		};
		return list;
	}}
	public int[] treasureDropWeightList{get{
		int[] list = {
			master.treasure_drop_0pieces_rate,
			master.treasure_drop_1pieces_rate,
			master.treasure_drop_2pieces_rate,
		};
		return list;
	}}
	
	// eggKindWeightList / eggRewardGroupList の添字
	public enum QuestRewardEggListIndex
	{
		NORMAL = 0,
		RARE,
	}
	// treasureKindWeightList / treasureRewardGroupList の添字
	public enum QuestRewardListIndex
	{
		NORMAL = 0,
		RARE,
		HIGH_RARE,
	}
	
	public float[] eggKindWeightList{get{
		float[] list = {
			master.normal_egg_drop_rate,	//map上のポイントは通常
			master.rare_egg_drop_rate		//map上のポイントはレアポイント
		};
		return list;
	}}

	/// <summary>
	/// Three elements in the order NORMAL, RARE, HIGH_RARE, matching QuestRewardListIndex.
	/// </summary>
	public float[] treasureKindWeightList{get{
		float[] list = {
			master.normal_treasure_drop_rate,		
			master.rare_treasure_drop_rate,			
			master.high_rare_treasure_drop_rate		
		};
		return list;
	}}
	
	public int[] eggRewardGroupList{get{
		int[] list = {
			master.normal_egg_reward_group_number,	//map上のポイントは通常
			master.rare_egg_reward_group_number		//map上のポイントはレアポイント
		};
		return list;
	}}

	public int[] treasureRewardGroupList{get{
		int[] list = {
			master.normal_treasure_reward_group_number,		
			master.rare_treasure_reward_group_number,			
			master.high_rare_treasure_reward_group_number		
		};
		return list;
	}}
	
	public int firstRewardGroup{ get{return master.first_clear_reward_group_number;} }
	public int normalRewardGroup{ get{return master.normal_clear_reward_group_number;} }
	
	public int normalBgmId{get{return master.initial_sound_id;}}
	public int bossBgmId{get{return master.boss_sound_id;}}
	public int limitTime{get{return master.limit_time;}}
	
	//------------------------------------------
	// クリア済みミッションの数を取得
	//------------------------------------------
	public int getClearMission()
	{
		// Counts the missions cleared in order from the first slot and stops at the first
		// uncleared one. For example, cleared, uncleared, cleared gives 1. missionIdList is
		// rebuilt on every access inside the loop.
		int clearMission = 0;
		
		for(int i = 0; i < missionIdList.Length; ++i)
		{
			int id = missionIdList[i];
			if(!PN_P_MissionData.hash.ContainsKey(id))
			{
				// An id not found in the mission hash is read as mission 1 instead, so the indexer
				// below does not throw. That slot then counts as cleared if mission 1 is cleared.
				id = 1;
			}
			PN_P_MissionData data = PN_P_MissionData.hash[id];
			if(data.clearFlag)
			{
				clearMission++;
			}
			else
			{
				break;
			}
		}
		// For example, if all four slots are cleared the count reaches 4 and is reported as 3.
		if(clearMission > missionMax)
		{	//最大ミッション数は3まで
			clearMission = missionMax;
		}
		
		return clearMission;
	}
	
	/// <summary>
	/// One enemy slot: a monster id plus its egg and treasure drop rates.
	/// </summary>
	public class Deck
	{
		public int monsterId;
		public int eggNormal;
		public int eggRare;
		public int treasureNormal;
		public int treasureRare;
		public int treasureHignRare;
		public Deck(int id, int e1, int e2, int t1, int t2, int t3)
		{
			monsterId = id;
			eggNormal = e1;
			eggRare = e2;
			treasureNormal = t1;
			treasureRare = t2;
			treasureHignRare = t3;
		}
	}
	/// <summary>
	/// Builds all eight slots from the enemy deck row for enemyDeckId and returns every slot,
	/// whatever its monster id. The hash indexer throws KeyNotFoundException if that row is
	/// missing.
	/// </summary>
	public Deck[] deck{get{

		PN_M_QuestEnemyDeckTable data = PN_M_QuestEnemyDeckTable.hash[enemyDeckId];

		Deck[] list = {
			
			new Deck(	data.monster1_id,
				data.monster1_normal_egg_drop_rate,
				data.monster1_rare_egg_drop_rate,
				data.monster1_normal_treasure_drop_rate,
				data.monster1_rare_treasure_drop_rate,
				data.monster1_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster2_id,
				data.monster2_normal_egg_drop_rate,
				data.monster2_rare_egg_drop_rate,
				data.monster2_normal_treasure_drop_rate,
				data.monster2_rare_treasure_drop_rate,
				data.monster2_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster3_id,
				data.monster3_normal_egg_drop_rate,
				data.monster3_rare_egg_drop_rate,
				data.monster3_normal_treasure_drop_rate,
				data.monster3_rare_treasure_drop_rate,
				data.monster3_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster4_id,
				data.monster4_normal_egg_drop_rate,
				data.monster4_rare_egg_drop_rate,
				data.monster4_normal_treasure_drop_rate,
				data.monster4_rare_treasure_drop_rate,
				data.monster4_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster5_id,
				data.monster5_normal_egg_drop_rate,
				data.monster5_rare_egg_drop_rate,
				data.monster5_normal_treasure_drop_rate,
				data.monster5_rare_treasure_drop_rate,
				data.monster5_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster6_id,
				data.monster6_normal_egg_drop_rate,
				data.monster6_rare_egg_drop_rate,
				data.monster6_normal_treasure_drop_rate,
				data.monster6_rare_treasure_drop_rate,
				data.monster6_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster7_id,
				data.monster7_normal_egg_drop_rate,
				data.monster7_rare_egg_drop_rate,
				data.monster7_normal_treasure_drop_rate,
				data.monster7_rare_treasure_drop_rate,
				data.monster7_high_rare_treasure_drop_rate),
			
			new Deck(	data.monster8_id,
				data.monster8_normal_egg_drop_rate,
				data.monster8_rare_egg_drop_rate,
				data.monster8_normal_treasure_drop_rate,
				data.monster8_rare_treasure_drop_rate,
				data.monster8_high_rare_treasure_drop_rate)
		};
		return list;
	}}
	public int middleBossId{ get{
		// Looks up the deck row again on every access; bossId does the same.
		PN_M_QuestEnemyDeckTable data = PN_M_QuestEnemyDeckTable.hash[enemyDeckId];
		return data.middle_boss_id;
	}}
	public int bossId{ get{
		PN_M_QuestEnemyDeckTable data = PN_M_QuestEnemyDeckTable.hash[enemyDeckId];
		return data.boss_id;
	}}

	//ステージIDが一致したクエストリスト取得
	public static Dictionary<int, PN_P_QuestData> GetListByStageId(int tStageId)
	{
		// The result is keyed by index (order_number). If two quests in the stage share an index,
		// the first one in list order is kept. stageId is read through master for every row
		// scanned.
		int max = list.Count;
        
		Dictionary<int, PN_P_QuestData> work = new Dictionary<int, PN_P_QuestData>();
		
		for(int i = 0; i < max; i++){
			
			if(list[i].stageId == tStageId)
			{//ステージIDが一致していたら登録
				if(!work.ContainsKey(list[i].index)){
					work.Add(list[i].index, list[i]);
				}
			}
		}

		return work;
	}

	//ステージIDとインデックスが一致したクエスト取得
	public static PN_P_QuestData GetByStageIdAndIndex(int tStageId, int tIndex)
	{
		// Linear scan that returns the first match in list order, or null if nothing matches.
		int max = list.Count;
        
		for(int i = 0; i < max; i++){
			
			
			if(list[i].stageId == tStageId &&
				list[i].index == tIndex)
			{//ステージIDとインデックスが一致していたら返す
				return list[i];
			}
		}
		
		return null;
	}

	//QuestIDが一致したデータを返す
	public static PN_P_QuestData GetByQuestId(int tMasterId)
	{
		// Gives the same row as hash[tMasterId], since both keep the first row for a masterId, but
		// returns null instead of throwing when the id is absent.
		int max = list.Count;
        
		for(int i = 0; i < max; i++){
			
			
			if(list[i].masterId == tMasterId)
			{//QuestIDが一致していたら返す
				return list[i];
			}
		}
		
		return null;
	}
	
	public static int GetNewQuestId()
	{	//もっとも新しく開放されたクエストIDを持ってくる

		// Starts at 1, so with no playable quest the result is 1. Quest 9999 is never chosen. For
		// example, playable ids 3, 5 and 9999 give 5.
		int newQuestId = 1;
		//player quest list
		foreach(KeyValuePair<int, PN_P_QuestData> pair in hash)
		{
			PN_P_QuestData data = pair.Value;

			if( data.playable &&
				newQuestId < data.masterId &&
				data.masterId != 9999)
			{
				newQuestId = data.masterId;
			}
		}
		return newQuestId;
	}
	public static PN_P_QuestData GetLastClearQuestData()
	{//もっとも新しくクリアしたクエストのデータを返す
		
		PN_P_QuestData lastClearData = null;

		//player quest list
		foreach(var data in list)
		{
			// Uncleared quests are skipped. Among cleared quests the highest masterId wins;
			// lastTime is not used. Returns null if no quest is cleared.
			if(data.clearCount == 0)continue;

			if(lastClearData == null ||
				lastClearData.masterId < data.masterId)
			{
				lastClearData = data;
			}
		}
		return lastClearData;
	}
	//ミッション取得
	public PN_P_MissionData[] GetMissionList()
	{
		// Returns one entry per slot, in the same order as missionIdList, including slots whose id
		// is 0; those ids are passed to GetByMissionId unchanged.
		int[] missionIdlist = missionIdList;
		int max = missionIdlist.Length;
		PN_P_MissionData[] data = new PN_P_MissionData[max];
		for(int i=0; i<max; i++)
		{
			data[i] = PN_P_MissionData.GetByMissionId( missionIdlist[i] );
		}
		return data;
	}
	//プレイヤーがプレイするべき状態のミッション
	public PN_P_MissionData GetPlayableMissionData()
	{
		int[] missionIdlist = missionIdList;
		PN_P_MissionData data = null;

		// Returns the first uncleared mission, skipping slots with id 0. If all are cleared, data
		// still holds the last nonzero mission. If every id is 0, the result is null.
		foreach(int id in missionIdlist)
		{
			if(id == 0)continue;
			data = PN_P_MissionData.GetByMissionId(id);
			
			if(!data.clearFlag)
			{
				return data;
			}
		}
		//すべてクリアしているので一番最後のミッションを返す
		return data;
	}

	//クリア済みのミッションを取得
	public List<PN_P_MissionData> GetClearedMissionList()
	{
		// Collects only the cleared missions at the start of the list, stopping at the first
		// uncleared one. Stage ClearMissionMode relies on this count.
		List<PN_P_MissionData> result = new List<PN_P_MissionData>();
		int[] missionIdlist = missionIdList;

		foreach(int id in missionIdlist)
		{
			if(id == 0)continue;
			PN_P_MissionData data = PN_P_MissionData.GetByMissionId(id);
			
			if(data.clearFlag)
			{
				result.Add(data);
			}
			else
			{
				break;
			}
		}

		return result;
	}

	//プレイヤーがプレイするべき状態のミッション(index)
	public int GetPlayableMissionOwnerIndex()
	{
		int[] missionIdlist = missionIdList;
		// Gives a 1-based position that counts only nonzero ids. For example, with ids [a, b, 0,
		// c] where a is cleared and b is not, the result is 2. When every mission is cleared it
		// returns a fixed 3.
		int result = 1;

		foreach(int id in missionIdlist)
		{
			if(id == 0)continue;
			PN_P_MissionData data = PN_P_MissionData.GetByMissionId(id);
			
			if(!data.clearFlag)
			{
				return result;
			}
			++result;
		}
		//すべてクリアしているので一番最後のミッションを返す
		return 3;
	}
	//プレイヤーがプレイするべき状態のミッション
	public int GetPlayableMissionDataIndex()
	{
		int[] missionIdlist = missionIdList;
		// 0-based version of the method above. When every mission is cleared it returns Length -
		// 2, which is 2 for the four-slot array.
		var result = 0;

		foreach(int id in missionIdlist)
		{
			if(id == 0)continue;
			PN_P_MissionData data = PN_P_MissionData.GetByMissionId(id);
			
			if(!data.clearFlag)
			{
				return result;
			}
			++result;
		}
		//すべてクリアしているので一番最後のミッションを返す
		return missionIdlist.Length - 2;
	}
	//Missionの中するWaveを返す
	public PN_P_WaveData[] GetWaveByMissionIndex(int tIndex)
	{
		// tIndex indexes the raw four-slot array, 0 to 3, and slots with id 0 count as positions.
		// An index outside that range throws.
		PN_P_MissionData missionData = PN_P_MissionData.GetByMissionId(missionIdList[tIndex]);
		return missionData.GetWaveList();
	}
	
	/// <summary>
	/// One row of the quest reward table, copied field by field.
	/// </summary>
	public class Reward
	{
		public int type;
		public int parameter;
		public int quantity;
		public int weight;
		public string description;
		public Reward(int tType, int tParameter, int tQuantity, int tWeight, string tDescription)
		{
			type = tType;
			parameter = tParameter;
			quantity = tQuantity;
			weight = tWeight;
			description = tDescription;
		}
		/// <summary>
		/// Builds debug text. Type 1 creates a temporary monster data object only to read its name.
		/// Types 2 to 8 map to fixed labels, and any other type prints "unknown".
		/// </summary>
		public string String()
		{
			if(type == 1)
			{
				PN_P_MonsterData data = new PN_P_MonsterData();
				data.masterId = parameter;
				
				return "Monster :" + data.name + "type:" + type.ToString() +
				" parameter:" + parameter.ToString() +
				" quantity:" + quantity.ToString() + " weight:" + weight.ToString(); 
			}
			string name = "unknown";
			switch(type)
			{
			case 2:	
				name = "item"; 
				break;
			case 3:	
				name = "gold"; 
				break;
			case 4:	
				name = "lapis"; 
				break;
			case 5:	
				name = "raid skill"; 
				break;
			case 6:	
				name = "experience"; 
				break;
			case 7:	
				name = "un lock"; 
				break;
			case 8:
				name = "siro nouryyoku";
				break;
			}
			return name + "type:" + type.ToString() +
				" parameter:" + parameter.ToString() +
				" quantity:" + quantity.ToString() + " weight:" + weight.ToString(); 
		}
    }
	//WaveからReward取得
	//[test code]
	public Reward[] GetRewardByGroup(int tGroup)
	{
		// Scans the whole reward table and uses no instance state. Returns null, not an empty
		// array, when no row has group tGroup.
		List<Reward> work = new List<Reward>();
		
		int rewardCount = PN_M_QuestRewardTable.Count();
		for(int i = 0; i < rewardCount; i++){
			PN_M_QuestRewardTable data = PN_M_QuestRewardTable.list[i];
			if(data.group_number == tGroup)
			{
				Reward rewardData = new Reward(
					data.resource_type,
					data.resource_content,
					data.resource_value,
					data.drop_weight,
					data.description
					);
				work.Add(rewardData);
			}
		}
		if(work.Count == 0)return null;
		return work.ToArray();
	}
	
	//プレイヤーデータセットアップ
	public static void SetNetDataByPart(PN_NetPlayerQuestData[] tList)
	{
		//player list
		foreach(PN_NetPlayerQuestData netData in tList)
		{
			// Network rows for quests with no player row are ignored. Matched rows become
			// playable, and nothing here sets playable back to false.
			if(!hash.ContainsKey(netData.quest_id)) continue;
			
			PN_P_QuestData data = hash[netData.quest_id];
			data.id = netData.id;
			data.playCount  = netData.play_count;
			data.clearCount = netData.clear_count;
			data.lastTime   = netData.last_played_time;
			data.playable = true;
		}
	}

	//プレイヤーデータセットアップ
	public static void SetNetDataAll(List<PN_NetQuestData> tList)
	{
		//player list
		int max = tList.Count;
		for(int i = 0; i < max; i++){
			// Unlike SetNetDataByPart, this leaves playable unchanged.
			if(!hash.ContainsKey(tList[i].questId)) continue;
			
			PN_P_QuestData data = hash[tList[i].questId];
			data.id = tList[i].id;
			data.playCount  = tList[i].playCount;
			data.clearCount = tList[i].clearCount;
			data.lastTime   = tList[i].lastPlayedTime;
		}
	}

	//ステージIDが一致したプレイアブルだけのクエストDictionary
	public static Dictionary<int, PN_P_QuestData> GetPlayableQuestDictByStageId(int tStageId)
	{
		//一致したステージのリスト
		Dictionary<int, PN_P_QuestData> hash = GetListByStageId(tStageId);
		
		//一致して、condition条件を満たしたクエストリスト
		Dictionary<int, PN_P_QuestData> work = new Dictionary<int, PN_P_QuestData>();
		
        //player quest list
        foreach(KeyValuePair<int, PN_P_QuestData> pair in hash)
		{
			PN_P_QuestData data = pair.Value;
			if(data.stageId == tStageId){
				work.Add(data.masterId, data);

				if(data.clearCount == 0){
					break;
				}
			}
		}
		
		return work;
	}
}
