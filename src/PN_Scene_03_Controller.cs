/*
 * Hosts one sub-scene controller GameObject for scene 03 and replaces it when another class asks
 * for a change. Awake publishes the instance that the static ChangeScene, SetChangeWait and
 * RemoveScene calls use, and Start builds the Deck controller. A change request only records
 * nextScene and resets the step counter. FixedUpdate then destroys the current controller, waits
 * mChangeWait steps and builds the requested one, freeing memory in between.
 */
using UnityEngine;

//==============================================================================
/*!	PN_Scene_03_Controllerクラス
*/
//==============================================================================
public class PN_Scene_03_Controller : MonoBehaviour
{
	//==============================================================================
	// state
	//==============================================================================
	/*! scene列挙 */
	// 注意：「PN_P_HomeManager.SCENE_NO」と列挙を合わせる事
	public enum SCENE{
		Deck,

		/// <summary>
		/// Unknown in nextScene means no change is pending.
		/// </summary>
		Unknown=-1,
	}
	private const SCENE		mDefaultScene = SCENE.Deck;
	private const int DefaultChangeWait = 1;
	
	//==============================================================================
	// variable(static)
	//==============================================================================
	/*! Instance */
	private static PN_Scene_03_Controller mInstance;
	
	
	//==============================================================================
	// variable
	//==============================================================================
	/*! 遷移カウンタ */
	private int mChangeStep = 0;
	/*! メインのPrefab */
	private GameObject mSceneController = null;
	/*! 次シーン */
	protected internal SCENE nextScene = SCENE.Unknown;
	/*! 現在のシーン */
	protected internal SCENE currentScene = SCENE.Unknown;
	/*! 終了のシーン */
	protected internal SCENE exitScene = SCENE.Unknown;

	/*! ChageWait=0で使用すると遷移の時にdestoryに引っかかる */
	private int mChangeWait = DefaultChangeWait;
	
	
	//==============================================================================
	// function
	//==============================================================================
	/*! Instance取得 */
	public static PN_Scene_03_Controller GetInstance( )
	{
		// Null until Awake runs; the static methods below dereference it.
		return mInstance;
	}
	
	/*!Awake
	*@memo awakeにしておきグローバル変数を初期化しておく
	*/
	void Awake( )
	{
		mInstance = this;
	}
	
	/* Use this for initialization */
	void Start ()
	{
		// Built directly, not through nextScene, so currentScene stays Unknown until a requested
		// change completes.
		RefreshController( SCENE.Deck );
	}
	
	/* Update is called once per frame */
	void Update () {
		
	}
	
	//==============================================================================
	/*!更新
	*/
	//==============================================================================
	void FixedUpdate( )
	{
		//シーン遷移
		RestoreController();
	}
	
	/*!コントローラー再設定
	*@param tScene 遷移シーン
	 */
	public void RefreshController( SCENE tScene )
	{
		//今のコントローラーを削除
		DestroyController( );
		
		//次のコントローラーを作成
		GameObject tGameObject = new GameObject("SubSceneController");
		
		// Only Deck attaches a component; any other value leaves an empty GameObject as the
		// controller.
		switch( tScene ){
		case SCENE.Deck:
			//デッキ
			tGameObject.AddComponent< PN_Scene_0300_Deck >();
			break;
		}
		
		mSceneController = tGameObject;
		
		//シーン起動時は音を出すように設定
		ZUIAudioManager.SetMasterVolume( 1.0f );
		
	}

	/*!シーン遷移処理
	 */
	private void RestoreController( )
	{
		// With the default wait of 1, the first FixedUpdate after a request destroys the
		// controller and sets the step to 1, and the second rebuilds it. Since the step is already
		// 1 when compared, the wait must be at least 1.
		if (nextScene != SCENE.Unknown)
		{
			//フレーム一回分終了するまで待つ
			if( mChangeStep == 0 )
			{
				//今のコントローラーを削除
				DestroyController( );
				mChangeStep++;
				return;
			}
			else if( mChangeStep == mChangeWait )
			{
				//必要な物を登録
				RefreshController( nextScene );
				
				//遷移が完了したので、
				currentScene = nextScene;
				// Clearing nextScene stops further rebuilds, and the wait goes back to its
				// default, so SetChangeWait affects only the pending change; exitScene keeps its
				// value.
				nextScene = PN_Scene_03_Controller.SCENE.Unknown;
				
				//遷移待ちを戻す
				mChangeWait = DefaultChangeWait;				
			}
			else {
				mChangeStep++;
			}
		}
	}

	
	/*!コントローラー削除
	*@memo クラスとそのオブジェクトを削除しておく
	*/
	private void DestroyController( )
	{
		if( mSceneController != null ){
			// Immediate destruction ensures the object is gone before the collection and asset
			// unload below run.
			DestroyImmediate( mSceneController );
			mSceneController = null;
			
			//メモリ開放
			System.GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}

	
	//==============================================================================
	/*!他クラスから呼ぶメソッド
	*/
	//==============================================================================	
	
	/*!シーン変更 */
	public static void ChangeScene( SCENE tNextScene )
	{
		ChangeScene( tNextScene, SCENE.Unknown);
		
	}
	
	/*!シーン変更 */
	public static void ChangeScene( SCENE tNextScene, SCENE tExitScene )
	{
		PN_Scene_03_Controller mMainController=GetInstance();
		mMainController.nextScene = tNextScene;
		mMainController.exitScene = tExitScene;
		// Resetting the step restarts the destroy-then-rebuild sequence, even if a change was
		// already in progress.
		mMainController.mChangeStep = 0;
	}
	
	
	/*!シーン変更待ち */
	public static void SetChangeWait( int tChangeWait )
	{
		// Must be set before the step counter reaches the wait for it to apply to the pending
		// change.
		GetInstance().mChangeWait = tChangeWait;
		
	}
	
	
	/*! シーン削除 */
	public static void RemoveScene( )
	{
		
		if( GetInstance().mSceneController != null )
		{
			// Removes the controller without setting nextScene or freeing memory, unlike
			// DestroyController.
			DestroyImmediate( GetInstance().mSceneController );
			GetInstance().mSceneController = null;
		}
	}

}
