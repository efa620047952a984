/*
 * Serializable player status record: active fortress and deck group, friend and monster counts
 * with a monster cap, gift sending state, icon selection and invite data.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerStatusData : PN_NetDataBase
{

	public int id;
	public int active_player_fortress_id;
	public int active_player_deck_group_number;
	public int friend_count;
	public int gift_send_point;
	public int gift_last_send_time;
	public int monster_count;
	public int player_id;	
	public int monster_count_max;
	public int icon_graphic_id;
	public int icon_graphic_type;
	public int invite_player_id;
	public int invite_count;
	public string invite_code;
}
