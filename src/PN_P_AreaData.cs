/*
 * Keeps the player's progress per area and links each record to the area master data through
 * masterId. MakeAll creates the records from the master list, or LoadDummyAll loads them from a
 * CSV and filters them with ReduceList; either path then runs MakeHash to index them by masterId.
 * SetNetDataByPart or SetNetDataAll later merge in server data. The master-backed properties and
 * queries read PN_M_AreaData, whose hash must be loaded first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_P_AreaData : PN_PlayerDataBase
{
    /// <summary>
    /// Set to -1 by MakeAll until server data supplies the real value.
    /// </summary>
    public int id;
    public int masterId; // マスターIDとの関連付け.
    public int playCount; // 初期値0.
    public bool clearFlag; // 初期値false.
    public int lastTime; // 初期値0.
    /// <summary>
    /// Only SetNetDataByPart sets this to true, and LoadDummy does not read it.
    /// </summary>
    public bool playable;

    public static List<PN_P_AreaData> list = null;
    /// <summary>
    /// Keyed by masterId rather than id, so the server merge methods look records up by area id.
    /// </summary>
    public static Dictionary<int, PN_P_AreaData> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static void MakeAll()
    {
        if (list == null)
        {
            list = new List<PN_P_AreaData>();
        }
        else
        {
            list.Clear();
        }

        int i, max = PN_M_AreaData.Count();
        PN_P_AreaData data;
        for(i=0; i<max; i++)
        {
            data = new PN_P_AreaData();
            data.id = -1;
            data.masterId = PN_M_AreaData.list[i].id;
            list.Add(data);
        }

        MakeHash();
    }

    public static bool LoadDummyAll(string tPath)
    {
        int tRes = LoadAllBase<PN_P_AreaData>(tPath, ref list);
        if (tRes < 0) return false;

        // ReduceList runs before MakeHash, so records whose masterId has no master entry never
        // reach hash.
        ReduceList();
        MakeHash();
        return true;
    }

    public override bool LoadDummy(CSVObject tCSV)
    {
        // Columns are read by position starting at index 1, in the order id, masterId, playCount,
        // clearFlag, lastTime; column 0 is skipped.
        int tIndex = 1;
        id = tCSV.GetInt(tIndex);
        tIndex++;
        if (id <= 0) return false;
        masterId = tCSV.GetInt(tIndex);
        tIndex++;
        playCount = tCSV.GetInt(tIndex);
        tIndex++;
        clearFlag = tCSV.GetBoolean(tIndex);
        tIndex++;
        lastTime = tCSV.GetInt(tIndex);
        tIndex++;
        return true;
    }

    public static void ReduceList()
    {
        int i, max = list.Count;
        PN_P_AreaData data;
        List<PN_P_AreaData> tNewList = new List<PN_P_AreaData>();
        for(i=0; i<max; i++)
        {
            data = list[i];
            // Requires PN_M_AreaData.hash to be built. The filtered result replaces list as a new
            // object.
            if(PN_M_AreaData.hash.ContainsKey(data.masterId))
            {
                tNewList.Add(data);
            }
        }
        list = tNewList;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_P_AreaData>();
        int i, max = list.Count;
        int masterId;
        for(i=0; i<max; i++)
        {
            masterId = list[i].masterId;
            // When two records share a masterId, the first one in list is kept and later ones are
            // skipped without error.
            if(!hash.ContainsKey(masterId))
            {
                hash.Add(masterId, list[i]);
            }
        }
    }

    /// <summary>
    /// Logs and returns null when masterId has no master entry. The properties below read through
    /// it directly and need that entry to exist.
    /// </summary>
    private PN_M_AreaData master { get {
            if(PN_M_AreaData.hash.ContainsKey(masterId))
            {
                return PN_M_AreaData.hash[masterId];
            }
            else
            {
                Debug.Log("area master error = " + masterId);
                return null;
            }
        } }

    public String ed_flash_file_name { get { return master.end_flash_file_name; } }
    public int index { get { return master.index; } }
    public string name { get { return master.name; } }
    public int image { get { return master.background_graphic; } }
    public string downloadTag { get { return master.download_tag; } }

    /// <summary>
    /// A linear scan that matches on the master index, not on id or masterId, and returns the first
    /// match or null.
    /// </summary>
    public static PN_P_AreaData GetByIndex(int tIndex)
    {
        PN_P_AreaData tRes = null;
        int i, max = PN_P_AreaData.list.Count;
        for(i=0; i<max; i++)
        {
            tRes = PN_P_AreaData.list[i];
            if(tRes.index == tIndex)
            {
                return tRes;
            }
        }
        return null;
    }

    /// <summary>
    /// Picks the cleared record with the highest masterId: for cleared masterIds 3, 5 and 2 it
    /// returns 5, and it returns null when none is cleared.
    /// </summary>
    public static PN_P_AreaData GetLastClearAreaData()
    {
        PN_P_AreaData resData = null;
        foreach(var d in list)
        {
            if(d.clearFlag == true)
            {
                if(resData == null || resData.masterId < d.masterId)
                {
                    resData = d;
                }
            }
        }
        return resData;
    }

    public static int GetNewAreaId()
    {
        // Starts at 1, so with no playable record the result is 1. For playable masterIds 2, 4 and
        // 9999 it returns 4.
        int tId = 1;
        foreach(KeyValuePair<int, PN_P_AreaData> d in hash)
        {
            var data = d.Value;
            if(data.playable == true)
            {
                // ダミーは除外
                if (data.masterId == 9999) continue;

                if(tId < data.masterId)
                {
                    tId = data.masterId;
                }
            }
        }
        return tId;
    }

    public Dictionary<int, PN_P_StageData> GetStageList()
    {
        return PN_P_StageData.GetListByAreaId(masterId);
    }

    public List<PN_P_StageData> GetStageListData()
    {
        return PN_P_StageData.GetListDataByAreaId(masterId);
    }

    /// <summary>
    /// A stage counts only when it has at least one quest and every quest has a nonzero clearCount.
    /// For example, quests with clearCounts 1 and 2 count, 1 and 0 do not, and a stage with no
    /// quests does not.
    /// </summary>
    public int GetClearStageCount()
    {
        int tCount = 0;

        var tStageList = GetStageList();
        foreach(KeyValuePair<int, PN_P_StageData> d in tStageList)
        {
            var s = d.Value;
            bool tFlag = true;

            var tQuestList = s.GetQuestList();
            foreach(KeyValuePair<int, PN_P_QuestData> q in tQuestList)
            {
                var tQuest = q.Value;
                if (tQuest.clearCount == 0) tFlag = false;
            }

            if(1 <= tQuestList.Count && tFlag == true)
            {
                tCount++;
            }
        }

        return tCount;
    }

    /// <summary>
    /// Entries whose area_id has no record in hash are ignored. Matched records take the server
    /// values and are marked playable.
    /// </summary>
    public static void SetNetDataByPart(PN_NetPlayerAreaData[] tList)
    {
        foreach(var t in tList)
        {
            if(hash.ContainsKey(t.area_id))
            {
                var d = hash[t.area_id];
                d.id = t.id;
                d.playCount = t.play_count;
                d.clearFlag = t.clear_flag;
                d.lastTime = t.last_played_time;
                d.playable = true;
            }
        }
    }

    /// <summary>
    /// Unlike SetNetDataByPart, this leaves playable unchanged.
    /// </summary>
    public static void SetNetDataAll(List<PN_NetAreaData> tList)
    {
        int i, max = tList.Count;
        for (i = 0; i < max; i++)
        {
            if (hash.ContainsKey(tList[i].areaId))
            {
                var d = hash[tList[i].areaId];
                d.id = tList[i].id;
                d.playCount = tList[i].playCount;
                // The server clear flag is an integer: 0 maps to false and any other value to
                // true.
                if(tList[i].clearFlag == 0)
                {
                    d.clearFlag = false;
                }
                else
                {
                    d.clearFlag = true;
                }
                d.lastTime = tList[i].lastPlayedTime;
            }
        }
    }
}
