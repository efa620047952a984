/*
 * Hosts the experiment scenes. It keeps one child GameObject and attaches to it the scene
 * component chosen by the SCENE enum. Start builds the scene picked in the public field.
 * ChangeScene only records the request, and FixedUpdate carries it out over two fixed steps: it
 * destroys the old object on the first and builds the new one on the second. The static mInstance,
 * set in Awake, lets the static methods reach the instance.
 */
using UnityEngine;

/// <summary>
/// Experiment
///  ・実験用
/// </summary>
public class PN_Scene_94_Controller : MonoBehaviour
{
	public enum SCENE
	{
		Experiment = 0,
		ADX2,
		SollevikSDK,
		Download,
		Https,
		BattleBackground,
		AreaBackground,
		Monster,
		Fortress,

		/// <summary>
		/// Unknown means no scene change is pending.
		/// </summary>
		Unknown = -1,
	}
	public SCENE	scene = SCENE.Fortress;

	private static PN_Scene_94_Controller mInstance = null;
	private GameObject mController = null;
	/// <summary>
	/// 0 = old object still to destroy, 1 = new scene still to build.
	/// </summary>
	private int mChangeStep = 0;
	private SCENE mNextScene = SCENE.Unknown;

    /// <summary>
    ///get and set
    /// </summary>
    public static PN_Scene_94_Controller GetInstance()
    {
    	return( mInstance );
    }
    
	// Use this for initialization
	void Awake()
	{
		mInstance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		SetScene(scene);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	// AI FixedUpdate is called by some time
	void FixedUpdate ()
	{
		if(mNextScene != SCENE.Unknown){
			if(mChangeStep == 0){
				DestroyController();
				mChangeStep ++;
			}
			else if(mChangeStep == 1){
				SetScene( mNextScene );
				// mChangeStep stays at 1 after the build; clearing mNextScene is what stops
				// further work until the next ChangeScene.
				mNextScene = SCENE.Unknown;
			}
			else{
				mChangeStep ++;
			}
		}
	}

    /// <summary>
    /// ChangeScene
    ///  
    /// </summary>
    public static void ChangeScene(SCENE tScene)
	{
		PN_Scene_94_Controller tInstance = GetInstance();
		// A request made before Awake has set the instance is dropped.
		if(tInstance != null){
			tInstance.mNextScene = tScene;
			tInstance.mChangeStep = 0;
		}
	}

    /// <summary>
    /// DestroyController
    ///  
    /// </summary>
    private static void DestroyController()
	{
		PN_Scene_94_Controller tInstance = GetInstance();
		if(tInstance != null){
			if(tInstance.mController != null){
				Object.DestroyImmediate( tInstance.mController );
				tInstance.mController = null;
				
				// Once the old scene's object is gone, a collection and UnloadUnusedAssets release
				// what it held; neither runs when there was no object.
				System.GC.Collect();
				PN_Resources.UnloadUnusedAssets();
			}
		}
    }

    /// <summary>
    /// SetScene
    ///  
    /// </summary>
    public static void SetScene(SCENE tScene)
	{
		// SetScene destroys any existing scene object itself, so calling it directly also replaces
		// the old scene.
		DestroyController();
		
		PN_Scene_94_Controller tInstance = GetInstance();
		tInstance.mController = new GameObject( "Scene_94_Controller" );
		// A value with no case, such as Unknown, leaves the new object without a scene component.
		switch(tScene){
		case SCENE.Experiment:
			tInstance.mController.AddComponent<PN_Scene_9400_Experiment>();
			break;
		case SCENE.ADX2:
			tInstance.mController.AddComponent<PN_Scene_9401_ADX2>();
			break;
		case SCENE.SollevikSDK:
			tInstance.mController.AddComponent<PN_Scene_9402_SollevikSDK>();
			break;
		case SCENE.Download:
			tInstance.mController.AddComponent<PN_Scene_9403_Download>();
			break;
		case SCENE.Https:
			tInstance.mController.AddComponent<PN_Scene_9404_Https>();
			break;
		case SCENE.BattleBackground:
			tInstance.mController.AddComponent<PN_Scene_9405_BattleBackground>();
			break;
		case SCENE.AreaBackground:
			tInstance.mController.AddComponent<PN_Scene_9406_AreaBackground>();
			break;
		case SCENE.Monster:
			tInstance.mController.AddComponent<PN_Scene_9407_Monster>();
			break;
		case SCENE.Fortress:
			tInstance.mController.AddComponent<PN_Scene_9408_Fortress>();
			break;
		}
		
		// とりあえず音は大きいぞ
		ZUIAudioManager.SetMasterVolume(1f);
    }

    /// <summary>
    /// RemoveScene
    ///  
    /// </summary>
    public static void RemoveScene()
	{
		PN_Scene_94_Controller tInstance = GetInstance();
		if(tInstance != null){
		    // Unlike DestroyController, this runs no GC and does not unload unused assets.
		    if(tInstance.mController){
				Object.DestroyImmediate( tInstance.mController );
				tInstance.mController = null;
		    }
		}
    }
}
