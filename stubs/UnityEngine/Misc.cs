// Stands in for the Unity engine: Handheld (no movie is played), GUI/GUILayout (nothing drawn), GUIUtility's clipboard, UnityException.
using System;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public sealed class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (not played)");
			return true;
		}
	}

	public sealed class GUILayoutOption { }

	public sealed class GUI
	{
		public static Color color { get; set; }
		public static void Box(Rect position, string text) { }
		public static void Label(Rect position, string text) { }
	}

	public sealed class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
	}

	public class GUIUtility
	{
		// The clipboard (read by reflection, as Unity 4 kept it internal).
		internal static string systemCopyBuffer { get; set; }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
