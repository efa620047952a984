/*
 * Describes one row of weekday availability flags read from a CSV master table, kept in the static
 * list and indexed by id in hash. LoadAll loads list through the base loader, which calls LoadSlow
 * per row, then rebuilds hash with MakeHash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_StageDailyOpenConditionTable : PN_MasterDataBase
{
    public int id;
    /// <summary>
    /// Seven flags, one per weekday starting from Sunday, each read from its own column with
    /// GetBoolean.
    /// </summary>
    public bool sun_open_flag;
    public bool mon_open_flag;
    public bool tue_open_flag;
    public bool wed_open_flag;
    public bool thu_open_flag;
    public bool fri_open_flag;
    public bool sat_open_flag;
    public string description;

    public static List<PN_M_StageDailyOpenConditionTable> list = null;
    public static Dictionary<int, PN_M_StageDailyOpenConditionTable> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_StageDailyOpenConditionTable>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A non-positive id ends the row with false before any flag is read.
        if (id <= 0) return false;
        sun_open_flag = tCSV.GetBoolean(i["sun_open_flag"]);
        mon_open_flag = tCSV.GetBoolean(i["mon_open_flag"]);
        tue_open_flag = tCSV.GetBoolean(i["tue_open_flag"]);
        wed_open_flag = tCSV.GetBoolean(i["wed_open_flag"]);
        thu_open_flag = tCSV.GetBoolean(i["thu_open_flag"]);
        fri_open_flag = tCSV.GetBoolean(i["fri_open_flag"]);
        sat_open_flag = tCSV.GetBoolean(i["sat_open_flag"]);
        description = tCSV.GetString(i["description"]);

        return true;
    }

    public static void MakeHash()
    {
        // The old dictionary is cleared and replaced rather than reused, and Add below throws on a
        // repeated id.
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_StageDailyOpenConditionTable>();
        PN_M_StageDailyOpenConditionTable data;
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            hash.Add(data.id, data);
        }
    }
}
