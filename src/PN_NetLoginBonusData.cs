/*
 * Login bonus reply with separate standard and sp parts, each filled recursively. Both parts carry
 * their own rewards array; standard adds a status record, and sp adds before_social_point.
 */
using System;

[Serializable]
public class PN_NetLoginBonusData : PN_NetDataBase
{
	public PN_NetLoginStandardBonusData standard;
	public PN_NetLoginSpBonusData sp;
}

[Serializable]
public class PN_NetLoginStandardBonusData : PN_NetDataBase
{
	public PN_NetSaveResourceData[] rewards;
	public PN_NetLoginStatusData status;
}

[Serializable]
public class PN_NetLoginSpBonusData : PN_NetDataBase
{
	public PN_NetSaveResourceData[] rewards;
	public int before_social_point;
}

[Serializable]
public class PN_NetLoginStatusData : PN_NetDataBase
{
	public int id;
	public int player_id;
	public int loginbonus_standard_id;
	public int loginbonus_standard_calendar_id;
	public int created_at;
	public int updated_at;
}
