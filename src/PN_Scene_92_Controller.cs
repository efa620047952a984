/*
 * Switches the sub-scenes of a debug menu by owning one GameObject that hosts the active scene
 * component. Awake stores the instance, and Start loads the select view. Static ChangeScene only
 * records a request. FixedUpdate then destroys the current scene object on one tick and creates
 * the requested one mChangeWait ticks later. RemoveScene destroys the current object without
 * scheduling a replacement.
 */
using System;
using UnityEngine;


public class PN_Scene_92_Controller :  MonoBehaviour
{
	private static PN_Scene_92_Controller mInstance;
	public enum SCENE
	{
		SelectView		=0
		,MonsterView	=1
		,FortressView	=2
		,Houbutu		=3
		,DragView		=4
		,TabView		=5
		,SoundView		=6

		,MonsterDeck	=50
		,FortressTest	=60

		,Template		=9999

		,Unknown		=-1
	}

	private const SCENE mDefaultScene  = SCENE.SelectView;

	/// <summary>
	/// Unknown means no change is pending. RestoreController acts only while this holds another
	/// value.
	/// </summary>
	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;
	private int mChangeStep = 0;
	/// <summary>
	/// The number of extra ticks between destroying the old scene and creating the new one. It is
	/// reset to 1 after each change.
	/// </summary>
	private int mChangeWait = 1;
	private GameObject mSceneController = null;
	
	public	PN_Scene_92_Controller()
		: base() {
	}

	public static PN_Scene_92_Controller GetInstance () {
		return mInstance;
	}
	void Awake() {
		// The static methods below all go through this instance, so they work only after Awake has
		// run.
		mInstance = this;
	}

	// Use this for initialization
	void Start () {
		RefreshController( SCENE.SelectView );
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate () {
		RestoreController();
	}
	
	public void RefreshController (SCENE tScene) {
		DestroyController();
		GameObject tGameObject = new GameObject("SubSceneController");
		// Values with no case here, such as Houbutu or SoundView, leave an empty GameObject with
		// no scene component.
		switch (tScene) {
		case SCENE.SelectView :
			tGameObject.AddComponent<PN_Scene_9200_Select>();
			break;
		case SCENE.MonsterView:
			tGameObject.AddComponent<PN_Scene_9201_MonsterView>();
			break;
		case SCENE.FortressView:
			tGameObject.AddComponent<PN_Scene_9202_FortressView>();
			break;
		case SCENE.Template:
			tGameObject.AddComponent<PN_Scene_9800_Template>();
			break;
		default:
			break;
		}
		mSceneController = tGameObject;
		ZUIAudioManager.SetMasterVolume(1.0f);
	}
	
	private void RestoreController () {
		// With the default wait of 1, the first tick destroys the old scene and sets the step to
		// 1, and the second tick builds the new one. With a wait of 3, the scene is built on the
		// fourth tick.
		if (nextScene != SCENE.Unknown) {
			if (mChangeStep == 0) {
				DestroyController();
				++mChangeStep;
			}
			else if (mChangeStep == mChangeWait) {
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				mChangeWait = 1;
			}
			else {
				++mChangeStep;
			}
		}
	}
	
	private void DestroyController () {
		if (mSceneController != null) {
			UnityEngine.Object.DestroyImmediate(mSceneController);
			mSceneController = null;
			// After the scene object is removed, forces a garbage collection and unloads assets
			// that are no longer referenced.
			GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}
	
	public static void ChangeScene (SCENE tNextScene) {
		ChangeScene(tNextScene, SCENE.Unknown);
	}
	
	public static void ChangeScene (SCENE tNextScene, SCENE tExitScene) {
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		// Resetting the step restarts the destroy-then-create sequence even if a change was
		// already under way.
		GetInstance().mChangeStep = 0;
	}
	
	public static void SetChangeWait (int tChangeWait) {
		GetInstance().mChangeWait = tChangeWait;
	}
	
	public static void RemoveScene () {
		if(GetInstance().mSceneController != null){
			UnityEngine.Object.DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
}
}
