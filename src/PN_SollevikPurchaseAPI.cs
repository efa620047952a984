/*
 * Loads the product list and creates purchases through the purchase service, keeping the products
 * in list and a purchase's currency result in data. GetProductList and Create return false when no
 * service is registered and otherwise set result to Doing; the callbacks then set Succeed or
 * Error. ResumePendingList is static and only forwards to the service, touching no instance state.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollevik;

public class PN_SollevikPurchaseAPI 
{
	public PN_SollevikCurrencyInfoData		data;
	public PN_SollevikProductData[] 		list;
	public PN_SollevikResult				result;
	
	public int		errorCode;
	public string	errorMessage;

	public bool GetProductList()
	{
		IPurchaseService service = Service.GetService<IPurchaseService>();
		if (service == null) { return false; }

		result = PN_SollevikResult.Doing; 

		service.GetProductList(this.OnSuccessByGetProductList, this.OnError);

		return true;
	}

	public bool Create(string tProductId)
	{
		IPurchaseService service = Service.GetService<IPurchaseService>();
		if (service == null) {	return false; }

		service.Create(tProductId, this.OnSuccessByCreate, this.OnError);

		result = PN_SollevikResult.Doing;

		return true;
	}
	

	/// <summary>
	/// Counts by List.Length rather than TotalCount, so an empty array leaves list unchanged even
	/// though result is Succeed. Each product is logged as its name and payment.
	/// </summary>
	private void OnSuccessByGetProductList(ModelList<Product> tProductList)
	{
		result = PN_SollevikResult.Succeed;

		int i;
		int _totalCount = tProductList.List.Length;
		if (_totalCount > 0) 
		{
			Product[] _list = tProductList.List;
			
			List<PN_SollevikProductData> _productList = new List<PN_SollevikProductData>();

			for (i = 0; i < _totalCount; ++i) 
			{
				Product _product = _list[i];
				
				PN_SollevikProductData _productData = new PN_SollevikProductData();
				_productData.productId = _product.ProductId;
				_productData.name = _product.Name;
				_productData.type = _product.Type;
				_productData.payment = _product.Payment;
				_productData.currency = _product.Currency;
				Debug.Log(_productData.name+":"+_productData.payment);

				_productList.Add(_productData);
			}
			
			list = _productList.ToArray();
		}
	}

	/// <summary>
	/// Copies paid and free quantities for both currency and payment, plus the balance's guid,
	/// platform, appId and currency totals, into a fresh data object.
	/// </summary>
	private void OnSuccessByCreate(CurrencyInfo tCurrencyInfo)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikCurrencyInfoData();
		data.currency.paidQuantity = tCurrencyInfo.Currency.PaidQuantity;
		data.currency.freeQuantity = tCurrencyInfo.Currency.FreeQuantity;
		data.payment.paidQuantity = tCurrencyInfo.Payment.PaidQuantity;
		data.payment.freeQuantity = tCurrencyInfo.Payment.FreeQuantity;
		data.balance.guid = tCurrencyInfo.Balance.Guid;
		data.balance.platform = tCurrencyInfo.Balance.Platform;
		data.balance.appId = tCurrencyInfo.Balance.AppId;
		data.balance.currency = tCurrencyInfo.Balance.Currency;
		data.balance.paidCurrency = tCurrencyInfo.Balance.PaidCurrency;
		data.balance.freeCurrency = tCurrencyInfo.Balance.FreeCurrency;
	}

	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}

	/// <summary>
	/// Returns true once the call is made, with no callback and no change to result.
	/// </summary>
	public static bool ResumePendingList()
	{
		IPurchaseService service = Service.GetService<IPurchaseService>();
		if( service == null ) { return false; }
		service.ResumePendingList();
		return true;
	}
}
