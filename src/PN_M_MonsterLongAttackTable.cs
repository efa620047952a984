/*
 * Loads long-range attack rows of kind, speed, sprite and description into the static list and
 * indexes them by id in hash. LoadAll fills list through the base loader and rebuilds hash via
 * MakeHash unless that result is negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterLongAttackTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterLongAttackTable> list;
  public static Dictionary<int, PN_M_MonsterLongAttackTable> hash;
  
  public int id;
  public int kind;
  public float speed;
  public int sprite;
  public string description;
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
    // A negative result returns false with hash left as before.
    int l_success = LoadAllBase<PN_M_MonsterLongAttackTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before kind, speed, sprite and description are read.
    // sprite is read as an integer, speed as a float.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    kind = tCSV.GetInt(i["kind"]);
    speed = tCSV.GetFloat(i["speed"]);
    sprite = tCSV.GetInt(i["sprite"]);
    description = tCSV.GetString(i["description"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // Reads list.Count, so list must be non-null. The old hash is emptied first.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterLongAttackTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // A duplicate id makes Add throw ArgumentException.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
