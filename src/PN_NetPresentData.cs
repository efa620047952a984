/*
 * Present records and present lists. Each array element is a JSON object turned into its class by
 * recursive Initialize, so both element classes derive from PN_NetDataBase.
 */
using System;

[Serializable]
public class PN_NetPlayerPresentData : PN_NetDataBase
{
	public int id;
	public int from_player_id;
	public int to_player_id;
	public string title;
	public int resource_type;
	public int resource_content;
	public int resource_value;
	public int receipt_limit_date;
	public int created_at;
}

[Serializable]
public class PN_NetPresentData : PN_NetDataBase
{
	public PN_NetPlayerPresentData[] player_presents;
	public PN_NetSaveResourceData[] present_receive_result;
}
