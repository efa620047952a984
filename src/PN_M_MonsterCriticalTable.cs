/*
 * Loads critical rows of rank and a float critical value into the static list, and MakeHash
 * indexes them in hash by rank. LoadAll fills list through the base loader and rebuilds hash only
 * when the result is not negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterCriticalTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterCriticalTable> list;
  public static Dictionary<int, PN_M_MonsterCriticalTable> hash;
  
  public int id;
  public int rank;
  public float critical;
  /// <summary>
  /// Returns 0 before list is assigned.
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
    // A negative result returns false and leaves hash unchanged.
    int l_success = LoadAllBase<PN_M_MonsterCriticalTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before rank and critical are read.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    rank = tCSV.GetInt(i["rank"]);
    critical = tCSV.GetFloat(i["critical"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // Reads list.Count, so list must be non-null.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterCriticalTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by rank, not id, so hash[4] gives the rank-4 row. A repeated rank makes Add throw.
      hash.Add(list[i].rank, list[i]);

    }
  }
  
}
