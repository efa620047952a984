// Stand-in for the Unity engine: UnityEngine.Shader (a named handle; nothing is compiled or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		public Shader() { }

		// Any name gives a shader object of that name; the same name gives the same object.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (sShaders)
			{
				Shader s;
				if (!sShaders.TryGetValue(name, out s) || s == null)
				{
					s = new Shader();
					s.name = name;
					sShaders[name] = s;
				}
				return s;
			}
		}
	}
}
