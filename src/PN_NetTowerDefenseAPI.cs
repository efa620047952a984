/*
 * Drives a tower defense quest through three requests on the PN_Network instance. Start begins a
 * quest and stores the parsed setup in towerDefenseData. Continue reports a continue with its
 * cost. End sends the result, the supporter buffs used and the drops, and its reply fills
 * netTDEndData. Callers read these fields after the matching response has been handled.
 */
using System.Collections.Generic;

public class PN_NetTowerDefenseAPI
{
	public PN_NetTDEndData netTDEndData;
	public PN_NetTowerDefenseData towerDefenseData { get; private set; }

	private PN_Network mNetwork = PN_Network.GetInstance();

	public void Start(int tMasterQuestId)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/stage/quest/towerdefense/start");
		request.parameter.PutInt("quest_id", tMasterQuestId);
		// The deck group comes from the static PN_Player.currentDeckNo at call time, not from a
		// parameter.
		request.parameter.PutInt("active_player_deck_group_number", PN_Player.currentDeckNo);
		request.responseCompletedCallback += GetCallback;

		mNetwork.AddRequest(request);
	}

	public void Continue(int tAreaId, int tStageId, int tQuestId, int tWaveId, int tPlayerQuestResultId, int tContinueCause, int ContinueRemaining, bool tIsFreeTutorial)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/stage/quest/towerdefense/continue");
		request.parameter.PutInt("area_id", tAreaId);
		request.parameter.PutInt("stage_id", tStageId);
		request.parameter.PutInt("quest_id", tQuestId);
		request.parameter.PutInt("wave_id", tWaveId);
		request.parameter.PutInt("player_quest_result_id", tPlayerQuestResultId);
		request.parameter.PutInt("continue_cause", tContinueCause);
		request.parameter.PutInt("continue_remaining", ContinueRemaining);
		// The cost is looked up when the request is built, so it reflects the current continue
		// price table.
		request.parameter.PutInt("payment_cost", PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.Continue));

		// tutorial_flag is sent only when true; otherwise the key is absent from the request.
		if (tIsFreeTutorial)
		{
			request.parameter.PutBoolean("tutorial_flag", tIsFreeTutorial);
		}
		request.responseCompletedCallback += ContinueCallback;

		mNetwork.AddRequest(request);
	}

	public void End(int tQuestResultId, int tClearWaveCount, int tStatus, int tMissionOrderId, PN_Battle_Drop tDropData, List<int> tHelpUseId, bool tMissionCleared, bool tTutorialFlareSoulLvUp, bool tTutorialFortressSkill)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/stage/quest/towerdefense/end");
		request.parameter.PutInt("player_quest_result_id", tQuestResultId);
		request.parameter.PutInt("clear_wave_count", tClearWaveCount);
		request.parameter.PutInt("status", tStatus);
		request.parameter.PutInt("mission_order_number", tMissionOrderId);
		request.parameter.PutBoolean("mission_clear_flag", tMissionCleared);

		// Both tutorial flags are added only when true, so false values are omitted and never sent
		// as false.
		if (tTutorialFlareSoulLvUp)
		{
			request.parameter.PutBoolean("flare_soul_tutorial", tTutorialFlareSoulLvUp);
		}
		if (tTutorialFortressSkill)
		{
			request.parameter.PutBoolean("fortress_skill_tutorial", tTutorialFortressSkill);
		}

		// supporter_passive_buffer_ids is always sent; an empty tHelpUseId gives an empty array.
		JSONArray arr = new JSONArray();
		foreach (int pSelfHelpMonsterId in tHelpUseId)
		{
			arr.PutInt(pSelfHelpMonsterId);
		}

		request.parameter.PutJSONArray("supporter_passive_buffer_ids", arr);

		JSONArray drops = new JSONArray();

		foreach (PN_Battle_Drop.cRewardResource reward in tDropData.rewardResource)
		{
			JSONObject dropItem = new JSONObject();
			dropItem.PutInt("resource_type", reward.resource_type);
			dropItem.PutInt("resource_content", reward.resource_content);
			dropItem.PutInt("resource_value", reward.resource_value);
			// A monster ID of -1 means there is no dropped monster. For example, a reward with
			// mMonsterId -1 sends only resource_type, resource_content, resource_value and
			// dropped_type.
			if (reward.mMonsterId != -1)
			{
				dropItem.PutInt("dropped_monster_id", reward.mMonsterId);
			}			
			dropItem.PutInt("dropped_type", reward.mDropType);

			drops.PutJSONObject(dropItem);
		}

		request.parameter.PutJSONArray("drop_resources", drops);

		UnityEngine.Debug.Log("End: "+request.parameter.ToString());
		request.responseCompletedCallback += GetTDEndCallback;

		mNetwork.AddRequest(request);
	}

	private void GetCallback(JSONObject o)
	{
		// Parsing happens in the PN_NetTowerDefenseData constructor, which replaces any earlier
		// start data.
		towerDefenseData = new PN_NetTowerDefenseData(o);
	}

	private void ContinueCallback(JSONObject o)
	{
		
	}

	private void GetTDEndCallback(JSONObject o)
	{
		UnityEngine.Debug.Log("GetTDEndCallback:"+o.ToString());
		// Each end reply replaces netTDEndData with a new object filled by field-name reflection.
		netTDEndData = new PN_NetTDEndData();
		netTDEndData.Initialize(o);

		UnityEngine.Debug.Log("GetTDEndCallback Finish!!");
	}

	private void GetClearCallback(JSONObject o)
	{
		UnityEngine.Debug.Log("GetClearCallback:"+o.ToString());
	}

	private void GetClearMissionCallback(JSONObject o)
	{
		UnityEngine.Debug.Log("#########################");
		UnityEngine.Debug.Log(o);
	}
}
