/*
 * Hosts one sub-scene component at a time on a GameObject it owns and swaps it on request.
 * ChangeScene only records the target; each FixedUpdate runs RestoreController, which destroys the
 * current object on the first tick and builds the new one once mChangeStep reaches mChangeWait.
 * The static methods go through the instance stored in Awake, so that component must exist before
 * they are called.
 */
using UnityEngine;

public class PN_Scene_83_Controller : MonoBehaviour {
	static PN_Scene_83_Controller mInstance;

	public enum SCENE {
		MainPage = 0,
		Fortress = 1,
		Parabolic = 2,
		Drag = 3,
		TagView = 4,
		Monster = 5,
		Unknown = -1
	}

	protected internal SCENE nextScene = SCENE.Unknown;
	protected internal SCENE currentScene = SCENE.Unknown;
	protected internal SCENE exitScene = SCENE.Unknown;

	const SCENE mDefaultScene = SCENE.MainPage;

	int mChangeStep;
	/// <summary>
	/// Ticks between destroy and rebuild; it is reset to 1 after every switch, so SetChangeWait
	/// applies to one change only.
	/// </summary>
	int mChangeWait = 1;

	GameObject mSceneController;



	public static PN_Scene_83_Controller GetInstance() {
		return mInstance;
	}

	void Awake() {
		mInstance = this;
	}


	// シーン初期化
	void Start () {
		RefreshController(SCENE.MainPage);
	}

	// シーンアップデート
	void Update () {
	}

	// 物理演算の更新タイミングで処理が行われる
	void FixedUpdate() {
		RestoreController();
	}



	/// <summary>
	/// サブシーンコントローラ作成
	/// </summary>
	public void RefreshController(SCENE tScene){
		// シーン破棄
		DestroyController();

		// シーンコントローラの再設定
		GameObject subSceneControll = new GameObject("SubSceneController");
		// A value with no case, such as Unknown, still leaves an empty GameObject stored as the
		// controller.
		switch ( tScene ) {
			case SCENE.MainPage:
				subSceneControll.AddComponent<PN_Scene_8300_TestWelvorio>();
				break;
			case SCENE.Fortress:
				subSceneControll.AddComponent<PN_Scene_8301_Fortress>();
				break;
			case SCENE.Parabolic:
				subSceneControll.AddComponent<PN_Scene_8302_Parabolic>();
				break;
			case SCENE.Drag:
				subSceneControll.AddComponent<PN_Scene_8303_Drag>();
				break;
			case SCENE.TagView:
				subSceneControll.AddComponent<PN_Scene_8304_TagView>();
				break;
			case SCENE.Monster:
				subSceneControll.AddComponent<PN_Scene_8305_Monster>();
				break;
		}
		mSceneController = subSceneControll;

		// マスター音量戻し
		ZUIAudioManager.SetMasterVolume(1.0f);

	}


	/// <summary>
	/// シーン切替要求
	/// </summary>
	private void RestoreController(){
		// Example with mChangeWait 3: tick 1 destroys and sets step 1, ticks 2 and 3 raise it to 2
		// and 3, and tick 4 builds the new scene; with 1, tick 2 builds.
		if( nextScene != SCENE.Unknown ){
			// サブシーンを開放
			if( mChangeStep == 0 ){
				DestroyController();
				mChangeStep++;

			} else if( mChangeStep == mChangeWait ) {
				// サブシーン設定変更
				RefreshController(nextScene);
				currentScene = nextScene;
				nextScene = SCENE.Unknown;
				mChangeWait = 1;

			} else {
				mChangeStep++;
			}
		}
	}

	/// <summary>
	/// シーン切替準備
	/// </summary>
	private void DestroyController(){
		// Collection and unload run only when an object was destroyed, so RefreshController's call
		// after RestoreController's destroy does nothing.
		if( mSceneController != null ){
			DestroyImmediate( mSceneController );
			mSceneController = null;
			
			//GC実行
			System.GC.Collect();
			
			//クリア
			PN_Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// シーン切替
	/// </summary>
	/// <param name="tNextScene">シーン指定</param>
	public static void ChangeScene( SCENE tNextScene ){
		ChangeScene( tNextScene, SCENE.Unknown );
	}

	public static void ChangeScene( SCENE tNextScene, SCENE tExitScene ){
		PN_Scene_83_Controller current = GetInstance();
		
		current.nextScene = tNextScene;
		current.exitScene = tExitScene;
		current.mChangeStep = 0;
	}

	public static void SetChangeWait( int tChangeWait ) {
		GetInstance().mChangeWait = tChangeWait;
	}

	public static void RemoveScene() {
		// Skips the collection and unload; clearing the field makes a following DestroyController
		// do nothing.
		if( GetInstance().mSceneController != null ){
			DestroyImmediate( GetInstance().mSceneController );
			GetInstance().mSceneController = null;
		}
	}
}
