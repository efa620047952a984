using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 画面にデバッグ文字を出す. Out で行を足し、付けたオブジェクトの OnGUI で最近の行を描く.
/// </summary>
public class DebugScreen : MonoBehaviour
{
	// 残す行数
	private const int LINE_MAX = 30;
	private const float LINE_HEIGHT = 20.0f;

	private static List<string> mLines = new List<string>();
	private static Color mTextColor = Color.white;

	public static void Out(string tText)
	{
		mLines.Add(tText);
		if (mLines.Count > LINE_MAX) {
			mLines.RemoveAt(0);
		}
	}

	/// <summary>
	/// 文字色(ARGB)
	/// </summary>
	public static void SetTextColor(uint tARGB)
	{
		mTextColor = new Color32((byte)(tARGB >> 16), (byte)(tARGB >> 8), (byte)tARGB, (byte)(tARGB >> 24));
	}

	void OnGUI()
	{
		GUI.color = mTextColor;
		for (int i = 0; i < mLines.Count; i++) {
			GUI.Label(new Rect(10.0f, 10.0f + LINE_HEIGHT * i, Screen.width - 20.0f, LINE_HEIGHT), mLines[i]);
		}
	}
}
