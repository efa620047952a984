/*
 * Keeps a single sub-scene controller GameObject alive and builds it from a SCENE value with the
 * matching component attached. Awake stores the instance in a static field, Start builds the
 * default scene, and FixedUpdate runs deferred changes. ChangeScene records nextScene and resets
 * the step counter. The next tick destroys the old controller, and a later tick builds the new one
 * once the step count reaches mChangeWait.
 */
using UnityEngine;
using System;

//
//	シーン制御クラス
//
public class PN_Scene_31_Controller : MonoBehaviour
{

	#region SCENE列挙型
	//
	//　シーン列挙型
	//
	public enum SCENE {
		Template = 0,
		/// <summary>
		/// Unknown in nextScene means no change is pending, so RestoreController does nothing on
		/// those ticks.
		/// </summary>
		Unknown	= -1
	}
	#endregion

	#region Private変数
	// デフォルトシーン
	private const SCENE mDefaultScene = SCENE.Template;

	// シーン制御クラス本体
	private static PN_Scene_31_Controller	mInstance = null;

	// シーン変更ステップ値
	private int						mChangeStep;

	//	シーンコントローラー格納領域
	private GameObject				mSceneController = null;
	#endregion

	#region Public変数
	//	次のシーンがセットされる
	protected internal SCENE		nextScene		= SCENE.Unknown;

	//	現在のシーンがセットされる
	protected internal SCENE		currentScene	= SCENE.Unknown;

	//	終了シーンがセットされる
	protected internal SCENE		exitScene		= SCENE.Unknown;

	// シーン変更ウエイト値
	private int						mChangeWait		= 1;
	#endregion

	#region シーン制御クラスインスタンス取得
	/// <summary>
	///	シーン制御クラスインスタンス取得
	/// </summary>
	/// <returns></returns>
	public static PN_Scene_31_Controller GetInstance()
	{
		// Holds whichever instance ran Awake last and is null before any has, so the static
		// helpers below need an instance in the scene.
		return mInstance;
	}
	#endregion

	#region Awake
	//	アウェイク
	void Awake()
	{
		// インスタンス取得
		mInstance = this;
	}
	#endregion

	
	#region Start
	//	決められたシーンでスタートする
	private void Start()
	{
		//	シーン生成
		RefreshController( mDefaultScene );
	}
	#endregion

	#region Update
	//	Update
	private void Update()
	{
	}
	#endregion

	#region FixedUpdate
	//	FixedUpdate
	private void FixedUpdate()
	{
		//	シーンの復活を監視
		RestoreController();
	}
	#endregion


	#region RefreshController
	/// <summary>		
	/// コントローラ初期化
	/// </summary>
	public void RefreshController(SCENE tScene)
	{
	    // 現在のシーンコントローラーを破棄する
	    DestroyController();
	 
	    // 新しいシーンコントローラーを生成する
	    GameObject tScenePF = new GameObject("SubSceneController");
	 
	    // A value with no case still gets an empty "SubSceneController" object, which is stored
	    // and destroyed later like any other.
	    switch (tScene)
	    {
	    case SCENE.Template:
	        tScenePF.AddComponent<PN_Scene_9800_Template>();
	        break;
	    }
	 
	    // シーンコントローラーを退避する
	    mSceneController = tScenePF;
 
	    // 音量を1.0fにリセットする
	    ZUIAudioManager.SetMasterVolume(1.0f);
	}
	#endregion

	#region RestoreController
	//	●シーンコントローラー再生成
	//	監視を行い現在のシーンと違うシーンを登録された場合、
	//	シーンを破棄して新しいシーンを生成する
	void RestoreController()
	{
		if (nextScene != SCENE.Unknown) {
			// With the default wait of 1, the first tick destroys the old controller and the
			// second builds the new one. With a wait of 2, the ticks go destroy, step to 2, then
			// build. A wait of zero or less is never matched after the first increment.
			if (mChangeStep == 0) {
				//	古いシーンを破棄
				DestroyController();
				
				// インクリメント
				mChangeStep++;
			} else if  (mChangeStep == mChangeWait) {
				//	新しいシーンを生成
				RefreshController(nextScene);

				//	現在のシーン更新
				currentScene	= nextScene;
				// Clearing nextScene ends the sequence, and resetting the wait makes a
				// SetChangeWait value apply to one change only.
				nextScene		= SCENE.Unknown;

				// ウエイト値を戻す。
				mChangeWait		= 1;
				
			} else {
				// インクリメント
				mChangeStep++;	
			}
		}
	}
	#endregion

	#region DestroyController
	//	シーンコントローラー破棄
	private void DestroyController()
	{
		// シーンコントローラーが生成されているかチェックする。
		if( mSceneController != null )
		{
			// シーンコントローラーを破棄する。
			DestroyImmediate( mSceneController );

			// 変数を掃除する。
			mSceneController = null;
		    
		    //--------------------------------------------------
		    //  メモリ掃除
		    
		    // マネージドメモリを開放
		    System.GC.Collect();
		    
		    // 未使用アセットを開放
		    PN_Resources.UnloadUnusedAssets();
		    //--------------------------------------------------
		}
	}
	#endregion


	#region ChangeScene
	//	1thパラメータのシーンにチェンジする
	public static void ChangeScene(SCENE tNextScene)
	{
		//シーンチェンジ
		ChangeScene(tNextScene, SCENE.Unknown);
	}
	
	//	1thパラメータのシーンにチェンジする
	public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
	{
		GetInstance().nextScene = tNextScene;
		GetInstance().exitScene = tExitScene;
		// Calling again while a change is pending restarts the count from the destroy step.
		GetInstance().mChangeStep = 0;
	}
	#endregion


	#region SetChangeWait
	/// <summary>
	/// シーン変更ウエイト値をセット
	/// </summary>
	/// <param name="tChangeWait"></param>
	public static void SetChangeWait(int tChangeWait)
	{
		// The wait is read on every tick, so setting it just after ChangeScene still affects that
		// change.
		GetInstance().mChangeWait	= tChangeWait;
	}
	#endregion 

 
	#region RemoveScene
	//	現在のシーンを削除する
	public static void RemoveScene()
	{
		//	チェックしてデスストロイ
		if( GetInstance().mSceneController != null )
		{
			// シーンコントローラーを破棄する。
			DestroyImmediate( GetInstance().mSceneController );
	
			// 変数を掃除する。
			GetInstance().mSceneController = null;
		}
	}
	#endregion

}
