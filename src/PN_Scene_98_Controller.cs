/*
 * Hosts one sub-scene controller at a time and replaces it on request, here only the Template
 * scene. Awake stores the instance used by the static methods, Start creates the Template
 * controller, and FixedUpdate runs RestoreController, which performs a ChangeScene request across
 * several fixed ticks by destroying the old controller, waiting and then building the new one.
 * RemoveScene destroys the current controller without building another or running the memory
 * cleanup.
 */
using UnityEngine;

public class PN_Scene_98_Controller : MonoBehaviour
{
	public enum SCENE
	{
		Template,
		Unknown = -1,
	};
	
	const  SCENE mDefaultScene = SCENE.Template;

	/// <summary>
	/// Assigned in Awake; the static methods use it directly, so they must not be called before
	/// Awake.
	/// </summary>
	private static PN_Scene_98_Controller mInstance;

	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;
	
	int mChangeStep;
	int mChangeWait = 1;
	GameObject mSceneController;

	public static PN_Scene_98_Controller GetInstance()
	{
		return mInstance;
	}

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

	public void RefreshController( SCENE tScene )
	{
		DestroyController();

		// シーンの生成
		GameObject tSceneController = new GameObject("SubSceneController");
		switch( tScene )
		{
		// An unmatched scene value yields an empty GameObject stored as the controller.
		case SCENE.Template: tSceneController.AddComponent<PN_Scene_9800_Template>() ; break;
		}
		mSceneController = tSceneController;

		ZUIAudioManager.SetMasterVolume(1);
	}

	private void RestoreController()
	{
		if( nextScene != SCENE.Unknown )
		{
			// Default wait of 1: tick 1 destroys and moves to step 1, tick 2 matches the wait and
			// builds the new scene.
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
				// The wait returns to 1, so SetChangeWait must be called again for each change
				// that needs a longer delay.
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
			// Cleared so later calls skip the destroy and the cleanup.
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
