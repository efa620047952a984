// Stands in for the Unity engine: the copy made by Object.Instantiate of a GameObject hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class GameObjectCloner
	{
		// Original -> copy of the last Instantiate (objects, transforms and components).
		internal static Dictionary<Object, Object> LastMap;

		// Copies objects and components first, then fields (references inside the hierarchy point at
		// the copies), then runs Awake/OnEnable of the copies, as Unity does.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
			GameObject root = Build(original, null, map, comps);
			root.name = original.name + "(Clone)";
			Transform rt = root.transform;
			rt.localPosition = original.transform.position;
			rt.localRotation = original.transform.rotation;
			rt.localScale = original.transform.localScale;
			foreach (KeyValuePair<Component, Component> p in comps)
			{
				Object.CopyFields(p.Key, p.Value, map);
				Behaviour b = p.Key as Behaviour;
				if (b != null) ((Behaviour)p.Value).m_Enabled = b.m_Enabled;
			}
			foreach (KeyValuePair<Component, Component> p in comps)
			{
				MonoBehaviour mb = p.Value as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) PlayerLoop.Register(mb);
			}
			LastMap = map;
			return root;
		}

		static GameObject Build(GameObject o, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> comps)
		{
			GameObject c = new GameObject(o.name);
			c.m_ActiveSelf = o.m_ActiveSelf;
			c.tag = o.tag;
			c.layer = o.layer;
			c.hideFlags = o.hideFlags;
			map[o] = c;
			map[o.transform] = c.transform;
			if (parent != null) c.transform.SetParentInternal(parent);
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localRotation = o.transform.localRotation;
			c.transform.localScale = o.transform.localScale;
			foreach (Component oc in o.ComponentList)
			{
				if (oc is Transform || oc.m_Destroyed) continue;
				Component nc = c.CreateComponent(oc.GetType());
				map[oc] = nc;
				comps.Add(new KeyValuePair<Component, Component>(oc, nc));
			}
			foreach (Transform child in o.transform.m_Children)
				Build(child.gameObject, c.transform, map, comps);
			return c;
		}
	}
}
