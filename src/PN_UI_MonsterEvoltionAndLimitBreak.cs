/*
 * Plays the result sequence shown when a monster is powered up: a light flash, optional success
 * text, limit-break and evolution animations, then the detail panes. Create stores the mode flags,
 * builds a root view, an optional skip button, before and after detail panes and one shared SSA
 * view, and loads every animation. Loop is a coroutine to be started after Create. It slides the
 * icon in, flashes it and plays the enabled SSAs. It then moves the icon back to its pane slot,
 * brings in the details and, in slide-in mode, waits for a next button. Its waits check isSkip,
 * which jumps transitions to their end or runs SSAs at speed 1000, and IsFinish turns true only at
 * Loop's last step.
 */
using UnityEngine;
using System.Collections;

public class PN_UI_MonsterEvoltionAndLimitBreak
{
    private const float TEXT_IMAGE_SCALE_TIME = 0.3f;
    private const float TEXT_IMAGE_SRIDE_IN_TIME = 0.3f;
    private const float TEXT_IMAGE_WAIT_TIME = 0.5f;

    private ZUIView mRoot;
    private SsAnimation mCircleLight;
    private SsAnimation mLineLight;
    private ZUIImage mMonsterIcon;
    private PN_UI_MonsterDetailsPane mAfterDetail;
    private PN_UI_MonsterDetailsPane mBeforeDetail;
    private ZUIAtlas mAtlas;
    private bool isFinish = false;
    public bool IsFinish {
        get {
            return isFinish;
        }
    }
    /// <summary>
    /// The before pane's icon location, saved before the icon is moved; it is the end point of the
    /// icon's return motion.
    /// </summary>
    private Vector2 mIconPos;
    /// <summary>
    /// Off-screen start for slide-in mode: half the parent width plus 200, so a parent 640 wide
    /// gives x = 520.
    /// </summary>
    private Vector2 mSridePos;
    private bool isSrideIn;
    private bool isLimitBreak;
    private bool isEvolution;
    private SsAnimation mLimitBreakSsa;
    private SsAnimation mEvoltionSsa;
    private SsAnimation mSaidaiLevelUpSsa;
    private SsAnimation mGreatSucces;
    private SsAnimation mSucces;
    private ZUIView mSsaView;
    private SsSprite mssSprite;
    private bool mSkip;
    /// <summary>
    /// 2 selects the great-success text, any other positive value selects the success text, and 0
    /// or less shows no text.
    /// </summary>
    private int isGreatSuccess;

    //リザルトのその他をスキップできるフラグ
    private bool isSkip {
        get {
            // True when Create received tSkip, when no skip button exists, or once the button is
            // clicked; because the button is created only when tSkip is false, passing tSkip makes
            // every wait in Loop skip.
            return mSkip || mSkipButton == null || mSkipButton.isClicked;
        }
    }

    //スキップボタン
    private PN_Battle_ResultSkipButton mSkipButton;

