/*
 * Singleton MonoBehaviour that owns the GameObject carrying the current sub-scene controller.
 * Start builds the Game scene at once, while ChangeScene only queues a switch. FixedUpdate carries
 * the switch out over several steps, so the old controller is destroyed and its assets unloaded
 * before the new one is created.
 */
using UnityEngine;

public class PN_Scene_30_Controller : MonoBehaviour {

	//Sceneの追加
    public enum SCENE {
        //!ゲーム戦闘シーン
        Game,
        Unknown = -1
    };

	private const SCENE mDefaultScene = SCENE.Game; //!初期起動時のシーン


    /// <summary>
    /// Set in Awake; the static methods dereference it, so the component must already exist.
    /// </summary>
    private static PN_Scene_30_Controller mInstance;

	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;

	private int mChangeStep;
	private int mChangeWait = 1;
	private GameObject mSceneController;

	public static PN_Scene_30_Controller GetInstance() {
		return mInstance;
	}

	public GameObject sceneController{
		get { return mSceneController;} 
	}

	void Awake() {
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
		RefreshController(SCENE.Game);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		RestoreController();
	}

	public void RefreshController(SCENE tScene) {
		DestroyController();
		GameObject tController = new GameObject("SubSceneController");
		// A scene with no case here still gets an empty controller object.
		switch(tScene) {
            case SCENE.Game: tController.AddComponent<PN_Scene_3000_Game>(); break; //!ゲーム戦闘シーン
			default: break;
		}
		mSceneController = tController;
        ZUIAudioManager.SetMasterVolume(1f);
	}

	private void RestoreController() {
		if(nextScene != SCENE.Unknown) {
			// Step 0 destroys the old controller; later calls count up to mChangeWait and then
			// build the queued scene. With the default wait of 1 the new scene appears on the
			// second call; with 3 it appears on the fourth.
			if(mChangeStep == 0) {
				DestroyController();
				mChangeStep++;
			}
			else if(mChangeStep == mChangeWait) {
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				// The wait goes back to 1 after each change; mChangeStep stays as it is until the
				// next ChangeScene sets it to 0.
				mChangeWait = 1;
			}
			else {
				mChangeStep++;
			}
		}
	}

	private void DestroyController() {
		if(null != mSceneController) {
            Object.DestroyImmediate(mSceneController);
            mSceneController = null;
            System.GC.Collect();
            PN_Resources.UnloadUnusedAssets();
		}
	}



	public static void ChangeScene(SCENE tNextScene) {
		ChangeScene(tNextScene, SCENE.Unknown);
	}

	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene) {
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		GetInstance().mChangeStep = 0;
	}

	/// <summary>
	/// This affects the pending change. The step count starts at 1, so a value below 1 is never
	/// matched and the queued scene is not built.
	/// </summary>
	public static void SetChangeWait(int tChangeWait) {
		GetInstance().mChangeWait = tChangeWait;
	}

	public static void RemoveScene() {
		// Unlike DestroyController, this skips garbage collection and asset unloading, and leaves
		// any queued change in place.
		if(null != GetInstance().mSceneController) {
			Object.DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}

}
