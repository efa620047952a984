// Stand-in for the Unity engine: UnityEngine.Texture2D (size and format kept, images measured, atlases laid out; no pixels drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		// A blank placeholder (Resources.Load of missing art) has this size.
		const int kPlaceholderSize = 64;

		public Texture2D() : this(kPlaceholderSize, kPlaceholderSize) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		// Reads the size from a PNG or JPEG header; other data leaves the texture as it is.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadImageSize(data, out w, out h)) return false;
			width = w;
			height = h;
			return true;
		}

		static bool ReadImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null) return false;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { ++i; continue; }
					byte m = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		// Lays the textures out in shelves (tallest first) in a power-of-two atlas no larger than
		// maximumAtlasSize (shrunk evenly when they do not fit), resizes this texture to it and
		// returns each texture's rectangle in 0..1 coordinates from the bottom left, in input order.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
		{
			int n = textures.Length;
			int[] w = new int[n], h = new int[n], px = new int[n], py = new int[n];
			long area = 0;
			int maxW = 1;
			for (int i = 0; i < n; ++i)
			{
				if (textures[i] != null)
				{
					w[i] = textures[i].width;
					h[i] = textures[i].height;
				}
				area += (long)(w[i] + padding) * (h[i] + padding);
				maxW = Math.Max(maxW, w[i]);
			}
			List<int> order = new List<int>();
			for (int i = 0; i < n; ++i) order.Add(i);
			order.Sort((a, b) => h[b] != h[a] ? h[b].CompareTo(h[a]) : a.CompareTo(b));

			int atlasW = NextPowerOfTwo(Math.Max(maxW, (int)Math.Ceiling(Math.Sqrt(area))));
			int usedH;
			while (true)
			{
				int x = 0, y = 0, shelf = 0;
				foreach (int i in order)
				{
					if (x > 0 && x + w[i] > atlasW)
					{
						x = 0;
						y += shelf + padding;
						shelf = 0;
					}
					px[i] = x;
					py[i] = y;
					x += w[i] + padding;
					shelf = Math.Max(shelf, h[i]);
				}
				usedH = y + shelf;
				if (usedH <= atlasW || atlasW >= maximumAtlasSize) break;
				atlasW *= 2;
			}
			int atlasH = NextPowerOfTwo(Math.Max(usedH, 1));
			float scale = 1f;
			int big = Math.Max(atlasW, atlasH);
			if (big > maximumAtlasSize && maximumAtlasSize > 0) scale = (float)maximumAtlasSize / big;
			width = Math.Max(1, (int)(atlasW * scale));
			height = Math.Max(1, (int)(atlasH * scale));

			Rect[] rects = new Rect[n];
			for (int i = 0; i < n; ++i)
			{
				rects[i] = new Rect((float)px[i] / atlasW, (float)(atlasH - py[i] - h[i]) / atlasH, (float)w[i] / atlasW, (float)h[i] / atlasH);
			}
			return rects;
		}

		static int NextPowerOfTwo(int v)
		{
			int p = 1;
			while (p < v) p <<= 1;
			return p;
		}
	}
}
