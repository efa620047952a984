/*
 * Receives a fusion result: the base monster before and after, the consumed materials and the
 * experience gained.
 */
using System;

[Serializable]
public class PN_NetSaveFuseData : PN_NetDataBase
{
	public PN_NetPlayerMonsterData base_player_monster_before_fusion;
	public PN_NetPlayerMonsterData base_player_monster_after_fusion;
	public PN_NetPlayerMonsterData[] material_player_monsters;
	public int increase_experience;
	public int success_type;
	public int excute_evolution_flag;
}
