/*
 * Serializable per-player stage progress, linked to a player area record, with a play count and
 * clear flag.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerStageData : PN_NetDataBase
{

	public int id;
	public int player_area_id;
	public int stage_id;
	public int play_count;
	public bool clear_flag;
	public int last_played_time;
	public int player_id;
}
