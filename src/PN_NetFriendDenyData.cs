/// <summary>
/// Serializable wrapper holding one PN_Net_FriendInfoData record for the deny case.
/// </summary>
[System.Serializable]
public class PN_NetFriendDenyData : PN_NetDataBase 
{
    public PN_Net_FriendInfoData player_friend;
}
