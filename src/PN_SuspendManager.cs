/*
 * Reacts to the application being paused or resumed. On pause it runs a local-notification check;
 * on resume it calls stopService on an Android Java object. That object is kept in a static field,
 * created in Awake and created again on resume if it is missing.
 */
using UnityEngine;

public class PN_SuspendManager : MonoBehaviour
{
    private static AndroidJavaObject m_plugin = null;

    public void Awake()
    {
        m_plugin =new AndroidJavaObject("jp.co.evmelor.localnotification.NotificationService");
    }

    private void Update()
    {
    }

    private void LocalPushSuspend(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // アプリが一時停止になった
            PN_Debug.Log("applicationWillResignActive or onPause");
            // A new notification object is created on every pause and used only for this one
            // check.
            PN_LocalNotification tPN_LocalNotification = new PN_LocalNotification();
            tPN_LocalNotification.CheckLocalPush();
        }
        else
        {
            // 一時停止状態から復帰した
            PN_Debug.Log("applicationDidBecomeActive or onResume");
            if (m_plugin == null)
            {
                m_plugin =new AndroidJavaObject("jp.co.evmelor.localnotification.NotificationService");
            }
            m_plugin.Call("stopService");
        }
    }

    private void SoundSuspend(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // アプリ一時停止でbgm再開した場合にSE,BGMが聞こえるよう再設定(to5対応)
            if (ChekMusicPlayer.bMusicPlayerPlaying == true)
            {
                PN_Player.bgmVolume = 0;
            }
            PN_Player.SaveAudioVolume();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        LocalPushSuspend(pauseStatus);
    }
}
