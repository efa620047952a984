// Stand-in for the Unity engine: UnityEngine.WWW (real HTTP through HttpWebRequest on a background thread;
// file:// URLs read the file; LoadFromCacheOrDownload keeps the bytes in the engine's asset bundle cache).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Runs one request per instance: Start hands the work to a background thread, which reads a
	/// file or makes an HTTP call and passes its outcome to Finish. The public getters read that
	/// outcome under a shared lock once the done flag is set. Finish keeps only the first outcome,
	/// stores the bytes in the bundle cache for cache loads, and pairs RequestStarted with
	/// RequestEnded for requests that were started.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		readonly object mLock = new object();
		readonly string mUrl;
		volatile bool mDone;
		float mProgress;
		string mError;
		byte[] mBytes;
		Dictionary<string, string> mResponseHeaders = new Dictionary<string, string>();
		HttpWebRequest mRequest;
		AssetBundle mAssetBundle;
		bool mFromCache;
		bool mStarted;
		int mCacheVersion;

		public WWW(string url) : this(url, null, (IDictionary)null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, (IDictionary)form.headers) { }

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers) { }

		WWW(string url, byte[] postData, IDictionary headers) : this(url, true)
		{
			Start(postData, headers);
		}

		WWW(string url, bool notStarted)
		{
			mUrl = url;
		}

		// A bundle cached at this version is opened at once; otherwise it is downloaded and cached.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url, true);
			byte[] cached = BundleCache.Read(url, version);
			if (cached != null)
			{
				www.Finish(cached, null, null);
				return www;
			}
			www.mFromCache = true;
			www.mCacheVersion = version;
			www.Start(null, null);
			return www;
		}

		public string url { get { return mUrl; } }
		public bool isDone { get { return mDone; } }
		/// <summary>
		/// Kept but never read in this stub, so it changes nothing; in Unity it sets the priority
		/// of asset bundle decompression.
		/// </summary>
		public ThreadPriority threadPriority { get; set; }

		public float progress { get { lock (mLock) return mDone ? 1f : mProgress; } }

		// null until the request ends, and while it ends well.
		public string error { get { lock (mLock) return mDone ? mError : null; } }

		public byte[] bytes { get { lock (mLock) return mDone && mBytes != null ? mBytes : new byte[0]; } }

		// UTF-8, without a leading byte order mark.
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// Header names in upper case and the status line under "STATUS", as Unity gives them.
		public Dictionary<string, string> responseHeaders { get { lock (mLock) return mDone ? mResponseHeaders : new Dictionary<string, string>(); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!mDone || error != null) return null;
				if (mAssetBundle == null) mAssetBundle = AssetBundle.CreateFromMemory(mBytes).assetBundle;
				return mAssetBundle;
			}
		}

		public void Dispose()
		{
			HttpWebRequest r;
			lock (mLock) r = mRequest;
			if (r != null && !mDone)
			{
				try { r.Abort(); }
				catch (Exception) { }
			}
		}

		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			if (s == "") return "";
			return WWWTranscoder.URLEncode(s, Encoding.UTF8);
		}

		public static string UnEscapeURL(string s)
		{
			if (s == null) return null;
			if (s.IndexOf('%') == -1 && s.IndexOf('+') == -1) return s;
			return WWWTranscoder.URLDecode(s, Encoding.UTF8);
		}

		void Start(byte[] postData, IDictionary headers)
		{
			mStarted = true;
			PlayerLoop.RequestStarted();
			Thread t = new Thread(() => Run(postData, headers));
			t.IsBackground = true;
			t.Name = "WWW " + mUrl;
			t.Start();
		}

		void Run(byte[] postData, IDictionary headers)
		{
			try
			{
				Uri uri;
				if (!Uri.TryCreate(mUrl, UriKind.Absolute, out uri))
				{
					Finish(null, null, "<url> malformed");
					return;
				}
				if (uri.IsFile)
				{
					if (!File.Exists(uri.LocalPath))
					{
						Finish(null, null, "Couldn't open file " + uri.LocalPath);
						return;
					}
					Finish(File.ReadAllBytes(uri.LocalPath), null, null);
					return;
				}
				if (uri.Scheme != "http" && uri.Scheme != "https")
				{
					Finish(null, null, "Protocol \"" + uri.Scheme + "\" not supported or disabled in libcurl");
					return;
				}
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
				lock (mLock) mRequest = req;
				req.Method = postData != null ? "POST" : "GET";
				req.AllowAutoRedirect = true;
				req.Proxy = null;
				req.ServicePoint.Expect100Continue = false;
				if (headers != null)
				{
					foreach (DictionaryEntry h in headers) SetHeader(req, h.Key.ToString(), h.Value == null ? "" : h.Value.ToString());
				}
				if (postData != null)
				{
					if (string.IsNullOrEmpty(req.ContentType)) req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				HttpWebResponse res;
				try
				{
					res = (HttpWebResponse)req.GetResponse();
				}
				catch (WebException we)
				{
					res = we.Response as HttpWebResponse;
					if (res == null) throw;
				}
				using (res)
				{
					Dictionary<string, string> rh = new Dictionary<string, string>();
					rh["STATUS"] = "HTTP/" + res.ProtocolVersion + " " + (int)res.StatusCode + " " + res.StatusDescription;
					foreach (string k in res.Headers.AllKeys) rh[k.ToUpperInvariant()] = res.Headers[k];
					long length = res.ContentLength;
					MemoryStream ms = new MemoryStream();
					using (Stream s = res.GetResponseStream())
					{
						byte[] buf = new byte[16384];
						int n;
						while ((n = s.Read(buf, 0, buf.Length)) > 0)
						{
							ms.Write(buf, 0, n);
							if (length > 0)
							{
								lock (mLock) mProgress = Math.Min(0.99f, (float)ms.Length / length);
							}
						}
					}
					int code = (int)res.StatusCode;
					string err = code >= 200 && code < 300 ? null : code + " " + res.StatusDescription;
					Finish(ms.ToArray(), rh, err);
				}
			}
			catch (WebException we)
			{
				Finish(null, null, TransportError(we));
			}
			catch (Exception e)
			{
				Finish(null, null, e.Message);
			}
		}

		static string TransportError(WebException we)
		{
			switch (we.Status)
			{
				case WebExceptionStatus.ConnectFailure: return "Couldn't connect to host";
				case WebExceptionStatus.NameResolutionFailure: return "Couldn't resolve host name";
				case WebExceptionStatus.Timeout: return "Timed out";
				case WebExceptionStatus.RequestCanceled: return "Aborted";
				default: return we.Message;
			}
		}

		// Headers that HttpWebRequest keeps as properties.
		static void SetHeader(HttpWebRequest req, string name, string value)
		{
			switch (name.ToLowerInvariant())
			{
				case "user-agent": req.UserAgent = value; break;
				case "accept": req.Accept = value; break;
				case "content-type": req.ContentType = value; break;
				case "referer": req.Referer = value; break;
				case "connection": break;
				case "content-length": break;
				case "host": req.Host = value; break;
				default: req.Headers[name] = value; break;
			}
		}

		// Runs once: the first outcome of a request is kept.
		void Finish(byte[] data, Dictionary<string, string> headers, string err)
		{
			if (mDone) return;
			if (err == null && mFromCache)
			{
				try { BundleCache.Store(mUrl, mCacheVersion, data); }
				catch (Exception e) { err = e.Message; }
			}
			lock (mLock)
			{
				mBytes = data;
				if (headers != null) mResponseHeaders = headers;
				mError = err;
				mProgress = 1f;
				mRequest = null;
			}
			mDone = true;
			if (mStarted) PlayerLoop.RequestEnded();
		}
	}
}
