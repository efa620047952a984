/*
 * Inserts a space before every third character counted from the right, working right to left so
 * earlier insert positions stay valid: "1234567" runs two inserts, at index 4 and then index 1,
 * giving "1 234 567".
 */
using UnityEngine;

/// <summary>
/// 整数桁区切り用のテキストクラス
/// </summary>
public class PN_NumLabel : ZUILabel
{
	// 数値で３桁区切りのテキスト作成
	public void SetNumText(string text)
	{
		string org = text;
		string trim = org;
		for( int i = 0; i < (org.Length - 1) / 3; i++ ) trim = trim.Insert(org.Length - 3 * ( i + 1 ), new string(' ', 1));

		SetText(trim);
	}
	
	// 数値で３桁区切りのテキスト作成（桁数替え
	public void SetNumText(string text, int tDelIndex)
	{
		string org = text;

		// Only the number of groups shrinks by tDelIndex; the insert positions are still counted
		// from the end of the full string.
		int lLength = org.Length - tDelIndex;
		string trim = org;
		for( int i = 0; i < (lLength - 1) / 3; i++ ) trim = trim.Insert(org.Length - 3 * ( i + 1 ), new string(' ', 1));

		SetText(trim);
	}
}
