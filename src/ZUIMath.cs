using UnityEngine;

/// <summary>
/// ZUI math helpers.
/// </summary>
public static class ZUIMath
{
	/// <summary>
	/// Rotation of tAngle degrees about tAxis (right-handed about the axis, as Quaternion.AngleAxis).
	/// </summary>
	public static Matrix4x4 GetRotationMatrix(Vector3 tAxis, float tAngle)
	{
		Vector3 n = tAxis.normalized;
		float r = tAngle * Mathf.Deg2Rad;
		float c = Mathf.Cos(r);
		float s = Mathf.Sin(r);
		float t = 1.0f - c;
		Matrix4x4 m = Matrix4x4.identity;
		m.m00 = t * n.x * n.x + c;
		m.m01 = t * n.x * n.y - s * n.z;
		m.m02 = t * n.x * n.z + s * n.y;
		m.m10 = t * n.x * n.y + s * n.z;
		m.m11 = t * n.y * n.y + c;
		m.m12 = t * n.y * n.z - s * n.x;
		m.m20 = t * n.x * n.z - s * n.y;
		m.m21 = t * n.y * n.z + s * n.x;
		m.m22 = t * n.z * n.z + c;
		return m;
	}
}
