/*
 * Loads tip rows from a named table into the static list and indexes them two ways: hash by id and
 * hashOfIndex by item_number. MakeHash rebuilds both dictionaries together, and LoadAll calls it
 * only after a non-negative load count.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PN_M_Master_Tips : PN_MasterDataBase
{
    public int id;
    public int item_number;
    public string item_name;
    public string item_detail;
    public int display_monster_id;
    public int tips_display_setting_group_number;


    public static List<PN_M_Master_Tips> list;

    public static Dictionary<int, PN_M_Master_Tips> hash = null;
    public static Dictionary<int, PN_M_Master_Tips> hashOfIndex = null;
    public static int Count()
    {
        if (PN_M_Master_Tips.list == null) return 0;
        return PN_M_Master_Tips.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_Master_Tips>(tName, ref PN_M_Master_Tips.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Rows with an id of zero or below return false here, before any other column is read.
        if (id <= 0) return false;
        item_number = tCSV.GetInt(i["item_number"]);
        item_name = tCSV.GetString(i["item_name"]);
        item_detail = tCSV.GetString(i["item_detail"]);
        display_monster_id = tCSV.GetInt(i["display_monster_id"]);
        tips_display_setting_group_number = tCSV.GetInt(i["tips_display_setting_group_number"]);
        return true;
    }

    public static void MakeHash()
    {
        // Clearing before replacing also empties the previous dictionary for any holder of a
        // reference to it.
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_Master_Tips>();
        {
            int im = PN_M_Master_Tips.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Master_Tips.list[i].id;
                // On a repeated id, the first row in list wins.
                if (hash.ContainsKey(key) == false) hash.Add(key, PN_M_Master_Tips.list[i]);
            }
        }
        if (hashOfIndex != null)
        {
            hashOfIndex.Clear();
            hashOfIndex = null;
        }
        hashOfIndex = new Dictionary<int, PN_M_Master_Tips>();
        {
            int im = PN_M_Master_Tips.list.Count;
            for (int i = 0; i < im; i++)
            {
                // Unlike hash, this dictionary is keyed by item_number. If two rows with different
                // ids both have item_number 7, only the earlier one is reachable through
                // hashOfIndex[7].
                int key = PN_M_Master_Tips.list[i].item_number;
                if (hashOfIndex.ContainsKey(key) == false) hashOfIndex.Add(key, PN_M_Master_Tips.list[i]);
            }
        }
    }

}
