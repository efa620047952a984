// 非同期チュートリアルAPI
public class PN_NetTutorialAPI
{
	/// <summary>
	/// Holds the tutorial_save_status from the most recently handled reply of Get, Set or Finish.
	/// </summary>
	public int tutorialSavePoint;

	// ネットワーク通信マネージャー
	private PN_Network mNetwork = PN_Network.GetInstance();

	public void Get()
	{
		PN_NetRequest request = new PN_NetRequest("player/tutorial/get");
		request.responseCompletedCallback += Callback;
		
		mNetwork.AddRequest(request);
	}

	public void Set(int tutorial_save_status)
	{
		PN_NetRequest request = new PN_NetRequest("player/tutorial/set");
		request.parameter.PutInt("tutorial_save_status", tutorial_save_status);
		request.responseCompletedCallback += Callback;
		
		mNetwork.AddRequest(request);
	}

	/// <summary>
	/// Uses the same endpoint as Set and also sends tutorial_finish_flag as true.
	/// </summary>
	public void Finish(int tutorial_save_status)
	{
		PN_NetRequest request = new PN_NetRequest("player/tutorial/set");
		request.parameter.PutInt("tutorial_save_status", tutorial_save_status);
		request.parameter.PutBoolean("tutorial_finish_flag", true);
		request.responseCompletedCallback += Callback;
		
		mNetwork.AddRequest(request);
	}

	/// <summary>
	/// Shared by all three requests, so every reply overwrites tutorialSavePoint with the server's
	/// save status.
	/// </summary>
	public void Callback(JSONObject o)
	{
		tutorialSavePoint = o.GetInt("tutorial_save_status");
	}
}
