// Stand-in for the Unity engine: UnityEngine.PlayerPrefsException (PlayerPrefs could not write its file).
using System;

namespace UnityEngine
{
	public sealed class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}
}
