// Stands in for JsonFx.JsonWriter of the JsonFx 1.x library. The writing is handed on to
// Newtonsoft.Json with JsonSettings (JsonFx names, public fields and properties).
using Newtonsoft.Json;

namespace JsonFx
{
	public class JsonWriter
	{
		/// <summary>
		/// Compact JSON text of value, e.g. ["a","b"] for a string array.
		/// </summary>
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Formatting.None, JsonSettings.Settings);
		}
	}
}
