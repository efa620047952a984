/*
 * Sends the friend-related requests through the shared PN_Network instance: listing, searching,
 * recommendations, friend requests with their accept, deny, cancel, block, unblock and remove
 * actions, and likes. Each request subscribes one callback, which replaces a dedicated public data
 * field with a new object initialized from the whole response. Listing, both searches and the
 * recommendation search all land in netFriendAllData. Both like requests land in netSendLikeData,
 * so each field holds whichever matching response completed last. Every friend-request action
 * sends the other player's id under target_player_id.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_NetFriendAPI
{
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetPlayerData player { get; private set; }
    public PN_NetPlayerStatusData playerStatus { get; private set; }
    public int friendStatus { get; private set; }

    public PN_NetFriendAllData netFriendAllData;
    public PN_NetFriendSendData netFriendSendData;
    public PN_NetFriendAcceptData netFriendAcceptData;
    public PN_NetFriendBlockData netFriendBlockData;
    public PN_NetFriendDenyData netFriendDenyData;
    public PN_NetFriendUnBlockData netFriendUnBlockData;
    public PN_NetFriendRemoveData netFriendRemoveData;
    public PN_NetFriendCancelData netFriendCancelData;

    public PN_NetSendLikeData netSendLikeData;

    public void All()
    {
        PN_NetRequest request = new PN_NetRequest("friend/all");
        request.responseCompletedCallback += FriendAllCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// Uses the same endpoint as All, with friend_status added as a filter value; the response goes
    /// to the same callback and field.
    /// </summary>
    public void AllStatus(int tSearchStatus)
    {
        PN_NetRequest request = new PN_NetRequest("friend/all");
        request.parameter.PutInt("friend_status", tSearchStatus);
        request.responseCompletedCallback += FriendAllCallback;
        mNetwork.AddRequest(request);
    }
    public void Search(string tSearchName, int tPageNumber)
    {
        PN_NetRequest request = new PN_NetRequest("friend/search");
        request.parameter.PutString("search_name", tSearchName);
        request.parameter.PutInt("page_number", tPageNumber);
        request.responseCompletedCallback += SearchCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// Posts the ids as an integer array to the player search path but reuses SearchCallback, so
    /// results are read from netFriendAllData just like a name search. An empty list sends an empty
    /// array.
    /// </summary>
    public void SearchMulti(List<int> _tIds)
    {
        PN_NetRequest request = new PN_NetRequest("player/search");
        JSONArray array = new JSONArray();
        foreach (var a in _tIds)
        {
            array.PutInt(a);
        }
        request.parameter.PutJSONArray("target_player_ids", array);
        request.responseCompletedCallback += SearchCallback;
        mNetwork.AddRequest(request);
    }

    public void Send(int target_friend_player_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/send");
        request.parameter.PutInt("target_player_id", target_friend_player_id);
        request.responseCompletedCallback += SendCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// Although the argument is named player_friend_id, it is sent under target_player_id like the
    /// other friend-request actions.
    /// </summary>
    public void Cancel(int player_friend_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/cancel");
        request.parameter.PutInt("target_player_id", player_friend_id);
        request.responseCompletedCallback += CancelCallback;
        mNetwork.AddRequest(request);
    }

    public void Block(int target_player_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/block");
        request.parameter.PutInt("target_player_id", target_player_id);
        request.responseCompletedCallback += BlockCallback;
        mNetwork.AddRequest(request);
    }

    public void Deny(int target_player_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/deny");
        request.parameter.PutInt("target_player_id", target_player_id);
        request.responseCompletedCallback += DenyCallback;
        mNetwork.AddRequest(request);
    }

    public void UnBlock(int target_player_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/unblock");
        request.parameter.PutInt("target_player_id", target_player_id);
        request.responseCompletedCallback += UnBlockCallback;
        mNetwork.AddRequest(request);
    }

    public void Remove(int target_friend_player_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/remove");
        request.parameter.PutInt("target_player_id", target_friend_player_id);
        request.responseCompletedCallback += RemoveCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// As with Cancel, the player_friend_id argument is sent as target_player_id.
    /// </summary>
    public void Accept(int player_friend_id)
    {
        PN_NetRequest request = new PN_NetRequest("friend/request/accept");
        request.parameter.PutInt("target_player_id", player_friend_id);
        request.responseCompletedCallback += AcceptCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// Every id is copied into a JSON array in order, and where is sent alongside it as a plain
    /// integer; the parsed response replaces netSendLikeData.
    /// </summary>
    public void SendLike(int[] player_ids, int where)
    {
        PN_NetRequest request = new PN_NetRequest("friend/like/send");
        JSONArray jsonArray = new JSONArray();
        foreach (var item in player_ids)
        {
            jsonArray.PutInt(item);
        }
        request.parameter.PutJSONArray("player_ids", jsonArray);
        request.parameter.PutInt("where", where);
        request.responseCompletedCallback += SendLikeCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// Sends no parameters; the response overwrites the same netSendLikeData field that SendLike
    /// uses.
    /// </summary>
    public void SendLikeAll()
    {
        PN_NetRequest request = new PN_NetRequest("friend/like/send/all");
        request.responseCompletedCallback += SendLikeAllCallback;
        mNetwork.AddRequest(request);
    }
    // レコメンドされたユーザー情報の取得
    public void SearchReccomend()
    {
        PN_NetRequest request = new PN_NetRequest("friend/recommend/search");
        request.responseCompletedCallback += SearchReccomendCallBack;
        mNetwork.AddRequest(request);
    }

    public void SendLikeCallback(JSONObject o)
    {
        // Logs the raw response before parsing; SendLikeAllCallback parses the same way without
        // logging.
        Debug.Log("SendLikeCallback = " + o);
        netSendLikeData = new PN_NetSendLikeData();
        netSendLikeData.Initialize(o);
    }

    public void SendLikeAllCallback(JSONObject o)
    {
        netSendLikeData = new PN_NetSendLikeData();
        netSendLikeData.Initialize(o);
    }


    public void CancelCallback(JSONObject o)
    {
        netFriendCancelData = new PN_NetFriendCancelData();
        netFriendCancelData.Initialize(o);
    }

    public void RemoveCallback(JSONObject o)
    {
        netFriendRemoveData = new PN_NetFriendRemoveData();
        netFriendRemoveData.Initialize(o);
    }

    public void UnBlockCallback(JSONObject o)
    {
        netFriendUnBlockData = new PN_NetFriendUnBlockData();
        netFriendUnBlockData.Initialize(o);
    }

    public void DenyCallback(JSONObject o)
    {
        netFriendDenyData = new PN_NetFriendDenyData();
        netFriendDenyData.Initialize(o);
    }



    /// <summary>
    /// This callback, FriendAllCallback and SearchReccomendCallBack all build the same
    /// PN_NetFriendAllData type into one field, so the field alone does not tell which request
    /// produced it.
    /// </summary>
    public void SearchCallback(JSONObject o)
    {
        netFriendAllData = new PN_NetFriendAllData();
        netFriendAllData.Initialize(o);
    }

    public void FriendAllCallback(JSONObject o)
    {
        netFriendAllData = new PN_NetFriendAllData();
        netFriendAllData.Initialize(o);
    }
    public void SearchReccomendCallBack(JSONObject o)
    {
        netFriendAllData = new PN_NetFriendAllData();
        netFriendAllData.Initialize(o);
    }

    public void SendCallback(JSONObject o)
    {
        netFriendSendData = new PN_NetFriendSendData();
        netFriendSendData.Initialize(o);
    }

    public void AcceptCallback(JSONObject o)
    {
        netFriendAcceptData = new PN_NetFriendAcceptData();
        netFriendAcceptData.Initialize(o);
    }

    public void BlockCallback(JSONObject o)
    {
        netFriendBlockData = new PN_NetFriendBlockData();
        netFriendBlockData.Initialize(o);
    }
}
