using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Base of the mock services. The device's account, wallet and terms are kept in PlayerPrefs
	/// under "SollevikMock.", so they outlive the run; transfer codes, which the SDK's server keeps
	/// for every device, in the servers' folder (see ServerGet). Every answer reaches its
	/// callback on a later frame, never inside the call (the wrappers set Doing after calling).
	/// </summary>
	public class MockService
	{
		internal const string KEY_GUID = "SollevikMock.Guid";
		internal const string KEY_SESSION_ID = "SollevikMock.SessionId";
		internal const string KEY_EXP_DATE = "SollevikMock.ExpDate";
		protected const string KEY_TERMS = "SollevikMock.Terms";
		// 以下はアカウント別: キー + guid
		protected const string KEY_BIRTHMONTH = "SollevikMock.Birthmonth.";
		protected const string KEY_PAID_CURRENCY = "SollevikMock.PaidCurrency.";
		protected const string KEY_FREE_CURRENCY = "SollevikMock.FreeCurrency.";
		protected const string KEY_CODE_OF = "SollevikMock.CodeOf.";
		// キー + guid + "." + yyyy-MM
		protected const string KEY_MONTHLY_PAYMENT = "SollevikMock.Payment.";
		// キー + 引き継ぎコード: "guid,パスワードのハッシュ"
		protected const string KEY_CODE = "SollevikMock.Code.";

		protected const string PLATFORM = "android";
		protected const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Runs action on the next frame, from a hidden persistent object.
		/// </summary>
		internal static void Later(Action action)
		{
			GameObject gameObject = GameObject.Find("SollevikMock");
			MonoBehaviour behaviour;
			if (gameObject == null)
			{
				gameObject = new GameObject("SollevikMock");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				gameObject.hideFlags = HideFlags.HideInHierarchy;
				behaviour = gameObject.AddComponent<MonoBehaviour>();
			}
			else
			{
				behaviour = gameObject.GetComponent<MonoBehaviour>();
			}
			behaviour.StartCoroutine(IE_Later(action));
		}

		private static IEnumerator IE_Later(Action action)
		{
			yield return null;
			action();
		}

		protected static void LaterError(Action<Error> onError, int code, string message)
		{
			Logger.Log("Error", code + " " + message);
			Later(() => onError(new Error(code, message)));
		}

		/// <summary>
		/// The signed-in session; when there is none, onError gets NotAuthenticated on a later
		/// frame and null is returned.
		/// </summary>
		protected static Session RequireSession(Action<Error> onError)
		{
			Session session = Generator.GetSession();
			if (session == null)
			{
				LaterError(onError, ErrorType.NotAuthenticated, "Please login first");
			}
			return session;
		}

		protected static string Now()
		{
			return DateTime.Now.ToString(DATE_FORMAT);
		}

		protected static string AppId()
		{
			SdkConfig config = ConfigUtility.GetSdk();
			return config != null ? config.ApplicationId : "";
		}

		protected static Product[] Products()
		{
			MockConfig config = ConfigUtility.GetMock();
			if (config == null || config.Products == null)
			{
				return new Product[0];
			}
			return config.Products;
		}

		protected static Product FindProduct(string productId)
		{
			foreach (Product product in Products())
			{
				if (product.ProductId == productId)
				{
					return product;
				}
			}
			return null;
		}

		protected static Balance LoadBalance(string guid)
		{
			Balance balance = new Balance();
			balance.Guid = guid;
			balance.Platform = PLATFORM;
			balance.AppId = AppId();
			balance.PaidCurrency = PlayerPrefs.GetInt(KEY_PAID_CURRENCY + guid);
			balance.FreeCurrency = PlayerPrefs.GetInt(KEY_FREE_CURRENCY + guid);
			balance.Currency = balance.PaidCurrency + balance.FreeCurrency;
			return balance;
		}

		/// <summary>
		/// Stores the paid and free amounts and sets Currency to their sum.
		/// </summary>
		protected static void SaveBalance(Balance balance)
		{
			balance.Currency = balance.PaidCurrency + balance.FreeCurrency;
			PlayerPrefs.SetInt(KEY_PAID_CURRENCY + balance.Guid, balance.PaidCurrency);
			PlayerPrefs.SetInt(KEY_FREE_CURRENCY + balance.Guid, balance.FreeCurrency);
			PlayerPrefs.Save();
		}

		protected static string MonthlyPaymentKey(string guid)
		{
			return KEY_MONTHLY_PAYMENT + guid + "." + DateTime.Now.ToString("yyyy-MM");
		}

		/// <summary>
		/// Codes are compared without case and surrounding blanks.
		/// </summary>
		protected static string CodeKey(string code)
		{
			return KEY_CODE + (code ?? "").Trim().ToUpperInvariant();
		}

		/// <summary>
		/// The account a transfer code belongs to and its password hash, or null for an unknown
		/// code.
		/// </summary>
		protected static string[] LoadCode(string code)
		{
			string[] record = ServerGet(CodeKey(code)).Split(',');
			return record.Length == 2 ? record : null;
		}

		protected static void SaveCode(string code, string guid, string password)
		{
			ServerSet(CodeKey(code), guid + "," + Hash(password));
			ServerSet(KEY_CODE_OF + guid, code);
		}

		/// <summary>
		/// A record of the SDK's server ("" when there is none): a "key\tvalue" line of
		/// sollevik_server.txt in the servers' folder (GAME_SERVER_DIR, which the host sets).
		/// </summary>
		protected static string ServerGet(string key)
		{
			foreach (string line in ServerLines())
			{
				if (line.StartsWith(key + "\t", StringComparison.Ordinal))
				{
					return line.Substring(key.Length + 1);
				}
			}
			return "";
		}

		/// <summary>
		/// Stores a record of the SDK's server; null deletes it.
		/// </summary>
		protected static void ServerSet(string key, string value)
		{
			List<string> lines = ServerLines();
			lines.RemoveAll(line => line.StartsWith(key + "\t", StringComparison.Ordinal));
			if (value != null)
			{
				lines.Add(key + "\t" + value);
			}
			File.WriteAllLines(ServerFile(), lines.ToArray());
		}

		private static List<string> ServerLines()
		{
			return File.Exists(ServerFile()) ? new List<string>(File.ReadAllLines(ServerFile())) : new List<string>();
		}

		private static string ServerFile()
		{
			return Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_DIR"), "sollevik_server.txt");
		}

		protected static string Hash(string password)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] digest = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? ""));
				return BitConverter.ToString(digest).Replace("-", "");
			}
		}
	}
}
