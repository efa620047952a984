// Stands in for SpriteStudio's SsPart: one part of a playing SsSprite (position, material, visibility,
// and the user-data keyframe event). Nothing is drawn.
using UnityEngine;

public class SsPart
{
	public delegate void KeyframeCallback(SsPart part, SsAttrValueInterface value);

	public KeyframeCallback OnUserDataKey;

	public SsPartRes _res;
	public SsPart _parent;
	public Material _material;
	public Vector3 _pos;

	SsSprite _mgr;
	Transform _transform;
	bool _visible = true;
	float _alpha = 1f;

	internal SsPart(SsSprite mgr, SsPartRes res, SsPart parent)
	{
		_mgr = mgr;
		_res = res;
		_parent = parent;
		_pos = res.Pos;
		_material = new Material(Shader.Find("Unlit/Transparent"));
	}

	public static implicit operator bool(SsPart part)
	{
		return (object)part != null;
	}

	internal bool IsShown
	{
		get { return _visible && _alpha > 0f; }
	}

	// A child object named after the part (under its parent part's, the root's under the sprite's),
	// placed at the part's position.
	public Transform CreateTransform()
	{
		if (_transform == null)
		{
			Transform parent = _parent != null ? _parent.CreateTransform() : _mgr.transform;
			_transform = parent.Find(_res.Name);
			if (_transform == null)
			{
				_transform = new GameObject(_res.Name).transform;
				_transform.parent = parent;
			}
		}
		_transform.localPosition = _pos;
		_transform.localRotation = Quaternion.identity;
		_transform.localScale = Vector3.one;
		return _transform;
	}

	public Material GetMaterial()
	{
		return _material;
	}

	internal void RevertMaterial()
	{
		_material = new Material(Shader.Find("Unlit/Transparent"));
	}

	public void ForceShow(bool visible)
	{
		_visible = visible;
	}

	public void ForceAlpha(float alpha)
	{
		_alpha = alpha;
	}

	internal void FireKeys(int frame)
	{
		SsUserDataKeyFrame[] keys = _res.UserKeys;
		for (int i = 0; i < keys.Length; i++)
		{
			if (keys[i].Time == frame && OnUserDataKey != null)
			{
				OnUserDataKey(this, keys[i].Value);
			}
		}
	}

	// The part's offset from the sprite's origin in view space (y down, x mirrored by hFlip), scaled.
	internal Vector2 ViewOffset(float scale)
	{
		Vector3 sum = Vector3.zero;
		for (SsPart p = this; p != null; p = p._parent)
		{
			sum += p._pos;
		}
		return new Vector2((_mgr.hFlip ? -sum.x : sum.x) * scale, (_mgr.vFlip ? sum.y : -sum.y) * scale);
	}

	// Whether the part's box meets a target box (centre, size). The part's box is placed at origin,
	// plus the part's offset when isRoot, scaled by scale, and reaches offset further up and down.
	// cornerMax / cornerMin are the corners of the part's box.
	public bool IntersectsByAABB(Vector2 targetCenter, Vector2 targetSize, Vector2 origin, float offset, float scale, bool isRoot, out Vector2 cornerMax, out Vector2 cornerMin)
	{
		Vector2 center = isRoot ? origin + ViewOffset(scale) : origin;
		Vector2 half = new Vector2(_res.Size.x * scale * 0.5f, _res.Size.y * scale * 0.5f + offset);
		cornerMax = center + half;
		cornerMin = center - half;
		return Mathf.Abs(center.x - targetCenter.x) <= half.x + targetSize.x * 0.5f
			&& Mathf.Abs(center.y - targetCenter.y) <= half.y + targetSize.y * 0.5f;
	}
}
