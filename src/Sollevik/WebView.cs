using System;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Shows an SDK page. The address goes to the device's browser through Application.OpenURL;
	/// no page can report back to the app from there, so the view ends as cancelled on a later
	/// frame and onSuccess and onError are never called.
	/// </summary>
	public class WebView
	{
		public void Open<T>(string url, Action<T> onSuccess, Action onCancel, Action<Error> onError)
		{
			Logger.Log("WebView", url);
			Application.OpenURL(url);

			if (onCancel != null)
			{
				MockService.Later(onCancel);
			}
		}
	}
}
