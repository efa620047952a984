/*
 * Loads login-bonus reward rows into the static list and indexes them by id in hash. Each row
 * links a loginbonus_standard_id and a loginbonus_standard_calendar_id to a resource type, content
 * and value. LoadAll calls the base loader, then MakeHash when the result is not negative.
 */
using System.Collections.Generic;

public class PN_M_LoginbonusStandardRewardTable : PN_MasterDataBase
{
  public static List<PN_M_LoginbonusStandardRewardTable> list;
  public static Dictionary<int, PN_M_LoginbonusStandardRewardTable> hash;
  
	public int id;
	public int loginbonus_standard_id;
	public int loginbonus_standard_calendar_id;
	public int resource_type;
	public int resource_content;
	public int resource_value;
	/// <summary>
	/// Returns 0 before list exists, otherwise its row count.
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
    int l_success = LoadAllBase<PN_M_LoginbonusStandardRewardTable>(tName, ref list);
    // A negative loader result returns false and skips MakeHash, so hash keeps whatever it held.
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // An id of zero or less returns false before the link and resource columns are read. Column
    // names missing from i throw KeyNotFoundException.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    id = tCSV.GetInt(i["id"]);
    loginbonus_standard_id = tCSV.GetInt(i["loginbonus_standard_id"]);
    loginbonus_standard_calendar_id = tCSV.GetInt(i["loginbonus_standard_calendar_id"]);
    resource_type = tCSV.GetInt(i["resource_type"]);
    resource_content = tCSV.GetInt(i["resource_content"]);
    resource_value = tCSV.GetInt(i["resource_value"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // Reads list.Count, so list must be non-null. Clearing the old dictionary also empties it for
    // any other holder of that reference.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_LoginbonusStandardRewardTable>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      // Add throws on a duplicate id. Rows are not indexed by calendar id, so those lookups must
      // search list.
      hash.Add(list[i].id, list[i]);

    }
  }
  
}
