/*
 * Swaps the sub-screens of this area by making a new GameObject with one scene component on it:
 * the present list, the social log or a notification overlay. A single instance is kept in a
 * static field, set in Awake, and used by the static ChangeScene, SetChangeWait and RemoveScene. A
 * change request only records the target; FixedUpdate then runs RestoreController, which destroys
 * the current controller on one tick and builds the new one a set number of ticks later.
 */
using UnityEngine;

[System.Serializable]
public class PN_Scene_09_Controller : MonoBehaviour
{
	public enum SCENE	{
		Present = 0,
		SocialLog,
		CustomizeDialog,
		//---
		Unknown = -1,
	}

	//---------------

	public static SCENE mDefaultScene				= SCENE.Present;
	public PN_Scene_0901_SocialLog sociallogdata;   // プライベートにしたかったがダメ。仕方ないので、他から操作出来ないように

	//-----

	protected internal SCENE nextScene				= SCENE.Unknown;
	/// <summary>
	/// Becomes the requested scene once RestoreController has built it.
	/// </summary>
	protected internal SCENE currentScene			= SCENE.Unknown;
	protected internal SCENE exitScene				= SCENE.Unknown; // 呼び出し元シーンをExit時に戻せるように
	/// <summary>
	/// Counts FixedUpdate ticks since a change was requested; ChangeScene resets it to 0.
	/// </summary>
	private int mChangeStep							= 0;
	/// <summary>
	/// With the default 1, the old controller is destroyed on one tick and the new one built on the
	/// next; with 3, the new one is built on the fourth tick.
	/// </summary>
	private int mChangeWait							= 1;
	private GameObject mSceneController				= null;

//-----------------

	private static PN_Scene_09_Controller mInstance = null;

	public static PN_Scene_09_Controller GetInstance()
	{
		return mInstance;
	}

	private void Awake()
	{
		// The most recently woken instance wins, and the static methods use it.
		mInstance = this;
	}

	private void Start()
	{
		RefreshController(mDefaultScene);
		if(mDefaultScene != SCENE.Present)
		{
			// Puts the static default back to Present, so a scene chosen before loading applies to
			// one load only.
			mDefaultScene = SCENE.Present;	// 初期値に戻す
		}
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		RestoreController();
	}
//---------

	/// <summary>
	/// コントローラー更新
	/// </summary>
	/// <param name="tScene">シーンのID</param>
	public void RefreshController(SCENE tScene)
	{
		DestroyController();

		GameObject displayCont = new GameObject("SubSceneController");

		switch( tScene )
		{
		case SCENE.Present:
			displayCont.AddComponent<PN_Scene_0900_Present>();
			break;
		case SCENE.SocialLog:
			// The reference is only set for the social log; for other scenes it keeps pointing at
			// the previous component, which is destroyed with its object.
			sociallogdata = displayCont.AddComponent<PN_Scene_0901_SocialLog>();
			break;
		case SCENE.CustomizeDialog:
			displayCont.AddComponent<PN_Scene_4100_CustomzeNotifyOverlay>();
			break;
		}
		
		mSceneController = displayCont;

		ZUIAudioManager.SetMasterVolume(1f);
	}

	/// <summary>
	/// シーン復帰
	/// </summary>
	private void RestoreController()
	{
		if( nextScene != SCENE.Unknown)
		{
			if( mChangeStep == 0)
			{
				// コントローラーの削除
				DestroyController();
				mChangeStep++;
			} else if( mChangeStep == mChangeWait )
			{
				// 指定シーンのコントローラーを作成
				RefreshController(nextScene);
				currentScene	= nextScene;
				nextScene	= SCENE.Unknown;
				// The wait goes back to 1 after each change, so SetChangeWait affects one
				// transition only.
				mChangeWait = 1;
			} else {
				mChangeStep++;
			}
		}
	}
	
	/// <summary>
	/// 現在のコントローラーを削除
	/// </summary>
	private void DestroyController()
	{
		// コントローラーの削除
		if (mSceneController != null)
		{
			DestroyImmediate(mSceneController);
			mSceneController = null;
			// A full GC and an asset unload follow each destroy so the old screen's resources are
			// freed before the next one loads.
			System.GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}
//---------

	/// <summary>
	/// シーンの変更依頼
	/// </summary>
	/// <param name="tNextScene">T next scene.</param>
	public static void ChangeScene(SCENE tNextScene)
	{
		ChangeScene(tNextScene, SCENE.Unknown);
	}

	/// <summary>
	/// シーンの変更依頼
	/// </summary>
	/// <param name="tNextScene">T next scene.</param>
	/// <param name="tExitScene">T exit scene.</param>
	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
	{
		// Only records the request; the switch happens on later FixedUpdate ticks, and this throws
		// if no instance has woken yet.
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		GetInstance().mChangeStep = 0;
	}
	
	/// <summary>
	/// シーン切り替え待ち時間を調整
	/// </summary>
	/// <param name="tChangeWait">T change wait.</param>
	public static void SetChangeWait(int tChangeWait)
	{
		GetInstance().mChangeWait = tChangeWait;
	}

	/// <summary>
	/// 表示中のコントローラーを削除
	/// </summary>
	public static void RemoveScene()
	{
		if (GetInstance().mSceneController != null) {

			// Destroys without the GC and asset unload that DestroyController runs.
			DestroyImmediate(GetInstance().mSceneController);
			GetInstance().mSceneController = null;
		}
	}
}
