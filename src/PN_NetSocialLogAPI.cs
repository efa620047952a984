/// <summary>
/// Requests one page of social log entries; the parameterless Get asks for page 1. Each reply
/// replaces logData with a new PN_NetPayerSocialLogData filled by reflective field matching.
/// </summary>
public class PN_NetSocialLogAPI
{
	public PN_NetPayerSocialLogData logData;
	private PN_Network mNetwork = PN_Network.GetInstance();

	/// <summary>
	/// ソーシャル履歴情報取得リクエスト
	/// </summary>
	public void Get()
	{
		Get(1);
	}

	// ソーシャル履歴情報取得リクエスト
	public void Get(int tPageNo)
	{
		PN_NetRequest request = new PN_NetRequest("player/sociallog/get");
		request.parameter.PutInt("page_number", tPageNo);
		request.responseCompletedCallback += Get_NetWorkCallBack;
		
		mNetwork.AddRequest(request);
	}

	private void Get_NetWorkCallBack(JSONObject o)
	{
		logData = new PN_NetPayerSocialLogData();
		logData.Initialize(o);
	}
}
