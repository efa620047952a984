/*
 * Copies text to the Android clipboard by passing the current Unity activity and the text to the
 * static initClipboard method of a Java plugin class through Unity's Java bridge.
 */
using UnityEngine;

/// <summary>
/// クリップボードに対する命令発行を管理する。
/// </summary>
public class ClipboardHelper  {

	/// <summary>
	/// クリップボードにコピーする。
	/// </summary>
	/// <param name="tCopyWord"></param>
	public static void Clipboard(string tCopyWord) {

		var cls_UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		var obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		var cls_Plugin = new AndroidJavaClass("unity.plugin.ClipboardPlugin");
		// プラグインのinitClipboard()を呼ぶ。Androidのアクティビティを渡す。
		cls_Plugin.CallStatic ("initClipboard", obj_Activity, tCopyWord);
	}
}
