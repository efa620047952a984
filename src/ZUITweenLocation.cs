/*
 * Vector2 tween for location, added to the caller's value by ZUIMotion for Relative places and
 * written over it for Absolute ones. The single-value SetStart and SetEnd put the same number on
 * both axes. Each update eases ZUITween's factor and interpolates from start to end, either with
 * one curve for both axes or, when a secondary delegate is set, with separate curves for x and y.
 */
using System;
using UnityEngine;

[Serializable]
public class ZUITweenLocation : ZUITween {

	// Start
	public Vector2 start = Vector2.zero;

	// End
	public Vector2 end = Vector2.zero;

	// State
	public Vector2 state = Vector2.zero;

	// Constructor
	public ZUITweenLocation() {
	}

	// Set start
	public void SetStart(float tStart) {
		// Example: SetStart(10) gives (10,10).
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
			// Example: start (0,0), end (200,100) and an eased value of 0.25 give (50,25).
			this.state = (this.end - this.start) * tT + this.start;	
		} else if(this.onSecondaryCurveDelegate == null) {
			tT = this.onPrimaryCurveDelegate(tFactor);
			this.state = (this.end - this.start) * tT + this.start;	
		} else {
			// Separate curves for x and y. A missing primary delegate falls back to the preset curve.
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
		// Runs when a repeat wraps and either reversal flag is on; the time left over after the
		// wrap carries into the reversed cycle.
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
