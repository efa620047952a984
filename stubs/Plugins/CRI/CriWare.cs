// Stands in for CRI's CriWare class: where CriFsUtility.Install puts its files.
using System.IO;
using UnityEngine;

public static class CriWare
{
	public static string installTargetPath
	{
		get { return Path.Combine(Application.persistentDataPath, "CriWare"); }
	}
}
