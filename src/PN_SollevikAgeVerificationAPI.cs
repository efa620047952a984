/*
 * Runs an age verification check or a birth month registration through the age verification
 * service and keeps the outcome in fields. Both calls return false when no service is registered.
 * Otherwise the callbacks set result and either data or errorCode and errorMessage.
 */
using UnityEngine;
using Sollevik;

public class PN_SollevikAgeVerificationAPI 
{
	public PN_SollevikAgeVerificationData data;
	public PN_SollevikResult result;
	
	public int errorCode;
	public string errorMessage;

	public bool Verify()	
	{
		IAgeVerificationService service = Service.GetService<IAgeVerificationService>();
		if (service == null) {	return false; }
		service.Verify(this.OnSuccess, this.OnNotVerified, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool Register(string tBirthmonth)
	{
		IAgeVerificationService service = Service.GetService<IAgeVerificationService>();
		if (service == null) {	return false; }
		service.Register(tBirthmonth, this.OnSuccess, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	private void OnSuccess(AgeVerification tAgeVerification)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikAgeVerificationData();
		data.platform = tAgeVerification.Platform;
		data.appId = tAgeVerification.AppId;
		data.birthmonth = tAgeVerification.Birthmonth;
		data.monthlyTotalPayment = tAgeVerification.MonthlyTotalPayment;
	}
	
	/// <summary>
	/// An unverified user still counts as Succeed, and data set to null is what tells this case
	/// apart from OnSuccess.
	/// </summary>
	private void OnNotVerified()
	{
		result = PN_SollevikResult.Succeed;
		data = null;
	}
	
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
