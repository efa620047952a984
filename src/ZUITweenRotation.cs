/*
 * Float tween for rotation. ZUIMotion adds its state to the caller's rotation for Relative places,
 * so the default of 0 for start, end and state means no change; Absolute places replace it.
 * Updates ease the factor, using the preset curve unless a primary delegate is set, and
 * interpolate from start to end.
 */
using System;
using UnityEngine;

[Serializable]
public class ZUITweenRotation : ZUITween {

	// Start
	public float start = 0.0f;

	// End
	public float end = 0.0f;

	// State
	public float state = 0.0f;

	// Constructor
	public ZUITweenRotation() {
	}

	// (non-document)
	protected internal override void OnClear() {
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
			// Example: 0 to 90 with finish reversal is left as 90 to 0 until Play copies the
			// template's ends again.
			float tTemp = this.start;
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
