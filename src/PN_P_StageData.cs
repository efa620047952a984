/*
 * Holds the player's progress for each stage, built and indexed the same way as the quest records:
 * list from master data or CSV, and hash by masterId rebuilt through MakeHash. Network updates
 * overwrite progress fields only on existing rows. Stage details come from the stage master, and
 * the weekday opening data comes from the daily open condition table. Play counts, mission clear
 * level and stage clearing are worked out from the stage's quests through
 * PN_P_QuestData.GetListByStageId, so quest player data must be ready before these are called.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_P_StageData : PN_PlayerDataBase
{
	public int id;				//ID データベースの行を特定する為
	public int masterId;		//MasterDataId
	public int playCount;
	public bool clearFlag;
	public bool playable;
	public int lastTime;		//最終クリア日時

	public static List<PN_P_StageData> list;		//player list
	public static Dictionary<int, PN_P_StageData> hash;	//player list
	
    //-------------------------------------------
    // ステージ数の取得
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
		if(list == null){
			 list = new List<PN_P_StageData>();
		}else{
			list.Clear();
		}

	    int max = PN_M_StageData.Count();
		for(int i = 0; i < max; i++){
			PN_P_StageData tData = new PN_P_StageData();
			tData.id = -1;
			tData.masterId = PN_M_StageData.list[i].id;
	        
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
		int count = LoadAllBase<PN_P_StageData>(tPath, ref list);
        if (count < 0)
        { 
        	return false;
        }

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
		// Reads the columns from index 1 onward, in the order id, masterId, playCount, clearFlag
		// (boolean), lastTime. A non-positive id rejects the row.
		int tIndex = 1;
		id = tCSV.GetInt(tIndex++);

		//idが有効であるか調査
		if(id <= 0){
			return false;
		}

		masterId = tCSV.GetInt(tIndex++);
		playCount = tCSV.GetInt(tIndex++);
		clearFlag = tCSV.GetBoolean(tIndex++);
		lastTime = tCSV.GetInt(tIndex++);
		
		return true;
	}
	
    //-------------------------------------------
    // 読み込みデータ減少
    //-------------------------------------------
	public static void ReduceList()
	{
		int max = list.Count;

		PN_P_StageData data = null;

		// Builds a new list object, so older references keep the unfiltered rows.
		List<PN_P_StageData> work = new List<PN_P_StageData>();

		for(int i = 0; i < max; i++){

			data = list[i];

			if(!PN_M_StageData.hash.ContainsKey(data.masterId)){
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
		if(hash != null){
			hash.Clear();
			hash = null;
		}

		hash = new Dictionary<int, PN_P_StageData>();

		int max = list.Count;
		for(int i = 0; i < max; i++){
			int key = list[i].masterId;
			// When masterIds repeat, the first row in list order is kept.
			if(!hash.ContainsKey(key)){
				hash.Add(key, list[i]);
				continue;
			}
		}
	}
	
	/// <summary>
	/// Logs and returns null when the master row is missing; the pass-through properties then
	/// throw.
	/// </summary>
	private PN_M_StageData master{get{
		if(PN_M_StageData.hash.ContainsKey(masterId)){
			return PN_M_StageData.hash[masterId];
		}

		Debug.Log("stage master error = " + masterId);
		return null;
	}}

	public int icon_graphic {get{return master.icon_graphic;}}
	public string op_flash_file_name {get{return master.op_flash_file_name;}}


	public int index{get{return master.index;}}
	public string name{get{return master.name;}}
	public int areaId{get{return master.area_id;}}
	public int image{get{return master.icon_graphic;}}
	/// <summary>
	/// Every access builds a new Vector2 from the master icon coordinates.
	/// </summary>
	public Vector2 location{get{return new Vector2(master.icon_coordinate_x, master.icon_coordinate_y);}}
	public bool[] openOfWeek
	{
		get{
			// Looks up the condition row by the master's daily_open_condition_id and throws if it
			// is missing. Returns six flags in the order sun, mon, tue, wed, thu, sat.
			PN_M_StageDailyOpenConditionTable data = PN_M_StageDailyOpenConditionTable.hash[master.daily_open_condition_id];
			bool[] result = new bool[] { data.sun_open_flag, data.mon_open_flag, data.tue_open_flag, data.wed_open_flag, data.thu_open_flag, data.sat_open_flag };
			return result;
		}
	}
	public string descriptionOfWeek
	{
		get{
			PN_M_StageDailyOpenConditionTable data = PN_M_StageDailyOpenConditionTable.hash[master.daily_open_condition_id];			
			return data.description;
		}
	}

	//現在解放されているもっとも新しいステージデータ（id）を返す
	public static int GetNewStageId()
	{	//もっとも新しく開放されたステージIDを持ってくる

		// Same rule as GetNewQuestId: starts at 1, skips 9999, and keeps the highest playable
		// masterId.
		int newStageId = 1;
		//player stage list
		foreach(KeyValuePair<int, PN_P_StageData> pair in hash)
		{
			PN_P_StageData data = pair.Value;

			if(data.playable){
				
				if(data.masterId == 9999) continue;

				if(newStageId < data.masterId){

					newStageId = data.masterId;
				}
			}
		}
		return newStageId;
	}

	//エリアIDが一致したステージリスト取得
	public static Dictionary<int, PN_P_StageData> GetListByAreaId(int tAreaId)
	{
		// Keyed by index. When indexes repeat within the area, the first row in list order is
		// kept.
		int max = list.Count;
        
		Dictionary<int, PN_P_StageData> work = new Dictionary<int, PN_P_StageData>();
		
		for(int i = 0; i < max; i++){
			
			
			if(list[i].areaId == tAreaId)
			{//エリアIDが一致していたら登録
				if(!work.ContainsKey(list[i].index)){
					work.Add(list[i].index, list[i]);
				}
			}
		}

		return work;
	}

	//エリアIDが一致したステージリスト取得
	public static List<PN_P_StageData> GetListDataByAreaId(int tAreaId)
	{
		int max = list.Count;
        
		// Unlike GetListByAreaId, this keeps every match, including repeated indexes, in list
		// order.
		List<PN_P_StageData> work = new List<PN_P_StageData>();
		
		for(int i = 0; i < max; i++){
			
			
			if(list[i].areaId == tAreaId)
			{//エリアIDが一致していたら登録
				work.Add(list[i]);
			}
		}

		return work;
	}

	//エリアIDとインデックスが一致したステージdata取得
	public static PN_P_StageData GetByAreaIdAndIndex(int tAreaId, int tIndex)
	{
		int max = list.Count;
        
		for(int i = 0; i < max; i++){
			
			
			if(list[i].areaId == tAreaId &&
				list[i].index == tIndex)
			{//エリアIDとインデックスが一致していたら返す
				return list[i];
			}
		}
		
		return null;
	}

	//もっとも新しくクリアしたステージのデータを返す
	public static PN_P_StageData GetLastClearStageData()
	{
		
		PN_P_StageData lastClearData = null;
		
		//player stage list
		foreach(var data in list)
		{
			// Among cleared stages the highest masterId wins. Returns null when none is cleared.
			if(!data.clearFlag)continue;
			
			if(lastClearData == null ||
				lastClearData.masterId < data.masterId)
			{
				lastClearData = data;
			}
		}
		return lastClearData;
	}

	//選択したステージが現在の解放されたステージのうち最後であるかどうかを返す（true:最後、false:最後ではない）
	public bool IsLastStageInArea()
	{	
		// The indexer throws if the area is not in the area hash. Stages are compared only by
		// masterId, so any higher id in the area makes this false.
		PN_P_AreaData areaData = PN_P_AreaData.hash[areaId];
		var missionDataList = areaData.GetStageListData();

		foreach(PN_P_StageData tmpData in missionDataList)
		{	//ステージリスト確認
			
			if(tmpData.masterId > masterId)
			{	//自分より後のステージがあった場合は最後ではないのでfalse
				return false;
			}
		}

		return true;
	}

	//クエストリスト取得
	public Dictionary<int, PN_P_QuestData> GetQuestList()
	{
		return PN_P_QuestData.GetListByStageId(masterId);
	}

	public int GetPlayCount()
	{
		// Adds up the play counts of all quests in this stage.
		var missionDataList = GetQuestList();

		int playCount = 0;
		
		foreach(KeyValuePair<int, PN_P_QuestData> pair in missionDataList)
		{
			PN_P_QuestData data = pair.Value;
			playCount += data.playCount;
		}
		return playCount;
	}

	//ステージをクリアしているミッション数を返す
	//（中ボス５体，ボス４体：最大３点）
	public eClearMissionMode ClearMissionMode()
	{
		var missionDataList = GetQuestList();

		// Takes the smallest count of cleared missions across the stage's quests and casts it to
		// eClearMissionMode. For example, quests with 3, 1 and 2 give 1. With no quests, 9999 is
		// cast unchanged.
		int minClearMission = 9999;
		foreach(KeyValuePair<int, PN_P_QuestData> pair in missionDataList)
		{
			PN_P_QuestData data = pair.Value;
			int clearCount = data.GetClearedMissionList().Count;
			if(minClearMission > clearCount)
			{
				minClearMission = clearCount;
			}
		}
		return (eClearMissionMode)minClearMission;
	}

	//プレイヤーデータセットアップ
	public static void SetNetDataByPart(PN_NetPlayerStageData[] tList)
	{
		//player list
		foreach(PN_NetPlayerStageData netData in tList)
		{
			// Ignores network rows for stages with no player row. Matched stages are marked
			// playable.
			if(!hash.ContainsKey(netData.stage_id)) continue;
			
			PN_P_StageData data = hash[netData.stage_id];
			data.id = netData.id;
			data.playCount = netData.play_count;
			data.clearFlag = netData.clear_flag;
			data.playable = true;
			data.lastTime = netData.last_played_time;
		}
	}

	//プレイヤーデータセットアップ
	public static void SetNetDataAll(List<PN_NetStageData> tList)
	{
		//player list
		int max = tList.Count;
		for(int i = 0; i < max; i++){
			if(!hash.ContainsKey(tList[i].stageId)) continue;
			
			PN_P_StageData data = hash[tList[i].stageId];
			data.id = tList[i].id;
			data.playCount = tList[i].playCount;
			// The network flag is an int: 0 means false and any other value means true. playable
			// is not touched here.
			if(tList[i].clearFlag == 0)
			{
				data.clearFlag = false;
			}
			else
			{
				data.clearFlag = true;
			}
			
			data.lastTime   = tList[i].lastPlayedTime;
		}
	}

	public static bool IsCurrentStageCleared()
	{
		// Throws if currentStageNo is not in hash. Returns true only when the stage has at least
		// one quest and every one of them has been cleared at least once.
		PN_P_StageData currentStage = hash[PN_Player.currentStageNo];

		Dictionary<int, PN_P_QuestData> quests = currentStage.GetQuestList();
		foreach(KeyValuePair<int, PN_P_QuestData> pair in quests)
		{
			PN_P_QuestData data = pair.Value;
			if(data.clearCount == 0)
			{
				return false;
			}
		}
		return quests.Count == 0 ? false : true;
	}
}
