/*
 * Runs the campaign screen, where the player picks an area and then a stage, as a small state
 * machine. `SwitchState` calls the leave handler for the old state, records it as the previous
 * state and then runs the enter handler for the new one. Most states start a coroutine on the
 * scene manager, and that coroutine calls `SwitchState` again when it finishes. A first visit runs
 * Prepare, LoadArea, FadeIn and StartStagePage in that order, then possibly the unlock animations,
 * and ends in ActiveStagePage, where input is accepted. Changing area runs FadeOutByNewArea,
 * LoadArea and FadeInByNewArea, and leaving the screen runs FadeOut or SpecialFadeOut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PN_Scene_0200_Campaign : PN_SceneController
{
    enum eAreaAndStageState
    {
        Prepare,
        LoadArea,
        AutoFlashED,
        AutoFlashOP,
        ManualFlashGameOP,
        CheckNewOpening,
        FadeIn,
        FadeInByNewArea,
        StartStagePage,
        ActiveStagePage,
        PlayUnlockStageAnim,
        PlayUnlockAreaAnim,
        ActiveQuestSelect,
        FadeOut,
        SpecialFadeOut,
        FadeOutByNewArea,
    }

    private eAreaAndStageState mCurrentState;
    private eAreaAndStageState mPrevState;
    private ZUIView mAreaRoot;

    private PN_UI_Money mMoney;
    private PN_UI_Lapis mLapis;
    private PN_UI_APAndBP mAPAndBP;

    private PN_Button mNewStageButton;
    private PN_Button mBackButton;

    /// <summary>
    /// Static, so a pending target scene outlives this controller instance; Non means no scene
    /// change is pending.
    /// </summary>
    private static PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
    public static PN_SceneManager.SCENE NextScene { set { mNextScene = value; } }
    /// <summary>
    /// Set from outside; `OnUpdate` acts on it only while a target scene has been set, and it stays
    /// true until then.
    /// </summary>
    public static bool CustomDlgClose = false;

    /// <summary>
    /// Read-only check; it compares saved ids and writes nothing. `PlayerPrefs.GetInt` returns 0
    /// for a missing key, so with no saved unlock id any newest area above 1 plays. Example: newest
    /// area 3 with saved id 2 gives true; with saved id 3 the check falls through to the
    /// cleared-area test.
    /// </summary>
    public bool unlockAreaAnimPlay
    {
        get
        {
            // 未開放エリアが存在しない場合（全てのエリアが開放済み）
            int newAreaId = PN_P_AreaData.GetNewAreaId();
            if (newAreaId == 1)
            {
                return false;
            }

            // 最新開放のエリアを少なくともまだ一度も通常再生していない場合はプレイ
            int animPlayedAreaId = PlayerPrefs.GetInt("UNLOCK_AREA_ANIM_ID_KEY");
            if (animPlayedAreaId < newAreaId)
            {
                return true;
            }

            // 最古の未クリアエリアが存在しない場合はスルー
            var targetAreaData = PN_P_AreaData.GetLastClearAreaData();
            if (targetAreaData == null)
            {
                return false;
            }

            // クリアしたエリアを少なくともまだ一度も通常再生していない場合はプレイ
            animPlayedAreaId = PlayerPrefs.GetInt("CLEAR_AREA_ANIM_ID_KEY");
            if (animPlayedAreaId < targetAreaData.masterId)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Checks the cleared stage first, then the newest unlocked stage. Unlike the area check, the
    /// unlock test uses equality. Example: newest stage 5 with saved unlock id 4 gives true, and
    /// saved id 5 gives false. A missing unlock key also gives true.
    /// </summary>
    public bool unlockStageAnimPlay
    {
        get
        {
            bool result = false;

            // 最古の未クリアステージ
            var targetStageData = PN_P_StageData.GetLastClearStageData();
            if (targetStageData == null)
            {
                result = false;
            }
            else
            {
                if (PlayerPrefs.HasKey("CLEAR_STAGE_ANIM_ID_KEY") == true)
                {
                    // クリアしたステージを少なくともまだ一度も通常再生していない場合はプレイ
                    int clearStageId = PlayerPrefs.GetInt("CLEAR_STAGE_ANIM_ID_KEY");
                    // This comparison matches the area and movie checks: it plays when the saved
                    // id is less than the target stage id.
                    result = clearStageId < targetStageData.masterId;
                }
                else
                {
                    // ACアップデートで初期化されていない場合
                    result = true;
                }

            }

            if (result == true) { return true; }

            // 最新開放のステージを少なくともまだ一度も通常再生していない場合はプレイ
            int newStageId = PN_P_StageData.GetNewStageId();

            if (newStageId == 1)
            {
                return false;
            }

            if (PlayerPrefs.HasKey("UNLOCK_STAGE_ANIM_ID_KEY") == true)
            {
                int unlockStageId = PlayerPrefs.GetInt("UNLOCK_STAGE_ANIM_ID_KEY");
                if (unlockStageId == newStageId)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public PN_P_AreaData areaData { get { return mAreaData; } }

    private PN_P_AreaData mAreaData;
    private PN_P_StageData mStageData;

    private ZUILabel mAreaNameLabel;
    private ZUIView mAreaNameBase;

    private PN_AreaBackground mAreaBackground;
    private ZUIView mAreaView;
    private PN_Campaign_StageView mStageView;

    private PN_QuestSelect mQuestSelect;

    private PN_UI_AreaList mAreaSlideMenu;

    private bool mNewStageButtonClicked;
    //---------------------------------------------------

    private bool mVisibleMenuBar = true;
    /// <summary>
    /// Input is accepted only in ActiveStagePage. The quest list, animations, movies and fades all
    /// block presses and clicks here unless `inputForceBlock` is cleared and the state is back to
    /// ActiveStagePage.
    /// </summary>
    public bool isInputEnabled { get { return (mCurrentState == eAreaAndStageState.ActiveStagePage && inputForceBlock == false); } }
    public bool inputForceBlock = false;

    private Vector3 mPointBase0;
    private Vector3 mPointBase1;
    private float mLocationBaseX;

    protected override void OnAwake()
    {
        // `mCurrentState` starts at its default value Prepare, so this first switch leaves Prepare
        // (which has no leave action) and enters it again.
        SwitchState(eAreaAndStageState.Prepare);
    }

    /// <summary>
    /// `mCurrentState` is assigned before `OnEnterState`, so enter handlers already see the new
    /// state. This lets the ActiveStagePage branch call `OnStageButtonClicked`, which checks
    /// `isInputEnabled`. When an enter handler switches again, as StartStagePage does, `mPrevState`
    /// ends up as that intermediate state.
    /// </summary>
    private void SwitchState(eAreaAndStageState tNewState)
    {
        OnLeaveState(mCurrentState);
        mPrevState = mCurrentState;
        mCurrentState = tNewState;
        OnEnterState(tNewState);
    }

    protected override void OnUpdate()
    {
        // Refreshes the currency and AP/BP displays every frame once `Prepare` has created them.
        if (mAPAndBP != null) { mAPAndBP.UpdateView(false); }
        if (mMoney != null) { mMoney.UpdateMoney(); }
        if (mLapis != null) { mLapis.UpdateLapis(); }
        if (CustomDlgClose)
        {
            // `GoToNextScene` switches to a fade-out state, and the flag is cleared only after a
            // scene change has actually been started.
            if (mNextScene != PN_SceneManager.SCENE.Non)
            {
                GoToNextScene(mNextScene);
                CustomDlgClose = false;
            }
        }
    }

    private void OnEnterState(eAreaAndStageState tNewState)
    {
        switch (tNewState)
        {
            case eAreaAndStageState.Prepare:
                Prepare();
                break;

            case eAreaAndStageState.LoadArea:
                // On the first load `mAreaData` is still null; on later loads the area list menu
                // is closed before the area is rebuilt.
                if (mAreaData != null) { mAreaSlideMenu.CloseMenu(); }
                // Started on this controller rather than on the scene manager like the other state
                // coroutines.
                StartCoroutine(IE_LoadArea());
                break;

            case eAreaAndStageState.AutoFlashED:
                var targetAreaData = PN_P_AreaData.GetLastClearAreaData();
                // The cleared area's id is saved before the ending movie starts, so
                // `CanAutoNewEDPlayed` reports false for the same area afterwards.
                PlayerPrefs.SetInt("ED_PLAYED_AREA_ID_KEY", targetAreaData.masterId);
                PN_SceneManager.GetInstance().StartCoroutine(IE_PlayAutoEndFlash(targetAreaData.ed_flash_file_name));
                break;

            case eAreaAndStageState.AutoFlashOP:
                // Stores the chosen stage's id under the OP key before playing. Example: saved 4
                // and stage 5 plays the movie and saves 5, so stage 5 will not play it again.
                PlayerPrefs.SetInt("OP_PLAYED_AREA_ID_KEY", mStageData.masterId);
                PN_SceneManager.GetInstance().StartCoroutine(IE_PlayAutoOpFlash(mStageData.op_flash_file_name));
                break;

            case eAreaAndStageState.ManualFlashGameOP:
                PN_SceneManager.GetInstance().StartCoroutine(IE_PlayManualGameOpFlash());
                break;

            // The FadeIn state uses the special fade-in; FadeInByNewArea uses the plain one.
            case eAreaAndStageState.FadeIn:
                PN_SceneManager.GetInstance().StartCoroutine(IE_SpecialFadeIn());
                break;

            case eAreaAndStageState.FadeInByNewArea:
                PN_SceneManager.GetInstance().StartCoroutine(IE_FadeIn());
                break;

            case eAreaAndStageState.StartStagePage:
                // Stage unlock playback leads on to the area unlock check. If no stage animation
                // is pending, the page goes straight to ActiveStagePage without checking for an
                // area animation.
                if (unlockStageAnimPlay == true)
                {
                    SwitchState(eAreaAndStageState.PlayUnlockStageAnim);
                }
                else
                {
                    SwitchState(eAreaAndStageState.ActiveStagePage);
                }
                break;

            case eAreaAndStageState.ActiveStagePage:
                {
                    // After a reload, a pending quest view takes priority. The newest-stage flag
                    // is followed only when `CheckUnlockAnimMode` has cleared `questViewOpen` so
                    // the unlock animations could play first.
                    if (PN_Work.questViewOpen == true)
                    {
                        SwitchState(eAreaAndStageState.ActiveQuestSelect);
                    }
                    else if (mNewStageButtonClicked == true)
                    {
                        OnStageButtonClicked(PN_P_StageData.GetNewStageId());
                    }
                    else
                    {
                        // Runs only when the page settles with nothing else queued: one-time
                        // unlock notices, the stage tutorial, the review prompt and unlock
                        // windows.
                        CheckUnlockInfomation();
                        PN_TutorialManager.Instance.CheckMenuTutorial(eTutorialMenuType.Stage);
                        PN_SceneManager.GetInstance().StartCoroutine(PN_UI_APIReview.IE_CheckAPIReviewWindow(true));
                        PN_UnlockWindowFactory.CheckUnlockWindow();
                    }
                }
                break;

            case eAreaAndStageState.PlayUnlockStageAnim:
                PN_SceneManager.GetInstance().StartCoroutine(IE_PlayUnlockStageAnim());
                break;

            case eAreaAndStageState.PlayUnlockAreaAnim:
                PN_SceneManager.GetInstance().StartCoroutine(IE_PlayUnlockAreaAnim());
                break;

            case eAreaAndStageState.ActiveQuestSelect:
                // Both pending requests are consumed here so the quest list is not reopened on the
                // next return to ActiveStagePage. If `IE_LoadArea` already opened the list,
                // `OpenQuestSelect` only hides the menu bar.
                mNewStageButtonClicked = false;
                PN_Work.questViewOpen = false;
                OpenQuestSelect(false);
                PN_SceneManager.GetInstance().StartCoroutine(PN_UI_APIReview.IE_CheckAPIReviewWindow(false));
                break;

            case eAreaAndStageState.FadeOut:
                PN_SceneManager.GetInstance().StartCoroutine(IE_ChangeScene(false));
                break;

            case eAreaAndStageState.FadeOutByNewArea:
                PN_SceneManager.GetInstance().StartCoroutine(IE_FadeOutByNewArea());
                break;

            case eAreaAndStageState.SpecialFadeOut:
                PN_SceneManager.GetInstance().StartCoroutine(IE_ChangeScene(true));
                break;
        }
    }

    private void OnLeaveState(eAreaAndStageState tOldState)
    {
        switch (tOldState)
        {
            // Leaving the quest list in any way drops the reference and slides the menu bar back
            // in.
            case eAreaAndStageState.ActiveQuestSelect:
                CloseQuestSelect();
                break;
        }
    }

    /// <summary>
    /// Creates at most one quest list; while one exists, later calls only hide the menu bar.
    /// `OnCloseQuestMenuDelegate` is passed as the close callback.
    /// </summary>
    private void OpenQuestSelect(bool tAppearAnimCancel)
    {
        VisibleMenuBarAndButton(false);
        if (mQuestSelect == null)
        {
            mQuestSelect = new PN_QuestSelect(this, mRoot, tAppearAnimCancel, OnCloseQuestMenuDelegate);
        }
    }
    private void CloseQuestSelect()
    {
        mQuestSelect = null;
        VisibleMenuBarAndButton(true);
    }

    private void Prepare()
    {
        // A quest detail that was open on the previous visit reopens the quest list once the area
        // has loaded.
        if (PN_Work.questDetailOpen)
        {
            PN_Work.questViewOpen = true;
        }

        //---------------------------
        mPlayScreen = PN_SceneManager.GetPlayScreen();

        mRoot = mPlayScreen.AddView<ZUIView>("Root");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.GetSize());

        ZUIInteraction interaction = mRoot.interaction;
        interaction.SetOnPressDelegate(OnPress);

        //----------------------------------
        mAreaSlideMenu = new PN_UI_AreaList();
        // The same callback is given to `Create` and to `InitCampaignData`.
        mAreaSlideMenu.Create(mRoot, 50, OnSlideMenuDelegate);
        mAreaSlideMenu.InitCampaignData(this, OnSlideMenuDelegate);
        mAreaSlideMenu.SetMenuBoardStyle(-178, 266, new Vector2(1200, 534));
        mAreaSlideMenu.isSlideAnimEnable = true;

        {
            // 画面左上のエリア名
            mAreaNameBase = mRoot.AddView<ZUIView>("Area Name Base");
            mAreaNameBase.AlignmentLeftTop();
            mAreaNameBase.AnchorLeftTop();
            mAreaNameBase.SetDepth(-10);

            ZUIImage back = mAreaNameBase.AddView<ZUIImage>("Area Name Back");
            back.AlignmentRightTop();
            back.AnchorLeftTop();
            back.SetLocation(20, 15);
            back.SetDepth(0);
            back.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Value_Base", typeof(Texture2D)) as Texture2D);
            back.SetBorder(14, 14, 0, 0);
            back.SetSize(400, 44);
            back.SetIdentity("Player Name");

            ZUILabel label = back.AddView<ZUILabel>("Area Name");
            label.AlignmentLeftCenter();
            label.AnchorLeftCenter();
            label.SetLocation(30, 3);
            label.SetFontSize(24);
            label.SetColor(0xfffffee7);
            label.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
            label.SetShadowScale(2, 2);
            label.SetEffectColor(0xff390b00);
            label.SetDepth(-5f);
            mAreaNameLabel = label;

        }

        PN_UI_APAndBP apView = new PN_UI_APAndBP();
        apView.Create(mRoot, -10f);
        mAPAndBP = apView;

        PN_UI_Money money = new PN_UI_Money();
        money.CreateCustom(mRoot, -10f, null);
        mMoney = money;

        PN_UI_Lapis lapis = new PN_UI_Lapis();
        lapis.Create(mRoot, -10f, OnLapisShopDelegate);
        mLapis = lapis;

        PN_Button backButton = mRoot.AddView<PN_Button>("Back_Button_Stage");
        backButton.depth = -10;
        backButton.SetOnClickDelegate(OnClicked);
        backButton.se = PN_SoundADX.Cancel;
        backButton.interaction.throwToParent = false;
        backButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D);
        backButton.AlignmentLeftBottom();
        backButton.AnchorLeftBottom();
        backButton.SetIdentity("Back");
        mBackButton = backButton;
        mBackButton.SetTutorialThresold(eTutorialStatus.ClearFirstBattle);
        backButton.SetColliderScale(1.4f);

        PN_Button button = mRoot.AddView<PN_Button>("New_Stage_Button");
        button.depth = -10;
        button.SetOnClickDelegate(OnClicked);
        button.se = PN_SoundADX.Click;
        button.interaction.throwToParent = false;
        mNewStageButton = button;
        button.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaAndStage", "btn_laststage", typeof(Texture2D)) as Texture2D);
        button.AlignmentRightBottom();
        button.AnchorRightBottom();
        button.SetIdentity("NewStage");
        button.SetColliderScale(1.4f);

        //TowerDifence
        List<PN_M_Event_TowerDefence> eventTDList = PN_CommonUtility.GetCurrentTDEvent();
        // The event image is added only if at least one current tower defence event has category
        // 3.
        if (eventTDList.Count > 0)
        {
            bool showTDEvent = false;

            foreach (var item in eventTDList)
            {
                if (item.category == 3)
                {
                    showTDEvent = true;
                    break;
                }
            }
            if (showTDEvent)
            {
                ZUIImage images = mRoot.AddView<ZUIImage>("TDEventImage");
                images.AnchorLeftTop();
                images.AlignmentLeftTop();
                images.SetLocation(-10, 70);
                images.SetDepth(-10f);
                images.SetTexture(PN_Resources.Load("TextureNew/15.campaign/UI/04_quest_up", "icon_campaign_cquest_up_01", typeof(Texture2D)) as Texture2D);
            }
        }
        PN_GameEventManager.Instance.ShowCampaignUI(mRoot);

        // The screen is built once per scene entry; each area change after this goes through
        // LoadArea only.
        SwitchState(eAreaAndStageState.LoadArea);
    }

    private void CheckUnlockAnimMode()
    {
        // Pending unlock animations cancel a queued quest view, so the area loads without the list
        // covering it and StartStagePage can play the animations.
        if ((unlockAreaAnimPlay == true) || (unlockStageAnimPlay == true))
        {
            PN_Work.questViewOpen = false;
        }
    }

    private IEnumerator IE_LoadArea()
    {
        // A black screen with camera depth 60 covers the old area being destroyed and the new one
        // being built.
        ZUIScreen tBlankScreen = mPlayScreen.AddView<ZUIScreen>();
        tBlankScreen.AlignmentCenter();
        tBlankScreen.AnchorCenter();
        tBlankScreen.SetSize(mPlayScreen.size);
        tBlankScreen.colorFill = true;
        tBlankScreen.SetBackgroundColor(0xff000000);
        tBlankScreen.cameraDepth = 60;


        if (mAreaBackground != null)
        {
            mAreaBackground.Destroy();
            PN_Resources.UnloadUnusedAssets();
        }

        if (mAreaRoot != null)
        {
            mAreaRoot.DestroyImmediate();
        }
        PN_Resources.UnloadUnusedAssets();

        // 次に表示先であるエリアが存在するかを確認し、
        // なければデフォルトに戻す（アドバンス版）
        if (PN_P_AreaData.hash.ContainsKey(PN_Player.currentAreaNo) == false)
        {
            PN_Player.currentAreaNo = 1;
        }

        mAreaData = PN_P_AreaData.hash[PN_Player.currentAreaNo];

        CheckUnlockAnimMode();

        mAreaNameLabel.SetText(mAreaData.name);

        mAreaRoot = mRoot.AddView<ZUIView>("AreaView");
        mAreaRoot.AlignmentCenter();
        mAreaRoot.AnchorCenter();
        mAreaRoot.SetSize(mPlayScreen.GetSize());

        mAreaBackground = new PN_AreaBackground();
        // Waits until the background has finished loading before the area view is parented to it.
        yield return StartCoroutine(mAreaBackground.CreateAsync(mRoot, -1f, mAreaData.image));

        // Without the area's art bundle the background has no root; the area view then hangs on the plain area root.
        ZUIView tParent = mAreaBackground.root ?? mAreaRoot;

        //ここから非同期処理まで
        mAreaView = tParent.AddView<ZUIView>("Area Base");
        mAreaView.AlignmentCenter();
        mAreaView.AnchorCenter();
        mAreaView.SetSize(tParent.size.x, tParent.size.y);
        mAreaView.SetDepth(-10f);
        SetupStageIcon();
        if (PN_Work.questViewOpen) { OpenQuestSelect(true); }
        // One extra frame passes with the cover still up before it is removed and the fade-in
        // starts.
        yield return null;
        tBlankScreen.DestroyImmediate();

        // At this point `mPrevState` is the state that entered LoadArea. An area change
        // (FadeOutByNewArea) gets the plain fade-in, and the first load (Prepare) gets the special
        // one.
        if (mPrevState == eAreaAndStageState.FadeOutByNewArea) { SwitchState(eAreaAndStageState.FadeInByNewArea); }
        else { SwitchState(eAreaAndStageState.FadeIn); }
    }

    private void SetupStageIcon()
    {
        // The stage view is sized to the area view and receives this controller, so it can report
        // stage taps back to it.
        mStageView = mAreaView.AddView<PN_Campaign_StageView>();
        mStageView.AlignmentCenter();
        mStageView.AnchorCenter();
        mStageView.SetSize(mAreaView.GetSize());
        mStageView.Initialize(this);
    }

    public void VisibleMenuBarAndButton(bool flg)
    {
        // Returns early when the requested state is already set, so a repeated call does not slide
        // the elements a second time.
        if (mVisibleMenuBar == flg) { return; }

        mVisibleMenuBar = flg;

        if (flg == true)
        {
            // Each element is slid over 0.4 seconds by 150 units along its own axis; showing and
            // hiding use opposite signs.
            PN_Motion.SlideLocation(mAreaNameBase, Vector2.zero, new Vector2(0, 150), 0.4f, ZUICurve.EaseOut);
            PN_Motion.SlideLocation(mNewStageButton, Vector2.zero, new Vector2(-150, 0), 0.4f, ZUICurve.EaseOut);
            PN_Motion.SlideLocation(mBackButton, Vector2.zero, new Vector2(0, -150), 0.4f, ZUICurve.EaseOut);
            // ここにスライドメニューのやりかた
            PN_Motion.SlideLocation(mAreaSlideMenu.menuBoard, Vector2.zero, new Vector2(0, -150), 0.4f, ZUICurve.EaseOut);
        }
        else
        {
            PN_Motion.SlideLocation(mAreaNameBase, Vector2.zero, new Vector2(0, -150), 0.4f, ZUICurve.EaseOut);
            PN_Motion.SlideLocation(mNewStageButton, Vector2.zero, new Vector2(150, 0), 0.4f, ZUICurve.EaseOut);
            PN_Motion.SlideLocation(mBackButton, Vector2.zero, new Vector2(0, 150), 0.4f, ZUICurve.EaseOut);
            // ここにスライドメニューのやりかた
            PN_Motion.SlideLocation(mAreaSlideMenu.menuBoard, Vector2.zero, new Vector2(0, 150), 0.4f, ZUICurve.EaseOut);
        }
    }

    //--------------------------------

    private bool CanAutoNewEDPlayed
    {
        get
        {
            // 最古の未クリアエリアが存在しない場合はスルー
            var targetAreaData = PN_P_AreaData.GetLastClearAreaData();
            if (targetAreaData == null)
            {
                return false;
            }

            // 最古の未クリアエリアの EDムービーを少なくともまだ一度も再生していない場合は、アニメの再生を行う
            if (PlayerPrefs.HasKey("ED_PLAYED_AREA_ID_KEY") == false) { return true; }

            int playedEDMovieId = PlayerPrefs.GetInt("ED_PLAYED_AREA_ID_KEY");
            return (playedEDMovieId < targetAreaData.masterId);
        }
    }

    /// <summary>
    /// Depends on `mStageData`, which `OnStageButtonClicked` sets before it reads this property.
    /// </summary>
    private bool CanAutoNewOPPlayed
    {
        get
        {
            // 最古の未クリアステージが存在しない場合はスルー
            if (mStageData == null)
            {
                return false;
            }

            // 最古の未クリアステージの OPムービーを少なくともまだ一度も再生していない場合は、アニメの再生を行う
            if (PlayerPrefs.HasKey("OP_PLAYED_AREA_ID_KEY") == false) { return true; }

            int playedOPMovieId = PlayerPrefs.GetInt("OP_PLAYED_AREA_ID_KEY");
            return (playedOPMovieId < mStageData.masterId);
        }
    }

    private void OnPress(ZUIPointer p)
    {
        if (isInputEnabled == false) { return; }

        // State 1 records the pointer x and the current offset. State 2 moves the view by the drag
        // distance. Example: press at x = 100 with offset -40, then drag to 160, gives -40 + 60 =
        // 20 before clamping.
        if (p.state == 1)
        {
            mPressBaseX = p.location.x;
            mLocationBaseX = mLocationMoveX;
            // A new press cancels any remaining flick motion.
            mFlickMoveX = 0;
        }
        else if (p.state == 2)
        {
            float fx = p.location.x;
            mLocationMoveX = mLocationBaseX + ((fx - mPressBaseX));

            UpdateBackground();
        }
    }

    private void ProcessFlick()
    {
        if (isInputEnabled == false) { return; }

        // Adds the flick speed to the offset, then decays the speed by 0.95 per call and snaps it
        // to zero within ±0.1. Example: a speed of 10 drops below 0.1 after 90 calls, since 10 ×
        // 0.95^90 ≈ 0.099.
        if (mFlickMoveX != 0)
        {
            mLocationMoveX = mLocationMoveX + mFlickMoveX;
            this.UpdateBackground();

            mFlickMoveX = mFlickMoveX * 0.95f;

            if (mFlickMoveX <= 0.1f && mFlickMoveX >= -0.1f)
            {
                mFlickMoveX = 0;
            }
        }
        else
        {
            mFlickMoveX = 0;
        }
    }

    public void OnSlideMenuDelegate(int tId)
    {
        // An id that is not in the area table starts the game opening movie instead of an area
        // change.
        if (!PN_P_AreaData.hash.ContainsKey(tId))
        {
            SwitchState(eAreaAndStageState.ManualFlashGameOP);
            return;
        }

        PN_P_AreaData data = PN_P_AreaData.hash[tId];
        if (data.playable == false)
        {
            return;
        }

        // Choosing the area already shown just closes the menu, without reloading.
        if (PN_Player.currentAreaNo == tId)
        {
            mAreaSlideMenu.CloseMenu();
            return;
        }

        PN_Player.currentAreaNo = tId;

        // The new area number is stored first, because `IE_LoadArea` reads it after the fade-out.
        SwitchState(eAreaAndStageState.FadeOutByNewArea);
    }

    public void OnOpenSlideMenuDelegate()
    {
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);

        // The back button, the newest-stage button and the menu board are hidden while the slide
        // menu is open; `OnCloseSlideMenuDelegate` shows them again.
        mBackButton.SetActive(false);
        mNewStageButton.SetActive(false);
        mAreaSlideMenu.menuBoard.SetActive(false);
    }

    public void OnCloseSlideMenuDelegate()
    {
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);

        mBackButton.SetActive(true);
        mNewStageButton.SetActive(true);
        mAreaSlideMenu.menuBoard.SetActive(true);
    }

    public void OnCloseQuestMenuDelegate()
    {
        // The quest list is already being closed by its owner, so the reference is dropped before
        // the switch. Leaving ActiveQuestSelect then clears it again and restores the menu bar.
        mQuestSelect = null;
        PN_Work.questViewOpen = false;
        SwitchState(eAreaAndStageState.ActiveStagePage);
    }

    public void OnLapisShopDelegate(int tId)
    {
        if (isInputEnabled == false) { return; }

        // Records Campaign as the scene to come back to before switching to the shop.
        PN_SceneHistoryRecordData tHistory = new PN_SceneHistoryRecordData();
        tHistory.nextScene = PN_SceneManager.SCENE.Campaign;
        PN_SceneHistory.Instance.Record(tHistory);
        GoToNextScene(PN_SceneManager.SCENE.Shop);
    }

    public void OnClicked(ZUIPointer p)
    {
        // Reacts only to pointer state 0; the identities checked below are set on the buttons in
        // `Prepare`.
        if (p.state != 0) { return; }
        if (isInputEnabled == false) { return; }

        switch (p.identity)
        {
            case "Back":
                GoToNextScene(PN_SceneManager.SCENE.MyFarm);
                break;

            case "NewStage":
                {
                    // If the newest stage is in another area, the area and stage are stored and
                    // both flags are set. The area is then reloaded, and ActiveStagePage opens the
                    // quest list or the stage after the fade-in. Otherwise the newest stage is
                    // opened at once.
                    if (PN_Player.currentAreaNo != PN_P_AreaData.GetNewAreaId())
                    {
                        PN_Player.currentAreaNo = PN_P_AreaData.GetNewAreaId();
                        PN_Player.currentStageNo = PN_P_StageData.GetNewStageId();
                        PN_Work.questViewOpen = true;
                        mNewStageButtonClicked = true;
                        SwitchState(eAreaAndStageState.FadeOutByNewArea);
                    }
                    else
                    {
                        OnStageButtonClicked(PN_P_StageData.GetNewStageId());
                    }
                }
                break;
        }
    }

    public void CheckUnlockInfomation()
    {
        // Each unlock notice is shown once: its save key is written before the window is created,
        // so the notice does not appear on later visits.
        if (PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.HelpMode) == true)
        {
            if (PN_SaveManager.Instance.HasKey(eSaveType.UnlockInfomation, (int)eUnlockFactorCategory.HelpMode) == false)
            {
                PN_SaveManager.Instance.SetData<int> (eSaveType.UnlockInfomation, (int)eUnlockFactorCategory.HelpMode, 1);

                PN_UI_ErrorWindow errorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
                errorWindow.Initialize((int)ePN_ERROR_CODE_MASTER.PN_ERR_INFORMATION_UNLOCK_HELP, string.Empty);
            }
        }

        if (PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.ManualFusion) == true)
        {
            if (PN_SaveManager.Instance.HasKey(eSaveType.UnlockInfomation, (int)eUnlockFactorCategory.ManualFusion) == false)
            {
                PN_SaveManager.Instance.SetData<int>(eSaveType.UnlockInfomation, (int)eUnlockFactorCategory.ManualFusion, 1);

                PN_UI_ErrorWindow errorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
                errorWindow.Initialize((int)ePN_ERROR_CODE_MASTER.PN_ERR_INFORMATION_UNLOCK_FUSION, string.Empty);
            }
        }
    }

    public void OnStageButtonClicked(int tIndex)
    {
        if (isInputEnabled == false) { return; }

        // Unknown or unplayable stages are ignored, and nothing changes.
        if (PN_P_StageData.hash.ContainsKey(tIndex) == false)
        {
            return;
        }

        PN_P_StageData data = PN_P_StageData.hash[tIndex];
        if (data.playable == false)
        {
            return;
        }

        // Stored so that `CanAutoNewOPPlayed` and the AutoFlashOP state can use this stage's id
        // and movie file.
        mStageData = data;
        PN_Player.currentStageNo = tIndex;

        if (CanAutoNewOPPlayed == true)
        {
            SwitchState(eAreaAndStageState.AutoFlashOP);
        }
        else
        {
            SwitchState(eAreaAndStageState.ActiveQuestSelect);
        }

    }

    private IEnumerator IE_PlayAutoEndFlash(string tFileName)
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_PlayFlash(tFileName, false));

        // After the ending movie, the screen goes through the special fade-in and StartStagePage.
        SwitchState(eAreaAndStageState.FadeIn);
    }

    /// <summary>
    /// The BGM is stopped before the movie and the home BGM starts after it, so the two never
    /// overlap.
    /// </summary>
    private IEnumerator IE_PlayManualGameOpFlash()
    {
        PN_SoundADX.StopBGM();
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_PlayFlash("Movie-OP.mp4", true));
        PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home, true);
        SwitchState(eAreaAndStageState.ActiveStagePage);
    }

    private IEnumerator IE_PlayAutoOpFlash(string tFileName)
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_PlayFlash(tFileName, false));

        // Home BGM is restarted after the automatic opening movie, and the chosen stage's quest
        // list then opens.
        PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home, true);

        SwitchState(eAreaAndStageState.ActiveQuestSelect);
    }

    private IEnumerator IE_PlayUnlockStageAnim()
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(mStageView.IE_PlayUnlockStageAnim());

        // Waits one frame between the stage animation finishing and the area unlock check.
        yield return null;

        if (unlockAreaAnimPlay == true)
        {
            SwitchState(eAreaAndStageState.PlayUnlockAreaAnim);
        }
        else
        {
            SwitchState(eAreaAndStageState.ActiveStagePage);
        }
    }

    private IEnumerator IE_PlayUnlockAreaAnim()
    {
        // Plays the area unlock animation through the area list menu, then returns to the stage
        // page.
        yield return PN_SceneManager.GetInstance().StartCoroutine(mAreaSlideMenu.IE_PlayUnlockAreaAnim());

        SwitchState(eAreaAndStageState.ActiveStagePage);
    }

    //------------------------------------------------
    // シーン切り替え
    private void GoToNextScene(PN_SceneManager.SCENE tNextScene)
    {
        mNextScene = tNextScene;

        // Only the farm scene uses the special fade-out; every other target uses the plain fade.
        SwitchState(tNextScene == PN_SceneManager.SCENE.MyFarm ? eAreaAndStageState.SpecialFadeOut : eAreaAndStageState.FadeOut);
    }

    protected IEnumerator IE_ChangeScene(bool tSpecialFadeOut)
    {
        // The farm flag is set before the Non check, so it is set even when no scene change
        // follows.
        PN_Player.isMyFarmAlreadyOpened = true;
        if (mNextScene == PN_SceneManager.SCENE.Non)
        {
            yield break;
        }

        PN_SceneManager pn = PN_SceneManager.GetInstance();

        yield return pn.StartCoroutine( tSpecialFadeOut ? IE_SpecialFadeOut() : IE_FadeOut());

        // The root is destroyed only after the fade has finished on it; the scene is removed and
        // the new scene is requested after that.
        mRoot.DestroyImmediate();

        PN_Scene_02_Controller.RemoveScene();
        PN_SceneManager.ChangeScene(mNextScene);
    }

    private IEnumerator IE_FadeIn()
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));

        // Scene BGM starts once the fade-in is complete, and the stage page flow follows.
        PN_SceneManager.PlaySceneBGM();

        SwitchState(eAreaAndStageState.StartStagePage);
    }

    private IEnumerator IE_SpecialFadeIn()
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeIn(mRoot, 0.2f));

        PN_SceneManager.PlaySceneBGM();

        SwitchState(eAreaAndStageState.StartStagePage);
    }

    private IEnumerator IE_FadeOutByNewArea()
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(IE_FadeOut());
        // Enters LoadArea with FadeOutByNewArea as the previous state, which makes the reload
        // finish with the plain fade-in.
        SwitchState(eAreaAndStageState.LoadArea);
    }

    private IEnumerator IE_FadeOut()
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));
    }

    private IEnumerator IE_SpecialFadeOut()
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeOut(mRoot, 0.2f));
    }

    //-------------------------------
    // 以下スライドアニメ
    private float mPressBaseX;
    private float mFlickMoveX = 0;
    private float mLocationMoveX = 0;


    //------------
    // エリアリストの背景表示をいい感じに動かすための処理
    private void UpdateBackground()
    {
        // Does nothing until the background has been created. The background and the area view get
        // the same clamped offset, so the stage icons stay lined up with the art.
        if (mAreaBackground != null)
        {
            mLocationMoveX = CorrectLocation(mLocationMoveX);
            mAreaBackground.SetLocation(mLocationMoveX);
            mAreaView.SetLocation(mLocationMoveX, 0);
        }
    }

    /// <summary>
    /// Clamps the offset to the range that the background reports. Example: with limits -300 and 0,
    /// an input of 50 gives 0 and an input of -350 gives -300.
    /// </summary>
    private float CorrectLocation(float tLocationX)
    {
        float limitMin = 0;
        float limitMax = 0;

        mAreaBackground.GetLimit(ref limitMin, ref limitMax);

        if (tLocationX < limitMin) { tLocationX = limitMin; }
        else if (tLocationX > limitMax) { tLocationX = limitMax; }

        return tLocationX;
    }

}
