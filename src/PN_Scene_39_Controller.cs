/*
 * Singleton MonoBehaviour that owns the current sub-scene: each sub-scene is a new
 * "SubSceneController" GameObject carrying the component for an enum value, and WebView, created
 * on Start, is the only value with a component. A requested change runs in FixedUpdate, which
 * destroys the old object first and creates the new one only after mChangeWait further fixed
 * updates.
 */
using UnityEngine;
using System;

public class PN_Scene_39_Controller : MonoBehaviour
{
    public enum SCENE
    {
        WebView,

        Unknown = -1,
    }
    private const SCENE mDefaultScene = SCENE.WebView;
    private static PN_Scene_39_Controller mInstance = null;
    /// <summary>
    /// Counts fixed updates since a change was requested; ChangeScene resets it to 0.
    /// </summary>
    private int mChangeStep = 0;
    private GameObject mSceneController;
    protected internal SCENE nextScene = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene = SCENE.Unknown;
    private int mChangeWait = 1;

    public static PN_Scene_39_Controller GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        // The static methods use mInstance without a null check, so they need a controller that
        // has already run Awake; a later instance replaces an earlier one.
        mInstance = this;
    }

    void Start()
    {
        RefreshController(SCENE.WebView);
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
        case SCENE.WebView:
            sceneController.AddComponent<PN_Scene_3900_WebView>();
            break;
        }
        mSceneController = sceneController;
        ZUIAudioManager.SetMasterVolume(1f);
    }

    private void RestoreController()
    {
        // With mChangeWait 1, update 1 destroys and sets step 1 and update 2 creates. With 3, step
        // 0 destroys, steps 1 and 2 only count, and creation happens at step 3.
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
            // After the immediate destroy, a forced collection and an asset unload follow;
            // RemoveScene destroys the object without them.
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
        PN_Scene_39_Controller.GetInstance().nextScene = tNextScene;
        PN_Scene_39_Controller.GetInstance().exitScene = tExitScene;
        PN_Scene_39_Controller.GetInstance().mChangeStep = 0;
    }
    
    public static void SetChangeWait(int tChangeWait)
    {
        PN_Scene_39_Controller.GetInstance().mChangeWait = tChangeWait;
    }


    public static void RemoveScene()
    {
        if (PN_Scene_39_Controller.GetInstance().mSceneController != null) {
            UnityEngine.Object.DestroyImmediate(PN_Scene_39_Controller.GetInstance().mSceneController);
            PN_Scene_39_Controller.GetInstance().mSceneController = null;
        }
    }
}
