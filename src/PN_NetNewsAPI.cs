using UnityEngine;

/// <summary>
/// お知らせAPI
/// </summary>
public class PN_NetNewsAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetNewsData newsData;

    /// <summary>
    /// 新規取得
    /// </summary>
    public void Get()
    {
        // With no argument the first page is requested; the page number is sent as given, with no
        // range check.
        Get(1);
    }
    /// <summary>
    /// 派生
    /// </summary>
    public void Get(int tPageNo)
    {
        PN_NetRequest request = new PN_NetRequest("news");
        request.parameter.PutInt("page_number",tPageNo);
        request.responseCompletedCallback += Get_NetWorkCallBack;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// 返答
    /// </summary>
    void Get_NetWorkCallBack(JSONObject o)
    {
        newsData = new PN_NetNewsData();
        newsData.Initialize(o);
    }
}
