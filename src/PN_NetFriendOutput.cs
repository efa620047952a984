//-----------------------------------------------------------------------
/// <summary>
/// Net対戦フレンド情報受渡し用
/// </summary>
internal static class PN_NetFriendOutput
{
    //-----------------------------------------------------------------------
    // 対戦相手関係

    /// <summary>
    /// 選択されたフレンド
    /// </summary>
	public static PN_NetFriendAllPlayerData selectedFriend;

};
