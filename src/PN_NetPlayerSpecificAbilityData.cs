/*
 * One castle-specific ability row owned by a player, filled by field-name matching.
 */
using System;

[Serializable]
public class PN_NetPlayerSpecificAbilityData : PN_NetDataBase
{
	public int id;
	public int player_id;
	public int castle_specific_ability_id;
	public int castle_specific_ability_type;
}
