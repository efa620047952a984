using UnityEngine;

/// <summary>
/// Same sub-scene switcher as the other numbered controllers, holding only the template scene.
/// </summary>
public class PN_Scene_11_Controller : MonoBehaviour
{
    /// <summary>
    /// シーンタイプ
    /// </summary>
    public enum SCENE
    {
        /// <summary>
        /// The default scene built in Start.
        /// </summary>
        Template,

        /// <summary>
        /// Unknown marks "no pending change" in nextScene and "none" in currentScene and exitScene.
        /// </summary>
        Unknown = -1,
    }

    /// <summary>
    /// デフォルトシーン
    /// </summary>
    private const SCENE mDefaultScene = SCENE.Template;

    /// <summary>
    /// インスタンス
    /// </summary>
    private static PN_Scene_11_Controller mInstance;

    /// <summary>
    /// 遷移のステップ
    /// </summary>
    private int mChangeStep = 0;

    /// <summary>
    /// サブシーンコントローラ
    /// </summary>
    private GameObject mSceneController;

    /// <summary>
    /// 次のシーン
    /// </summary>
    protected internal SCENE nextScene = SCENE.Unknown;

    /// <summary>
    /// 現在のシーン
    /// </summary>
    protected internal SCENE currentScene = SCENE.Unknown;

    /// <summary>
    /// 終了したシーン
    /// </summary>
    protected internal SCENE exitScene = SCENE.Unknown;

    /// <summary>
    /// 待機フレーム
    /// </summary>
    private int mChangeWait = 1;

    /// <summary>
    /// 継承
    /// </summary>
    public PN_Scene_11_Controller()
    {
    }
    
    /// <summary>
    /// 取得
    /// </summary>
    public static PN_Scene_11_Controller GetInstance()
    {
        return mInstance;
    }

    /// <summary>
    /// 前処理
    /// </summary>
    void Awake()
    {
        // Only the last awakened instance is reachable; the static methods all go through it and
        // fail if none has woken yet.
        mInstance = this;
    }
    
    /// <summary>
    /// 開始時
    /// </summary>
    void Start()
    {
        // シーンセットアップ
        RefreshController(mDefaultScene);
    }

    /// <summary>
    /// 更新時
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// 固定の更新
    /// </summary>
    void FixedUpdate()
    {
        // シーンの更新
        RestoreController();
    }

    /// <summary>
    /// コントローラの更新
    /// </summary>
    /// <param name="tScene">種類</param>
    public void RefreshController(SCENE tScene)
    {
        // 制御構造の削除
        DestroyController();

        // 次の制御構造
        GameObject tObject = new GameObject("SubSceneController");

        // シーンの選択
        switch (tScene)
        {
            // テンプレート
            case SCENE.Template:
                // An unlisted scene value still leaves an empty SubSceneController object as the
                // current controller.
                tObject.AddComponent<PN_Scene_9800_Template>();
                break;
        }

        // インスタンス
        mSceneController = tObject;
        // Every new sub-scene resets the master volume to full.
        ZUIAudioManager.SetMasterVolume(1.0f);

    }

    /// <summary>
    /// シーン切り替え
    /// </summary>
    private void RestoreController()
    {
        // 次のシーンが設定されていればシーンを切り替え
        if (nextScene != SCENE.Unknown)
        {
            // シーン遷移のステップ管理
            if (mChangeStep == 0)
            {
                // 削除
                DestroyController();
                // The old controller is destroyed on one fixed update and the new one is built on
                // a later one, so the destroy and asset unload finish first.
                mChangeStep++;
            }
            else if (mChangeStep == mChangeWait)
            {
                // 指定のシーンのコントローラを作成
                RefreshController(nextScene);
                
                // シーンの更新
                currentScene = nextScene;
                nextScene = SCENE.Unknown;
                
                // 初期値に戻す
                mChangeWait = 1;
            }
            else
            {
                // Counts fixed updates until mChangeStep equals mChangeWait. A wait of 0 or below
                // is never reached and the change never finishes.
                mChangeStep++;
            }
        }

    }

    /// <summary>
    /// シーンコントローラの削除
    /// </summary>
    private void DestroyController()
    {
        // 制御構造が存在する場合に実行
        if (mSceneController != null)
        {
            // 自身を削除
            GameObject.DestroyImmediate(mSceneController);
            // Nulling the field keeps a second call from destroying or unloading again.
            mSceneController = null;

            // ガベージ コレクタを起動
            System.GC.Collect();

            // スクリプトによってロードされたアセットバンドルは参照されなくなり、
            // ガベージ コレクタによって破棄したいときに、 このメソッドを使用することができます。
            // PN_Resources.Load はモバイルで参照カウントを行っても、参照カウントが0になっても常にデータのアンロードが完了しないため、
            // ここで一括アンロード処理を行う.
            PN_Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// シーン切り替え
    /// </summary>
    /// <param name="tNextScene">次のシーン</param>
    public static void ChangeScene(SCENE tNextScene)
    {
        // No exit scene is recorded.
        ChangeScene(tNextScene, SCENE.Unknown);
    }
    /// <summary>
    /// シーン切り替え
    /// </summary>
    /// <param name="tNextScene">次のシーン</param>
    /// <param name="tExitScene">終了シーン</param>
    public static void ChangeScene(SCENE tNextScene, SCENE tExitScene)
    {
        GetInstance().nextScene = tNextScene;
        GetInstance().exitScene = tExitScene;
        // Resetting the step lets a new request restart a change already in progress.
        GetInstance().mChangeStep = 0;
    }
    
    /// <summary>
    /// 待機フレーム設定
    /// </summary>
    /// <param name="tChangeWait">待機フレーム</param>
    public static void SetChangeWait(int tChangeWait)
    {
        // Takes effect only for the next change; it is reset to 1 once a change completes.
        GetInstance().mChangeWait = tChangeWait;
    }

    /// <summary>
    /// シーンクラスの削除
    /// </summary>
    public static void RemoveScene()
    {
        // Unlike DestroyController, this skips the garbage collection and asset unload.
        if (GetInstance().mSceneController != null)
        {
            // 制御構造の削除
            GameObject.DestroyImmediate(GetInstance().mSceneController);
            GetInstance().mSceneController = null;
        }
    }
}
