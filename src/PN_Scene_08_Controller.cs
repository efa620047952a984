/*
 * Manages the sub-scene of the eighth scene group, which has only the Template scene hosting
 * PN_Scene_9800_Template. Start builds it directly; ChangeScene records a target, and FixedUpdate
 * destroys the current sub-scene on the first tick and creates the new one when mChangeStep
 * reaches mChangeWait. The static methods reach the controller through mInstance, set in Awake.
 */
using UnityEngine;
using System;


//================================================================================
// シーン遷移管理
// 第８シーングループ
//================================================================================
public class PN_Scene_08_Controller : MonoBehaviour
{
    const SCENE mDefaultScene = SCENE.Template;
    /// <summary>
    /// Null until Awake runs, so ChangeScene, SetChangeWait and RemoveScene need a live instance.
    /// </summary>
    private static PN_Scene_08_Controller mInstance;
    private int mChangeStep;
    private GameObject mSceneController;

    /// <summary>
    /// Unknown means no change is pending.
    /// </summary>
    protected internal SCENE nextScene = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene = SCENE.Unknown;
    /// <summary>
    /// Ticks counted from the destroy tick before rebuilding; RestoreController resets it to 1
    /// after each change.
    /// </summary>
    private int mChangeWait = 1;


    //============================================================
    // シーン列挙 
    //============================================================
    public enum SCENE { Template, Unknown = -1 };

    //============================================================
    // シーンの取得 
    //============================================================
    public static PN_Scene_08_Controller GetInstance()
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
        RefreshController(SCENE.Template);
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
        DestroyController();
        // For any value other than Template, including Unknown, the new object gets no component.
        GameObject sub_scene = new GameObject("SubSceneController");
        switch (tScene)
        {
        case SCENE.Template: { sub_scene.AddComponent<PN_Scene_9800_Template>(); } break;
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
            // With wait 2: tick one destroys and sets step 1, tick two sets step 2, tick three
            // builds the new scene.
            if (mChangeStep == 0)
            {
                DestroyController();
                ++mChangeStep;
            }
            else if(mChangeStep == mChangeWait)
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
            // The collection and unused-asset unload release what the destroyed sub-scene held;
            // RemoveScene skips them.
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
        // Resetting the step restarts the sequence even if a change is already under way.
        GetInstance().mChangeStep = 0;
    }

    //============================================================
    // シーンを変更する時の待機時間を変更する 
    //============================================================
    public static void SetChangeWait(int tChangeWait)
    {
        // Affects only the pending or next change, since it returns to 1 once a change completes.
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
