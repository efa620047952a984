/// <summary>
/// Sends purchase action logs to the server. Each method builds a request for the "purchase/end"
/// endpoint and queues it on the shared PN_Network instance. The response handler ignores the
/// reply, so callers get no result back.
/// </summary>
public class PN_NetActionLogAPI
{
	#region variable
	private PN_Network mNetwork = PN_Network.GetInstance();
	#endregion variable
	#region function
	public void Play( int tGachaId , int tCount)
	{
		PN_NetRequest request = new PN_NetRequest("purchase/end");
		request.responseCompletedCallback += GetCallback;
		mNetwork.AddRequest(request);
	}
	/// <summary>
	/// Flattens product data and wallet currency info into string parameters. unit_price comes from
	/// the product's payment, and coin comes from the balance total. pay_coin and free_coin come
	/// from the payment quantities, and promotion_id and mean are sent empty.
	/// </summary>
	public void SendPurchaseActionLog(PN_SollevikCurrencyInfoData tInfoData , PN_SollevikProductData tProductData)
	{
		PN_NetRequest request = new PN_NetRequest("purchase/end");
		request.parameter.PutString("product_id" , tProductData.productId );		//!< プロダクトID
		request.parameter.PutString("type" , tProductData.type );				//!< 種類
		request.parameter.PutString("unit_price" , tProductData.payment.ToString() );				//!< 課金ポイント
		
		request.parameter.PutString("coin" , tInfoData.balance.currency.ToString() );					//!< 通貨残高
		request.parameter.PutString("pay_coin" , tInfoData.payment.paidQuantity.ToString() );			//!< 有償通貨
		request.parameter.PutString("free_coin" , tInfoData.payment.freeQuantity.ToString() );		//!< 無償通貨
		
		request.parameter.PutString("product_name" , tProductData.name );		//!< 名前
		request.parameter.PutString("product_type_name" , tProductData.type );	//!< タイプ名
		request.parameter.PutString("promotion_id" , string.Empty );
		request.parameter.PutString("mean" , string.Empty );
		request.responseCompletedCallback += GetCallback;
		mNetwork.AddRequest(request);	
	}
	private void GetCallback(JSONObject o)
	{
		
	}
	#endregion function
}
