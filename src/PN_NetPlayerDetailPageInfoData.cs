/*
 * Player detail reply: the player, active deck and monsters, abilities and active fortress, all
 * built as nested objects.
 */
using System;

[Serializable]
public class PN_NetPlayerDetailPageInfoData : PN_NetDataBase
{
	public PN_NetPlayerData player;
	public PN_NetPlayerDeckData[] active_player_decks;
	public PN_NetPlayerMonsterData[] active_player_monsters;
    public PN_NetPlayerSpecificAbilityData[] player_specific_abilities;
	public PN_NetFortressData active_player_fortress;
}
