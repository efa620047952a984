/*
 * Serializable quest start data. PN_NetTDStartData holds the created quest result, whose only
 * field is its id, and an array of supporters. Each supporter is a player with a monster and an
 * icon.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetTDSTartQuestResult : PN_NetDataBase
{
    public int id;
}

[Serializable]
public class PN_NetSpporterData : PN_NetDataBase
{
	public int id;
	public PN_NetPlayerData player;
	public PN_NetPlayerMonsterData player_monster;
	public PN_NetPlayerIconData player_icon;
}

[Serializable]
public class PN_NetTDStartData : PN_NetDataBase
{
    public PN_NetTDSTartQuestResult player_quest_result;
    public PN_NetSpporterData[] supporters;
}
