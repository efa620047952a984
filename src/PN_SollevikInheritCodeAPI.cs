/*
 * Creates an inherit code with a password, or changes the password of an existing code, through
 * the inherit code service. Both requests return false when no service is registered and set
 * result to Doing otherwise. They share OnSuccess, which replaces data with the code's guid,
 * appId, code and availability.
 */
using UnityEngine;
using Sollevik;

public class PN_SollevikInheritCodeAPI 
{
	public PN_SollevikInheritCodeData	data;
	public PN_SollevikResult		result;
	
	public int errorCode;
	public string errorMessage;

	public bool CreateWithPassword(string tPassword)
	{
		IInheritCodeService service = Service.GetService<IInheritCodeService>();
		if (service == null) {	return false; }

		service.CreateWithPassword(tPassword, this.OnSuccess, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool UpdatePassword(string tInheritCode, string tPassword)
	{
		IInheritCodeService service = Service.GetService<IInheritCodeService>();
		if (service == null) {	return false; }

		service.UpdatePassword(tInheritCode, tPassword, this.OnSuccess, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	private void OnSuccess(InheritCode tInheritCode)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikInheritCodeData();
		data.guid = tInheritCode.Guid;
		data.appId = tInheritCode.AppId;
		data.code = tInheritCode.Code;
		data.available = tInheritCode.Available;
	}
		
	/// <summary>
	/// An error leaves data from an earlier success in place.
	/// </summary>
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
