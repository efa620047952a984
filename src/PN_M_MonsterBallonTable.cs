/*
 * Loads rows of id, probability and priority, both read as floats, into the static list and
 * indexes them by id in hash. LoadAll fills list through the base loader and calls MakeHash when
 * that result is not negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterBallonTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterBallonTable> list;
  public static Dictionary<int, PN_M_MonsterBallonTable> hash;
  
  public int id;
  public float probability;
  public float priority;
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
    // A negative loader result returns false and skips MakeHash, so hash keeps its earlier
    // contents.
    int l_success = LoadAllBase<PN_M_MonsterBallonTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before the float columns are read.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    probability = tCSV.GetFloat(i["probability"]);
    priority = tCSV.GetFloat(i["priority"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must already be non-null because list.Count is read here.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterBallonTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // A repeated id makes Add throw.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
