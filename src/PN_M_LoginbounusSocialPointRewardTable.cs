/*
 * Loads social-point login-bonus reward rows into the static list and indexes them by id in hash.
 * Each row holds a social_point threshold value, a reward_type, resource type, content and value,
 * a gacha_id, a repeat_flag and a message. LoadAll runs the base loader and, unless it returns a
 * negative count, calls MakeHash to rebuild hash from list.
 */
using System.Collections.Generic;

public class PN_M_LoginbounusSocialPointRewardTable : PN_MasterDataBase
{
  public static List<PN_M_LoginbounusSocialPointRewardTable> list;

  public static Dictionary<int, PN_M_LoginbounusSocialPointRewardTable> hash;

  public int id;

  public int master_loginbonus_socialpoint_id;

  public int social_point;

  public int reward_type;

  public int resource_type;

  public int resource_content;

  public int resource_value;

  public int gacha_id;

  public bool repeat_flag;

  public string message;

  /// <summary>
  /// Returns 0 when list is null rather than throwing.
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
    int tCount = PN_MasterDataBase.LoadAllBase<PN_M_LoginbounusSocialPointRewardTable>(tName, ref list);
    // A negative tCount returns false and leaves hash as it was. A count of zero still rebuilds
    // hash, empty.
    if (tCount < 0)
    {
      return false;
    }
    PN_M_LoginbounusSocialPointRewardTable.MakeHash();
    return true;
  }

  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // Rejects rows whose id is zero or less by returning false before any other column is read.
    // repeat_flag comes through GetBool while the other numeric columns use GetInt.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    master_loginbonus_socialpoint_id = tCSV.GetInt(i["master_loginbonus_socialpoint_id"]);
    social_point = tCSV.GetInt(i["social_point"]);
    reward_type = tCSV.GetInt(i["reward_type"]);
    resource_type = tCSV.GetInt(i["resource_type"]);
    resource_content = tCSV.GetInt(i["resource_content"]);
    resource_value = tCSV.GetInt(i["resource_value"]);
    gacha_id = tCSV.GetInt(i["gacha_id"]);
    repeat_flag = tCSV.GetBool(i["repeat_flag"]);
    message = tCSV.GetString(i["message"]);
    return true;
  }

  public static void MakeHash()
  {
    // list must be assigned, since list.Count is read. The old hash is cleared, then replaced by a
    // new dictionary.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hash = new Dictionary<int, PN_M_LoginbounusSocialPointRewardTable>();
    int i = 0;
    int count;
    // The count is taken once before the loop, so the loop bound stays at the list size when
    // MakeHash started.
    count = list.Count;
    for (int tMax = count; i < tMax; i++)
    {
      // Add throws ArgumentException on a repeated id, so ids must be unique in the table.
      hash.Add(list[i].id, list[i]);
    }
  }
}
