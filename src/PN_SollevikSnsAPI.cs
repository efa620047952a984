/*
 * Wraps the platform SNS service for Facebook and Twitter: connect, disconnect, list connected
 * providers, fetch provider info and post. Each call looks up the service and returns false if it
 * is not registered. Otherwise it passes success and error callbacks and sets result to Doing, and
 * callers poll result until it becomes Succeed or Error. Success handlers copy the service's
 * models into data or list, and the error handler records a code and message. All calls share
 * these fields, so one instance tracks one call at a time.
 */
using UnityEngine;
using Sollevik;
using System;
using System.Collections.Generic;

public class PN_SollevikSnsAPI
{
	/// <summary>
	/// data is set by disconnect and provider-info replies; list is set only by the
	/// connected-providers reply.
	/// </summary>
	public PN_SollevikUserSNSData data;
	public PN_SollevikUserSNSData[] list;

	public PN_SollevikResult result;
	/// <summary>
	/// Success handlers do not clear errorCode and errorMessage, so they keep the last error seen.
	/// </summary>
	public int errorCode;
	public string errorMessage;

	public bool ConnectToFacebook()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.ConnectToFacebook(OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool ConnectToTwitter()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.ConnectToTwitter(OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool DisconnectFacebook()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.DisconnectFacebook(OnSuccessByDisconnect, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool DisconnectTwitter()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.DisconnectTwitter(OnSuccessByDisconnect, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool ConnectedProviders()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.ConnectedProviders(OnSuccessByConnectedProviders, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool GetFacebookInfo()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.GetFacebookInfo(OnSuccessByGetProviderInfo, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool GetTwitterInfo()
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.GetTwitterInfo(OnSuccessByGetProviderInfo, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool PostToFacebook(string tMessage)
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.PostToFacebook(tMessage, OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}
	public bool PostToTwitter(string tMessage)
	{
		Sollevik.ISnsService snsService = Service.GetService<Sollevik.ISnsService>();
		if (snsService == null) return false;
		snsService.PostToTwitter(tMessage, OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}
	/// <summary>
	/// Shared success handler for connect and post: only result changes, and the model is
	/// discarded.
	/// </summary>
	private void OnSuccess(Sollevik.Model tModel)
	{
		result = PN_SollevikResult.Succeed;
	}

	/// <summary>
	/// Only the deletion date is kept; the other fields of the new data object stay at their
	/// defaults.
	/// </summary>
	private void OnSuccessByDisconnect(Sollevik.Delete tDelete)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikUserSNSData();
		data.delDate = tDelete.DelDate;
	}

	/// <summary>
	/// Copies one UserSNS model field by field. Profile and credential replace the empty
	/// dictionaries created by PN_SollevikUserSNSData's initializers. Token and secret go into the
	/// credentialsObj that the constructor already created.
	/// </summary>
	private PN_SollevikUserSNSData StoreResponseData(Sollevik.UserSNS tModel)
	{
		PN_SollevikUserSNSData resData = new PN_SollevikUserSNSData ();
		resData.guid			= tModel.Guid;
		resData.provider		= tModel.Provider;
		resData.externalUid		= tModel.ExternalUid;
		resData.nickname		= tModel.Nickname;
		resData.profile			= tModel.Profile;
		resData.credential		= tModel.Credential;
		resData.credentialsObj.token	= tModel.CredentialsObj.Token;
		resData.credentialsObj.secret	= tModel.CredentialsObj.Secret;
		return resData;
	}

	/// <summary>
	/// When TotalCount is zero, list keeps whatever an earlier call stored. It is not cleared. The
	/// loop runs at most TotalCount times and stops at the end of List.
	/// </summary>
	private void OnSuccessByConnectedProviders(Sollevik.ModelList<Sollevik.UserSNS> tModelList)
	{
		result = PN_SollevikResult.Succeed;
		int i;
		int listCount = tModelList.TotalCount;
		if (listCount > 0)
		{
			UserSNS[] resultList = tModelList.List;
			List<PN_SollevikUserSNSData> storeUserSnsList = new List<PN_SollevikUserSNSData>();
			// Both bounds apply; for example, TotalCount 5 with a List of 3 stores 3 entries.
			for (i=0;i<listCount && i<resultList.Length;i++)
			{
				UserSNS resData = resultList[i];
				PN_SollevikUserSNSData storeUserSnsData = StoreResponseData(resData);
				storeUserSnsList.Add(storeUserSnsData);
			}
			list = storeUserSnsList.ToArray();
		}
	}

	private void OnSuccessByGetProviderInfo(Sollevik.UserSNS tModel)
	{
		result = PN_SollevikResult.Succeed;
		data = StoreResponseData (tModel);
	}

	/// <summary>
	/// Leaves data and list as they were, so they may still hold an earlier call's results.
	/// </summary>
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
