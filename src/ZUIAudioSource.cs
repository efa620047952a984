using UnityEngine;

/// <summary>
/// One sound started by ZUIAudioManager: an AudioSource with its own volume (times the master
/// volume) and start delay. Nothing is heard, so the pan is not kept.
/// </summary>
public class ZUIAudioSource : MonoBehaviour
{
	private AudioSource mSource = null;
	private float mVolume = 1.0f;
	private float mDelay = 0.0f;
	private bool mStarted = false;

	public float volume
	{
		get { return mVolume; }
		set
		{
			mVolume = Mathf.Clamp01(value);
			if (mSource != null) mSource.volume = mVolume * ZUIAudioManager.masterVolume;
		}
	}

	internal void Setup(AudioClip tClip, bool tLoop, float tVolume, float tDelay)
	{
		mSource = gameObject.AddComponent<AudioSource>();
		mSource.clip = tClip;
		mSource.loop = tLoop;
		mDelay = tDelay;
		volume = tVolume;
		if (mDelay <= 0.0f) Begin();
	}

	private void Begin()
	{
		mStarted = true;
		mSource.Play();
	}

	public void Stop()
	{
		if (mSource != null) mSource.Stop();
		ZUIAudioManager.Remove(this);
		GameObject.Destroy(gameObject);
	}

	private void Update()
	{
		if (mSource == null) return;
		if (!mStarted)
		{
			mDelay -= Time.deltaTime;
			if (mDelay <= 0.0f) Begin();
			return;
		}
		if (!mSource.loop && !mSource.isPlaying)
		{
			Stop();
		}
	}
}
