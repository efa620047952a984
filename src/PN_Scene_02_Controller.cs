using UnityEngine;
using System;

public class PN_Scene_02_Controller : MonoBehaviour
{
	public enum SCENE
	{
		AreaAndStage = 0x00,
		Quest		 = 0x01,
		DeckAndFortress = 0x03,
		Unknown = -1,
		Destroy = -2,
	}


	/// <summary>
	/// Start builds this scene; later scenes come from ChangeScene.
	/// </summary>
	private const PN_Scene_02_Controller.SCENE mDefaultScene = PN_Scene_02_Controller.SCENE.AreaAndStage;
	private static PN_Scene_02_Controller mInstance = null;
	/// <summary>
	/// Counts FixedUpdate ticks since a queued change began.
	/// </summary>
	private int mChangeStep = 0;
	private GameObject mSceneController = null;

	protected internal PN_Scene_02_Controller.SCENE nextScene = PN_Scene_02_Controller.SCENE.Unknown;
	protected internal PN_Scene_02_Controller.SCENE currentScene = PN_Scene_02_Controller.SCENE.Unknown;
	protected internal PN_Scene_02_Controller.SCENE exitScene = PN_Scene_02_Controller.SCENE.Unknown;
	/// <summary>
	/// The step at which the new controller is built. It resets to 1 after each change, so a
	/// SetChangeWait value covers one change only.
	/// </summary>
	private int mChangeWait = 1;

	public static PN_Scene_02_Controller GetInstance()
	{
		return mInstance;
	}

	private void Awake()
	{
		mInstance = this;
	}

	// Use this for initialization
	void Start ()
	{
		RefreshController(PN_Scene_02_Controller.mDefaultScene);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void FixedUpdate()
	{
		RestoreController();
	}

	/// <summary>
	/// Tears down the current sub-controller and builds a new one. Only AreaAndStage gets a
	/// component; other values yield a bare object.
	/// </summary>
	public void RefreshController(PN_Scene_02_Controller.SCENE tScene)
	{
		DestroyController();
		string sSubSceneController = "SubSceneController";
		GameObject oSubSceneController = new GameObject(sSubSceneController);
		switch(tScene){
		case PN_Scene_02_Controller.SCENE.AreaAndStage:
			oSubSceneController.AddComponent<PN_Scene_0200_Campaign>();
			break;
		}
		mSceneController = oSubSceneController;
		ZUIAudioManager.SetMasterVolume (1.0f);
	}

	/// <summary>
	/// On step 0 this tick destroys, later ticks count up, and the tick where the step equals
	/// mChangeWait builds. With mChangeWait 3, the destroy tick sets step 1, two ticks raise it to
	/// 3, and the fourth tick builds.
	/// </summary>
	private void RestoreController()
	{
		if (nextScene != PN_Scene_02_Controller.SCENE.Unknown)
		{
			if (mChangeStep == 0)
			{
				DestroyController();
				mChangeStep++;
			}
			else if (mChangeStep == mChangeWait)
			{
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = PN_Scene_02_Controller.SCENE.Unknown;
				mChangeWait = 1;
				
			}
			else
			{
				mChangeStep++;
			}
		}
	}

	/// <summary>
	/// Collection and unloading run only when something was destroyed.
	/// </summary>
	private void DestroyController()
	{
		if (mSceneController != null)
		{
			GameObject.DestroyImmediate(mSceneController);
			mSceneController = null;

			System.GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}

	public static void ChangeScene(PN_Scene_02_Controller.SCENE tNextScene)
	{
		ChangeScene(tNextScene, PN_Scene_02_Controller.SCENE.Unknown);
	}
	
	/// <summary>
	/// Only queues the change; teardown waits for the next FixedUpdate. Resetting the step restarts
	/// any change already in progress.
	/// </summary>
	public static void ChangeScene(PN_Scene_02_Controller.SCENE tNextScene, PN_Scene_02_Controller.SCENE tExitScene)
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
	/// Destroys immediately, with no collection or unloading, and leaves any queued change pending.
	/// </summary>
	public static void RemoveScene()
	{
		if (GetInstance().mSceneController != null)
		{
			GameObject.DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}

    public string FLASH_01_01 = "@01-01_140618_CS5.swf";
    public string FLASH_01_ED = "@01-ED_140624.swf";
}
