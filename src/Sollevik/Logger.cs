using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// SDK trace lines, written through Debug.Log with a "[Sollevik]" prefix.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// Logs the name of the calling method, e.g. "[Sollevik] PlatformMock.Init".
		/// </summary>
		public static void Buzz()
		{
			System.Reflection.MethodBase method = new System.Diagnostics.StackFrame(1, false).GetMethod();
			string name = "?";
			if (method != null)
			{
				name = (method.DeclaringType != null ? method.DeclaringType.Name + "." : "") + method.Name;
			}
			Debug.Log("[Sollevik] " + name);
		}

		public static void Log(string tag, string message)
		{
			Debug.Log("[Sollevik] " + tag + ": " + message);
		}

		/// <summary>
		/// Logs a request path and its parameters as "key=value" pairs.
		/// </summary>
		public static void Request(string path, Dictionary<string, object> parameters)
		{
			StringBuilder sb = new StringBuilder(path);
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> kv in parameters)
				{
					sb.Append(" ").Append(kv.Key).Append("=").Append(kv.Value);
				}
			}
			Log("Request", sb.ToString());
		}
	}
}
