/// <summary>
/// Holds one fortress present entry with level, experience and count. The constructor reads each
/// value from its snake_case key.
/// </summary>
public class PN_NetPresentFortressData
{
	public int id;
	public int groupNumber;
	public int fortressId;
	public int lv;
	public int exp;
	public int count;
	
	public PN_NetPresentFortressData(JSONObject o)
	{
		id = o.GetInt("id");
		groupNumber = o.GetInt("group_number");
		fortressId = o.GetInt("fortress_id");
		lv = o.GetInt("lv");
		exp = o.GetInt("exp");
		count = o.GetInt("count");
	}
}
