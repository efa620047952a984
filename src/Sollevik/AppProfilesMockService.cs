using System;
using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// App profiles of the mock mode, kept in memory for this run. A user without a stored profile
	/// has a blank one.
	/// </summary>
	public class AppProfilesMockService : MockService, IAppProfilesService
	{
		private Dictionary<string, AppProfile> profiles = new Dictionary<string, AppProfile>();

		public void Get(string guid, string appId, Action<AppProfile> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			if (String.IsNullOrEmpty(guid))
			{
				LaterError(onError, ErrorType.InvalidParameters, "guid is empty");
				return;
			}
			AppProfile profile = Find(guid, appId);
			Later(() => onSuccess(profile));
		}

		public void GetList(string[] guids, string appId, Action<ModelList<AppProfile>> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			if (guids == null)
			{
				LaterError(onError, ErrorType.InvalidParameters, "guids is null");
				return;
			}
			AppProfile[] list = new AppProfile[guids.Length];
			for (int i = 0; i < guids.Length; i++)
			{
				list[i] = Find(guids[i], appId);
			}
			ModelList<AppProfile> res = new ModelList<AppProfile>(list);
			Later(() => onSuccess(res));
		}

		/// <summary>
		/// Stores the signed-in account's level, nickname and parameters; the profile has no
		/// place for url, avatarUrl and birthday.
		/// </summary>
		public void Update(string level, string nickname, string url, string avatarUrl, string birthday, List<AppProfileModel.Param> paramList, Action<AppProfile> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			AppProfile profile = new AppProfile();
			profile.Guid = session.Guid;
			profile.AppId = AppId();
			profile.Level = level;
			profile.Nickname = nickname;
			if (paramList != null)
			{
				profile.Params = new List<AppProfileModel.Param>(paramList);
			}
			profiles[session.Guid] = profile;
			Later(() => onSuccess(profile));
		}

		private AppProfile Find(string guid, string appId)
		{
			AppProfile profile;
			if (profiles.TryGetValue(guid, out profile))
			{
				return profile;
			}
			profile = new AppProfile();
			profile.Guid = guid;
			profile.AppId = appId;
			return profile;
		}
	}
}
