/*
 * Loads attack-speed rows of rank, speed and correction into the static list, and MakeHash indexes
 * them in hash by rank, not by id. LoadAll calls the base loader and rebuilds hash only when its
 * result is not negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterAttackSpeedTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterAttackSpeedTable> list;
  public static Dictionary<int, PN_M_MonsterAttackSpeedTable> hash;
  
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
    int l_success = LoadAllBase<PN_M_MonsterAttackSpeedTable>(tName, ref list);
    // A negative result returns false, leaving hash unchanged.
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // Rows with an id of zero or less return false before rank and the float columns are read.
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
    // Reads list.Count, so list must be assigned. The old hash is cleared, then replaced.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterAttackSpeedTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by rank, so hash[2] gives the row whose rank is 2, whatever its id. Two rows with
      // the same rank make Add throw.
      hash.Add(list[i].rank, list[i]);

    }
  }
  
}
