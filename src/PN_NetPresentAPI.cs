/*
 * Lists and receives presents through the shared PN_Network instance. Listing parses into
 * netPresentData. Receiving selected presents and receiving all of them share CommonCallback,
 * which parses into receivePresentData. When the response has present_receive_result,
 * CommonCallback also passes it to CTDNetResult.CreateAutoCombineResult. Both fields use the
 * PN_NetPresentData type.
 */
using UnityEngine;

/// <summary>
/// プレゼントAPI
/// </summary>
public class PN_NetPresentAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetPresentData netPresentData;
    public PN_NetPresentData receivePresentData;

    /// <summary>
    /// 自分のプレゼント一覧を取得
    /// </summary>
    public void Get()
    {
        // The no-argument form reads the static PN_Player.playerId, so that value must be set
        // before the call.
        Get(PN_Player.playerId);
    }
    /// <summary>
    /// プレゼントＡＰＩのget
    /// </summary>
    public void Get(int tPlayerId)
    {
        PN_NetRequest request = new PN_NetRequest("present");
        request.parameter.PutInt("player_id", tPlayerId);
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// レスポンス
    /// </summary>
    void GetCallback(JSONObject o)
    {
        Debug.Log("PN_NetPresentAPI.Get :" + o.ToString());
        netPresentData = new PN_NetPresentData();
        netPresentData.Initialize(o);
    }
    /// <summary>
    /// プレゼントＡＰＩのLeceive
    /// </summary>
    public void Receive(int[] tPlayerPresentIds)
    {
        var lPlayerPresentIdsArray = new JSONArray();
        // The ids are copied in order into a JSON array; an empty array sends an empty
        // player_present_ids list.
        for (int i = 0; i < tPlayerPresentIds.Length; i++)
        {
            lPlayerPresentIdsArray.PutInt(tPlayerPresentIds[i]);
        }
        PN_NetRequest request = new PN_NetRequest("present/receive");
        request.parameter.PutJSONArray("player_present_ids", lPlayerPresentIdsArray);
        Debug.Log("Precent Recieve :" + request.parameter);
        request.responseCompletedCallback += CommonCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// プレゼントＡＰＩの全て受け取る
    /// </summary>
    public void ReceiveAll()
    {
        PN_NetRequest request = new PN_NetRequest("present/receive/all");
        request.responseCompletedCallback += CommonCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// 通信結果
    /// </summary>
    public void CommonCallback(JSONObject o)
    {

        Debug.Log("CommonCallback :" + o.ToString());
        receivePresentData = new PN_NetPresentData();
        receivePresentData.Initialize(o);
        // Without present_receive_result the parsed data is still kept, but nothing is passed on
        // for combining.
        if (receivePresentData.present_receive_result != null)
        {
            CTDNetResult.CreateAutoCombineResult(receivePresentData.present_receive_result);
        }

    }
}
