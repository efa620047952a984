using UnityEngine;
using System;

/// <summary>
/// ローカルプッシュ通知クラス
/// </summary>
public class PN_LocalNotification {
    
    #if UNITY_ANDROID

    //ローカルプッシュ通知文章
    private const string AP_FULL_WORD =
        "冒険Pが全快したぞ！ 冒険へGO！";
    private const string BP_FULL_WORD =
        "BPが全快したぞ！ RAIDバトルへGO！";
    private const string LOGIN_BONUS_WORD =
        "本日のログインボーナスを受け取っていないよ！";

    private string mLocalPushWord = AP_FULL_WORD;

    /// <summary>
    /// ローカルプッシュ通知チェック
    /// </summary>
    /// <returns></returns>
    public bool CheckLocalPush()
    {
        //　現在時刻とAP全回復時刻を比較する
        DateTime now = DateTime.Now;

        if (PlayerPrefs.HasKey("FullRecoverTime"))
        {
            // AP全回復時刻を取得
            string stringFullRecoverTime = PlayerPrefs.GetString("FullRecoverTime");
            DateTime fullRecoverTime =
                DateTime.FromBinary(Convert.ToInt64(stringFullRecoverTime));
            PN_Debug.Log("now     : " + now);
            PN_Debug.Log("recover : " + fullRecoverTime);
            //　全回復時刻を現在時刻を比較
            if (now >= fullRecoverTime)
            {
                if (PlayerPrefs.GetInt("LocalNotification") == 1 ||
                    PlayerPrefs.HasKey("LocalNotification"))
                {
                    Debug.Log("Android Local Push!!");
                }
            }
        }

        return true;
    }

    private bool SendLocalPush()
    {
        return true;
    }

#endif

}
