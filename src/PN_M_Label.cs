/*
 * Loads label rows from a named table into the static list, then MakeHash builds a key-to-text
 * dictionary that Label reads. LoadAll must succeed before Label is called, because Label reads
 * hash without a null check.
 */
using System.Collections.Generic;
public class PN_M_Label : PN_MasterDataBase
{
    public int id;
    public string label_key;
    public string label_value;
    public string description;

    public static List<PN_M_Label> list;
    public static Dictionary<string, string> hash = null;
    public static int Count()
    {
        if (PN_M_Label.list == null) return 0;
        return PN_M_Label.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_Label>(tName, ref PN_M_Label.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        label_key = tCSV.GetString(i["label_key"]);
        label_value = tCSV.GetString(i["label_value"]);
        description = tCSV.GetString(i["description"]);
        return true;
    }

    public static void MakeHash()
    {
        // Clearing the old dictionary before replacing it also empties it for any code that kept a
        // reference to it.
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<string, string>();

        int im = PN_M_Label.list.Count;
        for (int i = 0; i < im; i++)
        {
            string key = PN_M_Label.list[i].label_key;
            // When a label_key repeats, the first row in list wins and later duplicates are
            // skipped.
            if(!hash.ContainsKey(key)) hash.Add(key, PN_M_Label.list[i].label_value);
        }
    }
    public static string Label(string tKey)
    {
        // An unknown key is logged and echoed back, so Label("title") with no such row returns
        // "title" rather than null.
        if (hash.ContainsKey(tKey) == false)
        {
            UnityEngine.Debug.Log("Unknow Label : " + tKey);
            return tKey;
        }
        return hash[tKey];
    }

}
