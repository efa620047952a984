/*
 * Joins and leaves channels and registers event handlers through the Rms service. Each call
 * returns false without a service and otherwise sets result to Doing. All three share OnSuccess
 * and OnError, so data.result describes whichever request finished last.
 */
using UnityEngine;
using System;
using System.Collections;
using Sollevik;

public class PN_SollevikRmsAPI
{
	public PN_SollevikRmsResultData	data;
	public PN_SollevikResult			result;
	
	public int errorCode;
	public string errorMessage;

	public bool JoinTo(string tChannel)
    {
        IRmsService service = Service.GetService<IRmsService>();
        if (service == null) { return false; }

		service.JoinTo(tChannel, this.OnSuccess, this.OnError);

		result = PN_SollevikResult.Doing; 
		return true;
    }

	public bool LeaveFrom(string tChannel)
    {
        IRmsService service = Service.GetService<IRmsService>();
        if (service == null) { return false; }

		service.LeaveFrom(tChannel, this.OnSuccess, this.OnError);

		result = PN_SollevikResult.Doing; 
		return true;
    }

	/// <summary>
	/// tCallback goes to the service along with the channel and event name, separately from the
	/// OnSuccess and OnError callbacks that set result.
	/// </summary>
	public bool RegisterEvent(string tChannel, string tEventName, Action< Hashtable> tCallback)
    {
        IRmsService service = Service.GetService<IRmsService>();
        if (service == null) { return false; }

		service.RegisterEvent(tChannel, tEventName, this.OnSuccess, this.OnError, tCallback);

		result = PN_SollevikResult.Doing; 
		return true;
    }

    /// <summary>
    /// Replaces data with a new object holding only the result value from tModel.
    /// </summary>
    private void OnSuccess(RmsResult tModel)
    {
        result = PN_SollevikResult.Succeed;

		data = new PN_SollevikRmsResultData();
		data.result = tModel.Result;
    }

	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
