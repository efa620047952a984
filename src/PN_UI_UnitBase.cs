/*
 * Abstract base for an on-screen unit drawn by a sprite animation inside the ZUI view tree. Setup
 * and SetUpFromSpriteId both call SetupBase first; it builds a root view and a child figure view
 * that holds the sprite component. They then fill mAnimDict with named animations, and
 * PlayAnimation swaps the sprite's animation by name. Subclasses supply the animation set and the
 * shadow view, and the move coroutine tweens root while switching between the Walk and Idle
 * entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 *  @class  PN_UI_UnitBase
 *  @brief  キャラクターベースクラス
 *****************************************************************************/
public abstract class PN_UI_UnitBase {
    protected ZUIView mParent;

    /// <summary>
    /// Created by SetupBase; showing, hiding, destroying and moving the unit all act on this view.
    /// </summary>
    public ZUIView root;

    /// <summary>
    /// Child of root that carries the SsSprite component. Its pivot is (0.5, 1.0) and it is aligned
    /// to root's bottom centre.
    /// </summary>
    public ZUIView figureView;

    protected SsSprite mSprite;

    /// <summary>
    /// Maps names such as Idle or Walk to loaded animations. Entries go in with Add, so running a
    /// setup twice on one instance throws on the duplicate key.
    /// </summary>
    protected Dictionary<string,SsAnimation> mAnimDict = new Dictionary<string,SsAnimation>();

    protected abstract void SetupAnimation(int tSpriteId, bool tEnemyFlg);

    protected abstract ZUIView CreateSpriteShadow(SsAnimation tShadow);

    /**
     *  @brief  setup
     *  @date   2012/03/XX
     *  @param  ZUIView   tParent
     *  @param  int       tSpriteId
     *****************************************************************************/
    public void Setup(ZUIView tParent, int tSpriteId) {
        // SetupBase must come first, because SetupAnimation ends by calling PlayAnimation, which
        // needs mSprite to exist.
        SetupBase(tParent, tSpriteId, false);
        SetupAnimation(tSpriteId, false);
    }

    public void Setup(ZUIView tParent, int tSpriteId, bool tEnemyFlg) {
        SetupBase(tParent, tSpriteId, tEnemyFlg);
        SetupAnimation(tSpriteId, tEnemyFlg);
    }

    public void SetUpFromSpriteId(ZUIView tParent, int tSpriteId, int tLevel){
        SetupBase(tParent, tSpriteId, false);
        SetupAnimationFromSpriteId(tSpriteId, tLevel);
    }

    /// <summary>
    /// Loads fortress graphics directly for the given sprite id and level, without going through
    /// the subclass's SetupAnimation, and registers five named entries.
    /// </summary>
    private void SetupAnimationFromSpriteId(int tSpriteId, int tLevel) {
        PN_FortressSprite tGraphics = null;
        tGraphics = PN_FortressSprite.Load(tSpriteId, tLevel);
        mAnimDict.Add("Idle", tGraphics.idle);
        mAnimDict.Add("Attack", tGraphics.attack);
        mAnimDict.Add("Walk", tGraphics.walk);
        mAnimDict.Add("Stop", tGraphics.stop);
        mAnimDict.Add("Start", tGraphics.start);

        PlayAnimation("Idle");
    }

    /**
     *  @brief   SetupBase
     *  @date    2012/03/XX
     *  @param   ZUIView    tParent
     *  @param   int        tSpriteId
     *  @param   bool       tEnemyFlg
     *****************************************************************************/
    public void SetupBase(ZUIView tParent, int tSpriteId, bool tEnemyFlg) {
        // mParent
        mParent = tParent;

        // root
        root = tParent.AddView<ZUIView>(this.GetType().ToString() + "_" + tSpriteId.ToString());
        // The view name carries the sprite id (for example the type name followed by "_12"), while
        // identity holds only the type name. Remove searches by that bare type name.
        root.identity = this.GetType().ToString();
        root.AlignmentCenterTop();
        root.AnchorCenter();
        root.SetSize(96, 96);
        root.SetCenter(0.5f, 1.0f);

        // figureView
        figureView = root.AddView<ZUIView>("Figure_" + this.GetType().ToString() + "_" + tSpriteId.ToString());
        figureView.identity = "Figure_" + this.GetType().ToString();
        // A Z scale of 0.01 flattens the figure in depth, while X and Y keep their size.
        figureView.SetScale(1.0f, 1.0f, 0.01f);
        figureView.SetSize(96, 96);
        figureView.SetCenter(0.5f, 1.0f);
        figureView.AlignmentCenterBottom();
        figureView.AnchorCenter();
        mSprite = figureView.gameObject.AddComponent<SsSprite>();
    }

