/*
 * Loads friend-invite reward rows from a named CSV table into the static list, then indexes them
 * in two ways: by id in hash and by invite_count in hashOfInviteCount. LoadAll drives this. The
 * base loader fills list, and MakeHash rebuilds both lookups only when that loader's result is not
 * negative.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class PN_M_FriendInviteReward : PN_MasterDataBase
{
  public static List<PN_M_FriendInviteReward> list;
  public static Dictionary<int, PN_M_FriendInviteReward> hash;

  /// <summary>
  /// Allocated fresh by MakeHash and filled from list, keyed by invite count.
  /// </summary>
  public static Dictionary<int, PN_M_FriendInviteReward> hashOfInviteCount;

  public int id;
  public bool invitesion_flag;
  public bool repeat_flag;
  public int invite_count;
  public int resource_type;
  public int resource_content;
  public int resource_value;
  public string name;

  /// <summary>
  /// Returns 0 while list is still null, so it can be called before any load without throwing.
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
    // A negative result returns false and leaves both lookups as they were. Zero or more rebuilds
    // them, and an empty list gives empty lookups.
    int l_success = LoadAllBase<PN_M_FriendInviteReward>(tName, ref list);
    if (l_success < 0)
    {
      return false;
    }
    MakeHash();
    return true;
  }
  
  public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
  {
    // i maps column names to indexes, so a column name absent from i throws KeyNotFoundException.
    // An id of zero or less returns false before the other columns are read, leaving them at their
    // defaults.
    id = tCSV.GetInt(i["id"]);
    if (id <= 0)
    {
      return false;
    }
    invitesion_flag = tCSV.GetBool(i["invitesion_flag"]);
    repeat_flag = tCSV.GetBool(i["repeat_flag"]);
    invite_count = tCSV.GetInt(i["invite_count"]);
    resource_type = tCSV.GetInt(i["resource_type"]);
    resource_content = tCSV.GetInt(i["resource_content"]);
    resource_value = tCSV.GetInt(i["resource_value"]);
    name = tCSV.GetString(i["name"]);
    return true;
  }
  
  public static void MakeHash()
  {
    // MakeHash reads list.Count, so list must already be assigned. The old hash is cleared before
    // being dropped, so code still holding it sees it empty.
    if (hash != null)
    {
      hash.Clear();
      hash = null;
    }
    hashOfInviteCount = new Dictionary<int, PN_M_FriendInviteReward>();
    hash = new Dictionary<int, PN_M_FriendInviteReward>();
    int i = 0;
    for (int c = list.Count; i < c; i++)
    {
      hash.Add(list[i].id, list[i]);
      // The indexer overwrites, so the later row wins on a repeated invite_count. For example,
      // rows id 3 and id 7 both with invite_count 5 leave id 7 at key 5. hash.Add above throws on
      // a repeated id instead.
      hashOfInviteCount[list[i].invite_count] = list[i];
    }
  }
  
}
