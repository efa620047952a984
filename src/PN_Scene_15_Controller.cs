/*
 * Hosts exactly one sub-scene component at a time on a GameObject it creates, and swaps it for
 * another spread over several FixedUpdate ticks. Start builds the Option sub-scene at once.
 * ChangeScene only records a request on the singleton. RestoreController, run every physics tick,
 * tears the old sub-scene down first and builds the new one later. Every static member reaches the
 * object through the instance stored in Awake, so none can be used before that Awake has run.
 */
using UnityEngine;

public class PN_Scene_15_Controller : MonoBehaviour
{
    /// <summary>
    /// Option takes the implicit value 0 and MyData is 1. Unknown (-1) means "no pending change",
    /// so passing it to ChangeScene cancels a pending change rather than requesting one.
    /// </summary>
    public enum SCENE
    {
        Option,

        Unknown = -1,

        MyData = 1,
    }

    private const SCENE mDefaultScene = SCENE.Option;

    #region Variables
    private static PN_Scene_15_Controller mInstance;

    private int mChangeStep = 0;

    private GameObject mSceneController;

    protected internal SCENE nextScene = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene = SCENE.Unknown;

    /// <summary>
    /// This is the step count RestoreController must reach before it builds the next sub-scene. It
    /// is reset to 1 after every completed change, so SetChangeWait affects only the next change.
    /// </summary>
    private int mChangeWait = 1;
    #endregion

    #region system method
    public static PN_Scene_15_Controller GetInstance() { return mInstance; }

    private void Awake()
    {
        mInstance = this;
    }

    private void Start()
    {
        RefreshController(SCENE.Option);
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
        RestoreController();
    }
    #endregion

    #region public method
    /// <summary>
    /// A value with no case below leaves an empty "SubSceneController" object in place. Master
    /// volume is put back to full on every rebuild.
    /// </summary>
    public void RefreshController(SCENE tScene)
    {
        // delete sub scene controller
        DestroyController();

        // make sub scene
        GameObject tController = new GameObject("SubSceneController");

        switch (tScene) {
        case SCENE.Option:
            tController.AddComponent<PN_Scene_1500_Option>();
            break;

        case SCENE.MyData:
            tController.AddComponent<PN_Scene_1501_MyData>();
            break;
        }

        mSceneController = tController;

        ZUIAudioManager.SetMasterVolume(1.0f);
    }

    public static void ChangeScene(SCENE tNextScene)
    {
        ChangeScene(tNextScene, SCENE.Unknown);
    }

    /// <summary>
    /// Resetting mChangeStep restarts the teardown, even when a change is already half done.
    /// </summary>
    public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
    {
        GetInstance().nextScene = tNextScene;
        GetInstance().exitScene = tExitScene;
        GetInstance().mChangeStep = 0;
    }

    public static void SetChangeWait(int tChangeWait)
    {
        GetInstance().mChangeWait = tChangeWait;
    }

    /// <summary>
    /// Unlike DestroyController, this skips garbage collection and asset unloading, and it leaves
    /// nextScene alone, so a pending change still builds later.
    /// </summary>
    public static void RemoveScene()
    {
        if (GetInstance().mSceneController != null) {
            Object.DestroyImmediate(GetInstance().mSceneController);
            GetInstance().mSceneController = null;
        }
    }
    #endregion

    #region private method
    /// <summary>
    /// With mChangeWait 1, the first tick destroys the old sub-scene and the second builds the new
    /// one. With mChangeWait 3, ticks 2 and 3 only count up and the build happens on tick 4.
    /// </summary>
    private void RestoreController()
    {
        if (nextScene != SCENE.Unknown) {
            if (mChangeStep == 0) {
                DestroyController();
                mChangeStep++;
            } else if (mChangeStep == mChangeWait) {
                RefreshController(nextScene);
                currentScene = nextScene;
                nextScene = SCENE.Unknown;
                mChangeWait = 1;
            } else {
                mChangeStep++;
            }
        }
    }

    private void DestroyController()
    {
        if (mSceneController != null) {
            Object.DestroyImmediate(mSceneController);
            mSceneController = null;
            // The collection and the unload run only after the reference is cleared, and only when
            // something was actually destroyed.
            System.GC.Collect();
            PN_Resources.UnloadUnusedAssets();
        }
    }
    #endregion

}
