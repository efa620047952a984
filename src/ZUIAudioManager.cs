using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays ZUI sound clips. Each Play makes a ZUIAudioSource under the manager's object; the master
/// volume scales every source.
/// </summary>
public class ZUIAudioManager : MonoBehaviour
{
	private static ZUIAudioManager mInstance = null;
	private static float mMasterVolume = 1.0f;
	private List<ZUIAudioSource> mSourceList = new List<ZUIAudioSource>();

	public static float masterVolume { get { return mMasterVolume; } }

	/// <summary>
	/// Reuses the manager already in the scene before making a new one.
	/// </summary>
	public static ZUIAudioManager Create()
	{
		if (mInstance != null) return mInstance;
		mInstance = FindObjectOfType(typeof(ZUIAudioManager)) as ZUIAudioManager;
		if (mInstance == null)
		{
			GameObject tObject = new GameObject("AudioManager");
			mInstance = tObject.AddComponent<ZUIAudioManager>();
		}
		return mInstance;
	}

	public static ZUIAudioSource Play(string tPath)
	{
		AudioClip tClip = Resources.Load(tPath, typeof(AudioClip)) as AudioClip;
		return Play(tClip, false, 1.0f, 0.0f, 0.0f);
	}

	public static ZUIAudioSource Play(AudioClip tClip, bool tLoop)
	{
		return Play(tClip, tLoop, 1.0f, 0.0f, 0.0f);
	}

	public static ZUIAudioSource Play(AudioClip tClip, bool tLoop, float tVolume)
	{
		return Play(tClip, tLoop, tVolume, 0.0f, 0.0f);
	}

	/// <summary>
	/// Starts tClip after tDelay seconds. A clip that does not loop removes its source when done.
	/// Returns null without a clip.
	/// </summary>
	public static ZUIAudioSource Play(AudioClip tClip, bool tLoop, float tVolume, float tDelay, float tPan)
	{
		if (tClip == null) return null;
		ZUIAudioManager tManager = Create();
		GameObject tObject = new GameObject("AudioSource " + tClip.name);
		tObject.transform.parent = tManager.transform;
		ZUIAudioSource tSource = tObject.AddComponent<ZUIAudioSource>();
		tSource.Setup(tClip, tLoop, tVolume, tDelay);
		tManager.mSourceList.Add(tSource);
		return tSource;
	}

	public static void StopAll()
	{
		if (mInstance == null) return;
		for (int i = 0; i < mInstance.mSourceList.Count; i++)
		{
			if (mInstance.mSourceList[i] != null) mInstance.mSourceList[i].Stop();
		}
		mInstance.mSourceList.Clear();
	}

	public static void SetMasterVolume(float tVolume)
	{
		mMasterVolume = Mathf.Clamp01(tVolume);
		if (mInstance == null) return;
		for (int i = 0; i < mInstance.mSourceList.Count; i++)
		{
			if (mInstance.mSourceList[i] != null) mInstance.mSourceList[i].volume = mInstance.mSourceList[i].volume;
		}
	}

	internal static void Remove(ZUIAudioSource tSource)
	{
		if (mInstance != null) mInstance.mSourceList.Remove(tSource);
	}

	private void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}
}
