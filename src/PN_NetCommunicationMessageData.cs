public class PN_NetCommunicationMessageData : PN_NetDataBase
{
	/// <summary>
	/// Board message. invalid marks a message that should not be shown.
	/// </summary>
	public int id;	//!< Communication Board ID
	public int from_player_id;//!< 送信するプレイヤーID
	public int to_playerid;	//!< 受信するプレイヤーID
	
	public string insert_message;	//!< 入力したメッセージ
	public string view_message;
	public int invalid;
	public int created_at;
}
