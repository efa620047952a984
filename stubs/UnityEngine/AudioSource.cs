// Stand-in for the Unity engine: UnityEngine.AudioSource (plays nothing; "playing" lasts the clip's length by Time.time).
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		bool mPlaying;
		bool mPaused;
		float mStartTime;
		float mPausedAt;
		float mOneShotEnd;

		public AudioSource()
		{
			volume = 1f;
			pitch = 1f;
		}

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }

		float Duration
		{
			get
			{
				if (clip == null) return 0f;
				float p = Mathf.Abs(pitch);
				return p > 0f ? clip.length / p : float.PositiveInfinity;
			}
		}

		public bool isPlaying
		{
			get
			{
				// This stub times playback by Time.time, so the time scale stretches or halts it.
				// In Unity, clip playback runs on the audio clock and ignores Time.timeScale.
				float now = Time.time;
				if (now < mOneShotEnd) return true;
				if (!mPlaying || mPaused || clip == null) return false;
				if (loop) return true;
				if (now - mStartTime >= Duration)
				{
					mPlaying = false;
					return false;
				}
				return true;
			}
		}

		public void Play()
		{
			if (mPlaying && mPaused) mStartTime += Time.time - mPausedAt;
			else mStartTime = Time.time;
			mPlaying = true;
			mPaused = false;
		}

		public void Stop()
		{
			mPlaying = false;
			mPaused = false;
			mOneShotEnd = 0f;
		}

		// Pause keeps the position; Play after Pause resumes, as in Unity.
		public void Pause()
		{
			if (!mPlaying || mPaused) return;
			mPaused = true;
			mPausedAt = Time.time;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			mOneShotEnd = Mathf.Max(mOneShotEnd, Time.time + clip.length);
		}
	}
}
