/*
 * Plays one UI animation built from eight tweens (location, size, centre, scale, rotation, alpha,
 * gamma, lerp) plus motion-wide timing and finish options. Play copies a template motion's
 * settings into this instance and clears the tweens; the first UpdateState afterwards starts the
 * shared ZUITimer and wakes the tweens, and each later call advances them by one scaled time step.
 * UpdateState folds each enabled tween's state into values the caller passes by reference. Once no
 * enabled tween is still running, it stops them, optionally reverses, resets or deactivates the
 * view, and returns false with the next motion's name. PauseTimer and ReplayTimer freeze and
 * resume that one timer, so all tweens pause together.
 */
using UnityEngine;
using System;

[Serializable]
public class ZUIMotion : ScriptableObject {

	/// <summary>
	/// When above zero this replaces every tween's own delay; ZUITween.Update ignores both and uses
	/// zero when skipping.
	/// </summary>
	public float delay = 0.0f;
	/// <summary>
	/// When above zero this replaces every tween's own duration. A tween whose effective duration
	/// is zero never ends, so UpdateState keeps returning true.
	/// </summary>
	public float duration = 0.0f;
	/// <summary>
	/// Non-zero replaces each tween's repeat count, and zero keeps the tween's own. The count is
	/// extra cycles: 2 runs three cycles, and a negative count is never decremented, so that tween
	/// never ends.
	/// </summary>
	public int repeat = 0;
	/// <summary>
	/// True starts the timer in mode 0, reading Time.realtimeSinceStartup so Time.timeScale has no
	/// effect; false reads Time.time.
	/// </summary>
	public bool ignoreTimeScale = true;

	/// <summary>
	/// Play copies a template's tween settings into these objects field by field rather than
	/// sharing the template's tweens, so state and swapped ends here leave the template untouched;
	/// curve delegates are shared as references.
	/// </summary>
	public ZUITweenLocation location = null;
	public ZUITweenSize size = null;
	public ZUITweenCenter center = null;
	public ZUITweenScale scale = null;
	public ZUITweenRotation rotation = null;
	public ZUITweenAlpha alpha = null;
	public ZUITweenGamma gamma = null;
	public ZUITweenLerp lerp = null;

	/// <summary>
	/// These apply on top of each tween's own autoReverseAtRepeat and autoReverseAtFinish flags: if
	/// either the tween's flag or the motion's flag is true, start and end are swapped.
	/// </summary>
	public bool autoAllReverseAtRepeat = true;
	public bool autoAllReverseAtFinish = true;
	/// <summary>
	/// At finish, puts each enabled tween's state back at its start, which is read after any
	/// finish-time swap.
	/// </summary>
	public bool autoAllReset = false;
	/// <summary>
	/// At finish, deactivates the view passed to UpdateState when there is one.
	/// </summary>
	public bool autoAllDisable = false;

	/// <summary>
	/// Set by Play and cleared when UpdateState reports the finish; UpdateState itself does not
	/// read it.
	/// </summary>
	public bool isPlaying = false;

	/// <summary>
	/// Passed out through tMotionName on every UpdateState call.
	/// </summary>
	public string next = string.Empty;
	public bool autoDestroy = true;

	/// <summary>
	/// One timer drives all eight tweens, so pausing it freezes them together.
	/// </summary>
	private ZUITimer mTimer = new ZUITimer();
	/// <summary>
	/// False from Play until the first UpdateState, which then starts the timer and wakes the
	/// tweens.
	/// </summary>
	private bool mAwake = false;

	/// <summary>
	/// Creates default tween objects for any that are missing. Play relies on these being
	/// non-null.
	/// </summary>
	void Awake() {
		if (location == null) location = new ZUITweenLocation();
		if (size == null) size = new ZUITweenSize();
		if (center == null) center = new ZUITweenCenter();
		if (scale == null) scale = new ZUITweenScale();
		if (rotation == null) rotation = new ZUITweenRotation();
		if (alpha == null) alpha = new ZUITweenAlpha();
		if (gamma == null) gamma = new ZUITweenGamma();
		if (lerp == null) lerp = new ZUITweenLerp();
	}

