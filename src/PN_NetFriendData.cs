public class PN_NetFriendData
{
	/// <summary>
	/// ユーザーフレンド情報ID
	/// </summary>
	public int id;
	
	/// <summary>
	/// ユーザーID
	/// </summary>
	public int playerId;
	
	/// <summary>
	/// 相手のユーザーID
	/// </summary>
	public int friendPlayerId;
	
	/// <summary>
	/// ステータス
	/// </summary>
	public int status;
	
	/// <summary>
	/// いいね最終実行日時
	/// </summary>
	public int niceLastExecuteTime;

	/// <summary>
	/// Copies each key straight into its field. niceLastExecuteTime is an int timestamp.
	/// </summary>
	public PN_NetFriendData(JSONObject o)
	{
		id = o.GetInt("id");
		playerId = o.GetInt("player_id");
        friendPlayerId = o.GetInt("friend_player_id");
		status = o.GetInt("status");
		niceLastExecuteTime = o.GetInt("nice_last_execute_time");
	}
}
