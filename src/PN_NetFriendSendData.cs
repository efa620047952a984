/// <summary>
/// Serializable wrapper holding one PN_Net_FriendInfoData record for the send case.
/// </summary>
[System.Serializable]
public class PN_NetFriendSendData : PN_NetDataBase 
{
	public PN_Net_FriendInfoData player_friend;

}
