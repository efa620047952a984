// Stands in for the JSONObject class of the JSON plug-in the game was built with (a Java-style
// JSON object used by the network layer). Parsing and writing are handed on to Newtonsoft.Json.
// Values are kept as boxed int, long, float, bool, string, JSONObject, JSONArray or null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public class JSONObject
{
	private List<string> mKeys = new List<string>();
	private Dictionary<string, object> mValues = new Dictionary<string, object>();

	public JSONObject()
	{
	}

	/// <summary>
	/// Reads a JSON object from tText. Returns the number of keys read, or -1 when the text is not
	/// one well-formed JSON object (the contents are then left as they were). With tClear the keys
	/// held before are dropped; without it the read keys are merged in.
	/// </summary>
	public int Parse(string tText, bool tClear)
	{
		JSONObject tRead;
		try
		{
			tRead = Read(tText);
		}
		catch (Exception)
		{
			return -1;
		}
		if (tRead == null)
		{
			return -1;
		}
		if (tClear)
		{
			mKeys.Clear();
			mValues.Clear();
		}
		foreach (string tKey in tRead.mKeys)
		{
			Set(tKey, tRead.mValues[tKey]);
		}
		return tRead.mKeys.Count;
	}

	public void PutInt(string tKey, int tValue)				{ Set(tKey, tValue); }
	public void PutString(string tKey, string tValue)		{ Set(tKey, tValue); }
	public void PutBoolean(string tKey, bool tValue)		{ Set(tKey, tValue); }
	public void PutJSONArray(string tKey, JSONArray tValue)	{ Set(tKey, tValue); }

	/// <summary>
	/// True when the key is present, even with a null value.
	/// </summary>
	public bool IsExist(string tKey)
	{
		return mValues.ContainsKey(tKey);
	}

	/// <summary>
	/// True when the key is missing or holds null.
	/// </summary>
	public bool IsNull(string tKey)
	{
		return Get(tKey) == null;
	}

	/// <summary>
	/// Missing, null or unreadable values give 0. Fractions are cut toward zero, true is 1, and
	/// numeric strings are read.
	/// </summary>
	public int GetInt(string tKey)
	{
		object tValue = Get(tKey);
		if (tValue is int) return (int)tValue;
		if (tValue is long) return unchecked((int)(long)tValue);
		if (tValue is float) return (int)(float)tValue;
		if (tValue is bool) return (bool)tValue ? 1 : 0;
		string tText = tValue as string;
		if (tText != null)
		{
			int tInt;
			if (int.TryParse(tText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out tInt)) return tInt;
			double tDouble;
			if (double.TryParse(tText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tDouble)) return (int)tDouble;
		}
		return 0;
	}

	public float GetFloat(string tKey)
	{
		object tValue = Get(tKey);
		if (tValue is int) return (int)tValue;
		if (tValue is long) return (long)tValue;
		if (tValue is float) return (float)tValue;
		if (tValue is bool) return (bool)tValue ? 1.0f : 0.0f;
		string tText = tValue as string;
		float tFloat;
		if (tText != null && float.TryParse(tText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out tFloat)) return tFloat;
		return 0.0f;
	}

	/// <summary>
	/// Missing or null gives an empty string; other values give their JSON text.
	/// </summary>
	public string GetString(string tKey)
	{
		object tValue = Get(tKey);
		if (tValue == null) return string.Empty;
		string tText = tValue as string;
		if (tText != null) return tText;
		StringWriter tWriter = new StringWriter(CultureInfo.InvariantCulture);
		using (JsonTextWriter tJson = new JsonTextWriter(tWriter))
		{
			WriteValue(tJson, tValue);
		}
		return tWriter.ToString();
	}

	/// <summary>
	/// true, a non-zero number or the strings "true"/"1" give true; anything else false.
	/// </summary>
	public bool GetBoolean(string tKey)
	{
		object tValue = Get(tKey);
		if (tValue is bool) return (bool)tValue;
		if (tValue is int) return (int)tValue != 0;
		if (tValue is long) return (long)tValue != 0;
		if (tValue is float) return (float)tValue != 0.0f;
		string tText = tValue as string;
		if (tText != null)
		{
			tText = tText.Trim();
			return string.Equals(tText, "true", StringComparison.OrdinalIgnoreCase) || tText == "1";
		}
		return false;
	}

	/// <summary>
	/// Null when the key is missing or holds no object.
	/// </summary>
	public JSONObject GetJSONObject(string tKey)
	{
		return Get(tKey) as JSONObject;
	}

	/// <summary>
	/// Null when the key is missing or holds no array.
	/// </summary>
	public JSONArray GetJSONArray(string tKey)
	{
		return Get(tKey) as JSONArray;
	}

	/// <summary>
	/// Compact JSON text, keys in the order they were put.
	/// </summary>
	public override string ToString()
	{
		StringWriter tWriter = new StringWriter(CultureInfo.InvariantCulture);
		using (JsonTextWriter tJson = new JsonTextWriter(tWriter))
		{
			WriteTo(tJson);
		}
		return tWriter.ToString();
	}

	private object Get(string tKey)
	{
		object tValue;
		if (tKey != null && mValues.TryGetValue(tKey, out tValue)) return tValue;
		return null;
	}

	private void Set(string tKey, object tValue)
	{
		if (tKey == null) throw new ArgumentNullException("tKey");
		if (!mValues.ContainsKey(tKey)) mKeys.Add(tKey);
		mValues[tKey] = tValue;
	}

	internal void WriteTo(JsonWriter tJson)
	{
		tJson.WriteStartObject();
		foreach (string tKey in mKeys)
		{
			tJson.WritePropertyName(tKey);
			WriteValue(tJson, mValues[tKey]);
		}
		tJson.WriteEndObject();
	}

	internal static void WriteValue(JsonWriter tJson, object tValue)
	{
		if (tValue == null) tJson.WriteNull();
		else if (tValue is JSONObject) ((JSONObject)tValue).WriteTo(tJson);
		else if (tValue is JSONArray) ((JSONArray)tValue).WriteTo(tJson);
		else tJson.WriteValue(tValue);
	}

	/// <summary>
	/// Null when the text holds something other than one object.
	/// </summary>
	private static JSONObject Read(string tText)
	{
		if (tText == null) return null;
		using (JsonTextReader tJson = new JsonTextReader(new StringReader(tText)))
		{
			tJson.DateParseHandling = DateParseHandling.None;
			tJson.FloatParseHandling = FloatParseHandling.Double;
			if (!NextToken(tJson) || tJson.TokenType != JsonToken.StartObject) return null;
			JSONObject tResult = (JSONObject)ReadValue(tJson);
			if (NextToken(tJson)) return null;		// text after the object
			return tResult;
		}
	}

	private static bool NextToken(JsonReader tJson)
	{
		while (tJson.Read())
		{
			if (tJson.TokenType != JsonToken.Comment) return true;
		}
		return false;
	}

	/// <summary>
	/// Reads the value at the current token. Whole numbers become int (long when too big for int),
	/// other numbers float.
	/// </summary>
	internal static object ReadValue(JsonReader tJson)
	{
		switch (tJson.TokenType)
		{
		case JsonToken.StartObject:
			JSONObject tObject = new JSONObject();
			while (true)
			{
				if (!NextToken(tJson)) throw new JsonReaderException("Unexpected end of object.");
				if (tJson.TokenType == JsonToken.EndObject) return tObject;
				string tKey = (string)tJson.Value;
				if (!NextToken(tJson)) throw new JsonReaderException("Unexpected end of object.");
				tObject.Set(tKey, ReadValue(tJson));
			}
		case JsonToken.StartArray:
			JSONArray tArray = new JSONArray();
			while (true)
			{
				if (!NextToken(tJson)) throw new JsonReaderException("Unexpected end of array.");
				if (tJson.TokenType == JsonToken.EndArray) return tArray;
				tArray.Add(ReadValue(tJson));
			}
		case JsonToken.Integer:
			if (tJson.Value is long)
			{
				long tLong = (long)tJson.Value;
				if (tLong >= int.MinValue && tLong <= int.MaxValue) return (int)tLong;
				return tLong;
			}
			return (float)Convert.ToDouble(tJson.Value, CultureInfo.InvariantCulture);
		case JsonToken.Float:
			return (float)Convert.ToDouble(tJson.Value, CultureInfo.InvariantCulture);
		case JsonToken.String:
		case JsonToken.Boolean:
			return tJson.Value;
		case JsonToken.Null:
		case JsonToken.Undefined:
			return null;
		default:
			throw new JsonReaderException("Unexpected token " + tJson.TokenType + ".");
		}
	}
}
