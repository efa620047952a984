/*
 * One supporter request row; player and player_icon are nested objects built recursively by
 * Initialize.
 */
using System;

[Serializable]
public class PN_NetSupporterRequestData : PN_NetDataBase
{
	public int request_time;
	public PN_NetPlayerData player;
	public PN_NetPlayerIconData player_icon;
	public int id;
	public int from_player_id;
	public int to_player_id;
	public int buffer_type;
	public int request_status;
	public int created_at;
	public int updated_at;
}
