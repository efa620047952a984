/*
 * Hosts the controller for this scene group as a singleton MonoBehaviour. Start creates the
 * Privilege controller on a new GameObject. ChangeScene only records a request, which FixedUpdate
 * carries out over later physics ticks by destroying the old controller and then building the new
 * one.
 */
using UnityEngine;
using System;

public class PN_Scene_14_Controller : MonoBehaviour
{

	//===========================================================
	// 定数
	//===========================================================
	public enum SCENE
	{
		Privilege,

		Unknown = -1,
	}

	const SCENE mDefaultScene = SCENE.Privilege;

	//===========================================================
	// プロパティ
	//===========================================================
	static PN_Scene_14_Controller mInstance;
	/// <summary>
	/// Returns the instance stored in Awake. The static helpers below dereference it, so they need
	/// Awake to have run.
	/// </summary>
	public static PN_Scene_14_Controller GetInstance()
	{
		return mInstance;
	}

	// 次シーン情報
	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;

	int mChangeStep;
	int mChangeWait = 1;
	GameObject mSceneController = null;

	//===========================================
	// MonoBehavior関数
	//===========================================
	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		// 利用シーンのコントローラセット
		RefreshController(SCENE.Privilege);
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

		mSceneController = new GameObject("SubSceneController");
		// Only Privilege creates a component. Any other value leaves an empty GameObject.
		switch (tScene)
		{
			case SCENE.Privilege:
				mSceneController.AddComponent<PN_Scene_1400_Privilege>();
				break;
		}

		//インゲームの音量
		ZUIAudioManager.SetMasterVolume(1f);
	}

	/// <summary>
	/// Step 0 destroys the current controller. Later ticks count up until mChangeStep equals
	/// mChangeWait, then build the next one. With a wait of 3, the destroy happens on tick 1 and
	/// the build on tick 4. Afterwards the wait resets to 1.
	/// </summary>
	void RestoreController()
	{
		// コントローラの変更処理
		if (nextScene != SCENE.Unknown)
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
				nextScene = SCENE.Unknown;
				mChangeWait = 1;
			}
			else mChangeStep++;
		}
	}

	/// <summary>
	/// After destroying the controller, this forces a collection and unloads assets no longer
	/// referenced.
	/// </summary>
	void DestroyController()
	{
		if (mSceneController != null)
		{
			GameObject.DestroyImmediate(mSceneController); mSceneController = null;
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
		// Resetting the step restarts the sequence, even if a change is already in progress.
		GetInstance().mChangeStep = 0;
	}

	public static void SetChangeWait(int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}

	/// <summary>
	/// Unlike DestroyController, this skips the garbage collection and asset unload, and it does
	/// not request a next scene.
	/// </summary>
	public static void RemoveScene()
	{
		if (GetInstance().mSceneController != null)
		{
			GameObject.DestroyImmediate(GetInstance().mSceneController); GetInstance().mSceneController = null;
		}
	}
}
