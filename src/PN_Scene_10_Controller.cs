/*
 * Hosts one sub-scene controller object and switches it between the shop, the gacha shop tab and
 * the gacha result scene. ChangeScene only records nextScene and resets mChangeStep; FixedUpdate
 * then runs RestoreController, which destroys the current controller on the first step and builds
 * the next once mChangeStep reaches mChangeWait. A switch therefore spans at least two fixed
 * updates. Static access goes through the instance stored in Awake, and the result scene reads
 * mSaveResources from it.
 */
using UnityEngine;
using System;

public class PN_Scene_10_Controller : MonoBehaviour
{
    // 遷移状態
    public enum SCENE
    {
        __SHOP,             //!< フレイのショップ
        __GACHA,            //!< ガチャ
        __GACHA_RESULT,     //!< ガチャ結果
        Unknown = -1
    };

    /// <summary>
    /// Set in Awake; GetInstance and the static helpers depend on it.
    /// </summary>
    private static PN_Scene_10_Controller mInstance;
    public static int mGachaIndex = 0;

    public PN_Scene_10_Controller.SCENE mDefaultScene;

    /// <summary>
    /// Unknown means no transition is pending.
    /// </summary>
    protected internal SCENE nextScene    = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene    = SCENE.Unknown;

    private int mChangeStep = 0;

    /// <summary>
    /// 待機数
    /// </summary>
    private int mChangeWait = 1;

    /// <summary>
    /// コントローラー
    /// </summary>
    private GameObject mSceneController;
    public System.Collections.Generic.List<PN_NetSaveResourceData> mSaveResources;

    public static PN_Scene_10_Controller GetInstance()
    {
        return mInstance;
    }
    void Awake()
    {
        mInstance = this;
    }

    void Start()
    {
        RefreshController(mDefaultScene);
    }

    void Update()
    {}

    void FixedUpdate()
    {
        RestoreController();
    }

    /// <summary>
    /// Destroys the current controller, then creates a new object with the component for the given
    /// scene; the two shop cases differ only in default tab and background music. Unknown leaves an
    /// empty object.
    /// </summary>
    public void RefreshController(SCENE tScene)
    {
        //　レイアウトを破棄
        DestroyController();

        GameObject tSceneController = new GameObject("SubSceneController");

        PN_Scene_1000_Shop tShopController = null;

        switch (tScene)
        {
            case SCENE.__SHOP:
                tShopController = tSceneController.AddComponent<PN_Scene_1000_Shop>();
                tShopController.mDefaultTab = PN_Scene_1000_Shop.__TabKind.__RAPIS_TAB;
                break;
            case SCENE.__GACHA:
                PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home);
                tShopController = tSceneController.AddComponent<PN_Scene_1000_Shop>();
                tShopController.mDefaultTab = PN_Scene_1000_Shop.__TabKind.__GACHA_TAB;
                break;
            case SCENE.__GACHA_RESULT:
                PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Gacha_Fusion);
                tSceneController.AddComponent<PN_Scene_1001_GachaResult>();
                break;
        }

        mSceneController = tSceneController;

        ZUIAudioManager.SetMasterVolume(1f);
    }
    private void RestoreController()
    {
        //　次のシーンが指定されていれば遷移する
        if (nextScene != SCENE.Unknown)
        {
            // With mChangeWait 1: step 0 destroys and becomes 1, and the next fixed update builds.
            // With 3: destroy, then 2, then 3, then build.
            if (mChangeStep == 0)
            {
                DestroyController();
                mChangeStep++;
            }
            else if (mChangeStep == mChangeWait)
            {
                RefreshController(nextScene);
                currentScene = nextScene;
                nextScene = SCENE.Unknown;
                // The wait reset means a SetChangeWait value applies to one transition only.
                mChangeWait = 1;
            }
            else
            {
                mChangeStep++;
            }
        }
    }
    /// <summary>
    /// After destroying the controller, it forces a garbage collection and unloads unused assets.
    /// </summary>
    private void DestroyController()
    {
        // 現在のシーンを破棄
        if (mSceneController != null)
        {
            DestroyImmediate(mSceneController);
            mSceneController = null;
            System.GC.Collect();
            PN_Resources.UnloadUnusedAssets();
        }
    }

    public static void ChangeScene(SCENE tNextScene)
    {
        ChangeScene(tNextScene, SCENE.Unknown);
    }

    /// <summary>
    /// レイアウトのシーン
    /// フラグの準備をする
    /// </summary>
    public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
    {
        // Overwrites any pending transition and restarts its step count.
        GetInstance().nextScene = tNextScene;
        GetInstance().exitScene = tExitScene;
        GetInstance().mChangeStep = 0;
    }

    public static void SetChangeWait(int tChangeWait)
    {
        GetInstance().mChangeWait = tChangeWait;
    }

    /// <summary>
    /// 現在のゲームを破棄
    /// </summary>
    public static void RemoveScene()
    {
        // Destroys without collecting garbage or unloading assets, and leaves any pending
        // transition in place.
        if (GetInstance().mSceneController != null)
        {
            DestroyImmediate(GetInstance().mSceneController);
            GetInstance().mSceneController = null;
        }
    }

}
