/*
 * Base for unlock notice windows. Initialize centres this view, adds an error-style window child,
 * lets the subclass fill it through Setup, and starts a coroutine that waits until the window is
 * gone. The action stored in PN_Network.errorActionType is then passed to IE_OnClicked, which runs
 * on the scene manager instead of this view.
 */
using UnityEngine;
using System.Collections;

/**
 *  @class  PN_UnlockWindowBase
 *  @brief  機能開放表示ベースクラス
 *  @date   2012/08/28
 *****************************************************************************/
public class PN_UnlockWindowBase : ZUIView {

    protected PN_UI_ErrorWindow mWindow;

    protected ZUIView mRoot
    { get { return this; } }

    /**
     *  @brief  UI初期化
     *  @date   2012/05/20
     *****************************************************************************/
    public virtual void Initialize() {
        // ルートのビューの初期化
        this.AnchorCenter();
        this.AlignmentCenter();

        // ウィンドウ作成
        mWindow = mRoot.AddView<PN_UI_ErrorWindow>("Window");
        // Setup runs after mWindow exists, so overrides can call mWindow.Initialize directly.
        Setup();

        mWindow.AnchorCenter();         // ビューの中心
        mWindow.AlignmentCenter();      // 画面の中心

        // ウィンドウ生存チェック用のコルーチン動かす
        this.StartCoroutine(IE_CheckWindowAlive());
    }

    /**
     *  @brief  ウィンドウ生存チェック用コルーチン
     *  @note   ウィンドウが閉じられるまで待機する
     *****************************************************************************/
    private IEnumerator IE_CheckWindowAlive() {
        // Polls once per frame; the loop ends only when mWindow compares equal to null.
        while(mWindow != null) {
            yield return null;
        }

        OnClicked( PN_Network.errorActionType );
    }

    /**
     *  @brief  OKビューをクリックした時のコールバック
     *  @param  tType    押されたボタンの種類
     *****************************************************************************/
    private void OnClicked(eErrorActionType tType) {
        // The scene manager instance owns this coroutine, not this view, so the follow-up does not
        // depend on this view staying alive.
        PN_SceneManager.GetInstance().StartCoroutine(IE_OnClicked( tType ));
    }

    /**
     *  @brief  ボタンを押した時の挙動
     *****************************************************************************/
    protected virtual IEnumerator IE_OnClicked(eErrorActionType tType) {
        yield return null;
    }

    protected virtual void Setup(){
    }
}
