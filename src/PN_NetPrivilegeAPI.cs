/*
 * Requests the active privileges through the shared PN_Network instance and stores the parsed
 * response in myData.
 */
using UnityEngine;

/// <summary>
/// 特典API
/// </summary>
public class PN_NetPrivilegeAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetPrivilegeActiveData myData;

    /// <summary>
    /// 新規取得
    /// </summary>
    public void Get()
    {
        PN_NetRequest request = new PN_NetRequest("privilege/active");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 返答
    /// </summary>
    void GetCallback(JSONObject o)
    {
        var dataArray = o.GetJSONArray("privileges");
        Debug.Log(o.ToString());
        // myData is replaced only when the response has a privileges array; otherwise it keeps its
        // earlier value, which is null before the first such response.
        if (dataArray != null) // 取得成功したか条件
        {
            myData = new PN_NetPrivilegeActiveData();
            myData.Initialize(o);
        }
    }
}
