/*
 * Serializable settings record holding an enabled flag, a method string, an audio clip with volume
 * and pitch, a pan flag and a vibration value, all set by one constructor.
 */
using UnityEngine;
using System;

[Serializable]
public class ZUIResponse {

	// 变量
	public bool enabled;
	public string method;
	public AudioClip clip;
	public float volume;
	public float pitch;
	public bool pan;
	public float vibration;

	public ZUIResponse(bool tEnabled, string tMethod, AudioClip tClip, float tVolume, float tPitch, bool tPan, float tVibration) {
		this.enabled = tEnabled;
		this.method = tMethod;
		this.clip = tClip;
		this.volume = tVolume;
		this.pitch = tPitch;
		this.pan = tPan;
		this.vibration = tVibration;
	}

}
