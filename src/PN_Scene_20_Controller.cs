/*
 * Keeps a single Template sub-scene component alive on a GameObject it owns, and rebuilds it on
 * request. Start creates it immediately. ChangeScene stores the target on the instance registered
 * in Awake. FixedUpdate then advances RestoreController, which destroys the current sub-scene on
 * one tick and recreates it once mChangeStep reaches mChangeWait. Every static call depends on
 * Awake having already run.
 */
using UnityEngine;

public class PN_Scene_20_Controller : MonoBehaviour
{
    /// <summary>
    /// Template is 0. Unknown (-1) marks "no change pending", which is what RestoreController tests
    /// for.
    /// </summary>
    public enum SCENE
    {
        Template,

        Unknown = -1,
    }

    private const SCENE mDefaultScene = SCENE.Template;

    #region Variables
    private static PN_Scene_20_Controller mInstance;

    private int mChangeStep = 0;

    private GameObject mSceneController;

    protected internal SCENE nextScene = SCENE.Unknown;
    protected internal SCENE currentScene = SCENE.Unknown;
    protected internal SCENE exitScene = SCENE.Unknown;

    /// <summary>
    /// This is the step count RestoreController waits for before rebuilding. It returns to 1 after
    /// each finished change, so a SetChangeWait value lasts for one change only.
    /// </summary>
    private int mChangeWait = 1;
    #endregion

    #region system method
    public static PN_Scene_20_Controller GetInstance() { return mInstance; }

    private void Awake()
    {
        mInstance = this;
    }

    private void Start()
    {
        RefreshController(SCENE.Template);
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
    /// Any other enum value leaves an empty "SubSceneController" object. Each rebuild also resets
    /// master volume to 1.
    /// </summary>
    public void RefreshController(SCENE tScene)
    {
        // delete sub scene controller
        DestroyController();

        // make sub scene
        GameObject tController = new GameObject("SubSceneController");

        switch (tScene) {
        case SCENE.Template:
            tController.AddComponent<PN_Scene_9800_Template>();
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
    /// Setting mChangeStep to 0 makes the next tick start a fresh teardown, even mid-change.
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
    /// This does not run the GC or unload assets the way DestroyController does, and a pending
    /// nextScene is still built afterwards.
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
    /// The old sub-scene is destroyed at step 0, and the new one is built when the step equals
    /// mChangeWait. For example, with a wait of 2, tick 1 destroys, tick 2 counts, and tick 3
    /// builds.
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
            // This runs only after the destroyed object's reference is dropped, and only if one
            // existed.
            System.GC.Collect();
            PN_Resources.UnloadUnusedAssets();
        }
    }
    #endregion

}
