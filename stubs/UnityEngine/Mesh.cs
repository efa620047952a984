// Stand-in for the Unity engine: UnityEngine.Mesh (vertex data kept and checked as Unity does; nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];
		Vector2[] mUV = new Vector2[0];
		Vector2[] mUV2 = new Vector2[0];
		Color32[] mColors = new Color32[0];
		int[] mTriangles = new int[0];

		public Mesh() { }

		public int vertexCount { get { return mVertices.Length; } }

		public Vector3[] vertices
		{
			get { return Copy(mVertices); }
			set
			{
				Vector3[] v = value ?? new Vector3[0];
				for (int i = 0; i < mTriangles.Length; ++i)
				{
					if (mTriangles[i] >= v.Length)
					{
						Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
						return;
					}
				}
				mVertices = Copy(v);
				// Per-vertex arrays of another length no longer match and are dropped.
				if (mUV.Length != mVertices.Length) mUV = new Vector2[0];
				if (mUV2.Length != mVertices.Length) mUV2 = new Vector2[0];
				if (mColors.Length != mVertices.Length) mColors = new Color32[0];
			}
		}

		public Vector2[] uv { get { return Copy(mUV); } set { SetPerVertex(ref mUV, value, "uv"); } }
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Vector2[] uv2 { get { return Copy(mUV2); } set { SetPerVertex(ref mUV2, value, "uv2"); } }
		public Color32[] colors32 { get { return Copy(mColors); } set { SetPerVertex(ref mColors, value, "colors"); } }

		public Color[] colors
		{
			get
			{
				Color[] c = new Color[mColors.Length];
				for (int i = 0; i < c.Length; ++i) c[i] = mColors[i];
				return c;
			}
			set
			{
				Color32[] c = null;
				if (value != null)
				{
					c = new Color32[value.Length];
					for (int i = 0; i < c.Length; ++i) c[i] = value[i];
				}
				colors32 = c;
			}
		}

		public int[] triangles
		{
			get { return Copy(mTriangles); }
			set
			{
				int[] t = value ?? new int[0];
				if (t.Length % 3 != 0)
				{
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				for (int i = 0; i < t.Length; ++i)
				{
					if (t[i] < 0 || t[i] >= mVertices.Length)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				}
				mTriangles = Copy(t);
			}
		}

		public void Clear()
		{
			mVertices = new Vector3[0];
			mUV = new Vector2[0];
			mUV2 = new Vector2[0];
			mColors = new Color32[0];
			mTriangles = new int[0];
		}

		// Nothing reads the bounds or normals in this stand-in; the calls are accepted.
		public void RecalculateBounds() { }
		/// <summary>
		/// Both bodies are empty here, whereas Unity computes the mesh's bounds from its vertices
		/// and its normals from its triangles.
		/// </summary>
		public void RecalculateNormals() { }

		void SetPerVertex<T>(ref T[] field, T[] value, string what)
		{
			if (value == null || value.Length == 0)
			{
				field = new T[0];
				return;
			}
			if (value.Length != mVertices.Length)
			{
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return;
			}
			field = Copy(value);
		}

		static T[] Copy<T>(T[] a)
		{
			if (a == null) return null;
			T[] r = new T[a.Length];
			Array.Copy(a, r, a.Length);
			return r;
		}
	}
}
