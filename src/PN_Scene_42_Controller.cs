/*
 * Holds one sub-scene GameObject at a time and swaps it on request. Start builds the default
 * overlay. ChangeScene only records the target and resets mChangeStep. RestoreController, run from
 * FixedUpdate, then does the swap over several ticks: the first tick destroys the current object,
 * later ticks count up until mChangeStep equals mChangeWait, and then the new object is built. The
 * static methods reach the object through mInstance, which Awake sets, so they need a live
 * instance.
 */
using UnityEngine;
using System;

public class PN_Scene_42_Controller : MonoBehaviour
{
	public enum SCENE
	{
		OverRay = 0,
		Unknown = -1,
	}

	private const SCENE mDefaultScene = SCENE.OverRay;
	private static PN_Scene_42_Controller mInstance = null;
	protected SCENE nextScene = SCENE.Unknown;
	protected SCENE currentScene = SCENE.Unknown;
	protected SCENE exitScene = SCENE.Unknown;
	private int mChangeStep = 0;
	private int mChangeWait = 1;
	private GameObject mSceneController = null;
	
	
	public static PN_Scene_42_Controller GetInstance()
	{
		return mInstance;
	}
	
	void Awake()
	{
		mInstance = this;
	}
	
	void Start()
	{
		//　最初の画面
		RefreshController(mDefaultScene);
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
		case SCENE.OverRay:
			sceneController.AddComponent<PN_Scene_4200_LapisPuchaseOverlay>();
		break;
		}
		
		mSceneController= sceneController;
		
		ZUIAudioManager.SetMasterVolume(1.0f);
	}
	
	
	private void RestoreController()
	{
		if (nextScene == SCENE.Unknown) return;
		
		// With mChangeWait 3, tick 0 destroys the object and sets step 1, ticks 1 and 2 raise it
		// to 3, and tick 3 rebuilds.
		if (mChangeStep == 0) {
			
			DestroyController();
			
			mChangeStep++;
			
		} else if (mChangeStep == mChangeWait) {
			
			RefreshController(nextScene);
						
			currentScene = nextScene;
			
			nextScene = SCENE.Unknown;
			
			// Resetting to 1 here makes a SetChangeWait value apply to one change only.
			mChangeWait = 1;
			
		} else {
			
			mChangeStep++;
		}
	}
	
	private void DestroyController()
	{
		if (mSceneController != null) {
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
	/// Unlike DestroyController, this skips the GC call and the unused-asset unload.
	/// </summary>
	public static void RemoveScene()
	{
		if (GetInstance().mSceneController != null) {
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
