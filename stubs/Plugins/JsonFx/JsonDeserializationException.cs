// Stands in for JsonFx.JsonDeserializationException of the JsonFx 1.x library: thrown by
// JsonReader.Deserialize when the text is not JSON or does not fit the asked type.
using System;

namespace JsonFx
{
	public class JsonDeserializationException : Exception
	{
		public JsonDeserializationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
