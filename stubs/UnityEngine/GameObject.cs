// Stands in for the Unity engine: GameObject, the scene node holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Scene objects in creation order (prefab placeholders from Resources are not in the scene).
		static readonly List<GameObject> s_Scene = new List<GameObject>();

		internal readonly List<Component> ComponentList = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		Transform m_Transform;
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			if (!asset) s_Scene.Add(this);
			m_Transform = (Transform)AddComponent(typeof(Transform));
		}

		internal static List<GameObject> AllGameObjects() { return new List<GameObject>(s_Scene); }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }

		public string tag
		{
			get { return m_Tag; }
			// Any string is stored as the tag, and null or empty becomes Untagged. Unity takes
			// only tags defined in the project and throws a UnityException for any other.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public int layer
		{
			get { return m_Layer; }
			set
			{
				if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
				m_Layer = value;
			}
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) PlayerLoop.HierarchyActiveChanged(this, now);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// A destroyed object makes AddComponent throw InvalidOperationException here, where
			// Unity throws a MissingReferenceException.
			if (m_Destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (componentType == typeof(Transform) && m_Transform != null) return null;
			// Only m_Type0 of each RequireComponent is added here, while Unity adds every type the
			// attribute names.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = CreateComponent(componentType);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !m_IsAsset) PlayerLoop.Register(mb);
			return c;
		}

		// A component on this object whose Awake has not run yet (PlayerLoop.Register runs it).
		internal Component CreateComponent(Type componentType)
		{
			Component c;
			GameObject saved = Component.s_Constructing;
			Component.s_Constructing = this;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			finally { Component.s_Constructing = saved; }
			c.m_GameObject = this;
			ComponentList.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in ComponentList)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			CollectInChildren(m_Transform, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.ComponentList)
				if (!c.m_Destroyed && c is T) found.Add((T)(object)c);
			foreach (Transform child in t.m_Children.ToArray())
				CollectInChildren(child, found);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		// Calls every method of that name on the MonoBehaviours of an active object (any access level).
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (!m_Destroyed && activeInHierarchy)
			{
				foreach (Component c in ComponentList.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed) continue;
					if (PlayerLoop.Send(mb, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active scene object by name, or by a path "a/b" from a root ("/a/b").
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in s_Scene)
					if (go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in s_Scene)
			{
				if (go.name != first || (rooted && go.m_Transform.m_Parent != null)) continue;
				Transform t = rest == null ? go.m_Transform : go.m_Transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			bool wasActive = activeInHierarchy;
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.gameObject.DestroyNow();
			for (int i = ComponentList.Count - 1; i >= 0; i--)
			{
				Component c = ComponentList[i];
				if (!(c is Transform)) c.DestroyComponent(wasActive);
			}
			m_Transform.SetParentInternal(null);
			m_Transform.m_Destroyed = true;
			s_Scene.Remove(this);
			base.DestroyNow();
		}

		internal void RemoveComponent(Component c)
		{
			ComponentList.Remove(c);
		}
	}
}
