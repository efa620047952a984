/*
 * Groups one event's data. The event record, per-quest lottery rows and reward resources come as
 * nested objects and arrays that Initialize builds by recursion, so every nested class derives
 * from PN_NetDataBase.
 */
using System;

[Serializable]
public class PN_NetEventInfoData : PN_NetDataBase
{
    public PN_NetEventData event_information;
    /// <summary>
    /// The field name must match the JSON key exactly; the element class name plays no part in the
    /// lookup.
    /// </summary>
    public PN_NetPlayerEventTowerdefenceLotteryData[] player_event_towerdefense_lotterys;
    public bool all_clear_flag;
    public PN_NetSaveResourceData[] save_resource;    
}

[Serializable]
public class PN_NetPlayerEventTowerdefenceLotteryData : PN_NetDataBase
{
    public int player_id;
    public int event_id;
    public int quest_id;
    public int status;
    public int clear_count;
}

[Serializable]
public class PN_NetEventData : PN_NetDataBase
{
    public int id;
    public string name;
    public int category;
    public int start_unixtime;
    public int end_unixtime;
    public bool repeat_flag;
}