    public void Create(ZUIView tParent, float tDepth, ZUIImage tMonsterIconImage, 
                       PN_P_MonsterData mAfterMonster, PN_P_MonsterData tBeforeMonster, ZUIAtlas tAtlas,
                       bool tSrideIn, bool tLimitBreak, bool tEvolution, int tGreatSucces, bool tSkip) {
        mSkip = tSkip;
        isGreatSuccess = tGreatSucces;
        isSrideIn = tSrideIn;
        isLimitBreak = tLimitBreak;
        isEvolution = tEvolution;
        mAtlas = tAtlas;

        // ルート
        mRoot = tParent.AddView<ZUIView>("PN_UI_MonsterEvoltionAndLimitBreak Root");
        mRoot.SetSize(tParent.GetSize());
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetDepth(tDepth);

        //スキップボタン
        if (!tSkip) {
            // The skip button exists only when skipping is not forced; isSkip treats its absence
            // as a skip.
            mSkipButton = mRoot.AddView<PN_Battle_ResultSkipButton>("SkipButton");
            mSkipButton.Initialize();
        }

        // モンスター詳細ペインを作成
        mBeforeDetail = new PN_UI_MonsterDetailsPane();
        // The before pane gets the before monster for both arguments, while the after pane below
        // is given the before/after pair; both start fully transparent.
        mBeforeDetail.CreateTEResultDetal(mRoot, tBeforeMonster, tBeforeMonster);
        mBeforeDetail.detailpane.root.SetAlpha(0.0f);
        mBeforeDetail.stateiconRoot.SetAlpha(0.0f);

        mAfterDetail = new PN_UI_MonsterDetailsPane();
        mAfterDetail.CreateTEResultDetal(mRoot, tBeforeMonster, mAfterMonster);
        mAfterDetail.detailpane.root.SetAlpha(0.0f);
        mAfterDetail.stateiconRoot.SetAlpha(0.0f);
        mAfterDetail.detailpane.root.SetDepth(-10.0f);
        // The after pane's icon stays hidden until the evolution step swaps it in.
        mAfterDetail.stateIcon.SetActive(false);

        // The location is read before the icon is realigned and moved, so the return motion can
        // bring it back to its pane slot.
        mIconPos =  mBeforeDetail.stateIcon.GetLocation();
        // From here the before pane's icon is the one Loop animates, until the evolution step
        // replaces it.
        mMonsterIcon = mBeforeDetail.stateIcon;
        mMonsterIcon.AlignmentCenter();
        mMonsterIcon.AnchorCenter();
        if (isSrideIn) {
            mSridePos = new Vector2(tParent.GetSize().x * 0.5f + 200f, 0.0f);
            // Example: with a parent 640 wide the icon starts at (520, 0), and Loop's first motion
            // moves it by -520 to x = 0.
            mMonsterIcon.SetLocation(mSridePos);
        } else if (tMonsterIconImage != null) {
            // Without slide-in the icon starts at the given image's location; if that image is
            // also null, it keeps its pane location.
            mMonsterIcon.SetLocation(tMonsterIconImage.GetLocation());
        }

        mBeforeDetail.root.interaction.enabled = true;    // タップ反応領域の親(値は常にtrue)。
        mBeforeDetail.root.interaction.throwToParent = true;    //タップを親に投げるか。
        mAfterDetail.root.interaction.enabled = true;    // タップ反応領域の親(値は常にtrue)。
        mAfterDetail.root.interaction.throwToParent = true;    //タップを親に投げるか。
        mRoot.interaction.enabled = true;    // タップ反応領域の親(値は常にtrue)。
        mRoot.interaction.throwToParent = false;    //タップを親に投げるか。

        // 光のアニメーション作成
        mCircleLight = PN_Resources.Load("Sprites/light/", "Animations/Idle", typeof(SsAnimation)) as SsAnimation;
        mLineLight = PN_Resources.Load("Sprites/light/", "Animations/light_02", typeof(SsAnimation)) as SsAnimation;

        // Cleared here and set at the end of Loop, so IsFinish stays false until Loop has
        // finished.
        isFinish = false;

        //各Ssaのの準備
        mSsaView = mRoot.AddView<ZUIView>("ssa root");
        mSsaView.AlignmentCenter();
        mSsaView.AnchorCenter();
        mSsaView.SetSize(40.0f, 40.0f);
        mSsaView.SetDepth(-100.0f);
        mSsaView.SetLocation(0, 240.0f);

        // Divides 2 by the icon's x scale, so an icon scale of 0.5 gives this view a scale of 4.
        mSsaView.SetScale(2.0f / mMonsterIcon.scale.x);
        // This single sprite plays the limit-break, evolution and max-level-up animations in turn;
        // each one is chosen by assigning Animation before Play.
        mssSprite = mSsaView.AddComponent<SsSprite>();

        mLimitBreakSsa = PN_Resources.Load("Animation/Direction/Text", "text_txt_runkup_ssa", typeof(SsAnimation)) as SsAnimation;
        mEvoltionSsa = PN_Resources.Load("Animation/Direction/Text", "text_txt_monster_shinka_ssa", typeof(SsAnimation)) as SsAnimation;
        mSaidaiLevelUpSsa = PN_Resources.Load("Animation/Direction/Text", "text_txt_saidai_levelup_ssa", typeof(SsAnimation)) as SsAnimation;
        mGreatSucces = LoadSSA("Animation/Direction/Text", "text_txt_daiseikou_ssa");
        mSucces = LoadSSA("Animation/Direction/Text", "text_txt_seikou_ssa");
    }

