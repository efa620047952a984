using System;
using System.Globalization;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Sign-in of the mock mode. The device gets one account on its first sign-in and keeps it
	/// (PlayerPrefs); a transfer code with its password moves the device to the code's account.
	/// Account, Facebook, Twitter and mail sign-in pages do not exist here and end as cancelled.
	/// </summary>
	public class AuthorizationMockService : MockService, IAuthorizationService
	{
		public void AuthorizeWithDevice(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = Generator.GetSession();
			if (session == null)
			{
				// 初回: この端末のアカウントを作る
				session = SignIn(Generator.RandomString(16));
			}
			else if (IsExpired(session))
			{
				session = SignIn(session.Guid);
			}
			Later(() => onSuccess(session));
		}

		/// <summary>
		/// A wrong code or password answers InvalidCredentials and leaves the device's account as
		/// it was.
		/// </summary>
		public void AuthorizeWithCode(string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			string[] record = LoadCode(code);
			if (record == null || record[1] != Hash(password))
			{
				LaterError(onError, ErrorType.InvalidCredentials, "Invalid code or password");
				return;
			}
			Session session = SignIn(record[0]);
			Later(() => onSuccess(session));
		}

		public void AuthorizeWithAccount(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			Later(onCancel);
		}

		public void LoginByFacebook(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			Later(onCancel);
		}

		public void LoginByTwitter(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			Later(onCancel);
		}

		public void LoginByMailAddress(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			Later(onCancel);
		}

		public void AccountSetting(Action onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Buzz();
			Later(onCancel);
		}

		/// <summary>
		/// A new session of guid, valid 30 days, stored as the device's session.
		/// </summary>
		private static Session SignIn(string guid)
		{
			Session session = new Session();
			session.Guid = guid;
			session.SessionId = Generator.RandomString(32);
			session.ExpDate = DateTime.Now.AddDays(30).ToString(DATE_FORMAT);

			PlayerPrefs.SetString(KEY_GUID, session.Guid);
			PlayerPrefs.SetString(KEY_SESSION_ID, session.SessionId);
			PlayerPrefs.SetString(KEY_EXP_DATE, session.ExpDate);
			PlayerPrefs.Save();
			return session;
		}

		private static bool IsExpired(Session session)
		{
			DateTime expDate;
			if (!DateTime.TryParseExact(session.ExpDate, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out expDate))
			{
				return true;
			}
			return expDate < DateTime.Now;
		}
	}
}
