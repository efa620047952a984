/// <summary>
/// Serializable wrapper holding one PN_Net_FriendInfoData record for the cancel case.
/// </summary>
[System.Serializable]
public class PN_NetFriendCancelData : PN_NetDataBase 
{
	public PN_Net_FriendInfoData player_friend;
}
