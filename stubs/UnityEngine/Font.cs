// Stand-in for the Unity engine: UnityEngine.Font (a dynamic font with plain metrics: half-width glyphs are
// size/2 wide, others size wide; glyphs are laid out in a font texture that grows and is rebuilt as Unity's).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Font : Object
	{
		public delegate void FontTextureRebuildCallback();

		// Size used when 0 (the font's own size) is asked for.
		const int kDefaultSize = 12;
		const int kMaxTextureSize = 4096;

		readonly List<CharacterInfo> mGlyphs = new List<CharacterInfo>();
		readonly Dictionary<long, int> mGlyphIndex = new Dictionary<long, int>();
		Material mMaterial;
		Texture2D mTexture;
		int mCursorX, mCursorY, mShelfHeight;

		public Font() { }

		public Font(string name) { this.name = name; }

		public FontTextureRebuildCallback textureRebuildCallback { get; set; }

		public Material material
		{
			get
			{
				if (mMaterial == null)
				{
					mMaterial = new Material(Shader.Find("UI/Default Font"));
					mMaterial.name = "Font Material";
					mMaterial.mainTexture = FontTexture();
				}
				return mMaterial;
			}
			set { mMaterial = value; }
		}

		// The glyphs now in the font texture.
		public CharacterInfo[] characterInfo { get { return mGlyphs.ToArray(); } }

		// Control characters have no glyph; every other character has one.
		public bool HasCharacter(char c) { return c >= 0x20 && c != 0x7F; }

		public void RequestCharactersInTexture(string characters) { RequestCharactersInTexture(characters, 0, FontStyle.Normal); }

		public void RequestCharactersInTexture(string characters, int size) { RequestCharactersInTexture(characters, size, FontStyle.Normal); }

		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
			if (characters == null) return;
			bool rebuilt = false;
			foreach (char c in characters)
			{
				if (HasCharacter(c)) rebuilt |= AddGlyph(c, size, style);
			}
			if (rebuilt && textureRebuildCallback != null) textureRebuildCallback();
		}

		// Without a size the font answers like a bitmap font: every character it has is there.
		public bool GetCharacterInfo(char ch, out CharacterInfo info)
		{
			if (HasCharacter(ch) && !mGlyphIndex.ContainsKey(Key(ch, 0, FontStyle.Normal)))
			{
				if (AddGlyph(ch, 0, FontStyle.Normal) && textureRebuildCallback != null) textureRebuildCallback();
			}
			return GetCharacterInfo(ch, out info, 0, FontStyle.Normal);
		}

		// A character is found only after RequestCharactersInTexture asked for it at that size and style.
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			int i;
			if (mGlyphIndex.TryGetValue(Key(ch, size, style), out i))
			{
				info = mGlyphs[i];
				return true;
			}
			info = new CharacterInfo();
			return false;
		}

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }

		static long Key(char c, int size, FontStyle style) { return ((long)size << 24) | ((long)style << 16) | c; }

		// The ranges the game's label code itself treats as half width.
		static bool IsHalfWidth(char c)
		{
			return (c >= 0x20 && c <= 0x7F) || (c >= 0xFF61 && c <= 0xFFDC) || (c >= 0xFFE8 && c <= 0xFFEE);
		}

		Texture2D FontTexture()
		{
			if (mTexture == null)
			{
				mTexture = new Texture2D(256, 256, TextureFormat.Alpha8, false);
				mTexture.name = "Font Texture";
			}
			return mTexture;
		}

		// Adds one glyph; true when the texture had to grow, which moves every glyph (a rebuild).
		bool AddGlyph(char c, int size, FontStyle style)
		{
			long key = Key(c, size, style);
			if (mGlyphIndex.ContainsKey(key)) return false;
			int px = size > 0 ? size : kDefaultSize;
			CharacterInfo info = new CharacterInfo();
			info.index = c;
			info.size = size;
			info.style = style;
			info.width = IsHalfWidth(c) ? px * 0.5f : px;
			// A space advances but has no extent.
			float gw = c == ' ' || c == '\u3000' ? 0f : info.width;
			float gh = gw > 0f ? px : 0f;
			// vert: x from the pen position, y up from the baseline to the top, height downwards.
			info.vert = new Rect(0f, px * 0.8f, gw, -gh);
			mGlyphIndex[key] = mGlyphs.Count;
			mGlyphs.Add(info);
			if (Place(mGlyphs.Count - 1)) return false;
			// Out of room: grow the texture and lay every glyph out again.
			Texture2D tex = FontTexture();
			while (true)
			{
				if (tex.width <= tex.height && tex.width < kMaxTextureSize) tex.width *= 2;
				else if (tex.height < kMaxTextureSize) tex.height *= 2;
				else break;
				if (Relayout()) return true;
			}
			// Even the largest texture is full: it keeps only this glyph, as Unity keeps only the request.
			mGlyphs.Clear();
			mGlyphIndex.Clear();
			mGlyphIndex[key] = 0;
			mGlyphs.Add(info);
			Relayout();
			return true;
		}

		bool Relayout()
		{
			mCursorX = mCursorY = mShelfHeight = 0;
			for (int i = 0; i < mGlyphs.Count; ++i)
			{
				if (!Place(i)) return false;
			}
			return true;
		}

		// Shelf placement with one texel between glyphs; uv is in 0..1 from the bottom left.
		bool Place(int i)
		{
			Texture2D tex = FontTexture();
			CharacterInfo info = mGlyphs[i];
			int w = (int)Math.Ceiling(info.vert.width), h = (int)Math.Ceiling(-info.vert.height);
			if (mCursorX + w > tex.width)
			{
				mCursorX = 0;
				mCursorY += mShelfHeight + 1;
				mShelfHeight = 0;
			}
			if (w > tex.width || mCursorY + h > tex.height) return false;
			info.uv = new Rect((float)mCursorX / tex.width, (float)(tex.height - mCursorY - h) / tex.height, (float)w / tex.width, (float)h / tex.height);
			mGlyphs[i] = info;
			mCursorX += w + 1;
			mShelfHeight = Math.Max(mShelfHeight, h);
			return true;
		}
	}
}
