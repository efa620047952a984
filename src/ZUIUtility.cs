using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ZUI helpers: nine-slice quad geometry, small comparisons, layer and CRC utilities.
/// </summary>
public static class ZUIUtility
{
	/// <summary>
	/// Adds a nine-slice quad without rotation. See the full form.
	/// </summary>
	public static void AddGeometry(List<Vector3> tVD, List<Color32> tCD, List<Vector2> tTD, List<int> tID, Vector2 tSize, Vector2 tCenter, Color32[] tColors, Rect tRegion, RectOffset tBorder, RectOffset tPadding, float tPixelSize, bool tReverseX, bool tReverseY, bool tFillCenter, int tTextureWidth, int tTextureHeight, float z)
	{
		AddGeometry(tVD, tCD, tTD, tID, tSize, tCenter, 0.0f, Vector2.zero, tColors, tRegion, tBorder, tPadding, tPixelSize, tReverseX, tReverseY, tFillCenter, tTextureWidth, tTextureHeight, z);
	}

	/// <summary>
	/// Adds a nine-slice quad of tSize pixels whose pivot tCenter (pixels from its top-left, y
	/// down) lands on the mesh origin plus tRotCenter, turned by tRotation degrees (clockwise on
	/// screen) about that point. tRegion is the source rectangle in texture pixels (top-left
	/// origin); the border keeps tPixelSize units per texture pixel and the middle stretches;
	/// padding insets the quad. tColors holds the 16 grid vertex colours in row order.
	/// </summary>
	public static void AddGeometry(List<Vector3> tVD, List<Color32> tCD, List<Vector2> tTD, List<int> tID, Vector2 tSize, Vector2 tCenter, float tRotation, Vector2 tRotCenter, Color32[] tColors, Rect tRegion, RectOffset tBorder, RectOffset tPadding, float tPixelSize, bool tReverseX, bool tReverseY, bool tFillCenter, int tTextureWidth, int tTextureHeight, float z)
	{
		if (tTextureWidth <= 0 || tTextureHeight <= 0) return;

		// grid in pixels (x right, y down) relative to the quad's top-left
		float[] gx = new float[4];
		float[] gy = new float[4];
		gx[0] = tPadding.left * tPixelSize;
		gx[3] = tSize.x - tPadding.right * tPixelSize;
		gy[0] = tPadding.top * tPixelSize;
		gy[3] = tSize.y - tPadding.bottom * tPixelSize;
		gx[1] = Mathf.Min(gx[0] + tBorder.left * tPixelSize, gx[3]);
		gx[2] = Mathf.Max(gx[3] - tBorder.right * tPixelSize, gx[1]);
		gy[1] = Mathf.Min(gy[0] + tBorder.top * tPixelSize, gy[3]);
		gy[2] = Mathf.Max(gy[3] - tBorder.bottom * tPixelSize, gy[1]);

		// texture coordinates (v grows upward)
		float[] ux = new float[4];
		float[] vy = new float[4];
		ux[0] = tRegion.xMin;
		ux[1] = tRegion.xMin + tBorder.left;
		ux[2] = tRegion.xMax - tBorder.right;
		ux[3] = tRegion.xMax;
		vy[0] = tRegion.yMin;
		vy[1] = tRegion.yMin + tBorder.top;
		vy[2] = tRegion.yMax - tBorder.bottom;
		vy[3] = tRegion.yMax;
		for (int i = 0; i < 4; i++)
		{
			ux[i] = ux[i] / tTextureWidth;
			vy[i] = 1.0f - vy[i] / tTextureHeight;
		}
		if (tReverseX) { System.Array.Reverse(ux); }
		if (tReverseY) { System.Array.Reverse(vy); }

		float tRad = tRotation * Mathf.Deg2Rad;
		float tCos = Mathf.Cos(tRad);
		float tSin = Mathf.Sin(tRad);

		int tBase = tVD.Count;
		for (int j = 0; j < 4; j++)
		{
			for (int i = 0; i < 4; i++)
			{
				float px = gx[i] - tCenter.x;
				float py = gy[j] - tCenter.y;
				float rx = px * tCos - py * tSin + tRotCenter.x;
				float ry = px * tSin + py * tCos + tRotCenter.y;
				tVD.Add(new Vector3(rx, -ry, z));
				tCD.Add((tColors != null && tColors.Length >= 16) ? tColors[j * 4 + i] : new Color32(255, 255, 255, 255));
				tTD.Add(new Vector2(ux[i], vy[j]));
			}
		}
		for (int j = 0; j < 3; j++)
		{
			for (int i = 0; i < 3; i++)
			{
				if (i == 1 && j == 1 && !tFillCenter) continue;
				int v0 = tBase + j * 4 + i;
				tID.Add(v0);
				tID.Add(v0 + 1);
				tID.Add(v0 + 4);
				tID.Add(v0 + 1);
				tID.Add(v0 + 5);
				tID.Add(v0 + 4);
			}
		}
	}

	public static bool CompareRectOffset(RectOffset a, RectOffset b)
	{
		if (a == null || b == null) return a == b;
		return a.left == b.left && a.right == b.right && a.top == b.top && a.bottom == b.bottom;
	}

	public static Matrix4x4 QuaternionToMatrix4x4(Quaternion q)
	{
		return Matrix4x4.TRS(Vector3.zero, q, Vector3.one);
	}

	/// <summary>
	/// Every active loaded object of the type.
	/// </summary>
	public static T[] FindActive<T>() where T : Component
	{
		Object[] tObjects = Object.FindObjectsOfType(typeof(T));
		T[] tResult = new T[tObjects.Length];
		for (int i = 0; i < tObjects.Length; i++)
		{
			tResult[i] = tObjects[i] as T;
		}
		return tResult;
	}

	private static uint[] sCRCTable = null;

	/// <summary>
	/// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320).
	/// </summary>
	public static uint GetCRC32(byte[] tData)
	{
		if (sCRCTable == null)
		{
			uint[] tTable = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = ((c & 1) != 0) ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
				}
				tTable[n] = c;
			}
			sCRCTable = tTable;
		}
		uint crc = 0xFFFFFFFFu;
		if (tData != null)
		{
			for (int i = 0; i < tData.Length; i++)
			{
				crc = sCRCTable[(crc ^ tData[i]) & 0xFF] ^ (crc >> 8);
			}
		}
		return crc ^ 0xFFFFFFFFu;
	}

	/// <summary>
	/// Called once a frame by the input manager. Nothing in this build queues a vibration, so there
	/// is nothing to run.
	/// </summary>
	public static void ProcessVibration()
	{
	}

	public static void SetLayer(GameObject tObject, int tLayer)
	{
		if (tObject == null) return;
		tObject.layer = tLayer;
		Transform t = tObject.transform;
		for (int i = 0; i < t.childCount; i++)
		{
			SetLayer(t.GetChild(i).gameObject, tLayer);
		}
	}
}
