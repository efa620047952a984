/*
 * Serializable per-player area progress: play count, clear flag and last played time.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerAreaData : PN_NetDataBase
{

	public int id;
	public int area_id;
	public int play_count;
	public bool clear_flag;
	public int last_played_time;
	public int player_id;
}
