/*
 * Loads boss skill parameter rows into the static list and indexes them by id in hash. Each row
 * has a skill_id, a skill_level and six float parameters. LoadAll runs the base loader, then
 * MakeHash unless the loader's result is negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterBossSkillParameterTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterBossSkillParameterTable> list;
  public static Dictionary<int, PN_M_MonsterBossSkillParameterTable> hash;
  
  public int id;
  public int skill_id;
  public int skill_level;
  public float parameter1;
  public float parameter2;
  public float parameter3;
  public float parameter4;
  public float parameter5;
  public float parameter6;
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
    int l_success = LoadAllBase<PN_M_MonsterBossSkillParameterTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // Rows with an id of zero or less return false before any skill or parameter column is read.
    // All six parameters come through GetFloat, and skill_id and skill_level through GetInt.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    skill_id = tCSV.GetInt(i["skill_id"]);
    skill_level = tCSV.GetInt(i["skill_level"]);
    parameter1 = tCSV.GetFloat(i["parameter1"]);
    parameter2 = tCSV.GetFloat(i["parameter2"]);
    parameter3 = tCSV.GetFloat(i["parameter3"]);
    parameter4 = tCSV.GetFloat(i["parameter4"]);
    parameter5 = tCSV.GetFloat(i["parameter5"]);
    parameter6 = tCSV.GetFloat(i["parameter6"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // Reads list.Count, so list must be non-null. The previous dictionary is cleared before it is
    // replaced.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterBossSkillParameterTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by row id only, so finding the row for a skill_id and skill_level pair means
      // searching list. A repeated id makes Add throw.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
