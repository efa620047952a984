/*
 * Builds one player-side sound entry per sound master row and groups the entries into four static
 * dictionaries by master type. Each dictionary is keyed by the master's type_index, so an index is
 * unique only within one type. MakeAll refills list from master data and then calls MakeHash, so
 * the master sound data must be loaded first. Every property, including the type and index used
 * for grouping, is read through master on each access.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_P_SoundADXData
{
    public int id;				//ID データベースの行を特定する為
	public int masterId;		//MasterDataId

	// マスターのサウンド種別(type)
	public enum eSoundType
	{
		BGM = 1,
		SE,
		Jingle,
		CV,
	}

	public static List<PN_P_SoundADXData> list;		//Sound list
	/// <summary>
	/// Each dictionary maps type_index to the entry of that type.
	/// </summary>
	public static Dictionary<int, PN_P_SoundADXData> bgm;
	public static Dictionary<int, PN_P_SoundADXData> se;
	public static Dictionary<int, PN_P_SoundADXData> jingle;
	public static Dictionary<int, PN_P_SoundADXData> cv;

	public PN_P_SoundADXData()
	{
    }
	
    //-------------------------------------------
    // サウンド数の取得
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
		// Reuses the existing list object, so outside references see the refill.
		if(list == null){
			 list = new List<PN_P_SoundADXData>();
		}else{
			list.Clear();
		}

	    int max = PN_M_SoundADXData.Count();
		for(int i = 0; i < max; i++){
			PN_P_SoundADXData tData = new PN_P_SoundADXData();
			tData.id = -1;
			tData.masterId = PN_M_SoundADXData.list[i].id;
	        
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
		// Makes one pass over list per type. When type and index repeat, the first entry is kept.
		// type is read through master, so an entry whose master row is missing throws here instead
		// of being skipped.
		if(bgm != null){
			bgm.Clear();
			bgm = null;
		}
		
		bgm = new Dictionary<int, PN_P_SoundADXData>();

		int max = list.Count;
		int key;
		for(int i = 0; i < max; i++){
			if(list[i].type != (int)eSoundType.BGM)continue;

			key = list[i].index;
			if(!bgm.ContainsKey(key)){
				bgm.Add(key, list[i]);
				continue;
			}
		}

		if(se != null){
			se.Clear();
			se = null;
		}
		
		se = new Dictionary<int, PN_P_SoundADXData>();

		max = list.Count;
		for(int i = 0; i < max; i++){
			if(list[i].type != (int)eSoundType.SE)continue;

			key = list[i].index;
			if(!se.ContainsKey(key)){
				se.Add(key, list[i]);
				continue;
			}
		}
		
		if(jingle != null){
			jingle.Clear();
			jingle = null;
		}
		
		jingle = new Dictionary<int, PN_P_SoundADXData>();

		max = list.Count;
		for(int i = 0; i < max; i++){
			if(list[i].type != (int)eSoundType.Jingle)continue;

			key = list[i].index;
			if(!jingle.ContainsKey(key)){
				jingle.Add(key, list[i]);
				continue;
			}
		}
		
		if(cv != null){
			cv.Clear();
			cv = null;
		}
		
		cv = new Dictionary<int, PN_P_SoundADXData>();

		max = list.Count;
		for(int i = 0; i < max; i++){
			if(list[i].type != (int)eSoundType.CV)continue;

			key = list[i].index;
			if(!cv.ContainsKey(key)){
				cv.Add(key, list[i]);
				continue;
			}
		}
	}
	

	/// <summary>
	/// Logs and returns null when the master row is missing; every property below then throws.
	/// </summary>
	private PN_M_SoundADXData master{get{
		if(PN_M_SoundADXData.hash.ContainsKey(masterId)){
			return PN_M_SoundADXData.hash[masterId];
		}

		Debug.Log("sound master error = " + masterId);
		return null;
	}}

	public int type{get{return master.type;}}
	public int index{get{return master.type_index;}}
	public int scene{get{return master.scene;}}
	public string fileName{get{return master.file_name;}}
	public string title{get{return master.title;}}
	public float volume{get{return master.coefficient_correction_of_volume;}}
}
