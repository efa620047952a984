/*
 * Vector2 tween for the centre value, added to the caller's value by ZUIMotion for Relative places
 * and written over it for Absolute ones. OnUpdate picks one of three paths: the preset curve for
 * both axes, the primary delegate for both, or a separate curve per axis when a secondary delegate
 * exists.
 */
using System;
using UnityEngine;

[Serializable]
public class ZUITweenCenter : ZUITween {

	// Start
	public Vector2 start = Vector2.zero;

	// End
	public Vector2 end = Vector2.zero;

	// State
	public Vector2 state = Vector2.zero;

	// Constructor
	public ZUITweenCenter() {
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
			this.state = (this.end - this.start) * tT + this.start;	
		} else {
			// A secondary delegate set without a primary one leaves x on the preset curve.
			tT = this.onPrimaryCurveDelegate != null ? this.onPrimaryCurveDelegate(tFactor) : ZUIEasing.GetCurve(tFactor, this.curve);
			// Example: start (0,0), end (100,50), a primary returning 0.5 and a secondary
			// returning 1 give state (50,50).
			this.state.x = (this.end.x - this.start.x) * tT + this.start.x;
			tT = this.onSecondaryCurveDelegate(tFactor);
			this.state.y = (this.end.y - this.start.y) * tT + this.start.y;
		}
	}

	// (non-document)
	protected internal override void OnReverse() {
		// Called by ZUITween.Update at each repeat when autoReverseAtRepeat or the motion's
		// matching flag is set; the leftover time carries into the next cycle.
		Vector2 tTemp = this.start;
		this.start = this.end;
		this.end = tTemp;
	}

	// Stop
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
			Vector2 tTemp = this.start;
			this.start = this.end;
			this.end = tTemp;
		}
	}

	// Reset
	protected internal void Reset() {
		// Enabled ?
		if(!this.enabled) {
			return;
		}

		// Reset
		this.state = this.start;
	}
}
