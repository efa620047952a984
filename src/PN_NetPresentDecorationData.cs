/// <summary>
/// Holds one decoration present entry, read in the constructor from snake_case keys with GetInt.
/// </summary>
public class PN_NetPresentDecorationData
{
	public int id;
	public int groupNumber;
	public int decorationId;
	public int count;

	public PN_NetPresentDecorationData(JSONObject o)
	{
		id = o.GetInt("id");
		groupNumber = o.GetInt("group_number");
		decorationId = o.GetInt("decoration_id");
		count = o.GetInt("count");
	}
}
