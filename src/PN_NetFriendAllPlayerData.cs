/// <summary>
/// Serializable search entry combining a player, their icon and a friend relation record.
/// </summary>
[System.Serializable]
public class PN_NetFriendAllPlayerData : PN_NetDataBase 
{
    public PN_NetPlayerData player;
    public PN_NetPlayerIconData player_icon;
	
	public PN_Net_FriendInfoData player_friend;
}
