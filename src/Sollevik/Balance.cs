using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A user's wallet: Currency is PaidCurrency plus FreeCurrency.
	/// </summary>
	public class Balance : Model
	{
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("platform")]
		public string Platform { set; get; }
		[JsonName ("appId")]
		public string AppId { set; get; }
		[JsonName ("currency")]
		public int Currency { set; get; }
		[JsonName ("paidCurrency")]
		public int PaidCurrency { set; get; }
		[JsonName ("freeCurrency")]
		public int FreeCurrency { set; get; }
	}
}
