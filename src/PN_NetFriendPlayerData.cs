/// <summary>
/// Serializable friend relation: two player ids, a status code and the last nice execution time.
/// </summary>
[System.Serializable]
public class PN_NetFriendPlayerData : PN_NetDataBase
{
    public int player_id;
    public int friend_player_id;
    public int status;
    public int nice_last_execute_time;
}
