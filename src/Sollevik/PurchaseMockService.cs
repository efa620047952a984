using System;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Store of the mock mode. The products come from Resources/sollevik-mock. No money changes
	/// hands: every purchase answers cancelled (UserCancel) unless a test sets pay.
	/// </summary>
	public class PurchaseMockService : MockService, IPurchaseService
	{
		/// <summary>
		/// Set only by tests: true makes Create pay and add the product's currency to the wallet.
		/// </summary>
		public static bool pay = false;

		public void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			ModelList<Product> list = new ModelList<Product>(Products());
			Later(() => onSuccess(list));
		}

		public void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			Product product = FindProduct(productId);
			if (product == null)
			{
				LaterError(onError, ErrorType.InvalidProduct, "Unknown product " + productId);
				return;
			}
			if (!pay)
			{
				LaterError(onError, ErrorType.UserCancel, "Purchase cancelled");
				return;
			}

			CurrencyInfo info = new CurrencyInfo();
			info.Payment.PaidQuantity = product.Currency;
			info.Balance = LoadBalance(session.Guid);
			info.Balance.PaidCurrency += product.Currency;
			SaveBalance(info.Balance);

			string key = MonthlyPaymentKey(session.Guid);
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + product.Payment);
			PlayerPrefs.Save();

			Later(() => onSuccess(info));
		}

		/// <summary>
		/// The mock never leaves a purchase pending, so there is nothing to resume.
		/// </summary>
		public void ResumePendingList()
		{
			Logger.Buzz();
		}
	}
}
