/*
 * Tracks whether the player has unlocked each unlock-factor master row. MakeAll creates one locked
 * row per master row, and MakeHash indexes the rows by masterId. Network data can only switch rows
 * to unlocked, by id. IsUnlocked answers per category by reading each row's master category.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_P_UnlockFactor : PN_PlayerDataBase
{
	public int id;				//ID データベースの行を特定する為
	public int masterId;		//MasterDataId
	public bool unlock;		

	public static List<PN_P_UnlockFactor> list;		//player list

	public static Dictionary<int, PN_P_UnlockFactor> hash;

	public PN_P_UnlockFactor()
	{

    }
    
    //-------------------------------------------
    // データ数の取得
    //-------------------------------------------
	public static int Count()
	{
		if(list == null) return 0;
		return list.Count;
	}

    //-------------------------------------------
    // マスターデータからプレイヤーデータ作成
    //-------------------------------------------
	public static void MakeAll()
	{
		if(list == null){
			 list = new List<PN_P_UnlockFactor>();
		}else{
			list.Clear();
		}

	    int max = PN_M_UnlockFactor.Count();
		for(int i = 0; i < max; i++){
			PN_P_UnlockFactor tData = new PN_P_UnlockFactor();
			tData.id = -1;
			tData.unlock = false;
			tData.masterId = PN_M_UnlockFactor.list[i].id;
	        
			list.Add(tData);
		}

		// ハッシュ作成
		MakeHash();
	}
	
    //-------------------------------------------
    // ハッシュ作成
    //-------------------------------------------
	public static void MakeHash()
	{
		if(hash != null){
			hash.Clear();
			hash = null;
		}

		hash = new Dictionary<int, PN_P_UnlockFactor>();

		int max = list.Count;
		for(int i = 0; i < max; i++){
			int key = list[i].masterId;
			if(!hash.ContainsKey(key)){
				hash.Add(key, list[i]);
				continue;
			}
		}
	}
	
	/// <summary>
	/// Logs and returns null when the master row is missing; category then throws.
	/// </summary>
	private PN_M_UnlockFactor master{get{
		if(PN_M_UnlockFactor.hash.ContainsKey(masterId)){
			return PN_M_UnlockFactor.hash[masterId];
		}

		Debug.Log("stage master error = " + masterId);
		return null;
	}}

	public int category { get { return master.category; } }

	//プレイヤーデータセットアップ
	public static void SetNetDataByPart(PN_NetPlayerUnlockFactor[] tList)
	{
		//player list
		foreach(PN_NetPlayerUnlockFactor netData in tList)
		{
			if(!hash.ContainsKey(netData.unlock_factor_id)) continue;
			
			PN_P_UnlockFactor data = hash[netData.unlock_factor_id];
			// Only ever sets true, so a later partial update never locks a factor again.
			data.unlock = true;
		}
	}

	//解放条件のカテゴリが解放されているかどうか
	public static bool IsUnlocked(eUnlockFactorCategory tCategory)
	{
		// Returns true as soon as any unlocked row has the requested category. category is read
		// through master for each row checked.
		foreach(var data in list)
		{
			if(data.category == (int)tCategory && data.unlock)
			{
				return true;
			}
		}
		return false;
	}
}
