/// <summary>
/// payment and currency default to zero.
/// </summary>
public class PN_SollevikProductData
{
	public string productId;		//!< 商品ID
	public string name;			//!< 商品名
	public string type;			//!< 商品タイプ
	public int payment			= 0;		//!< 課金ポイント
	public int currency			= 0;		//!< 通貨
}
