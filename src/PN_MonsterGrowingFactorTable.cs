/*
 * A level table is built in code rather than read from a CSV: MakeAll fills the list with levels 0
 * through 300 and then MakeHash keys them by level. Unlike the other tables, this class does not
 * derive from PN_MasterDataBase and has no LoadSlow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// マスターデータ： レベル計算テーブル
[Serializable]
public class PN_MonsterGrowingFactorTable
{
	// データ保持変数
	public int							level;				// レベル
	public float						factor;				// 逓減係数
	public float						cumulative_factor;	// 累計逓減係数

	// ********************************** ファイル読み込み関連 **********************************

	// データ保持リスト
	public static List<PN_MonsterGrowingFactorTable>				list;
	public static Dictionary<int, PN_MonsterGrowingFactorTable>		hash;

	// インスタンス化
	public PN_MonsterGrowingFactorTable()
	{
	}

	// データ数取得
	public static int Count()
	{
		if(list == null) return 0;
		return list.Count;
	}

	// レベル上げ計算テーブルを作る
	public static bool MakeAll()
	{
		// データ準備
		list = new List<PN_MonsterGrowingFactorTable>();

		float factor = 0f;
		float cfactor = 0f;
		// The loop runs 301 times, so there is one entry per level from 0 to 300 and each entry's
		// position equals its level.
		for(int i=0; i <= 300; i++)
		{
			PN_MonsterGrowingFactorTable tData = new PN_MonsterGrowingFactorTable();

			if(i < 2)
			{
				factor = 0f;
			}
			else {
				// Levels 0 and 1 add nothing; from 2 up the factor is i to the power -0.7. Level 2
				// gives about 0.6156 and level 3 about 0.4634, so cumulative_factor is about
				// 0.6156 at level 2 and 1.0790 at level 3.
				factor = Mathf.Pow(i, -.7f);
			}

			cfactor += factor;

			tData.level = i;
			tData.factor = factor;
			tData.cumulative_factor = cfactor;

			list.Add(tData);
		}

		// ハッシュテーブルを作る
		MakeHash();
		return true;
	}

	// ********************************** その他 **************************************
	// ハッシュテーブルの作成
	public static void MakeHash()
	{
		if(hash != null) { hash.Clear(); hash = null; }

		// ハッシュ
		hash = new Dictionary<int, PN_MonsterGrowingFactorTable>();
		// Levels are unique by construction, so Add never meets a repeated key here.
		for(int i=0, iMax=list.Count ; i<iMax ; i++)
		{
		// {Key , Value}で格納
			hash.Add(list[i].level, list[i]);
		}
	}
}
