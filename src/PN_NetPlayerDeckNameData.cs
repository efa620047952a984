/*
 * Serializable deck name and score for one deck group number of a player.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerDeckNameData : PN_NetDataBase
{

	public int id;
	public int player_id;
	public int player_deck_group_number;
	public string deck_name;
	public int deck_score;
}
