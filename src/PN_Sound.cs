/*
 * Plays a jingle by turning a JINGLE index into a clip name, loading it from the "Sounds/"
 * resource folder and playing it once at full volume through ZUIAudioManager.
 */
using UnityEngine;

/// <summary>
/// サウンド管理クラスのラッパー
/// </summary>
public static class PN_Sound
{
	public enum JINGLE
	{
		CLEAR,
		GAMEOVER,
		__JINGLE_START_01,
		__JINGLE_CLEAR_01,
		__JNG_002_WIN,
		__JNG_003_LOSE,
		__JNG_005_BOSS,
		__JNG_145_ROUND_START,
	}

	/// <summary>
	/// ジングルを再生する
	/// </summary>
	/// <param name="tNumber">WHICH</param>
	/// <returns>ZUIAudioSource</returns>
	public static ZUIAudioSource PlayJINGLE( int tNumber )
	{
		// Position i holds the file for JINGLE value i: (int)JINGLE.__JNG_002_WIN is 4 and picks
		// "JNG_002_Win". An index outside 0 to 7 throws IndexOutOfRangeException.
		string[] tFileName = { "jingle00_clear", "jingle01_gameover", "Jingle_Start_01", "Jingle_Clear_01", "JNG_002_Win", "JNG_003_Lose", "JNG_005_Boss", "JNG_145_Round_Start" };
		AudioClip clip = PN_Resources.Load( "Sounds/", tFileName[tNumber], typeof( AudioClip ) ) as AudioClip;
		if( clip != null ) {
			return ZUIAudioManager.Play( clip, false, 1.0f );
		}
		// A clip that fails to load gives null instead of a source.
		return null;
	}
}
