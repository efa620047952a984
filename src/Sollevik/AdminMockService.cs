using System;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Debug requests of the mock mode. DeleteUser forgets the device's account with its wallet,
	/// age record, transfer code and terms agreement; the next device sign-in makes a new one.
	/// </summary>
	public class AdminMockService : MockService, IAdminService
	{
		public void DeleteUser(Action onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			string guid = session.Guid;
			string code = ServerGet(KEY_CODE_OF + guid);
			if (!String.IsNullOrEmpty(code))
			{
				ServerSet(CodeKey(code), null);
			}
			ServerSet(KEY_CODE_OF + guid, null);
			PlayerPrefs.DeleteKey(KEY_PAID_CURRENCY + guid);
			PlayerPrefs.DeleteKey(KEY_FREE_CURRENCY + guid);
			PlayerPrefs.DeleteKey(KEY_BIRTHMONTH + guid);
			PlayerPrefs.DeleteKey(KEY_TERMS);
			PlayerPrefs.DeleteKey(KEY_GUID);
			PlayerPrefs.DeleteKey(KEY_SESSION_ID);
			PlayerPrefs.DeleteKey(KEY_EXP_DATE);
			PlayerPrefs.Save();
			Later(onSuccess);
		}
	}
}
