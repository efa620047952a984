using System;

namespace Sollevik
{
	/// <summary>
	/// User look-ups of the mock mode. The mock holds no profiles, so every user is known by guid
	/// alone and the other fields stay empty.
	/// </summary>
	public class UserMockService : MockService, IUserService
	{
		public void Get(string guid, Action<User> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			if (String.IsNullOrEmpty(guid))
			{
				LaterError(onError, ErrorType.InvalidParameters, "guid is empty");
				return;
			}
			User user = Create(guid);
			Later(() => onSuccess(user));
		}

		public void GetList(string[] guids, Action<ModelList<User>> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			if (guids == null)
			{
				LaterError(onError, ErrorType.InvalidParameters, "guids is null");
				return;
			}
			User[] users = new User[guids.Length];
			for (int i = 0; i < guids.Length; i++)
			{
				users[i] = Create(guids[i]);
			}
			ModelList<User> list = new ModelList<User>(users);
			Later(() => onSuccess(list));
		}

		private static User Create(string guid)
		{
			User user = new User();
			user.Guid = guid;
			return user;
		}
	}
}
