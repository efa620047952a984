using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム内に表示される文字列を国と言語ごとに変換する機能
/// </summary>
public static class PN_Locale
{
	//---------------------------------------------------------
	//OS側の言語表記と変換リスト
	private static	Dictionary<string, string>	mCodeList;
	
	//---------------------------------------------------------
	//変換リスト
	private static	Dictionary<string, string>	mWordList;

	//---------------------------------------------------------
	//イニシャル
	static PN_Locale()
	{
		mCodeList				= new Dictionary<string, string>();
		mCodeList.Add(SystemLanguage.Japanese.ToString(),	"jp");
	    mCodeList.Add(SystemLanguage.Korean.ToString (),            "kr"); // 韓国語ローカライズ用
	    mCodeList.Add(SystemLanguage.Chinese.ToString (),           "cn"); // 中国語ローカライズ用

		mWordList				= new Dictionary<string, string>();
	}
	
	//---------------------------------------------------------
	//翻訳
	//Warning:インスペクタでラベルを開くと文字化けします
	//ログを出して確認してください!!
	public static string _w(string tKey)
	{
		if(!mWordList.ContainsKey(tKey))
		{
			Debug.Log("Unknow Label : " + tKey);
			return tKey;
		}
		
		return mWordList[tKey];
	}
	
#if UNITY_EDITOR
	//---------------------------------------------------------
	//編集用の言語取得
	public static string GetCode()
	{
		return "jp";
	}
#else
	//---------------------------------------------------------
	//ランタイム時の言語取得
	public static string GetCode()
	{
		return "jp";
	}
#endif
	
	//---------------------------------------------------------
	//言語を確認する
	public static string code
	{
		get{ return GetCode(); }
	}
	
	//---------------------------------------------------------
	//翻訳リストをクリアする
	public static void ClearList()
	{
		mWordList.Clear();
	}
	
	//---------------------------------------------------------
	//翻訳リストを追加
	public static int AddList(string tPath)
	{
        tPath += GetCode();
        
		TextAsset csv = PN_Resources.Load(tPath, typeof(TextAsset)) as TextAsset;
		if(csv == null) return 0;
	    string s = csv.text;
		if(string.IsNullOrEmpty(s))return 0;
		
		CSVObject csvObject = new CSVObject(s,9, true);

		int index;
		int csvRows = csvObject.Length;
		
		string Label;
		string st;
		
		int resultCount = 0;
		
		for(index = 0;index < csvRows; index++)
		{
			Label	= csvObject.GetString(index, 0);
			if(!string.IsNullOrEmpty(Label) && !mWordList.ContainsKey(Label))
			{
				st					= csvObject.GetString(index, 1);
				mWordList.Add(Label, st);
				
				resultCount++;
			}
		}
		
		return resultCount;
	}
}
