/*
 * Lists, adds, fetches and removes friends through the friend service, keeping the outcome in
 * data, list, result and the error fields. Each request returns false when no service is
 * registered and otherwise sets result to Doing. GetList fills list. Add and Get share one
 * callback that replaces data, and Remove replaces data with an entry holding only the deletion
 * date.
 */
using UnityEngine;
using System.Collections.Generic;
using Sollevik;

public class PN_SollevikFriendAPI 
{
	public PN_SollevikFriendData	data;
	public PN_SollevikFriendData[] list;
	public PN_SollevikResult		result;
	
	public int errorCode;
	public string errorMessage;

	public bool GetList(string tGuid, int tLimit, int tOffset, string tFilter)
	{
		IFriendService service = Service.GetService<IFriendService>();
		if (service == null) {	return false; }

		// tLimit and tOffset page through the list. Every entry of the returned page
		// is copied.
		service.GetList(tGuid, tLimit, tOffset, tFilter, this.OnSuccessByGetList, this.OnError);
		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool Add(string tFriendGuid)
	{
		IFriendService service = Service.GetService<IFriendService>();
		if (service == null) {	return false; }

		service.Add(tFriendGuid, this.OnSuccessByAddAndGet, this.OnError);

		result = PN_SollevikResult.Doing;

		return true;
	}

	public bool Get(string tFriendGuid)
	{
		IFriendService service = Service.GetService<IFriendService>();
		if (service == null) {	return false; }

		service.Get(tFriendGuid, this.OnSuccessByAddAndGet, this.OnError);

		result = PN_SollevikResult.Doing;
		return true;
	}

	public bool Remove(string tFriendGuid)
	{
		IFriendService service = Service.GetService<IFriendService>();
		if (service == null) {	return false; }

		service.Remove(tFriendGuid, this.OnSuccessByRemove, this.OnError);

		result = PN_SollevikResult.Doing;
		return true;
	}


	/// <summary>
	/// TotalCount only gates the copy, while the loop walks the actual List array. When TotalCount
	/// is 0, list keeps its earlier value.
	/// </summary>
	private void OnSuccessByGetList(ModelList<Friend> tFriendList)
	{
		result = PN_SollevikResult.Succeed;

		int i;
		int _totalCount = tFriendList.TotalCount;
		if (_totalCount > 0) 
		{
			Friend[] _list = tFriendList.List;

			List<PN_SollevikFriendData> _friendList = new List<PN_SollevikFriendData>();

			for (i = 0; i < _list.Length; ++i) 
			{
				Friend _friend = _list[i];
				PN_SollevikFriendData _friendData = new PN_SollevikFriendData();
				_friendData.guid = _friend.Guid;
				_friendData.friendGuid = _friend.FriendGuid;
				_friendData.apps = _friend.Apps;
				_friendData.externals = _friend.Externals;
				_friendList.Add(_friendData);
			}

			list = _friendList.ToArray();
		}
	}

	/// <summary>
	/// Add and Get share this callback, so data holds the friend from whichever of the two finished
	/// last.
	/// </summary>
	private void OnSuccessByAddAndGet(Friend tFriend)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikFriendData();
		data.guid = tFriend.Guid;
		data.friendGuid = tFriend.FriendGuid;
		data.apps = tFriend.Apps;
		data.externals = tFriend.Externals;
	}

	/// <summary>
	/// The other fields of data stay at their defaults, so guid values from an earlier Add or Get
	/// do not survive a remove.
	/// </summary>
	private void OnSuccessByRemove(Delete tDelete)
	{
		result = PN_SollevikResult.Succeed;
		data = new PN_SollevikFriendData();
		data.delDate = tDelete.DelDate;
	}
	
	/// <summary>
	/// These error fields stay set after a later success, so check result before reading them.
	/// </summary>
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;
	}
}
