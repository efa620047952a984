/*
 * Keeps one sub-scene object for the seventh scene group, holding either the friend list or the
 * friend farm component. ChangeScene only records a request; FixedUpdate then destroys the current
 * sub-scene on one tick and builds the new one once mChangeStep reaches mChangeWait. A static
 * instance set in Awake lets the static methods reach the live controller, and SetFriendFarmStart
 * makes the next Start open the farm once.
 */
using UnityEngine;
using System;


//================================================================================
// シーン遷移管理
// 第７シーングループ
//================================================================================
public class PN_Scene_07_Controller : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this object and is read by the next instance's Start.
    /// </summary>
    private static SCENE mDefaultScene = SCENE.Friend;

    /// <summary>
    /// Unknown means no pending change; RestoreController acts only while nextScene holds a real
    /// scene.
    /// </summary>
    protected internal SCENE nextScene = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene = SCENE.Unknown;

    private int mChangeStep;
    /// <summary>
    /// Number of ticks counted from the destroy tick before the new scene is built; reset to 1
    /// after each change.
    /// </summary>
    private int mChangeWait = 1;
    private GameObject mSceneController;


    //============================================================
    // シーン列挙 
    //============================================================
    public enum SCENE { Friend, FriendFarm, Unknown = -1 };

/// <summary>
/// フレンド農場からフレンド一覧シーンに戻った場合に
/// フレンド一覧画面を表示するためにデフォルトシーンを設定
/// </summary>
	public static void SetFriendFarmStart(){
		mDefaultScene = SCENE.FriendFarm;
	}

    //============================================================
    // シーンの取得 
    //============================================================
    private static PN_Scene_07_Controller mInstance = null;
    /// <summary>
    /// Null until an instance's Awake runs; ChangeScene, SetChangeWait and RemoveScene dereference
    /// it, so they need a live instance.
    /// </summary>
    public static PN_Scene_07_Controller GetInstance()
    {
        return mInstance;
    }

    //============================================================
    // シーン開始時のイベント 
    //============================================================
    private void Awake()
    {
        // A newer instance replaces the static reference.
        mInstance = this;
    }

    //============================================================
    // シーン開始時のイベント 
    //============================================================
    private void Start()
    {
        RefreshController(mDefaultScene);
		//デフォルトシーンがフレンド農場ならデフォルトシーンをフレンドに戻す
		if( mDefaultScene == SCENE.FriendFarm ){
			// The farm start applies to a single Start; later loads of this group open the friend
			// list.
			mDefaultScene = SCENE.Friend;
		}
    }

    //============================================================
    // 更新時のイベント
    //============================================================
    private void Update()
    {
    }

    //============================================================
    // 固定更新時のイベント 
    //============================================================
    private void FixedUpdate()
    {
        RestoreController();
    }

    //============================================================
    // シーンを更新
    //============================================================
    public void RefreshController(SCENE tScene)
    {
		Debug.Log("Test");
        DestroyController();
        // A fresh GameObject holds the selected component; for Unknown no component is added and
        // the object stays empty.
        GameObject sub_scene = new GameObject("SubSceneController");
        switch (tScene)
        {
        case SCENE.Friend: 		sub_scene.AddComponent<PN_Scene_0700_Friend>();		break;
        case SCENE.FriendFarm: 	sub_scene.AddComponent<PN_Scene_0700_FriendFarm>(); break;
        }
        mSceneController 	= sub_scene;
        ZUIAudioManager.SetMasterVolume(1.0f);
    }

    //============================================================
    // シーンを遷移する
    //============================================================
    private void RestoreController()
    {
        if (nextScene != SCENE.Unknown)
        {
            if (mChangeStep == 0)
            {
                // With mChangeWait 1, tick one destroys and sets step 1, and tick two builds. With
                // wait 3: destroy, step 2, step 3, then build on tick four.
                DestroyController();
                ++mChangeStep;
            }
            else if (mChangeStep == mChangeWait)
            {
                RefreshController(nextScene);
                currentScene = nextScene;
                nextScene = SCENE.Unknown;
                mChangeWait = 1;
            }
            else
            {
                ++mChangeStep;
            }
        }
    }

    //============================================================
    // シーンを削除する
    //============================================================
    private void DestroyController()
    {
        if (mSceneController != null)
        {
            DestroyImmediate(mSceneController);
            mSceneController = null;
            // After the immediate destroy, a collection and an unused-asset unload release what
            // the old sub-scene held; RemoveScene destroys without these.
            System.GC.Collect();
            PN_Resources.UnloadUnusedAssets();
        }
    }

    //============================================================
    // シーンを変更する 
    //============================================================
    public static void ChangeScene(SCENE tNextScene)
    {
        ChangeScene(tNextScene, SCENE.Unknown);
    }

    //============================================================
    // シーンを変更する 
    //============================================================
    public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
    {
        GetInstance().nextScene = tNextScene;
        GetInstance().exitScene = tExitScene;
        // Resetting the step restarts the sequence, so a request made during a change begins again
        // with the new target.
        GetInstance().mChangeStep = 0;
    }

    //============================================================
    // シーンを変更する時の待機時間を変更する 
    //============================================================ 
    public static void SetChangeWait(int tChangeWait)
    {
        // Applies to the pending or next change only, because RestoreController resets it to 1
        // when a change completes.
        GetInstance().mChangeWait = tChangeWait;
    }

    //============================================================
    // シーンを削除する
    //============================================================
    public static void RemoveScene()
    {
        if (GetInstance().mSceneController != null)
        {
            DestroyImmediate(GetInstance().mSceneController);
            GetInstance().mSceneController = null;
        }
    }


}
