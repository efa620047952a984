/*
 * Holds one row of per-level monster multipliers read from a CSV master table. Loaded rows live in
 * the static list, and the static hash indexes them by id. LoadAll is the entry point: the base
 * loader fills list through the ref argument, calling LoadSlow once per row, and MakeHash then
 * rebuilds hash from list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_AiMonsterStatusRateTable : PN_MasterDataBase
{
    public int id;
    public int monster_level;
    public float monster_hp_rate;
    public float monster_dps_rate;
    public float monster_attack_frequency_rate;
    public float monster_move_speed_rate;
    public float monster_critical_rate;
    public float monster_weight_rate;
    public float monster_summons_cost_rate;
    public float monster_cool_down_rate;
    public string description;

    public static List<PN_M_AiMonsterStatusRateTable> list = null;
    public static Dictionary<int, PN_M_AiMonsterStatusRateTable> hash = null;

    /// <summary>
    /// Returns 0 while list is still null before any load, so callers need no null check.
    /// </summary>
    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_AiMonsterStatusRateTable>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    /// <summary>
    /// Columns are found by header name through i, so column order in the CSV does not matter, but
    /// a header missing from i makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A row with id 0 or below returns false before any other column is read.
        if (id <= 0) return false;
        monster_level = tCSV.GetInt(i["monster_level"]);
        monster_hp_rate = tCSV.GetFloat(i["monster_hp_rate"]);
        monster_dps_rate = tCSV.GetFloat(i["monster_dps_rate"]);
        monster_attack_frequency_rate = tCSV.GetFloat(i["monster_attack_frequency_rate"]);
        monster_move_speed_rate = tCSV.GetFloat(i["monster_move_speed_rate"]);
        monster_critical_rate = tCSV.GetFloat(i["monster_critical_rate"]);
        monster_weight_rate = tCSV.GetFloat(i["monster_weight_rate"]);
        monster_summons_cost_rate = tCSV.GetFloat(i["monster_summons_cost_rate"]);
        monster_cool_down_rate = tCSV.GetFloat(i["monster_cool_down_rate"]);
        description = tCSV.GetString(i["description"]);

        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_AiMonsterStatusRateTable>();
        PN_M_AiMonsterStatusRateTable data;
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            // Add throws ArgumentException on a repeated id, so ids must be unique across the
            // table.
            hash.Add(data.id, data);
        }
    }
}
