/*
 * Keeps one sub-scene controller object alive at a time and swaps it on request. Awake sets a
 * static instance, through which scenes queue changes and share the fusion inputs and server
 * response. Start opens Fusion, and each FixedUpdate advances a queued change in steps, destroying
 * the old controller before adding the new one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PN_Scene_04_Controller : MonoBehaviour {

	public enum SCENE {
		Fusion,
		Result,
		
		Unknown							= -1,
	}
	
	private const SCENE mDefaultScene = SCENE.Fusion;
	
	/// <summary>
	/// Unknown here means no change is pending.
	/// </summary>
	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;
	
	
	public List<PN_P_MonsterData> mMaterialList = new List<PN_P_MonsterData>();
	
	public PN_P_MonsterData mBaseData;
	
	public PN_NetSaveFuseData		mResponseParameter;
	
	private static PN_Scene_04_Controller mInstance = null;
	private int mChangeStep;
	/// <summary>
	/// Number of steps between destroying the old controller and creating the next one; reset to 1
	/// after each change.
	/// </summary>
	private int mChangeWait =  1;
    private GameObject mSceneController;

	public static PN_Scene_04_Controller GetInstance() {
		return mInstance;
	}

	protected void Awake() {
		mInstance = this;
	}

	protected void Start() {
		RefreshController(SCENE.Fusion);
	}
	
	protected void Update() {

	}

	protected void FixedUpdate() {
		RestoreController();
	}

	/// <summary>
	/// Any previous controller is destroyed first; a scene other than Fusion or Result leaves an
	/// empty object with no scene component.
	/// </summary>
	public void RefreshController(SCENE tScene) {
		DestroyController();
		
		GameObject tObject = new GameObject("SubSceneController");
		
		switch(tScene) {
        case SCENE.Fusion:
            tObject.AddComponent<PN_Scene_0400_Fusion>();
            PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home);
            break;
		case SCENE.Result:
			tObject.AddComponent<PN_Scene_0401_FusionResult>();
            PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Gacha_Fusion);
            break;
		}
		mSceneController = tObject;
		ZUIAudioManager.SetMasterVolume(1.0f);
	}
	
	private void RestoreController() {
		if(nextScene != SCENE.Unknown) {
			// With the default wait of 1, the old controller is destroyed on the first tick after
			// ChangeScene and the new one is created on the second; a wait of 3 creates it on the
			// fourth.
			if(mChangeStep == 0) {
				DestroyController();
				mChangeStep++;
				return;
			}
			if(mChangeStep >= mChangeWait) {
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				mChangeWait = 1;
				return;
			}
			mChangeStep++;
		}
	}
	
	private void DestroyController() {
		if(mSceneController != null) {
			DestroyImmediate(mSceneController);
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

	public static void SetChangeWait(int tChangeWait) {
		GetInstance().mChangeWait = tChangeWait;
	}
	
	public static void RemoveScene() {
		if (GetInstance().mSceneController != null) {
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}

}
