// Stands in for the Unity engine: HideFlags, SendMessageOptions, ThreadPriority.
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0, HideInHierarchy = 1, DontSave = 4
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum ThreadPriority { Normal = 2, High = 4 }
}
