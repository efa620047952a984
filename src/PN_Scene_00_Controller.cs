/*
 * Keeps one sub-scene controller GameObject and replaces it on request. Start creates the Title
 * controller. ChangeScene records a target and resets the step counter, and FixedUpdate then tears
 * down the current controller and, after a wait of mChangeWait ticks, builds the new one. The
 * static helpers reach the component through mInstance, which Awake sets, so they depend on Awake
 * having run.
 */
using UnityEngine;

/*
 *		Scene Controller @Game
 */		
public class	PN_Scene_00_Controller : MonoBehaviour
{
	public enum SCENE
	{
		Unknown		= -1,
		Title	= 0,
	};

	/**
	 *		Self Instance
	 */
	private static PN_Scene_00_Controller	mInstance = null;
	
	/**
	 *		Change Check Step
	 */
	private int		mChangeStep		= 0;
	
	/**
	 *		default Scene
	 */
	private const	SCENE		mDefaultScene = SCENE.Title;
	
	/**
	 *		scene switching controller
	 */
	private GameObject			mSceneController;

	/**
	 *		next Scene
	 */
	protected internal SCENE	nextScene		= SCENE.Unknown;
	protected internal SCENE	currentScene	= SCENE.Unknown;
	protected internal SCENE	exitScene		= SCENE.Unknown;

	private int		mChangeWait	= 1;
	
	/**********************************************
	 *		static function
	 **********************************************/
	/**
	 *		Get Instance
	 */	
	public static PN_Scene_00_Controller GetInstance()
	{
		return mInstance;
	}

	
	/*-------------------------------
	 *		Execute when the object becomes active
	 -------------------------------*/	
	void	Awake()
	{
		// The last component to wake becomes the instance that the static helpers use.
		mInstance	= this;
	}

	/*-------------------------------
	 *		at start
	 -------------------------------*/	
	void	Start()
	{
		RefreshController( SCENE.Title );
	}

	/*-------------------------------
	 *		update
	 -------------------------------*/
	void Update()
	{
	}

	/*-------------------------------
	 *		update
	 -------------------------------*/	
	void	FixedUpdate()
	{
		RestoreController();
	}

	/*-------------------------------
	 *		create new scene controller
	 -------------------------------*/	
	public void RefreshController( SCENE tScene )
	{
		DestroyController();

		// Only Title adds a component; for any other scene value the new GameObject stays empty.
		GameObject tCtrl = new GameObject("SubSceneController");
		
		switch(tScene)
		{
			case SCENE.Title:
			{
				tCtrl.AddComponent<PN_Scene_0000_Title>();
				break;
			}
		}

		mSceneController	= tCtrl;

		// Every rebuild resets the master volume to 1.
		ZUIAudioManager.SetMasterVolume(1f);
	}

	/*-------------------------------
	 *		create next scene
	 -------------------------------*/	
	private void RestoreController()
	{
		// With mChangeWait 1, tick one destroys the controller and tick two builds the new one.
		// With mChangeWait 3, the build happens on tick four. mChangeWait is set back to 1 after
		// each change.
		if( nextScene != SCENE.Unknown )
		{
			if( mChangeStep == 0 )
			{
				DestroyController();
				mChangeStep++;
			}
			else if( mChangeStep >= mChangeWait )
			{
				RefreshController( nextScene );
				currentScene	= nextScene;
				nextScene		= SCENE.Unknown;
				mChangeWait		= 1;
			}
			else
			{
				mChangeStep++;
			}
		}
	}

	/*-------------------------------
	 *		destroy current scene controller
	 -------------------------------*/		
	private void DestroyController()
	{
		if( mSceneController != null )
		{
			// After destroying the controller, it forces a GC and unloads unused assets so the
			// memory of the old scene is freed before the next one is built.
			DestroyImmediate( mSceneController );
			mSceneController = null;
			System.GC.Collect();
			PN_Resources.UnloadUnusedAssets();
		}
	}
	
	/**
	 *		Change scene
	 */
	public static void ChangeScene( SCENE tNextScene )
	{
		ChangeScene( tNextScene, SCENE.Unknown );
	}
	public static void ChangeScene( SCENE tNextScene, SCENE tExitScene )
	{
		GetInstance().nextScene		= tNextScene;
		GetInstance().exitScene		= tExitScene;
		// Resetting the step makes the next FixedUpdate begin with the destroy step, even if a
		// change was already partway through.
		GetInstance().mChangeStep	= 0;
	}

	public static void SetChangeWait( int tChangeWait )
	{
		GetInstance().mChangeWait	= tChangeWait;
	}

	/**
	 *		Remove scene
	 */
	public static void RemoveScene()
	{
		// Unlike DestroyController, this skips the GC and asset unload.
		if( GetInstance().mSceneController != null )
		{
			DestroyImmediate( GetInstance().mSceneController );
			GetInstance().mSceneController = null;
		}
	}
}
