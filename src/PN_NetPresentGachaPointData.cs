/// <summary>
/// Holds one gacha point present entry, read in the constructor with GetInt.
/// </summary>
public class PN_NetPresentGachaPointData
{
	public int id;
	public int groupNumber;
	public int point;

	public PN_NetPresentGachaPointData(JSONObject o)
	{
		id = o.GetInt("id");
		groupNumber = o.GetInt("group_number");
		point = o.GetInt("point");
	}
}
