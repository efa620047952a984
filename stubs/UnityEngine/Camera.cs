// Stands in for the Unity engine: Camera (orthographic and perspective ray math; draws nothing), CameraClearFlags.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public Rect rect { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public float fieldOfView { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }

		public Camera()
		{
			rect = new Rect(0f, 0f, 1f, 1f);
			cullingMask = -1;
			clearFlags = CameraClearFlags.Skybox;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			fieldOfView = 60f;
			orthographicSize = 5f;
		}

		// Viewport in pixels, the half extents of the view at distance 1 (or of the orthographic box).
		void View(out float px, out float py, out float pw, out float ph, out float hw, out float hh)
		{
			Rect r = rect;
			px = r.x * Screen.width;
			py = r.y * Screen.height;
			pw = r.width * Screen.width;
			ph = r.height * Screen.height;
			float aspect = ph > 0f ? pw / ph : 1f;
			hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hw = hh * aspect;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float px, py, pw, ph, hw, hh;
			View(out px, out py, out pw, out ph, out hw, out hh);
			float nx = (position.x - px) / pw * 2f - 1f;
			float ny = (position.y - py) / ph * 2f - 1f;
			Quaternion rot = transform.rotation;
			Vector3 origin, dir;
			if (orthographic)
			{
				origin = new Vector3(nx * hw, ny * hh, nearClipPlane);
				dir = new Vector3(0f, 0f, 1f);
			}
			else
			{
				dir = new Vector3(nx * hw, ny * hh, 1f);
				origin = dir * nearClipPlane;
			}
			return new Ray(transform.position + rot * origin, rot * dir);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float px, py, pw, ph, hw, hh;
			View(out px, out py, out pw, out ph, out hw, out hh);
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float sx = orthographic ? 1f : l.z;
			if (sx == 0f) sx = 1e-6f;
			return new Vector3(px + (l.x / (sx * hw) + 1f) * 0.5f * pw, py + (l.y / (sx * hh) + 1f) * 0.5f * ph, l.z);
		}
	}
}
