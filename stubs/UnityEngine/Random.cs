// Stand-in for the Unity engine: UnityEngine.Random (xorshift128 as Unity's; seed settable, same seed gives the same numbers).
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static readonly object sLock = new object();
		static int sSeed;
		static uint sX, sY, sZ, sW;

		static Random() { seed = Environment.TickCount; }

		public static int seed
		{
			get { lock (sLock) return sSeed; }
			set
			{
				lock (sLock)
				{
					sSeed = value;
					sX = (uint)value;
					sY = sX * 1812433253u + 1u;
					sZ = sY * 1812433253u + 1u;
					sW = sZ * 1812433253u + 1u;
				}
			}
		}

		static uint Next()
		{
			lock (sLock)
			{
				uint t = sX ^ (sX << 11);
				sX = sY;
				sY = sZ;
				sZ = sW;
				sW = sW ^ (sW >> 19) ^ (t ^ (t >> 8));
				return sW;
			}
		}

		// 0.0 to 1.0, both included.
		public static float value { get { return (Next() & 0x7FFFFFu) * (1f / 8388607f); } }

		// min included, max included.
		public static float Range(float min, float max)
		{
			float t = value;
			return t * min + (1f - t) * max;
		}

		// min included, max excluded; min when both are equal.
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(Next() % (uint)((long)max - min));
			if (min > max) return min - (int)(Next() % (uint)((long)min - max));
			return min;
		}
	}
}
