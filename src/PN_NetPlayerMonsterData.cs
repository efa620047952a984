/*
 * One owned monster row; logical_delete_flag is read through Initialize's bool branch as a JSON
 * boolean.
 */
using System;

[Serializable]
public class PN_NetPlayerMonsterData : PN_NetDataBase
{
	public int id;
	public int player_id;
	public int monster_id;
	public int level;
	public int experience;
	public int limit_break_count;
	public int boost_count;
	public bool logical_delete_flag;
	public int score;
}
