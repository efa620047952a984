/*
 * Unlock notice shown when a castle special ability becomes available. CreateInstance adds the
 * view to the play screen, stores the ability record and calls Initialize. Setup picks the window
 * message by whether a one-off tutorial was already opened. IE_OnClicked opens the castle page,
 * either in place in the lobby or after a fade-out and a scene change.
 */
using UnityEngine;
using System.Collections;

/**
 *  @class  PN_UnlockWindowCastleLvUp
 *  @brief  城レベルアップ時の機能表示
 *****************************************************************************/
public class PN_UnlockWindowCastleLvUp : PN_UnlockWindowBase {
    // 城強化特別能力（開放対象）のデータ
    private PN_M_CastleSpecificAbilityTable mCastleSpecificAbilityData;

    public static PN_UnlockWindowCastleLvUp CreateInstance(PN_M_CastleSpecificAbilityTable tData){

        // インスタンス作成
        PN_UnlockWindowCastleLvUp tMenu = PN_SceneManager.GetPlayScreen().AddView<PN_UnlockWindowCastleLvUp>("UnlockWindow");
        // The data is stored before Initialize, which calls Setup.
        tMenu.SetCastleSpecificAbilityData(tData);
        tMenu.Initialize();

        return tMenu;
    }

    // 開放対象の城強化特別能力のデータを外部からセットする用のメソッド
    public void SetCastleSpecificAbilityData ( PN_M_CastleSpecificAbilityTable tData )
    {
        mCastleSpecificAbilityData = tData ;
    }

    // オーバーライドメソッド
    protected override void Setup()
    {
        // チュートリアル表示済みかどうかで表示が替わる
        if(!PN_OneOffTutorialManager.Instance.IsTutorialAlreadyOpened(OneOffTutorialOpenTiming.HOME_LEVEL_UP)) {
            // 通常用
            mWindow.Initialize(-1136, string.Empty);
        }else{
            // チュートリアル用
            mWindow.Initialize(-1133, string.Empty);
        }
    }

    // オーバーライドメソッド
    protected override IEnumerator IE_OnClicked(eErrorActionType tType)
    {
        // 無視ボタンが押された時は何もしない
        if( tType == eErrorActionType.Other2 )
        {
            yield break;
        }

        // ここ以下の処理はボタンが押された時に城画面に移動する処理

        PN_Scene_0100_MyFarm tMyFarm = PN_Scene_0100_MyFarm.GetInstance();

        // 通常ロビー(シーンレベル)
        if(tMyFarm != null){
            // When the MyFarm scene instance exists, the castle page opens in place, with no fade
            // and no scene change.
            tMyFarm.OpenCastlePage();
            yield break;
        }

        // フェードアウト
        yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));

        // シーン被ってるのでこのフラグ必要
        PN_Work.castleViewOpen = true;
        // castleViewOpen is set before the scene change. PN_UnlockWindowFactory.CheckUnlockWindow
        // returns early while it is true.
        PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
    }
}
