/*
 * Receives updated monster and item lists as arrays of nested JSON objects.
 */
using System;

[Serializable]
public class PN_NetFuseAllData : PN_NetDataBase
{
	public PN_NetPlayerMonsterData[] player_monsters;
	public PN_NetPlayerItemData[] player_items;
}
