// Stand-in for the Unity engine: UnityEngine.AndroidJavaClass (a Java class handle; see AndroidJavaObject: no Java VM).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
