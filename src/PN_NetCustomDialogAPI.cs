/// <summary>
/// Posts a campaign_id to an endpoint path chosen by the caller. The reply is ignored, so nothing
/// is returned.
/// </summary>
public class PN_NetCustomDialogAPI
{
	#region variable
	private PN_Network mNetwork = PN_Network.GetInstance();
	#endregion variable
	#region function
	public void CallAPI(string tAPI , int tCampaignId)
	{
		PN_NetRequest request = new PN_NetRequest( tAPI );
		request.parameter.PutInt("campaign_id", tCampaignId );
		request.responseCompletedCallback += APICallback;
		mNetwork.AddRequest(request);
	}
	private void APICallback(JSONObject o)
	{

	}
	#endregion function
}
