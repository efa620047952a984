// Stands in for the Unity engine: Time, advanced by PlayerLoop one frame per step.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double s_Time;
		internal static double s_FixedTime;
		internal static double s_RealTime;
		internal static float s_DeltaTime;
		internal static bool s_InFixedStep;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;

		// Inside FixedUpdate time and deltaTime are those of the fixed step, as in Unity.
		public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
		public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_RealTime; } }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
		}
	}
}
