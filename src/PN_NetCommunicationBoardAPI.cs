/// <summary>
/// Reads, deletes and writes messages on another player's communication board. Each method queues a
/// request on the shared network, and its matching callback replaces one public result field with a
/// freshly initialized data object. Callers read those fields after the network queue completes.
/// </summary>
public class PN_NetCommunicationBoardAPI
{
	#region variable
	private PN_Network mNetwork = PN_Network.GetInstance();
	
	#endregion variable
	#region property

	/// <summary>
	/// Each result stays null until its first reply arrives. Later replies replace it rather than
	/// merge into it.
	/// </summary>
	public PN_NetCommunicationBoardAllData netCommunicationBoardAllData = null;
	public PN_NetCommunicationBoardDeleteData netCommunicationBoardDeleteData = null;
	public PN_NetCommunicationBoardWriteData netCommunicationBoardWriteData = null;
	
	#endregion property
	#region function

	public void Get(int target_player_id ){
		
		PN_NetRequest request = new PN_NetRequest("friend/communicationboard/get");
		request.parameter.PutInt("target_player_id", target_player_id);
		request.responseCompletedCallback += GetCallback;
		mNetwork.AddRequest(request);
		
	}
	/// <summary>
	/// Deletion is addressed by message id, while Get and Write take the target player's id.
	/// </summary>
	public void Delete(int target_message_id){
		
		PN_NetRequest request = new PN_NetRequest("friend/communicationboard/delete");
		request.parameter.PutInt("target_message_id", target_message_id);
		request.responseCompletedCallback += DeleteCallback;
		mNetwork.AddRequest(request);
		
	}
	public void Write(int target_player_id , string message){
		
		PN_NetRequest request = new PN_NetRequest("friend/communicationboard/write");
		request.parameter.PutInt("target_player_id", target_player_id);
		request.parameter.PutString("message", message);
		request.responseCompletedCallback += WriteCallback;
		mNetwork.AddRequest(request);
		
	}
	public void GetCallback(JSONObject o)
	{
		netCommunicationBoardAllData = new PN_NetCommunicationBoardAllData();
		netCommunicationBoardAllData.Initialize(o);
	}
	public void DeleteCallback(JSONObject o)
	{
		netCommunicationBoardDeleteData = new PN_NetCommunicationBoardDeleteData();
		netCommunicationBoardDeleteData.Initialize(o);
	}
	public void WriteCallback(JSONObject o)
	{
		netCommunicationBoardWriteData = new PN_NetCommunicationBoardWriteData();
		netCommunicationBoardWriteData.Initialize(o);
	}
	
	#endregion function
}
