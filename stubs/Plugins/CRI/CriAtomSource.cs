// Stands in for CRI ADX2's CriAtomSource component: plays no sound, but its status runs
// Prep -> Playing -> PlayEnd as a cue would (a fixed length, or until stopped when looping).
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
		Error,
	}

	// 無音キューの長さ(秒)
	const float CueLength = 1f;

	public string cueSheet;
	public string cueName;
	public float volume = 1f;
	public float pitch;
	public bool loop;
	public bool use3dPositioning;
	public float pan3dAngle;
	public float pan3dDistance;

	Status mStatus = Status.Stop;
	bool mPaused;
	float mElapsed;

	public Status status
	{
		get { return mStatus; }
	}

	public void Play()
	{
		// A cue of a sheet that was never added cannot be played, as with the real library.
		if (!CriAtom.HasCueSheet(cueSheet) || string.IsNullOrEmpty(cueName))
		{
			mStatus = Status.Error;
			return;
		}
		mStatus = Status.Prep;
		mElapsed = 0f;
	}

	public void Stop()
	{
		mStatus = Status.Stop;
	}

	public void Pause(bool sw)
	{
		mPaused = sw;
	}

	public bool IsPaused()
	{
		return mPaused;
	}

	void Update()
	{
		if (mPaused)
		{
			return;
		}
		if (mStatus == Status.Prep)
		{
			// Preparation takes one frame.
			mStatus = Status.Playing;
		}
		else if (mStatus == Status.Playing && !loop)
		{
			mElapsed += Time.deltaTime;
			if (mElapsed >= CueLength)
			{
				mStatus = Status.PlayEnd;
			}
		}
	}
}
