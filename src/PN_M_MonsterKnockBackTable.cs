/*
 * Loads knock-back rows into the static list and indexes them by id in hash. LoadSlow reads type
 * and execute_hp_rate from each row. LoadAll runs the base loader, then MakeHash when that result
 * is not negative.
 */
using System.Collections.Generic;

public class PN_M_MonsterKnockBackTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterKnockBackTable> list;
  public static Dictionary<int, PN_M_MonsterKnockBackTable> hash;
  
  public int id;
  public int group_number;
  public int type;
  public float execute_hp_rate;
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
    // A negative result returns false and keeps the previous hash.
    int l_success = LoadAllBase<PN_M_MonsterKnockBackTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before type and execute_hp_rate are read.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    type = tCSV.GetInt(i["type"]);
    execute_hp_rate = tCSV.GetFloat(i["execute_hp_rate"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // Reads list.Count, so list must be non-null. The old dictionary is emptied before
    // replacement.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterKnockBackTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // A duplicate id makes Add throw.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
