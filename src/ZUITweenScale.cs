/*
 * Vector2 tween for the x and y scale factors. ZUIMotion multiplies its state into the caller's
 * scale for Relative places, so the defaults of (1,1) leave it unchanged, and copies it for
 * Absolute places while keeping z. SetStart and SetEnd accept one value for both axes or one per
 * axis. Curves follow the preset or the primary delegate on both axes, or the primary and
 * secondary delegates per axis.
 */
using System;
using UnityEngine;

[Serializable]
public class ZUITweenScale: ZUITween {

	// Start
	public Vector2 start = Vector2.one;

	// End
	public Vector2 end = Vector2.one;

	// State
	public Vector2 state = Vector2.one;

	// Constructor
	public ZUITweenScale() {
	}

	// Set start
	public void SetStart(float tStart) {
		this.start = new Vector2(tStart, tStart);
	}

	// Set start
	public void SetStart(float tStartX, float tStartY) {
		this.start = new Vector2(tStartX, tStartY);
	}

	// Set end
	public void SetEnd(float tEnd) {
		this.end = new Vector2(tEnd, tEnd);
	}

	// Set end
	public void SetEnd(float tEndX, float tEndY) {
		this.end = new Vector2(tEndX, tEndY);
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
			// Example: start (1,1), end (2,0.5) and an eased value of 0.5 give (1.5,0.75).
			this.state = (this.end - this.start) * tT + this.start;	
		} else if(this.onSecondaryCurveDelegate == null) {
			tT = this.onPrimaryCurveDelegate(tFactor);
			this.state = (this.end - this.start) * tT + this.start;	
		} else {
			// Independent x and y curves. A missing primary delegate leaves x on the preset curve.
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
		this.isEnded = false;

		// Auto reverse
		if(this.autoReverseAtFinish || tAutoAllReverseAtFinish) {
			// With finish reversal on, a 1 to 2 scale-up is left as 2 to 1 until Play copies the
			// template's values again.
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
