/*
 * Bundles screen size and ratio, viewport offset (vx, vy), size (vw, vh) and scale (sx, sy), and
 * clip settings into one copyable object.
 */
using UnityEngine;

public class ZUIScreenParameter {

	// Screen resolution and ratio
	public Vector2 rootScreenSize = new Vector2();
	public Vector2 rootScreenRatio = new Vector2();

	// Viewport location and size
	public float vx = 0f;
	public float vy = 0f;
	public float vw = 0f;
	public float vh = 0f;

	// Viewport Scale
	public float sx = 1f;
	public float sy = 1f;

	// Clip
	public ZUIScreen.ZUIClipType clipType = ZUIScreen.ZUIClipType.None;
	public Rect clipArea = new Rect();
	public Vector2 clipSoftness = Vector2.zero;

	// Constructor
	public ZUIScreenParameter() {
	}

	// (non-document)
	public ZUIScreenParameter Clone() {
		ZUIScreenParameter tClone = new ZUIScreenParameter();
		return this.Clone(tClone);
	}

	// (non-document)
	public ZUIScreenParameter Clone(ZUIScreenParameter tClone) {
		tClone.rootScreenSize = this.rootScreenSize;
		tClone.rootScreenRatio = this.rootScreenRatio;
		tClone.vx = this.vx;
		tClone.vy = this.vy;
		tClone.vw = this.vw;
		tClone.vh = this.vh;
		tClone.sx = this.sx;
		tClone.sy = this.sy;
		tClone.clipType = this.clipType;
		tClone.clipArea = this.clipArea;
		tClone.clipSoftness = this.clipSoftness;
		return tClone;
	}
}
