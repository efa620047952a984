/*
 * Runs the startup download scene as a step machine that OnFixedUpdate advances one branch per
 * call. It waits for Unity's asset cache, refreshes the master data file when its stored URL or
 * version differs, loads all masters, and builds a '|'-joined tag string from cleared areas and
 * tutorial state. It then fetches three remote lists (sound, resource, file), counts the entries
 * that need updating, and downloads each one, checking file size, CRC32, zip contents or cache
 * state before storing it. Any failure sets mStep to -1, keeps the retry step in mBack and opens
 * an error window; the window's coroutine restores mStep from mBack once the window closes. One
 * gauge and one message label show both progress and tips. On success it stores the resource URL
 * and version, rebuilds client lists, reloads the ADX cue sheet and changes to the Title scene.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// mStep selects the branch run on each OnFixedUpdate call, and -1 matches no branch, so the scene
/// idles. mBack is the step an error window returns to. mDrop counts finished list entries and
/// mFull counts all entries needing update; both are shown as (mDrop/mFull). mTime is the last
/// moment download progress moved and mProgress is the progress seen then. mBreak is raised by a
/// pause. mTag and mFullDownload decide which resource and file entries are selected.
/// </summary>
public class PN_Scene_9000_Download : PN_SceneController
{
    // FadeFill
    private PN_FadeFill mFade;

    // 背景のビュー.
    private ZUIView mBGView;

    // 進行
    private int mStep;

    // 待ち
    private int mWait;

    // 戻る処理
    private int mBack;

    // 通信切断:ポーズから復帰
    private bool mBreak;

    // AudioSource
    private ZUIAudioSource mAudioSource;

    // WWW
    private WWW mWWW;

    ///////////////////////////////////////////////////////////////////////////

    // 情報表示
    private ZUILabel mLabel;

    // TIPSみたいな表示.
    private PN_UI_LongLoadCharacter2 mTip;
    
    ///////////////////////////////////////////////////////////////////////////
    
    // CSVオブジェクト.
    private CSVObject mCSV;

    // SoundADXリスト.
    private PN_SoundADXList[] mSoundADXList;

    // SoundADXリストのインデックス.
    private int[] mSoundADXIndex;

    // リソースリスト.
    private PN_ResourceList[] mResourceList;

    // リソースリストのインデックス.
    private int[] mResourceIndex;

    // ファイルリスト.
    private PN_FileList[] mFileList;

    // ファイルリストのインデックス.
    private int[] mFileIndex;

    // SoundADXカーソル.
    private int mSoundADXCursor;

    // SoundADXオフセット.
    private int mSoundADXOffset;

    // リソースカーソル.
    private int mResourceCursor;

    // ファイルカーソル.
    private int mFileCursor;

    ///////////////////////////////////////////////////////////////////////////
    
    // SoundADXのインストール情報.
    private CriFsInstallRequest mSoundADXRequest;
    
    // ドロップ数
    private int mDrop;

    // 全体数
    private int mFull;

    // タイマー
    private float mTime;

    // タイムアウトの時間
    private float mTimeOut = 60.0f;

    // 進捗状態
    private float mProgress;

    // 出会いの町を最初からやった
    private bool mFullDownload = false;

    // エリアリスト
    private PN_NetAreaAPI mNetAreaAPI = null;

    // タイムスタンプ(キャッシュ回避用)
    private string mTimeStamp = string.Empty;

    // ディレクトリ用タグ情報
    private string mTag = string.Empty;

    // Progress.
    private ZUIView mProgressRoot;
    /// <summary>
    /// Progress UI built once by CreateProgress: a frame, a gauge inside it, a percentage label,
    /// and a message label shared by tips and file counts.
    /// </summary>
    private ZUIImage mProgressFrame;
    private ZUIImage mProgressGauge;
    private ZUILabel mProgressRatio;
    private ZUILabel mProgressMessage;
    /// <summary>
    /// Full-scale gauge width captured at creation; UpdateProgress sets the gauge width as a
    /// fraction of it.
    /// </summary>
    private float mGaugeWidth;
    
	// Tips表記去抑制フラグ
	private bool mRandTextFlg = true;

    // MonoBehaviour が生成されるときに自動的に呼び出される関数.
    protected override void OnAwake()
    {
        // プレイ画面を取得する.
        mPlayScreen = PN_SceneManager.GetPlayScreen();

        // ルートのビュー追加.
        mRoot = mPlayScreen.AddView<ZUIView>("Root");

        // 配置する座標の原点を中央に変更する.
        mRoot.AlignmentCenter();

        // アンカーポイントを中央に変更する.
        mRoot.AnchorCenter();

        // ビューのサイズをプレイ画面のサイズに変更する.
        mRoot.SetSize(mPlayScreen.GetSize());

        // 背景テクスチャを再読み込みして表示する.
        PN_SceneManager.LoadBackground("TextureNew/00.common/UI/startup/" ,"loading_startup");

        // BGビューを追加.
        mBGView = mRoot.AddView<ZUIView>("BGView");

        // 配置する座標の原点を中央に変更する.
        mBGView.AlignmentCenter();

        // アンカーポイントを中央に変更する.
        mBGView.AnchorCenter();

        // ビューのサイズを1136x640にする.
        mBGView.SetSize(1136, 640);

        // 初期化.
        mDrop = 0;
        // Reset before any list is read; steps 61, 71 and 81 add each list's count of entries to
        // update into mFull, and each finished entry adds one to mDrop.
        mFull = 0;
        
        // デバッグモードならPlayerIdとEnishUserIdを表示
        if (PN_SceneManager.GetInstance ().debugMode)
        {
            // Only in debug mode: two labels on the background view show the player id at y 0 and
            // the user id at y 40, each value preceded by a [FF0000] tag.
            ZUILabel label;
            
            int tPlayerId = PN_Player.playerId;
            label = mBGView.AddView<ZUILabel>();
            label.encoding = true;
            {
                label.SetText("PlayerId:[FF0000]" + tPlayerId);
            }
            label.SetFontSize(40);
            label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
            label.SetLocation(0, 0);
            
            string tSollevikUserId = PN_Player.sollevikUserId;
            label = mBGView.AddView<ZUILabel>();
            label.encoding = true;
            {
                label.SetText("SollevikUserId:[FF0000]" + tSollevikUserId);
            }
            label.SetFontSize(40);
            label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
            label.SetLocation(0, 40);
        }
        
        // CriWareの開放.
        ADXAudioManager.StopAll();
        // Stops and clears all ADX playback and frees the cue sheet before any sound file is
        // downloaded; step 302 loads the cue sheet again once downloads finish.
        ADXAudioManager.ClearAll();
        PN_SoundADX.FreeCueSheet();

        // Bgm設定.
        AudioClip tAudioClip = Resources.Load("Sounds/bgm009", typeof(AudioClip)) as AudioClip;
        // The BGM clip comes from Resources and plays through ZUIAudioManager, not ADX; a missing
        // clip leaves mAudioSource null.
        if (tAudioClip != null)
        {
            mAudioSource = ZUIAudioManager.Play(tAudioClip, true);
            mAudioSource.volume = PN_Player.GetBgmVolume();
        }
       
        // タイムアウトの時間
        mTimeOut = 30;

        PN_Resources.UnloadUnusedAssets(true);

        // タイムスタンプ取得
        mTimeStamp = "?time=" + DateTime.Now.Ticks.ToString();

        // 次へ
        mStep = 0;
    }

    // 最初のフレームが開始する前に呼び出される関数.
    protected override void OnStart()
    {
    }

    // ゲーム.
    protected override void OnUpdate()
    {
    }

    // OnUpdateが呼び出された後に呼び出される関数.
    protected override void OnLateUpdate()
    {
    }

    // 一定時間間隔で呼び出される関数.
    protected override void OnFixedUpdate()
    {
        // チップス表示中はメッセージ表示しない
        if (mTip != null && mRandTextFlg) {
            // While tips are allowed (mRandTextFlg, cleared by UpdateProgress whenever a file
            // count is shown), each call takes the tip's next text; a null return keeps the
            // current message. mTip exists from step 16 until step 302.
            var tText = mTip.UpdateGetText();
            if (tText != null) {
                mProgressMessage.SetText(tText);
            }
        }
        
        // キャッシュシステムのチェック
        if (mStep == 0)
        {
            //--- まだキャッシュの有効化を待つ
            if(!Caching.enabled)
            {
                // Step 0 returns here on every call until Caching.enabled and Caching.ready are
                // both true; this wait has no timeout.
                Debug.Log("---- まだキャッシュが有効になっていない");
                return;
            }
            
            //--- まだキャッシュシステム初期化が終わってない
            if(!Caching.ready)
            {
                Debug.Log("---- まだキャッシュの準備が出来ていない");
                return;
            }
            
            // Step 10 runs on the next call.
            mStep = 10;
        }

        else
        // マスターデータの取得チェック.
        if (mStep == 10)
        {
            // プログレス生成.
            CreateProgress(mRoot, -10f, -1);
            
            // マスターデータの更新チェック.
            string tUrl = PlayerPrefs.GetString("MASTER_DATA_URL");
            // A download is needed when the master file is missing, or when the URL or version
            // stored in PlayerPrefs after the last successful save differs from what PN_Player
            // holds now; any one of the three is enough.
            int tVersion = PlayerPrefs.GetInt("MASTER_DATA_VERSION");
            bool tDownload = false;
            if (!PN_Storage.IsExist(PN_Define.masterDataName)) {
                tDownload = true;
            }
            if (tUrl != PN_Player.masterDataUrl) {
                tDownload = true;
            }
            if (tVersion != PN_Player.masterDataVersion) {
                tDownload = true;
            }
            if (!tDownload) {
               Debug.Log("マスターデータを更新する必要は無い:" + tVersion);
               UpdateProgress(0.0f, 0, 0);
               // No download: the gauge shows 0% and the masters are loaded at step 16 on the next
               // call.
               mStep = 16;
               return;
            }
            mStep = 14;
        }

        else
        // マスターデータのダウンロード.
        if (mStep == 14)
        {
            UpdateProgress(0.0f, 0, 0);

            // ★マスターデータのダウンロード
            // 最初にネットから取りに行く.
            string url = PN_Define.GetMasterDomainName() + "?time=" + DateTime.Now.Ticks.ToString();
            // The master URL gets a fresh tick-count query, so each request has a different URL;
            // mProgress and mTime start the stall timer that step 15 checks.
            mWWW = new WWW(url);
            mProgress = mWWW.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            // Step 15 polls this request on later calls.
            mStep = 15;
            mWait = 0;
        }

        else
        // マスターデータのダウンロード.
        if (mStep == 15)
        {
            // マスターデータの保存.
            if (mWait > 0)
            {
                // A positive mWait skips that many calls before polling; every step that starts a
                // request sets it to 0.
                mWait--;
                return;
            }

            // ダウンロード失敗かタイムアウト.
            if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut) || mBreak)
            {
                // Fails on a WWW error, on mTimeOut seconds (30, as set in OnAwake) without any
                // progress change, or after a pause set mBreak. The window shows download_error
                // when WWW reported an error, otherwise disconnect after a pause or time_out.
                // mBack 14 makes closing the window restart the download.
                Debug.LogWarning(mWWW.error);
                string tMessage = mWWW.error;
                if (tMessage == null)
                {
                    if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 14;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mWWW.progress != mProgress)
            {
                // mTime is reset whenever progress moves, so the timeout measures a stall, not
                // total time. With progress stuck at 0.40 from t=100 s, the check fails at t=130
                // s; a change at t=120 s pushes the limit to 150 s.
                mProgress = mWWW.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mWWW.progress, 0, 0);

            // ダウンロード中.
            if (!mWWW.isDone)
            {
                // Still downloading: stay in step 15 and poll again on the next call.
                return;
            }

            // ダウンロードチェック.
            byte[] tData = mWWW.bytes;
            // A finished download with no bytes is treated as a download error and retried from
            // step 14.
            if (tData == null || tData.Length == 0)
            {
                // ダウンロード失敗.
                string tMessage = mWWW.error;
                tMessage = PN_Locale._w("download_error");
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 14;
                return;
            }

            mWWW.Dispose();
            mWWW = null;

            // 取得したデータを保存.
			if (!PN_Storage.SaveAllBytes(PN_Define.masterDataName, tData)) {
                // A failed save shows storage_full and retries the whole download from step 14.
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                mStep = -1;
                mBack = 14;
                return;
            }

            // URLとバージョンを保存しておく.
            PlayerPrefs.SetString("MASTER_DATA_URL", PN_Player.masterDataUrl);
            // The URL and version are written only after the file is saved, so a failed save
            // leaves the old values and the next run downloads again.
            PlayerPrefs.SetInt("MASTER_DATA_VERSION", PN_Player.masterDataVersion);
            PlayerPrefs.Save();

            // 次へ.
            mStep = 16;
            mWait = 0;
        }
        
        else
        // マスターデータの読み込み.
        if (mStep == 16)
        {
            // Placeholder value that every branch below overwrites. The step-50 check after this
            // chain is a separate if, so setting 50 here without returning runs step 50 in the
            // same call.
            mStep = 9999;

            // 全てのマスターを初期化.
            PN_Master.LoadAll();

            // TIPS初期化.
            mTip = new PN_UI_LongLoadCharacter2();

            // プレイヤーIDチェック.
            int tPlayerId = PN_Player.playerId;
            Debug.Log("PlayerId:" + tPlayerId);
            // A player id of 0 or less skips the area and tutorial checks, leaving mTag empty and
            // mFullDownload false before the list downloads.
            if (tPlayerId <= 0) {
               mStep = 50;
            }
            else {
               // マスターバージョンに変更があったのでダウンロードフラグを建てる.
               if (PN_SaveManager.Instance.GetData<int>(eSaveType.FullDownload) != 0) {
                  // A nonzero FullDownload save value empties mTag and sets mFullDownload; both
                  // are passed to the resource and file index selection. The return defers step 50
                  // to the next call.
                  mTag = string.Empty;
                  mFullDownload = true;
                  mStep = 50;
                  return;
               }

               // エリア情報リストを作っておく.
               mStep = 30;
            }
        }
        
        else
        // エリア情報リストを作る.
        if (mStep == 30)
        {
            // All() starts the area request; step 31 then polls PN_Network's shared status rather
            // than the API object.
            mNetAreaAPI = new PN_NetAreaAPI();
            mNetAreaAPI.All();
            mStep = 31;
        }

        else
        if (mStep == 31)
        {
            // The gauge follows the shared PN_Network progress while the area request runs.
            UpdateProgress(PN_Network.progress, 0, 0);

            // 通信エラーなので戻る.
            if (PN_Network.GetStatus() == PN_Network.Status.Exception) {
                // On an exception the gauge is filled and the API object is dropped; closing the
                // window returns to step 30, which starts a fresh request.
                UpdateProgress(1, 0, 0);
                Debug.LogWarning("Error:" + PN_Network.GetErrorMessage());
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("can_not_connect")));
                mNetAreaAPI = null;
                mStep = -1;
                mBack = 30;
                return;
            }
            
            if (PN_Network.GetStatus() == PN_Network.Status.Completed) {
                // On completion the gauge is filled and the tag string is built before moving on.
                UpdateProgress(1, 0, 0);
                
                // エリアリストタグ取り出し
                List<PN_NetAreaData> tAreaList = mNetAreaAPI.areaList;
                {
                    // Builds mTag from areas that have clearFlag above 0, exist in PN_M_AreaData
                    // and have a non-empty download_tag, joined with '|'. Example: areas 1 (clear
                    // 1, tag A), 2 (clear 0, tag B) and 3 (clear 2, tag C) give A|C.
                    int tCount = tAreaList.Count;
                    for (int i = 0; i < tCount; ++i) {
                        int tAreaId = tAreaList[i].areaId;
                        int tClearFlag = tAreaList[i].clearFlag;
                        if (PN_M_AreaData.hash.ContainsKey(tAreaId) && tClearFlag > 0) {
                            string tTag = PN_M_AreaData.hash[tAreaId].download_tag;
                            if (!string.IsNullOrEmpty(tTag)) {
                                if (!string.IsNullOrEmpty(mTag)) {
                                    mTag += "|";
                                }
                                mTag += tTag;
                            }
                        }
                    }
                }
                
                // Step 49 runs on the next call.
                mStep = 49;
            }
        }

        else
        if (mStep == 49)
        {
            // mStep 999 matches no branch, so the machine idles while IE_CheckTutorial runs; that
            // coroutine sets mStep to 50 when it ends.
            mStep = 999;

            // チュートリアルの確認
            PN_SceneManager.GetInstance().StartCoroutine(IE_CheckTutorial());
        }
        
        // SoundADXのリストを取得する(リモートから取りに行く).
        if (mStep == 50)
        {
            // This if is not joined to the chain above, so when step 16 sets 50 without returning,
            // it advances to 60 in the same call.
            mStep = 60;
        }

        else
        if (mStep == 60)
        {
            UpdateProgress(0.0f, 0, 0);

            // The sound list is resource_list.txt under the sound domain; steps 70 and 80 fetch
            // the same file name under the resource and file domains.
            string tUrl = PN_Define.GetSoundADXDomainName() + "resource_list.txt?time=" + DateTime.Now.Ticks.ToString();
            mWWW = new WWW(tUrl);
            mProgress = mWWW.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            mStep = 61;
            mWait = 0;
        }

        else
        if (mStep == 61)
        {
            // SoundADXのリストを取得する.
            if (mWait > 0)
            {
                mWait--;
                return;
            }

            // ダウンロード失敗かタイムアウト.
            if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut) || mBreak)
            {
                // Same failure rules as step 15, but the URL is logged; closing the window
                // restarts the list request at step 60.
                Debug.LogWarning(mWWW.url);
                string tMessage = mWWW.error;
                if (tMessage == null)
                {
                    if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 60;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mWWW.progress != mProgress)
            {
                mProgress = mWWW.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mProgress, 0, 0);

            // ダウンロード中.
            if (!mWWW.isDone)
            {
                return;
            }

            // 通信が一瞬切れる事があるので無理にエラー報告しない.
            string tText = mWWW.text;
            // Once done, the response text is passed on as it is. GetComplete parses it and
            // GetNeedIndexArray picks the entries to update; a null index array is treated below
            // as nothing to update.
            mWWW.Dispose();
            mWWW = null;

            // SoundADXリストを展開する(Complete).
            mSoundADXList = PN_SoundADXList.GetComplete("SoundADXList", tText, false, true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2");

            // SoundADXリストのインデックスを取得する(Complete).
            mSoundADXIndex = PN_SoundADXList.GetNeedIndexArray(mSoundADXList);
            if (mSoundADXIndex != null)
            {
                // Only a non-null index adds to mFull. The list and its update indexes are saved
                // before any sound file is fetched, and a save failure shows storage_full and
                // repeats step 60.
                mFull += mSoundADXIndex.Length;
                Debug.Log("---- SoundADXで更新が必要な数:" + mSoundADXIndex.Length);
                
                // 新方式の保存    
                Debug.Log("新方式で SoundADX リスト保存");
                if (!PN_SoundADXList.Save("SoundADXList", mSoundADXList, mSoundADXIndex, true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2"))
                {
                    mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                    mStep = -1;
                    mBack = 60;
                    return;
                }
            }

            mStep = 70;
        }
        
        else
        // リソースのリストを取得する(リモートから取りに行く).
        if (mStep == 70)
        {
            string tUrl = PN_Define.GetResourceDomainName() + "resource_list.txt?time=" + DateTime.Now.Ticks.ToString();
            mWWW = new WWW(tUrl);
            mProgress = mWWW.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            mStep = 71;
            mWait = 0;
        }

        else
        if (mStep == 71)
        {
            // リソースのリストを取得する.
            if (mWait > 0)
            {
                mWait--;
                return;
            }

            // ダウンロード失敗かタイムアウト.
            if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut) || mBreak)
            {
                // Same failure handling as step 15; closing the window returns to step 70.
                Debug.LogWarning(mWWW.url);
                string tMessage = mWWW.error;
                if (tMessage == null)
                {
                    if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 70;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mWWW.progress != mProgress)
            {
                mProgress = mWWW.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mProgress, 0, 0);

            // ダウンロード中.
            if (!mWWW.isDone)
            {
                return;
            }

            // 通信が一瞬切れる事があるので無理にエラー報告しない.
            string tText = mWWW.text;
            mWWW.Dispose();
            mWWW = null;

            // リソースリストリストを展開する.
            mResourceList = PN_ResourceList.GetComplete("ResourceList", tText, true, true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2");

            // リソースリストリストのインデックスを取得する.
            mResourceIndex = PN_ResourceList.GetNeedIndexArray(mResourceList, mTag, mFullDownload);
            // GetNeedIndexArray receives mTag and mFullDownload here, so which resource entries
            // count as needed depends on cleared areas, tutorial state and the FullDownload flag
            // read in step 16.
            if (mResourceIndex != null)
            {
                mFull += mResourceIndex.Length;
                Debug.Log("---- Resourceで更新が必要な数:" + mResourceIndex.Length);

                // 新方式の保存    
                Debug.Log("新方式で Resource リスト保存");
                if (!PN_ResourceList.Save("ResourceList", mResourceList, mResourceIndex, true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2"))
                {
                    mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                    mStep = -1;
                    mBack = 70;
                    return;
                }
            }

            mStep = 80;
        }

        else
        // ファイルのリストを取得する(リモートから取りに行く).
        if (mStep == 80)
        {
            // The gauge restarts at 0% for the file list request.
            UpdateProgress(0.0f, 0, 0);

            string tUrl = PN_Define.GetFileDomainName() + "resource_list.txt?time=" + DateTime.Now.Ticks.ToString();
            mWWW = new WWW(tUrl);
            mProgress = mWWW.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            mStep = 81;
            mWait = 0;
        }

        else
        if (mStep == 81)
        {
            // ファイルのリストを取得する.
            if (mWait > 0)
            {
                mWait--;
                return;
            }

            // ダウンロード失敗かタイムアウト.
            if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut) || mBreak)
            {
                // Same failure handling as step 15; closing the window returns to step 80.
                Debug.LogWarning(mWWW.url);
                string tMessage = mWWW.error;
                if (tMessage == null)
                {
                    if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 80;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mWWW.progress != mProgress)
            {
                mProgress = mWWW.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mProgress, 0, 0);

            // ダウンロード中.
            if (!mWWW.isDone)
            {
                return;
            }
            
            // 通信が一瞬切れる事があるので無理にエラー報告しない.
            string tText = mWWW.text;
            mWWW.Dispose();
            mWWW = null;

            // ファイルリストリストを展開する.
            mFileList = PN_FileList.GetComplete("FileList", tText, false, true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2");

            // リソースリストリストのインデックスを取得する.
            mFileIndex = PN_FileList.GetNeedIndexArray(mFileList, mTag, mFullDownload);
            // The file index uses the same tag and full-download inputs. A non-null result adds to
            // mFull and is saved, and a save failure repeats step 80.
            if (mFileIndex != null)
            {
                mFull += mFileIndex.Length;
                Debug.Log("---- Fileで更新が必要な数:" + mFileIndex.Length);

                // 新方式の保存    
                Debug.Log("新方式で File リスト保存");
                if (!PN_FileList.Save("FileList", mFileList, mFileIndex, true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2"))
                {
                    mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                    mStep = -1;
                    mBack = 80;
                    return;
                }
            }

            mStep = 90;
        }

        else
        // 更新数チェック.
        if (mStep == 90)
        {
            // 更新が無い場合は何も更新しない.
            Debug.Log("アップデートが必要なファイル数:" + mFull);
            // mFull is the sum of the three index lengths; zero skips all downloads and goes to
            // step 190 to store the resource URL and version.
            if (mFull == 0)
            {
                mStep = 190;
                return;
            }

            mStep = 100;
        }

        else
        if (mStep == 100)
        {
            // Steps 100 and 200 only pass control onward.
            mStep = 120;
        }

        else
        if (mStep == 120)
        {
            // 何も更新リソースが無いならダミー用に飛ばす。
            if (mSoundADXIndex == null && mResourceIndex == null && mFileIndex == null)
            {
                // All three lists reported nothing to update, so control goes straight to storing
                // the URL and version.
                mStep = 190;
                return;
            }
            
            // 初期化.
            mSoundADXCursor = 0;
            // Each cursor indexes into its index array; mSoundADXOffset counts parts within the
            // current sound entry.
            mSoundADXOffset = 0;
            mResourceCursor = 0;
            mFileCursor = 0;

            mStep = 160;
        }

        else
        // SoundADXの更新.
        if (mStep == 160)
        {
            // 更新はない.
            if (mSoundADXIndex == null)
            {
                // No sound updates; resource updates start at step 170 on the next call.
                mStep = 170;
                return;
            }

            mStep = 161;
        }

        else
        if (mStep == 161)
        {
            // Each part starts with an empty gauge, while the message shows entries done against
            // the total, e.g. (2/10).
            UpdateProgress(0.0f, mDrop, mFull);

            // Each sound entry has count parts in its path array: the cursor picks the entry
            // through mSoundADXIndex and the offset picks the part. The URL adds mTimeStamp, one
            // tick value fixed in OnAwake. The install target is the same relative path under
            // CriWare.installTargetPath.
            string tPath = mSoundADXList[mSoundADXIndex[mSoundADXCursor]].path [mSoundADXOffset];
            string url = PN_Define.GetSoundADXDomainName() + tPath + mTimeStamp;
            string save = CriWare.installTargetPath + "/" + tPath;
            
            Debug.Log("ADXダウンロードするファイル:" + url);

            // CriFsUtility.Install starts the install to the save path; a null request shows
            // can_not_connect and retries this same part from step 161.
            mSoundADXRequest = CriFsUtility.Install(url, save);
            if (mSoundADXRequest == null)
            {
                Debug.Log(url);
                mRoot.StartCoroutine(IE_ShowMessageWindow("Resorce Download Error",PN_Locale._w("can_not_connect")));
                mStep = -1;
                mBack = 161;
                return;
            }
            mProgress = mSoundADXRequest.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            mStep = 162;
            mWait = 0;
        }

        else
        if (mStep == 162)
        {
            // 待ち.
            if (mWait > 0)
            {
                mWait--;
                return;
            }

            // ダウンロード失敗かタイムアウト.
            if (mSoundADXRequest.error != null || (!mSoundADXRequest.isDone && Time.realtimeSinceStartup - mTime >= 60.0f))
            {
                // Here the stall limit is a fixed 60 seconds rather than mTimeOut, and mBreak is
                // not part of the condition; on a timeout it only decides whether the disconnect
                // or the time_out message is shown.
                Debug.LogWarning(mSoundADXRequest.sourcePath);
                string tMessage = mSoundADXRequest.error;
                if (tMessage == null)
                {
                     if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                // The failed request is disposed and closing the window returns to step 161, which
                // reinstalls the same part because the cursor and offset are unchanged.
                mSoundADXRequest.Dispose();
                mSoundADXRequest = null;
                mStep = -1;
                mBack = 161;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mSoundADXRequest.progress != mProgress)
            {
                mProgress = mSoundADXRequest.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mProgress, mDrop, mFull);

            // ダウンロード中.
            if (!mSoundADXRequest.isDone)
            {
                return;
            }

            mSoundADXRequest.Dispose();
            mSoundADXRequest = null;
            
            // ガベージコレクション.
            GC.Collect();

            // Completion is confirmed by reading the installed file's size; a missing or empty
            // file is reported as storage full and the same part is reinstalled from step 161.
            string tPath = mSoundADXList[mSoundADXIndex[mSoundADXCursor]].path [mSoundADXOffset];
            string save = CriWare.installTargetPath + "/" + tPath;
            int tSaveDataSize = 0;
            if (System.IO.File.Exists(save))
            {
                FileInfo tFileInfo = new System.IO.FileInfo(save);
                tSaveDataSize = (int)tFileInfo.Length;
            }

			// データのサイズが0ならエラー.
			if (tSaveDataSize <= 0)
            {
                // ダウンロード失敗.
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                mStep = -1;
                mBack = 161;
                return;
            }

            mStep = 163;
        }

        else
        if (mStep == 163)
        {
            // 次へ
            mSoundADXOffset++;
            // Example: an entry with count 3 installs offsets 0, 1 and 2 through steps 161 to 163
            // before its update flag is cleared. mDrop rises by one per entry, not per part.
            if (mSoundADXOffset < mSoundADXList[mSoundADXIndex[mSoundADXCursor]].count)
            {
                mStep = 161;
                return;
            }

            // フラグを落とす.
            mSoundADXList[mSoundADXIndex[mSoundADXCursor]].update = false;

            // 個別のオフセットをゼロに戻す.
            mSoundADXOffset = 0;

            // 次へ
            mSoundADXCursor++;
            // mDrop and mFull feed the (done/total) message; once the cursor passes the last
            // index, the sound phase ends at step 164.
            mDrop++;
            UpdateProgress(1.0f, mDrop, mFull);
            if (mSoundADXCursor >= mSoundADXIndex.Length)
            {
                mStep = 164;
                return;
            }

            mStep = 161;
        }

        else
        // 関連処理.
        if (mStep == 164)
        {
            // Step 164 only moves to 170; because the 170 check below is a separate if, resource
            // updating begins in the same call.
            mStep = 170;
        }

        // リソースの更新.
        if (mStep == 170)
        {
            // 更新はない.
            if (mResourceIndex == null)
            {
                // No resource updates: step 180 runs on the next call because of this return.
                mStep = 180;
                return;
            }
            
            //--- まだキャッシュの有効化を待つ
            if(!Caching.enabled)
            {
                // Resource downloads wait again for Unity's cache to be enabled and ready, because
                // location 0 entries go through the cache; this wait returns each call with no
                // timeout.
                Debug.Log("---- まだキャッシュが有効になっていない");
                return;
            }
            
            //--- まだキャッシュシステム初期化が終わってない
            if(!Caching.ready)
            {
                Debug.Log("---- まだキャッシュの準備が出来ていない");
                return;
            }

            mStep = 171;
        }

        else
        if (mStep == 171)
        {
            UpdateProgress(0f, mDrop, mFull);
            
            // The resource URL flattens the path by replacing every '/' with '-'; e.g. path
            // ui/icon.bundle becomes domain + ui-icon.bundle + timestamp. Step 172 rebuilds the
            // same URL without the timestamp for its cache check.
            string url = PN_Define.GetResourceDomainName() + mResourceList[mResourceIndex[mResourceCursor]].path.Replace("/", "-") + mTimeStamp;

            // location 0 entries go through Unity's versioned cache via LoadFromCacheOrDownload;
            // the two IsVersionCached checks before it only log whether the previous or the wanted
            // version is already cached.
            if (mResourceList[mResourceIndex[mResourceCursor]].location == 0)
            {
                //--- 古いキャッシュの存在をチェック
                if(Caching.IsVersionCached(url, (mResourceList[mResourceIndex[mResourceCursor]].version-1)))
                {
                    Debug.Log("上書き：ファイルがキャッシュにあります:" + url + " (" + (mResourceList[mResourceIndex[mResourceCursor]].version-1) + ")" );
                }
                
                //--- 欲しいデータのキャッシュがあるかどうか
                if(Caching.IsVersionCached(url, mResourceList[mResourceIndex[mResourceCursor]].version))
                {
                    Debug.LogWarning("既にキャッシュに存在する:" + url + " (" + mResourceList[mResourceIndex[mResourceCursor]].version + ")" );
                }
                
                Debug.Log("Aダウンロードするファイル:" + url);
                
                //--- キャッシュにあったら取得、無かったらダウンロード
                mWWW = WWW.LoadFromCacheOrDownload(url, mResourceList[mResourceIndex[mResourceCursor]].version);
            }
            else if (mResourceList[mResourceIndex[mResourceCursor]].location == 1)
            {
                // キャッシュはしたくないファイル
                Debug.Log("Dダウンロードするファイル:" + url);
                // location 1 entries are fetched with a plain WWW outside the cache; step 172
                // checks and stores their bytes.
                mWWW = new WWW(url);
            }

            mProgress = mWWW.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            mStep = 172;
            mWait = 0;
        }

        else
        if (mStep == 172)
        {
            // 待ち.
            if (mWait > 0)
            {
                mWait--;
                return;
            }
            
            // ダウンロード失敗かタイムアウト.
            if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut))
            {
                // The stall limit is mTimeOut and mBreak is not checked here. Whatever the cause,
                // the window shows can_not_get_file, and closing it retries the same entry from
                // step 171.
                Debug.LogWarning(mWWW.url);
                string tMessage = mWWW.error;
                if (tMessage == null)
                {
                    if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("can_not_get_file")));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 171;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mWWW.progress != mProgress)
            {
                mProgress = mWWW.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mProgress, mDrop, mFull);

            // ダウンロード中.
            if (!mWWW.isDone)
            {
                return;
            }
            
            // キャッシュしないタイプはデータを受け取る
            byte[] tData = null;
            // Bytes of an uncached entry must be taken before Dispose; cached entries keep nothing
            // here.
            if (mResourceList[mResourceIndex[mResourceCursor]].location == 1)
            {
                // キャッシュはしたくないファイル
                tData = mWWW.bytes;
            }

            mWWW.Dispose();
            mWWW = null;
            
            // ガベージコレクション.
            GC.Collect();

            
            // キャッシュのファイルを取る
            if (mResourceList[mResourceIndex[mResourceCursor]].location == 0)
            {
                // A cached entry counts as done only if Unity now reports this URL and version as
                // cached; otherwise storage_full is shown and the entry retries from step 171.
                string url = PN_Define.GetResourceDomainName() + mResourceList[mResourceIndex[mResourceCursor]].path.Replace("/", "-");
                //--- 上手にキャッシュされたかどうか
                if(!Caching.IsVersionCached(url, mResourceList[mResourceIndex[mResourceCursor]].version))
                {
                    // キャッシュに失敗したら止める
                    mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                    mStep = -1;
                    mBack = 171;
                    return;
                    
                }
            }
            else if (mResourceList[mResourceIndex[mResourceCursor]].location == 1)
            {
                // キャッシュする訳じゃなくファイル取り込み系
                // データのチェック.
                bool result = false;
                // An uncached entry passes only if its byte count equals the list's size and its
                // CRC32 equals the list's crc; either mismatch shows bad_data and retries from
                // step 171.
                if (tData.Length == mResourceList[mResourceIndex[mResourceCursor]].size)
                {
                    uint tCRC32 = ZUIUtility.GetCRC32(tData);
                    if (tCRC32 == mResourceList[mResourceIndex[mResourceCursor]].crc)
                    {
                        result = true;
                    }
                }

                // チェック失敗.
                if (!result)
                {
                    mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("bad_data")));
                    mStep = -1;
                    mBack = 171;
                    return;
                }

                // データの書き込み.
                string tResourceName = mResourceList[mResourceIndex[mResourceCursor]].path.Replace("/", "-");
                // Stored under the same dash-joined path used in the URL; a failed save shows
                // storage_full and retries the entry.
                if (!PN_Storage.SaveAllBytes(tResourceName, tData))
                {
                    mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                    mStep = -1;
                    mBack = 171;
                    return;
                }
            }


            mStep = 173;
        }

        else
        if (mStep == 173)
        {
            // フラグを落とす.
            mResourceList[mResourceIndex[mResourceCursor]].update = false;

            // 次へ
            mResourceCursor++;
            // Finishing a resource entry clears its update flag and adds one to mDrop; after the
            // last index, step 174 passes to 180 in the same call.
            mDrop++;
            UpdateProgress(1.0f, mDrop, mFull);
            if (mResourceCursor >= mResourceIndex.Length)
            {
                mStep = 174;
                return;
            }

            mStep = 171;
        }

        else
        // 関連処理.
        if (mStep == 174)
        {
            mStep = 180;
        }

        // ファイルの更新.
        if (mStep == 180)
        {
            // 更新はない.
            if (mFileIndex == null)
            {
                // No file updates: step 190 runs on the next call.
                mStep = 190;
                return;
            }

            mStep = 181;
        }

        else
        if (mStep == 181)
        {
            UpdateProgress(0.0f, mDrop, mFull);

            // File entries are single downloads from the file domain, addressed by path, with the
            // same tick timestamp query as the others.
            string tPath = mFileList[mFileIndex[mFileCursor]].path;
            string url = PN_Define.GetFileDomainName() + tPath + mTimeStamp;
            Debug.Log("ダウンロードするファイル:" + url);

            mWWW = new WWW(url);
            mProgress = mWWW.progress;
            mTime = Time.realtimeSinceStartup;
            mBreak = false;
            mStep = 182;
            mWait = 0;
        }

        else
        if (mStep == 182)
        {
            // 待ち.
            if (mWait > 0)
            {
                mWait--;
                return;
            }

            // ダウンロード失敗かタイムアウト.
            if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut) || mBreak)
            {
                // Same failure rules as step 15; closing the window retries this file from step
                // 181.
                Debug.LogWarning(mWWW.url);
                string tMessage = mWWW.error;
                if (tMessage == null)
                {
                    if (!mBreak)
                    {
                        tMessage = PN_Locale._w("time_out");
                    }
                    else
                    {
                        mBreak = false;
                        tMessage = PN_Locale._w("disconnect");
                    }
                }
                else
                {
                    tMessage = PN_Locale._w("download_error");
                }
                mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
                mWWW.Dispose();
                mWWW = null;
                mStep = -1;
                mBack = 181;
                return;
            }

            // ダウンロードの状態が変わったらタイム補正.
            if (mWWW.progress != mProgress)
            {
                mProgress = mWWW.progress;
                mTime = Time.realtimeSinceStartup;
            }

            UpdateProgress(mProgress, mDrop, mFull);

            // ダウンロード中.
            if (!mWWW.isDone)
            {
                return;
            }

            // Bytes are taken before Dispose; an empty result shows can_not_get_data and retries
            // from step 181.
            byte[] tData = mWWW.bytes;
            mWWW.Dispose();
            mWWW = null;
            
            // ガベージコレクション.
            GC.Collect();

            // ダウンロードチェック.
            if (tData == null || tData.Length == 0)
            {
                // ダウンロード失敗.
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("download_error"), PN_Locale._w("can_not_get_data")));
                mStep = -1;
                mBack = 181;
                return;
            }

            // データのチェック.
            bool result = false;
            if (tData != null && tData.Length > 0)
            {
                // Zipチェック.
                ZIPWrapper tZip = new ZIPWrapper(tData);
                // Each file must be a zip holding exactly one entry. That entry's non-empty data
                // replaces tData, so the extracted content is stored, not the archive. Zero or
                // several entries, or an empty entry, show bad_data.
                ZIPWrapper.File[] tFileList = tZip.GetList();
                if (tFileList != null && tFileList.Length == 1)
                {
                    // Load.
                    tData = tZip.GetData(tFileList[0].name);
                    if (tData != null && tData.Length > 0)
                    {
                        result = true;
                    }
                }
            }

            // チェック失敗.
            if (!result)
            {
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("download_error"), PN_Locale._w("bad_data")));
                mStep = -1;
                mBack = 181;
                return;
            }

            // データの書き込み.
            string tName = mFileList[mFileIndex[mFileCursor]].name;
			// Stored under the list's name field, not its path, through SaveAllBytes with the same
			// two key arguments the list saves use.
			if (!PN_Storage.SaveAllBytes(tName, tData, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2"))
            {
                mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
                mStep = -1;
                mBack = 181;
                return;
            }

            mStep = 183;
        }

        else
        if (mStep == 183)
        {
            // フラグを落とす.
            mFileList[mFileIndex[mFileCursor]].update = false;

            // 次へ
            mFileCursor++;
            // As in the other phases, the flag is cleared and the entry counted; after the last
            // one, step 184 leads to 190 in the same call.
            mDrop++;
            UpdateProgress(1.0f, mDrop, mFull);
            if (mFileCursor >= mFileIndex.Length)
            {
                mStep = 184;
                return;
            }

            mStep = 181;
        }

        else
        // 関連処理.
        if (mStep == 184)
        {
            mStep = 190;
        }

        // URLとバージョンを保存.
        if (mStep == 190)
        {
            // URLとバージョンを保存しておく.
            PlayerPrefs.SetString("RESOURCE_DATA_URL", PN_Player.resourceDataUrl);
            // Reached only after every needed download succeeded or when none were needed, so
            // these prefs record a completed update.
            PlayerPrefs.SetInt("RESOURCE_DATA_VERSION", PN_Player.resourceDataVersion);
            PlayerPrefs.Save();

            mStep = 200;
        }

        else
        if (mStep == 200)
        {
            mStep = 300;
        }

        else
        // リソースリストの作成.
        if (mStep == 300)
        {
            // チェック用のリソースリストを作っておく.
            PN_ResourceList.ClearClientList();
            // ClearClientList followed by GetClientHash rebuilds the client-side resource lookup
            // from the saved ResourceList.
            PN_ResourceList.GetClientHash("ResourceList", true, "YOUR_CRYPT_KEY_1", "YOUR_CRYPT_KEY_2");
            
            Debug.Log("=======================");

            // 12/14以前からのユーザー用。
            if(PN_Locale.AddList("Locale/@Labels/LabelList_Remote_") == 0)
            {
                // AddList returning 0 is only logged; the scene still continues to step 302.
                Debug.Log("リモートのラベルリストが読み出せなかった");
            }

            mStep = 302;
        }

        else
        if (mStep == 302)
        {
            // Ends the scene: tips are dropped and the root view is destroyed, then
            // PN_Scene_90_Controller's scene is removed and player data is built before the cue
            // sheet freed in OnAwake is loaded again.
            mTip = null;
            mRoot.DestroyImmediate();
            PN_Scene_90_Controller.RemoveScene();
            PN_Player.MakeAll();

            // CueSheetを読み込む.
            PN_SoundADX.LoadCueSheet();

            // チュートリアル用のデータを読み込む
            PN_TutorialManager.Instance.InitializeTutorialData();

            // タイトルへ移動する.
            PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Title);
            // -1 leaves every branch idle, so nothing more runs while the Title scene loads.
            mStep = -1;
        }
    }

    // 通信中断:ポーズ.
    private void OnApplicationPause(bool tState)
    {
        // On pause, mBreak is raised so the next poll of a WWW step fails with the disconnect
        // message; on resume, mTime is reset so time spent paused does not count toward the
        // timeout.
        if (tState)
        {
            mBreak = true;
            Debug.LogWarning("通信中断:" + mBreak);
        }
        else
        {
            // リジューム時にはタイム補正.
            mTime = Time.realtimeSinceStartup;
        }
    }


    // プログレスの追加.
    private void CreateProgress(ZUIView tParent, float tDepth, int tFull)
    {
        // 重複生成を防ぐ.
        if (mProgressRoot != null)
        {
            // Created once, at step 10; later calls return here, so retries keep the existing
            // gauge.
            return;
        }

        // Frame.
		Texture2D tFrameTexture = PN_Resources.Load("Textures/Scene_90_Download", "continue_gaudebase", typeof(Texture2D)) as Texture2D;
        
        // Root
        mProgressRoot = tParent.AddView<ZUIView>("ProgressRoot");
        // The root takes the frame texture's size and sits at the bottom centre of the parent.
        mProgressRoot.SetSize((float)tFrameTexture.width, (float)tFrameTexture.height);
        mProgressRoot.AlignmentCenterBottom();
        mProgressRoot.AnchorCenterBottom();
        mProgressRoot.SetLocation(0, 0);
        mProgressRoot.SetDepth(tDepth);

        // 文字背景
        ZUIImage tTextBg = mProgressRoot.AddView<ZUIImage>("textImame");
        tTextBg.SetTexture(PN_Resources.LoadTexture("Textures/_Scene_Common/", "lodingstartup_txt_base"));
        tTextBg.AlignmentCenterBottom();
        tTextBg.AnchorCenterBottom();
        tTextBg.SetBorder(20, 20, 20, 20);
        tTextBg.SetSize(tTextBg.size.x, 88);
        tTextBg.SetDepth(1);
        tTextBg.SetLocation(0, -14);

        // Frame.
        mProgressFrame = tTextBg.AddView<ZUIImage>("ProgressFrame");
        mProgressFrame.SetTexture(tFrameTexture);
        mProgressFrame.SetBorder(24, 24, 0, 0);
        mProgressFrame.SetScale(1.0f, 0.7f);
        mProgressFrame.AlignmentCenterTop();
        mProgressFrame.AnchorCenterTop();
        mProgressFrame.SetLocation(0, 10);
        mProgressFrame.SetDepth(tDepth);

        // Gauge.
        mProgressGauge = mProgressFrame.AddView<ZUIImage>("ProgressGauge");
		mProgressGauge.SetTexture(PN_Resources.Load("Textures/Scene_90_Download", "continue_bar", typeof(Texture2D)) as Texture2D);
        mProgressGauge.AlignmentLeftCenter();
        mProgressGauge.AnchorLeftCenter();
        mProgressGauge.SetLocation(14, -2);
        mProgressGauge.SetBorder(30, 30, 0, 0);
        mProgressGauge.SetDepth(-1);
        // The gauge's width at creation is kept as the full-scale width; the frame is made 28
        // wider, matching the gauge's 14-unit left offset on both sides.
        mGaugeWidth = mProgressGauge._w;
        mProgressFrame.SetSize(mGaugeWidth + 28, mProgressFrame._h);

        // Ratio.
        mProgressRatio = tTextBg.AddView<ZUILabel>("ProgressRatio");
        mProgressRatio.AlignmentCenterTop();
        mProgressRatio.AnchorCenterTop();
        mProgressRatio.SetLocation(0, 10);
        mProgressRatio.SetFontSize(32);
        mProgressRatio.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        mProgressRatio.SetEffectColor(4278190080U);
        mProgressRatio.SetText("0%");
        mProgressRatio.SetDepth(-20);

        // Message.
        ZUIFont tTestFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
        mProgressMessage = tTextBg.AddView<ZUILabel>("ProgressMessage");
        mProgressMessage.AlignmentCenterBottom();
        mProgressMessage.AnchorCenterBottom();
        mProgressMessage.SetFont(tTestFont);
        mProgressMessage.SetLocation(0, -16);
        mProgressMessage.SetFontSize(24);
        // The frame stays transparent until the first UpdateProgress call sets its alpha to 1.
        mProgressMessage.SetColor(4294967295U);
        
        // Hide.
        mProgressFrame.alpha = 0;
    }

    // プログレスの更新.
    private void UpdateProgress(float tState, int tDrop, int tFull)
    {
        // テキストだけ別処理で
        if (mFull >= 0)
        {
            mProgressFrame.alpha = 1;
            
            // Gauge width is mGaugeWidth times tState, and the label shows the truncated
            // percentage: with mGaugeWidth 400 and tState 0.257, the gauge is 102.8 wide and the
            // text reads 25%. A zero state hides the gauge instead of drawing it with width 0.
            float tValue = mGaugeWidth * tState;
            if (tValue <= 0)
            {
                mProgressGauge.visible = false;
            }
            else
            {
                mProgressGauge.visible = true;
                mProgressGauge._w = tValue;
            }
            int tRatio = (int)(100.0f * tState);
            mProgressRatio.SetText(tRatio + "%");
        }
        else
        {
            mProgressFrame.alpha = 0;
        }
        
        // 残りダウンロードファイル数
        if (tFull <= 0) // 表示無し
        {
            // tFull of 0 or less re-enables tips, so OnFixedUpdate may replace the message. A
            // positive tFull shows data_download with (tDrop/tFull), e.g. (3/12), and stops tips
            // from overwriting it.
            mRandTextFlg = true;
        }
        else
        {
            mRandTextFlg = false;
            mProgressMessage.SetText(PN_Locale._w("data_download") + "(" + tDrop + "/" + tFull + ")");
        }
    }

    // プログレスの削除.
    private void DeleteProgress()
    {
        if (mProgressFrame != null)
        {
            // Only the frame view is destroyed and cleared; mProgressRoot and the labels keep
            // their references, so CreateProgress would still return early.
            mProgressFrame.DestroyImmediate();
            mProgressFrame = null;
        }
    }

    // エラーウィンドウの表示.
    private IEnumerator IE_ShowMessageWindow(string tMessage)
    {
        // The one-argument form shows the message with an empty title.
        yield return mRoot.StartCoroutine(IE_ShowMessageWindow(string.Empty, tMessage));
    }

    private IEnumerator IE_ShowMessageWindow(string tTitle, string tMessage)
    {
        PN_UI_ErrorWindow tErrorWindow = mRoot.AddView <PN_UI_ErrorWindow>("ErrorWindow");

        // Id=-9999は、このスクリプト専門の強制エラー画面.
        tErrorWindow.Initialize(-9999, tTitle, tMessage);

        // エラーもウィンドウが消えるまで待つ.
        while (tErrorWindow != null)
        {
            // Polls each frame until the window is destroyed; Unity's overloaded == makes a
            // destroyed reference compare equal to null. mStep stays -1 meanwhile, so the step
            // machine waits.
            yield return null;
        }
        
        // リトライフラグを落とす.
        PN_Network.ClearStatus();
        
        // After PN_Network's shared status is cleared, the step machine resumes at the retry step
        // saved in mBack.
        mStep = mBack;
    }

    // チュートリアルチェック
    private IEnumerator IE_CheckTutorial()
    {
        // Runs on the scene manager's coroutine host and loads tutorial data before the checks
        // below read isTutorialFinished, skipTutorial and currentTutorialData.
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_LoadTutorialData(mRoot));
        
        // 追加指示 skipTutorial で終了後は普通に終了させる
        if (!PN_TutorialManager.Instance.isTutorialFinished
            && PN_TutorialManager.Instance.skipTutorial
            && PN_TutorialManager.Instance.currentTutorialData.send_save_status != 7)
        {
            // When the tutorial is unfinished, skipping is requested and send_save_status is not
            // 7, the tutorial is finished here first, so the check below can see it as finished.
            yield return PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_FinishTutorial());
        }
        
        // エリアタグにチュートリアルラベル追加
        if (PN_TutorialManager.Instance.isTutorialFinished)
        {
            if (!string.IsNullOrEmpty(mTag))
            {
                // Appends Tutorial with a '|' separator when needed; e.g. A|C becomes
                // A|C|Tutorial, and an empty mTag becomes just Tutorial.
                mTag += "|";
            }
            mTag += "Tutorial";
        }
        
        Debug.Log("Tag:" + mTag);

        // Resumes the step machine, which idled at 999 during this coroutine, with the sound list
        // download.
        mStep = 50;
    }
}
