/// <summary>
/// Groups wallet figures into consumption quantities, payment quantities and the current balance,
/// each split into paid and free amounts. PN_SollevikCurrencyInfoData creates all three parts up
/// front, so none is null after construction.
/// </summary>
public class PN_SollevikCurrencyData
{
	public int paidQuantity = 0;	//!< 有償通貨消費量
	public int freeQuantity = 0;	//!< 無償通貨消費量
}

public class PN_SollevikPaymentData
{
	public int paidQuantity = 0;	//!< 有償通貨収納量
	public int freeQuantity = 0;	//!< 無償通貨収納量
}

public class PN_SollevikBalanceData
{
	public string guid;	//!< ユーザーID
	public string platform;	//!< プラットフォーム
	public string appId;	//!< アプリケーションID
	/// <summary>
	/// Total balance; SendPurchaseActionLog sends this value as coin.
	/// </summary>
	public int currency = 0;	//!< 通貨残高
	public int paidCurrency = 0;	//!< 有償通貨残高
	public int freeCurrency = 0;	//!< 無償通貨残高
}

public class PN_SollevikCurrencyInfoData
{
	public PN_SollevikCurrencyData currency = new PN_SollevikCurrencyData();	//!< 消費量情報
	public PN_SollevikPaymentData payment = new PN_SollevikPaymentData();	//!< 収納量情報
	public PN_SollevikBalanceData balance = new PN_SollevikBalanceData();	//!< 現在残高情報
}
