using System;
using System.Globalization;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Age verification of the mock mode: an account is unverified until Register stores its
	/// birth month (PlayerPrefs). MonthlyTotalPayment is what the account paid this month.
	/// </summary>
	public class AgeVerificationMockService : MockService, IAgeVerificationService
	{
		public void Verify(Action<AgeVerification> onVerified, Action onNotVerified, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			string birthmonth = PlayerPrefs.GetString(KEY_BIRTHMONTH + session.Guid);
			if (String.IsNullOrEmpty(birthmonth))
			{
				Later(onNotVerified);
				return;
			}
			AgeVerification res = Create(session.Guid, birthmonth);
			Later(() => onVerified(res));
		}

		/// <summary>
		/// birthmonth is "yyyy-MM" and not in the future; anything else answers InvalidParameters.
		/// </summary>
		public void Register(string birthmonth, Action<AgeVerification> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			DateTime month;
			if (!DateTime.TryParseExact(birthmonth, "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out month) || month > DateTime.Now)
			{
				LaterError(onError, ErrorType.InvalidParameters, "Invalid birthmonth");
				return;
			}

			PlayerPrefs.SetString(KEY_BIRTHMONTH + session.Guid, birthmonth);
			PlayerPrefs.Save();
			AgeVerification res = Create(session.Guid, birthmonth);
			Later(() => onSuccess(res));
		}

		private static AgeVerification Create(string guid, string birthmonth)
		{
			AgeVerification res = new AgeVerification();
			res.Platform = PLATFORM;
			res.AppId = AppId();
			res.Birthmonth = birthmonth;
			res.MonthlyTotalPayment = PlayerPrefs.GetInt(MonthlyPaymentKey(guid));
			return res;
		}
	}
}
