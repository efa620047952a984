/*
 * Serializable quest end data: the result id, reward resource arrays, cleared and next quest ids,
 * events and supporter friends. GetFusionInfos gathers the fusion results attached to the quest
 * drop, mission, first clear and event resources. AddFusionInfos pushes them onto one stack.
 * CalculateFusionInfos then pops that stack and merges results whose monsters chain together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PN_NetTDEndData : PN_NetDataBase
{
	public int player_quest_result_id;
	public PN_NetSaveResourceData[] quest_drop_resources;
	public PN_NetSaveResourceData[] wave_clear_resources;
	public bool is_first_clear_mission;
	public PN_NetSaveResourceData[] mission_rewards;
	public PN_NetSaveResourceData[] given_first_clear_rewards;
	public int cleared_quest_id;
	public int next_quest_id;
	
	public PN_NetEventInfoData[] events;
	
	public PN_NetFriendAllPlayerData[] supporter_player_friends;

	/// <summary>
	/// Collection order is quest drops, mission rewards, first clear rewards, then each event's
	/// save_resource in array order. A null events array adds nothing.
	/// </summary>
	public Stack<PN_NetFusionResultData> GetFusionInfos()
	{
		Stack<PN_NetFusionResultData> tInfos = new Stack<PN_NetFusionResultData>();

		AddFusionInfos(quest_drop_resources, tInfos);
		AddFusionInfos(mission_rewards, tInfos);
		AddFusionInfos(given_first_clear_rewards, tInfos);

		if(events != null)
		{
			foreach(PN_NetEventInfoData eventInfoData in events)
			{
				AddFusionInfos(eventInfoData.save_resource, tInfos);
			}
		}
			
		

		return CalculateFusionInfos(tInfos);

	}

	/// <summary>
	/// Pops each input and drops it unless its before monster, after monster and materials are all
	/// set. It merges the input into every kept result it chains with, then keeps the input too, so
	/// a chained result appears both merged and on its own.
	/// </summary>
	private Stack<PN_NetFusionResultData> CalculateFusionInfos(Stack<PN_NetFusionResultData> tStack)
	{
		Stack<PN_NetFusionResultData> tFusionInfos = new Stack<PN_NetFusionResultData>();	

		while(tStack.Count > 0)
		{
			PN_NetFusionResultData tFusionInfo = tStack.Pop();
			if(tFusionInfo.base_player_monster_before_fusion == null)
			{
				continue;
			}

			if(tFusionInfo.base_player_monster_after_fusion == null)
			{
				continue;		
			}
			

			if(tFusionInfo.material_player_monsters == null)
			{
				continue;
			}

			// Any of four monster_id matches counts: same before, same after, or one's after equal
			// to the other's before. Example: A (before 1, after 2, 3 materials, 100 exp) is
			// pushed, then B (before 2, after 3, 2 materials, 50 exp). B pops first and is kept. A
			// then matches B through id 2, so B becomes before 1, 5 materials, 150 exp, and A is
			// kept as well.
			foreach(PN_NetFusionResultData tResult in tFusionInfos)
			{
				if(tResult.base_player_monster_after_fusion.monster_id == tFusionInfo.base_player_monster_after_fusion.monster_id 
				|| tResult.base_player_monster_before_fusion.monster_id == tFusionInfo.base_player_monster_before_fusion.monster_id
				|| tResult.base_player_monster_after_fusion.monster_id == tFusionInfo.base_player_monster_before_fusion.monster_id
				|| tResult.base_player_monster_before_fusion.monster_id == tFusionInfo.base_player_monster_after_fusion.monster_id)
				{
					// The merge writes into the PN_NetFusionResultData objects held by the
					// resource arrays, not into copies, so each call changes that response data.
					tResult.base_player_monster_before_fusion = tFusionInfo.base_player_monster_before_fusion;
					
					// The kept result's own materials come first, with the incoming ones appended
					// after them.
					int tMaterialLength = tResult.material_player_monsters.Length + tFusionInfo.material_player_monsters.Length;
					PN_NetPlayerMonsterData[] tMaterials = new PN_NetPlayerMonsterData[tMaterialLength];
					tResult.material_player_monsters.CopyTo(tMaterials, 0);
					tFusionInfo.material_player_monsters.CopyTo(tMaterials, tResult.material_player_monsters.Length);

					tResult.material_player_monsters = tMaterials;

					tResult.increase_experience += tFusionInfo.increase_experience;
					
					if(tFusionInfo.new_get_monster_flag)
					{
						tResult.new_get_monster_flag = true;
					}
				}
					
			}
			// Pushing onto a second stack reverses the pop order again, so the caller pops results
			// in collection order.
			tFusionInfos.Push(tFusionInfo);
		}
		return tFusionInfos;
	}

	/// <summary>
	/// Skips a null array and any entry without save_options or fusion_result. It also skips any
	/// entry whose fusion_result does not hold exactly one non-null element, so entries with two or
	/// more results are dropped whole.
	/// </summary>
	private void AddFusionInfos(PN_NetSaveResourceData[] tDatas, Stack<PN_NetFusionResultData> tStack)
	{
		if(tDatas == null)
		{
			return;
		}

		foreach(PN_NetSaveResourceData tSaveResourceData in tDatas)
		{
			if(tSaveResourceData.save_options == null)
			{
				continue;
			}

			if(tSaveResourceData.save_options.fusion_result == null)
			{
				continue;
			}

			if(tSaveResourceData.save_options.fusion_result.Length != 1)
			{
				continue;
			}
		
			if(tSaveResourceData.save_options.fusion_result[0] == null)
			{
				continue;
			}

			tStack.Push(tSaveResourceData.save_options.fusion_result[0]);
		}
	}

}
