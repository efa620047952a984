/*
 * Describes one row of wave AI switching conditions from a CSV master table: a group number, a
 * trigger type and value, and the ai_infomation_group_number it points at. LoadAll loads rows into
 * the static list through the base loader and then rebuilds the id-keyed hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_WaveAiSwitchingConditionData : PN_MasterDataBase
{
    public int id;
    public int group_number;
    /// <summary>
    /// trigger_type and trigger_value are stored as plain integers, and nothing here interprets
    /// them.
    /// </summary>
    public int trigger_type;
    public int trigger_value;
    public int ai_infomation_group_number;

    public static List<PN_M_WaveAiSwitchingConditionData> list = null;
    public static Dictionary<int, PN_M_WaveAiSwitchingConditionData> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_WaveAiSwitchingConditionData>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Returns false for an id of 0 or less before reading the remaining columns.
        if (id <= 0) return false;
        group_number = tCSV.GetInt(i["group_number"]);
        trigger_type = tCSV.GetInt(i["trigger_type"]);
        trigger_value = tCSV.GetInt(i["trigger_value"]);
        ai_infomation_group_number = tCSV.GetInt(i["ai_infomation_group_number"]);

        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_WaveAiSwitchingConditionData>();
        PN_M_WaveAiSwitchingConditionData data;
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            // A repeated id makes Add throw ArgumentException, leaving hash only partly rebuilt.
            hash.Add(data.id, data);
        }
    }
}
