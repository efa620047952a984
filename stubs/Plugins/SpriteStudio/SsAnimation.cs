// Stands in for SpriteStudio's SsAnimation asset (with SsPartRes, one part of it, and its user-data
// keyframes). The animations are art and are not here: every blank SsAnimation the engine makes
// (Resources / asset bundles) takes its length and parts from Resources/SsAnimationPlaceholder.json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class SsAnimation : ScriptableObject
{
	public int FPS;
	public int EndFrame;
	public SsPartRes[] PartList;

	const string PlaceholderName = "SsAnimationPlaceholder";

	static bool sLoaded;
	static int sFps;
	static int sEndFrame;
	static SsPartRes[] sParts;

	public SsAnimation()
	{
		LoadPlaceholder();
		FPS = sFps;
		EndFrame = sEndFrame;
		PartList = sParts;
	}

	static void LoadPlaceholder()
	{
		if (sLoaded)
		{
			return;
		}
		sLoaded = true;
		sParts = new SsPartRes[0];
		TextAsset text = Resources.Load(PlaceholderName, typeof(TextAsset)) as TextAsset;
		if (text == null)
		{
			Debug.LogError("SsAnimation: Resources/" + PlaceholderName + " is missing; animations are empty");
			return;
		}
		JObject root = JObject.Parse(text.text);
		sFps = (int)root["fps"];
		sEndFrame = (int)root["endFrame"];
		List<SsPartRes> parts = new List<SsPartRes>();
		Dictionary<string, int> index = new Dictionary<string, int>();
		foreach (JObject p in root["parts"])
		{
			SsPartRes res = new SsPartRes();
			res.Name = (string)p["name"];
			string parent = (string)p["parent"];
			res.ParentIndex = parent != null ? index[parent] : -1;
			res.Pos = p["pos"] != null ? new Vector3((float)p["pos"][0], (float)p["pos"][1], 0f) : Vector3.zero;
			res.Size = p["size"] != null ? new Vector2((float)p["size"][0], (float)p["size"][1]) : Vector2.zero;
			List<SsUserDataKeyFrame> keys = new List<SsUserDataKeyFrame>();
			if (p["keys"] != null)
			{
				foreach (JObject k in p["keys"])
				{
					SsUserDataKeyFrame key = new SsUserDataKeyFrame();
					key.Time = (int)k["frame"];
					key.Value = new SsUserDataKeyValue();
					key.Value.Num = k["num"] != null ? (int)k["num"] : 0;
					key.Value.String = (string)k["string"];
					keys.Add(key);
				}
			}
			res.UserKeys = keys.ToArray();
			index[res.Name] = parts.Count;
			parts.Add(res);
		}
		sParts = parts.ToArray();
	}
}

// One part of an animation: its name, parent, resting position, hit-box size and user-data keys.
public class SsPartRes
{
	public string Name;
	public int ParentIndex;
	public Vector3 Pos;
	public Vector2 Size;
	public SsUserDataKeyFrame[] UserKeys;
}

public class SsUserDataKeyFrame
{
	public int Time;
	public SsUserDataKeyValue Value;
}
