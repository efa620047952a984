/*
 * Float tween for the lerp value, multiplied in by ZUIMotion for Relative places and replacing it
 * for Absolute ones. Each update eases ZUITween's 0–1 factor, or passes it to the primary delegate
 * when one is set, and interpolates from start to end.
 */
using System;
using UnityEngine;

[Serializable]
public class ZUITweenLerp : ZUITween {

	// Start
	public float start = 1.0f;

	// End
	public float end = 1.0f;

	// State
	public float state = 1.0f;

	// Constructor
	public ZUITweenLerp() {
	}

	// Set start
	public void SetStart(float tStart) {
		this.start = tStart;
	}

	// Set end
	public void SetEnd(float tEnd) {
		this.end = tEnd;
	}

	// (non-document)
	protected internal override void OnClear() {
		// Called by ZUITween.Clear for every tween, enabled or not, whereas Reset skips disabled
		// ones.
		this.state = this.start;
	}

	// (non-document)
	protected internal override void OnUpdate(float tFactor) {
		// Bezier
		float tT;
		if(this.onPrimaryCurveDelegate == null) {
			tT = ZUIEasing.GetCurve(tFactor, this.curve);
		} else {
			tT = this.onPrimaryCurveDelegate(tFactor);
		}

		// Diff
		this.state = (this.end - this.start) * tT + this.start;
	}

	// (non-document)
	protected internal override void OnReverse() {
		float tTemp = this.start;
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
			// The ends stay swapped until Play copies the template's values again, so Reset
			// afterwards uses the old end.
			float tTemp = this.start;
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
