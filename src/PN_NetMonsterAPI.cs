/*
 * Requests one or all player monsters through the shared PN_Network instance. Every request shares
 * GetCallback, which rebuilds monsterList from an optional single player_monster object followed
 * by an optional player_monsters array.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モンスターAPI
/// </summary>
public class PN_NetMonsterAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetMonsterData monster { get; private set; }
    public List<PN_NetMonsterData> monsterList { get; private set; }
    
    public void Get()
    {
        Get(-1, -1);
    }

    public void Get(int tPlayerId)
    {
        Get(tPlayerId, -1);
    }

    /// <summary>
    /// Negative ids are left out: Get() sends no parameters, Get(3) sends only player_id=3, and
    /// Get(3, 12) sends both player_id and player_monster_id.
    /// </summary>
    public void Get(int tPlayerId, int tPlayerMonsterId)
    {
        PN_NetRequest request = new PN_NetRequest("monster");
        if (tPlayerId >= 0)
            request.parameter.PutInt("player_id", tPlayerId);
        if (tPlayerMonsterId >= 0)
            request.parameter.PutInt("player_monster_id", tPlayerMonsterId);
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    public void All()
    {
        PN_NetRequest request = new PN_NetRequest("monster/all");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 通信結果を取得
    /// </summary>
    void GetCallback(JSONObject o)
    {
        monsterList = new List<PN_NetMonsterData>();

        var monsterObj = o.GetJSONObject("player_monster");
        // monster is reassigned only when player_monster is present; otherwise it keeps the object
        // from an earlier response, while monsterList may hold only the array entries.
        if(monsterObj != null)
        {
            monster = new PN_NetMonsterData(monsterObj);
            monsterList.Clear();
            monsterList.Add(monster);
        }

        var monsterArray = o.GetJSONArray("player_monsters");
        if (monsterArray != null)
        {
            for (int i = 0; i < monsterArray.Length(); ++i)
            {
                monsterList.Add(new PN_NetMonsterData(monsterArray[i] as JSONObject));
            }
        }
    }
}