    /**
     *  @brief  Remove
     *  @date   2012/03/XX
     *  @param   ZUIView    tParent
     *****************************************************************************/
    public void Remove(ZUIView tParent) {
        // Looks up a view by this object's type name under tParent and destroys it at once, not at
        // the end of the frame.
        ZUIView parent = tParent.FindView(this.GetType().ToString());
        parent.DestroyImmediate();
    }

    /**
     *  @brief  アニメーション設定
     *  @date   2012/03/XX
     *  @param  string tKey
     *****************************************************************************/
    public void PlayAnimation(string tKey) {
        // Both a missing key and a key whose value is null are logged and ignored, so the sprite
        // keeps its current animation. A monster whose sprite was not found has an empty map, so
        // every call here only logs.
        if (!mAnimDict.ContainsKey(tKey)) {
            Debug.LogWarning("Warning:anim " + tKey + " is not found.");
            return;
        }
        if (mAnimDict[tKey] == null) {
            Debug.LogWarning("Warning:animData " + tKey + " is not found.");
            return;
        }

        mSprite.ReplaceAnimation(mAnimDict[tKey]);
    }

    /**
     *  @brief  show
     *****************************************************************************/
    public void Show() {
        this.root.SetActive(true);
    }

    /**
     *  @brief  hide
     *****************************************************************************/
    public void Hide() {
        this.root.SetActive(false);
    }

    /**
     *  @brief  create shadow
     *****************************************************************************/
    public void CreateShadow(float tSizeX, float tSizeY, float tScaleX, float tScaleY) {
        // Loads a shared shadow animation, lets the subclass wrap it in a view under root, then
        // sizes and scales that view from the arguments.
        SsAnimation shadow_anim = PN_Resources.Load("Sprites/_Shadow/", "Animations/Idle", typeof(SsAnimation)) as SsAnimation;
        ZUIView view = this.CreateSpriteShadow(shadow_anim);
        view.AlignmentCenterBottom();
        view.AnchorCenter();
        view.SetSize(tSizeX, tSizeY);
        view.SetScale(tScaleX, tScaleY);
    }

    /**
     *  @brief  destroy
     *  @date   2012/03/XX
     *****************************************************************************/
    public void Destroy() {
        this.root.DestroyImmediate();
    }

    /**
     *  @brief  再生
     *  @param  Vector2 tFrom
     *  @param  Vector2 tTo
     *  @param  float   tTime
     *  @retval IEnumerator
     *****************************************************************************/
    public IEnumerator IE_PlayMoveAnim(Vector2 tFrom, Vector2 tTo, float tTime) {
        // Plays Walk, resets root to the zero location, and adds a Location motion to root's
        // transition. The motion runs from tFrom to tTo over tTime with ease in and out.
        this.PlayAnimation("Walk");

        root.SetLocation(Vector2.zero);

        // setup transition
        ZUITransition tTransition = this.root.transition;

        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>() as ZUIMotion;
        tMotion.location.enabled = true;
        tMotion.location.repeat = 0;
        tMotion.location.start = tFrom;
        tMotion.location.end = tTo;
        tMotion.location.duration = tTime;
        tMotion.location.curve = ZUICurve.EaseInOut;
        tMotion.location.place = ZUIPlace.RelativeAndReplace;

        tTransition.Add("Location", tMotion);

        tTransition.Play("Location");

        // Waits for the same tTime as the motion, then returns to Idle.
        yield return new WaitForSeconds(tTime);
        this.PlayAnimation("Idle");
    }
}
