// Stand-in for the Unity engine: UnityEngine.TextAsset (text or raw bytes of a file under Resources).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] mBytes;

		public TextAsset() : this(new byte[0]) { }

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }

		public TextAsset(byte[] bytes) { mBytes = bytes ?? new byte[0]; }

		public byte[] bytes { get { return mBytes; } }

		// UTF-8, without a leading byte order mark.
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(mBytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public override string ToString() { return text; }
	}
}
