// Stands in for JsonFx.DataWriterProvider of the JsonFx 1.x library: only the media type parser
// that src/JsonFx/DataReaderProvider.cs calls.
using System;

namespace JsonFx
{
	public class DataWriterProvider
	{
		/// <summary>
		/// The first media type of a Content-Type or Accept header, without its parameters:
		/// "application/json; charset=utf-8" gives "application/json". Null gives "".
		/// </summary>
		public static string ParseMediaType(string type)
		{
			if (String.IsNullOrEmpty(type))
			{
				return String.Empty;
			}

			int end = type.IndexOfAny(new char[] { ',', ';' });
			if (end >= 0)
			{
				type = type.Substring(0, end);
			}
			return type.Trim();
		}
	}
}
