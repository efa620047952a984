/*
 * Runs the app's scene lifecycle from one persistent component. Awake sets up the device, builds
 * the full-screen and play-screen 2D layers and the BGM table, and Start clears any caches it was
 * asked to and queues the Logo scene. ChangeScene only records the target and its data and removes
 * the old scene's views; FixedUpdate then drives RestoreScene, which destroys the old controller
 * and, after mChangeWait fixed steps, calls SetScene to attach the matching controller to a new
 * object. Scene data passes through sceneData and sceneDataArray, which GetData and GetDataArray
 * hand out once each. Overlay scenes suspend the main controller until RemoveOverlayScene restores
 * it and calls back. Static helpers reach the shared background, fade layer, letterbox frame and
 * per-scene music through the single stored instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PN_SceneManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the latest instance and nothing clears it. Most static members
    /// dereference it without a check, so calling them before any Awake has run throws
    /// NullReferenceException.
    /// </summary>
    private static PN_SceneManager mInstance = null;

    public enum LOCALE {
        SYSTEM,
        JAPANESE,
        KOREAN,
        CHINESE,
    }

    public enum MASTER_SERVER {
        AMAZON_S3_DEV_BACKUP = 9,
        AMAZON_S3_DEV = 10,
        AMAZON_S3_STAGING = 11,
        AMAZON_S3_PUBLICITY = 12,
        AMAZON_S3_RELEASE = 19,
        AMAZON_S3_AUTOMATIC = 99,
    }
    
    public MASTER_SERVER    masterServer = MASTER_SERVER.AMAZON_S3_DEV;

    public enum PLAYER_SERVER {
        DEVELOPMENT = 0,
        Y_FUKUDA    = 1,
        T_KIMOTO    = 2,
        Y_IWANAGA   = 3,

        STAGING     = 10,
        PUBLICITY   = 11,

        PRODUCTION  = 20,
        RELEASE     = 30,

        STRESS_TEST = 80,
    }
    
    public enum RESOURCE_SERVER {
        LOCALHOST               = 0,
        AMAZON_S3_DEV_BACKUP    = 9,
        AMAZON_S3_DEV           = 10,
        AMAZON_S3_STAGING       = 11,
        AMAZON_S3_PUBLICITY     = 12,
        AMAZON_S3_RELEASE       = 19,
        AMAZON_S3_AUTOMATIC     = 99,
    }

    public PLAYER_SERVER    playerServer;
    /// <summary>
    /// masterClear, resourceClear and fileClear are read once in Start, and only when directJump is
    /// off.
    /// </summary>
    public bool     masterClear;
    public bool     resourceClear;

    public enum RESOURCE_PLATFORM {
        Android     = 0,
        iOS         ,
    }

    public RESOURCE_SERVER resourceServer = RESOURCE_SERVER.AMAZON_S3_DEV;
    public RESOURCE_PLATFORM resourcePlatform = RESOURCE_PLATFORM.Android;
    public bool     fileClear;

    /// <summary>
    /// Values group scenes by hundreds. They also serve as keys into the BGM table below, so a
    /// value listed there must not repeat. SetScene and AddOverlayScene map these values to
    /// controller components.
    /// </summary>
    public enum SCENE {
        Non         = -1,
        Title       =  0,

        Logo        =  1,

        MyFarm      = 100,

        Campaign    = 200,

        Deck        = 300,
        Fusion      = 400,
        Gacha       = 500,
        Invite      = 501,
        Fortress    = 600,

        Friend      = 700,
        Guild       = 800,
        Present     = 900,
        Shop        = 1000,
        Item        = 1100,
        Information = 1200,
        Privilege   = 1400,
        Option      = 1500,
        Menu        = 2001,
        Other       = 2000,

        Game        = 3000,
        Raid        = 3100,

        Castle      = 3500,
        Chat        = 3600,
        GameStart   = 3700,
        WebView     = 3900,
        FlashOverlay= 4000,
        CustomizeNotify = 4100,

        LapisPuchaseOverlay = 4200,

        TestWelvorio = 8300,

        Download    = 9000,
        DownloadWithTag = 9100,

        Viewer      = 9200,

        Experiment  = 9400,

        Inherit     = 9500,

        Template    = 9800,

        OverlayTemplate = 9900,

        Unknown     = -1,
    }

    /// <summary>
    /// Used only when directJump is set. Start then queues this scene instead of Logo and skips the
    /// cache clears, the local label list and the FPS timer start.
    /// </summary>
    public SCENE    scene = SCENE.Title;
    public bool     directJump;

    public bool         fpsShow;
    /// <summary>
    /// These exist only with fpsShow. Update counts frames into mFPS_Count and rewrites the label
    /// once at least one real-time second has passed since mFPS_Timer.
    /// </summary>
    private ZUILabel    mFPS_Label  = null;
    private float       mFPS_Timer  = 0.0f;
    private int         mFPS_Count  = 0;

    public enum ASPECT {
        A__960x640,
        A__960xFIT,
        A__FITx640,
        A_1136x640,
    }

    /// <summary>
    /// Chooses how SetPlayScreenAspect sizes the play screen. Only A__FITx640 on a display narrower
    /// than 3:2 also turns on the full-screen layer and the header and footer frame.
    /// </summary>
    public  ASPECT  aspect = ASPECT.A__960x640;
    private ZUIScreen mFullScreen;
    private ZUIScreen mPlayScreen;
    private ZUIImage  mHeaderView = null;
    private ZUIImage  mFooterView = null;
    private ZUIScreen mInfoScreen;

    /// <summary>
    /// AddOverlayScene stores the caller's requested depth here; this class does not read it
    /// itself.
    /// </summary>
    protected internal float   overlayCameraDepth = 20.0f;
    protected internal bool    overlayScene = false;
    
    public delegate void OnSceneFinishDelegate(UnityEngine.Object tObject);
    protected internal OnSceneFinishDelegate    onSceneFinishDelegate;
    /// <summary>
    /// Non means no change is pending. ChangeScene sets it, and RestoreScene resets it to Non after
    /// SetScene, moving the old currentScene into prevScene.
    /// </summary>
    protected internal SCENE    nextScene   = SCENE.Non;
    protected internal SCENE    currentScene = SCENE.Non;
    protected internal SCENE    prevScene = SCENE.Non;
    /// <summary>
    /// Second scene handed to ChangeScene, such as the destination ChangeSceneAfterTagDownload
    /// passes along with DownloadWithTag; this class only stores it.
    /// </summary>
    protected internal SCENE    exitScene  = SCENE.Non;
    /// <summary>
    /// mChangeStep counts fixed steps since ChangeScene reset it to 0. SetScene runs when the count
    /// equals mChangeWait, which SetChangeWait can raise for one change before RestoreScene puts it
    /// back to 1.
    /// </summary>
    protected internal int      mChangeStep = 0;
    protected internal int      mChangeWait = 1;
    /// <summary>
    /// Hold the first data argument and the full array from the last ChangeScene or AddOverlayScene
    /// call. Both become null when no data is passed, and GetData and GetDataArray clear each one
    /// as they read it.
    /// </summary>
    protected internal System.Object    sceneData = null;
    protected internal System.Object[]      sceneDataArray = null;
    /// <summary>
    /// Holds the main scene's controller object. overlaySceneController holds at most one overlay,
    /// and while it exists the main controller is inactive.
    /// </summary>
    protected internal GameObject     sceneController;
    protected internal GameObject     overlaySceneController;

    public  bool        runInBackground = true;

    // For Debug
    public  bool playerPrefsAllClear = false;

    public int playerId = 0;

    // ログイン用
    public string sollevikUserId;
    public string sollevikSessionId;

    public LOCALE locale = LOCALE.SYSTEM;
    public bool debugMode = false;
    public bool debugFullClear = false;
    public string debugTagClear = string.Empty;

    /// <summary>
    /// Returns whatever Awake stored, or null before any instance has woken.
    /// </summary>
    public static PN_SceneManager GetInstance()  { return mInstance; }
    /// <summary>
    /// These accessors dereference the instance directly, so they throw if no manager has run
    /// Awake. Sizes are truncated to int, so a width of 959.6 gives 959.
    /// </summary>
    public static ZUIScreen GetFullScreen() { return PN_SceneManager.GetInstance().mFullScreen; }
    public static Vector2   GetFullScreenSize() { return PN_SceneManager.GetInstance().mFullScreen.size; }
    public static int GetFullScreenWidth()  { return (int)PN_SceneManager.GetInstance().mFullScreen.size.x; }
    public static int GetFullScreenHeight() { return (int)PN_SceneManager.GetInstance().mFullScreen.size.y; }
    public static ZUIScreen GetPlayScreen() { return PN_SceneManager.GetInstance().mPlayScreen; }
    public static Vector2   GetPlayScreenSize() { return PN_SceneManager.GetInstance().mPlayScreen.size; }
    public static int GetPlayScreenWidth()  { return (int)PN_SceneManager.GetInstance().mPlayScreen.size.x; }
    public static int GetPlayScreenHeight() { return (int)PN_SceneManager.GetInstance().mPlayScreen.size.y; }
    /// <summary>
    /// Sizes the play screen for the current aspect. A zero dimension is passed for the side that
    /// the mode marks FIT, and a mode with no branch leaves the size unchanged.
    /// </summary>
    public static void  SetPlayScreenAspect()
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        ZUIScreen       play_screen = scene_manager.mPlayScreen;
        if( scene_manager.aspect == ASPECT.A__960x640 ) {
            play_screen.SetSize( 960.0f, 640.0f );
        }else if( scene_manager.aspect == ASPECT.A__960xFIT ) {
            play_screen.SetSize( 960.0f, 0.0f );
        }else if( scene_manager.aspect == ASPECT.A__FITx640 ) {
            float   w = (float)Screen.width;
            float   h = (float)Screen.height;
            // Displays narrower than 3:2, such as 1024x768 at a ratio of 1.33, get a fixed 960x640
            // play area inside a 960-wide full screen whose layer is switched on for the bars. A
            // ratio of 1.5 or wider, such as 1136x640 at 1.775, fits the width around a 640
            // height.
            if( (w/h) < 1.5f ) {
                ZUIScreen full_screen = scene_manager.mFullScreen;
                full_screen.SetSize( 960.0f, 0.0f );
                play_screen.SetSize( 960.0f, 640.0f );
                full_screen.targetLayerEnabled = true;
            }else {
                play_screen.SetSize( 0.0f, 640.0f );
            }
        }else if( scene_manager.aspect == ASPECT.A_1136x640 ) {
            play_screen.SetSize( 1136.0f, 640.0f );
        }
    }

    /// <summary>
    /// Loads the shared frame texture and hands it to SetFrameImage, which ignores it unless the
    /// letterbox case applies.
    /// </summary>
    public static void  SetDefaultFrameImage()
    {
        string      file_name = string.Empty;
        file_name = "HeaderFooter0960";
        Texture2D   texture = PN_Resources.Load( "Textures/_Scene_Common/Frame/", file_name, typeof(Texture2D) ) as Texture2D;
        SetFrameImage( texture, 0xff000000 );
    }
    /// <summary>
    /// Both early returns mirror the letterbox branch of SetPlayScreenAspect, so bars are drawn
    /// only when the play area is shorter than the full screen. A null texture still sets the
    /// background color but adds no bars.
    /// </summary>
    public static void  SetFrameImage( Texture2D tTexture, uint tColor )
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if( scene_manager.aspect != ASPECT.A__FITx640 ) return;
        
        float   w = (float)Screen.width;
        float   h = (float)Screen.height;
        if( (w/h) >= 1.5f ) return;
        
        ZUIScreen   full_screen = scene_manager.mFullScreen;
        full_screen.SetBackgroundColor( tColor );
        if( tTexture != null ) {
            ZUIScreen   play_screen = scene_manager.mPlayScreen;
            // h_size is half the vertical gap, so each bar sits against the top or bottom of the
            // play area. The texture's top half becomes the header and its bottom half the footer.
            // For example, a 960x256 texture on a 960-wide screen gives two 960x128 regions and
            // bars of 962x130, placed one unit past the gap so they overlap the play area's edge.
            float h_size = ( full_screen._h - play_screen._h ) * 0.5f;
            float image_width = tTexture.width;
            float image_height = tTexture.height*0.5f;
            float scale_size = full_screen._w;
            
            // 上
            if( scene_manager.mHeaderView == null ) {
                scene_manager.mHeaderView = full_screen.AddView<ZUIImage>( "Header" );
            }
            ZUIImage    header = scene_manager.mHeaderView;
            header.AlignmentCenterTop();
            header.AnchorCenterBottom();
            header.SetLocation( 0.0f, h_size+1.0f );
            
            header.SetTexture( tTexture );
            header.SetRegion( 0.0f, 0.0f, image_width, image_height );
            header.SetSize( scale_size+2.0f, scale_size * image_height / image_width + 2.0f );

            // 下
            if( scene_manager.mFooterView == null ) {
                scene_manager.mFooterView = full_screen.AddView<ZUIImage>( "Footer" );
            }
            ZUIImage    footer = scene_manager.mFooterView;
            footer.AlignmentCenterBottom();
            footer.AnchorCenterTop();
            footer.SetLocation( 0.0f, -h_size-1.0f );
            
            footer.SetTexture( tTexture );
            footer.SetRegion( 0.0f, image_height, image_width, image_height );
            footer.SetSize( scale_size+2.0f, scale_size * image_height / image_width + 2.0f );
        }
    }
    /// <summary>
    /// Forces the fixed 960x640 play size whatever the aspect, and leaves the full screen and the
    /// frame as they are.
    /// </summary>
    public static void  ResetPlayScreenAspect()
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        ZUIScreen       play_screen = scene_manager.mPlayScreen;
        play_screen.SetSize( 960.0f, 640.0f );
    }

    /// <summary>
    /// Null unless fpsShow was set when Awake ran.
    /// </summary>
    public static ZUIScreen GetInfoScreen() { return PN_SceneManager.GetInstance().mInfoScreen; }

    //-----------------------------------------------------------------------------
    // シーン管理機能の初期化
    //-----------------------------------------------------------------------------
    private void Awake()
    {
        Debug.Log( "PlayerPrefs.GetInt = " + PlayerPrefs.GetInt( "TESTTTA" ) );

        // The instance must be stored first, because the aspect and frame helpers called later in
        // Awake reach the screens through GetInstance.
        mInstance = this;

        // SetScene resets these two again on every scene change, so these are the defaults each
        // scene starts from.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Input.multiTouchEnabled = false;

        // 端末の向き：横向き
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft  = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait   = false;
        Screen.autorotateToPortraitUpsideDown = false;
    
        // AssetBundleのキャッシュ容量拡張
        Caching.maximumAvailableDiskSpace = 2147483648L;	// 2GB
        Debug.Log("Max AssetBundle Cache Size:" + Caching.maximumAvailableDiskSpace);

        // AssetBundleのキャッシュ破棄時間
        Caching.expirationDelay = 12960000;	// 150日
        Debug.Log("AssetBundle Cache Expiration :" + Caching.expirationDelay);

        // FPSを３０に制限
        Application.targetFrameRate = 30;
        // 0.03333 s matches the 30 fps target, so RestoreScene, which FixedUpdate drives, advances
        // about once per rendered frame.
        Time.fixedDeltaTime = 0.03333f;

        // オーディオ管理機能の初期化
        ZUIAudioManager.Create();

        // iOS用の音声管理機能の初期化
        ADXAudioManager.Create();

        // アプリケーションの一時停止実装
        Application.runInBackground = false;

        // 端末固有IＤがなければ、デフォルトのユニーク文字列をMD5ハッシュで変換しセーブする。
        if (PlayerPrefs.HasKey("deciveId") == false){
            // The hash is written only when the key is missing, so later launches keep the same
            // value for as long as the key stays in PlayerPrefs.
            string krHashDid = CryptoUtility.GetMD5Hash(SystemInfo.deviceUniqueIdentifier);
            PlayerPrefs.SetString("deciveId",krHashDid);
        }
        
        Debug.Log("端末固有ＩＤ:"+PlayerPrefs.GetString("deciveId"));

        // 基本のフォント
        ZUIFont font = PN_Resources.Load( "Fonts/", "PNFont_Kurokane", typeof(ZUIFont) ) as ZUIFont;
        Debug.Log("文字数:" + font.font.characterInfo.Length);

        // for 2D
        mFullScreen = ZUIScreen.Create2D( 0.0f, 640.0f );
        mFullScreen.name = "FullScreen2D";
        mFullScreen.cameraDepth = 1.0f;
        mFullScreen.targetLayerEnabled = false;
        mFullScreen.SetBackgroundColor( 0xff000000 );
        mFullScreen.defaultFont = font;

        mPlayScreen = ZUIScreen.Create2D( 960.0f, 640.0f );
        mPlayScreen.name = "PlayScreen2D";
        mPlayScreen.cameraDepth = 2.0f;
        mPlayScreen.targetLayerEnabled = true;
        mPlayScreen.SetBackgroundColor( 0xff000000 );
        // Tagging the play screen and its light and camera objects Permanent stops
        // DestroyPrevSceneObject from removing them, since it skips any play-screen child with
        // that tag.
        mPlayScreen.tag = "Permanent";
        mPlayScreen.lightObject.tag = "Permanent";              //1ドローコール削減
        mPlayScreen.cameraObject.tag = "Permanent";              //1ドローコール削減
        mPlayScreen.defaultFont = font;
        ZUIInputManager.SetExcapeToQuit(false);

        PN_UI_NetworkLoadingIcon    network_loading_icon = GetComponent<PN_UI_NetworkLoadingIcon>();
        if( network_loading_icon != null ) network_loading_icon.Initialize();
        // Both calls dereference mFullScreen and mPlayScreen, so they must stay after the screens
        // are created.
        SetPlayScreenAspect();
        SetDefaultFrameImage();

        // Debug switch: wipes all PlayerPrefs and logs any PlayerPrefsException. It then deletes
        // the player-id key again if it is still reported, and saves.
        if( playerPrefsAllClear == true ) {
            try
            { 
                PlayerPrefs.DeleteAll();
            }
            catch (PlayerPrefsException e) 
            {
                Debug.Log("Error:" + e.Message);
            }
            Debug.Log( "PlayerPrefs is clear all" );

            const string id_text = "PlayerId:";
            if (PlayerPrefs.HasKey(id_text) == true)
            {
                Debug.Log("消しているはずなのに残っている:" + id_text);
                PlayerPrefs.DeleteKey(id_text);
            }
            PlayerPrefs.Save();
        }

        // Only DEVELOPMENT and STAGING pass debugMode on to PN_Work. For any other server the
        // field is forced to false and PN_Work is left untouched.
        if( (playerServer == PLAYER_SERVER.DEVELOPMENT) ||
                (playerServer == PLAYER_SERVER.STAGING) 
            )
        {
            PN_Work.debugMode = debugMode;
        }
        else {
            debugMode = false;
        }

        // Partytrackの開始
        PN_Partytrack.StartPartytrack();
                
        // FPS表示
        if( fpsShow == true ) {
            // The info screen is a child of the full screen with camera depth 500, above the play
            // screen at 2 and the fade layer at 60, so the FPS label draws over every layer this
            // class creates.
            mInfoScreen = mFullScreen.AddView<ZUIScreen>( "Info", "UI" );
            mInfoScreen.name = "InfoScreen2D";
            mInfoScreen.SetSize( 160.0f, 32.0f );
            mInfoScreen.cameraDepth = 500.0f;
            mInfoScreen.targetLayerEnabled = true;
            mInfoScreen.cameraObject.GetComponent<Camera>().name = "Info Camera";
            mFPS_Label = mInfoScreen.AddView<ZUILabel>( "FPS" );
            mFPS_Label.SetFontSize( 32.0f );
            mFPS_Label.SetColor( 0xffffffff );
            mFPS_Label.SetEffectType( ZUIRenderer.ZUIEffectType.Outline );
            mFPS_Label.SetEffectColor( 0xff000000 );
        }
        
        PN_TutorialManager.Instance.CreateTutorialBoard();

        // Builds the scene-to-BGM dictionary. PlaySceneBGM and StopSceneBGM read mBGM_Relation
        // without a null check, so this must happen in Awake.
        SetSceneBGM();
    }

    private void Start()
    {
        // A direct jump queues the chosen scene and returns at once, so it skips the clears, the
        // label list and the FPS timer start below.
        if (directJump == true)
        {
            ChangeScene(scene);
            return;
        }

        //-----------------------------------------------------------------------------
        // リソースのクリア処理
        //-----------------------------------------------------------------------------
        if( masterClear == true ) {
            PN_Master.Clear();
        }
    
        if( resourceClear == true ) {
            PN_SoundADXList.Clear( "SoundADXList" );
            PN_ResourceList.Clear( "ResourceList",
                    true,
                    "RESOURCE_LIST_KEY_PLACEHOLDER",
                    "RESOURCE_LIST_IV_PLACEHOLDER"
                 );
        }

        if( fileClear == true ) {
            PN_FileList.Clear( "FileList" );
        }
    
        // ローカルのLabelListを参照する
        if( PN_Locale.AddList("Locale/Labels/LabelList_Local_") == 0 ) {
            Debug.Log("ローカルのラベルリストが読み出せなかった");
        }
        
		// ロゴシーンに移行する
		ChangeScene(SCENE.Logo);
        
        // FPS処理
        if( fpsShow == true ) {
            // Starting the timer here makes the first FPS reading cover roughly the first second
            // after Start.
            mFPS_Timer = Time.realtimeSinceStartup;
            mFPS_Count = 0;
        }
    }
    
    //-----------------------------------------------------------------------------
    // FPS表示の更新
    //-----------------------------------------------------------------------------
    void Update()
    {
        // FPS処理
        if( fpsShow == true ) {
            if( mFPS_Label != null ) {
                mFPS_Count++;
                float   now_time_sec = Time.realtimeSinceStartup;
                // If mFPS_Timer were ahead of the clock, the difference would stay negative and
                // the label would never refresh, so the timer is pulled back to now.
                if( mFPS_Timer > now_time_sec ) mFPS_Timer = now_time_sec;
                // For example, 31 frames counted when 1.02 s have passed shows "FPS : 31". Real
                // time is used so Time.timeScale does not skew the reading.
                if( (now_time_sec - mFPS_Timer) >= 1.0f ) {
                    mFPS_Timer = now_time_sec;
                    mFPS_Label.SetText( "FPS : "+mFPS_Count );
                    mFPS_Count = 0;
                }
            }
        }
    }
    
    //-----------------------------------------------------------------------------
    // シーン入れ替え処理
    //-----------------------------------------------------------------------------
    void FixedUpdate()
    {
        // 画面バッファをキャプチャする
        DebugScreenCapture();
        
        // シーンの切り替え処理
        RestoreScene();
    }


    //-----------------------------------------------------------------------------
    // 次のシーンへの段階的な切り替え処理
    //-----------------------------------------------------------------------------
    private void RestoreScene()
    {
        // Acts only while a change is pending. With mChangeWait at 1, the first step destroys the
        // old controller and the second builds the new one. With 3, steps 0, 1 and 2 pass and
        // SetScene runs on the fourth. mChangeStep is not reset afterwards; the next ChangeScene
        // sets it to 0.
        if (nextScene != SCENE.Non)
        {
            if (mChangeStep == 0)
            {
                DestroyController();
                mChangeStep++;
            }
            else if (mChangeStep == mChangeWait)
            {
                // SetScene runs before currentScene is updated, so components it adds still see
                // the previous scene during their Awake. mChangeWait then drops back to 1, so a
                // raised wait lasts for one change only.
                SetScene(nextScene);
                prevScene = currentScene;
                currentScene = nextScene;
                nextScene = SCENE.Non;
                mChangeWait = 1;
            }
            else
            {
                mChangeStep++;
            }
        }
    }
    
    //-----------------------------------------------------------------------------
    // シーン切り分け：PlayScreen内に作成したシーンのオブジェクトを破棄する
    //-----------------------------------------------------------------------------
    private void DestroyPrevSceneObject()
    {
        // Objects are gathered first and destroyed only after both scans, because destroying
        // children while enumerating play_screen.transform would change the collection being
        // walked.
        List<GameObject>    destroy_game_object_list = new List<GameObject>();
        ZUIScreen           play_screen = PN_SceneManager.GetPlayScreen();
        foreach (Transform child_transform in play_screen.transform) {
            if( child_transform.gameObject.tag == "Permanent" ) continue;
            destroy_game_object_list.Add( child_transform.gameObject );
        }
        
        // オーバーレイの時は特別処理
        GameObject[]    all_game_object = FindObjectsOfType( typeof(GameObject) ) as GameObject[];
        foreach (GameObject game_object in all_game_object) {
            if( (game_object.name == "SubSceneController") || (game_object.name == "OverlaySceneController") ) {
                destroy_game_object_list.Add( game_object );
            }
        }
        
        for( int i = 0; i < destroy_game_object_list.Count; i++ ) {
            // DestroyImmediate removes the old views at once, before RestoreScene builds the new
            // scene in a later fixed step.
            DestroyImmediate( destroy_game_object_list[i].gameObject );
        }
        
        PN_UI_NetworkLoadingIcon.Hide();
    }

    //-----------------------------------------------------------------------------
    // シーンの切り替え処理
    //-----------------------------------------------------------------------------
    public static void ChangeScene(SCENE tNextScene)
    {
        // Passes an empty array, so sceneData and sceneDataArray are reset to null.
        ChangeScene( tNextScene, SCENE.Non, new object[0] );
    }

    public static void ChangeScene(SCENE tNextScene, params System.Object[] tData)
    {
        ChangeScene( tNextScene, SCENE.Non, tData );
    }

    public static void ChangeScene(SCENE tNextScene, SCENE tExitScene, params System.Object[] tData)
    {
        // Does not switch scenes at once. It records the target, clears the old scene's views and
        // blocks tutorial input, and RestoreScene finishes the change over the next fixed steps.
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        scene_manager.nextScene = tNextScene;
        scene_manager.exitScene = tExitScene;
        // Restarting the step count lets a new request replace one still in progress; the later
        // call wins.
        scene_manager.mChangeStep = 0;
        scene_manager.DestroyPrevSceneObject();
        // Every change request blocks tutorial input; nothing in this class lifts the block.
        PN_TutorialManager.Instance.SetTutorialInputBlock(true);
        ZUIInputManager.abort = false;
        // For example, ChangeScene(Deck, a, b) stores a as sceneData and {a, b} as sceneDataArray.
        if (tData != null && tData.Length > 0)
        {
            scene_manager.sceneData = tData[0];
            scene_manager.sceneDataArray = tData;
        }
        else
        {
            scene_manager.sceneData = null;
            scene_manager.sceneDataArray = null;
        }
    }

    /// <summary>
    /// Replaces only sceneData; sceneDataArray keeps the array from the last change.
    /// </summary>
    public static void SetData(System.Object tData)
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        scene_manager.sceneData = tData;
    }

    /// <summary>
    /// Read-once: the value is cleared, so a second call returns null until new data is set.
    /// </summary>
    public static System.Object GetData()
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        System.Object result = scene_manager.sceneData;
        scene_manager.sceneData = null;
        return result;
    }

    public static System.Object[] GetDataArray()
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        System.Object[] result = scene_manager.sceneDataArray;
        scene_manager.sceneDataArray = null;
        return result;
    }

    /// <summary>
    /// Applies to the change in progress or the next one, counted in fixed steps. RestoreScene
    /// restores the wait to 1 once that scene is built.
    /// </summary>
    public static void SetChangeWait(int tChangeWait)
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        scene_manager.mChangeWait = tChangeWait;
    }

    /// <summary>
    /// Does nothing when no controller exists. Otherwise it destroys the controller immediately,
    /// forces a garbage collection and asks PN_Resources to unload unused assets.
    /// </summary>
    private static void DestroyController()
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if (scene_manager.sceneController != null)
        {
            DestroyImmediate( scene_manager.sceneController );
            scene_manager.sceneController = null;
            System.GC.Collect();
            PN_Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Builds the main controller for tScene on a fresh SceneController object. Scenes with no
    /// case, such as Fortress or Information, still get an empty controller object.
    /// </summary>
    public static void SetScene(SCENE tScene)
    {
        DestroyController();

        // Sleep and multi-touch are reset for each scene. Only Game turns multi-touch on, and only
        // Game, Download and DownloadWithTag keep the device awake.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Input.multiTouchEnabled = false;

        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        // Building a main scene clears the overlay flag even if an overlay controller still
        // exists.
        scene_manager.overlayScene = false;

        GameObject game_object = new GameObject( "SceneController" );
        switch (tScene)
        {
        case SCENE.Title:
            game_object.AddComponent<PN_Scene_00_Controller>();
            break;
        case SCENE.Logo:
            game_object.AddComponent<PN_Scene_111_Controller>();
            break;
        case SCENE.MyFarm:
            game_object.AddComponent<PN_Scene_01_Controller>();
            break;
        case SCENE.Campaign:
            game_object.AddComponent<PN_Scene_02_Controller>();
            break;
        case SCENE.Deck:
            game_object.AddComponent<PN_Scene_03_Controller>();
            break;
        case SCENE.Fusion:
            game_object.AddComponent<PN_Scene_04_Controller>();
            break;
        case SCENE.Gacha:
            // Gacha and Shop share one controller. Gacha differs only by setting mDefaultScene,
            // which happens after the component's Awake and before its Start.
            PN_Scene_10_Controller gacha_controller = game_object.AddComponent<PN_Scene_10_Controller>();
            gacha_controller.mDefaultScene = PN_Scene_10_Controller.SCENE.__GACHA;
            break;
        case SCENE.Invite:
            game_object.AddComponent<PN_Scene_05_Controller>();
            break;
        case SCENE.Friend:
            game_object.AddComponent<PN_Scene_07_Controller>();
            break;
        case SCENE.Guild:
            game_object.AddComponent<PN_Scene_08_Controller>();
            break;
        case SCENE.Present:
            game_object.AddComponent<PN_Scene_09_Controller>();
            break;
        case SCENE.Shop:
            game_object.AddComponent<PN_Scene_10_Controller>();
            break;
        case SCENE.Item:
            game_object.AddComponent<PN_Scene_11_Controller>();
            break;
        case SCENE.Other:
            game_object.AddComponent<PN_Scene_13_Controller>();
            break;
        case SCENE.Privilege:
            game_object.AddComponent<PN_Scene_14_Controller>();
            break;
        case SCENE.Option:
            game_object.AddComponent<PN_Scene_15_Controller>();
            break;
        case SCENE.Menu:
            game_object.AddComponent<PN_Scene_20_Controller>();
            break;
        case SCENE.Game:
            game_object.AddComponent<PN_Scene_30_Controller>();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Input.multiTouchEnabled = true;
            break;
        case SCENE.Raid:
            // Raid reuses the Game controller but keeps the sleep and multi-touch defaults reset
            // above.
            game_object.AddComponent<PN_Scene_30_Controller>();
            break;
        case SCENE.Castle:
            game_object.AddComponent<PN_Scene_35_Controller>();
            break;
        case SCENE.Chat:
            game_object.AddComponent<PN_Scene_36_Controller>();
            break;
        case SCENE.GameStart:
            game_object.AddComponent<PN_Scene_37_Controller>();
            break;
        case SCENE.WebView:
            game_object.AddComponent<PN_Scene_39_Controller>();
            break;
        case SCENE.FlashOverlay:
            game_object.AddComponent<PN_Scene_40_Controller>();
            break;
        case SCENE.CustomizeNotify:
            game_object.AddComponent<PN_Scene_41_Controller>();
            break;
        case SCENE.LapisPuchaseOverlay:
            game_object.AddComponent<PN_Scene_42_Controller>();
            break;
        case SCENE.TestWelvorio:
            game_object.AddComponent<PN_Scene_83_Controller>();
            break;
        case SCENE.Download:
            game_object.AddComponent<PN_Scene_90_Controller>();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            break;
        case SCENE.DownloadWithTag:
            game_object.AddComponent<PN_Scene_91_Controller>();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            break;
        case SCENE.Viewer:
            game_object.AddComponent<PN_Scene_92_Controller>();
            break;
        case SCENE.Experiment:
            game_object.AddComponent<PN_Scene_94_Controller>();
            break;
        case SCENE.Inherit:
            game_object.AddComponent<PN_Scene_95_Controller>();
            break;
        case SCENE.Template:
            game_object.AddComponent<PN_Scene_98_Controller>();
            break;
        case SCENE.OverlayTemplate:
            game_object.AddComponent<PN_Scene_99_Controller>();
            break;
        }
        scene_manager.sceneController = game_object;
        
        // Restores full volume, undoing any fade that StopSceneBGM applied during the change.
        ZUIAudioManager.SetMasterVolume(1.0f);
    }

    /// <summary>
    /// Only one overlay may run: a call while one exists is ignored entirely, including its
    /// delegate and data. The main controller is deactivated rather than destroyed, so its state
    /// survives until RemoveOverlayScene reactivates it.
    /// </summary>
    public static void AddOverlayScene(SCENE tScene, float tCameraDepth, OnSceneFinishDelegate tDelegate, params System.Object[] tData)
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if (scene_manager.overlaySceneController != null) return;
        if (scene_manager.sceneController != null) scene_manager.sceneController.SetActive( false );

        scene_manager.overlayScene = true;
        scene_manager.overlayCameraDepth = tCameraDepth;
        scene_manager.onSceneFinishDelegate = tDelegate;
        // Overwrites the same data slots ChangeScene uses, so any data the main scene has not yet
        // read is lost.
        if (tData != null && tData.Length > 0)
        {
            scene_manager.sceneData = tData[0];
            scene_manager.sceneDataArray = tData;
        }
        else
        {
            scene_manager.sceneData = null;
            scene_manager.sceneDataArray = null;
        }

        GameObject game_object = new GameObject( "OverlaySceneController" );
        // Only eight scenes have overlay controllers. Any other value yields an empty
        // OverlaySceneController object that still blocks further overlays until it is removed.
        switch (tScene)
        {
        case SCENE.Present:
            game_object.AddComponent<PN_Scene_09_Controller>();
            break;
        case SCENE.Chat:
            game_object.AddComponent<PN_Scene_36_Controller>();
            break;
        case SCENE.WebView:
            game_object.AddComponent<PN_Scene_39_Controller>();
            break;
        case SCENE.FlashOverlay:
            game_object.AddComponent<PN_Scene_40_Controller>();
            break;
        case SCENE.CustomizeNotify:
            game_object.AddComponent<PN_Scene_41_Controller>();
            break;
        case SCENE.LapisPuchaseOverlay:
            game_object.AddComponent<PN_Scene_42_Controller>();
            break;
        case SCENE.DownloadWithTag:
            game_object.AddComponent<PN_Scene_91_Controller>();
            break;
        case SCENE.OverlayTemplate:
            game_object.AddComponent<PN_Scene_99_Controller>();
            break;
        }
        scene_manager.overlaySceneController = game_object;
    }

    /// <summary>
    /// With no overlay present, it skips the destruction but still reactivates the main controller
    /// and calls the delegate. The delegate runs after reactivation and receives tObject as given.
    /// The delegate field is not cleared, so a later call with no new AddOverlayScene invokes it
    /// again.
    /// </summary>
    public static void RemoveOverlayScene(UnityEngine.Object tObject)
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if (scene_manager.overlaySceneController != null)
        {
            DestroyImmediate( scene_manager.overlaySceneController );
            scene_manager.overlaySceneController = null;
            System.GC.Collect(); PN_Resources.UnloadUnusedAssets();
        }
        if (scene_manager.sceneController != null) scene_manager.sceneController.SetActive( true );

        if (scene_manager.onSceneFinishDelegate != null) scene_manager.onSceneFinishDelegate(tObject);
        scene_manager.overlayScene = false;
    }

    //-----------------------------------------------------------------------------
    // シーン別BGM設定処理
    //-----------------------------------------------------------------------------
    Dictionary<int, int>    mBGM_Relation;
    
    /// <summary>
    /// Each row pairs a SCENE value with a BGM id for PN_SoundADX.PlayBGM. StopSceneBGM treats -1
    /// rows and scenes missing from the table alike as having no scene music. Scene values must not
    /// repeat, because SetSceneBGM adds rows with Dictionary.Add, which throws on a duplicate key.
    /// </summary>
    int[,] mBGM_RelationData = new int[,] {
        {(int)SCENE.Title,              4 }, 
        {(int)SCENE.Logo,               -1 }, 
        {(int)SCENE.MyFarm,             4 }, 
        {(int)SCENE.Campaign,           4 }, 
        {(int)SCENE.Deck,               4 }, 
        {(int)SCENE.Fusion,             4 }, 
        {(int)SCENE.Gacha,              4 }, 
        {(int)SCENE.Invite,             4 }, 
        {(int)SCENE.Fortress,           4 }, 
        {(int)SCENE.Friend,             4 }, 
        {(int)SCENE.Guild,              4 }, 
        {(int)SCENE.Present,            4 }, 
        {(int)SCENE.Shop,               4 }, 
        {(int)SCENE.Item,               4 }, 
        {(int)SCENE.Privilege,          4 }, 
        {(int)SCENE.Option,             4 }, 
        {(int)SCENE.Menu,               4 }, 
        {(int)SCENE.Other,              4 }, 
        {(int)SCENE.Game,               -1 }, 
        {(int)SCENE.Raid,               4 }, 
        {(int)SCENE.Castle,             4 }, 
        {(int)SCENE.GameStart,          -1 }, 
        {(int)SCENE.WebView,            -1 }, 
        {(int)SCENE.FlashOverlay,       -1 }, 
        {(int)SCENE.TestWelvorio,       -1 }, 
        {(int)SCENE.Download,           -1 }, 
        {(int)SCENE.DownloadWithTag,    -1 }, 
        {(int)SCENE.Viewer,             -1 }, 
        {(int)SCENE.Experiment,         -1 }, 
        {(int)SCENE.Inherit,            -1 }, 
        {(int)SCENE.Template,           -1 }, 
        {(int)SCENE.OverlayTemplate,    -1 }, 
    };

    /// <summary>
    /// Copies the table row by row; GetLength(0) is the row count, 32 here.
    /// </summary>
    private void SetSceneBGM()
    {
        mBGM_Relation = new Dictionary<int, int>();

        int dataLength = mBGM_RelationData.GetLength(0);
        for( var i = 0; i < dataLength; i++ ) {
            mBGM_Relation.Add( mBGM_RelationData[i,0], mBGM_RelationData[i,1] );
        }
    }


    //-----------------------------------------------------------------------------
    // シーン切り替え時のBGM再生管理
    //-----------------------------------------------------------------------------
    public static bool PlaySceneBGM()
    {
        // Looks up currentScene, so the result matches the new scene only after RestoreScene has
        // assigned it. Scenes missing from the table return false without touching audio, while a
        // listed -1 is still passed to PlayBGM.
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if (scene_manager == null) return false;

        if (scene_manager.mBGM_Relation.ContainsKey((int)scene_manager.currentScene) == false)
        {
            return false;
        }

        int bgm_id = scene_manager.mBGM_Relation[(int)scene_manager.currentScene];
        PN_SoundADX.PlayBGM( bgm_id, true );
        return true;
    }
    
    //-----------------------------------------------------------------------------
    // シーン切り替え時のBGM再生管理
    //-----------------------------------------------------------------------------
    public static bool StopSceneBGM(SCENE tNextScene, float tFactor)
    {
        // Missing scenes count as -1. Music fades when neither scene has music, or when the
        // current scene's music differs from the next scene's. It keeps playing when both ids
        // match or when only the next scene has music. Returns true whenever a manager exists.
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if (scene_manager == null) return false;

        int     bgm_id;
        if (scene_manager.mBGM_Relation.ContainsKey((int)scene_manager.currentScene) == false)
        {
            bgm_id = -1;
        }
        else
        {
            bgm_id = scene_manager.mBGM_Relation[(int)scene_manager.currentScene];
        }
        
        int next_bgm_id;
        if (scene_manager.mBGM_Relation.ContainsKey((int)tNextScene) == false)
        {
            next_bgm_id = -1;
        }
        else
        {
            next_bgm_id = scene_manager.mBGM_Relation[(int)tNextScene];
        }
      
        // 現在シーンが演奏を指揮しているなら停止する
        if((bgm_id < 0 && next_bgm_id < 0) || (bgm_id != next_bgm_id && bgm_id >= 0)){
            // For example, Deck (4) to Game (-1) fades, while Deck to Shop (both 4) does not. A
            // tFactor of 0.25 sets the volume to 0.75, and a factor of 1 or more also stops all
            // audio.
            ZUIAudioManager.SetMasterVolume(1.0f - tFactor);
            if (tFactor >= 1.0f)
            {
                ZUIAudioManager.StopAll();
            }
        }
        return true;
    }

    /// <summary>
    /// GameObject.Find sees only active objects and returns the first match by name. A missing
    /// object is logged and gives null, and an object without a ZUIView also yields null.
    /// </summary>
    public static ZUIView    GetZUIView( string tName )
    {
        GameObject  game_object = GameObject.Find( tName );
        if( game_object == null ) {
			Debug.Log( "Assert! Don't find gameObject -> "+tName );
            return null;
        }

        return game_object.GetComponent<ZUIView>();
    }
    
    
    //-----------------------------------------------------------------------------
    // エリアクリアによるタグダウンロード後のシーン遷移処理
    //-----------------------------------------------------------------------------
    public static bool ChangeSceneAfterTagDownload( int tAreaIndex, PN_SceneManager.SCENE tNextScene )
    {
        // A tag download is inserted only when the area is cleared, its tag is non-empty and the
        // bundle check returns 0. The tag then travels as scene data and tNextScene as exitScene.
        // Otherwise, including for an unknown index, it goes straight to tNextScene. Returns true
        // only when the download scene was chosen.
        PN_P_AreaData   p_area_data = PN_P_AreaData.GetByIndex( tAreaIndex );
        if( p_area_data != null ) {
            bool        clear_flag = p_area_data.clearFlag;
            string      tag_name = p_area_data.downloadTag;
            if( clear_flag == true         &&
                string.IsNullOrEmpty(tag_name) == false &&
                PN_Resources.IsAssetBundleExistOfTag( tag_name ) == 0 )
            {
                PN_SceneManager.ChangeScene( PN_SceneManager.SCENE.DownloadWithTag, tNextScene, tag_name );
                return true;
            }
        }
        PN_SceneManager.ChangeScene( tNextScene );
        return false;
    }

    public static bool ChangeSceneAfterTagDownload( string tTag, PN_SceneManager.SCENE tNextScene )
    {
        // Works like the area version but without the clear and empty-tag checks; the tag goes to
        // the bundle check as given.
        if( PN_Resources.IsAssetBundleExistOfTag( tTag ) == 0 )
        {
            PN_SceneManager.ChangeScene( PN_SceneManager.SCENE.DownloadWithTag, tNextScene, tTag );
            return true;
        }
        
        PN_SceneManager.ChangeScene( tNextScene );
        return false;
    }
    
    //-----------------------------------------------------------------------------
    // 共通背景の読み込み処理
    //-----------------------------------------------------------------------------
    public static bool  LoadBackground( string tPath )
    {
        // Splits at the last slash, so "Textures/Bg/forest" loads "forest" from "Textures/Bg".
        // With no slash, the name stays empty and the whole string is used as the path.
        string  name = string.Empty;
        int     index = tPath.LastIndexOf('/');
        if( index >= 0 ) {
            name = tPath.Substring( index+1, tPath.Length-(index+1) );
            tPath = tPath.Substring( 0, index );
        }
        return PN_SceneManager.LoadBackground( tPath, name );
    }
    
    private ZUIImage  mBackgroundView = null;
    public static bool  LoadBackground( string tPath, string tName )
    {
        PN_SceneManager     scene_manager = PN_SceneManager.GetInstance();
        if( scene_manager == null ) return false;

        ZUIScreen       screen = scene_manager.mPlayScreen;
        if( screen == null ) return false;
        // The background view is made once and tagged Permanent, so DestroyPrevSceneObject keeps
        // it across scene changes and later calls only swap its texture. FreeBackground removes
        // it.
        if( scene_manager.mBackgroundView == null ) {
            scene_manager.mBackgroundView = screen.AddView<ZUIImage>( "Common Background" );
            scene_manager.mBackgroundView.gameObject.tag = "Permanent";      //1ドローコール削減
        }

        ZUIImage        background = scene_manager.mBackgroundView;
        background.AlignmentCenter();
        background.AnchorCenter();
        background.SetTexture( PN_Resources.Load( tPath, tName, typeof(Texture2D) ) as Texture2D );
        background.SetDepth( 0.0f );

        // Height is set to the play screen's, and width is scaled to keep the view's current
        // ratio: a 1280x800 view on a 640-high screen becomes 1024x640.
        float           width = background._w * screen._h / background._h;
        float           height = screen._h;
        background.SetSize( width, height );
        
        return true;
    }

    /// <summary>
    /// Returns true even when there was nothing to free, and false only when no manager exists.
    /// </summary>
    public static bool FreeBackground()
    {
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if( scene_manager == null ) return false;
        if( scene_manager.mBackgroundView != null ) {
            scene_manager.mBackgroundView.DestroyImmediate();
            scene_manager.mBackgroundView = null;
        }
        return true;
    }
    
    //-----------------------------------------------------------------------------
    // 共通フェードの作成処理
    //-----------------------------------------------------------------------------
    private ZUIScreen   mFadeScreen = null;
    private ZUIImage    mFadeImage = null;
    private bool        mFadeAutoDestroy = false;
    /// <summary>
    /// Creates one fade screen and image on first use, then reuses them and restarts the alpha
    /// motion on each call. OUT takes alpha from 1 to 0, and every other type takes it from 0 to 1.
    /// Camera depth 60 puts the fade above the play screen and below the info screen.
    /// </summary>
    public static bool CreateFade( PN_FadeFill.Type tType, float tDuration, uint tColor, bool tAutoDestroy )
    {
        PN_SceneManager     scene_manager = PN_SceneManager.GetInstance();
        if( scene_manager == null ) return false;
        
        ZUIScreen       screen = scene_manager.mPlayScreen;
        if( screen == null ) return false;
        if( scene_manager.mFadeScreen == null ) {
            // The fade screen is a separate screen created at the play screen's size and reset to
            // it on each call.
            scene_manager.mFadeScreen = ZUIScreen.Create2D( screen._w, screen._h );
            scene_manager.mFadeScreen.name = "Common Fade Screen";
        }
        
        ZUIScreen       fade_screen = scene_manager.mFadeScreen;
        fade_screen.AlignmentCenter();
        fade_screen.AnchorCenter();
        fade_screen.SetSize( screen.size );
        fade_screen.colorFill = false;
        fade_screen.cameraDepth = 60.0f;
        fade_screen.interaction.enabled = true;
        
        if( scene_manager.mFadeImage == null ) {
            scene_manager.mFadeImage = fade_screen.AddView<ZUIImage>( "Common Fade Image" );
        }
        
        ZUIImage        fade_image = scene_manager.mFadeImage;
        fade_image.SetSize( fade_screen.size );
        fade_image.SetColor( tColor );
        fade_image.SetDepth( 0.0f );
        
        ZUIMotion       motion = ScriptableObject.CreateInstance<ZUIMotion>();
        motion.duration = tDuration;
        motion.alpha.enabled = true;
        if( tType == PN_FadeFill.Type.OUT ) {
            motion.alpha.start = 1.0f;
            motion.alpha.end   = 0.0f;
        }else {
            motion.alpha.start = 0.0f;
            motion.alpha.end   = 1.0f;
        }
        motion.alpha.place = ZUIPlace.AbsoluteAndReplace;

        // Set on every call, so a later CreateFade without auto destroy cancels an earlier request
        // for it.
        scene_manager.mFadeAutoDestroy = tAutoDestroy;
        fade_image.transition.Play(motion);
        
        return true;
    }
    
    //-----------------------------------------------------------------------------
    // 共通フェードの再生管理処理
    //-----------------------------------------------------------------------------
    public static bool IsPlayingFade()
    {
        // Returns false when no fade image exists, for example after DestroyFade.
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if( scene_manager == null ) return false;
        if( scene_manager.mFadeImage == null ) return false;
        bool    result = scene_manager.mFadeImage.transition.IsPlaying();
        // With auto destroy set, the first call after the fade ends tears it down, and later
        // calls return false.
        if( result == false && scene_manager.mFadeAutoDestroy == true ) DestroyFade();
        return result;
    }

    //-----------------------------------------------------------------------------
    // 共通フェードの削除処理
    //-----------------------------------------------------------------------------
    public static bool DestroyFade()
    {
        // Clears the auto-destroy flag first, then removes the image before its screen. Each part
        // is skipped if already gone, so repeated calls just return true.
        PN_SceneManager scene_manager = PN_SceneManager.GetInstance();
        if( scene_manager == null ) return false;
        scene_manager.mFadeAutoDestroy = false;

        if( scene_manager.mFadeImage != null ) {
            scene_manager.mFadeImage.DestroyImmediate();
            scene_manager.mFadeImage = null;
        }
        
        if( scene_manager.mFadeScreen != null ) {
            scene_manager.mFadeScreen.DestroyImmediate();
            scene_manager.mFadeScreen = null;
        }
        
        return true;
    }
    
    //-----------------------------------------------------------------------------
    // OSからのイベント通知　ー　アプリケーション一時停止
    //-----------------------------------------------------------------------------
    private void OnApplicationPause( bool tState )
    {
        // Unity passes false when the app resumes, so both calls run on return from the
        // background, not when pausing.
        if( tState != true ) {
            PN_SoundADX.CheckOtherMusicPlayer();

            PN_Resources.UpdateAssetBundleTimeStame();
        }
    }

    //-----------------------------------------------------------------------------
    // ネットワークアイコンのチェック処理
    //-----------------------------------------------------------------------------
    IEnumerator IE_CheckNetworkIcon()
    {
        // Elapsed time grows by 1 per yielded frame, so the icon is shown after 60 frames, about
        // two seconds at the 30 fps target.
        float   tTime = 60.0f;
        float   tElapsedTime = 0.0f;
        while( tElapsedTime < tTime ) {
            yield return null;
            tElapsedTime += 1.0f;
        }
        PN_UI_NetworkLoadingIcon.Show();
        yield break;
    }
    
    //-----------------------------------------------------------------------------
    // デバッグ機能の実装
    //-----------------------------------------------------------------------------
    // 画面のキャプチャ処理
    private void DebugScreenCapture()
    {
    }
}
