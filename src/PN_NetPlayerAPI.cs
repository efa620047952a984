/*
 * Wraps the player endpoints on the shared PN_Network instance: startup, player lookup and
 * creation, icons, AP recovery, app review, the master update check and loading save data. Lookup
 * by player id, lookup by the string user id and creation all share CommonCallback, which replaces
 * player and playerStatus. Those properties therefore reflect whichever of the three requests
 * completed last. Startup, icon get and set, and load each fill their own public field. The
 * review, AP recovery and master check callbacks are empty and store nothing.
 */
using UnityEngine;

/// <summary>
/// プレイヤーAPI
/// </summary>
public class PN_NetPlayerAPI
{
    // ネットワークインスタンス
    PN_Network mNetwork = PN_Network.GetInstance();

    /// <summary>
    /// セーブモデルのプロパティ
    /// </summary>
    public PN_NetCommonSaveModels saveModels;
    public PN_NetStartUpData startUp;
    public PN_NetGetIconData getIconData;
    public PN_NetSetIconData setIconData;

    /// <summary>
    /// 取得したデータのプロパティ
    /// </summary>
    public PN_NetPlayerData player { get; private set; }
    public PN_NetPlayerStatusData playerStatus { get; private set; }

    public void Get()
    {
        // -1 leaves player_id out, so the request carries no parameters.
        Get(-1);
    }
    /// <summary>
    /// StartUpNetwork
    /// </summary>
    public void StartGame()
    {
        PN_NetRequest request = new PN_NetRequest("startup");
        request.responseCompletedCallback += StartGameCallback;
        mNetwork.AddRequest(request);
    }

    public void Get(int tPlayerId)
    {
        PN_NetRequest request = new PN_NetRequest("player");
        if (tPlayerId >= 0)
            request.parameter.PutInt("player_id", tPlayerId);
        request.responseCompletedCallback += CommonCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// This uses the same endpoint and callback as Get, keyed by sollevik_user_id instead of
    /// player_id.
    /// </summary>
    public void GetPlayerInfoBySollevikUserId(string tSollevikUserId)
    {
        PN_NetRequest request = new PN_NetRequest("player");
        request.parameter.PutString("sollevik_user_id", tSollevikUserId);
        request.responseCompletedCallback += CommonCallback;
        mNetwork.AddRequest(request);
    }

    public void Create(string tPlayerName)
    {
        PN_NetRequest request = new PN_NetRequest("player/create");
        request.parameter.PutString("player_name", tPlayerName);
        request.responseCompletedCallback += CommonCallback;
        mNetwork.AddRequest(request);
    }

    public void GetIconData()
    {
        PN_NetRequest request = new PN_NetRequest("player/icon/get");
        request.responseCompletedCallback += GetIconCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// Both values go out as integers under icon_graphic_id and icon_graphic_type; the response
    /// replaces setIconData.
    /// </summary>
    public void SetIconData(int tId, int tType)
    {
        PN_NetRequest request = new PN_NetRequest("player/icon/set");
        request.parameter.PutInt("icon_graphic_id", tId);
        request.parameter.PutInt("icon_graphic_type", tType);
        request.responseCompletedCallback += SetIconCallback;
        mNetwork.AddRequest(request);
    }


    /// <summary>
    /// アプリレビュー
    /// </summary>
    public void ApiReview()
    {
        PN_NetRequest request = new PN_NetRequest("app/review");
        request.responseCompletedCallback += ApiReviewCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// APを回復させる
    /// </summary>
    public void RecoverAP(int tCost)
    {
        PN_NetRequest request = new PN_NetRequest("player/recover/ap");
        // payment_type is fixed here, and only payment_cost follows the caller's value. The
        // callback is empty, so nothing in this class reflects the recovery afterwards.
        request.parameter.PutInt("payment_type", 1);
        request.parameter.PutInt("payment_cost", tCost);
        request.responseCompletedCallback += RecoverCallback;
        mNetwork.AddRequest(request);
    }
    /// <summary>
    /// マスターチェック
    /// </summary>
    public void CheckMasterUpdate()
    {
        PN_NetRequest request = new PN_NetRequest("/master/update/check");
        request.responseCompletedCallback += CheckMastgerUpdateCallback;
        mNetwork.AddRequest(request);
    }
    void CheckMastgerUpdateCallback(JSONObject o)
    {

    }
    /// <summary>
    /// アイコンを取得する
    /// </summary>
    void GetIconCallback(JSONObject o)
    {
        getIconData = new PN_NetGetIconData();
        getIconData.Initialize(o);
    }

    /// <summary>
    /// AP回復
    /// </summary>
    void RecoverCallback(JSONObject o)
    {
    }
    /// <summary>
    /// アイコンを設定する
    /// </summary>
    void SetIconCallback(JSONObject o)
    {
        setIconData = new PN_NetSetIconData();
        setIconData.Initialize(o);
    }

    /// <summary>
    /// スタートアップ
    /// </summary>
    void StartGameCallback(JSONObject o)
    {
        startUp = new PN_NetStartUpData();
        startUp.Initialize(o);
    }

	/// <summary>
	/// アプリレビュー
	/// </summary>
    void ApiReviewCallback(JSONObject o)
    {
    }
    /// <summary>
    /// 個人情報
    /// </summary>
    void CommonCallback(JSONObject o)
    {
        // player and playerStatus are replaced together on each response, from its player and
        // player_status objects, so both always come from the same reply.
        player = new PN_NetPlayerData();
        player.Initialize(o.GetJSONObject("player"));

        playerStatus = new PN_NetPlayerStatusData();
        playerStatus.Initialize(o.GetJSONObject("player_status"));
    }

    /// <summary>
    /// セーブデータの読み込み
    /// </summary>
    public void Load()
    {
        PN_NetRequest request = new PN_NetRequest("player/load");
        request.responseCompletedCallback += LoadCallback;
        mNetwork.AddRequest(request);
    }

    /// <summary>
    /// セーブデータ
    /// </summary>
    void LoadCallback(JSONObject o)
    {
        // saveModels is initialized from the whole response rather than from a sub-object.
        saveModels = new PN_NetCommonSaveModels();
        saveModels.Initialize(o);
    }
}
