/*
 * Describes one saved resource by type, content and value. save_options carries extras such as
 * fusion results and a new-monster flag, built recursively. Because PN_NetSaveOptionsData and
 * PN_NetFusionResultData derive from PN_NetDataBase, Initialize can nest them.
 */
using System;

[Serializable]
public class PN_NetSaveResourceData : PN_NetDataBase
{
	public int resource_type;
	public int resource_content;
	public int resource_value;

	public int save_type;
	public PN_NetSaveOptionsData save_options;
}

[Serializable]
public class PN_NetSaveOptionsData : PN_NetDataBase
{
	public PN_NetFusionResultData[] fusion_result;
	public bool new_get_monster_flag;
}

[Serializable]
public class PN_NetFusionResultData : PN_NetDataBase
{
	public PN_NetPlayerMonsterData base_player_monster_before_fusion;
	public PN_NetPlayerMonsterData base_player_monster_after_fusion;
	public PN_NetPlayerMonsterData[] material_player_monsters;

	public int increase_experience;
	public int success_type;
	/// <summary>
	/// The bool branch of Initialize reads this value, so the JSON value must be a boolean.
	/// </summary>
	public bool execute_evolution_flag;
	public bool new_get_monster_flag;
	public int price;
}
