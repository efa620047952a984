/*
 * Signs the user in through the authorization service by device, by code and password, by account,
 * or through Facebook, Twitter or mail address login, and it also opens account settings. Each
 * method returns false when no service is registered; otherwise it starts the request and sets
 * result to Doing. The routes share OnCancel and OnError, and the sign-in routes share OnSuccess,
 * so data, result and the error fields reflect whichever request finished last.
 */
using UnityEngine;
using System;
using Sollevik;


public class PN_SollevikAuthorizationAPI
{
	public PN_SollevikSessionData data;
	/// <summary>
	/// Stays Unknown until the first request starts.
	/// </summary>
	public PN_SollevikResult result = PN_SollevikResult.Unknown;

	public int errorCode;
	public string errorMessage;

	public bool AuthorizeWithDevice()
	{
		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }

		// Every sign-in route passes PN_Sollevik.language, so it has to be set before calling.
		service.AuthorizeWithDevice( PN_Sollevik.language, this.OnSuccess, this.OnCancel, this.OnError );

		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool AuthorizeWithCode( string tCode, string tPassword )
	{
		result = PN_SollevikResult.Doing;

		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }

		service.AuthorizeWithCode( tCode, tPassword, PN_Sollevik.language, this.OnSuccess, this.OnCancel, this.OnError );
		
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool AuthorizeWithAccount()
	{
		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }

		service.AuthorizeWithAccount( PN_Sollevik.language, this.OnSuccess, this.OnCancel, this.OnError );

		result = PN_SollevikResult.Doing; 
		return true;
	}
	

	public bool LoginByFacebook()
	{
		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }
		service.LoginByFacebook( PN_Sollevik.language, this.OnSuccess, this.OnCancel, this.OnError );
		result = PN_SollevikResult.Doing; 
		return true;
	}
	
	public bool LoginByTwitter()
	{
		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }
		service.LoginByTwitter( PN_Sollevik.language, this.OnSuccess, this.OnCancel, this.OnError );
		result = PN_SollevikResult.Doing; 
		return true;
	}
	
	public bool LoginByMailAddress()
	{
		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }
		service.LoginByMailAddress( PN_Sollevik.language, this.OnSuccess, this.OnCancel, this.OnError );
		result = PN_SollevikResult.Doing; 
		return true;
	}
	

	/// <summary>
	/// Account settings use their own success callback, which sets Succeed but leaves data
	/// unchanged.
	/// </summary>
	public bool AccountSetting()
	{
		IAuthorizationService service = Service.GetService<IAuthorizationService>();
		if (service == null) { return false; }
		service.AccountSetting(this.OnSuccessByAccountSetting, this.OnCancel, this.OnError);
		result = PN_SollevikResult.Doing; 
		return true;
	}


	/// <summary>
	/// Replaces data with a new session holding the session id, guid and expiry date from tSession.
	/// </summary>
	private void OnSuccess(Session tSession)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikSessionData();
		data.sessionId = tSession.SessionId;
		data.guid = tSession.Guid;
		data.expDate = tSession.ExpDate;
	}

	private void OnSuccessByAccountSetting() 
	{
		result = PN_SollevikResult.Succeed;
	}

	/// <summary>
	/// Cancel changes only result, so data and the error fields keep their earlier values.
	/// </summary>
	private void OnCancel()
	{
		result = PN_SollevikResult.Cancel;
	}

	/// <summary>
	/// A later success does not clear errorCode and errorMessage, so they only mean something when
	/// result is Error.
	/// </summary>
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
