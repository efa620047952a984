/// <summary>
/// Sends two requests through the PN_Network instance. PurchaseEnd reports increased_coin and
/// campaign_id to /purchase/end, and Active fetches /shop. Only the /shop reply is kept: it builds
/// a new PN_NetShopData filled by reflection, which replaces netShopData.
/// </summary>
public class PN_NetShopAPI
{
	public PN_NetShopData netShopData;

	private PN_Network mNetwork = PN_Network.GetInstance();

	public void PurchaseEnd(int increased_coin, int campaign_id)
	{
		PN_NetRequest request = new PN_NetRequest("/purchase/end");
		request.parameter.PutInt("increased_coin", increased_coin);
		request.parameter.PutInt("campaign_id", campaign_id);
		request.responseCompletedCallback += GetPurchaseEndCallback;

		mNetwork.AddRequest(request);
	}
	
	public void Active()
	{
		PN_NetRequest request = new PN_NetRequest("/shop");
		request.responseCompletedCallback += GetActiveCallback;

		mNetwork.AddRequest(request);
	}

	// 購入終了通知応答
	private void GetPurchaseEndCallback(JSONObject o)
	{
	}

	// 実マネーショップ情報取得応答
	private void GetActiveCallback(JSONObject o)
	{
		netShopData = new PN_NetShopData();
		netShopData.Initialize(o);
	}
}
