// Part of the JsonFx 1.x stand-in (JsonReader, JsonWriter): the Newtonsoft.Json settings that
// give JsonFx's behaviour. [JsonName] names a member in JSON; JSON null leaves a member at its
// default; date-like strings stay strings; JSON values in object-typed places become plain .NET
// values (Dictionary<string, object>, object[], int, long, double, string, bool, null).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx
{
	/// <summary>
	/// NameResolver renames a member only when its [JsonName] gives a non-empty name.
	/// PlainValueConverter applies only to members typed exactly object and only when reading,
	/// because CanWrite is false. It turns whole numbers within int range into int and passes
	/// larger ones through as they are read.
	/// </summary>
	internal static class JsonSettings
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new NameResolver(),
			NullValueHandling = NullValueHandling.Ignore,
			DateParseHandling = DateParseHandling.None,
			Converters = new List<JsonConverter> { new PlainValueConverter() },
		};

		private class NameResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				JsonNameAttribute name = (JsonNameAttribute)Attribute.GetCustomAttribute(member, typeof(JsonNameAttribute), true);
				if (name != null && !String.IsNullOrEmpty(name.Name))
				{
					property.PropertyName = name.Name;
				}
				return property;
			}
		}

		private class PlainValueConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(object);
			}

			public override bool CanWrite
			{
				get { return false; }
			}

			public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				return ToPlain(JToken.ReadFrom(reader));
			}

			public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			private static object ToPlain(JToken token)
			{
				switch (token.Type)
				{
				case JTokenType.Object:
					Dictionary<string, object> dictionary = new Dictionary<string, object>();
					foreach (JProperty property in ((JObject)token).Properties())
					{
						dictionary[property.Name] = ToPlain(property.Value);
					}
					return dictionary;
				case JTokenType.Array:
					JArray array = (JArray)token;
					object[] items = new object[array.Count];
					for (int i = 0; i < items.Length; i++)
					{
						items[i] = ToPlain(array[i]);
					}
					return items;
				case JTokenType.Integer:
					object number = ((JValue)token).Value;
					if (number is long && (long)number >= int.MinValue && (long)number <= int.MaxValue)
					{
						return (int)(long)number;
					}
					return number;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
				}
			}
		}
	}
}
