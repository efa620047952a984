/*
 * Requests the campaign mission data through the shared PN_Network instance and rebuilds
 * missionList from the response's clear_missions array.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ミッションAPI
/// </summary>
public class PN_NetMissionAPI
{

    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();
    

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public List<PN_NetMissionData> missionList { get; private set; }


    /// <summary>
    /// ミッション一括で取得
    /// </summary>
    public void All()
    {
        PN_NetRequest request = new PN_NetRequest("campaign/mission/all");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 通信結果
    /// </summary>
    void GetCallback(JSONObject o)
    {
        // The list is replaced rather than cleared on each response, so lists obtained earlier
        // keep their old entries; the order follows clear_missions.
        missionList = new List<PN_NetMissionData>();
        var dataArray = o.GetJSONArray("clear_missions");
        for (int i = 0; i < dataArray.Length(); ++i)
        {
            missionList.Add(new PN_NetMissionData(dataArray[i] as JSONObject));
        }
    }
}
