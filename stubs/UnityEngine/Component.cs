// Stands in for the Unity engine: Component (a part of a GameObject) and Behaviour (a component that can be enabled).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject s_Constructing;
		internal GameObject m_GameObject;

		public Component() { m_GameObject = s_Constructing; }

		/// <summary>
		/// Still returns the owner after the component is destroyed, because DestroyComponent keeps
		/// m_GameObject; Unity throws a MissingReferenceException when a destroyed component is
		/// used.
		/// </summary>
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			DestroyComponent(m_GameObject != null && m_GameObject.activeInHierarchy);
		}

		// OnDisable/OnDestroy for a script, then the component leaves its object.
		internal void DestroyComponent(bool objectActive)
		{
			if (m_Destroyed) return;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null) PlayerLoop.Unregister(mb, objectActive);
			m_Destroyed = true;
			if (m_GameObject != null) m_GameObject.RemoveComponent(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && !m_Destroyed) PlayerLoop.EnabledChanged(mb);
			}
		}
	}
}
