/// <summary>
/// Serializable page of player search results, with a next page flag and a display limit.
/// </summary>
[System.Serializable]
public class PN_NetFriendAllData : PN_NetDataBase 
{
	public bool next_page_flag;
	public int display_limit;
	public PN_NetFriendAllPlayerData[] search_players;
}
