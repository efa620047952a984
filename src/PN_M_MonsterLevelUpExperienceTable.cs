/*
 * Loads monster level-up experience rows into the static list, and MakeHash indexes them in hash
 * by level rather than id. Each row carries an accumulation_baseline and, for rarities 1 through
 * 7, a necessary and a total experience figure. LoadAll calls the base loader and rebuilds hash
 * only when that loader returns zero or more. All the figures are read straight from the CSV, and
 * none is computed from another here.
 */
using System.Collections.Generic;

public class PN_M_MonsterLevelUpExperienceTable : PN_MasterDataBase
{
  public static List<PN_M_MonsterLevelUpExperienceTable> list;
  public static Dictionary<int, PN_M_MonsterLevelUpExperienceTable> hash;
  
  public int id;
  public int level;
  /// <summary>
  /// Read with GetFloat, unlike every other data column of this row, which uses GetInt.
  /// </summary>
  public float accumulation_baseline;
  /// <summary>
  /// One necessary-experience column per rarity, 1 through 7, each read as an integer.
  /// </summary>
  public int rarity1_necessary_experience;
  public int rarity2_necessary_experience;
  public int rarity3_necessary_experience;
  public int rarity4_necessary_experience;
  public int rarity5_necessary_experience;
  public int rarity6_necessary_experience;
  public int rarity7_necessary_experience;
  /// <summary>
  /// One total-experience column per rarity, loaded as given and not summed from the necessary
  /// columns.
  /// </summary>
  public int rarity1_total_experience;
  public int rarity2_total_experience;
  public int rarity3_total_experience;
  public int rarity4_total_experience;
  public int rarity5_total_experience;
  public int rarity6_total_experience;
  public int rarity7_total_experience;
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
    // A negative result returns false and leaves hash unchanged.
    int l_success = LoadAllBase<PN_M_MonsterLevelUpExperienceTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false, leaving level and all fourteen rarity columns unset.
    // Each of the sixteen remaining column names must be a key in i, or the lookup throws
    // KeyNotFoundException.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    level = tCSV.GetInt(i["level"]);
    accumulation_baseline = tCSV.GetFloat(i["accumulation_baseline"]);
    rarity1_necessary_experience = tCSV.GetInt(i["rarity1_necessary_experience"]);
    rarity2_necessary_experience = tCSV.GetInt(i["rarity2_necessary_experience"]);
    rarity3_necessary_experience = tCSV.GetInt(i["rarity3_necessary_experience"]);
    rarity4_necessary_experience = tCSV.GetInt(i["rarity4_necessary_experience"]);
    rarity5_necessary_experience = tCSV.GetInt(i["rarity5_necessary_experience"]);
    rarity6_necessary_experience = tCSV.GetInt(i["rarity6_necessary_experience"]);
    rarity7_necessary_experience = tCSV.GetInt(i["rarity7_necessary_experience"]);
    rarity1_total_experience = tCSV.GetInt(i["rarity1_total_experience"]);
    rarity2_total_experience = tCSV.GetInt(i["rarity2_total_experience"]);
    rarity3_total_experience = tCSV.GetInt(i["rarity3_total_experience"]);
    rarity4_total_experience = tCSV.GetInt(i["rarity4_total_experience"]);
    rarity5_total_experience = tCSV.GetInt(i["rarity5_total_experience"]);
    rarity6_total_experience = tCSV.GetInt(i["rarity6_total_experience"]);
    rarity7_total_experience = tCSV.GetInt(i["rarity7_total_experience"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must be assigned, since list.Count is read. The previous hash is cleared, then
    // replaced.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_MonsterLevelUpExperienceTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Keyed by level, so hash[10] returns the row whose level is 10 whatever its id. Its
      // rarity3_total_experience is the total for rarity 3 at that level. A repeated level makes
      // Add throw.
      hash.Add(list[i].level, list[i]);

    }
  }
  
}
