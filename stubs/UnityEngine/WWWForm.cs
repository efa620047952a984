// Stand-in for the Unity engine: UnityEngine.WWWForm (fields sent url-encoded as application/x-www-form-urlencoded).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Collects url-encoded name and value pairs and joins them as name=value, separated by
	/// '&amp;', into UTF-8 bytes for the request body.
	/// </summary>
	public sealed class WWWForm
	{
		readonly List<string> mNames = new List<string>();
		readonly List<string> mValues = new List<string>();

		public WWWForm() { }

		public void AddField(string fieldName, string value)
		{
			mNames.Add(WWWTranscoder.URLEncode(fieldName, Encoding.UTF8));
			mValues.Add(WWWTranscoder.URLEncode(value ?? "", Encoding.UTF8));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < mNames.Count; ++i)
				{
					if (i > 0) sb.Append('&');
					sb.Append(mNames[i]).Append('=').Append(mValues[i]);
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
