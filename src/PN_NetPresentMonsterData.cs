/// <summary>
/// Holds one monster present entry with strengthening, proficiency, skill level and count. The
/// constructor maps each snake_case key, such as skill_level, to its camelCase field.
/// </summary>
public class PN_NetPresentMonsterData
{
	public int id;
	public int groupNumber;
	public int monsterId;
	public int strengthening;
	public int proficiency;
	public int skillLevel;
	public int count;
	
	public PN_NetPresentMonsterData(JSONObject o)
	{
		id = o.GetInt("id");
		groupNumber = o.GetInt("group_number");
		monsterId = o.GetInt("monster_id");
		strengthening = o.GetInt("strengthening");
		proficiency = o.GetInt("proficiency");
		skillLevel = o.GetInt("skill_level");
		count = o.GetInt("count");
	}
}
