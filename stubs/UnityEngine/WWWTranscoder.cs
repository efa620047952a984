// Stand-in for the Unity engine: Unity's URL encoding used by WWW.EscapeURL and WWWForm (percent-encoding
// of UTF-8 bytes with lower-case hex, '+' for space, the same set of characters left as they are).
using System.IO;
using System.Text;

namespace UnityEngine
{
	internal static class WWWTranscoder
	{
		const string kHex = "0123456789abcdef";
		const string kForbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		public static string URLEncode(string toEncode, Encoding e)
		{
			if (toEncode == null) return null;
			StringBuilder sb = new StringBuilder();
			foreach (byte b in e.GetBytes(toEncode))
			{
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || kForbidden.IndexOf((char)b) >= 0)
				{
					sb.Append('%');
					sb.Append(kHex[b >> 4]);
					sb.Append(kHex[b & 15]);
				}
				else sb.Append((char)b);
			}
			return sb.ToString();
		}

		public static string URLDecode(string toDecode, Encoding e)
		{
			if (toDecode == null) return null;
			byte[] src = Encoding.ASCII.GetBytes(toDecode);
			MemoryStream ms = new MemoryStream();
			for (int i = 0; i < src.Length; ++i)
			{
				byte b = src[i];
				int hi, lo;
				if (b == '+') ms.WriteByte((byte)' ');
				else if (b == '%' && i + 2 < src.Length && (hi = HexValue(src[i + 1])) >= 0 && (lo = HexValue(src[i + 2])) >= 0)
				{
					ms.WriteByte((byte)(hi * 16 + lo));
					i += 2;
				}
				else ms.WriteByte(b);
			}
			return e.GetString(ms.ToArray());
		}

		static int HexValue(byte c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'a' && c <= 'f') return c - 'a' + 10;
			if (c >= 'A' && c <= 'F') return c - 'A' + 10;
			return -1;
		}
	}
}
