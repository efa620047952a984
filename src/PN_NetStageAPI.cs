/*
 * Requests player stage progress and keeps the last parsed reply. All three request methods
 * register the same GetCallback, so each handled response overwrites stage and stageList no matter
 * which request sent it. The two area-scoped requests send player_area_id; All sends nothing.
 */
using System.Collections.Generic;
using UnityEngine;

// 非同期ステージAPI
public class PN_NetStageAPI
{
	// ステージデータ
	public PN_NetStageData stage { get; private set; }

	// ステージリスト
	public List<PN_NetStageData> stageList { get; private set; }

	// ネットワーク通信マネージャー
	private PN_Network mNetwork = PN_Network.GetInstance();

	/// <summary>
	/// 全てのプレイヤーステージ情報を取得する
	/// </summary>
	public void All()
	{
		PN_NetRequest request = new PN_NetRequest("campaign/stage/all");
		request.responseCompletedCallback += GetCallback;

		mNetwork.AddRequest(request);
	}

	/// <summary>
	/// 最後にプレイしたプレイヤーステージを取得する
	/// </summary>
	/// <param name="tPlayerAreaId">プレイヤーエリアID</param>
	public void LastPlayed(int tPlayerAreaId)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/stage/lastplayed");
		request.parameter.PutInt("player_area_id", tPlayerAreaId);
		request.responseCompletedCallback += GetCallback;

		mNetwork.AddRequest(request);
	}

	/// <summary>
	/// 最新のプレイヤーステージを取得する
	/// </summary>
	/// <param name="tPlayerAreaId">プレイヤーエリアID</param>
	public void Newest(int tPlayerAreaId)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/stage/newest");
		request.parameter.PutInt("player_area_id", tPlayerAreaId);
		request.responseCompletedCallback += GetCallback;

		mNetwork.AddRequest(request);
	}

	/// <summary>
	/// プレイヤーステージ取得完了
	/// </summary>
	/// <param name="o"></param>
	private void GetCallback(JSONObject o)
	{
		// A fresh list per response leaves any earlier list reference held by callers untouched.
		stageList = new List<PN_NetStageData>();


		JSONObject player_stage = o.GetJSONObject("player_stage");
		if (player_stage != null)
		{
			// stage is replaced only when player_stage is present; otherwise it keeps its earlier
			// value.
			stage = new PN_NetStageData(player_stage);

			stageList.Clear();
			stageList.Add(stage);
		}

        JSONArray player_stages = o.GetJSONArray("player_stages");
		if (player_stages!= null)
		{
			// When player_stages is present it replaces the single entry added above, so a reply
			// with both yields only the array's stages.
			stageList.Clear();
            for (int i = 0, count = player_stages.Length(); i < count; i++)
			{
                stageList.Add(new PN_NetStageData((JSONObject)player_stages[i]));
			}
		}
	}
}
