/*
 * Loads mission rows from a named CSV table into the static list and indexes them by id in hash.
 * Each row has a condition_number, two condition values and a description. LoadAll fills list
 * through the base loader, then rebuilds hash via MakeHash unless the loader returns a negative
 * count.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MissionListTable : PN_MasterDataBase
{
  public static List<PN_M_MissionListTable> list;
  public static Dictionary<int, PN_M_MissionListTable> hash;
  
  public int id;
  public int condition_number;
  public int condition_value1;
  public int condition_value2;
  public string description;
  /// <summary>
  /// Returns 0 until list is assigned.
  /// </summary>
  public static int Count()
  {
    if (list == null)
    {
      return 0;
    }
    return list.Count;
  }
  
  public static bool LoadAll(string tName)
  {
    // A negative result returns false, and hash is not rebuilt.
    int l_success = LoadAllBase<PN_M_MissionListTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false with the condition and description fields left at their
    // defaults.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    condition_number = tCSV.GetInt(i["condition_number"]);
    condition_value1 = tCSV.GetInt(i["condition_value1"]);
    condition_value2 = tCSV.GetInt(i["condition_value2"]);
    description = tCSV.GetString(i["description"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must be non-null because its Count is read. The previous hash is emptied before being
    // replaced.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MissionListTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // A duplicate id makes Add throw.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
