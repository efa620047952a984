/*
 * Unlock notice for the fortress level-up tutorial. The factory creates it on the play screen. It
 * fills the window with a fixed message, and whichever button closes it, it fades out and changes
 * to the MyFarm scene.
 */
using UnityEngine;
using System.Collections;

/**
 *  @class  PN_UnlockWindowForFortressLvUp
 *  @brief  砦レベルアップ時の機能表示
 *****************************************************************************/
public class PN_UnlockWindowForFortressLvUp : PN_UnlockWindowBase {
    public static PN_UnlockWindowForFortressLvUp CreateInstance(){
        // インスタンス作成
        PN_UnlockWindowForFortressLvUp tMenu = PN_SceneManager.GetPlayScreen().AddView<PN_UnlockWindowForFortressLvUp>("UnlockWindow");
        tMenu.Initialize();

        return tMenu;
    }

    // オーバーライドメソッド
    protected override void Setup()
    {
        // 通常用
        mWindow.Initialize(-1131, string.Empty);
    }

    // オーバーライドメソッド
    protected override IEnumerator IE_OnClicked(eErrorActionType tType)
    {
        // フェードアウト
        yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));

        // Unlike the castle window, this has no in-place path and sets no view flag before the
        // scene change.
        PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
    }
}
