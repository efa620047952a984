// Stands in for the Unity engine: ScriptableObject (data assets made by CreateInstance; Awake/OnEnable run on creation).
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			PlayerLoop.Call(so, "Awake");
			PlayerLoop.Call(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}
}
