/*
 * Fetches user profiles from the platform user service, either for one guid or for a list of
 * guids. Each request returns false if the service is missing. Otherwise it sets result to Doing,
 * which later becomes Succeed with data or list filled, or Error with a code and message.
 */
using UnityEngine;
using Sollevik;
using System;
using System.Collections.Generic;

public class PN_SollevikUserAPI
{
	public PN_SollevikUserData data;
	public PN_SollevikUserData[] list;

	public PN_SollevikResult result;
	public int errorCode;
	public string errorMessage;

	public bool Get(string tGuid)
	{
		Sollevik.IUserService userService = Service.GetService<Sollevik.IUserService>();
		if (userService == null) return false;
		userService.Get(tGuid, OnSuccess, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool GetList(string[] tGuidList)
	{
		Sollevik.IUserService userService = Service.GetService<Sollevik.IUserService>();
		if (userService == null) return false;
		userService.GetList(tGuidList, OnSuccessByGetList, OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	/// <summary>
	/// Copies every user field into a new object, so a later Get replaces data rather than merging
	/// into it.
	/// </summary>
	private void OnSuccess(Sollevik.User tUser)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikUserData();
		data.guid = tUser.Guid;
		data.address = tUser.Address;
		data.bio = tUser.Bio;
		data.birthday = tUser.Birthday;
		data.bloodType = tUser.BloodType;
		data.cityCode = tUser.CityCode;
		data.coverImage = tUser.CoverImage;
		data.email = tUser.Email;
		data.firstName = tUser.FirstName;
		data.gender = tUser.Gender;
		data.iconImage = tUser.IconImage;
		data.lastName = tUser.LastName;
		data.locale = tUser.Locale;
		data.nickname = tUser.Nickname;
		data.timeZone = tUser.TimeZone;
		data.website = tUser.Website;
	}

	/// <summary>
	/// Copies exactly TotalCount entries from List; with TotalCount 3, indexes 0 to 2 are read.
	/// When TotalCount is zero, list keeps whatever an earlier call stored.
	/// </summary>
	private void OnSuccessByGetList(Sollevik.ModelList<Sollevik.User> tUserList)
	{
		result = PN_SollevikResult.Succeed;
		int i;
		int listCount = tUserList.TotalCount;
		if (listCount > 0)
		{
			User[] resultList = tUserList.List;
			List<PN_SollevikUserData> storeList = new List<PN_SollevikUserData>();
			for (i=0;i<listCount;i++)
			{
				User resData = resultList[i];
				PN_SollevikUserData storeData = new PN_SollevikUserData();
				storeData.guid = resData.Guid;
				storeData.address = resData.Address;
				storeData.bio = resData.Bio;
				storeData.birthday = resData.Birthday;
				storeData.bloodType = resData.BloodType;
				storeData.cityCode = resData.CityCode;
				storeData.coverImage = resData.CoverImage;
				storeData.email = resData.Email;
				storeData.firstName = resData.FirstName;
				storeData.gender = resData.Gender;
				storeData.iconImage = resData.IconImage;
				storeData.lastName = resData.LastName;
				storeData.locale = resData.Locale;
				storeData.nickname = resData.Nickname;
				storeData.timeZone = resData.TimeZone;
				storeData.website = resData.Website;
				storeList.Add(storeData);
			}
			list = storeList.ToArray();
		}
	}

	/// <summary>
	/// Leaves data and list untouched, so they may still hold results from an earlier call.
	/// </summary>
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
