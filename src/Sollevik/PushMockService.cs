using System;
using System.Collections;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Push registration of the mock mode: the device gets one token, made on its first
	/// registration (PlayerPrefs). No remote notification ever arrives, so the notification
	/// callbacks are not called.
	/// </summary>
	public class PushMockService : MockService, IPushService
	{
		private const string KEY_TOKEN = "SollevikMock.PushToken";
		private const string KEY_TOKEN_DATE = "SollevikMock.PushTokenDate";

		public void Register(RemoteNotificationTypes notificationTypes, Action<PushToken> onSuccess, Action<Error> onError, Action<string, Hashtable> onLaunchFromRemoteNotification, Action<string, Hashtable> onReceiveRemoteNotification)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			if (!PlayerPrefs.HasKey(KEY_TOKEN))
			{
				PlayerPrefs.SetString(KEY_TOKEN, Generator.RandomString(64));
				PlayerPrefs.SetString(KEY_TOKEN_DATE, Now());
				PlayerPrefs.Save();
			}

			WebConfig config = ConfigUtility.GetWeb();
			PushToken token = new PushToken();
			token.Uiid = config != null ? config.Uiid : "";
			token.Guid = session.Guid;
			token.Platform = PLATFORM;
			token.Token = PlayerPrefs.GetString(KEY_TOKEN);
			token.InsDate = PlayerPrefs.GetString(KEY_TOKEN_DATE);
			token.LastModDate = Now();
			Later(() => onSuccess(token));
		}
	}
}
