/*
 * Vector2 tween for size. ZUIMotion adds its state to the caller's size for Relative places, where
 * the zero defaults mean no change, and replaces it for Absolute places. With no delegates both
 * axes follow the preset curve; a primary delegate alone drives both axes; a secondary delegate
 * gives y its own curve.
 */
using System;
using UnityEngine;

[Serializable]
public class ZUITweenSize : ZUITween {

	// Start
	public Vector2 start = Vector2.zero;

	// End
	public Vector2 end = Vector2.zero;

	// State
	public Vector2 state = Vector2.zero;

	// Constructor
	public ZUITweenSize() {
	}

	// (non-document)
	protected internal override void OnClear() {
		this.state = this.start;
	}

	// (non-document)
	protected internal override void OnUpdate(float tFactor) {
		float tT;

		if(this.onPrimaryCurveDelegate == null && this.onSecondaryCurveDelegate == null) {
			tT = ZUIEasing.GetCurve(tFactor, this.curve);
			this.state = (this.end - this.start) * tT + this.start;	
		} else if(this.onSecondaryCurveDelegate == null) {
			tT = this.onPrimaryCurveDelegate(tFactor);
			// A delegate may return values outside 0–1, pushing state past start or end; nothing
			// here clamps it.
			this.state = (this.end - this.start) * tT + this.start;	
		} else {
			// Separate axis curves. A missing primary delegate leaves x on the preset curve.
			tT = this.onPrimaryCurveDelegate != null ? this.onPrimaryCurveDelegate(tFactor) : ZUIEasing.GetCurve(tFactor, this.curve);
			this.state.x = (this.end.x - this.start.x) * tT + this.start.x;
			tT = this.onSecondaryCurveDelegate(tFactor);
			this.state.y = (this.end.y - this.start.y) * tT + this.start.y;
		}
	}

	// (non-document)
	protected internal override void OnReverse() {
		Vector2 tTemp = this.start;
		this.start = this.end;
		this.end = tTemp;
	}

	// (non-document)
	protected internal void Stop(bool tAutoAllReverseAtFinish) {
		// Enabled ?
		if(!this.enabled) {
			return;
		}

		// Stop
		this.isStarted = false;
		// Only the flags are cleared; processTime and transitTime wait for Clear or Awake to reset
		// them.
		this.isEnded = false;

		// Auto reverse
		if(this.autoReverseAtFinish || tAutoAllReverseAtFinish) {
			Vector2 tTemp = this.start;
			this.start = this.end;
			this.end = tTemp;
		}
	}

	// (non-document)
	protected internal void Reset() {
		// Enabled ?
		if(!this.enabled) {
			return;
		}

		// Reset
		this.state = this.start;
	}
}
