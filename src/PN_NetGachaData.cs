/// <summary>
/// Serializable gacha entry: price or ticket cost, distribute count, banner graphic, description
/// and an int Unix start/end window.
/// </summary>
[System.Serializable]
public class PN_NetGachaData : PN_NetDataBase 
{
	public int id;
	public string name;
	public int price;
	public bool gacha_ticket_flag;
	public int item_gacha_ticket_id;
	public int necessary_gacha_ticket_count;
	public int distribute_count;
	public int banner_graphic;
	public int start_unixtime;
	public int end_unixtime;
	public string description;
}