	/// <summary>
	/// Needs non-null tweens on both motions, which Awake provides. Copying start and end each time
	/// means a run always begins from the template's values, even if an earlier run on this
	/// instance swapped its ends; calling it mid-run restarts the motion.
	/// </summary>
	public void Play(ZUIMotion tMotion) {
		this.name = tMotion.name;
		this.delay = tMotion.delay;
		this.duration = tMotion.duration;
		this.repeat = tMotion.repeat;
		this.ignoreTimeScale = tMotion.ignoreTimeScale;

		this.location.enabled = tMotion.location.enabled;
		this.location.place = tMotion.location.place;
		this.location.curve = tMotion.location.curve;
		this.location.delay = tMotion.location.delay;
		this.location.duration = tMotion.location.duration;
		this.location.repeat = tMotion.location.repeat;
		this.location.autoReverseAtRepeat = tMotion.location.autoReverseAtRepeat;
		this.location.autoReverseAtFinish = tMotion.location.autoReverseAtFinish;
		this.location.start = tMotion.location.start;
		this.location.end = tMotion.location.end;
		this.location.onPrimaryCurveDelegate = tMotion.location.onPrimaryCurveDelegate;
		this.location.onSecondaryCurveDelegate = tMotion.location.onSecondaryCurveDelegate;

		this.size.enabled = tMotion.size.enabled;
		this.size.place = tMotion.size.place;
		this.size.curve = tMotion.size.curve;
		this.size.delay = tMotion.size.delay;
		this.size.duration = tMotion.size.duration;
		this.size.repeat = tMotion.size.repeat;
		this.size.autoReverseAtRepeat = tMotion.size.autoReverseAtRepeat;
		this.size.autoReverseAtFinish = tMotion.size.autoReverseAtFinish;
		this.size.start = tMotion.size.start;
		this.size.end = tMotion.size.end;
		this.size.onPrimaryCurveDelegate = tMotion.size.onPrimaryCurveDelegate;
		this.size.onSecondaryCurveDelegate = tMotion.size.onSecondaryCurveDelegate;

		this.center.enabled = tMotion.center.enabled;
		this.center.place = tMotion.center.place;
		this.center.curve = tMotion.center.curve;
		this.center.delay = tMotion.center.delay;
		this.center.duration = tMotion.center.duration;
		this.center.repeat = tMotion.center.repeat;
		this.center.autoReverseAtRepeat = tMotion.center.autoReverseAtRepeat;
		this.center.autoReverseAtFinish = tMotion.center.autoReverseAtFinish;
		this.center.start = tMotion.center.start;
		this.center.end = tMotion.center.end;
		this.center.onPrimaryCurveDelegate = tMotion.center.onPrimaryCurveDelegate;
		this.center.onSecondaryCurveDelegate = tMotion.center.onSecondaryCurveDelegate;

		this.scale.enabled = tMotion.scale.enabled;
		this.scale.place = tMotion.scale.place;
		this.scale.curve = tMotion.scale.curve;
		this.scale.delay = tMotion.scale.delay;
		this.scale.duration = tMotion.scale.duration;
		this.scale.repeat = tMotion.scale.repeat;
		this.scale.autoReverseAtRepeat = tMotion.scale.autoReverseAtRepeat;
		this.scale.autoReverseAtFinish = tMotion.scale.autoReverseAtFinish;
		this.scale.start = tMotion.scale.start;
		this.scale.end = tMotion.scale.end;
		this.scale.onPrimaryCurveDelegate = tMotion.scale.onPrimaryCurveDelegate;
		this.scale.onSecondaryCurveDelegate = tMotion.scale.onSecondaryCurveDelegate;

		this.rotation.enabled = tMotion.rotation.enabled;
		this.rotation.place = tMotion.rotation.place;
		this.rotation.curve = tMotion.rotation.curve;
		this.rotation.delay = tMotion.rotation.delay;
		this.rotation.duration = tMotion.rotation.duration;
		this.rotation.repeat = tMotion.rotation.repeat;
		this.rotation.autoReverseAtRepeat = tMotion.rotation.autoReverseAtRepeat;
		this.rotation.autoReverseAtFinish = tMotion.rotation.autoReverseAtFinish;
		this.rotation.start = tMotion.rotation.start;
		this.rotation.end = tMotion.rotation.end;
		this.rotation.onPrimaryCurveDelegate = tMotion.rotation.onPrimaryCurveDelegate;
		this.rotation.onSecondaryCurveDelegate = tMotion.rotation.onSecondaryCurveDelegate;

		this.alpha.enabled = tMotion.alpha.enabled;
		this.alpha.place = tMotion.alpha.place;
		this.alpha.curve = tMotion.alpha.curve;
		this.alpha.delay = tMotion.alpha.delay;
		this.alpha.duration = tMotion.alpha.duration;
		this.alpha.repeat = tMotion.alpha.repeat;
		this.alpha.autoReverseAtRepeat = tMotion.alpha.autoReverseAtRepeat;
		this.alpha.autoReverseAtFinish = tMotion.alpha.autoReverseAtFinish;
		this.alpha.start = tMotion.alpha.start;
		this.alpha.end = tMotion.alpha.end;
		this.alpha.onPrimaryCurveDelegate = tMotion.alpha.onPrimaryCurveDelegate;
		this.alpha.onSecondaryCurveDelegate = tMotion.alpha.onSecondaryCurveDelegate;

		this.gamma.enabled = tMotion.gamma.enabled;
		this.gamma.place = tMotion.gamma.place;
		this.gamma.curve = tMotion.gamma.curve;
		this.gamma.delay = tMotion.gamma.delay;
		this.gamma.duration = tMotion.gamma.duration;
		this.gamma.repeat = tMotion.gamma.repeat;
		this.gamma.autoReverseAtRepeat = tMotion.gamma.autoReverseAtRepeat;
		this.gamma.autoReverseAtFinish = tMotion.gamma.autoReverseAtFinish;
		this.gamma.start = tMotion.gamma.start;
		this.gamma.end = tMotion.gamma.end;
		this.gamma.onPrimaryCurveDelegate = tMotion.gamma.onPrimaryCurveDelegate;
		this.gamma.onSecondaryCurveDelegate = tMotion.gamma.onSecondaryCurveDelegate;

		this.lerp.enabled = tMotion.lerp.enabled;
		this.lerp.place = tMotion.lerp.place;
		this.lerp.curve = tMotion.lerp.curve;
		this.lerp.delay = tMotion.lerp.delay;
		this.lerp.duration = tMotion.lerp.duration;
		this.lerp.repeat = tMotion.lerp.repeat;
		this.lerp.autoReverseAtRepeat = tMotion.lerp.autoReverseAtRepeat;
		this.lerp.autoReverseAtFinish = tMotion.lerp.autoReverseAtFinish;
		this.lerp.start = tMotion.lerp.start;
		this.lerp.end = tMotion.lerp.end;
		this.lerp.onPrimaryCurveDelegate = tMotion.lerp.onPrimaryCurveDelegate;
		this.lerp.onSecondaryCurveDelegate = tMotion.lerp.onSecondaryCurveDelegate;

		this.autoAllReverseAtRepeat = tMotion.autoAllReverseAtRepeat;
		this.autoAllReverseAtFinish = tMotion.autoAllReverseAtFinish;
		this.autoAllReset = tMotion.autoAllReset;
		this.autoAllDisable = tMotion.autoAllDisable;

		this.next = tMotion.next;

		// Deferring the timer start to the first UpdateState means the time between Play and that
		// update is not counted.
		this.mAwake = false;
		// Clear resets every tween, enabled or not, and sets its state to start, so state read
		// before the first update holds the start values.
		this.location.Clear();
		this.size.Clear();
		this.center.Clear();
		this.scale.Clear();
		this.rotation.Clear();
		this.alpha.Clear ();
		this.gamma.Clear ();
		this.lerp.Clear ();
		this.isPlaying = true;
	}

