/*
 * Decides which unlock notice windows to open and records in save data that each has been shown.
 * CheckUnlockWindow does nothing while a fortress or castle view flag is set. Otherwise it shows
 * either the fortress tab tutorial window or a fortress unlock window. Outside the tutorial case
 * it then also checks for a castle ability unlock. GetCurrentUnlockCastleLvUpSpecificAbility picks
 * the candidate ability and drops one already recorded.
 */
using UnityEngine;

/**
 *  @class  PN_UnlockWindowFactory
 *  @brief  機能開放表示ファクトリー（タワー・城強化時に独自で呼ぶ分も含む）
 *  @date   2012/08/28
 *****************************************************************************/
public class PN_UnlockWindowFactory {

    /**
     * 機能開放モーダル表示チェック .
     */
    public static void CheckUnlockWindow(){
        // ロビー上でないときは出さない
        bool tCheck = PN_Work.fortressViewOpen || PN_Work.castleViewOpen;
        if( tCheck ){
            return;
        }

        // The fortress tab tutorial is only offered outside the MyFarm scene. When it is shown,
        // the method returns, so no other window opens in the same call.
        if(PN_TutorialManager.Instance.IsFortressLvUpTutorialOpen && PN_SceneManager.GetInstance().currentScene != PN_SceneManager.SCENE.MyFarm){
            //砦タブ解放チュートリアルチェック
            PN_UnlockWindowForFortressLvUp.CreateInstance();
            return;
        }
        else{
            // 砦の新規開放チェック
            PN_P_FortressData tFortressData = null ;
            // Keeps the last fortress in the list whose status is 1, so when several qualify only
            // the final one gets a window.
            foreach( PN_P_FortressData item in PN_P_FortressData.list ){
                if( 1 == item.status ){ tFortressData = item ; }
            }
            if( null != tFortressData ){
                // セーブデータを見て開放前の解禁モーダル未表示チェック
                if( PN_TutorialManager.Instance.DebugForceFortressUnlockDialog || !PN_SaveManager.Instance.HasKey(eSaveType.UnlockFortressDialog, tFortressData.master.id) ){
                    // セーブデータに開放中を保存する( ここで灯されたかどうかではなく、すでに開いているかどうかのフラグなので、ここに楔を打ってもOK )
                    PN_SaveManager.Instance.SetData<int>(eSaveType.UnlockFortressDialog,tFortressData.master.id,1);
                    // 開放窓を出す
                    PN_UnlockWindowForFortressUnlock.CreateInstance(tFortressData);
                }
            }
        }

        // 城のレベルアップチェック
        PN_M_CastleSpecificAbilityTable tCastleSpecificAbility = GetCurrentUnlockCastleLvUpSpecificAbility();
        // A fortress window and a castle window can both be created in one call; each is a
        // separate view named UnlockWindow on the play screen.
        if( null != tCastleSpecificAbility ){
            // セーブデータに記録
            PN_SaveManager.Instance.SetData<int>(eSaveType.UnlockCastleDialog, tCastleSpecificAbility.id, 1);
            // 開放窓を出す
            PN_UnlockWindowCastleLvUp.CreateInstance( tCastleSpecificAbility );
        }
    }

    /**
     *  @brief 現在アンロック可能な城強化特別能力のマスタデータを取得.
     *****************************************************************************/
    public static PN_M_CastleSpecificAbilityTable GetCurrentUnlockCastleLvUpSpecificAbility(){
        PN_M_CastleSpecificAbilityTable tResult = null;
        // Scans every ability id and skips the one configured as excluded. It keeps the last id
        // whose table type equals 12.
        foreach(int castleSpecificAbilityId in PN_P_CastleData.castleSpecificAbilityIdList) {
            // 表示対象外の番号
            if(castleSpecificAbilityId == (int)PN_M_GameConfigData.GetParameter(eGameConfigType.HomeLevelUpUnlockWindowInvalidNumber)) {
                continue;
            }

            // 城強化特別能力
            PN_M_CastleSpecificAbilityTable tTable = PN_M_CastleSpecificAbilityTable.hash[castleSpecificAbilityId];
            if(tTable.type == 12){
                tResult = tTable;
            }
        }


        // Only the last match is checked against save data. If that one was already shown, null is
        // returned even when earlier matches were not.
        if( null != tResult ){
            // 強制表示じゃなかったらセーブデータを見て開放前の解禁モーダル未表示チェック.
            if(PN_TutorialManager.Instance.DebugForceCastleLvUpDialog || !PN_SaveManager.Instance.HasKey(eSaveType.UnlockCastleDialog, tResult.id)){
                return tResult;
            }
        }

        return null;
    }

    /**
     *  @brief セーブデータを強制更新し、城強化メダリオンのActive化を抑制する
     *  @date   2013/06/07
     *****************************************************************************/
    public static void ForceSaveUnlockCastleDialog(int tCastleSpecificAbilityTableId){
        // Writes the same save key that CheckUnlockWindow writes, so afterwards
        // GetCurrentUnlockCastleLvUpSpecificAbility returns null for this id unless the debug flag
        // is set.
        PN_SaveManager.Instance.SetData<int>(eSaveType.UnlockCastleDialog, tCastleSpecificAbilityTableId, 1);
    }
}
