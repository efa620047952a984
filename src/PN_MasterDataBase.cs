/*
 * Serves as the base for the master tables. LoadAllBase finds the named CSV in the loaded zip, and
 * LoadSlowAll turns it into rows by creating one T per data row and keeping it when its LoadSlow
 * override returns true.
 */
using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// マスタデータのスーパークラス.
/// </summary>
[System.Serializable]
public class PN_MasterDataBase
{
	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public PN_MasterDataBase() {}

    /// <summary>
    /// ファイル内容から読み込み.
    /// </summary>
    public static int LoadAllBase<T>(string tName, ref List<T> rList) where T : PN_MasterDataBase, new()
	{
		// 最初に初期化する.
		if (rList != null)
		{
			rList.Clear();
			rList = null;
		}
		rList = new List<T>();

		// Names are lowercased and given .csv, so "Stage" looks up "stage.csv".
		tName = tName.ToLower();
		tName += ".csv";

		if (PN_Master.zip != null)
		{
			// Zip内から取得する
			byte[]	tData = PN_Master.zip.GetData(tName);
			if (tData != null)
			{
				// 文字列にして解析
				string	tString = Encoding.UTF8.GetString(tData);
				if (!String.IsNullOrEmpty(tString))
				{
					if (!LoadSlowAll<T>(tString, ref rList, 1, 0))
					{
					}
					else
					{
						Debug.Log("Master-Release:"+tName + " OK");
						return 0;
					}
				}
			}
		}
		// Reached when no zip is loaded, the entry is missing or empty, or LoadSlowAll returns
		// false; rList is then the new empty list.
		return -1;
	}

	/// <summary>
	/// CSVを元に構築（遅く正確な方式）.
	/// </summary>
	/// <param name='tText'>
	/// テキスト.
	/// </param>
	public static bool LoadSlowAll<T>(string tText, ref List<T> rList, int o, int c) where T : PN_MasterDataBase, new()
	{
		CSVObject	tCSV = new CSVObject(tText);
		if (tCSV.Length < o)
		{
			return false;
		}

		// インデックスを調べる(行数固定）
		Dictionary<string,int> tIndex = new Dictionary<string, int>();
		{
			// Row 0 holds the headers, and columns from c onward are indexed until the first empty
			// header.
			int a, n = tCSV.GetCount(0);
			for(a=c; a<n; a++)
			{
				string	s = tCSV.GetString(0, a);
				if (!String.IsNullOrEmpty(s))
				{
					tIndex.Add(s, a);
				}
				else
				{
					break;
				}
			}
		}
		
		// 内容
		int 	b, t = tCSV.Length - o;
		// Data rows start at o: with Length 5 and o 1, rows 1 to 4 give t = 4 rows.
		for(b=0; b<t; b++)
		{
			T	tM = new T();

			tCSV.SetCursor(o + b);

			if (tM.LoadSlow(tCSV, tIndex))
			{
				rList.Add(tM);
			}
		}
		
		return true;
	}

	/// 互換性の乗せ換え用の関数.
	public virtual bool LoadSlow(CSVObject tCSV, Dictionary<string,int> tIndex) {
		// A subclass without an override gets no rows.
		return false;
	}
}
