// Stands in for the Unity engine: Screen (960x640 unless the host calls SetResolution), SleepTimeout, ScreenOrientation.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		static int s_Width = 960;
		static int s_Height = 640;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		/// <summary>
		/// Ignores fullscreen and changes the size at once; Unity applies it after the current
		/// frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}

		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}
}
