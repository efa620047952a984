/*
 * Sends tracking events through Partytrack. Three are one-time events, for a login streak, a
 * player level and a finished tutorial. Each one-time event is guarded by its own PlayerPrefs key,
 * which is written right after sending, so it fires only once for that preference store even if
 * its condition stays true. The invite event has no such guard.
 */
using UnityEngine;

/// <summary>
/// パーティトラックのスクリプトクラス
/// </summary>
public static class PN_Partytrack
{
    // ログイン3日目に呼ぶイベントの継続ログイン日数
    private const int LOGIN_CONTINUAL_DAYS = 2;
    // プレイヤーレベル10時に送るイベントの判定レベル
    private const int CHECK_PLAYER_LEVEL = 10;

    /// <summary>
    /// パーティトラック開始
    /// ※ゲーム開始時のみ、呼び出す
    /// </summary>
    public static void StartPartytrack()
    {
        Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
    }

    /// <summary>
    /// ログイン3日目で呼んでほしいイベントメソッド
    /// ※タイトルでプレイヤー情報が取得できた後に呼ぶこと
    /// </summary>
    public static void SendLoginEvnet()
    {
        // The key is tested first, so once it is set the player data is not consulted. A continual
        // login count of 2 or more triggers the event.
        if (!PlayerPrefs.HasKey("CheckContinual3DaysThrow") && PN_Player.continualLoginCount >= LOGIN_CONTINUAL_DAYS)
        {
            Partytrack.sendEvent(16373);
            // The stored value is never read back; only the key's presence matters.
            PlayerPrefs.SetInt("CheckContinual3DaysThrow", 1);
        }
    }

    /// <summary>
    /// プレイヤーレベルが10になった時に呼ぶイベントメソッド
    /// ※プレイヤー情報が更新された後に呼ぶこと
    /// </summary>
    public static void SendLevel10Event()
    {
        if (!PlayerPrefs.HasKey("CheckLevel10Throw") && PN_Player.playerLevel >= CHECK_PLAYER_LEVEL)
        {
            Partytrack.sendEvent(16375);
            PlayerPrefs.SetInt("CheckLevel10Throw", 1);
        }
    }

    /// <summary>
    /// チュートリアルをクリアした時に呼ぶイベントメソッド
    /// ※所持フラグでなく、チュートリアルの終了フラグで判断してるので必ずチュートリアル終了時に呼ばれるメソッドから呼ぶこと
    /// 　もしくは、チュートリアルが終了したか確認するフラグを参照すること
    /// </summary>
    public static void SendTutorialClearEvent()
    {
        // Reads the tutorial manager's finished flag, so PN_TutorialManager.Instance must exist
        // when this runs.
        if (!PlayerPrefs.HasKey("CheckTutorialThrow") && PN_TutorialManager.Instance.isTutorialFinished)
        { 
            Partytrack.sendEvent(16374);
            PlayerPrefs.SetInt("CheckTutorialThrow", 1);
        }
    }

    /// <summary>
    /// 友達招待時に呼ぶイベントメソッド
    /// ※タイトルで規約承諾済みであり、プレイヤー情報が取得できた後に呼ぶこと
    /// </summary>
    public static void SendFriendInviteEvent()
    {
        // No PlayerPrefs guard, so every call sends the event again.
        Partytrack.sendEvent(16376);
    }
}