	/// <summary>
	/// Advances every enabled tween by this frame's time and applies it to the values the view is
	/// drawn with. Relative adds (location, size, centre, rotation) or multiplies (scale, alpha,
	/// gamma, lerp); Absolute replaces. The AndReplace places also write the result into the view,
	/// Absolute every frame and Relative once when the tween ends, so it stays after the motion.
	/// Returns false once every tween has ended; tMotionName then names the motion to play next.
	/// </summary>
	internal bool UpdateState(ZUIView tView, ZUITransition tTransition, ref Vector2 rLocation, ref Vector2 rSize, ref Vector2 rCenter, ref Vector3 rScale, ref float rRotation, ref float rAlpha, ref float rGamma, ref float rLerp, out string tMotionName, bool tSkip) {
		// Set before anything else on every call, so callers should act on it only when the method
		// returns false.
		tMotionName = next;
		if (!mAwake) {
			mAwake = true;
			mTimer.Start(ignoreTimeScale ? 0 : 1);
			location.Awake();
			size.Awake();
			center.Awake();
			scale.Awake();
			rotation.Awake();
			alpha.Awake();
			gamma.Awake();
			lerp.Awake();
		}
		// Example: a timer delta of 0.02 s, transition scale 0.5 and view screen scale 2 give
		// tDelta 0.02. On the first call after Play the timer has just started, so the delta is
		// close to zero.
		float tDelta = mTimer.GetDelta() * tTransition.mTimeScale;
		if (tView != null) {
			tDelta *= tView.GetScreenTimeScale();
		}

		// Stays false unless some enabled tween has not ended; disabled tweens make Update return
		// false and add nothing.
		bool tPlaying = false;
		// Each tween's Update resets this first, so after a call it is true only if that tween
		// ended on that very call.
		bool tFinished = false;
		if (location.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!location.isEnded) tPlaying = true;
			// Absolute places replace the caller's value every frame; AbsoluteAndReplace also
			// writes the same value into the view.
			if (location.place == ZUIPlace.Absolute || location.place == ZUIPlace.AbsoluteAndReplace) {
				rLocation = location.state;
				if (location.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.location = location.state;
			} else if (location.place == ZUIPlace.Relative || !location.isEnded || tFinished) {
				// A Relative tween keeps adding its state even after it ends, while others still
				// run. A RelativeAndReplace tween adds only until it ends, and on the ending call
				// also adds its final state to the view once. Example: view at (100,0), tween ends
				// at (50,0): on that call the view becomes (150,0), and later calls add nothing.
				rLocation += location.state;
				if (tFinished && location.place == ZUIPlace.RelativeAndReplace && tView != null) tView.location += location.state;
			}
		}
		if (size.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!size.isEnded) tPlaying = true;
			if (size.place == ZUIPlace.Absolute || size.place == ZUIPlace.AbsoluteAndReplace) {
				rSize = size.state;
				if (size.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.size = size.state;
			} else if (size.place == ZUIPlace.Relative || !size.isEnded || tFinished) {
				rSize += size.state;
				if (tFinished && size.place == ZUIPlace.RelativeAndReplace && tView != null) tView.size += size.state;
			}
		}
		if (center.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!center.isEnded) tPlaying = true;
			if (center.place == ZUIPlace.Absolute || center.place == ZUIPlace.AbsoluteAndReplace) {
				rCenter = center.state;
				if (center.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.center = center.state;
			} else if (center.place == ZUIPlace.Relative || !center.isEnded || tFinished) {
				rCenter += center.state;
				if (tFinished && center.place == ZUIPlace.RelativeAndReplace && tView != null) tView.center += center.state;
			}
		}
		if (scale.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!scale.isEnded) tPlaying = true;
			if (scale.place == ZUIPlace.Absolute || scale.place == ZUIPlace.AbsoluteAndReplace) {
				// Only x and y are animated; z is kept from the caller's value or the view.
				rScale = new Vector3(scale.state.x, scale.state.y, rScale.z);
				if (scale.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.scale = new Vector3(scale.state.x, scale.state.y, tView.scale.z);
			} else if (scale.place == ZUIPlace.Relative || !scale.isEnded || tFinished) {
				// Relative scale multiplies: a base of (2,2,1) with state (0.5,1) gives (1,2,1).
				rScale = new Vector3(rScale.x * scale.state.x, rScale.y * scale.state.y, rScale.z);
				if (tFinished && scale.place == ZUIPlace.RelativeAndReplace && tView != null) tView.scale = new Vector3(tView.scale.x * scale.state.x, tView.scale.y * scale.state.y, tView.scale.z);
			}
		}
		if (rotation.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!rotation.isEnded) tPlaying = true;
			if (rotation.place == ZUIPlace.Absolute || rotation.place == ZUIPlace.AbsoluteAndReplace) {
				rRotation = rotation.state;
				if (rotation.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.rotation = rotation.state;
			} else if (rotation.place == ZUIPlace.Relative || !rotation.isEnded || tFinished) {
				rRotation += rotation.state;
				if (tFinished && rotation.place == ZUIPlace.RelativeAndReplace && tView != null) tView.rotation += rotation.state;
			}
		}
		if (alpha.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!alpha.isEnded) tPlaying = true;
			if (alpha.place == ZUIPlace.Absolute || alpha.place == ZUIPlace.AbsoluteAndReplace) {
				rAlpha = alpha.state;
				if (alpha.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.alpha = alpha.state;
			} else if (alpha.place == ZUIPlace.Relative || !alpha.isEnded || tFinished) {
				// Alpha, gamma and lerp combine by multiplying, so a base of 0.8 with state 0.5
				// gives 0.4.
				rAlpha *= alpha.state;
				if (tFinished && alpha.place == ZUIPlace.RelativeAndReplace && tView != null) tView.alpha *= alpha.state;
			}
		}
		if (gamma.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!gamma.isEnded) tPlaying = true;
			if (gamma.place == ZUIPlace.Absolute || gamma.place == ZUIPlace.AbsoluteAndReplace) {
				rGamma = gamma.state;
				if (gamma.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.gamma = gamma.state;
			} else if (gamma.place == ZUIPlace.Relative || !gamma.isEnded || tFinished) {
				rGamma *= gamma.state;
				if (tFinished && gamma.place == ZUIPlace.RelativeAndReplace && tView != null) tView.gamma *= gamma.state;
			}
		}
		if (lerp.Update(this, tDelta, ref tFinished, tSkip)) {
			if (!lerp.isEnded) tPlaying = true;
			if (lerp.place == ZUIPlace.Absolute || lerp.place == ZUIPlace.AbsoluteAndReplace) {
				rLerp = lerp.state;
				if (lerp.place == ZUIPlace.AbsoluteAndReplace && tView != null) tView.lerp = lerp.state;
			} else if (lerp.place == ZUIPlace.Relative || !lerp.isEnded || tFinished) {
				rLerp *= lerp.state;
				if (tFinished && lerp.place == ZUIPlace.RelativeAndReplace && tView != null) tView.lerp *= lerp.state;
			}
		}
		if (tPlaying) {
			return true;
		}

		// Finish: every tween stops (and swaps its ends when reversing at finish is on).
		location.Stop(autoAllReverseAtFinish);
		size.Stop(autoAllReverseAtFinish);
		center.Stop(autoAllReverseAtFinish);
		scale.Stop(autoAllReverseAtFinish);
		rotation.Stop(autoAllReverseAtFinish);
		alpha.Stop(autoAllReverseAtFinish);
		gamma.Stop(autoAllReverseAtFinish);
		lerp.Stop(autoAllReverseAtFinish);
		// Reset runs after Stop's swap, so with finish reversal on, the state lands on the value
		// the tween finished at. Example: alpha from 0 to 1 with reversal gives state 1; without
		// reversal it gives 0.
		if (autoAllReset) {
			location.Reset();
			size.Reset();
			center.Reset();
			scale.Reset();
			rotation.Reset();
			alpha.Reset();
			gamma.Reset();
			lerp.Reset();
		}
		if (autoAllDisable && tView != null) {
			tView.SetActive(false);
		}
		// Stopping the timer makes GetDelta return zero until the next Play and UpdateState start
		// it again.
		mTimer.Stop();
		isPlaying = false;
		return false;
	}

	/// <summary>
	/// Banks the elapsed time and makes GetDelta return zero, freezing every tween; it does nothing
	/// if the timer is not running or already paused.
	/// </summary>
	public void PauseTimer() {
		mTimer.Pause();
	}

	/// <summary>
	/// Acts only while paused: it resets the reference time so the paused span is not counted, then
	/// resumes deltas.
	/// </summary>
	public void ReplayTimer() {
		mTimer.Restart();
	}
}
