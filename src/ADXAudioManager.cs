/*
 * Runs a single manager component that loads a CriAtom configuration and cue sheets, hands out up
 * to 32 reusable playback channels, and controls them one at a time or by tag. Each static entry
 * point fetches the instance through Get and forwards to a Primitive method, returning false or
 * null when there is no instance, so Create must run first. Channels are ADXAudioSource wrappers
 * around CriAtomSource components added to the manager's GameObject. Fades live in two
 * dictionaries keyed by channel. Update advances them against real time, and the pause, replay,
 * stop and focus paths rebase or drop those entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ADXAudioManager: MonoBehaviour {
	/// <summary>
	/// Cap on channels: GetPrimitiveSource returns null rather than creating a 33rd CriAtomSource.
	/// </summary>
	private const int mMaxChannel = 32;
	/// <summary>
	/// Set by Awake and cleared by Delete or OnDestroy; Get returns it as is, so every static call
	/// fails quietly until Create has run.
	/// </summary>
	private static ADXAudioManager mInstance = null;
	
	/// <summary>
	/// Names of cue sheets added through AddCueSheet, kept so DeleteAtom can remove them all on
	/// teardown.
	/// </summary>
	private List<string> mSheetNameList = new List<string>();
	private List<ADXAudioSource> mSourceList = new List<ADXAudioSource>();
	/// <summary>
	/// Currently registered configuration; non-empty means UnregisterAcf must be called before
	/// another one is registered.
	/// </summary>
	private string mACF;
	/// <summary>
	/// Fade-in entries. PlayFade and StopFade each call RemoveFadeList before adding, so a channel
	/// sits in at most one of this and mFadeStopList.
	/// </summary>
	private Dictionary<ADXAudioSource, ADXFadeEffect> mFadePlayList = new Dictionary<ADXAudioSource, ADXFadeEffect>();
	/// <summary>
	/// Fade-out entries; when one finishes, ProcessFade stops the channel and calls its delegate.
	/// </summary>
	private Dictionary<ADXAudioSource, ADXFadeEffect> mFadeStopList = new Dictionary<ADXAudioSource, ADXFadeEffect>();
	/// <summary>
	/// Kept in 0..1 by SetMasterVolume and reapplied to bus 0 when the global mute is lifted.
	/// </summary>
	private float mMasterVolume = 1.0f;
	private bool mMute;
	/// <summary>
	/// Tags muted through MuteWithTag; a later Play or PlayFade with one of these tags starts
	/// muted.
	/// </summary>
	private List<string> mMuteList = new List<string>();
	/// <summary>
	/// When true, focus and app-pause events leave every channel playing.
	/// </summary>
	public bool runInBackground = false;
	
	public List<ADXAudioSource> sourceList{
		get { return mSourceList; }
	}
    /// <summary>
    /// One linear ramp from baseVolume to volume that starts at baseTime (real seconds) and lasts
    /// duration seconds.
    /// </summary>
    public class ADXFadeEffect
    {
        public float baseVolume;
        public float volume;
        public float baseTime;
        public float duration;
        public delegate void OnStopDelegate(ADXAudioSource tAudioSoirce);
        public OnStopDelegate onStopDelegate;
    }
	
	/// <summary>
	/// Returns the existing manager if any, else reuses one found in the scene, else adds one to a
	/// GameObject found or created by a fixed name along with a CriAtom component. AddComponent
	/// runs Awake at once, which also sets mInstance.
	/// </summary>
	static public ADXAudioManager Create()
	{
		if(mInstance != null) { return mInstance; }
	
		mInstance = FindObjectOfType(typeof(ADXAudioManager)) as ADXAudioManager;
		if(mInstance == null) {
			
			GameObject tGObj = GameObject.Find("CRIWARE");
			if(tGObj == null) {
				tGObj = new GameObject("CRIWARE");
			}
			mInstance = tGObj.AddComponent<ADXAudioManager>();
			tGObj.AddComponent<CriAtom>();
		}
		
		return mInstance;
	}
	
	static public bool AddAcf(string tACF)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.AddAcfPrimitive(tACF);
	}
	
	/// <summary>
	/// Only one configuration is kept, so any previous one is unregistered first. A null or empty
	/// argument just clears it and still returns true.
	/// </summary>
	public bool AddAcfPrimitive(string tACF)
	{
		//清除原有
		RemoveAcfPrimitive();
		
		if(!string.IsNullOrEmpty(tACF)) {
			Debug.Log("設定ACF:" + tACF);
			CriAtomEx.RegisterAcf(null, tACF);
			mACF = tACF;
		}
		
		return true;
	}
	
	static public bool RemoveAcf()
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.RemoveAcfPrimitive();
	}
	
	public bool RemoveAcfPrimitive()
	{
		if(!string.IsNullOrEmpty(mACF)) {
			CriAtomEx.UnregisterAcf();
			mACF = null;
		}
		return true;
	}
	
	static public bool AddCueSheet(string tSheetName, string tACB, string tAWB)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.AddCueSheetPrimitive(tSheetName, tACB, tAWB);
	}
	
	/// <summary>
	/// Needs a name and at least one of the two data paths. A name added twice is listed twice, and
	/// each RemoveCueSheet call drops one entry.
	/// </summary>
	private bool AddCueSheetPrimitive(string tSheetName, string tACB, string tAWB)
	{
		if(string.IsNullOrEmpty(tSheetName)) { return false; }
		if(tACB==null && tAWB==null) { return false; }

		CriAtom.AddCueSheet(tSheetName, tACB, tAWB);
		mSheetNameList.Add(tSheetName);
		
		return true;
	}
	
	static public bool RemoveCueSheet(string tSheetName)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.RemoveCueSheetPrimitive(tSheetName);
	}
	
	private bool RemoveCueSheetPrimitive(string tSheetName)
	{
		if(string.IsNullOrEmpty(tSheetName)) { return false; }
		// Only sheets added through this manager can be removed here.
		if(!mSheetNameList.Contains(tSheetName)) { return false; }
		
		CriAtom.RemoveCueSheet(tSheetName);
		mSheetNameList.Remove(tSheetName);
		
		return true;
	}

	static public ADXAudioManager Get() 
	{
		return mInstance;
	}
	
	/// <summary>
	/// Removes cue sheets last-added first, then unregisters the configuration; after this both
	/// lists are empty, so a second call does nothing.
	/// </summary>
	private void DeleteAtom()
	{
		//CueSheet
		int tCount = mSheetNameList.Count;
		if(tCount > 0) {
			for(int i = tCount-1; i >= 0; --i) {
				CriAtom.RemoveCueSheet(mSheetNameList[i]);
			}
			mSheetNameList.Clear();
		}
		
		//ACF
		if(!string.IsNullOrEmpty(mACF)) {
			CriAtomEx.UnregisterAcf();
			mACF = null; 
		}
	}

	/// <summary>
	/// Stops and destroys every channel before releasing sheets and the configuration. Destroy is
	/// deferred and not allowed outside play mode, hence DestroyImmediate there.
	/// </summary>
	static public void Delete()
	{
		if(mInstance != null) {
			
			ClearAll();
			
			mInstance.DeleteAtom();
			
			if(Application.isPlaying)
				Destroy(mInstance.gameObject);
			else
				DestroyImmediate(mInstance.gameObject);
			
			// Cleared so the later OnDestroy finds no instance and does not repeat DeleteAtom.
			mInstance = null;
		}
	}

	private void Awake()
	{
		// Runs for any new manager, so the last one to wake becomes the instance.
		mInstance = this;
		
		// Keeps the manager, its channels and fades alive across scene loads.
		DontDestroyOnLoad(gameObject);
		gameObject.transform.localPosition = Vector3.zero;
		
		mSourceList.Clear();
		mMuteList.Clear();
		
		mFadePlayList.Clear();
		mFadeStopList.Clear();
	}

	private void Update()
	{
		// Fades are driven only from here, so they advance only while this component updates.
		ProcessFade();
	}

	void OnDestroy()
	{
		if(mInstance != null) {
			
			mInstance.DeleteAtom();
			mInstance = null;
		}
		
	}

	static public ADXAudioSource GetSource()
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.GetPrimitiveSource();
	}

	/// <summary>
	/// Takes the first channel that is neither playing, paused nor busy. Busy covers channels
	/// mid-fade, so a fading channel is never handed out twice.
	/// </summary>
	protected ADXAudioSource GetPrimitiveSource()
	{
		//查找空闲的
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			if(mSourceList[i] != null
			&& !mSourceList[i].IsPlaying()
			&& !mSourceList[i].IsPausing()
			&& !mSourceList[i].busy) {
				return mSourceList[i];
			}
		}
		
		//不够了
		if(tCount >= mMaxChannel) {
			return null;
		}
		
		//生成新的
		CriAtomSource tSource = gameObject.AddComponent<CriAtomSource>();
		ADXAudioSource tAudioSource = new ADXAudioSource(tSource);
		mSourceList.Add(tAudioSource);
		return tAudioSource;
	}

	static public string[] GetUsedSource()
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.GetPrimitiveUsedSource();
	}
	
	/// <summary>
	/// Collects the path last played on each channel that is playing, paused or busy. Returns null
	/// instead of an empty array when none are.
	/// </summary>
	protected string[] GetPrimitiveUsedSource()
	{
		List<string> tPathList = new List<string>();
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
	
			if(mSourceList[i] != null
			&& (mSourceList[i].IsPlaying() || mSourceList[i].IsPausing() || mSourceList[i].busy) ) { 
				tPathList.Add(mSourceList[i].name); 
			}
		}
		if(tPathList.Count == 0) { return null; }
		
		return tPathList.ToArray();
	}

	static public ADXAudioSource Play(string tPath)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayPrimitive(tPath, false, 1.0f, 0f, 0f, null);
	}
	
	static public ADXAudioSource Play(string tPath, bool tLoop)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayPrimitive(tPath, tLoop, 1.0f, 0f, 0f, null);
	}
	
	static public ADXAudioSource Play(string tPath, bool tLoop, float tVolume)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayPrimitive(tPath, tLoop, tVolume, 0f, 0f, null);
	}
	
	static public ADXAudioSource Play(string tPath, bool tLoop, float tVolume, float tPan)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayPrimitive(tPath, tLoop, tVolume, tPan, 0f, null);
	}
	
	static public ADXAudioSource Play(string tPath, bool tLoop, float tVolume, float tPan, float tPitch)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayPrimitive(tPath, tLoop, tVolume, tPan, tPitch, null);
	}
	
	static public ADXAudioSource Play(string tPath, bool tLoop, float tVolume, float tPan, float tPitch, string tTag)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayPrimitive(tPath, tLoop, tVolume, tPan, tPitch, tTag);
	}
	
	/// <summary>
	/// The channel is returned even if its Play returns early on a bad path, so callers always get
	/// a handle when a channel was free.
	/// </summary>
	protected ADXAudioSource PlayPrimitive(string tPath, bool tLoop, float tVolume, float tPan, float tPitch, string tTag)
	{
		ADXAudioSource tAudioSource = GetPrimitiveSource();
		if(tAudioSource == null) { return null; }
		
		tAudioSource.Play(tPath, tLoop, tVolume, tPan, tPitch, tTag);
		
		// Tag muting is applied after Play, because Play sets the volume and mute then forces the
		// CriAtomSource to 0.
		if(!string.IsNullOrEmpty(tTag) && mMuteList.Contains(tTag)) {
			tAudioSource.mute = true;
		}
		
		return tAudioSource;
	}

	static public ADXAudioSource PlayFade(string tPath, float tDuration) 
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayFadePrimitive(tPath, false, 1.0f, 0f, 0f, null, tDuration);
	}
	
	static public ADXAudioSource PlayFade(string tPath, bool tLoop, float tDuration)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayFadePrimitive(tPath, tLoop, 1.0f, 0f, 0f, null, tDuration);
	}
	
	static public ADXAudioSource PlayFade(string tPath, bool tLoop, float tVolume, float tDuration)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayFadePrimitive(tPath, tLoop, tVolume, 0f, 0f, null, tDuration);
	}
	
	static public ADXAudioSource PlayFade(string tPath, bool tLoop, float tVolume, float tPan, float tDuration)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayFadePrimitive(tPath, tLoop, tVolume, tPan, 0f, null, tDuration);
	}
	
	static public ADXAudioSource PlayFade(string tPath, bool tLoop, float tVolume, float tPan, float tPitch, float tDuration)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayFadePrimitive(tPath, tLoop, tVolume, tPan, tPitch, null, tDuration);
	}
	
	static public ADXAudioSource PlayFade(string tPath, bool tLoop, float tVolume, float tPan, float tPitch, string tTag, float tDuration)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return null; }
		return tInstance.PlayFadePrimitive(tPath, tLoop, tVolume, tPan, tPitch, tTag, tDuration);
	}
	
	/// <summary>
	/// The fade-in entry ramps from 0 to tVolume over tDuration. busy keeps the channel from being
	/// reused until ProcessFade finishes or drops the entry.
	/// </summary>
	protected ADXAudioSource PlayFadePrimitive(string tPath, bool tLoop, float tVolume, float tPan, float tPitch, string tTag, float tDuration)
	{
		ADXAudioSource tAudioSource = GetPrimitiveSource();
		if(tAudioSource == null) { return null; }

		// Drops any entry left on a reused channel so the Add below cannot meet a duplicate key.
		RemoveFadeList(tAudioSource);

		ADXFadeEffect tFadeEffect = new ADXFadeEffect();
		tFadeEffect.baseTime = Time.realtimeSinceStartup;
		tFadeEffect.baseVolume = 0f;
		tFadeEffect.duration = tDuration;
		tFadeEffect.volume = tVolume;
		mFadePlayList.Add(tAudioSource, tFadeEffect);

		tAudioSource.busy = true;
		
		tAudioSource.Play(tPath, tLoop, tVolume, tPan, tPitch, tTag);
		
		if(!string.IsNullOrEmpty(tTag) && mMuteList.Contains(tTag)) {
			tAudioSource.mute = true;
		}
		
		return tAudioSource;
	}

	static public bool Mute(ADXAudioSource tAudioSource, bool tState)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.MutePrimitive(tAudioSource, tState);
	}
	
	/// <summary>
	/// Only channels owned by this manager are touched; other handles return false.
	/// </summary>
	protected bool MutePrimitive(ADXAudioSource tAudioSource, bool tState)
	{
		if(tAudioSource != null && mSourceList.Contains(tAudioSource)) {
			tAudioSource.mute = tState;
			return true;
		}
		return false;
	}
	
	static public bool Stop(ADXAudioSource tAudioSource)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.StopPrimitive(tAudioSource);
	}
	
	protected bool StopPrimitive(ADXAudioSource tAudioSource)
	{
		if(tAudioSource != null && mSourceList.Contains(tAudioSource)) {
			tAudioSource.Stop();
			// Dropping the fade entry keeps ProcessFade from acting on the now stopped channel.
			RemoveFadeList(tAudioSource);
			return true;
		}
		return false;
	}
	
	static public bool StopFade(ADXAudioSource tAudioSource, float tDuration)
	{
		return StopFade(tAudioSource, tDuration, null);
	}
	
	static public bool StopFade(ADXAudioSource tAudioSource, float tDuration, ADXFadeEffect.OnStopDelegate tOnStopDelegate)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.StopFadePrimitive(tAudioSource, tDuration, tOnStopDelegate);
	}
	
	/// <summary>
	/// Returns true only when a fade-out starts. A channel that is not playing (paused included) or
	/// already fading out is stopped at once, its delegate is called right away, and the result is
	/// false.
	/// </summary>
	protected bool StopFadePrimitive(ADXAudioSource tAudioSource, float tDuration, ADXFadeEffect.OnStopDelegate tOnStopDelegate)
	{
		if(tAudioSource != null && mSourceList.Contains(tAudioSource)) {
			if(tAudioSource.IsPlaying() && !mFadeStopList.ContainsKey(tAudioSource)) {
				RemoveFadeList(tAudioSource);
				
				ADXFadeEffect tFadeEffect = new ADXFadeEffect();
				tFadeEffect.baseTime = Time.realtimeSinceStartup;
				// The ramp starts from the current volume, so a fade-in cut short fades out from
				// wherever it had reached.
				tFadeEffect.baseVolume = tAudioSource.volume;
				tFadeEffect.duration = tDuration;
				tFadeEffect.volume = 0f;
				tFadeEffect.onStopDelegate = tOnStopDelegate;
				mFadeStopList.Add(tAudioSource, tFadeEffect);
				
				// Stop clears busy again when ProcessFade ends the fade.
				tAudioSource.busy = true;
				return true;
			}
			tAudioSource.Stop();
			if(tOnStopDelegate != null) { tOnStopDelegate(tAudioSource); }
			RemoveFadeList(tAudioSource);
		}
		
		return false;
	}
	
	static public bool Pause(ADXAudioSource tAudioSource)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.PausePrimitive(tAudioSource);
	}
	
	/// <summary>
	/// Only a playing channel can pause. The fade is rebased first so it resumes from the volume
	/// reached, and a fade-out already past its time stops the channel instead.
	/// </summary>
	protected bool PausePrimitive(ADXAudioSource tAudioSource)
	{
		if(tAudioSource != null && mSourceList.Contains(tAudioSource) && tAudioSource.IsPlaying()) {
	
			PauseFadeList(tAudioSource);
			tAudioSource.Pause();
			return true;
		}
		return false;
	}
	
	static public bool Replay(ADXAudioSource tAudioSource)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.ReplayPrimitive(tAudioSource);
	}
	
	/// <summary>
	/// A paused channel resumes where it was. Otherwise Replay starts the last cue from the
	/// beginning, and true is returned even if the channel never played.
	/// </summary>
	protected bool ReplayPrimitive(ADXAudioSource tAudioSource)
	{
		if(tAudioSource != null && mSourceList.Contains(tAudioSource)) {
			
			if(tAudioSource.IsPausing())	{
				ReplayFadeList(tAudioSource);
				tAudioSource.Replay();
			} else {
				//已经中止了
				tAudioSource.Replay();
			}
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// -1 for a null handle, 1 while playing and not paused, 0 otherwise, paused included.
	/// </summary>
	static public int GetStatus(ADXAudioSource tAudioSource)
	{
		if(tAudioSource == null) { return -1; }
		
		if(tAudioSource.IsPlaying()) { return 1; }
		return 0;
	}

	/// <summary>
	/// Unity passes true when the app is paused, so it suspends; false resumes.
	/// </summary>
	void OnApplicationPause(bool tState)
	{
		if(tState) { SuspendAllPrimitive(); }
		else { ResumeAllPrimitive(); }
	}
	
	/// <summary>
	/// Unity passes false when focus is lost, so it suspends; regaining focus resumes.
	/// </summary>
	void OnApplicationFocus(bool tState)
	{
		if(!tState) { SuspendAllPrimitive(); }
		else { ResumeAllPrimitive(); }
	}

	/// <summary>
	/// Pauses only playing channels and marks them sleep, so resuming does not restart channels the
	/// game paused itself.
	/// </summary>
	protected bool SuspendAllPrimitive()
	{
		if(runInBackground) { return true; }
		
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			if(mSourceList[i] != null && mSourceList[i].IsPlaying()) {
				PauseFadeList(mSourceList[i]);
				mSourceList[i].Pause();
				mSourceList[i].sleep = true;
			}
		}
		return true;
	}
	
	protected bool ResumeAllPrimitive()
	{
		if(runInBackground) { return true; }
		
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			// Only channels that are paused and marked sleep by SuspendAllPrimitive are resumed.
			if(mSourceList[i] != null && mSourceList[i].IsPausing() && mSourceList[i].sleep) {
				ReplayFadeList(mSourceList[i]);
				mSourceList[i].Replay();
				mSourceList[i].sleep = false;
			}
		}
		return true;
	}
	
	static public bool MuteAll(bool tState)
	{
		return MuteWithTag(tState, null);
	}
	
	static public bool MuteWithTag(bool tState, string tTag)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.MuteWithTagPrimitive(tState, tTag);
	}
	
	/// <summary>
	/// A null or empty tag mutes or unmutes every playing channel and records nothing. Paused
	/// channels are skipped either way.
	/// </summary>
	protected bool MuteWithTagPrimitive(bool tState, string tTag)
	{
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			if(mSourceList[i] != null && mSourceList[i].IsPlaying()) {
				if(string.IsNullOrEmpty(tTag) 
				|| (!string.IsNullOrEmpty(tTag) && mSourceList[i].tag == tTag)) {
					mSourceList[i].mute = tState;
				}
			}
		}
		
		// Remembering the tag makes channels started later with it begin muted until the tag is
		// unmuted.
		if(!string.IsNullOrEmpty(tTag)) {
			if(tState) {
				if(!mMuteList.Contains(tTag)) {
					mMuteList.Add(tTag);
				}
			} else {
				if(mMuteList.Contains(tTag)) {
					mMuteList.Remove(tTag);
				}
			}
		}
		
		return true;
	}
	
	static public bool PauseAll()
	{
		return PauseAll(null);
	}
	
	static public bool PauseAll(string tTag)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.PauseAllPrimitive(tTag);
	}
	
	/// <summary>
	/// Same tag rule as muting: null or empty means every playing channel.
	/// </summary>
	protected bool PauseAllPrimitive(string tTag)
	{
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			if(mSourceList[i] != null && mSourceList[i].IsPlaying()) {
				if(string.IsNullOrEmpty(tTag) 
				|| (!string.IsNullOrEmpty(tTag) && mSourceList[i].tag == tTag)) {
					PauseFadeList(mSourceList[i]);
					mSourceList[i].Pause();
				}
			}
		}
		return true;
	}
	
	static public bool StopAll()
	{
		return StopAll(null);
	}
	
	static public bool StopAll(string tTag)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.StopAllPrimitive(tTag);
	}
	
	/// <summary>
	/// Unlike pause and mute, this reaches paused channels too; each one matching the tag is
	/// stopped and loses its fade.
	/// </summary>
	protected bool StopAllPrimitive(string tTag)
	{
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			if(mSourceList[i] != null) {
				if(string.IsNullOrEmpty(tTag) 
				|| (!string.IsNullOrEmpty(tTag) && mSourceList[i].tag == tTag)) {
					mSourceList[i].Stop();
					RemoveFadeList(mSourceList[i]);
				}
			}
		}
		return true;
	}
	
	static public bool ClearAll()
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.ClearAllPrimitive();
	}
	
	/// <summary>
	/// After the stop pass, each channel's CriAtomSource is destroyed from the end of the list
	/// backwards. Then every list is emptied, the muted tags included, so the next play creates
	/// fresh channels.
	/// </summary>
	protected bool ClearAllPrimitive()
	{
		StopAllPrimitive(null);
		
		int tCount = mSourceList.Count;
		for(int i = tCount-1; i >= 0; --i) {
			if(mSourceList[i] != null) {
				RemoveFadeList(mSourceList[i]);
				mSourceList[i].Destroy();
			}
		}
		mFadeStopList.Clear();
		mFadePlayList.Clear();
		mMuteList.Clear();
		mSourceList.Clear();
		
		return true;
	}
	
	/// <summary>
	/// Controls bus 0 for all output; while muted the master volume can still change and is applied
	/// when mute ends.
	/// </summary>
	static public void Mute(bool tState)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return; }
		
		tInstance.mMute = tState;
		if(!tInstance.mMute) {
			CriAtomExAsr.SetBusVolume(0, tInstance.mMasterVolume);
		} else {
			CriAtomExAsr.SetBusVolume(0, 0f);
		}
	}

	static public void SetMasterVolume(float tVolume)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return; }
		
		// Clamped to 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0.
		if(tVolume > 1f) { tVolume = 1f; }
		else if(tVolume < 0f) { tVolume = 0f; }

		tInstance.mMasterVolume = tVolume;
		if(!tInstance.mMute) {
			CriAtomExAsr.SetBusVolume(0, tInstance.mMasterVolume);
		}
	}

	static public bool SetVolumeAll(float tVolume)
	{
		return SetVolumeAll(tVolume, null);
	}
	
	static public bool SetVolumeAll(float tVolume, string tTag)
	{
		ADXAudioManager tInstance = ADXAudioManager.Get();
		if(tInstance == null) { return false; }
		return tInstance.SetVolumeAllPrimitive(tVolume, tTag);
	}
	
	/// <summary>
	/// Each channel clamps the value to 0..1. A channel mid-fade is overwritten by ProcessFade on
	/// the next frame.
	/// </summary>
	protected bool SetVolumeAllPrimitive(float tVolume, string tTag)
	{
		int tCount = mSourceList.Count;
		for(int i = 0; i < tCount; ++i) {
			if(mSourceList[i] != null) {
				if(string.IsNullOrEmpty(tTag) 
				|| (!string.IsNullOrEmpty(tTag) && mSourceList[i].tag == tTag)) {
					mSourceList[i].volume = tVolume;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Both passes ramp linearly: baseVolume + (volume - baseVolume) * elapsed / duration. A
	/// fade-in from 0 to 0.8 over 2 s gives 0.2 after 0.5 s.
	/// </summary>
	private void ProcessFade()
	{
		float tTime = Time.realtimeSinceStartup;
		
		if(mFadePlayList.Count > 0) {
			int tCount = mFadePlayList.Count;
			// Keys are copied first because entries are removed during the loop, and removing from
			// a Dictionary while enumerating it throws.
			ADXAudioSource[] tKeys = new ADXAudioSource[tCount];
			mFadePlayList.Keys.CopyTo(tKeys, 0);
			for(int i = 0; i < tCount; ++i) {
				ADXAudioSource tAudioSource = tKeys[i];
				// A paused channel is skipped, so its fade entry waits. PauseFadeList and
				// ReplayFadeList rebase the timing around the pause. A channel that has ended or
				// stopped ends its fade at once.
				if(tAudioSource.IsPlaying()) {
					float tDelta = tTime-mFadePlayList[tAudioSource].baseTime;
					if(tDelta < mFadePlayList[tAudioSource].duration) {
						tAudioSource.volume = mFadePlayList[tAudioSource].baseVolume + (mFadePlayList[tAudioSource].volume-mFadePlayList[tAudioSource].baseVolume)*tDelta/mFadePlayList[tAudioSource].duration;
					} else {
						// Once time runs out the exact target is set, so the last frame does not
						// leave a partial volume.
						tAudioSource.volume = mFadePlayList[tAudioSource].volume;
						mFadePlayList.Remove(tAudioSource);
						tAudioSource.busy = false;
					}
				} else if(!tAudioSource.IsPausing()) {
					mFadePlayList.Remove(tAudioSource);
					tAudioSource.busy = false;
				}
			}
		}
		
		if(mFadeStopList.Count > 0) {
			int tCount = mFadeStopList.Count;
			ADXAudioSource[] tKeys = new ADXAudioSource[tCount];
			mFadeStopList.Keys.CopyTo(tKeys, 0);
			for(int i = 0; i < tCount; ++i) {
				ADXAudioSource tAudioSource = tKeys[i];
				// Paused channels are skipped here as in the fade-in pass and wait for
				// ReplayFadeList.
				if(tAudioSource.IsPlaying()) {
					float tDelta = tTime-mFadeStopList[tAudioSource].baseTime;
					if(tDelta < mFadeStopList[tAudioSource].duration) {
						tAudioSource.volume = mFadeStopList[tAudioSource].baseVolume + (mFadeStopList[tAudioSource].volume-mFadeStopList[tAudioSource].baseVolume)*tDelta/mFadeStopList[tAudioSource].duration;
					} else {
						// Stop comes before restoring the target volume of 0, and the delegate
						// runs before the entry is removed, so it can still observe the finished
						// fade.
						tAudioSource.Stop();
						tAudioSource.volume = mFadeStopList[tAudioSource].volume;
						if(mFadeStopList[tAudioSource].onStopDelegate != null) { mFadeStopList[tAudioSource].onStopDelegate(tAudioSource); }
						mFadeStopList.Remove(tAudioSource);
					}
				} else if(!tAudioSource.IsPausing()) {
					// A channel that ended or was stopped elsewhere still finishes its fade-out,
					// so the delegate is always called.
					tAudioSource.Stop();
					tAudioSource.volume = mFadeStopList[tAudioSource].volume;
					if(mFadeStopList[tAudioSource].onStopDelegate != null) { mFadeStopList[tAudioSource].onStopDelegate(tAudioSource); }
					mFadeStopList.Remove(tAudioSource);
				}
			}
		}
	}
	
	/// <summary>
	/// Freezes a fade at the moment of pausing by shrinking duration to what is left and taking the
	/// current volume as the new start. Pausing 0.5 s into a 2 s fade from 0 to 0.8 leaves 1.5 s
	/// from 0.2.
	/// </summary>
	private void PauseFadeList(ADXAudioSource tAudioSource)
	{
		float tTime = Time.realtimeSinceStartup;
		
		if(mFadePlayList.ContainsKey(tAudioSource)) {
			float tDelta = tTime-mFadePlayList[tAudioSource].baseTime;
			if(tDelta < mFadePlayList[tAudioSource].duration) {
				mFadePlayList[tAudioSource].duration -= tDelta;
				mFadePlayList[tAudioSource].baseTime = tTime;
				mFadePlayList[tAudioSource].baseVolume = tAudioSource.volume;
			} else {
				tAudioSource.volume = mFadePlayList[tAudioSource].volume;
				mFadePlayList.Remove(tAudioSource);
			}
		}

		if(mFadeStopList.ContainsKey(tAudioSource)) {
			float tDelta = tTime-mFadeStopList[tAudioSource].baseTime;
			if(tDelta < mFadeStopList[tAudioSource].duration) {
				mFadeStopList[tAudioSource].duration -= tDelta;
				mFadeStopList[tAudioSource].baseTime = tTime;
				mFadeStopList[tAudioSource].baseVolume = tAudioSource.volume;
			} else {
				tAudioSource.volume = mFadeStopList[tAudioSource].volume;
				if(mFadeStopList[tAudioSource].onStopDelegate != null) { mFadeStopList[tAudioSource].onStopDelegate(tAudioSource); }
				mFadeStopList.Remove(tAudioSource);
				// The delegate runs before Stop here, unlike in ProcessFade.
				tAudioSource.Stop();
			}
		}
	}
	
	/// <summary>
	/// Only the start time moves to now; with duration and baseVolume rebased at pause, the paused
	/// time is not counted.
	/// </summary>
	private void ReplayFadeList(ADXAudioSource tAudioSource)
	{
		float tTime = Time.realtimeSinceStartup;
		
		if(mFadePlayList.ContainsKey(tAudioSource)) {
			mFadePlayList[tAudioSource].baseTime = tTime;
		}
		if(mFadeStopList.ContainsKey(tAudioSource)) {
			mFadeStopList[tAudioSource].baseTime = tTime;
		}
	}
	
	/// <summary>
	/// Safe to call for a channel in neither dictionary.
	/// </summary>
	private void RemoveFadeList(ADXAudioSource tAudioSource)
	{
		if(mFadePlayList.ContainsKey(tAudioSource)) {
			mFadePlayList.Remove(tAudioSource);
		}
		if(mFadeStopList.ContainsKey(tAudioSource)) {
			mFadeStopList.Remove(tAudioSource);
		}
	}
	
	void OnLevelWasLoaded(int Level) {
	}
}

/// <summary>
/// Wraps one CriAtomSource. It keeps the wanted volume apart from the mute state and parses sheet
/// and cue from a path.
/// </summary>
public class ADXAudioSource
{
	/// <summary>
	/// Path last played, reported by GetUsedSource.
	/// </summary>
	public string name;
	/// <summary>
	/// Set during fades so GetPrimitiveSource skips the channel; cleared by Stop and by a finished
	/// fade-in.
	/// </summary>
	public bool busy;
	/// <summary>
	/// Marks a channel paused by focus loss so only those are resumed.
	/// </summary>
	public bool sleep;
	/// <summary>
	/// Tag of the current play, matched by the tag-wide calls and cleared by Stop.
	/// </summary>
	public string tag;

	public CriAtomSource mAudioSource;
	private bool mPause;
	
	private bool mMute;
	private float mVolume = 1f;
	
	public ADXAudioSource(CriAtomSource tAudioSource)
	{
		mAudioSource = tAudioSource;
	}
	
	/// <summary>
	/// Removes the component from the manager's GameObject; afterwards every method returns early,
	/// and IsPlaying is false.
	/// </summary>
	public void Destroy()
	{
		if(mAudioSource!=null) {
			MonoBehaviour.Destroy(mAudioSource);
			mAudioSource = null;
		}
	}
	
	/// <summary>
	/// Muting sets the real volume to 0 but keeps mVolume, so unmuting restores the last wanted
	/// volume.
	/// </summary>
	public bool mute{
		
        set{
		
			mMute = value;
			
			if(mAudioSource == null) { return; }
			
			if(!mMute) {
				mAudioSource.volume = mVolume;
			} else {
				mAudioSource.volume = 0f;
			}
        }
        get{
			return mMute;
        }
    }
	
	public float volume{
		
        // Clamped to 0..1 and always stored, but only pushed to the CriAtomSource while unmuted.
        set{
			
			float tVolume = value;
			if(tVolume < 0f) {
				tVolume = 0f;
			} else if(tVolume > 1f) {
				tVolume = 1f;
			}
			
			mVolume = tVolume;
			
			if(mAudioSource == null) { return; }
			
			if(!mMute) {
				mAudioSource.volume = mVolume;
			}
        }
        get{
			return mVolume;
        }
    }
	
	/// <summary>
	/// Only a path with a colon plays: "BGM:Title" gives sheet BGM and cue Title, and an empty part
	/// on either side returns without playing.
	/// </summary>
	public void Play(string tPath, bool tLoop, float tVolume, float tPan, float tPitch, string tTag)
	{
		if(mAudioSource == null) { return; }
	
		string tSheetName = string.Empty;
		string tCueName = string.Empty;
		if(tPath.LastIndexOf("/") >= 0) {
			string[] tChips = tPath.Split('/');
			tSheetName = tChips[0];
			tCueName = tChips[1];
		}
		
		if(tPath.LastIndexOf(":") >= 0) {
			string[] tChips = tPath.Split(':');
			tSheetName = tChips[0];
			tCueName = tChips[1];
		} else {
			return;
		}
		
		if(string.IsNullOrEmpty(tSheetName) || string.IsNullOrEmpty(tCueName)) {
			return;
		}
		
		name = tPath;
		
		tag = tTag;
		
		mAudioSource.cueSheet = tSheetName;
		mAudioSource.cueName = tCueName;
		
		// Going through the property clamps and respects mute, so a muted channel stays silent.
		volume = tVolume;
		mAudioSource.loop = tLoop;
		// Scaled by 1200, e.g. 0.5 becomes 600.
		mAudioSource.pitch = tPitch * 1200f;
		
		mAudioSource.use3dPositioning = true;
		// Pan is clamped to -1..1 and turned into an angle in 3D: -0.5 gives -45, 1 gives 90, at
		// distance 1.
		if(tPan > 1f) { tPan = 1f; }
		else if(tPan < -1f) { tPan = -1f; }
		mAudioSource.pan3dAngle = tPan * 90f;
		mAudioSource.pan3dDistance = 1f;
		
		mAudioSource.Play();
	}
	
	public void Stop(){
		
		if(mAudioSource == null) { return; }

		mAudioSource.Stop();
		// Clearing the pause flag lets the channel count as idle again and lets Replay restart
		// with Play rather than unpause.
		mAudioSource.Pause(false);
		
		busy = false;
		tag = null;
	}
	
	public void Pause(){

		if(mAudioSource == null) { return; }
		mAudioSource.Pause(true);
	}
	
	public void Replay()
	{
		if(mAudioSource == null) { return; }
		
		// A paused channel resumes in place; a stopped or finished one restarts its last cue from
		// the start.
		if(mAudioSource.IsPaused()) {
			mAudioSource.Pause(false);
		} else {
			mAudioSource.Play();
		}
	}
	
	/// <summary>
	/// Prep and Playing both count, so a cue still being prepared already reads as playing unless
	/// paused.
	/// </summary>
	public bool IsPlaying()
	{
		if(mAudioSource == null) { return false; }
		if(mAudioSource.status == CriAtomSource.Status.Prep
			|| mAudioSource.status == CriAtomSource.Status.Playing) {
			if(!mAudioSource.IsPaused()) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True only for a channel that is in Prep or Playing and paused, so a stopped channel is
	/// neither playing nor pausing.
	/// </summary>
	public bool IsPausing()
	{
		if(mAudioSource.status == CriAtomSource.Status.Prep
			|| mAudioSource.status == CriAtomSource.Status.Playing) {
			if(mAudioSource.IsPaused()) {
				return true;
			}
		}
		return false;
	}
}
