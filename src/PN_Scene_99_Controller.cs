/*
 * Hosts one sub-scene controller at a time on a fresh GameObject, here only the OverlayTemplate
 * scene. Awake stores the instance behind the static helpers, Start builds the OverlayTemplate
 * controller, and every FixedUpdate runs RestoreController, which splits a ChangeScene request
 * into a destroy tick, a wait, and a build tick. RemoveScene destroys the current controller
 * without building a replacement or running the memory cleanup.
 */
using UnityEngine;

public class PN_Scene_99_Controller : MonoBehaviour
{
	public enum SCENE
	{
		OverlayTemplate,
		Unknown = -1,
	};
	
	const  SCENE mDefaultScene = SCENE.OverlayTemplate;

	/// <summary>
	/// Assigned in Awake; the static helpers read it without a null check, so Awake must run first.
	/// </summary>
	private static PN_Scene_99_Controller mInstance;

	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;
	
	int mChangeStep;
	int mChangeWait = 1;
	GameObject mSceneController;

	public static PN_Scene_99_Controller GetInstance()
	{
		return mInstance;
	}

	private void Awake()
	{
		mInstance = this;
	}

	private void Start()
	{
		RefreshController(SCENE.OverlayTemplate);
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
		// A scene without a case leaves an empty GameObject stored as the controller.
		case SCENE.OverlayTemplate: tSceneController.AddComponent<PN_Scene_9900_OverlayTemplate>() ; break;
		}
		mSceneController = tSceneController;

		ZUIAudioManager.SetMasterVolume(1);
	}

	private void RestoreController()
	{
		if( nextScene != SCENE.Unknown )
		{
			if( mChangeStep == 0 )
			{
				// シーンの破棄
				DestroyController();
				mChangeStep++;
			}
			else if( mChangeStep >= mChangeWait )
			{
				// シーンの生成
				RefreshController(nextScene);
				
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				// Restoring the default means a custom wait covers a single change only.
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
			// Nulling it makes repeated calls skip the destroy and the cleanup.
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
