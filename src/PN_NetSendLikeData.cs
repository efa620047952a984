[System.Serializable]
public class PN_NetSendLikeData : PN_NetDataBase
{
	/// <summary>
	/// Result of sending likes. It gives the updated status, the players liked, and the social
	/// points gained.
	/// </summary>
	public PN_NetPlayerStatusData player_status;
	public PN_NetPlayerData [] like_exec_players;
	public int like_exec_count;
	public int remaining_like_exec_count;
	public int add_social_point;
}
