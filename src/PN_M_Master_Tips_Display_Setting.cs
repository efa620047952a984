/*
 * Loads tip display settings, each with a group number, position and area, from a named table and
 * indexes them by id. LoadAll fills the static list and, if LoadAllBase returns a non-negative
 * count, calls MakeHash to rebuild both dictionaries.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PN_M_Master_Tips_Display_Setting : PN_MasterDataBase
{
    public int id;
    public int group_number;
    public int display_position;
    public int area_number;


    public static List<PN_M_Master_Tips_Display_Setting> list;

    public static Dictionary<int, PN_M_Master_Tips_Display_Setting> hash = null;
    public static Dictionary<int, PN_M_Master_Tips_Display_Setting> hashOfIndex = null;
    /// <summary>
    /// Returns 0 rather than throwing when nothing has been loaded yet and list is still null.
    /// </summary>
    public static int Count()
    {
        if (PN_M_Master_Tips_Display_Setting.list == null) return 0;
        return PN_M_Master_Tips_Display_Setting.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_Master_Tips_Display_Setting>(tName, ref PN_M_Master_Tips_Display_Setting.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A row with an id of 0 or less returns false before group_number, display_position and
        // area_number are read.
        if (id <= 0) return false;
        group_number = tCSV.GetInt(i["group_number"]);
        display_position = tCSV.GetInt(i["display_position"]);
        area_number = tCSV.GetInt(i["area_number"]);
        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_Master_Tips_Display_Setting>();
        {
            int im = PN_M_Master_Tips_Display_Setting.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Master_Tips_Display_Setting.list[i].id;
                // Repeated ids keep the first row, and later ones are skipped.
                if (hash.ContainsKey(key) == false) hash.Add(key, PN_M_Master_Tips_Display_Setting.list[i]);
            }
        }
        if (hashOfIndex != null)
        {
            hashOfIndex.Clear();
            hashOfIndex = null;
        }
        // Keyed by id just like hash, so lookups by group_number still need a scan of list.
        hashOfIndex = new Dictionary<int, PN_M_Master_Tips_Display_Setting>();
        {
            int im = PN_M_Master_Tips_Display_Setting.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Master_Tips_Display_Setting.list[i].id;
                if (hashOfIndex.ContainsKey(key) == false) hashOfIndex.Add(key, PN_M_Master_Tips_Display_Setting.list[i]);
            }
        }
    }

}
