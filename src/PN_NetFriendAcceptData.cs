/// <summary>
/// Serializable wrapper holding one PN_NetFriendPlayerData under player_friend.
/// </summary>
[System.Serializable]
public class PN_NetFriendAcceptData : PN_NetDataBase 
{
	public PN_NetFriendPlayerData player_friend;
}
