/// <summary>
/// Holds one real money present entry, read in the constructor with GetInt.
/// </summary>
public class PN_NetPresentRealMoneyData
{
	public int id;
	public int groupNumber;
	public int amount;

	public PN_NetPresentRealMoneyData(JSONObject o)
	{
		id = o.GetInt("id");
		groupNumber = o.GetInt("group_number");
		amount = o.GetInt("amount");
	}
}
