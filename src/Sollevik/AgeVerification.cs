using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Registered birth month ("yyyy-MM") and the amount paid in the current month.
	/// </summary>
	public class AgeVerification : Model
	{
		[JsonName ("platform")]
		public string Platform { set; get; }
		[JsonName ("appId")]
		public string AppId { set; get; }
		[JsonName ("birthmonth")]
		public string Birthmonth { set; get; }
		[JsonName ("monthlyTotalPayment")]
		public int MonthlyTotalPayment { set; get; }
	}
}
