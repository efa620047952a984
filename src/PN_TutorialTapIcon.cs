/*
 * Puts a tutorial finger sprite animation below the screen centre and starts it playing, unless
 * game time is nearly stopped. Initialize builds the whole view in one call.
 */
using UnityEngine;

/**
 *  @class  PN_TutorialTapIcon
 *  @brief  チュートリアル用タップアイコンクラス
 *  @date   2012/02/00
 *****************************************************************************/
public class PN_TutorialTapIcon : ZUIView {

    // root
    private ZUIView
        mRoot
    { get { return this; } }

    // 初期化.
    public void Initialize() {
        this.mRoot.AnchorCenterBottom();
        this.mRoot.AlignmentCenterBottom();
        this.mRoot.SetLocationY(-220);

        var mTapIcon = mRoot.AddView<ZUIView>("TapIcon");
        mTapIcon.AnchorCenter();
        mTapIcon.AlignmentCenter();
        mTapIcon.SetRotation(270);
        mTapIcon.SetDepth(-300);

        SsAnimation tAnim =  PN_Resources.Load("Animation/Tutorial", "finger_anime_ssa", typeof(SsAnimation)) as SsAnimation;
        SsSprite tSprite = mTapIcon.gameObject.AddComponent<SsSprite>();
        tSprite.Animation = null;
        tSprite.Animation = tAnim;
        tSprite.PlayAtStart = false;
        tSprite.PlayCount = 0;
        tSprite.hFlip = false;
        tSprite.vFlip = true;
        tSprite.Pause();

        // At a time scale of 0.1 or below the sprite stays paused and Play is never called. For
        // example, at 0.1 it stays still and at 0.5 it plays.
        if(Time.timeScale <= 0.1f){
            return;
        }

        tSprite.PlayCount = 0;
        tSprite.Play();
    }
}
