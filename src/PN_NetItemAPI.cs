/*
 * Requests the player's items through the shared PN_Network instance; when the response arrives,
 * itemList is rebuilt from its counted_player_items array.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムAPI
/// </summary>
public class PN_NetItemAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public List<PN_NetItemData> itemList { get; private set; }

    /// <summary>
    /// アイテム一括で取得
    /// </summary>
    public void All()
    {
        PN_NetRequest request = new PN_NetRequest("item");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// 通信結果
    /// </summary>
    void GetCallback(JSONObject o)
    {
        // A new list is made per response, holding one PN_NetItemData per array entry in array
        // order, so references to an older itemList keep their old items.
        itemList = new List<PN_NetItemData>();
        var dataArray = o.GetJSONArray("counted_player_items");
        for (int i = 0; i < dataArray.Length(); ++i)
        {
            itemList.Add(new PN_NetItemData(dataArray[i] as JSONObject));
        }
    }
}
