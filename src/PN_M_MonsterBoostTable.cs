/*
 * Loads monster boost rows of count, name, dps and hp into the static list, and MakeHash indexes
 * them in hash by count rather than by id. LoadAll runs the base loader and rebuilds hash only
 * when it returns zero or more.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterBoostTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterBoostTable> list;
  public static Dictionary<int, PN_M_MonsterBoostTable> hash;
  
  public int id;
  public int count;
  public string name;
  public float dps;
  public float hp;
  /// <summary>
  /// Returns 0 while list is null.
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
    // A negative result returns false with hash unchanged.
    int l_success = LoadAllBase<PN_M_MonsterBoostTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false and leaves count, name, dps and hp unset.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    count = tCSV.GetInt(i["count"]);
    name = tCSV.GetString(i["name"]);
    dps = tCSV.GetFloat(i["dps"]);
    hp = tCSV.GetFloat(i["hp"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // Needs list assigned, since its Count is read. The old hash is emptied first.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterBoostTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by the count field, so hash[3] returns the row whose count is 3. Two rows with the
      // same count make Add throw.
      hash.Add(list[i].count, list[i]);

    }
  }
  
}
