// Stand-in for the Unity engine: UnityEngine.CharacterInfo (Unity 4 glyph record: uv in the font texture, vert relative to the baseline).
namespace UnityEngine
{
	public struct CharacterInfo
	{
		public int index;
		public Rect uv;
		public Rect vert;
		public float width;
		public int size;
		public FontStyle style;
		public bool flipped;
	}
}
