/*
 * Describes one row of wave monster entries from a CSV master table: a group number, a trigger
 * type and condition value, a monster id, a status rate id and two boss flags. LoadAll runs the
 * base loader to fill the static list, calling LoadSlow per row, then MakeHash indexes the rows by
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_WaveManualAiInformationData : PN_MasterDataBase
{
    public int id;
    public int group_number;
    public int trigger_type;
    public int condition_value;
    public int monster_id;
    public int monster_status_rate_id;
    /// <summary>
    /// Both flags are parsed with GetBoolean from separate columns, and nothing here stops a row
    /// from setting both.
    /// </summary>
    public bool middle_boss_flag;
    public bool boss_flag;

    public static List<PN_M_WaveManualAiInformationData> list = null;
    public static Dictionary<int, PN_M_WaveManualAiInformationData> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_WaveManualAiInformationData>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Rows with id 0 or less return false before any other column is read.
        if (id <= 0) return false;
        group_number = tCSV.GetInt(i["group_number"]);
        trigger_type = tCSV.GetInt(i["trigger_type"]);
        condition_value = tCSV.GetInt(i["condition_value"]);
        monster_id = tCSV.GetInt(i["monster_id"]);
        monster_status_rate_id = tCSV.GetInt(i["monster_status_rate_id"]);
        middle_boss_flag = tCSV.GetBoolean(i["middle_boss_flag"]);
        boss_flag = tCSV.GetBoolean(i["boss_flag"]);

        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_WaveManualAiInformationData>();
        PN_M_WaveManualAiInformationData data;
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            hash.Add(data.id, data);
        }
    }
}
