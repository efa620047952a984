/*
 * Hosts one sub-scene controller at a time on its own GameObject and swaps it on request. Awake
 * publishes the instance for the static helpers, Start builds the Inherit scene, and each
 * FixedUpdate calls RestoreController, which carries out a change requested through ChangeScene
 * over several ticks: destroy first, wait, then build. RemoveScene destroys the current controller
 * without building another or freeing memory.
 */
using UnityEngine;

public class PN_Scene_95_Controller : MonoBehaviour
{
	public enum SCENE
	{
		Inherit,
		Unknown = -1,
	};
	
	const  SCENE mDefaultScene = SCENE.Inherit;

	/// <summary>
	/// Set in Awake; every static helper dereferences it, so they require Awake to have run.
	/// </summary>
	private static PN_Scene_95_Controller mInstance;

	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;
	
	int mChangeStep;
	int mChangeWait = 1;
	GameObject mSceneController;

	public static PN_Scene_95_Controller GetInstance()
	{
		return mInstance;
	}

	private void Awake()
	{
		mInstance = this;
	}

	private void Start()
	{
		RefreshController(SCENE.Inherit);
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		RestoreController();
	}

	public void RefreshController( SCENE tScene )
	{
		DestroyController();

		// シーンの生成
		GameObject tSceneController = new GameObject("SubSceneController");
		switch( tScene )
		{
		// A scene with no case leaves an empty GameObject as the controller.
		case SCENE.Inherit: tSceneController.AddComponent<PN_Scene_9500_Inherit>() ; break;
		}
		mSceneController = tSceneController;

		ZUIAudioManager.SetMasterVolume(1);
	}

	private void RestoreController()
	{
		if( nextScene != SCENE.Unknown )
		{
			// Example with mChangeWait 3: tick 1 destroys and sets step 1, ticks 2 and 3 raise it
			// to 3, tick 4 builds the new scene.
			if( mChangeStep == 0 )
			{
				// シーンの破棄
				DestroyController();
				mChangeStep++;
			}
			else if( mChangeStep == mChangeWait )
			{
				// シーンの生成
				RefreshController(nextScene);
				
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				// Resetting the wait makes a SetChangeWait value apply to a single change only.
				mChangeWait = 1;
			}
			else
			{
				mChangeStep++;
			}
		}
	}

	private void DestroyController()
	{
		if( mSceneController != null )
		{
			// シーンの破棄
			DestroyImmediate(mSceneController);
			mSceneController = null;

			// メモリの開放
			System.GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}
	
	public static void ChangeScene( SCENE tNextScene )
	{
		ChangeScene(tNextScene, SCENE.Unknown);
	}

	public static void ChangeScene( SCENE tNextScene, SCENE tExitScene )
	{
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		// Zeroing restarts the sequence, even if a change is already under way.
		GetInstance().mChangeStep = 0;
	}

	public static void SetChangeWait( int tChangeWait )
	{
		GetInstance().mChangeWait = tChangeWait;
	}

	public static void RemoveScene()
	{
		if( GetInstance().mSceneController != null )
		{
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
