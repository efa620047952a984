using System;
using UnityEngine;

[Serializable]
public class ZUITween {

	// (non-document) Enabled Flag
	public bool enabled = false;

	// (non-document) Place
	public ZUIPlace place;

	// (non-document) Delay Time [sec]
	public float delay = 0.0f;

	// (non-document) Duration Time [sec]
	public float duration = 0.0f;

	// (non-document) Repeat Time
	public int repeat = 0;

	// (non-document) Curve
	public ZUICurve curve;

	// (non-document) Auto Reverse in every Repeat
	public bool autoReverseAtRepeat;

	// (non-document) Auto Reverse at Finish
	public bool autoReverseAtFinish;

	// (non-document) Curve Delegate
	public delegate float OnCurveDelegate(float tFactor);
	private OnCurveDelegate mOnPrimaryCurveDelegate = null;
	private OnCurveDelegate mOnSecondaryCurveDelegate = null;

	// (non-document) Start Flag
	public bool isStarted = false;

	// (non-document) End Flag
	public bool isEnded = false;

	// (non-document) Count
	public int count = 0;

	// (non-document) Process time
	public float processTime = 0f;

	// (non-document) Transit time
	public float transitTime = 0f;

	// (non-document) Factor
	public float factor = 0f;

	public OnCurveDelegate onPrimaryCurveDelegate {
		set { mOnPrimaryCurveDelegate = value; }
		get { return mOnPrimaryCurveDelegate; }
	}

	public OnCurveDelegate onSecondaryCurveDelegate {
		set { mOnSecondaryCurveDelegate = value; }
		get { return mOnSecondaryCurveDelegate; }
	}

	// Constructor
	public ZUITween() {
	}

	// Set
	public void SetOnCurveDelegate(ZUITween.OnCurveDelegate tOnCurveDelegate) {
		this.onPrimaryCurveDelegate = tOnCurveDelegate;
		this.onSecondaryCurveDelegate = null;
	}

	public void SetOnCurveDelegate(ZUITween.OnCurveDelegate tOnPrimaryCurveDelegate, ZUITween.OnCurveDelegate tOnSecondaryCurveDelegate) {
		this.onPrimaryCurveDelegate = tOnPrimaryCurveDelegate;
		this.onSecondaryCurveDelegate = tOnSecondaryCurveDelegate;
	}

	// (non-document)
	internal void Clear() {
		this.isStarted = false;
		this.isEnded = false;
		this.processTime = 0;
		this.transitTime = 0;
		this.factor = 0;
		this.OnClear();
	}
	protected internal virtual void OnClear() {
	}

	// (non-document)
	internal void Awake() {
		if(!enabled) {
			return;
		}
		this.isStarted = false;
		this.isEnded = false;
		this.processTime = 0;
		this.transitTime = 0;
		this.factor = 0;
		this.OnAwake();
	}
	protected internal virtual void OnAwake() {
	}

	// (non-document)
	internal bool Update(ZUIMotion tMotion, float tDeltaTime, ref bool tFinished, bool tSkip) {
		// Not finish yet
		tFinished = false;

		// Not enabled ?
		if(!enabled) {
			return false;
		}

		// Delay Time
		float tDelay = this.delay;
		// A motion-level delay replaces the tween's delay only when it is above zero. Skipping
		// forces the delay to 0.
		if(!tSkip) {
			if(tMotion.delay > 0) {
				tDelay = tMotion.delay;
			}
		} else {
			tDelay = 0;
		}

		// Duration Time
		float tDuration = this.duration;
		if(tMotion.duration > 0) {
			tDuration = tMotion.duration;
		}

		// Repeat Time
		int tRepeat = this.repeat;
		// The motion's repeat wins whenever it is non-zero, so a negative motion repeat also
		// replaces the tween's repeat.
		if(tMotion.repeat != 0) {
			tRepeat = tMotion.repeat;
		}

		// Process 1
		if(!this.isStarted && !this.isEnded) {
			if(tDelay <= 0) {
				// Start
				this.isStarted = true;
				this.transitTime = 0;
				// count holds the passes still to run after this one. A negative count never
				// reaches 0, so that tween repeats forever.
				this.count = tRepeat;
			} else {
				// Process time
				processTime += tDeltaTime;

				// Transit time
				if(this.processTime >= tDelay) {
					// Start
					this.isStarted = true;
					// Time that runs past the delay carries over. Example: a delay of 0.5 with
					// processTime at 0.55 starts at a transit of 0.05.
					this.transitTime = this.processTime - tDelay;
					this.count = tRepeat;
				} else {
					this.transitTime = 0;
				}
			}
		}

		// Process 2
		if(this.isStarted && !this.isEnded) {
			// Process/Transit time
			if(!tSkip) {
				this.processTime += tDeltaTime;
				this.transitTime += tDeltaTime;
			} else {
				// Skipping jumps straight to the end, so the tween finishes on this call once
				// count is 0.
				this.processTime = tDuration;
				this.transitTime = tDuration;
			}

			// Check
			if(this.transitTime >= tDuration && tDuration > 0) {
				if(this.count == 0) {
					// Stop
					this.transitTime = tDuration;
					this.isEnded = true;

					// Finish
					tFinished = true;
				} else {
					// Auto reverse
					if(this.autoReverseAtRepeat || tMotion.autoAllReverseAtRepeat) {
						this.OnReverse();
					}

					// Retransit time
					this.transitTime = this.transitTime % tDuration;

					// Decrement count
					if(this.count > 0) {
						--this.count;
					}
				}
			}
		}

		// Factor
		if(tDuration > 0) {
			// The factor is clamped to 0..1 before the easing curve is applied.
			this.factor = this.transitTime / tDuration;
			if(factor > 1) {
				this.factor = 1;
			}
		} else {
			this.factor = 0;
		}

		// Update
		this.OnUpdate(this.factor);
		return true;
	}
	protected internal virtual void OnUpdate(float tFactor) {
	}

	// (non-document)
	protected internal virtual void OnReverse() {
	}

}
