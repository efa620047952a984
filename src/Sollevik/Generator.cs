using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Values for the mock mode: random strings and the session this device signed in with.
	/// </summary>
	public static class Generator
	{
		private const string CHARACTERS = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// length letters and digits, e.g. "x3Kq9a0B" for 8.
		/// </summary>
		public static string RandomString(int length)
		{
			char[] chars = new char[length];
			lock (random)
			{
				for (int i = 0; i < length; i++)
				{
					chars[i] = CHARACTERS[random.Next(CHARACTERS.Length)];
				}
			}
			return new string(chars);
		}

		/// <summary>
		/// The session kept in PlayerPrefs by the mock device sign-in; null before the first one.
		/// </summary>
		public static Session GetSession()
		{
			if (!PlayerPrefs.HasKey(MockService.KEY_GUID))
			{
				return null;
			}

			Session session = new Session();
			session.Guid = PlayerPrefs.GetString(MockService.KEY_GUID);
			session.SessionId = PlayerPrefs.GetString(MockService.KEY_SESSION_ID);
			session.ExpDate = PlayerPrefs.GetString(MockService.KEY_EXP_DATE);
			return session;
		}
	}
}
