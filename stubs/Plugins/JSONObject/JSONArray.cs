// Stands in for the JSONArray class of the JSON plug-in the game was built with (see JSONObject.cs).
// Elements come back boxed: int for whole numbers (long when too big), float, bool, string,
// JSONObject, JSONArray or null.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

public class JSONArray
{
	private List<object> mList = new List<object>();

	public JSONArray()
	{
	}

	public object this[int tIndex]
	{
		get { return mList[tIndex]; }
	}

	public int Length()
	{
		return mList.Count;
	}

	public void PutInt(int tValue)
	{
		mList.Add(tValue);
	}

	public void PutJSONObject(JSONObject tValue)
	{
		mList.Add(tValue);
	}

	internal void Add(object tValue)
	{
		mList.Add(tValue);
	}

	public override string ToString()
	{
		StringWriter tWriter = new StringWriter(CultureInfo.InvariantCulture);
		using (JsonTextWriter tJson = new JsonTextWriter(tWriter))
		{
			WriteTo(tJson);
		}
		return tWriter.ToString();
	}

	internal void WriteTo(JsonWriter tJson)
	{
		tJson.WriteStartArray();
		foreach (object tValue in mList)
		{
			JSONObject.WriteValue(tJson, tValue);
		}
		tJson.WriteEndArray();
	}
}
