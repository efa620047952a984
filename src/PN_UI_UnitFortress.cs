/*
 * Fortress unit. SetupAnimation fills the animation map with five named animations for the current
 * fortress level. It takes them from the sprite data pool when the pool holds them and loads them
 * otherwise. The shadow is built with the fortress sprite helper. SetupAnimationLight is a
 * separate entry point that builds the views and registers only Idle.
 */
using UnityEngine;

/**
 *  @class  PN_UI_UnitFortress
 *  @brief  砦クラス
 *****************************************************************************/
[System.Serializable]
public class PN_UI_UnitFortress : PN_UI_UnitBase {
    /**
     *  @brief  set animation
     *  @date   2012/11/22
     *  @param  int  tSpriteId
     *  @param  bool tEnemyFlg
     *****************************************************************************/
    protected override void SetupAnimation(int tSpriteId, bool tEnemyFlg) {
        PN_FortressSprite tGraphics = null;

        // The level comes from PN_P_FortressData.current, not from the caller. The cache check
        // uses both id and level, but the cached fetch uses the id alone.
        if(!PN_SpriteDataPool.CheckFortressSpriteData(tSpriteId, PN_P_FortressData.current.level)) {
            tGraphics = PN_FortressSprite.Load(tSpriteId, PN_P_FortressData.current.level);
        }else{
            Debug.Log("Cache FortressData ");
            tGraphics = PN_SpriteDataPool.GetFortressSpriteData(tSpriteId);
        }

        mAnimDict.Add("Idle", tGraphics.idle);
        mAnimDict.Add("Attack", tGraphics.attack);
        mAnimDict.Add("Walk", tGraphics.walk);
        mAnimDict.Add("Stop", tGraphics.stop);
        mAnimDict.Add("Start", tGraphics.start);

        PlayAnimation("Idle");
    }


    public void SetupAnimationLight(ZUIView tParent, int tSpriteId, int tLevel) {
            // Calls SetupBase itself, so call this instead of Setup, not after it. Otherwise a
            // second root is built and adding Idle again throws.
            SetupBase(tParent,tSpriteId,false);
        PN_FortressSprite tGraphics = null;
        tGraphics = PN_FortressSprite.LoadLight(tSpriteId, tLevel);
        mAnimDict.Add("Idle", tGraphics.idle);
        PlayAnimation("Idle");
    }

    protected override ZUIView CreateSpriteShadow(SsAnimation tShadow) {
        return PN_FortressSprite.CreateSpriteView(root, -1.0f, tShadow, 0,false,false);
    }
}
