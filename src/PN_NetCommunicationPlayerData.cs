/*
 * Serializable pair of a player record and that player's leader monster record.
 */
using System;

[Serializable]
public class PN_NetCommunicationPlayerData : PN_NetDataBase
{
	public PN_NetPlayerData player;	
	public PN_NetPlayerMonsterData leader_monster;//!< プレイヤーのモンスター
}
