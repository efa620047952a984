/*
 * Receives fortress and player records from before and after a level-up, each built recursively.
 */
using System;

[Serializable]
public class PN_NetFortressLevelUpData : PN_NetDataBase
{
	public PN_NetFortressData before_fortress;
	public PN_NetFortressData after_fortress;
	public PN_NetPlayerData before_player;
	public PN_NetPlayerData after_player;
}
