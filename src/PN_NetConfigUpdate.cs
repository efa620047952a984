/*
 * Sends the player's push-notification receive flag to the server and keeps the parsed reply in
 * configUpdateData. The field is null until the first reply and is replaced on each later one.
 */
using UnityEngine;

public class PN_NetConfigUpdate
{
	public PN_NetConfigUpdateData configUpdateData = null;
	#region variable
	private PN_Network mNetwork = PN_Network.GetInstance();
	#endregion variable
	#region function
	public  void ConfigUpdate(bool tFlg)
	{
		
		PN_NetRequest request = new PN_NetRequest("player/push/config/update");
		request.parameter.PutBoolean("receive", tFlg );
		request.responseCompletedCallback += GetConfigUpdateCallback;
		mNetwork.AddRequest(request);
	}
	public void GetConfigUpdateCallback(JSONObject o)
	{
		Debug.Log("GetConfigUpdateCallback = "+o);
		configUpdateData = new PN_NetConfigUpdateData();
		configUpdateData.Initialize(o);
	}
	#endregion function
}
