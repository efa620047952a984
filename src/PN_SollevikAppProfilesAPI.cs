/*
 * Fetches one app profile, or a list of profiles for given GUIDs, through the app profiles service
 * and copies each response into PN_SollevikAppProfileData. Get and GetList return false when no
 * service is registered. Otherwise they set result to Doing and pass callbacks that fill data or
 * list, or errorCode and errorMessage. StoreResponseData is the shared conversion used by both
 * success paths.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollevik;

public class PN_SollevikAppProfilesAPI 
{
	public PN_SollevikAppProfileData	data;
	public PN_SollevikAppProfileData[] list;
	public PN_SollevikResult		result;
	
	public int errorCode;
	public string errorMessage;

	public bool Get(string tGuid, string tAppId)
	{
		IAppProfilesService service = Service.GetService<IAppProfilesService>();
		if (service == null) {	return false; }

		service.Get(tGuid, tAppId, this.OnSuccess, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool GetList(string[] tGuidList, string tAppId)
	{
		IAppProfilesService service = Service.GetService<IAppProfilesService>();
		if (service == null) {	return false; }

		service.GetList(tGuidList, tAppId, this.OnSuccessByGetList, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	/// <summary>
	/// Reads tParamList.Count, so tParamList must not be null. Each entry's key, value and label
	/// are copied into an AppProfileModel.Param in the same order.
	/// </summary>
	public bool Update(string tLevel, string tNickname, string tUrl, string tBirthday, List<PN_SollevikParamData> tParamList)
	{
		IAppProfilesService service = Service.GetService<IAppProfilesService>();
		if (service == null) {	return false; }

		List<AppProfileModel.Param> _params = new List<AppProfileModel.Param>();

		for (int i=0; i<tParamList.Count; ++i)
		{
			AppProfileModel.Param _param = new AppProfileModel.Param ();
			_param.Key = tParamList[i].key;
			_param.Value = tParamList[i].value;
			_param.Label = tParamList[i].label;
			_params.Add(_param);
		}

		result = PN_SollevikResult.Doing;
		return true;
	}

	/// <summary>
	/// Copies guid, appId, level and nickname, then rebuilds the params as a new list with one
	/// PN_SollevikParamData per entry in order. tAppProfile.Params must not be null.
	/// </summary>
	private PN_SollevikAppProfileData StoreResponseData(AppProfile tAppProfile)
	{
		PN_SollevikAppProfileData _data = new PN_SollevikAppProfileData();
		_data.guid = tAppProfile.Guid;
		_data.appId = tAppProfile.AppId;
		_data.level = tAppProfile.Level;
		_data.nickname = tAppProfile.Nickname;
		_data._params = new List<PN_SollevikParamData>();
		for (int i=0; i<tAppProfile.Params.Count; ++i)
		{
			PN_SollevikParamData _param = new PN_SollevikParamData();
			_param.key = tAppProfile.Params[i].Key;
			_param.value = tAppProfile.Params[i].Value;
			_param.label = tAppProfile.Params[i].Label;
			_data._params.Add(_param);
		}
		return _data;
	}
	
	private void OnSuccess(AppProfile tAppProfile)
	{
		result = PN_SollevikResult.Succeed;
		data = this.StoreResponseData(tAppProfile);
	}

	private void OnSuccessByGetList(ModelList<AppProfile> tAppProfileList)
	{
		result = PN_SollevikResult.Succeed;
		
		int i;
		int _totalCount = tAppProfileList.TotalCount;
		// When TotalCount is 0 the callback still reports Succeed but leaves list as it was, so an
		// earlier result can remain.
		if (_totalCount > 0) 
		{
			AppProfile[] _list = tAppProfileList.List;
			List<PN_SollevikAppProfileData> _appProfileList = new List<PN_SollevikAppProfileData>();
			for (i = 0; i < _totalCount; ++i) {
				AppProfile _profile = _list [i];
				PN_SollevikAppProfileData _appProfileData = this.StoreResponseData (_profile);
				
				_appProfileList.Add (_appProfileData);
			}

			list = _appProfileList.ToArray ();
		}
	}

	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
