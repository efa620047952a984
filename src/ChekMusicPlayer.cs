using UnityEngine;

public class ChekMusicPlayer : MonoBehaviour {

	static public bool bMusicPlayerPlaying = false;

	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Regaining focus resets the flag to false. Nothing in this class sets it to true.
	/// </summary>
	void OnApplicationFocus( bool focus)
	{
		Debug.Log("focus:"+focus);
		if(focus)
		{
			bool tmp = false;
			bMusicPlayerPlaying = tmp;
		}
	}
}
