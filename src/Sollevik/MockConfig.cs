using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Settings of the mock mode (Resources/sollevik-mock): the store's products.
	/// </summary>
	public class MockConfig
	{
		[JsonName ("products")]
		public Product[] Products { set; get; }
	}
}
