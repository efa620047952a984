// Stands in for CRI ADX2's CriAtomEx (ACF registration) and CriAtomExAsr (bus volumes): state only, no sound.
using System.Collections.Generic;
using UnityEngine;

public static class CriAtomEx
{
	static string sAcfPath;

	public static void RegisterAcf(object binder, string acfPath)
	{
		sAcfPath = acfPath;
		Debug.Log("CriAtomEx.RegisterAcf " + sAcfPath);
	}

	public static void UnregisterAcf()
	{
		sAcfPath = null;
	}
}

public static class CriAtomExAsr
{
	static readonly Dictionary<int, float> sBusVolumes = new Dictionary<int, float>();

	public static void SetBusVolume(int busNo, float volume)
	{
		sBusVolumes[busNo] = volume;
	}
}
