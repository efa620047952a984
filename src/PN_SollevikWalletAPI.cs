/*
 * Withdraws currency through the platform wallet service for a named product and order id. On
 * success it stores consumption, payment and balance figures in data for a polling caller. data
 * has the type that PN_NetActionLogAPI.SendPurchaseActionLog takes.
 */
using UnityEngine;
using Sollevik;
using System;

public class PN_SollevikWalletAPI
{
	public PN_SollevikCurrencyInfoData data;

	public PN_SollevikResult result;
	public int errorCode;
	public string errorMessage;

	/// <summary>
	/// A true return only means the request was handed to the service, not that the withdrawal
	/// succeeded. The outcome arrives later through result.
	/// </summary>
	public bool Withdraw(int tAmount , string tProductName , string tOrderId )
	{
		Sollevik.IWalletService walletService = Service.GetService<Sollevik.IWalletService>();
		if (walletService == null) return false;
		walletService.Withdraw(tAmount, tProductName, tOrderId, OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	/// <summary>
	/// Copies consumption, payment and balance. The three sub-objects are created by
	/// PN_SollevikCurrencyInfoData's initializers, so they are never null here.
	/// </summary>
	private void OnSuccess(Sollevik.CurrencyInfo tCurrencyInfo)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikCurrencyInfoData();
		data.currency.paidQuantity = tCurrencyInfo.Currency.PaidQuantity;
		data.currency.freeQuantity = tCurrencyInfo.Currency.FreeQuantity;
		data.payment.paidQuantity = tCurrencyInfo.Payment.PaidQuantity;
		data.payment.freeQuantity = tCurrencyInfo.Payment.FreeQuantity;
		data.balance.guid = tCurrencyInfo.Balance.Guid;
		data.balance.platform = tCurrencyInfo.Balance.Platform;
		data.balance.appId    = tCurrencyInfo.Balance.AppId;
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
}
