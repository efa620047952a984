/*
 * Keeps one child GameObject named "SubSceneController" for sub-scene 35 and replaces it on
 * request. Awake stores the component as the static instance that every static method uses, and
 * Start creates the first object. Each FixedUpdate advances a switch that the static ChangeScene
 * starts by setting nextScene and zeroing mChangeStep. Here RefreshController creates the object
 * without adding any component, whatever scene is passed.
 */
using UnityEngine;

/**
 * サブシーン35
 */
public class PN_Scene_35_Controller : MonoBehaviour
{
	/**
	 * サブシーンの種類.
	 */
	public enum SCENE
	{
		Template,           // テンプレート
		
		Unknown = -1,       // 不明
	};
	
	// デフォルトのサブシーン.
	private const SCENE mDefaultScene = SCENE.Template;

	// インスタンス.
	private static PN_Scene_35_Controller mInstance;
	
	// シーンの遷移タイミング.
	private int mChangeStep = 0;
	
	// サブシーン.
	private GameObject mSceneController = null;

	// 次のサブシーン.
 	protected internal SCENE nextScene = SCENE.Unknown;                       // メインの処理で破棄&作成される.
	protected internal SCENE currentScene = SCENE.Unknown;                    // メインの処理で破棄&作成される.
	protected internal SCENE exitScene = SCENE.Unknown;

	/// <summary>
	/// Ticks between destroying and rebuilding. RestoreController sets it back to 1 after each
	/// switch, so a value from SetChangeWait affects only the next switch.
	/// </summary>
	private int mChangeWait = 1;
	
	/**
	 * GetInstance.
	 */
	public static PN_Scene_35_Controller GetInstance()
	{
		return mInstance;
	}

	/**
	 * サブシーンのコントローラを取得します
	 */
	void Awake()
	{
		mInstance = this;
	}

	/**
	 * Start.
	 */
	void Start()
	{
		// コントローラを初期化.
		RefreshController(SCENE.Template);
	}
	
	/**
	 * Update.
	 */
	void Update()
	{
	}
	
	/**
	 * FixedUpdate.
	 */
	void FixedUpdate()
	{
		// コントローラを更新.
		RestoreController();
	}
	
	/**
	 * サブシーンコントローラの更新.
	 */
	public void RefreshController(SCENE tScene)
	{
		// コントローラの破棄.
		DestroyController();
		
		GameObject controller = new GameObject("SubSceneController");		
		mSceneController = controller;
		
		ZUIAudioManager.SetMasterVolume(1.0f);	// Android 4.0 で設定値が初期化されてしまう不具合の暫定対応.
	}
	
	/**
	 * サブシーンを元に戻します.
	 */
	private void RestoreController()
	{
		if (nextScene != SCENE.Unknown)
		{
			// Example with SetChangeWait(3): tick 1 destroys and sets the step to 1, ticks 2 and 3
			// raise it to 2 and 3, and tick 4 matches and rebuilds. With the default wait of 1,
			// the rebuild comes on tick 2.
			if (mChangeStep == 0)	// 切り替え前.
			{
				// コントローラの破棄.
				DestroyController();
				
				mChangeStep++;
			}
			else if (mChangeStep == mChangeWait)	// 切り替え後.
			{
				// コントローラを生成.
				RefreshController(nextScene);
				
				currentScene = nextScene;
				
				nextScene = SCENE.Unknown;
				mChangeWait = 1;
			}
			else
			{
				mChangeStep++;
			}
		}
	}
	
	/**
	 * サブシーンを破棄します.
	 */
	private void DestroyController()
	{
		if (mSceneController != null)
		{
			DestroyImmediate(mSceneController);
			mSceneController = null;
			
			// Collection and asset unloading run only when an object was actually destroyed.
			System.GC.Collect();
			
			PN_Resources.UnloadUnusedAssets();
		}
	}

	/**
	 * サブシーンを切り替える.
	 */
	public static void ChangeScene(SCENE tNextScene)
	{
		ChangeScene(tNextScene, SCENE.Unknown);
	}
	
	/**
	 * サブシーンを切り替える.
	 */
	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
	{
		// Needs an instance whose Awake has run; before that, GetInstance returns null and this
		// line throws.
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		
		GetInstance().mChangeStep = 0;
	}

	/**
	 * サブシーンの待機フレームをセット
	 */
	public static void SetChangeWait (int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}
	
	/**
	 * 専有しているサブシーンを削除します
	 */
	public static void RemoveScene()
	{
		// Unlike DestroyController, this skips garbage collection and asset unloading and leaves
		// any pending nextScene in place.
		if (GetInstance().mSceneController != null)
		{
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
