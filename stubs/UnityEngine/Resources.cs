// Stands in for the Unity engine: Resources (files under Resources/ at the repo root, otherwise blank placeholders,
// see PlaceholderData),
// AssetBundle (placeholders), AssetBundleCreateRequest, Caching (over the bundle cache of WWW.LoadFromCacheOrDownload).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly HashSet<string> s_TextExtensions = new HashSet<string> { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };
		static string s_Root;

		// GAME_RESOURCES_DIR, or Resources/ in the first folder up from the working directory or this
		// assembly that is the repository root (holds .git or src/Game.csproj).
		static string Root
		{
			get
			{
				if (s_Root != null) return s_Root;
				string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
				if (!string.IsNullOrEmpty(env)) return s_Root = env;
				foreach (string start in new string[] { Environment.CurrentDirectory, AppDomain.CurrentDomain.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, ".git")) || File.Exists(Path.Combine(d.FullName, "src/Game.csproj")))
							return s_Root = Path.Combine(d.FullName, "Resources");
				return s_Root = "";
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A text file becomes a TextAsset; a missing asset is a blank placeholder of the asked type (the
		// code loads only textures without a type, so those get a Texture2D), except that missing text
		// data is null, as in Unity.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + ":" + path;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
			Object o = null;
			string file = FindFile(path);
			string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
			if (file == null && path.Length > 0 && Root.Length > 0 && Directory.Exists(Path.Combine(Root, path)))
				return null;	// a folder is no asset
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset)) && s_TextExtensions.Contains(ext))
				o = new TextAsset(File.ReadAllBytes(file));
			else if (file != null && (ext == ".png" || ext == ".jpg") && (type == typeof(Object) || type == typeof(Texture) || type == typeof(Texture2D)))
			{
				// A blank image stands in for art by its size alone (windows sized by their frame).
				Texture2D t = new Texture2D();
				t.LoadImage(File.ReadAllBytes(file));
				o = t;
			}
			else if (type != typeof(TextAsset))
				o = Placeholder(type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type);
			if (o == null) return null;
			o.name = Path.GetFileName(path);
			s_Cache[key] = o;
			return o;
		}

		static string FindFile(string path)
		{
			string root = Root;
			if (root.Length == 0 || !Directory.Exists(root)) return null;
			string full = Path.Combine(root, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta")) return f;
			return null;
		}

		// A blank asset of the type: a prefab (see Prefab; with the component when a component type is
		// asked), a ScriptableObject made by CreateInstance, or a plain new object.
		// Script fields come as from an empty serialized asset: "", empty arrays and lists, and blank
		// placeholders for the assets they refer to.
		internal static Object Placeholder(Type type) { return Placeholder(type, 1); }

		static Object Placeholder(Type type, int depth)
		{
			Object o;
			if (type == typeof(GameObject)) return Prefab();
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Prefab();
				o = prefab.GetComponent(type) ?? prefab.AddComponent(type);
			}
			else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
			else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			else o = (Object)Activator.CreateInstance(type, true);
			FillSerialized(o, depth);
			if (o is ScriptableObject) PlaceholderData.Apply(o, Root);
			return o;
		}

		// A blank prefab: an object outside the scene with an empty mesh renderer and particle system
		// (the code shows particle prefabs through ZUIParticle, which stops their particle system).
		static GameObject Prefab()
		{
			GameObject go = new GameObject("", true);
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<ParticleSystem>();
			return go;
		}

		internal static void FillSerialized(Object o, int depth)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (depth > 0 && typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft))
						v = Placeholder(ft == typeof(Texture) ? typeof(Texture2D) : ft, depth - 1);
					if (v != null) f.SetValue(o, v);
				}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public sealed class AssetBundle : Object
	{
		Object m_MainAsset;

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest();
			r.assetBundle = new AssetBundle();
			r.m_Done = true;
			return r;
		}

		public Object mainAsset { get { return m_MainAsset ?? (m_MainAsset = Load(name)); } }

		// Art is not here: every asset in a bundle is a blank placeholder (a texture when no type is given).
		public Object Load(string name) { return Load(name, typeof(Texture2D)); }

		public Object Load(string name, Type type)
		{
			Object o = type == typeof(TextAsset) ? new TextAsset() : Resources.Placeholder(type == typeof(Object) ? typeof(Texture2D) : type);
			if (o != null) o.name = name;
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class Caching
	{
		public static bool enabled { get { return true; } }
		public static bool ready { get { return true; } }
		public static int expirationDelay { get; set; }
		public static long maximumAvailableDiskSpace { get; set; }

		public static bool IsVersionCached(string url, int version) { return BundleCache.Has(url, version); }
		public static bool MarkAsUsed(string url, int version) { return BundleCache.Touch(url, version); }
		public static bool CleanCache() { return BundleCache.Clean(); }
	}
}
