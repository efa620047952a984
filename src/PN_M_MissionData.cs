/*
 * Loads mission rows, each tying a mission list id to wave and clear-reward group numbers, from a
 * named table and indexes them by id in hash. LoadAll rebuilds hash through MakeHash only when
 * LoadAllBase returns a non-negative count.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PN_M_MissionData : PN_MasterDataBase
{
    public int id;
    public int mission_list_id;
    public int wave_group_number;
    public int clear_reward_group_number;

    public static List<PN_M_MissionData> list;
    public static Dictionary<int, PN_M_MissionData> hash = null;
    public static int Count()
    {
        if (PN_M_MissionData.list == null) return 0;
        return PN_M_MissionData.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_MissionData>(tName, ref PN_M_MissionData.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Non-positive ids return false before the group numbers are read.
        if (id <= 0) return false;
        mission_list_id = tCSV.GetInt(i["mission_list_id"]);
        wave_group_number = tCSV.GetInt(i["wave_group_number"]);
        clear_reward_group_number = tCSV.GetInt(i["clear_reward_group_number"]);
        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_MissionData>();
        {
            int im = PN_M_MissionData.list.Count;
            // There is no ContainsKey check here, and Dictionary.Add throws ArgumentException on a
            // repeated id, so every id in list must be unique.
            for (int i = 0; i < im; i++) hash.Add(PN_M_MissionData.list[i].id, PN_M_MissionData.list[i]);
        }
    }

}
