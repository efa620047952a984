using System;
using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// Friend list of the signed-in account in the mock mode, kept in memory for this run.
	/// </summary>
	public class FriendMockService : MockService, IFriendService
	{
		private List<string> friends = new List<string>();

		public void Add(string friendId, Action<Friend> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}
			if (String.IsNullOrEmpty(friendId) || friendId == session.Guid)
			{
				LaterError(onError, ErrorType.InvalidParameters, "Invalid friend " + friendId);
				return;
			}
			if (friends.Contains(friendId))
			{
				LaterError(onError, ErrorType.AlreadyExists, "Already a friend");
				return;
			}
			friends.Add(friendId);
			Friend friend = Create(session.Guid, friendId);
			Later(() => onSuccess(friend));
		}

		public void Get(string friendId, Action<Friend> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}
			if (!friends.Contains(friendId))
			{
				LaterError(onError, ErrorType.NotFound, "Not a friend");
				return;
			}
			Friend friend = Create(session.Guid, friendId);
			Later(() => onSuccess(friend));
		}

		public void Remove(string friendId, Action<Delete> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			if (RequireSession(onError) == null)
			{
				return;
			}
			if (!friends.Remove(friendId))
			{
				LaterError(onError, ErrorType.NotFound, "Not a friend");
				return;
			}
			Delete delete = new Delete();
			delete.DelDate = Now();
			Later(() => onSuccess(delete));
		}

		/// <summary>
		/// One page (offset, limit; limit 0 or less for all) of guid's friends; only the signed-in
		/// account has any. TotalCount is the size of the page. filter is not used by the mock.
		/// </summary>
		public void GetList(string guid, int limit, int offset, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			List<Friend> page = new List<Friend>();
			if (guid == session.Guid)
			{
				for (int i = Math.Max(offset, 0); i < friends.Count && (limit <= 0 || page.Count < limit); i++)
				{
					page.Add(Create(session.Guid, friends[i]));
				}
			}
			ModelList<Friend> list = new ModelList<Friend>(page.ToArray());
			Later(() => onSuccess(list));
		}

		private static Friend Create(string guid, string friendGuid)
		{
			Friend friend = new Friend();
			friend.Guid = guid;
			friend.FriendGuid = friendGuid;
			friend.Apps = new Dictionary<string, object>();
			friend.Externals = new Dictionary<string, object>();
			return friend;
		}
	}
}
