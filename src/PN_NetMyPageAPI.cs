/*
 * Fetches the my-page data and sends supporter request replies through the shared PN_Network
 * instance. The my-page callback parses the response into myPageData and passes the rewards of
 * login_bonus.standard and login_bonus.sp to CTDNetResult.CreateAutoCombineResult. The reply
 * callback stores its result in supporterReplyData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マイページAPI
/// </summary>
public class PN_NetMyPageAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();
    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetMyPageData myPageData;
    /// <summary>
    /// Stays null until the first supporter reply response has been parsed.
    /// </summary>
    public PN_NetSupporterReplyData supporterReplyData = null;
    /// <summary>
    /// 支援者クエストの依頼取得APIを呼ぶメソッド
    /// </summary>
    public void Get()
    {
        PN_NetRequest request = new PN_NetRequest("mypage");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// 支援者クエストの依頼返答
    /// </summary>
    public void SupporterRequest(List<int> tSupporterIds)
    {
        PN_NetRequest request = new PN_NetRequest("campaign/quest/supporter/request/reply");
        JSONArray param = new JSONArray();
        // A null id list sends an empty supporter_request_ids array instead of leaving the key
        // out.
        if (tSupporterIds != null)
        {
            foreach (int val in tSupporterIds)
            {
                param.PutInt(val);
            }
        }

        request.parameter.PutJSONArray("supporter_request_ids", param);
        request.responseCompletedCallback += SendSupporterRequestCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 通信結果
    /// </summary>
    void GetCallback(JSONObject o)
    {

        var dataArray = o.GetJSONArray("supporter_request_list");
        Debug.Log(o.ToString());
        // myPageData is replaced only when supporter_request_list is an array. Otherwise the
        // previous myPageData stays and no rewards are passed on.
        if (dataArray != null) // 取得成功したか条件
        {
            Debug.Log(o);
            myPageData = new PN_NetMyPageData();
            myPageData.Initialize(o);
            // Each reward list is checked along its whole path, so a missing bonus, section or
            // rewards skips only that part; standard rewards are handed over before sp rewards.
            if (myPageData.login_bonus != null)
            {
                if (myPageData.login_bonus.standard != null)
                {
                    if (myPageData.login_bonus.standard.rewards != null)
                    {
                        CTDNetResult.CreateAutoCombineResult(myPageData.login_bonus.standard.rewards);
                    }
                }
                if (myPageData.login_bonus.sp != null)
                {
                    if (myPageData.login_bonus.sp.rewards != null)
                    {
                        CTDNetResult.CreateAutoCombineResult(myPageData.login_bonus.sp.rewards);
                    }
                }
            }
            
        }
    }
    public void SendSupporterRequestCallback(JSONObject o)
    {
        supporterReplyData = new PN_NetSupporterReplyData();
        supporterReplyData.Initialize(o);
    }
}
