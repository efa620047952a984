/*
 * Each call needs a session first: when RequireSession yields null the method returns at once.
 * Otherwise it loads the account's balance by session guid, changes it, saves it with SaveBalance
 * and hands the result to onSuccess through Later. Balance only reads. Deposit adds the product's
 * currency as free currency. Withdraw spends free currency before paid.
 */
using System;

namespace Sollevik
{
	/// <summary>
	/// Wallet of the mock mode, kept per account in PlayerPrefs (shared with the purchase mock).
	/// Withdrawals spend free currency first.
	/// </summary>
	public class WalletMockService : MockService, IWalletService
	{
		public void Balance(Action<Balance> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			Balance balance = LoadBalance(session.Guid);
			Later(() => onSuccess(balance));
		}

		/// <summary>
		/// Gives the currency of the product itemId as free currency.
		/// </summary>
		public void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			// An unknown itemId fails with InvalidProduct, and the balance is neither loaded nor
			// saved.
			Product product = FindProduct(itemId);
			if (product == null)
			{
				LaterError(onError, ErrorType.InvalidProduct, "Unknown item " + itemId);
				return;
			}

			CurrencyInfo info = new CurrencyInfo();
			info.Payment.FreeQuantity = product.Currency;
			info.Balance = LoadBalance(session.Guid);
			info.Balance.FreeCurrency += product.Currency;
			SaveBalance(info.Balance);
			Later(() => onSuccess(info));
		}

		public void Withdraw(int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			CurrencyInfo info = new CurrencyInfo();
			info.Balance = LoadBalance(session.Guid);
			// Zero, negative amounts and amounts above Balance.Currency are rejected before
			// anything is saved.
			if (amount <= 0 || amount > info.Balance.Currency)
			{
				LaterError(onError, ErrorType.InvalidParameters, "Invalid amount " + amount);
				return;
			}

			// With free 30, paid 50 and amount 70: 30 comes from free and 40 from paid, leaving
			// free 0 and paid 10.
			info.Currency.FreeQuantity = Math.Min(amount, info.Balance.FreeCurrency);
			info.Currency.PaidQuantity = amount - info.Currency.FreeQuantity;
			info.Balance.FreeCurrency -= info.Currency.FreeQuantity;
			info.Balance.PaidCurrency -= info.Currency.PaidQuantity;
			SaveBalance(info.Balance);
			Later(() => onSuccess(info));
		}
	}
}
