// Stands in for the Unity engine: Physics.Raycast against BoxColliders, Ray, RaycastHit, Collider, BoxCollider.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		internal static readonly List<Collider> s_All = new List<Collider>();
		bool m_Enabled = true;

		public Collider() { s_All.Add(this); }

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// Distance along the ray to the collider's surface, or -1.
		internal virtual float Intersect(Ray ray) { return -1f; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public BoxCollider() { size = Vector3.one; }

		// Slab test in the collider's local space; distances stay those of the world ray.
		internal override float Intersect(Ray ray)
		{
			Vector3 s = transform.lossyScale;
			if (s.x == 0f || s.y == 0f || s.z == 0f) return -1f;
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float half = Mathf.Abs(size[i]) * 0.5f;
				float lo = center[i] - half, hi = center[i] + half;
				if (Mathf.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < lo || o[i] > hi) return -1f;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) tmin = t1;
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return -1f;
			}
			return tmin >= 0f ? tmin : -1f;
		}
	}

	public sealed class Physics
	{
		// Nearest enabled collider of an active object whose layer is in layerMask, within distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Collider.s_All.RemoveAll(c => c.m_Destroyed);
			float best = float.PositiveInfinity;
			foreach (Collider c in Collider.s_All)
			{
				GameObject go = c.gameObject;
				if (!c.enabled || go == null || go.m_IsAsset || !go.activeInHierarchy) continue;
				if ((layerMask & (1 << go.layer)) == 0) continue;
				float t = c.Intersect(ray);
				if (t < 0f || t > distance) continue;
				// ZUI lays a view in its parent's plane, a child over its parent: at the same distance the view
				// nested deeper is the one on top (also of another branch: the home's Root/BaseRoot/Castle over Root/BGMask).
				if (hitInfo.collider != null && Mathf.Abs(t - best) < 1e-3f ? Nesting(c.transform) <= Nesting(hitInfo.collider.transform) : t >= best) continue;
				best = t;
				hitInfo.collider = c;
				hitInfo.distance = t;
				hitInfo.point = ray.GetPoint(t);
			}
			return hitInfo.collider != null;
		}

		static int Nesting(Transform t)
		{
			int n = 0;
			for (t = t.parent; t != null; t = t.parent) n++;
			return n;
		}
	}
}
