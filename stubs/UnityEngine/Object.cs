// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object (destroyed objects equal null).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId = 1;

		readonly int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_DestroyQueued;
		internal bool m_DontDestroyOnLoad;

		public Object()
		{
			// IDs here count up from 1 for every object. Unity gives objects created at run time
			// negative instance IDs.
			m_InstanceID = s_NextId++;
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value ?? ""; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceID; }

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Unity's null: a destroyed object compares equal to null.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode() { return m_InstanceID; }

		// Destroyed at the end of the current frame (or after t seconds).
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			PlayerLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			// allowDestroyingAssets is ignored here, so any object is destroyed. Unity refuses to
			// destroy an asset and logs an error unless that argument is true.
			obj.DestroyNow();
		}

		// Engine side of destruction; GameObject and Component extend it.
		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			else target.m_DontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null)
			{
				Object copy = CloneFields(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = GameObjectCloner.Clone(go);
			if (comp == null) return clone;
			return GameObjectCloner.LastMap[comp];
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		// A new object of the same type with every instance field copied (references remapped by map).
		internal static Object CloneFields(Object original, Dictionary<Object, Object> map)
		{
			Type t = original.GetType();
			Object copy = (Object)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
			copy.InitCopy(original);
			CopyFields(original, copy, map);
			return copy;
		}

		// Gives an uninitialised copy its own identity.
		void InitCopy(Object original)
		{
			typeof(Object).GetField("m_InstanceID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, s_NextId++);
			m_Name = original.m_Name;
			hideFlags = original.hideFlags;
		}

		static readonly HashSet<string> s_EngineFields = new HashSet<string> { "m_InstanceID", "m_Name", "m_Destroyed", "m_DestroyQueued", "m_DontDestroyOnLoad", "<hideFlags>k__BackingField" };

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly && (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform)))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (s_EngineFields.Contains(f.Name)) continue;
					object v = f.GetValue(from);
					Object ov = v as Object;
					Object mapped;
					if (ov != null && map != null && map.TryGetValue(ov, out mapped)) v = mapped;
					f.SetValue(to, v);
				}
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Active scene objects of the type; the array's element type is the asked type, as in Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.ComponentList)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
			}
			Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}
}
