using UnityEngine;

/// <summary>
/// A pausable stopwatch. It measures real time (mode 0) or scaled game time (any other mode).
/// </summary>
public class ZUITimer {

	// Mode (0 : Unscaled, 1 : Scaled)
	private int mMode;

	// Start flag
	private bool mStart;

	// Pause flag
	private bool mPause;

	// Start time
	private float mStartTime;

	// Total time
	private float mTotalTime;

	// Constructor
	public ZUITimer() {
	}

	// Start
	public float Start() {
		// With no argument the timer starts in mode 0, which measures real time and ignores
		// Time.timeScale.
		return Start(0);
	}

	// Start(Mode : 0 = Unscaled, 1 = Scaled)
	public float Start(int tMode) {
		// Save mode
		this.mMode = tMode;

		// Start timer
		this.mStart = true;

		// Not pause
		this.mPause = false;

		// Start time
		if(tMode == 0) {
			// Any mode other than 0 uses Time.time, so such a timer stops advancing while
			// timeScale is 0.
			this.mStartTime = Time.realtimeSinceStartup;
		} else {
			this.mStartTime = Time.time;
		}

		// Zero total time
		this.mTotalTime = 0;

		// (return) start time
		return 0;
	}

	// Stop
	public float Stop() {
		// Time
		float tTime = 0;

		// Stop timer
		if(this.mStart) {
			// The total is read before the flags are cleared, because GetTotal returns 0 once
			// mStart is false.
			tTime = this.GetTotal();
		}
		this.mPause = false;
		this.mStart = false;

		// (return) time
		return tTime;
	}

	// Pause
	public void Pause() {
		// Valid timer ?
		if(!this.mStart) {
			// Calling Pause before Start, or calling it twice, changes nothing.
			return;
		}

		// Pause valid ?
		if(this.mPause) {
			return;
		}

		// Save total time
		this.mTotalTime += this.GetDelta();

		// Pause
		this.mPause = true;
	}

	// Restart
	public void Restart() {
		// Valid timer ?
		if(!this.mStart) {
			// Restart only resumes a timer that was paused. It does nothing on a timer that is
			// running or was never started.
			return;
		}

		// Pause ?
		if(!this.mPause) {
			return;
		}

		// Start time
		if(mMode == 0) {
			// The base time is moved to now, so the paused interval is never counted.
			this.mStartTime = Time.realtimeSinceStartup;
		} else {
			this.mStartTime = Time.time;
		}

		// Clear pause flag
		this.mPause = false;
	}

	// Get delta time
	public float GetDelta() {
		// Valid timer ?
		if(!this.mStart) {
			return 0;
		}

		// Pause ?
		if(this.mPause) {
			return 0;
		}

		// Time
		float tTime;
		// Every call moves the base time to now. Each call returns only the time since the
		// previous call, so the returned deltas must be added up.
		if(mMode == 0) {
			// Unscaled
			tTime = Time.realtimeSinceStartup;
		} else {
			// Scaled
			tTime = Time.time;
		}

		// Reset (for first enable)
		if(tTime < mStartTime)
			mStartTime = tTime;

		// Delta time
		float tDeltaTime = tTime - this.mStartTime;

		// Re-Start time
		this.mStartTime = tTime;

		// (return) Delta time
		return tDeltaTime;
	}

	// Get total time
	public float GetTotal() {
		// Valid timer ?
		if(!this.mStart) {
			return 0;
		}

		// Pause ?
		if(this.mPause) {
			// (return) Total time
			return this.mTotalTime;
		} else {
			// Save total time
			this.mTotalTime += this.GetDelta();

			// (return) Total time
			return this.mTotalTime;
		}
	}

	// Get curve time
	public float GetCurve(float tFinalTime, ZUICurve tCurve) {
		// Valid ?
		if(!this.mStart || tFinalTime <= 0) {
			// A non-positive final time returns 0, which also avoids dividing by zero.
			return 0;
		}

		// Time
		float tTime = this.GetTotal() / tFinalTime;

		// Stop ?
		if(tTime > 1) {
			// The progress is clamped, so a total of 1.5 s against a final time of 1.0 s gives 1.
			tTime = 1;
		}

		// Easing
		return ZUIEasing.GetCurve(tTime, tCurve);
	}
}
