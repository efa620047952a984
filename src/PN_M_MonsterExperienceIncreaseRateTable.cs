/*
 * Loads experience increase rate rows into the static list, and MakeHash indexes them in hash by
 * rarity_gap. Each row holds two integer rates, one for the same battle type and one for another
 * battle type. LoadAll runs the base loader and rebuilds hash unless it reports a negative count.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterExperienceIncreaseRateTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterExperienceIncreaseRateTable> list;
  public static Dictionary<int, PN_M_MonsterExperienceIncreaseRateTable> hash;
  
  public int id;
  public int rarity_gap;
  public int same_battle_type_increase_rate;
  public int another_battle_type_increase_rate;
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
    // A negative result returns false and skips MakeHash.
    int l_success = LoadAllBase<PN_M_MonsterExperienceIncreaseRateTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before rarity_gap and the two rates are read. Both rates
    // come through GetInt, so they hold whole numbers.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    rarity_gap = tCSV.GetInt(i["rarity_gap"]);
    same_battle_type_increase_rate = tCSV.GetInt(i["same_battle_type_increase_rate"]);
    another_battle_type_increase_rate = tCSV.GetInt(i["another_battle_type_increase_rate"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must be assigned first, since its Count is read. The previous hash is cleared, then
    // replaced.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterExperienceIncreaseRateTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by rarity_gap, so hash[0] returns the row whose rarity_gap is 0. A repeated
      // rarity_gap makes Add throw.
      hash.Add(list[i].rarity_gap, list[i]);

    }
  }
  
}
