/*
 * Keeps one SubSceneController GameObject for scene 41: Start builds it with the customize-notify
 * overlay, FixedUpdate carries out ChangeScene requests, and RemoveScene destroys it immediately.
 */
using UnityEngine;

public class PN_Scene_41_Controller : MonoBehaviour {
	public enum SCENE
	{
		OverRay = 0,
		Unknown = -1,
	};
	private const SCENE mDefaultScene = SCENE.OverRay;
	// Static var
	
	private static PN_Scene_41_Controller mInstance = null;
		
	// ChangeScene request
	int	mChangeStep = 0;
	
	/// <summary>
	/// Unknown in nextScene means no change is pending.
	/// </summary>
	protected internal SCENE nextScene = (SCENE)SCENE.Unknown;
	protected internal SCENE currentScene = (SCENE)SCENE.Unknown;
	protected internal SCENE exitScene = (SCENE)SCENE.Unknown;

	GameObject mSceneController = null;
	
	// リペアの時間調整用
	int mChangeWait = 1;
	
	#region Unityの関数
	void Awake()
	{
		mInstance = this;
	}

	void	Start()
	{
		RefreshController(SCENE.OverRay);
	}

	void Update()
	{
	}
	
	void	FixedUpdate()
	{
		RestoreController();
	}
	#endregion
	#region セットアップ
	public void RefreshController(SCENE tScene)
	{
		DestroyController();
		GameObject tInst = new GameObject("SubSceneController");

		switch(tScene)
		{
		case SCENE.OverRay:
		{
			tInst.AddComponent<PN_Scene_4100_CustomzeNotifyOverlay>();
			break;
		}
		default:
			{
				break;
			}
		}
		
		mSceneController = tInst;

		ZUIAudioManager.SetMasterVolume(1.0F);
	}
	/// <summary>
	/// Runs each fixed step while a change is pending. Step 0 destroys the controller, and later
	/// steps count up until mChangeStep equals mChangeWait; then the new controller is built and
	/// the wait resets to 1. Example: with a wait of 3, the new controller appears on the fourth
	/// fixed step.
	/// </summary>
	void		RestoreController()
	{
		if (nextScene != (SCENE)SCENE.Unknown) {
			if (mChangeStep == 0) {
				// Scene Controller Destroy
				DestroyController();
				mChangeStep++;
			} else if (mChangeStep == mChangeWait) {
				// Create controller
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = (SCENE)SCENE.Unknown;
				mChangeWait = 1;
			} else {
				mChangeStep++;
			}
		}
	}
	void DestroyController()
	{
		if(mSceneController!=null)
		{
			// Destroys the object immediately, then runs a collection and an asset unload, only
			// when a controller existed.
			DestroyImmediate(mSceneController);
			mSceneController = null;
			
			// ガベージコレクタ
			System.GC.Collect();
			// リソースアンロード
			PN_Resources.UnloadUnusedAssets();
		}
	}
	#endregion
	#region シーン操作
	public static void ChangeScene(SCENE tNextScene)
	{
		ChangeScene(tNextScene, SCENE.Unknown);
	}
	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
	{
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		GetInstance().mChangeStep = 0;	// ChangeStep Start
	}
	public static void SetChangeWait(int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}
	
	/// <summary>
	/// シーンの削除
	/// </summary>
	/// <remarks>
	/// シーンが存在するときは削除を行う
	/// 
	/// </remarks>
	public static void RemoveScene()
	{
		if(GetInstance().mSceneController!=null)
		{
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
	#endregion
	#region Accessor
	/// <summary>
	/// Null until Awake has run, so the static methods need the instance to be awake first.
	/// </summary>
	public static PN_Scene_41_Controller GetInstance(){		return mInstance;		}
	#endregion
}
