/*
 * Loads login-bonus calendar rows into the static list and indexes them by id in hash. Each row
 * carries a loginbonus_standard_id, sheet and order numbers, a title label, three message strings
 * and a texture id. LoadAll runs the base loader and rebuilds hash through MakeHash unless that
 * loader reports a negative count.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_LoginbonusStandardCalendarTable : PN_MasterDataBase
{
  public static List<PN_M_LoginbonusStandardCalendarTable> list;
  public static Dictionary<int, PN_M_LoginbonusStandardCalendarTable> hash;
  
  public int id;
  public int loginbonus_standard_id;
  public int sheet_number;
  public int order_number;
  public string title_label;
  public string message;
  public string message2;
  public string message3;
  public int texture_id;
  /// <summary>
  /// Returns 0 while list is null, so callers may ask before loading.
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
    int l_success = LoadAllBase<PN_M_LoginbonusStandardCalendarTable>(tName, ref list);
    // On a negative count this returns false without touching hash, so an earlier hash stays in
    // place.
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // Every column is found by name through i, so each name must be a key there. An id of zero or
    // less returns false, leaving the other fields unset.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    id = tCSV.GetInt(i["id"]);
    loginbonus_standard_id = tCSV.GetInt(i["loginbonus_standard_id"]);
    sheet_number = tCSV.GetInt(i["sheet_number"]);
    order_number = tCSV.GetInt(i["order_number"]);
    title_label = tCSV.GetString(i["title_label"]);
    message = tCSV.GetString(i["message"]);
    message2 = tCSV.GetString(i["message2"]);
    message3 = tCSV.GetString(i["message3"]);
    texture_id = tCSV.GetInt(i["texture_id"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // list must be assigned first because its Count is read. The previous hash is emptied before a
    // new one replaces it.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_LoginbonusStandardCalendarTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Only id is the key. Finding the rows for one loginbonus_standard_id or sheet_number means
      // scanning list. A repeated id makes Add throw.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
