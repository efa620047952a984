/***********************************************************
 * プレイヤー送信しニュース
 */
[System.Serializable]
public class PN_NetPlayerSocialLogOption : PN_NetDataBase
{
	/// <summary>
	/// Options attached to a social log entry: a friend relation record and a present record, each
	/// possibly unset.
	/// </summary>
	public PN_Net_FriendInfoData player_friend;
	public PN_NetPlayerPresentData player_present;
	public int created_at;
}

[System.Serializable]
public class PN_NetPlayerSocialLogModel : PN_NetDataBase
{
	public int id;
	public int player_id;
	public int from_player_id;
	public int category;
	public string message;
	/// <summary>
	/// Nested options object carrying the friend and present records linked to this log entry.
	/// </summary>
	public PN_NetPlayerSocialLogOption options;
	public int created_at;
}

/***********************************************************
 * 運営からのお知らせ
 */
[System.Serializable]
public class PN_NetAdminNews : PN_NetDataBase
{
	public int id;
	public int order_number;
	public string name;
	public int customize_dialog_id;
	public int button_type;
	public int display_position;
	public int action_status;
	public int action_detail;
}

[System.Serializable]
public class PN_NetNewsOptionData : PN_NetDataBase
{
	public PN_NetPlayerData player;
	public PN_Net_FriendInfoData player_friend;
	public PN_NetPlayerPresentData player_present;
	public PN_NetPlayerSocialLogModel player_sociallog;
	public PN_NetFriendAllPlayerData target_player;
	/// <summary>
	/// This is the only array here; each other field holds at most one related record.
	/// </summary>
	public PN_NetAdminNews [] admin_news;
}

[System.Serializable]
public class PN_NetNewsDetailData : PN_NetDataBase
{
	public int category;
	public string title;
	public string body;
	public int created_at;
	public bool collect_flag;
	/// <summary>
	/// Related records for this news entry, gathered in one PN_NetNewsOptionData.
	/// </summary>
	public PN_NetNewsOptionData news_options;
}

[System.Serializable]
public class PN_NetNewsData : PN_NetDataBase
{
	/// <summary>
	/// Paging fields: whether another page exists and how many entries a page holds.
	/// </summary>
	public bool next_page_flag;
	public int display_limit;
	public PN_NetNewsDetailData [] news_details;
	public int now_news_count;
}

[System.Serializable]
public class PN_NetPayerSocialLogData : PN_NetDataBase
{
	/// <summary>
	/// Wraps a list of social log entries under player_sociallogs.
	/// </summary>
	public PN_NetPlayerSocialLogModel [] player_sociallogs;
}
