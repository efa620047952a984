// Stands in for JsonFx.JsonNameAttribute of the JsonFx 1.x library (the rest of JsonFx is in
// src/JsonFx): gives a field or property the name it has in JSON text.
using System;

namespace JsonFx
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class JsonNameAttribute : Attribute
	{
		private readonly string jsonName;

		public JsonNameAttribute(string jsonName)
		{
			this.jsonName = jsonName;
		}

		public string Name
		{
			get { return this.jsonName; }
		}
	}
}
