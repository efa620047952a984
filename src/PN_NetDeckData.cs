/*
 * Serializable deck entry linking one player monster to a deck group and display order, with a
 * logical delete flag.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetDeckData : PN_NetDataBase
{

	public int id;
	public int player_id;
	public int player_monster_id;	
	public int group_number;
	public int display_order;
	public bool logical_delete_flag;
}
