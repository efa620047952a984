/*
 * Serializable wrapper holding one PN_Net_FriendInfoData record for the unblock case.
 */
using System;

[Serializable]
public class PN_NetFriendUnBlockData : PN_NetDataBase
{
	public PN_Net_FriendInfoData player_friend;

}
