/*
 * Keeps one child GameObject named "SubSceneController" for sub-scene 36 and rebuilds it on
 * request. For Bulletin, the object gets a PN_Scene_3600_BulletinBoard component, so creating the
 * object starts the board. Awake registers the static instance, Start builds the board, and each
 * FixedUpdate advances any switch armed by ChangeScene. The board calls RemoveScene when it
 * closes.
 */
using UnityEngine;

/**
 * サブシーン36
 */
public class PN_Scene_36_Controller : MonoBehaviour
{
	/**
	 * サブシーンの種類.
	 */
	public enum SCENE
	{
		Bulletin,           // 掲示板

		Unknown = -1,       // 不明
	};
	
	// デフォルトのサブシーン.
	private const SCENE mDefaultScene = SCENE.Bulletin;

	// インスタンス.
	private static PN_Scene_36_Controller mInstance;
	
	// シーンの遷移タイミング.
	private int mChangeStep = 0;
	
	// サブシーン.
	private GameObject mSceneController = null;

	// 次のサブシーン.
 	protected internal SCENE nextScene = SCENE.Unknown;                       // メインの処理で破棄&作成される.
	protected internal SCENE currentScene = SCENE.Unknown;                    // メインの処理で破棄&作成される.
	protected internal SCENE exitScene = SCENE.Unknown;

	private int mChangeWait = 1;
	
	/**
	 * GetInstance.
	 */
	public static PN_Scene_36_Controller GetInstance()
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
		RefreshController(SCENE.Bulletin);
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
		
		// コントローラの生成
		GameObject controller = new GameObject("SubSceneController");
		// Only Bulletin adds a component; any other value leaves an empty object.
		switch (tScene)
		{
		case SCENE.Bulletin:
			controller.AddComponent<PN_Scene_3600_BulletinBoard>();
			break;
		}		
		mSceneController = controller;
		
		ZUIAudioManager.SetMasterVolume(1.0f);	// Android 4.0 で設定値が初期化されてしまう不具合の暫定対応.
	}
	
	/**
	 * サブシーンを元に戻します.
	 */
	private void RestoreController()
	{
		// Same stepped switch as the other sub-scene helpers: destroy at step 0, rebuild when the
		// step count reaches mChangeWait.
		if (nextScene != SCENE.Unknown)
		{
			if (mChangeStep == 0)	// 切り替え前.
			{
				// コントローラの破棄.
				DestroyController();
				
				mChangeStep++;
			}
			else if (mChangeStep >= mChangeWait)	// 切り替え後.
			{
				// コントローラを生成.
				RefreshController(nextScene);
				
				currentScene = nextScene;
				
				nextScene = SCENE.Unknown;
				// Back to one tick, so a value set by SetChangeWait applies to a single switch.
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
		// Called from the board's OnFinishEndMotion. Unlike DestroyController, it skips collection
		// and asset unloading.
		if (GetInstance().mSceneController != null)
		{
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
