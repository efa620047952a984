/*
 * Plays a gacha through the shared PN_Network instance. When the response arrives, its
 * save_resources array becomes saveResources, which is then passed on to
 * CTDNetResult.CreateAutoCombineResult.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガチャAPI
/// </summary>
public class PN_NetGachaAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public List<PN_NetSaveResourceData> saveResources;

    /// <summary>
    /// ガチャを引く
    /// </summary>
    public void Play(int tGachaId, int tCount, int tPayType)
    {
        PN_NetRequest request = new PN_NetRequest("gacha/play");
        request.parameter.PutInt("gacha_id", tGachaId);
        request.parameter.PutInt("play_count", tCount);
        request.parameter.PutInt("payment_type", tPayType);
        request.responseCompletedCallback += GetPlayCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 通信結果
    /// </summary>
    void GetPlayCallback(JSONObject o)
    {
        Debug.Log("GACHA :" + o.ToString());
        // saveResources is rebuilt for each response. If save_resources is missing, the list stays
        // empty and an empty array is still passed to CreateAutoCombineResult.
        saveResources = new List<PN_NetSaveResourceData>();
        var tSaveResources = o.GetJSONArray("save_resources");
        if(tSaveResources!= null)
        {
            for (int i = 0; i < tSaveResources.Length(); ++i)
            {
                PN_NetSaveResourceData resource = new PN_NetSaveResourceData();
                resource.Initialize(tSaveResources[i] as JSONObject);
                saveResources.Add(resource);
            }
        }
        CTDNetResult.CreateAutoCombineResult(saveResources.ToArray());
    }
}