    /// <summary>
    /// Loads from PN_Resources and casts to SsAnimation; it yields null when the asset is not an
    /// SsAnimation.
    /// </summary>
    private SsAnimation LoadSSA(string tPath, string tFile) {
        return PN_Resources.Load(tPath, tFile, typeof(SsAnimation)) as SsAnimation;
    }


    /// <summary>
    /// 表示を消す
    /// </summary>
    public void Destroy() {
         mRoot.Destroy();
    }
    
    public void WindowIn() {
    }

    /// <summary>
    /// Adds a centered child view at tPos with the given depth and returns a bare SsSprite; the
    /// caller must assign an Animation and call Play.
    /// </summary>
    private SsSprite AddSsSpriteView(ZUIView tDest, float tDepth, Vector2 tPos) {
        ZUIView tLightView = tDest.AddView<ZUIView>();
        tLightView.SetDepth(tDepth);
        tLightView.AlignmentCenter();
        tLightView.AnchorCenter();
        tLightView.SetLocation(tPos);
        return tLightView.gameObject.AddComponent<SsSprite>();
    }

    /// <summary>
    /// ウインドウを表示し続けるループ
    /// </summary>
    public IEnumerator Loop() {

        //フレア演出のスライドイン
        ZUIMotion tMotion;
        // The slide-in motion is relative, with start zero and end -mSridePos.x, so an icon placed
        // at (520, 0) by Create ends at (0, 0) after 0.2 s.
        if (isSrideIn) {
            tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
            tMotion.location.enabled = true;
            tMotion.location.start = Vector2.zero;
            tMotion.location.end = new Vector2(-mSridePos.x, 0);
            tMotion.location.duration = 0.2f;
            tMotion.location.place = ZUIPlace.RelativeAndReplace;
            mMonsterIcon.transition.Play(tMotion);
            
            // This loop, used again below, waits for the transition each frame, and once isSkip is
            // true it jumps the transition to its final state.
            while (mMonsterIcon.transition.isPlaying) {
                if (isSkip) {
                    mMonsterIcon.transition.SkipToLast();
                }
                yield return null;
            }
        }

        //フレア演出begin
        SsSprite tCircleLightssp = AddSsSpriteView(mMonsterIcon, 0.15f, Vector2.zero);
        tCircleLightssp.Animation = mCircleLight;
        tCircleLightssp.Play();

        SsSprite tLineLightssp = AddSsSpriteView(mMonsterIcon, 0.1f, Vector2.zero);
        tLineLightssp.Animation = mLineLight;
        tLineLightssp.Play();
        // With the Interpolation operation and a white color, the lerp motion below raises the
        // icon's lerp from 0 to 1 over 1.5 s.
        mMonsterIcon.SetOperation(ZUIRenderer.ZUIOperation.Interpolation);
        mMonsterIcon.SetColor(0xffffffff);
        tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.delay = 0.0f;
        tMotion.duration = 1.5f;
        tMotion.repeat = 0;
        tMotion.lerp.enabled = true;
        tMotion.lerp.start = 0.0f;
        tMotion.lerp.end = 1.0f;
        mMonsterIcon.transition.Play(tMotion);
        while (mMonsterIcon.transition.isPlaying) {
            if (isSkip) {
                mMonsterIcon.transition.SkipToLast();
            }
            yield return null;
        }

        // One more frame passes before the particle step.
        yield return null;

        // When skipping, the particle and its 1.2 s wait are left out altogether; the particle
        // removes itself after 1.3 s.
        if (!isSkip) {
            ZUIParticle tParticle = mMonsterIcon.AddView<ZUIParticle>();
            tParticle.AlignmentCenter();
            tParticle.AnchorCenter();
            tParticle.SetDepth(0.5f);
            GameObject tPrefab = Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/mission_particle", typeof(GameObject)) as GameObject;
            tParticle.SetParticleObject(tPrefab);
            PN_UI_AutoDestroy tAutoDestroy = tParticle.gameObject.AddComponent<PN_UI_AutoDestroy>();
            tAutoDestroy.time = 1.3f;

            yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(1.2f, mSkipButton));
        }
        
