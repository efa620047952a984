/*
 * Loads startup tip rows from a named table into the static list and indexes them by id in two
 * dictionaries. LoadAll builds the dictionaries only when LoadAllBase reports a non-negative
 * count, and Count returns 0 while list is still null.
 */
using System.Collections.Generic;
public class PN_M_Master_StartupTips : PN_MasterDataBase
{
    public int id;
    public string item_detail;
    public int character_type;
    public int character_id;


    public static List<PN_M_Master_StartupTips> list;

    public static Dictionary<int, PN_M_Master_StartupTips> hash = null;
    public static Dictionary<int, PN_M_Master_StartupTips> hashOfIndex = null;
    public static int Count()
    {
        if (PN_M_Master_StartupTips.list == null) return 0;
        return PN_M_Master_StartupTips.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_Master_StartupTips>(tName, ref PN_M_Master_StartupTips.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A non-positive id ends the read early, leaving item_detail and the character fields at
        // their defaults.
        if (id <= 0) return false;
        item_detail = tCSV.GetString(i["item_detail"]);
        character_type = tCSV.GetInt(i["character_type"]);
        character_id = tCSV.GetInt(i["character_id"]);
        return true;
    }

    public static void MakeHash()
    {
        // The old dictionary is cleared before being replaced, so anyone still holding it sees it
        // empty.
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_Master_StartupTips>();
        {
            int im = PN_M_Master_StartupTips.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Master_StartupTips.list[i].id;
                if (hash.ContainsKey(key) == false) hash.Add(key, PN_M_Master_StartupTips.list[i]);
            }
        }
        if (hashOfIndex != null)
        {
            hashOfIndex.Clear();
            hashOfIndex = null;
        }
        // This dictionary uses the same id key as hash, so both hold the same rows, and on a
        // repeated id the first row in list is kept.
        hashOfIndex = new Dictionary<int, PN_M_Master_StartupTips>();
        {
            int im = PN_M_Master_StartupTips.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_Master_StartupTips.list[i].id;
                if (hashOfIndex.ContainsKey(key) == false) hashOfIndex.Add(key, PN_M_Master_StartupTips.list[i]);
            }
        }
    }

}
