/*
 * Loads boss skill rows into the static list and indexes them by id in hash. Each row has a name,
 * six float energy and timing values (initial energy, charge per second, standby and execute
 * points, cancel damage and cooldown), two integer sound ids and four float parameters. LoadAll
 * calls the base loader and runs MakeHash when that result is not negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_MonsterBossSkillTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterBossSkillTable> list;
  public static Dictionary<int, PN_M_MonsterBossSkillTable> hash;
  
  public int id;
  public string name;
  public float energy_initialize;
  public float energy_charge_point_per_second;
  public float energy_standby_point;
  public float energy_execute_point;
  public float cancel_total_damage;
  public float cooldown_time;
  public int attack_se;
  public int attack_hit_se;
  public float parameter1;
  public float parameter2;
  public float parameter3;
  public float parameter4;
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
    // A negative result returns false, leaving hash as it was.
    int l_success = LoadAllBase<PN_M_MonsterBossSkillTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before any other column is read.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    name = tCSV.GetString(i["name"]);
    // These six columns are read with GetFloat, so fractional values are kept.
    energy_initialize = tCSV.GetFloat(i["energy_initialize"]);
    energy_charge_point_per_second = tCSV.GetFloat(i["energy_charge_point_per_second"]);
    energy_standby_point = tCSV.GetFloat(i["energy_standby_point"]);
    energy_execute_point = tCSV.GetFloat(i["energy_execute_point"]);
    cancel_total_damage = tCSV.GetFloat(i["cancel_total_damage"]);
    cooldown_time = tCSV.GetFloat(i["cooldown_time"]);
    // attack_se and attack_hit_se are the only integer columns after id. The rest of the row uses
    // GetFloat, apart from name.
    attack_se = tCSV.GetInt(i["attack_se"]);
    attack_hit_se = tCSV.GetInt(i["attack_hit_se"]);
    parameter1 = tCSV.GetFloat(i["parameter1"]);
    parameter2 = tCSV.GetFloat(i["parameter2"]);
    parameter3 = tCSV.GetFloat(i["parameter3"]);
    parameter4 = tCSV.GetFloat(i["parameter4"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must be assigned, since list.Count is read. The old hash is emptied, then replaced.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterBossSkillTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // A duplicate id makes Add throw ArgumentException, leaving hash with only the earlier rows.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
