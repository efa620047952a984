using UnityEngine;

/**
 *  @class  PN_UI_UnitBoss
 *  @brief  キャラクタークラス
 *****************************************************************************/
public class PN_UI_UnitBoss : PN_UI_UnitMonster {
    /**
     *  @brief  set animation
     *  @date   2012/11/22
     *  @param  int  tSpriteId
     *  @param  bool tEnemyFlg
     *****************************************************************************/
    protected override void SetupAnimation(int tSpriteId, bool tEnemyFlg) {
        // Bosses have only an idle animation, so Walk is mapped to idle as well; IE_PlayMoveAnim
        // then plays idle while the boss moves.
        PN_BossSprite tGraphics = PN_BossSprite.Load(tSpriteId);
        mAnimDict.Add("Idle", tGraphics.idle);
        mAnimDict.Add("Walk", tGraphics.idle);

        PlayAnimation("Idle");
    }
}
