/*
 * Wraps the platform terms service. GetStatus and Agree are asynchronous and report through
 * result, data, errorCode and errorMessage, with data.app holding the app-terms agreement state.
 * ShowTerms is static and only asks the service to display the terms, returning false when the
 * service is not registered.
 */
using UnityEngine;
using Sollevik;

public class PN_SollevikTermsAPI
{
	public PN_SollevikTermsData data;

	public PN_SollevikResult result;
	public int errorCode;
	public string errorMessage;

	public bool GetStatus()
	{
		Sollevik.ITermsService termsService = Service.GetService<Sollevik.ITermsService>();
		if (termsService == null) return false;
		termsService.GetStatus(OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool Agree()
	{
		Sollevik.ITermsService termsService = Service.GetService<Sollevik.ITermsService>();
		if (termsService == null) return false;
		termsService.Agree(OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	private void OnSuccess(Sollevik.Terms tTerms)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikTermsData();
		data.app = tTerms.App;
	}

	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}

	public static bool ShowTerms()
	{
		Sollevik.ITermsService termsService = Service.GetService<Sollevik.ITermsService>();
		if (termsService == null) return false;
		termsService.ShowTerms();
		return true;
	}
}
