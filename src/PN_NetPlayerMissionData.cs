/*
 * Serializable mission record tying a quest, mission and order number to a quest result id.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerMissionData : PN_NetDataBase
{

	public int id;
	public int player_id;
	public int quest_id;
	public int mission_id;
	public int order_number;
	public int player_quest_result_id;
}