        //フレア演出end
        mMonsterIcon.SetOperation(ZUIRenderer.ZUIOperation.Interpolation);
        mMonsterIcon.SetColor(0xffffffff);
        tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.delay = 0.0f;
        tMotion.duration = 0.3f;
        tMotion.repeat = 0;
        tMotion.lerp.enabled = true;
        // Reverses the flash, lerp going from 1 back to 0 with a 0.3 s duration.
        tMotion.lerp.start = 1.0f;
        tMotion.lerp.end = 0.0f;
        mMonsterIcon.transition.Play(tMotion);
        while (mMonsterIcon.transition.isPlaying) {
            if (isSkip) {
                mMonsterIcon.transition.SkipToLast();
            }
            Debug.Log("skip leap");
            mMonsterIcon.transition.Stop();
            mMonsterIcon.lerp = 0;
            yield return null;
            break;
        }
        yield return null;

        // Example: a value of 2 plays the great-success text, 1 plays the success text, and 0
        // skips this block.
        if (isGreatSuccess > 0) {

            Vector2 tPos = new Vector2(0.0f, 132.0f);
            // The text sits 132 units above the icon center at depth -10, as a child of the icon.
            SsSprite tGSssp = AddSsSpriteView(mMonsterIcon, -10.0f, tPos);
            if (isGreatSuccess == 2) {
                tGSssp.Animation = mGreatSucces;
            } else {
                tGSssp.Animation = mSucces;
            }
            tGSssp.PlayCount = 1;
            tGSssp.Play();

            while (tGSssp.IsPlaying()) {
                if (isSkip) {
                    // Skipping does not stop the text; it raises the speed to 1000 so the single
                    // pass ends almost at once.
                    tGSssp.Speed = 1000.0f;
                }
                yield return null;
            }

            // After a short 0.1 s hold, the text sprite's object is destroyed.
            yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.1f, mSkipButton));

            Object.Destroy(tGSssp.gameObject);
        }

        //元にもどす
        mMonsterIcon.SetOperation(ZUIRenderer.ZUIOperation.Multiplication);
        yield return null;
        //モンスター突破演出
        if (isLimitBreak) {
            // PlayCount 1 lets IsPlaying turn false after one pass, which ends the wait loop
            // below.
            mSsaView.SetActive(true);
            PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Rebirth);
            PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Limit_break);
            Debug.Log("limit break ssa ");
            mssSprite.Animation = mLimitBreakSsa;
            mssSprite.PlayCount = 1;
            mssSprite.Play();

            while (mssSprite.IsPlaying()) {
                if (isSkip) {
                    mssSprite.Speed = 1000.0f;
                }
                yield return null;
            }
            // The shared view is hidden again so the evolution or max-level-up step can reuse it.
            mSsaView.SetActive(false);
            yield return null;
        }

        //モンスター進化
        if (isEvolution) {
            mSsaView.SetActive(true);
            PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Rebirth);
            PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Evolution);
            Debug.Log("evori ssa");
            mssSprite.Animation = mEvoltionSsa;
            mssSprite.PlayCount = 1;
            mssSprite.Play();
            // The after icon is placed where the current icon is and shown, then the two pane
            // icons run their swap motions.
            mAfterDetail.stateIcon.SetLocation(mMonsterIcon.GetLocation());
            mAfterDetail.stateIcon.SetActive(true);
            
            // アイコンを進化後のアイコンに入れ替える
            mAfterDetail.MonsterIconMotion(true);
            mBeforeDetail.MonsterIconMotion(false);
            // From here mMonsterIcon is the after icon, so the return motion and the later
            // transitions act on it.
            mMonsterIcon = mAfterDetail.stateIcon;
            // When skipping, there is no wait; the speed is raised, and the view is hidden on the
            // next line.
            if (isSkip) {
                mssSprite.Speed = 1000.0f;
            } else {
                yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.8f, mSkipButton));
            }
            mSsaView.SetActive(false);

            // Loop waits until the one-off evolution tutorial window coroutine has finished.
            yield return mRoot.StartCoroutine(PN_OneOffTutorialManager.Instance.IE_OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.MONSTER_EVOLUTION));
        }

        // The light sprites are destroyed here, whether or not the before icon is still shown.
        Object.Destroy(tCircleLightssp.gameObject);
        Object.Destroy(tLineLightssp.gameObject);

        //モンスターの星入場開始
        if (isSkip) {
            yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.3f, mSkipButton));
        }

        tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.location.enabled = true;
        tMotion.location.start = Vector2.zero;
        // The motion is relative from zero to mIconPos, so an icon at (0, 0) returns exactly to
        // the location saved in Create.
        tMotion.location.end = mIconPos;
        tMotion.location.duration = 0.2f;
        tMotion.location.place = ZUIPlace.RelativeAndReplace;
        mMonsterIcon.transition.Play(tMotion);
        
        mAfterDetail.stateiconRoot.SetAlpha(1.0f);
        PN_Motion.FadeIn(mAfterDetail.stateiconRoot, 0);

        //ディテール入場
        if (isEvolution) {
            mAfterDetail.WindowInDetailOnry();
        } else if (isLimitBreak) {
            mAfterDetail.WindowInDetailAndStateIcons();
        } else {
            mBeforeDetail.WindowInDetailAndStateIcons();
        }
            
        while (mMonsterIcon.transition.isPlaying) {
            if (isSkip) {
                mMonsterIcon.transition.SkipToLast();
                // A skip also jumps the after pane's state-icon fade to its end.
                mAfterDetail.stateiconRoot.transition.SkipToLast();
            }
            yield return null;
        }
        yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.2f, mSkipButton));

        //進化演出のみだったらSSAでBreakDomnだけだすため
        if (isEvolution) {
            // An evolution holds for a further 1.0 s, which is skip-aware.
            yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(1.0f, mSkipButton));
        }

        //サイダイレベルアップ演出
        if (isLimitBreak) {
            // The max-level-up text plays only for a limit break and reuses the shared sprite and
            // view.
            mSsaView.SetActive(true);
            PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Rebirth);
            mssSprite.Animation = mSaidaiLevelUpSsa;
            mssSprite.PlayCount = 1;
            mssSprite.Play();

            while (mssSprite.IsPlaying()) {
                if (isSkip) {
                    mssSprite.Speed = 1000.0f;
                }
                yield return null;
            }
            mSsaView.SetActive(false);
        }


        if (isEvolution)
        {
            mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_CheckOneOffTutorial(eTutorialMenuType.Evolution));
            mRoot.interaction.enabled = true;           // タップ反応領域の親(値は常にtrue)。
            mRoot.interaction.throwToParent = false;    //タップを親に投げるか。
            // In evolution mode Loop waits for a press on the root, checked once per frame, and
            // isSkip does not end this wait.
            while (true)
            {
                yield return null;
                if (mRoot.interaction.isPress)
                {
                    break;
                }
            }
        }

        //スライドアウト
        if (isSrideIn) {

            // In slide-in mode the skip button is hidden, a next button is added, and Loop waits
            // for that button to be clicked.
            if (mSkipButton != null) {
                mSkipButton.HideAnimation();
            }

            PN_Battle_ResultNextButton tButton = mRoot.AddView<PN_Battle_ResultNextButton>();
            tButton.Initialize();

            if (!isEvolution) {
                PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.AUTO_FUSION);
            }

            while (!tButton.isClicked) {

                yield return null;
            }

            mAfterDetail.WindowOut();
            if (isEvolution) {
                // After an evolution the before pane is simply deactivated, because its icon was
                // already swapped out; otherwise it runs WindowOut.
                mBeforeDetail.root.SetActive(false);
            } else {
                mBeforeDetail.WindowOut();
            }
            // Gives the window-out motions 0.1 s before the finish flag is set.
            yield return new WaitForSeconds(0.10f);
        }

        // Set last, so IsFinish is true only after every step above has finished.
        isFinish = true;
        Debug.Log("Evol And LimtBreak Finish!");
    }

    /// <summary>
    /// Returns null and creates no view when mAtlas is null.
    /// </summary>
    protected ZUIImage CreateAtlasForTextImage(ZUIView tParent, string tAtlasName, Vector2 tPos, float tDepth, float tScale) {
        // アトラスがない場合は表示しない。
        if (mAtlas == null) return null;

        // アトラス画像表示。
        ZUIImage tTextImage = tParent.AddView<ZUIImage>("AtlasTextImage_" + tAtlasName);
        tTextImage.SetAtlas(mAtlas, tAtlasName, true);
        tTextImage.SetLocation(tPos);
        tTextImage.AlignmentCenter();
        tTextImage.AnchorCenter();
        tTextImage.SetDepth(tDepth);
        tTextImage.SetScale(tScale);

        return tTextImage;
    }

    /// <summary>
    /// Slides the new text image from tStartPos to zero, relative to tPos, over tTime with
    /// EaseInOutExpo.
    /// </summary>
    protected ZUIImage CreateAtlasTextImageSrideIn(ZUIView tParent, string tAtlasName, Vector2 tPos, float tDepth, float tScale, Vector2 tStartPos, float tTime) {
        // アトラス画像表示。
        ZUIImage tTextImage = CreateAtlasForTextImage(tParent, tAtlasName, tPos, tDepth, tScale);

        // スライドインして止まるモーションを作る
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.location.enabled = true;
        tMotion.location.duration = tTime;
        tMotion.location.start = tStartPos;
        tMotion.location.end = Vector2.zero;
        tMotion.location.curve = ZUICurve.EaseInOutExpo;
        tMotion.location.place = ZUIPlace.RelativeAndReplace;
        tTextImage.transition.Play(tMotion);
        return tTextImage;
    }

    /// <summary>
    /// Scales the text from 0 to 1 over tTime with an elastic curve; the scale is absolute, so the
    /// tScale set by the helper is replaced.
    /// </summary>
    protected ZUIImage CreateAtlasTextImageScaleIn(ZUIView tParent, string tAtlasName, Vector2 tPos, float tDepth, float tScale, float tTime) {
        // アトラス画像表示。
        ZUIImage tTextImage = CreateAtlasForTextImage(tParent, tAtlasName, tPos , tDepth, tScale);

        // 出てくるモーションを作る
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.scale.enabled = true;
        tMotion.scale.delay = 0.0f;
        tMotion.scale.duration = tTime;
        tMotion.scale.start = new Vector2(0.0f, 0.0f);
        tMotion.scale.end = new Vector2(1.0f, 1.0f);
        tMotion.scale.curve = ZUICurve.EaseOutElastic;
        tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
        tTextImage.transition.Play(tMotion);

        // モーションが終わったら効果音を流す
        tTextImage.transition.SetOnFinishDelegate(OnScaleInFinish);

        return tTextImage;
    }

    /// <summary>
    /// Runs when the scale-in transition ends and plays the Display sound effect.
    /// </summary>
    private void OnScaleInFinish(ZUITransition t) {
        // 進化時のpopup音を鳴らす
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Display);
    }
}
