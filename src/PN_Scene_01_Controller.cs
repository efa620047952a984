/*
 * Keeps a singleton that owns the current sub-scene GameObject and switches it over several
 * FixedUpdate ticks. ChangeScene records the target scene. RestoreController then destroys the old
 * controller on the first tick and builds the new one once mChangeStep reaches mChangeWait. Start
 * builds mDefaultScene, which defaults to MyFarm (0) when it has not been set.
 */
using UnityEngine;
using System;

public class PN_Scene_01_Controller : MonoBehaviour {
	public enum SCENE {
		MyFarm = 0,
		Unknown = -1,
		Destroy = -2,
	}

	private static SCENE mDefaultScene;
	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;
	private int mChangeWait = 1;
	private int mChangeStep = 0;
	private GameObject mSceneController;

	private static PN_Scene_01_Controller mInstance = null;

	public static PN_Scene_01_Controller GetInstance()
	{
		return mInstance;
	}

	public GameObject sceneController
	{
		get {
			return mSceneController;
		}
	}
	
	
	void Awake() {
		mInstance = this;
	}

	void Start()
	{
		RefreshController(mDefaultScene);
	}
	
	void Update() {
	}
	
	void FixedUpdate()
	{
		RestoreController();
	}
	
	/// <summary>
	/// Only MyFarm adds a component; any other scene yields an empty "SubSceneController" object.
	/// </summary>
	public void RefreshController(SCENE tScene)
	{
		DestroyController();
		
		var subController = new GameObject("SubSceneController");
		switch (tScene) {
		case SCENE.MyFarm:
			subController.AddComponent<PN_Scene_0100_MyFarm>();
			break;
		}
		mSceneController = subController;
		
		ZUIAudioManager.SetMasterVolume(1.0f);
	}
	
	/// <summary>
	/// With the default wait of 1, the first tick destroys and the second rebuilds. With
	/// SetChangeWait(3), the rebuild comes on the fourth tick. Afterwards the wait resets to 1, and
	/// ChangeScene resets the step.
	/// </summary>
	private void RestoreController()
	{
		if (nextScene != SCENE.Unknown) {
			if (mChangeStep == 0) {
				DestroyController();
				mChangeStep++;
			} else if (mChangeStep >= mChangeWait) {
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				mChangeWait = 1;
			} else {
				mChangeStep++;
			}
		}
	}
	
	/// <summary>
	/// Clears the fortress and castle view flags before destroying the controller, then forces a
	/// collection and unloads unused assets.
	/// </summary>
	private void DestroyController()
	{
		if (mSceneController != null) {
			PN_Work.fortressViewOpen = false;
			PN_Work.castleViewOpen = false;
			DestroyImmediate(mSceneController);
			mSceneController = null;

			GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}
	
	static public void ChangeScene( SCENE tNextScene ) {
		ChangeScene( tNextScene, SCENE.Unknown );
	}

	public static void ChangeScene( SCENE tNextScene, SCENE tExitScene ) {
		GetInstance().nextScene		= tNextScene;
		GetInstance().exitScene		= tExitScene;
		GetInstance().mChangeStep	= 0;
	}
	
	public static void SetChangeWait(int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}

	/// <summary>
	/// Unlike DestroyController, this leaves the view flags set and skips the collection and asset
	/// unload.
	/// </summary>
	public static void RemoveScene()
	{
		if(GetInstance().mSceneController != null) {
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
