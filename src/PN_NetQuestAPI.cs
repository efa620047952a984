/*
 * Sends quest progress requests and keeps the last parsed reply. All four request methods register
 * the same GetCallback and queue the request on the PN_Network instance. Each handled response
 * therefore overwrites quest and questList, whichever request produced it.
 */
using System.Collections.Generic;

public class PN_NetQuestAPI
{
    public PN_NetQuestData quest { get; private set; }

    public List<PN_NetQuestData> questList { get; private set; }

    private PN_Network mNetwork = PN_Network.GetInstance();

    public void All()
    {
        // All sends no parameters, while the other three identify the stage with player_stage_id.
        PN_NetRequest request = new PN_NetRequest("campaign/quest/all");
        request.responseCompletedCallback += GetCallback;

        mNetwork.AddRequest(request);
    }

    public void LastPlayed(int tPlayerStageId)
    {
        PN_NetRequest request = new PN_NetRequest("campaign/area/stage/quest/lastplayed");
        request.parameter.PutInt("player_stage_id", tPlayerStageId);
        request.responseCompletedCallback += GetCallback;

        mNetwork.AddRequest(request);
    }

    public void Newest(int tPlayerStageId)
    {
        PN_NetRequest request = new PN_NetRequest("campaign/area/stage/quest/newest");
        request.parameter.PutInt("player_stage_id", tPlayerStageId);
        request.responseCompletedCallback += GetCallback;

        mNetwork.AddRequest(request);
    }

    public void Next(int tPlayerStageId)
    {
        PN_NetRequest request = new PN_NetRequest("campaign/area/stage/quest/next");
        request.parameter.PutInt("player_stage_id", tPlayerStageId);
        request.responseCompletedCallback += GetCallback;

        mNetwork.AddRequest(request);
    }

    private void GetCallback(JSONObject o)
    {
        // A fresh list per response means that callers still holding the previous list keep the
        // earlier results.
        questList = new List<PN_NetQuestData>();


        JSONObject player_quest_result = o.GetJSONObject("player_quest");
        if (player_quest_result != null)
        {
            // quest is replaced only when player_quest is present; otherwise it keeps the value
            // from an earlier response.
            quest = new PN_NetQuestData(player_quest_result);

            questList.Clear();
            questList.Add(quest);
        }

        JSONArray player_quest_results = o.GetJSONArray("player_quests");
        if (player_quest_results != null)
        {
            // When player_quests is present it wins: the single quest added above is cleared, so a
            // reply that carries both yields only the array's entries.
            questList.Clear();
            for (int i = 0, count = player_quest_results.Length(); i < count; i++)
            {
                questList.Add(new PN_NetQuestData((JSONObject)player_quest_results[i]));
            }
        }
    }
}
