// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in <Application.persistentDataPath>/playerprefs.txt
// (GAME_DATA_DIR, default ~/.local/share/game-client). The folder is looked up on every call, so a process
// that changes GAME_DATA_DIR between games gets each folder's own prefs. Every change is written at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		/// <summary>
		/// Unity allows PlayerPrefs only on the main thread; this lock lets any thread call the
		/// stub.
		/// </summary>
		static readonly object sLock = new object();
		static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();
		static string sPath;
		static DateTime sStamp;

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get<int>(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get<float>(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get<string>(key, defaultValue); }

		public static bool HasKey(string key)
		{
			lock (sLock)
			{
				Load();
				return key != null && sValues.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (sLock)
			{
				Load();
				if (key != null && sValues.Remove(key)) Write();
			}
		}

		public static void DeleteAll()
		{
			lock (sLock)
			{
				Load();
				sValues.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (sLock)
			{
				Load();
				Write();
			}
		}

		static void Set(string key, object value)
		{
			if (key == null) throw new ArgumentNullException("key");
			lock (sLock)
			{
				Load();
				sValues[key] = value;
				Write();
			}
		}

		// A key of another type answers the default, as in Unity.
		static T Get<T>(string key, T defaultValue)
		{
			lock (sLock)
			{
				Load();
				object v;
				if (key != null && sValues.TryGetValue(key, out v) && v is T) return (T)v;
				return defaultValue;
			}
		}

		// Reads the file again when the data folder is not the one loaded last, or the file was changed
		// (or removed) by someone else since.
		static void Load()
		{
			string path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
			DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
			if (path == sPath && stamp == sStamp) return;
			sPath = path;
			sStamp = stamp;
			sValues.Clear();
			if (stamp == DateTime.MinValue) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), val = Unescape(f[2]);
				int i;
				float x;
				if (f[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) sValues[key] = i;
				else if (f[0] == "f" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out x)) sValues[key] = x;
				else if (f[0] == "s") sValues[key] = val;
			}
		}

		/// <summary>
		/// Unlike Unity's registry or platform prefs files, each key is one line: type letter, key
		/// and value joined by tabs, escaped so Load finds exactly three fields.
		/// </summary>
		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in sValues)
			{
				string type, val;
				if (p.Value is int) { type = "i"; val = ((int)p.Value).ToString(CultureInfo.InvariantCulture); }
				else if (p.Value is float) { type = "f"; val = ((float)p.Value).ToString("R", CultureInfo.InvariantCulture); }
				else { type = "s"; val = (string)p.Value; }
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(sPath));
				string tmp = sPath + ".tmp";
				File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
				if (File.Exists(sPath)) File.Delete(sPath);
				File.Move(tmp, sPath);
				sStamp = File.GetLastWriteTimeUtc(sPath);
			}
			catch (Exception e)
			{
				// Unity throws this when the web player's prefs storage is full; here it wraps a
				// failed file write or access.
				if (e is IOException || e is UnauthorizedAccessException) throw new PlayerPrefsException("Could not save PlayerPrefs: " + e.Message);
				throw;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; ++i)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
