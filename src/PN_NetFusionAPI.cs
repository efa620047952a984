/*
 * Sends monster fusion requests through the shared PN_Network instance and keeps the parsed
 * responses. A single fusion lands in responseParameter and the fuse-all request in fuseAllData;
 * each is replaced by a new object per response.
 */
using UnityEngine;

/// <summary>
/// 合成API
/// </summary>
public class PN_NetFusionAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetSaveFuseData responseParameter;
    public PN_NetFuseAllData fuseAllData;
    /// <summary>
    /// 合成処理
    /// </summary>
    public void fuse(int tBasePlayerMonsterId,int[] tMaterialPlayerMonsterIds,int[] tMatrialItemIds)
    {
        PN_NetRequest request = new PN_NetRequest("monster/fuse");
        request.parameter.PutInt("base_player_monster_id", tBasePlayerMonsterId);

        // A null id array becomes an empty JSON array, so both material keys are always present;
        // for example, fuse(10, null, new[]{3}) sends an empty monster list and an item list
        // holding 3.
        JSONArray monsterParam = new JSONArray();
        if (tMaterialPlayerMonsterIds != null)
        {
            foreach (int val in tMaterialPlayerMonsterIds)
            {
                monsterParam.PutInt(val);
            }
        }

        JSONArray itemParam = new JSONArray();
        if (tMatrialItemIds != null)
        {
            foreach (int val in tMatrialItemIds)
            {
                itemParam.PutInt(val);
            }
        }

        request.parameter.PutJSONArray("material_player_monster_ids", monsterParam);
        request.parameter.PutJSONArray("material_player_item_ids", itemParam);
        request.responseCompletedCallback += GetPlayCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// Sends no parameters; fuseAllCallBack parses the response into fuseAllData.
    /// </summary>
    public void fuseAll()
    {
        PN_NetRequest request = new PN_NetRequest("/monster/fuse/all");
        request.responseCompletedCallback += fuseAllCallBack;
        mNetwork.AddRequest(request);
    }

    void fuseAllCallBack(JSONObject o)
    {
        fuseAllData = new PN_NetFuseAllData();
        fuseAllData.Initialize(o);
    }

    /// <summary>
    /// 通信結果
    /// </summary>
    void GetPlayCallback(JSONObject o)
    {
        responseParameter = new PN_NetSaveFuseData();
        responseParameter.Initialize(o);
    }
}
