/*
 * Keeps a filtered and sorted view of the player's monsters and fusion items in one static list,
 * which every instance shares and which MonsterList exposes. Create stores the source list by
 * reference and refills the shared list from it. MaskList toggles one category flag and rebuilds
 * the shared list from the source, and SortList reorders the shared list in place. Because the
 * same list object is returned each time, callers holding an earlier result see later clears,
 * filters and sorts.
 */
using System.Collections.Generic;

//現在のモンスター一覧を管理しようとするよー
//ソートを行ったりするんだよー

public class PN_PlayerMonsterList
{
	public enum eMASK_TYPE
	{
		eBalance = 1,
		eGuard = 2,
		eSky = 3,
		eReach = 4,
		eItem = 5,
	}
	/// <summary>
	/// All five category flags start on, so the first MaskList call for a category turns that
	/// category off.
	/// </summary>
	bool mMaskBalance = true;
	bool mMaskGuard = true;
	bool mMaskSky = true;
	bool mMaskReach = true;
	bool mMaskItem = true;
	
	List<PN_P_MonsterData> mOriginalList = new List<PN_P_MonsterData>();
	
	public enum eSORT_TYPE
	{
		eGetOrder_New,
		eGetOrder_Old,
		eAttack_Low,
		eAttack_High,
		eRarity_Low,
		eRarity_High,
		eCost_Low,
		eCost_High,
	}
	
	public PN_PlayerMonsterList(){}
	
	/// <summary>
	/// Static, so a Create call on a new instance replaces the contents that another instance
	/// filtered or sorted.
	/// </summary>
	static List<PN_P_MonsterData> mMonsterList = new List<PN_P_MonsterData>();
	public List<PN_P_MonsterData> Create(List<PN_P_MonsterData> tList)
	{
		mOriginalList = tList;
		mMonsterList.Clear();
		mMonsterList.AddRange(tList);
		
		return mMonsterList;
	}
	
	//修飾なしのモンスターインスタンスは、共有しよう
	public static List<PN_P_MonsterData> MonsterList
	{
		get
		{
			return mMonsterList;
		}
	}
	
	//マスクをした結果のリストを返すよー！
	public List<PN_P_MonsterData> MaskList (eMASK_TYPE tType)
	{
		// Each call flips the flag for tType and then rebuilds from mOriginalList. With every flag
		// off, the cleared list is returned empty. Example: toggling eSky once from the start
		// shows everything except battleType 3.
		if(tType == eMASK_TYPE.eBalance){ mMaskBalance = !mMaskBalance; }
		else if(tType == eMASK_TYPE.eGuard) { mMaskGuard = !mMaskGuard; }
		else if(tType == eMASK_TYPE.eSky) { mMaskSky = !mMaskSky; }
		else if(tType == eMASK_TYPE.eReach) { mMaskReach = !mMaskReach; }
		else if(tType == eMASK_TYPE.eItem) { mMaskItem = !mMaskItem; }
		
		
		//ここでリストをクリルよー
		mMonsterList.Clear();
		
		//トリプルマスクよー
		if(!mMaskBalance && !mMaskGuard && !mMaskSky && !mMaskReach && !mMaskItem){ return mMonsterList; }
		
		foreach(PN_P_MonsterData data in mOriginalList)
		{
			if(data == null){ continue; }
			
			//ここではバトルタイプでマスクかけるよー
			bool GotItem = data is PN_ItemDataToFusion;
			
			//アイテムだけならば
			if(mMaskItem && GotItem)
			{
				// Items are added here when the item flag is on. Otherwise, the !GotItem
				// conditions below keep them out.
				mMonsterList.Add(data);
				continue;
			}
			
			
			// Only battleType values 1 to 4 can match, so a monster with any other battle type
			// never appears after masking.
			if(mMaskBalance && data.battleType == 1 && !GotItem)
			{
				mMonsterList.Add(data);
			}
			if(mMaskGuard && data.battleType == 2 && !GotItem)
			{
				mMonsterList.Add(data);
			}
			if(mMaskSky && data.battleType == 3 && !GotItem)
			{
				mMonsterList.Add(data);
			}
			if(mMaskReach && !GotItem && data.battleType == 4 && !GotItem)
			{
				mMonsterList.Add(data);
			}
		}
		
		return mMonsterList;
	}
	
