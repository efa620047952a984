using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// Web views of the mock mode: Open hands the address to WebView (the device's browser) and
	/// remembers it under id until Close.
	/// </summary>
	public class WebViewMockService : MockService, IWebViewService
	{
		private Dictionary<string, string> views = new Dictionary<string, string>();

		public void Open(string id, string url)
		{
			Logger.Buzz();
			views[id] = url;
			new WebView().Open<Model>(url, null, null, null);
		}

		public void Close(string id)
		{
			Logger.Buzz();
			views.Remove(id);
		}
	}
}
