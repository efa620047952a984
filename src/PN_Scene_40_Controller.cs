/*
 * Singleton MonoBehaviour that owns the flash-overlay sub-scene as a "SubSceneController"
 * GameObject; Start creates it with PN_Scene_4000_FlashOverlay, the component for the only enum
 * value that has one. ChangeScene only records a request, and FixedUpdate carries it out by
 * destroying the old object and creating the new one after mChangeWait further fixed updates.
 */
using UnityEngine;
using System;

public class PN_Scene_40_Controller : MonoBehaviour
{
    public enum SCENE
    {
        FlashOverlayTemplate,

        Unknown = -1
    }
    private const SCENE mDefaultScene = SCENE.FlashOverlayTemplate;
    private static PN_Scene_40_Controller mInstance = null;
    /// <summary>
    /// Fixed updates counted since the last ChangeScene call, which resets it to 0.
    /// </summary>
    private int mChangeStep = 0;
    private GameObject mSceneController;
    protected internal SCENE nextScene = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene = SCENE.Unknown;
    private int mChangeWait = 1;

    public static PN_Scene_40_Controller GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        // The static methods use mInstance without a null check, so they need a controller that
        // has already run Awake; a later instance replaces the earlier one.
        mInstance = this;
    }

    void Start()
    {
        RefreshController(SCENE.FlashOverlayTemplate);
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        RestoreController();
    }

    public void RefreshController(SCENE tScene)
    {
        DestroyController();

        GameObject sceneController = new GameObject("SubSceneController");
        switch (tScene) {
        // An enum value without a case, such as Unknown, still produces and keeps an empty
        // GameObject.
        case SCENE.FlashOverlayTemplate:
            sceneController.AddComponent<PN_Scene_4000_FlashOverlay>();
            break;
        }
        mSceneController = sceneController;
        ZUIAudioManager.SetMasterVolume(1f);
    }

    private void RestoreController()
    {
        // Example with mChangeWait 2: update 1 destroys and moves to step 1, update 2 moves to
        // step 2, update 3 creates the scene and clears the request.
        if (nextScene != SCENE.Unknown) {
            if (mChangeStep == 0) {
                // 古いシーンを破棄する
                DestroyController();
                // 次のシーンを作るための待ち
                mChangeStep = mChangeStep + 1;
                
            } else if (mChangeStep == mChangeWait) {
                // 新しいシーンを作成する
                RefreshController(nextScene);
                currentScene = nextScene;
                nextScene = SCENE.Unknown;
                // 次のシーンを作る待ち時間を 既定値(1) に戻す
                mChangeWait = 1;
                
            } else {
                mChangeStep = mChangeStep + 1;
            }
        }
    }


    private void DestroyController()
    {
        if (mSceneController != null) {
            DestroyImmediate(mSceneController);
            mSceneController = null;
            // The forced collection and asset unload happen only on this path; RemoveScene
            // destroys the object without them.
            GC.Collect();
            PN_Resources.UnloadUnusedAssets();
        }
    }
    
    
    // シーン遷移
    public static void ChangeScene(SCENE tNextScene)
    {
        ChangeScene(tNextScene, SCENE.Unknown);
    }
    
    public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
    {
        // シーン変更が行われていない時だけ遷移できるのだが
        // 遷移状態をみていないのでコントロールしている側が気をつけいないといけないねー
        PN_Scene_40_Controller.GetInstance().nextScene = tNextScene;
        PN_Scene_40_Controller.GetInstance().exitScene = tExitScene;
        PN_Scene_40_Controller.GetInstance().mChangeStep = 0;
    }
    
    public static void SetChangeWait(int tChangeWait)
    {
        PN_Scene_40_Controller.GetInstance().mChangeWait = tChangeWait;
    }


    public static void RemoveScene()
    {
        if (PN_Scene_40_Controller.GetInstance().mSceneController != null) {
            UnityEngine.Object.DestroyImmediate(PN_Scene_40_Controller.GetInstance().mSceneController);
            PN_Scene_40_Controller.GetInstance().mSceneController = null;
        }
    }
}
