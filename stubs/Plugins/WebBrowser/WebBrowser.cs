// Stands in for the device's web browser view (a native plug-in the game shows pages in): it keeps
// the address and the back/forward history and fetches each page as it is opened (only from this
// machine; any other address answers as offline), renders nothing. An address whose scheme is not
// http, https or file is a message from the page to the game (e.g. "app://close?x=1"): it is handed
// to onMessage as path "close" and its arguments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

public class WebBrowser
{
	public Action<string> onLoadBegin;		// address
	public Action<string> onLoadEnd;		// error message, null when loaded
	public Action<string, Dictionary<string, string>> onMessage;

	private readonly List<string> mHistory = new List<string>();
	private int mIndex = -1;

	public bool isLoading { get; private set; }

	public string url { get { return mIndex < 0 ? null : mHistory[mIndex]; } }

	public void Load(string tUrl)
	{
		if (IsMessage(tUrl)) {
			SendMessage(tUrl);
			return;
		}
		// A new page drops the forward history.
		mHistory.RemoveRange(mIndex + 1, mHistory.Count - mIndex - 1);
		mHistory.Add(tUrl);
		mIndex = mHistory.Count - 1;
		Open();
	}

	public void GoBack()
	{
		if (mIndex <= 0) return;
		mIndex--;
		Open();
	}

	public void GoForward()
	{
		if (mIndex >= mHistory.Count - 1) return;
		mIndex++;
		Open();
	}

	public void Reload()
	{
		if (mIndex < 0) return;
		Open();
	}

	private void Open()
	{
		isLoading = true;
		if (onLoadBegin != null) onLoadBegin(url);
		string tError = Fetch(url);
		isLoading = false;
		if (onLoadEnd != null) onLoadEnd(tError);
	}

	// The page's error message, null when it loaded.
	private static string Fetch(string tUrl)
	{
		Uri tUri;
		if (!Uri.TryCreate(tUrl, UriKind.Absolute, out tUri)) return "Bad address";
		if (tUri.IsFile) return File.Exists(tUri.LocalPath) ? null : "Not found";
		if (!tUri.IsLoopback) return "Offline";
		try {
			using (WebClient tClient = new WebClient()) tClient.DownloadData(tUri);
			return null;
		} catch (WebException e) {
			return e.Message;
		}
	}

	private static bool IsMessage(string tUrl)
	{
		Uri tUri;
		if (!Uri.TryCreate(tUrl, UriKind.Absolute, out tUri)) return false;
		return tUri.Scheme != Uri.UriSchemeHttp && tUri.Scheme != Uri.UriSchemeHttps && tUri.Scheme != Uri.UriSchemeFile;
	}

	private void SendMessage(string tUrl)
	{
		Uri tUri = new Uri(tUrl);
		string tPath = (tUri.Host + tUri.AbsolutePath).Trim('/');
		Dictionary<string, string> tArgs = new Dictionary<string, string>();
		foreach (string tPair in tUri.Query.TrimStart('?').Split('&')) {
			if (tPair.Length == 0) continue;
			int tEq = tPair.IndexOf('=');
			string tKey = Uri.UnescapeDataString(tEq < 0 ? tPair : tPair.Substring(0, tEq));
			tArgs[tKey] = tEq < 0 ? string.Empty : Uri.UnescapeDataString(tPair.Substring(tEq + 1));
		}
		if (onMessage != null) onMessage(tPath, tArgs);
	}
}
