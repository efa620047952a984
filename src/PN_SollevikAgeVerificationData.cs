/// <summary>
/// Plain holder for age-verification data; monthlyTotalPayment starts at zero.
/// </summary>
public class PN_SollevikAgeVerificationData
{
	public string platform;					//!< プラットフォーム
	public string appId;					//!< アプリケーションID
	public string birthmonth;				//!< 年月（例：2013-09）
	public int monthlyTotalPayment			= 0;	//!< 当月の消費金額
}
