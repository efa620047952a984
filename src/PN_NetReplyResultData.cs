public class PN_NetReplyResultData : PN_NetDataBase
{
	public int add_social_point;				//!< 増えたソーシャルポイント
	public int id;
	public int from_player_id;
	public int to_player_id;
	public int buffer_type;	//!< 好感度UPなど
	/// <summary>
	/// Status codes: 1 pending, 2 accepted, 3 rejected, 4 cancelled, 7 deleted.
	/// </summary>
	public int request_status; //!< 1 pending 2 acceptance 3 rejection 4: cancel 7 delete
	public int created_at;
	public int updated_at;
}
