/*
 * Calls Open on the community service. It returns false without a service; otherwise result
 * becomes Doing and then Succeed or Error, and the success model is ignored.
 */
using UnityEngine;
using Sollevik;

public class PN_SollevikCommunityAPI 
{
	public PN_SollevikResult		result;

	public int errorCode;
	public string errorMessage;

	public bool Open()
	{
		ICommunityService service = Service.GetService<ICommunityService>();
		if (service == null) {	return false; }
		
		service.Open(this.OnSuccess, this.OnError);

		result = PN_SollevikResult.Doing;
		return true;
	}


	private void OnSuccess(Model tModel)
	{
		result = PN_SollevikResult.Succeed;
	}
	
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
