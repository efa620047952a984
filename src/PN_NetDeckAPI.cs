/*
 * Wraps the deck endpoints. Each public method builds a PN_NetRequest for one path, adds its
 * parameters, subscribes a callback and queues the request on the shared PN_Network instance. Get,
 * All and Update share GetCallback, which replaces deckList with the decks parsed from the
 * response, so deckList reflects whichever of them completed last. Renaming and activating a deck
 * have empty callbacks and leave deckList untouched.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// デッキAPI
/// </summary>
public class PN_NetDeckAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public List<PN_NetDeckData> deckList { get; private set; }

    /// <summary>
    /// デッキ情報取得
    /// </summary>
    public void Get()
    {
        // -1 means "not given": the three-argument overload adds a parameter only when its value
        // is zero or more, so this request carries neither player_id nor target_group_number.
        Get(-1, -1);
    }

    public void Get(int tPlayerId)
    {
        Get(tPlayerId, -1);
    }

    /// <summary>
    /// A negative value leaves its key out; for example, Get(7) sends player_id=7 with no group
    /// number, and Get(7, 2) sends both.
    /// </summary>
    public void Get(int tPlayerId, int tGroupNumber)
    {
        PN_NetRequest request = new PN_NetRequest("deck");
        if(tPlayerId >= 0)
            request.parameter.PutInt("player_id", tPlayerId);
        if(tGroupNumber >= 0)
            request.parameter.PutInt("target_group_number", tGroupNumber);
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// デッキ一括で取得
    /// </summary>
    public void All()
    {
        PN_NetRequest request = new PN_NetRequest("deck/all");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// デッキ更新メソッド
    /// </summary>
    public void UpdateActiveDeck(int tActivePlayerDeckGroupNumber)
    {
        PN_NetRequest request = new PN_NetRequest("deck/active/update");
        request.parameter.PutInt("active_player_deck_group_number", tActivePlayerDeckGroupNumber);
        request.responseCompletedCallback += GetActiveDeckCallback;
        mNetwork.AddRequest(request);
    }

    public void ChangeName(string player_deck_name, int player_deck_group_number)
    {
        PN_NetRequest request = new PN_NetRequest("deck/name/update");
        request.parameter.PutString("player_deck_name", player_deck_name);
        request.parameter.PutInt("player_deck_group_number", player_deck_group_number);
        request.responseCompletedCallback += GetChangeDeckNameCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 所属モンスター更新
    /// </summary>
    /// <param name="tPlayerDeckArray"></param>
    /// <param name="tNameArray"></param>
    public void Update(JSONArray tPlayerDeckArray, JSONArray tNameArray)
    {
        PN_NetRequest request = new PN_NetRequest("deck/update");
        // Both arrays are sent as given, and GetCallback parses the reply, so deckList is rebuilt
        // from this response's player_decks.
        request.parameter.PutJSONArray("player_decks", tPlayerDeckArray);
        request.parameter.PutJSONArray("player_deck_names", tNameArray);
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// 通信結果
    /// </summary>
    void GetCallback(JSONObject o)
    {
        // A new list is built on every response instead of clearing the old one, so a reference a
        // caller kept to the old deckList still holds the previous contents.
        deckList = new List<PN_NetDeckData>();
        var deckArray = o.GetJSONArray("player_decks");
        for(int i = 0; i < deckArray.Length(); ++i)
        {
            PN_NetDeckData netDeck = new PN_NetDeckData();
            netDeck.Initialize(deckArray[i] as JSONObject);
            deckList.Add(netDeck);
        }
    }

    /// <summary>
    /// Nothing is parsed from the rename response, so deckList keeps its earlier entries until the
    /// next Get, All or Update completes.
    /// </summary>
    void GetChangeDeckNameCallback(JSONObject o)
    {
    }

    void GetActiveDeckCallback(JSONObject o)
    {
    }
}
