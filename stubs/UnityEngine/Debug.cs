// Stands in for the Unity engine: UnityEngine.Debug, writing the log to standard error.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }

		static void Write(string kind, object message)
		{
			Console.Error.WriteLine("[engine] " + kind + (message == null ? "Null" : message.ToString()));
		}
	}
}
