// Stand-in for the Unity engine: UnityEngine.Texture (size and sampling settings; no pixels are drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture() { }

		public virtual int width { get; set; }
		public virtual int height { get; set; }

		public Vector2 texelSize { get { return new Vector2(1f / width, 1f / height); } }

		public TextureWrapMode wrapMode { get; set; }
	}
}
