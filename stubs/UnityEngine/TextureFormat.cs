// Stand-in for the Unity engine: UnityEngine.TextureFormat (Unity's values).
namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
	}
}
