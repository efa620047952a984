// Stand-in for the Unity engine: UnityEngine.Material (shader and properties kept in dictionaries; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> mScales = new Dictionary<string, Vector2>();

		/// <summary>
		/// Unity's Material has no parameterless constructor; here it gives a material with a null
		/// shader and no properties set.
		/// </summary>
		public Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, Texture> p in source.mTextures) mTextures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector4> p in source.mVectors) mVectors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source.mFloats) mFloats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source.mOffsets) mOffsets[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source.mScales) mScales[p.Key] = p.Value;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return mTextures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { mOffsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public void SetTextureScale(string propertyName, Vector2 scale) { mScales[propertyName] = scale; }

		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return mScales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}

		public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float f;
			return mFloats.TryGetValue(propertyName, out f) ? f : 0f;
		}

		public void SetVector(string propertyName, Vector4 vector) { mVectors[propertyName] = vector; }

		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return mVectors.TryGetValue(propertyName, out v) ? v : Vector4.zero;
		}

		public void SetColor(string propertyName, Color color) { mVectors[propertyName] = color; }

		public Color GetColor(string propertyName) { return GetVector(propertyName); }

		// No shader sources exist, so a property is known once it has been set.
		public bool HasProperty(string propertyName)
		{
			return mTextures.ContainsKey(propertyName) || mVectors.ContainsKey(propertyName) || mFloats.ContainsKey(propertyName);
		}

		// Nothing is drawn: every pass is "ready".
		public bool SetPass(int pass) { return true; }
	}
}
