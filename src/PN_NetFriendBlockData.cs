/// <summary>
/// Serializable wrapper holding one PN_Net_FriendInfoData record under player_friend.
/// </summary>
[System.Serializable]
public class PN_NetFriendBlockData : PN_NetDataBase 
{
	public PN_Net_FriendInfoData player_friend;

}
