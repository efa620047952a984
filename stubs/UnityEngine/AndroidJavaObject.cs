// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject. There is no Java VM: calls do nothing and
// answer default values; a Java object result is an AndroidJavaObject that is just as empty, so chained calls go on.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string mClassName;

		public AndroidJavaObject(string className, params object[] args) { mClassName = className; }

		public void Call(string methodName, params object[] args) { }

		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(); }

		public void CallStatic(string methodName, params object[] args) { }

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>(); }

		public FieldType Get<FieldType>(string fieldName) { return Answer<FieldType>(); }

		public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>(); }

		public void Dispose() { }

		public override string ToString() { return mClassName; }

		static T Answer<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
			if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("java.lang.Object");
			return default(T);
		}
	}
}
