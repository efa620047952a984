// Stand-in for the Unity engine: the asset bundle cache behind WWW.LoadFromCacheOrDownload and Caching
// (files <persistentDataPath>/UnityCache/<file name of the URL>/<version>; keyed by the URL's file name as in Unity 4).
using System;
using System.IO;

namespace UnityEngine
{
	internal static class BundleCache
	{
		static readonly object sLock = new object();

		static string Root { get { return Path.Combine(Application.persistentDataPath, "UnityCache"); } }

		static string KeyOf(string url)
		{
			string s = url ?? "";
			int q = s.IndexOfAny(new char[] { '?', '#' });
			if (q >= 0) s = s.Substring(0, q);
			s = s.TrimEnd('/');
			int slash = Math.Max(s.LastIndexOf('/'), s.LastIndexOf('\\'));
			if (slash >= 0) s = s.Substring(slash + 1);
			foreach (char c in Path.GetInvalidFileNameChars()) s = s.Replace(c, '_');
			return s.Length > 0 ? s : "_";
		}

		static string FileOf(string url, int version) { return Path.Combine(Path.Combine(Root, KeyOf(url)), version.ToString()); }

		public static bool Has(string url, int version)
		{
			lock (sLock) return File.Exists(FileOf(url, version));
		}

		public static byte[] Read(string url, int version)
		{
			lock (sLock)
			{
				string f = FileOf(url, version);
				return File.Exists(f) ? File.ReadAllBytes(f) : null;
			}
		}

		public static void Store(string url, int version, byte[] data)
		{
			lock (sLock)
			{
				string f = FileOf(url, version);
				Directory.CreateDirectory(Path.GetDirectoryName(f));
				File.WriteAllBytes(f, data ?? new byte[0]);
			}
		}

		// Marks a cached version as just used; false when it is not cached.
		public static bool Touch(string url, int version)
		{
			lock (sLock)
			{
				string f = FileOf(url, version);
				if (!File.Exists(f)) return false;
				File.SetLastWriteTimeUtc(f, DateTime.UtcNow);
				return true;
			}
		}

		public static bool Clean()
		{
			lock (sLock)
			{
				if (Directory.Exists(Root)) Directory.Delete(Root, true);
				return true;
			}
		}
	}
}
