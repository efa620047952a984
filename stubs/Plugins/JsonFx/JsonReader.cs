// Stands in for JsonFx.JsonReader of the JsonFx 1.x library. The reading is handed on to
// Newtonsoft.Json with JsonSettings (JsonFx names, public fields and properties).
using System;
using Newtonsoft.Json;

namespace JsonFx
{
	public class JsonReader
	{
		/// <summary>
		/// Empty text gives default(T). Text that is not JSON, or does not fit T, throws
		/// JsonDeserializationException. Members missing from the text keep their defaults, and
		/// JSON objects in object-typed places become Dictionary&lt;string, object&gt;.
		/// </summary>
		public static T Deserialize<T>(string value)
		{
			if (value == null || value.Trim().Length == 0)
			{
				return default(T);
			}

			try
			{
				return JsonConvert.DeserializeObject<T>(value, JsonSettings.Settings);
			}
			catch (Exception e)
			{
				throw new JsonDeserializationException(e.Message, e);
			}
		}
	}
}
