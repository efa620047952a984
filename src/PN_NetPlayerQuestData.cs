/*
 * Serializable per-player quest progress, linked to a player stage record, with play and clear
 * counts.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerQuestData : PN_NetDataBase
{

	public int id;
	public int player_stage_id;
	public int quest_id;
	public int quest_index;
	public int quest_type;
	public int play_count;
	public int clear_count;
	public int last_played_time;
	public int player_id;
}
