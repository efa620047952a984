/// <summary>
/// Serializable friend relation record with both player ids, a status, the last nice time and
/// timestamps.
/// </summary>
[System.Serializable]
public class PN_Net_FriendInfoData : PN_NetDataBase
{
    public int id;							//!< ID
    public int player_id;					//!< プレイヤーid
    public int friend_player_id;
    public int status;
    public int nice_last_excute_time;
    public int created_at;
    public int updated_at;
}
