/*
 * Loads rows of three float columns, rare3, rare4 and rare5, from a named CSV table into the
 * static list and indexes them by id in hash. LoadAll fills list through the base loader and calls
 * MakeHash only when that result is not negative. Otherwise it returns false and leaves hash
 * untouched.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_GachaDirectionProbabilityTable : PN_MasterDataBase
{
  public static List<PN_M_GachaDirectionProbabilityTable> list;
  public static Dictionary<int, PN_M_GachaDirectionProbabilityTable> hash;
  
  public int id;
  public float rare3;
  public float rare4;
  public float rare5;
  /// <summary>
  /// Returns 0 until list has been assigned.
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
    int l_success = LoadAllBase<PN_M_GachaDirectionProbabilityTable>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    id = tCSV.GetInt(i["id"]);
    // Rows with an id of zero or less return false before any rare column is read.
    if (id <= 0)
    {
      return false;
    }
    rare3 = tCSV.GetFloat(i["rare3"]);
    rare4 = tCSV.GetFloat(i["rare4"]);
    rare5 = tCSV.GetFloat(i["rare5"]);
    return true;
  }
  
  public static void MakeHash()
  {
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_GachaDirectionProbabilityTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Add throws ArgumentException when two rows share an id, leaving hash holding only the rows
      // before it.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
