/*
 * Describes one quest reward row read from a CSV master table, with rows kept in the static list
 * and indexed by id in hash. LoadAll fills list through the base loader, one LoadSlow call per
 * row, and only then rebuilds hash with MakeHash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_QuestRewardTable : PN_MasterDataBase
{
    public int id;
    /// <summary>
    /// group_number is a plain column value. Nothing in this class groups rows by it, and hash is
    /// keyed by id alone.
    /// </summary>
    public int group_number;
    public int resource_type;
    public int resource_content;
    public int resource_value;
    public int drop_weight;
    public string description;

    public static List<PN_M_QuestRewardTable> list = null;
    public static Dictionary<int, PN_M_QuestRewardTable> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_QuestRewardTable>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Rows with id 0 or below return false before the reward columns are read.
        if (id <= 0) return false;
        group_number = tCSV.GetInt(i["group_number"]);
        resource_type = tCSV.GetInt(i["resource_type"]);
        resource_content = tCSV.GetInt(i["resource_content"]);
        resource_value = tCSV.GetInt(i["resource_value"]);
        drop_weight = tCSV.GetInt(i["drop_weight"]);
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
        hash = new Dictionary<int, PN_M_QuestRewardTable>();
        PN_M_QuestRewardTable data;
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            hash.Add(data.id, data);
        }
    }
}
