using UnityEngine;
using System;


/// <summary>
/// インゲーム用コントローラ
/// シーン切り替えはここで行い
/// 各部分はシーンコントローラーを継承すること
/// </summary>
public class PN_Scene_05_Controller : MonoBehaviour
{
	public enum SCENE
	{
		Unknown = -1,
		Invite = 0
	}
	
	private const SCENE				mDefaultScene = SCENE.Invite;		// デフォルトタイトル画面
	private static PN_Scene_05_Controller mInstance;					// インスタンス用名前空間

	// NOW=今いる画面 =今までいた画面（バージョンアップの時にシーンを忘れるのを防ぐため）
	protected internal SCENE		nextScene = SCENE.Unknown;			// 次に移動する画面
	protected internal SCENE		currentScene = SCENE.Unknown;		// 今表示している画面
	protected internal SCENE		exitScene = SCENE.Unknown;			// 今いる画面からしか移動できないのを回避しにいったん退避する変数

	// シーン変更時の削除及び読み込みガード
	private int						mChangeStep = 0;					// 変更ステップ
	private int						mChangeWait = 1;					// 変更ウェイト

	private GameObject				mSceneController = null;			// デフォルトでこのシーンにいるオブジェクト

	/// <summary>
	/// インスタンス用名前空間の取得
	/// </summary>
	/// <returns>The instance.</returns>
	public static PN_Scene_05_Controller GetInstance()
	{
		return mInstance;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		mInstance = this;	// 初期化時にインスタンス用名前空間に代入
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Start ()
	{
		RefreshController(SCENE.Invite);
	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	private void Update ()
	{

	}

	/// <summary>
	/// Fixed timestep that is independent of frame rate. Update is called after all FixedUpdate calls.
	/// </summary>
	private void FixedUpdate ()
	{
		RestoreController();
	}

	/// <summary>
	/// コントローラー更新
	/// </summary>
	/// <param name="tScene">T scene.</param>
	public void RefreshController(SCENE tScene)
	{
		// 現在のオブジェクトを削除
		DestroyController();

		GameObject tObject = new GameObject("SubSceneController");
		switch (tScene)
		{
		case (SCENE.Invite):
			tObject.AddComponent<PN_Scene_0500_Invite>();
			break;


		}
		// The new object becomes the controller, and the next DestroyController or RemoveScene
		// destroys it. A scene value with no case still gets an empty controller object.
		mSceneController = tObject;		// 生成したコントローラを置き換える

		ZUIAudioManager.SetMasterVolume(1.0f);
	}

	/// <summary>
	/// シーンの切り替えを監視
	/// </summary>
	private void RestoreController()
	{
		// A scene change is spread over frames: teardown on the frame with step 0, then the
		// rebuild once mChangeStep reaches mChangeWait. With the default wait of 1 this is delete
		// in one FixedUpdate and rebuild in the next.
		if (nextScene != SCENE.Unknown)
		{
			//シーンの削除を1フレーム目に行う
			if (mChangeStep == 0)
			{
				// 現在のオブジェクトを削除
				DestroyController();

				++mChangeStep;
			}
			else if (mChangeStep >= mChangeWait)
			{
				// システムの再描画の為、1フレーム空けて描画
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = SCENE.Unknown;

				// The wait is reset to 1 after each change, so a custom value from SetChangeWait
				// covers only one transition. The step counter is not reset here; ChangeScene
				// resets it to 0.
				mChangeWait = 1;
			}
			else
			{
				++mChangeStep;
			}
		}

	}

	/// <summary>
	/// デストロイ時に呼び出されす各モードのシーンコントローラーを削除
	/// </summary>
	private void DestroyController()
	{
		// 現在のオブジェクトを削除
		if (mSceneController != null)
		{
			DestroyImmediate(mSceneController);
			mSceneController = null;

			// After the old controller is destroyed, a GC pass and an unused-asset unload run so
			// that textures held only by that screen are released before the next one loads.
			GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// シーン切り替え開始
	/// </summary>
	/// <param name="next_scene">Next_scene.</param>
	public static void ChangeScene(SCENE tNextScene)
	{
		ChangeScene(tNextScene, SCENE.Unknown);
	}
	
	/// <summary>
	/// 退避バージョンで切り替えを行う
	/// </summary>
	/// <param name="tNextScene">T next scene.</param>
	/// <param name="tExitScene">T exit scene.</param>
	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
	{
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		// Restarting at step 0 means a request made during a change in progress begins again with
		// teardown.
		GetInstance().mChangeStep = 0;
	}
	
	/// <summary>
	/// バック中にやる処理時にはChangeWaitを0にしておく
	/// </summary>
	/// <param name="change_wait">Change_wait.</param>
	public static void SetChangeWait(int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}
	
	/// <summary>
	/// 削除ガード付き削除
	/// </summary>
	public static void RemoveScene()
	{
		// Unlike DestroyController, this only destroys the object and skips the GC and asset
		// unload, because the invite screen calls it just before switching to another top-level
		// scene.
		if (GetInstance().mSceneController != null)
		{
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
