/// <summary>
/// Serializable wrapper holding one PN_Net_FriendInfoData record for the remove case.
/// </summary>
[System.Serializable]
public class PN_NetFriendRemoveData : PN_NetDataBase 
{
	public PN_Net_FriendInfoData player_friend;

}
