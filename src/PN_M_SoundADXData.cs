/*
 * Loads sound entries from a named table and indexes them by id in hash. Each entry has a type,
 * index, scene, file name, title and volume coefficient. LoadAll calls MakeHash to build hash only
 * after a non-negative load count.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PN_M_SoundADXData : PN_MasterDataBase
{
    public int id;
    public int type;
    public int type_index;
    public int scene;
    public string file_name;
    public string title;
    /// <summary>
    /// Read with GetFloat, while the other numbers in the row are ints.
    /// </summary>
    public float coefficient_correction_of_volume;


    public static List<PN_M_SoundADXData> list;
    public static Dictionary<int, PN_M_SoundADXData> hash = null;

    public static int Count()
    {
        if (PN_M_SoundADXData.list == null) return 0;
        return PN_M_SoundADXData.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_SoundADXData>(tName, ref PN_M_SoundADXData.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A non-positive id returns false before the remaining columns are read.
        if (id <= 0) return false;
        type = tCSV.GetInt(i["type"]);
        type_index = tCSV.GetInt(i["type_index"]);
        scene = tCSV.GetInt(i["scene"]);
        file_name = tCSV.GetString(i["file_name"]);
        title = tCSV.GetString(i["title"]);
        coefficient_correction_of_volume = tCSV.GetFloat(i["coefficient_correction_of_volume"]);

        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_SoundADXData>();
        {
            int im = PN_M_SoundADXData.list.Count;
            // Add throws ArgumentException on a repeated id, so sound ids must be unique.
            for (int i = 0; i < im; i++) hash.Add(PN_M_SoundADXData.list[i].id, PN_M_SoundADXData.list[i]);
        }
    }

}
