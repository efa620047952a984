/// <summary>
/// Holds one in-game money present entry, read in the constructor with GetInt.
/// </summary>
public class PN_NetPresentGameMoneyData
{
	public int id;
	public int groupNumber;
	public int amount;

	public PN_NetPresentGameMoneyData(JSONObject o)
	{
		id = o.GetInt("id");
		groupNumber = o.GetInt("group_number");
		amount = o.GetInt("amount");
	}
}
