/*
 * Shows a web page as a sub-scene: awake builds a root view, on a transparent overlay screen or
 * directly on the play screen, then builds the URL and hands it with four callbacks to
 * PN_UI_WebView. Each close path drops the web view and sets mStep to 1. The next fixed update
 * destroys the views and leaves through PN_Scene_39_Controller and PN_SceneManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PN_Scene_3900_WebView : PN_SceneController
{
    private ZUIScreen mOverlayScreen = null;
    private PN_UI_WebView mWebView;
    /// <summary>
    /// 0 while the page is open, 1 once a close has been requested.
    /// </summary>
    private int mStep;

    protected override void OnAwake()
    {
        mPlayScreen = PN_SceneManager.GetPlayScreen();
        PN_SceneManager pSceneManager = PN_SceneManager.GetInstance();
        // In overlay mode the root sits on a screen of its own, drawn at the manager's overlay
        // camera depth with a fully transparent fill; teardown later destroys that one screen.
        if (pSceneManager.overlayScene == true) {
            // 画面全体のオーバーレイを作成
            mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay Screen", "UI");
            mOverlayScreen.AlignmentCenter();
            mOverlayScreen.AnchorCenter();
            mOverlayScreen.SetSize(mPlayScreen.size);
            mOverlayScreen.SetCameraDepth(pSceneManager.overlayCameraDepth);
            mOverlayScreen.colorFill = true;
            mOverlayScreen.SetBackgroundColor(0x00000000);
            mRoot = mOverlayScreen.AddView<ZUIView>("Root");
        } else {
            mRoot = mPlayScreen.AddView<ZUIView>("Root");
        }
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.GetSize());
        mRoot.interaction.enabled = true;
        mRoot.interaction.throwToParent = false;


        ZUIImage pC = mRoot.AddView<ZUIImage>("CONTENT");
        pC.AlignmentCenter();
        pC.AnchorCenter();
        pC.SetSize(mRoot._w, mRoot._h);

        mWebView = new PN_UI_WebView();
        // URL取得
        string targetUrl = null;
        // Only string data becomes the URL; null, other objects or an empty string fall back to
        // the default page, which gets no query parameters.
        object data = PN_SceneManager.GetData();
        if (data != null && data is string) {
            targetUrl = data as string;
        }
        // 現在時刻のタイムスタンプを付与したURLを作る
        // タイムスタンプを切ることでキャッシュを回避する為です
        DateTime now = DateTime.Now;
        long timeStamp = GetUnixTime(now);
        if (string.IsNullOrEmpty(targetUrl)) {
            targetUrl = "http://www.google.co.jp/";
        } else {
            // The timestamp opens the query with '?' or extends an existing one with '&', so all
            // the later parameters can start with '&'.
            if (targetUrl.Contains("?")) {
                targetUrl = targetUrl + "&param=" + timeStamp;
            } else {
                targetUrl = targetUrl + "?param=" + timeStamp;
            }
            // プレイヤーID
            targetUrl = targetUrl + "&player_id=" + PN_Player.playerId;
            // バージョン(クライアントバージョン)
            targetUrl = targetUrl + "&client_version=" + PN_Define.GetClientVersion();
            // バージョン(コード) (例：00-00-01)
            targetUrl = targetUrl + "&bundle_version_code=" + BundleVersion.GetCode();
            // バージョン(名称)
            targetUrl = targetUrl + "&bundle_version_name=" + BundleVersion.GetName();
            // sollevik_userID
            targetUrl = targetUrl + "&sollevik_user_id=" + PN_Player.sollevikUserId;
        }
        Debug.Log(targetUrl);
        mWebView.Create(pC, targetUrl, OnLoadBegin, OnLoadEnd, OnClosed, OnAction);
        mStep = 0;
    }
    
    // 時間の変換
    static DateTime UNIX_EPOCH = new DateTime(1970,1,1,0,0,0,0);
    /// <summary>
    /// Subtracts UNIX_EPOCH from the UTC time; the cast truncates, so 100.9 seconds past the epoch
    /// gives 100.
    /// </summary>
    static public long GetUnixTime(DateTime targetTime){
        targetTime = targetTime.ToUniversalTime();
        return (long)(targetTime - UNIX_EPOCH).TotalSeconds;
    }
    
    protected override void OnStart()
    {
    }
    
    protected override void OnUpdate()
    {
    }
    
    protected override void OnFixedUpdate()
    {
        // In overlay mode the overlay screen is destroyed and the overlay scene removed; otherwise
        // the root is destroyed and the manager changes to Template. Both branches remove the
        // sub-scene object first.
        if (mStep == 1) {
            PN_SceneManager pSceneManager = PN_SceneManager.GetInstance();
            if (pSceneManager.overlayScene == true) {
                mOverlayScreen.DestroyImmediate();
                PN_Scene_39_Controller.RemoveScene();
                PN_SceneManager.RemoveOverlayScene(null);
            } else {
                mRoot.DestroyImmediate();
                PN_Scene_39_Controller.RemoveScene();
                PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Template);
            }
        }
    }
    
    private void OnClick(ZUIPointer p)
    {
        // Only pointers in the Always state are handled, and each button is ignored while the web
        // view is downloading or already cleared.
        if (p.state == (int)ZUIClickType.Always) {
            // 閉じる
            if (p.identity == "CLOSE") {
                if (mWebView != null && mWebView.isDownloading == false) {
                    mWebView.Destroy();
                    mWebView = null;
                    mStep = 1;
                }
            // 戻る
            } else if (p.identity == "BACK") {
                if (mWebView != null && mWebView.isDownloading == false) {
                    mWebView.GoBack();
                }
            // 進む
            } else if (p.identity == "FORWARD") {
                if (mWebView != null && mWebView.isDownloading == false) {
                    mWebView.GoForward();
                }
            // 再読み込み
            } else if (p.identity == "RELOAD") {
                if (mWebView != null && mWebView.isDownloading == false) {
                    mWebView.Reload();
                }
            }
        }
    }
    
    private void OnLoadBegin(string tUrl)
    {
    }
    
    private void OnLoadEnd(string tErrorMessage)
    {
    }
    
    private void OnClosed()
    {
        // Unlike the close button and the close action, this only clears the reference and does
        // not call Destroy.
        mWebView = null;
        mStep = 1;
    }
    
    private void OnAction(string tPath, Dictionary<string, string> tArgments)
    {
        // The "close" path closes like the CLOSE button, under the same guard; other paths and the
        // arguments are ignored.
        if (tPath == "close") {
            if (mWebView != null && mWebView.isDownloading == false) {
                mWebView.Destroy();
                mWebView = null;
                mStep = 1;
            }
        }
    }
}
