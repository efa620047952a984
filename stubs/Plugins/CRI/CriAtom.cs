// Stands in for CRI ADX2's CriAtom component (cue sheet registry): sheets are remembered by name, no sound data is read.
using System.Collections.Generic;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	static readonly Dictionary<string, string> sCueSheets = new Dictionary<string, string>();

	public static void AddCueSheet(string name, string acbFile, string awbFile)
	{
		sCueSheets[name] = acbFile ?? awbFile;
		Debug.Log("CriAtom.AddCueSheet " + name + " " + acbFile + " " + awbFile);
	}

	public static void RemoveCueSheet(string name)
	{
		sCueSheets.Remove(name);
	}

	internal static bool HasCueSheet(string name)
	{
		return name != null && sCueSheets.ContainsKey(name);
	}
}
