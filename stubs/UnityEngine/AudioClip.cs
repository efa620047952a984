// Stand-in for the Unity engine: UnityEngine.AudioClip (a clip with a length; no sound data).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// A placeholder clip (missing sound) lasts this many seconds.
		const float kPlaceholderLength = 1f;

		public AudioClip() { length = kPlaceholderLength; }

		public float length { get; internal set; }
	}
}
