/*
 * An unlock notice for a newly opened fortress, built on the shared unlock window base.
 * CreateInstance adds the window to the play screen and stores the fortress data before
 * Initialize, because Setup needs the fortress name. Pressing Other2 does nothing. Any other
 * button opens the fortress page directly when the farm scene is present. Without the farm scene,
 * it fades out, sets PN_Work.fortressViewOpen and changes to the MyFarm scene.
 */
using UnityEngine;
using System.Collections;

/**
 *  @class  PN_UnlockWindowForFortressUnlock
 *  @brief  砦の新規開放時の機能表示
 *****************************************************************************/
public class PN_UnlockWindowForFortressUnlock : PN_UnlockWindowBase {
    // 開放された砦のデータ
    private PN_P_FortressData mFortressData;

    public static PN_UnlockWindowForFortressUnlock CreateInstance(PN_P_FortressData tData){
        // インスタンス作成
        PN_UnlockWindowForFortressUnlock tMenu = PN_SceneManager.GetPlayScreen().AddView<PN_UnlockWindowForFortressUnlock>("UnlockWindow");
        // Initialize が Setup を呼ぶので先にデータを渡す
        tMenu.mFortressData = tData;
        tMenu.Initialize();

        return tMenu;
    }

    // オーバーライドメソッド
    protected override void Setup()
    {
        // 砦の名前を埋め込んで表示
        mWindow.Initialize(-1132, string.Empty, string.Empty, mFortressData.name);
    }

    // オーバーライドメソッド
    protected override IEnumerator IE_OnClicked(eErrorActionType tType)
    {
        // 無視ボタンが押された時は何もしない
        if( tType == eErrorActionType.Other2 )
        {
            yield break;
        }

        PN_Scene_0100_MyFarm tMyFarm = PN_Scene_0100_MyFarm.GetInstance();

        // 通常ロビー(シーンレベル)
        if(tMyFarm != null){
            // In the farm scene the fortress page opens right away, with no fade and no scene
            // change.
            tMyFarm.OpenFortressPage();
            yield break;
        }

        // フェードアウト
        yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));

        // シーン被ってるのでこのフラグ必要
        PN_Work.fortressViewOpen = true;
        // The scene changes only after the 0.2-second fade-out coroutine has finished and the flag
        // has been set.
        PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
    }
}
