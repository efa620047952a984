/*
 * Loads rows keyed by a positive id from a named table into the static list, then MakeHash builds
 * two id-keyed dictionaries over it. LoadAll skips MakeHash when LoadAllBase returns a negative
 * count, which leaves the previous dictionaries in place.
 */
using System.Collections.Generic;
public class PN_M_Lapis : PN_MasterDataBase
{
    public int id;
    public string product_id;
    public int display_texture;


    public static List<PN_M_Lapis> list;
    public static Dictionary<int, PN_M_Lapis> hash = null;
    public static Dictionary<int, PN_M_Lapis> hashOfIndex = null;
    public static int Count()
    {
        if (PN_M_Lapis.list == null) return 0;
        return PN_M_Lapis.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_Lapis>(tName, ref PN_M_Lapis.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A row with an id of zero or below returns false before product_id and display_texture
        // are read, so those fields keep their defaults.
        if (id <= 0) return false;
        product_id = tCSV.GetString(i["product_id"]);
        display_texture = tCSV.GetInt(i["display_texture"]);
        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_Lapis>();
        {
            int im = PN_M_Lapis.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Lapis.list[i].id;
                // Only the first row for each id is stored, and repeated ids are skipped rather
                // than throwing.
                if (hash.ContainsKey(key) == false) hash.Add(key, PN_M_Lapis.list[i]);
            }
        }
        if (hashOfIndex != null)
        {
            hashOfIndex.Clear();
            hashOfIndex = null;
        }
        // hashOfIndex is keyed by id exactly like hash, so both dictionaries end up with the same
        // entries.
        hashOfIndex = new Dictionary<int, PN_M_Lapis>();
        {
            int im = PN_M_Lapis.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Lapis.list[i].id;
                if (hashOfIndex.ContainsKey(key) == false) hashOfIndex.Add(key, PN_M_Lapis.list[i]);
            }
        }
    }

}
