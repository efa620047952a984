/*
 * Requests the home-screen detail for a target player through the shared PN_Network instance and
 * stores the parsed response in playerDetailPageInfoData.
 */
using UnityEngine;

/// <summary>
/// プレイヤー詳細API
/// </summary>
public class PN_NetPlayerDetailAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetPlayerDetailPageInfoData playerDetailPageInfoData;

    /// <summary>
    /// ホーム画面詳細情報を取得
    /// </summary>
    public void GetPageInfo(int tPlayerId)
    {
        PN_NetRequest request = new PN_NetRequest("player/home/detail");
        request.parameter.PutInt("target_player_id", tPlayerId);
        request.responseCompletedCallback += GetPageInfoCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 通信結果
    /// </summary>
    public void GetPageInfoCallback(JSONObject o)
    {
        // A new object is made per response, so a reference kept from an earlier call still shows
        // the previously requested player.
        playerDetailPageInfoData = new PN_NetPlayerDetailPageInfoData();
        playerDetailPageInfoData.Initialize(o);
    }
}
