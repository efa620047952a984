/*
 * Describes one row of wave AI data from a CSV master table: a group number, a monster value, an
 * appearance ratio and a status rate id. LoadAll puts rows into the static list through the base
 * loader, and MakeHash then indexes them by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_WaveAiInformationData : PN_MasterDataBase
{
    public int id;
    /// <summary>
    /// Nothing here makes group_number unique, and hash is keyed by id, so finding every row of a
    /// group means scanning list.
    /// </summary>
    public int group_number;
    public int enemy_deck_monster;
    public int monster_appearance_ratio;
    public int monster_status_rate_id;

    public static List<PN_M_WaveAiInformationData> list = null;
    public static Dictionary<int, PN_M_WaveAiInformationData> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_WaveAiInformationData>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Rows with id 0 or below return false before the other columns are read.
        if (id <= 0) return false;
        group_number = tCSV.GetInt(i["group_number"]);
        enemy_deck_monster = tCSV.GetInt(i["enemy_deck_monster"]);
        monster_appearance_ratio = tCSV.GetInt(i["monster_appearance_ratio"]);
        monster_status_rate_id = tCSV.GetInt(i["monster_status_rate_id"]);

        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_WaveAiInformationData>();
        PN_M_WaveAiInformationData data;
        // Requires list to be assigned, since list.Count is read directly.
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            hash.Add(data.id, data);
        }
    }
}
