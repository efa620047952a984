using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A store product: Payment is its price, Currency the paid currency it gives. Type is one of
	/// ProductType.
	/// </summary>
	public class Product : Model
	{
		[JsonName ("productId")]
		public string ProductId { set; get; }
		[JsonName ("name")]
		public string Name { set; get; }
		[JsonName ("type")]
		public string Type { set; get; }
		[JsonName ("payment")]
		public int Payment { set; get; }
		[JsonName ("currency")]
		public int Currency { set; get; }
	}
}
