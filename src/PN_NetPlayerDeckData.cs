/*
 * One deck slot row, linking a player monster to a deck group and display position.
 */
using System;

[Serializable]
public class PN_NetPlayerDeckData : PN_NetDataBase
{
    public int id;
	public int player_id;
	public int player_monster_id;
	public int group_number;
	public int display_order;
}