	//渡されたソートタイプによってのリスト。（インスタンスのコレクションはComparsionが貸してくれない。しかしListクラスはあるよー）
	public List<PN_P_MonsterData> SortList (eSORT_TYPE tType)
	{
		//降順っていうか
		mMonsterList.Sort((p1, p2) =>
		{
			// The list is first put in descending id order. The default case keeps that order, and
			// eGetOrder_Old produces the same order again.
			return p2.id - p1.id;
		});
		
		switch (tType)
		{
			//DPS低い順
			case eSORT_TYPE.eAttack_Low :
				mMonsterList.Sort((p1, p2) =>
				{
					int dps1 = 0;
					int dps2 = 0;
					
					// Items compare as if their DPS were 0. The same substitution applies to
					// rarity and summon cost in the cases below.
					if(!(p1 is PN_ItemDataToFusion)) { dps1 = p1.GetTotalDps(); }
					if(!(p2 is PN_ItemDataToFusion)) { dps2 = p2.GetTotalDps(); }
						
					return dps1 - dps2;
				});
			break;
			
			//dps高い順
			case eSORT_TYPE.eAttack_High :
				mMonsterList.Sort((p1, p2) =>
				{
					int dps1 = 0;
					int dps2 = 0;
					
					if(!(p1 is PN_ItemDataToFusion)) { dps1 = p1.GetTotalDps(); }
					if(!(p2 is PN_ItemDataToFusion)) { dps2 = p2.GetTotalDps(); }
					
					return dps2 - dps1;
				});
			break;
			
			case eSORT_TYPE.eRarity_Low :
				mMonsterList.Sort((p1, p2) =>
				{
					int rarity1 = 0;
					int rarity2 = 0;
					
					if(!(p1 is PN_ItemDataToFusion)) { rarity1 = p1.rarity; }
					if(!(p2 is PN_ItemDataToFusion)) { rarity2 = p2.rarity; }
					
					return rarity1 - rarity2;
				});
			break;
			
			case eSORT_TYPE.eRarity_High :
				mMonsterList.Sort((p1, p2) =>
				{
					int rarity1 = 0;
					int rarity2 = 0;
					
					if(!(p1 is PN_ItemDataToFusion)) { rarity1 = p1.rarity; }
					if(!(p2 is PN_ItemDataToFusion)) { rarity2 = p2.rarity; }
					
					return rarity2 - rarity1;
				});
			break;
			
			//ゲットした順番
			case eSORT_TYPE.eGetOrder_Old :
				mMonsterList.Sort((p1, p2) =>
				{
					return p2.id - p1.id;
				});
			break;
			
			case eSORT_TYPE.eGetOrder_New :
				mMonsterList.Sort((p1, p2) =>
				{
					// Ascending id, the reverse of eGetOrder_Old.
					return p1.id - p2.id;
				});
			break;
			
			
			//cost_low
			case eSORT_TYPE.eCost_Low :
				mMonsterList.Sort((p1, p2) =>
				{
					int val1 = 0;
					int val2 = 0;
					
					if(!(p1 is PN_ItemDataToFusion)) { val1 = p1.master.summon_cost; }
					if(!(p2 is PN_ItemDataToFusion)) { val2 = p2.master.summon_cost; }
					
					return val1 - val2;
				});
			break;
			
			//cost_high
			case eSORT_TYPE.eCost_High :
				mMonsterList.Sort((p1, p2) =>
				{
					int val1 = 0;
					int val2 = 0;
					
					if(!(p1 is PN_ItemDataToFusion)) { val1 = p1.master.summon_cost; }
					if(!(p2 is PN_ItemDataToFusion)) { val2 = p2.master.summon_cost; }
					
					return val2 - val1;
				});
			break;
			
			default :
			break;
			
		}

		
		return mMonsterList;
	}
	
	//リストを渡そう！
	public List<PN_P_MonsterData> GetList()
	{
		return mMonsterList;
	}
	
	//現在のモンスターの数
	public int GetCount()
	{
		return mMonsterList.Count;
	}

}

/// <summary>
/// Lets a fusion item travel through the same lists as monsters. The mask code, the sort code and
/// the detail list detect it with an is check.
/// </summary>
public class PN_ItemDataToFusion : PN_P_MonsterData
{
	public int ForItemid;//下の人がフューズに渡すのと同じ
	
	public PN_M_ItemData ItemData;
}
