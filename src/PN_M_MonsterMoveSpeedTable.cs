/*
 * Loads move-speed rows of rank, speed and correction into the static list, and MakeHash indexes
 * them in hash by rank instead of id. LoadAll runs the base loader and rebuilds hash only on a
 * non-negative result.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterMoveSpeedTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterMoveSpeedTable> list;
  public static Dictionary<int, PN_M_MonsterMoveSpeedTable> hash;
  
  public int id;
  public int rank;
  public float speed;
  public float correction;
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
    // A negative result returns false and keeps the old hash.
    int l_success = LoadAllBase<PN_M_MonsterMoveSpeedTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before rank, speed and correction are read.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    rank = tCSV.GetInt(i["rank"]);
    speed = tCSV.GetFloat(i["speed"]);
    correction = tCSV.GetFloat(i["correction"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must be assigned because its Count is read.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterMoveSpeedTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by rank, so hash[1] gives the rank-1 row. Two rows sharing a rank make Add throw.
      hash.Add(list[i].rank, list[i]);

    }
  }
  
}
