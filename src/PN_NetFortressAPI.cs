/*
 * Sends the fortress requests (list, level-up, buy, activate) through the shared PN_Network
 * instance and keeps each parsed response in its own public field. GetCallback builds fortressList
 * from an optional single player_fortress object followed by an optional player_fortresses array.
 * The other three callbacks each parse the response's player_fortress object into their own data
 * type. Activating also writes the new active id into the static PN_Player.activePlayerFortressId.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_NetFortressAPI
{
    PN_Network mNetwork = PN_Network.GetInstance();
    public PN_NetFortressData fortress { get; private set; }
    public List<PN_NetFortressData> fortressList { get; private set; }
    public PN_NetFortressLevelUpData netFortressLevelUpData;
    public PN_NetFortressBuyData netFortressBuyData;
    public PN_NetFortressActiveData netFortressActiveData;
    public void All()
    {
        PN_NetRequest request = new PN_NetRequest("fortress/all");
        request.responseCompletedCallback += GetCallback;
        mNetwork.AddRequest(request);
    }

    public void Levelup(int tPlayerFortressId,int tPayment_type,bool tLevelUpTutorial)
    {
        PN_NetRequest request = new PN_NetRequest("fortress/levelup");
        request.parameter.PutInt("player_fortress_id", tPlayerFortressId);
        request.parameter.PutInt("payment_type", tPayment_type);
        // The tutorial key is sent only when the flag is true; a false argument leaves
        // tutorial_end_category out entirely instead of sending false.
        if (tLevelUpTutorial)
        {
            request.parameter.PutBoolean("tutorial_end_category", tLevelUpTutorial);
        }
        request.responseCompletedCallback += GetLevelUpCallback;
        mNetwork.AddRequest(request);
    }

    public void Buy(int tPlayerFortressId, int tPayment_type)
    {
        PN_NetRequest request = new PN_NetRequest("fortress/buy");
        request.parameter.PutInt("player_fortress_id", tPlayerFortressId);
        request.parameter.PutInt("payment_type", tPayment_type);
        request.responseCompletedCallback += GetBuyCallback;
        mNetwork.AddRequest(request);
    }
    public void Active(int tPlayerFortressId)
    {
        PN_NetRequest request = new PN_NetRequest("fortress/active");
        request.parameter.PutInt("player_fortress_id", tPlayerFortressId);
        request.responseCompletedCallback += GetActiveCallback;
        mNetwork.AddRequest(request);
    }


    void GetCallback(JSONObject o)
    {
        // The list is recreated on each response. The fortress property is reassigned only when
        // player_fortress is present; otherwise it keeps the object from an earlier response.
        fortressList = new List<PN_NetFortressData>();
        var dataO = o.GetJSONObject("player_fortress");
        if(dataO != null)
        {
            fortress = new PN_NetFortressData();
            fortress.Initialize(dataO);
            fortressList.Clear();
            fortressList.Add(fortress);
        }

        // Entries from player_fortresses are appended after the single fortress, so when both keys
        // are present the single one sits at index 0.
        var dataArray = o.GetJSONArray("player_fortresses");
        if(dataArray != null)
        {
            for (int i = 0; i < dataArray.Length(); ++i)
            {
                PN_NetFortressData netFortress = new PN_NetFortressData();
                netFortress.Initialize(dataArray[i] as JSONObject);
                fortressList.Add(netFortress);
            }
        }
    }
    void GetBuyCallback(JSONObject o)
    {
        // The data object is created before the key check, so netFortressBuyData is non-null after
        // any response, even when player_fortress is absent and Initialize never ran.
        netFortressBuyData = new PN_NetFortressBuyData();
        var dataO = o.GetJSONObject("player_fortress");
        if(dataO != null)
        {
            netFortressBuyData.Initialize(dataO);
        }
    }

    void GetLevelUpCallback(JSONObject o)
    {
        // As in the buy callback, a fresh object is stored whether or not player_fortress exists.
        netFortressLevelUpData = new PN_NetFortressLevelUpData();
        var dataO = o.GetJSONObject("player_fortress");
        if (dataO != null)
        {
            netFortressLevelUpData.Initialize(dataO);
        }
    }
    private void GetActiveCallback(JSONObject o)
    {
        netFortressActiveData = new PN_NetFortressActiveData();
        var dataO = o.GetJSONObject("player_fortress");
        if (dataO != null)
        {
            netFortressActiveData.Initialize(dataO);
            // This writes global player state, so other code reading
            // PN_Player.activePlayerFortressId sees the new id once this callback has run; without
            // player_fortress the static value stays as it was.
            PN_Player.activePlayerFortressId =   netFortressActiveData.after_active_player_fortress.id;
        }
    }
}
