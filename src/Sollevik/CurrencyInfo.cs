using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Result of a wallet change: Currency is what was spent, Payment what was received, Balance
	/// the wallet afterwards.
	/// </summary>
	public class CurrencyInfo : Model
	{
		/// <summary>
		/// Amounts split into paid and free currency.
		/// </summary>
		public class Quantity
		{
			[JsonName ("paidQuantity")]
			public int PaidQuantity { set; get; }
			[JsonName ("freeQuantity")]
			public int FreeQuantity { set; get; }
		}

		[JsonName ("currency")]
		public Quantity Currency { set; get; }
		[JsonName ("payment")]
		public Quantity Payment { set; get; }
		[JsonName ("balance")]
		public Balance Balance { set; get; }

		public CurrencyInfo ()
		{
			Currency = new Quantity();
			Payment = new Quantity();
			Balance = new Balance();
		}
	}
}
