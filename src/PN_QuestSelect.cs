/*
 * Builds and runs the campaign quest selection screen for the player's current area and stage,
 * driven by a small state machine. The constructor enters Prepare, which reads the stage and area
 * records, builds the view tree and hands off to the appear animation, then the unlock animation,
 * then the interactive state. Some of these hops happen synchronously inside one another; others
 * wait for coroutines run on the scene manager. Clicks from the buttons, the background and the
 * quest panel buttons all arrive at OnClick. OnClick either starts a movie, plays the back-out
 * animation that destroys the screen and calls the callback, or saves the current selection and
 * opens the quest detail. ReturnQuestSelectFromQuestDetail restores that saved selection when the
 * detail returns.
 */
using System;
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

[Serializable] 
public class PN_QuestSelect
{
    // 開閉ボタンのラベル文字サイズ
    const int OP_ED_BUTTON_FONT_SIZE = 26; 
    /// <summary>
    /// Scaled by 0.2 in both fade-out coroutines, so the root fades out over 0.2 seconds before the
    /// quest detail opens.
    /// </summary>
    const float FADE_TIME = 1f;

    ////////////////////////////////////////////////////////////////////////////////
    //==============================================================================
    //	state
    //==============================================================================
    //-------------------------------
    //	クエスト選択画面ステート
    //-------------------------------
    enum eQuestSelectState
    {
        /// <summary>
        /// Wait is the zero value and so the starting value of mCurrentState. The shown transitions
        /// run Prepare, AppearAnim, UnlockAnim, ActiveQuestSelect in that order. AppearAnim can
        /// skip its animation and UnlockAnim can jump straight to ActiveQuestSelect.
        /// </summary>
        Wait = 0,
        Prepare,
        AppearAnim,
        UnlockAnim,
        ActiveQuestSelect,
        FadeOut
    }

    /// <summary>
    /// Holds Wait until the constructor switches to Prepare, since enum fields start at their zero
    /// value.
    /// </summary>
    PN_QuestSelect.eQuestSelectState mCurrentState; 
    ////////////////////////////////////////////////////////////////////////////////

    ZUIView mRoot; 
    /// <summary>
    /// Invoked at the end of IE_PlayBackAnimation, after the screen view has been destroyed.
    /// </summary>
    System.Action mCallBack; 
    /// <summary>
    /// Holds the OP button and, when shown, the ED button; the appear and back animations slide it
    /// as one unit.
    /// </summary>
    ZUIView mOPEDPanel;
    /// <summary>
    /// Receives this object in Initialize; the state machine awaits its appear and unlock
    /// coroutines before moving on.
    /// </summary>
    PN_QuestSelectPanelList mQuestSelectPanelList; 
    /// <summary>
    /// Points at the clickable Background image; its alpha is faded in on appear and faded out on
    /// back.
    /// </summary>
    private ZUIImage          mFadePanel                          = null;
    private ZUIImage          mAreaNameBase                       = null;
    private PN_Button         mNewQuestButton                     = null;
    private PN_Button         mBackButton                         = null;
    public PN_P_StageData       stageData                           = null;                   //!< 選択されているStageData 
    public PN_P_AreaData        areaData                            = null;                   //!< 選択されているAreaData 
    private ZUIView mQuestSelectScreen                              = null;
    /// <summary>
    /// When true, AppearAnim skips the fade-in and the panel appear coroutine and goes straight to
    /// UnlockAnim; the slide animations still run.
    /// </summary>
    private bool mAppearAnimCancel                                  = false;
    private PN_Scene_0200_Campaign mOwner                           = null;
    /// <summary>
    /// Created on the first OpenQuestDetail and reset to null by ReturnQuestSelectFromQuestDetail,
    /// so only one detail is created per open.
    /// </summary>
    private PN_QuestDetail mQuestDetail                             = null;
    /// <summary>
    /// Area, stage and quest numbers saved before the detail opens; an area of 0 means
    /// ReturnQuestSelectFromQuestDetail restores nothing.
    /// </summary>
    private int mSelectedAreaNo                                     = 0;
    private int mSelectedStageNo                                    = 0;
    private int mSelectedQuestNo                                    = 0;
    /// <summary>
    /// Checked first in OnClick. It is false from Prepare until ActiveQuestSelect, and set false
    /// again once the back animation starts.
    /// </summary>
    private bool mButtonEnabled                                     = true;

    /// <summary>
    /// Label texts are read once per instance, when the object is constructed.
    /// </summary>
    private string OPENING_LABEL = PN_M_Label.Label("campaign_opening");
    private string ENDING_LABEL = PN_M_Label.Label("campaign_ending");
    // コンストラクタ 
    public PN_QuestSelect(PN_Scene_0200_Campaign tOwner, ZUIView tParent, bool tAppearAnimCancel, System.Action tCallBack) 
    {
        mOwner              = tOwner; 
        mRoot               = tParent; 
        mCallBack           = tCallBack; 
        mAppearAnimCancel   = tAppearAnimCancel;

        // Runs Prepare synchronously, so all views exist when the constructor returns; mOwner and
        // mRoot must be assigned before this call.
        SwitchState(eQuestSelectState.Prepare); 
    }
    public bool appearAnimCancel
    {
        get
        {
            return this.mAppearAnimCancel; 
        } 
    }
    /// <summary>
    /// True when a clear or unlock animation is still pending, judged from ids stored in
    /// PlayerPrefs by PN_QuestSelectPanel.PlayClearIconAnim and PlayNewIconAnim. The clear check
    /// runs first; only if it fails is the newest quest id compared with the stored unlock id.
    /// </summary>
    private bool unlockQuestAnimPlay
    {
        get
        {
            // プレイしたクエストと未開放のクエストと無かったら終了
            // 未開放のクエストが最後にクリアしたクエストより大きかったら再生
            bool result = false;
            // No cleared quest yet means no clear animation; control falls through to the unlock
            // check.
            PN_P_QuestData lastClearQuest = PN_P_QuestData.GetLastClearQuestData();
            if(lastClearQuest == null)
            {
                result = false;
            }
            else if(PlayerPrefs.HasKey("CLEAR_QUEST_ANIM_ID_KEY"))
            {
                int oldMasterId = PlayerPrefs.GetInt("CLEAR_QUEST_ANIM_ID_KEY");
                // The clear animation is pending only when the last cleared quest id is above the
                // stored one. An equal or lower id counts as already shown.
                result = lastClearQuest.masterId > oldMasterId;
            }else
            {
                // With no stored id yet, any cleared quest counts as not yet animated.
                result = true;
            }

            if(result) return true;

            // 未開放のクエストがなかったら終了
            int newQuestId = PN_P_QuestData.GetNewQuestId();
            // A newest quest id of 1 is treated as nothing to unlock, matching
            // PN_QuestSelectPanel, which never locks quest 1.
            if(newQuestId == 1)
            {
                return false;
            }
            else if(PlayerPrefs.HasKey("UNLOCK_QUEST_ANIM_ID_KEY"))
            {
                // Equal ids mean the unlock animation for this quest already ran. Example: newest
                // 15 with stored 15 gives false; newest 16 with stored 15 gives true, as does a
                // missing key.
                if(newQuestId == PlayerPrefs.GetInt("UNLOCK_QUEST_ANIM_ID_KEY"))
                {
                    return false;
                }
            }
            return true;
        }
    }

    //----------------------------------------------------------------------
    /// <summary>
    /// エリア名表示 
    /// </summary>
    //---------------------------------------------------------------------- 
    void SetStageName(ZUIView tBg) 
    {
        // Builds the stage name plate inside tBg and keeps it in mAreaNameBase for the slide
        // animations.
        ZUIImage ntImageBase = tBg.AddView<ZUIImage>("Stage Name Back");

        ntImageBase.AlignmentLeftTop();
        ntImageBase.AnchorLeftTop();
        // Starts at x -480 from its left-top anchor; the appear slide moves it by 500 and the back
        // slide by -500.
        ntImageBase.SetLocation(-480, 15);
        ntImageBase.SetDepth(0);
        ntImageBase.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_Common/UI_Value_Base", typeof(Texture2D)) as Texture2D));        //!< テクスチャキャッシュしておく 
        ntImageBase.SetBorder(14, 14, 0, 0);
        ntImageBase.SetSize(400, 44);
        this.mAreaNameBase = ntImageBase;

        ZUILabel tAreaNum = ntImageBase.AddView<ZUILabel>("Stage Name");

        tAreaNum.AlignmentLeftCenter();
        tAreaNum.AnchorLeftCenter();
        tAreaNum.SetLocation(30, 3);
        tAreaNum.SetFontSize(24);
        tAreaNum.SetColor(0xfffffee7);
        tAreaNum.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tAreaNum.SetShadowScale(2, 2);
        tAreaNum.SetEffectColor(0xff390b00);
        tAreaNum.SetDepth(-5);
        // Reads stageData.name, which is why Prepare loads stageData before calling this.
        tAreaNum.SetText(stageData.name);
    }

    //---------------------------------------------------------------------- 
    //! クリックイベント 
    //---------------------------------------------------------------------- 
    public void OnClick(ZUIPointer p)
    {
        // Drops every click, quest panel clicks included, while the screen is animating in or
        // leaving.
        if (this.mButtonEnabled == false) {
            return;
        }
        // Identities come from SetIdentity on the buttons and the background; quest panels use the
        // pattern handled by the loop below.
        switch (p.identity)
        {
        case "OP Button":
            {
                // The movie runs as a coroutine on the scene manager and OnMovieFinished restarts
                // the Home BGM; the quest screen stays as it is.
                PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_PlayFlash(stageData.op_flash_file_name,true,OnMovieFinished));
            }
            break;
        case "ED Button":
            {
                PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_PlayFlash(areaData.ed_flash_file_name,true,OnMovieFinished));
            }
            break;
        // Clicking the dimmed background does the same as the Back button.
        case "Background":
        case "Back Button":
            {
                // Cleared before the animation starts so a second click cannot start another back
                // animation.
                mButtonEnabled = false;
                PN_SoundADX.PlaySE(PN_SoundADX.Cancel); 
                PN_SceneManager.GetInstance().StartCoroutine(this.IE_PlayBackAnimation());
            }
            break;
        case "New Quest Button":
            {
                PN_SceneManager.GetInstance().StartCoroutine(this.IE_FadeOutByNewQuest()); 
            }
            break;
        }
        // Runs for every identity. A fade-out starts only for a quest button whose identity is
        // Quest_<masterId>_Button, as set by PN_QuestSelectPanel, and whose quest is playable;
        // clicks on locked quests do nothing here.
        var tList = stageData.GetQuestList();
        foreach (var i in tList)
        {
            var tData = i.Value;
            if (!p.identity.Equals("Quest_" + tData.masterId + "_Button"))
                continue;

            if (tData.playable == false)
                continue;


            PN_SceneManager.GetInstance().StartCoroutine(this.IE_FadeOut(tData.masterId));
        }
    }
    /// <summary>
    /// Shared finish callback of both movie coroutines; resumes the Home BGM with looping.
    /// </summary>
    void OnMovieFinished()
    {
        PN_SoundADX.PlayBGM((int)PN_SoundADX.BGM.Home, true);
    }

    /// <summary>
    /// Public entry to the back animation; unlike the Back button, it neither clears mButtonEnabled
    /// nor plays the cancel sound.
    /// </summary>
    public void WindowClose()
    {
        PN_SceneManager.GetInstance().StartCoroutine(this.IE_PlayBackAnimation()); 
    }

    /// <summary>
    /// Slides the screen parts away while fading the background, waits for the 0.8-second panel
    /// motion, destroys the screen view and calls mCallBack. The 0.6-second fade is started but not
    /// awaited; it ends before the wait does.
    /// </summary>
    private IEnumerator IE_PlayBackAnimation()
    {
        PN_SceneManager.GetInstance().StartCoroutine(this.IE_QuestSelectScreenFadeOut());
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.duration            = 0.8f;
        tMotion.location.enabled    = true;

        // Moves the panel list 1000 to the right while keeping its current y.
        tMotion.location.SetStart(0, this.mQuestSelectPanelList.location.y);
        tMotion.location.SetEnd(1000, this.mQuestSelectPanelList.location.y);
        tMotion.location.curve      = ZUICurve.EaseInOut;
        tMotion.location.place      = ZUIPlace.RelativeAndReplace;

        mQuestSelectPanelList.transition.Play(tMotion);

        this.SlideInOutAnimation(this.mAreaNameBase, Vector2.zero, new Vector2(-500, 0));
        this.SlideInOutAnimation(this.mOPEDPanel, Vector2.zero, new Vector2(0, 150));
        this.SlideInOutAnimation(this.mNewQuestButton, Vector2.zero, new Vector2(0, 150));
        this.SlideInOutAnimation(this.mBackButton, Vector2.zero, new Vector2(-150, 0));
        // Shows the owner's menu bar at the start of the slide rather than after it.
        mOwner.VisibleMenuBarAndButton(true);
        
        yield return new WaitForSeconds(tMotion.duration);

        // Removes every view Prepare built under the screen before control goes back to the owner
        // through mCallBack.
        this.mQuestSelectScreen.Destroy();

        mCallBack();
    }

    /// <summary>
    /// Linear alpha from 1 to 0 over 0.6 seconds, one step per frame; at 0.3 seconds elapsed the
    /// alpha is 0.5. The last pass sets exactly 0, because elapsed time overshoots tTime.
    /// </summary>
    IEnumerator IE_QuestSelectScreenFadeOut()
    {
        float tTime = 0.6f;
        float tElapsedTime = 0;

        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                this.mFadePanel.SetAlpha(0);
                break;
            }
            
            this.mFadePanel.SetAlpha(Mathf.Lerp(1, 0, tElapsedTime / tTime));

            tElapsedTime += Time.deltaTime;
        
            yield return null;
        }
    }
    /// <summary>
    /// Mirror of the fade-out, from 0 to 1, ending at exactly 1.
    /// </summary>
    IEnumerator IE_QuestSelectScreenFadeIn()
    {
        float tTime = 0.6f;
        float tElapsedTime = 0;

        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                this.mFadePanel.SetAlpha(1);
                break;
            }
            
            this.mFadePanel.SetAlpha(Mathf.Lerp(0, 1, tElapsedTime / tTime));

            tElapsedTime += Time.deltaTime;
        
            yield return null;
        }
    }

    /// <summary>
    /// 最新のクエストIDを取得する
    /// </summary>
    /// <returns></returns>
    private int GetNewestQuestIndex(){
        // Returns the largest masterId among the stage's playable quests, or 1 when the stage has
        // no quests or none are playable. Example: playable 101 and 102 with 103 locked gives 102.
        PN_P_QuestData newestQuestData = null;
        Dictionary<int, PN_P_QuestData> questList = this.stageData.GetQuestList();
        if (questList.Count == 0) {
            return 1; 
        }
        foreach (var kvp in questList) {
            PN_P_QuestData tempData = kvp.Value;
            if (!tempData.playable) {
                continue;
            }
            if (newestQuestData == null || tempData.masterId >= newestQuestData.masterId) {
                newestQuestData = tempData;
            }
        }
        if (newestQuestData == null) {
            return 1;
        }
        return newestQuestData.masterId;
    }
    
    /// <summary>
    /// Fades the root out, saves the current selection, then points PN_Player at the newest area,
    /// stage and quest before opening the detail. Saving must come before the overwrite so
    /// ReturnQuestSelectFromQuestDetail can put the previous values back.
    /// </summary>
    private IEnumerator IE_FadeOutByNewQuest()
    {
        // No player state changes until the 0.2-second fade has finished.
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeOut(mRoot,FADE_TIME * 0.2f));
        mSelectedAreaNo = PN_Player.currentAreaNo;
        mSelectedStageNo = PN_Player.currentStageNo;
        mSelectedQuestNo = PN_Player.selectedQuestId;
        PN_Player.currentAreaNo = PN_P_AreaData.GetNewAreaId (); 
        PN_Player.currentStageNo = PN_P_StageData.GetNewStageId (); 
        PN_Player.selectedQuestId = PN_P_QuestData.GetNewQuestId ();
        // クエスト詳細の初期化
        OpenQuestDetail();
    }
    /// <summary>
    /// Like IE_FadeOutByNewQuest, but keeps the current area and stage and selects the clicked
    /// quest id.
    /// </summary>
    private IEnumerator IE_FadeOut(int selectedID)
    {
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeOut(mRoot,FADE_TIME * 0.2f));
        
        mSelectedAreaNo = PN_Player.currentAreaNo;
        mSelectedStageNo = PN_Player.currentStageNo;
        mSelectedQuestNo = selectedID;
        // OpenQuestDetail passes PN_Player.selectedQuestId to the detail, so it must be set first.
        PN_Player.selectedQuestId = selectedID;
        
        // クエスト詳細の初期化
        OpenQuestDetail();
    }

    /// <summary>
    /// Creates the detail only when none exists, passing mRoot, the selected quest id and this. The
    /// root is hidden in both cases, so a call while a detail exists only hides the root.
    /// </summary>
    private void OpenQuestDetail()
    {
        // クエスト詳細作成
        if (mQuestDetail == null)
        {
            mQuestDetail = new PN_QuestDetail(this.mRoot, PN_Player.selectedQuestId, this);
        }
        
        this.mRoot.SetActive(false);
    }
    #region スライドアニメーション

    /// <summary>
    /// Every slide in this class lasts 0.4 seconds with EaseOut; from and to go to
    /// PN_Motion.SlideLocation unchanged.
    /// </summary>
    void SlideInOutAnimation(ZUIView view, Vector2 from, Vector2 to)
    {
        PN_Motion.SlideLocation(view, from, to, 0.4f, ZUICurve.EaseOut);
    }

    #endregion

    #region ステート管理

    //---------------------------------------------------------------------- 
    //!< ステート切り替え 
    //---------------------------------------------------------------------- 
        void SwitchState(PN_QuestSelect.eQuestSelectState tNewState) 
        {
            // OnLeaveState is empty. OnEnterState can call SwitchState again, so one call can pass
            // through several states. With mAppearAnimCancel set and nothing pending, the
            // constructor passes Prepare, AppearAnim, UnlockAnim and ActiveQuestSelect before
            // returning.
            OnLeaveState(mCurrentState); 
            mCurrentState = tNewState; 
            OnEnterState (tNewState); 
        } 

        //---------------------------------------------------------------------- 
        //!< ステートに入った時に呼ばれる 
        //---------------------------------------------------------------------- 
        void OnEnterState (PN_QuestSelect.eQuestSelectState tNewState) 
        { 
            switch (tNewState) 
            {
            case eQuestSelectState.Prepare:
                {
                    // マスクを動かしてる間はボタン押させないよ
                    this.mButtonEnabled = false;
                    // Prepare ends by switching to AppearAnim itself.
                    Prepare ();
                }
                break;
            case eQuestSelectState.AppearAnim:
                {
                    // For the area name, New Quest and Back views, these offsets are the negatives
                    // of those in IE_PlayBackAnimation; for both buttons they equal the build-time
                    // offsets. The OP/ED panel instead slides from (0,150) back to zero.
                    SlideInOutAnimation(this.mOPEDPanel, new Vector2(0, 150), Vector2.zero);
                    SlideInOutAnimation(this.mAreaNameBase, Vector2.zero, new Vector2(500, 0));
                    SlideInOutAnimation(this.mNewQuestButton, Vector2.zero, new Vector2(0, -150));
                    SlideInOutAnimation(this.mBackButton, Vector2.zero, new Vector2(150, 0));

                    // Skipping still runs the slides above, but leaves the background alpha
                    // untouched.
                    if (mAppearAnimCancel)
                    {
                        SwitchState(eQuestSelectState.UnlockAnim); 
                    }else
                    {
                        PlayAppearAnim();
                    }
                } 
                break; 
            case eQuestSelectState.UnlockAnim: 
                {
                    // When nothing is pending in PlayerPrefs, the screen becomes interactive at
                    // once.
                    if(unlockQuestAnimPlay)
                    {
                        PlayUnlockAnim();
                    }else
                    {
                        SwitchState(eQuestSelectState.ActiveQuestSelect);
                    }
                }
                break; 
            case eQuestSelectState.ActiveQuestSelect:
                {
                    PN_Work.questViewOpen = false;
                    // The only place buttons become clickable again after Prepare.
                    this.mButtonEnabled = true;
                    // A set PN_Work.questDetailOpen flag reopens the detail directly and skips the
                    // tutorial and unlock checks for this entry; the flag is cleared first so it
                    // acts once.
                    if (PN_Work.questDetailOpen) {
                        PN_Work.questDetailOpen = false;
                        OpenQuestDetail();
                    } else {
                        // チュートリアル
                        PN_TutorialManager.Instance.CheckMenuTutorial(eTutorialMenuType.Quest);
                        // クエストはOneOffチュートリアルをひらくタイミング
                        if (PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.Mission)) {
                            PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.QUEST);
                        }
                        this.mOwner.CheckUnlockInfomation();
                        PN_UnlockWindowFactory.CheckUnlockWindow();
                    }
                }
                break;
            }
        }

        void OnLeaveState(PN_QuestSelect.eQuestSelectState tOldState) 
        {} 
        #endregion

        #region アニメーション

        //---------------------------------------------------------------------- 
        //! 再生開始 
        //---------------------------------------------------------------------- 
        void PlayAppearAnim() 
        { 
            // The fade-in runs alongside the panel appear; only the panel coroutine decides when
            // UnlockAnim starts.
            PN_SceneManager.GetInstance().StartCoroutine(this.IE_QuestSelectScreenFadeIn());
            PN_SceneManager.GetInstance().StartCoroutine (IE_PlayAppearPanel ()); 
        } 

        IEnumerator IE_PlayAppearPanel()
        {
            // Waits for the panel list's appear animation to finish before the pending-animation
            // check.
            yield return PN_SceneManager.GetInstance().StartCoroutine(mQuestSelectPanelList.IE_AppearAnim());

            SwitchState(eQuestSelectState.UnlockAnim); 
        }

        //---------------------------------------------------------------------- 
        //! 新着クエストが開放されたしアニメーション 
        //---------------------------------------------------------------------- 
        void PlayUnlockAnim ()
        { 
            PN_SceneManager.GetInstance().StartCoroutine (IE_PlayUnlcokAnim ()); 
        } 

        IEnumerator IE_PlayUnlcokAnim() 
        { 
            // Waits for the panel list's unlock animation, then makes the screen interactive.
            yield return PN_SceneManager.GetInstance().StartCoroutine(mQuestSelectPanelList.IE_PlayUnlockAnim()); 

            SwitchState(eQuestSelectState.ActiveQuestSelect); 
        } 
        #endregion 

        //---------------------------------------------------------------------- 
        //! 準備 
        //---------------------------------------------------------------------- 
        private void Prepare ()
        {
            // Loaded first because SetStageName, SetOPEDPanel and the click handlers all read
            // stageData and areaData.
            this.stageData = PN_P_StageData.hash[PN_Player.currentStageNo];
            this.areaData = PN_P_AreaData.hash[PN_Player.currentAreaNo];

            this.mQuestSelectScreen = mRoot.AddView<ZUIView>("Quest Select Screen");
            this.mQuestSelectScreen.AlignmentCenter();
            this.mQuestSelectScreen.AnchorCenter();

            // パネルビュー 
            ZUIView ntPanelView = this.mQuestSelectScreen.AddView<ZUIView>("PanelView");

            {
                ntPanelView.AlignmentCenter();
                ntPanelView.AnchorCenter();
                ntPanelView.SetDepth(-50);
                ntPanelView.SetSize(this.mRoot.GetScreenSize());
            }

            ZUIImage tFade = this.mQuestSelectScreen.AddView<ZUIImage>("Background");
            {
                tFade.AlignmentCenter();
                tFade.AnchorCenter();
                tFade.SetDepth(-50);
                tFade.SetSize(this.mRoot.GetScreenSize());
                // Full-screen layer behind the panels. With interaction enabled and the identity
                // Background, clicks on it reach OnClick and start the back animation.
                tFade.SetColor(0x7f000000); 
                tFade.interaction.enabled = true;
                tFade.SetIdentity("Background"); 
                tFade.SetOnClickDelegate(OnClick); 
            }
            this.mFadePanel = tFade;                    //!< 幕にクリック
            
            //ステージ名 
            SetStageName (ntPanelView);
            // Each builder stores its view in a field that the slide animations use, so all must
            // run before the AppearAnim state.
            SetNewQuestButton (ntPanelView); 
            SetBackButton (ntPanelView); 
            SetOPEDPanel(ntPanelView); 

            // クエスト選択パネル一覧
            this.mQuestSelectPanelList = ntPanelView.AddView<PN_QuestSelectPanelList> ();
            this.mQuestSelectPanelList.AnchorCenter (); 
            this.mQuestSelectPanelList.AlignmentCenter ();
            this.mQuestSelectPanelList.SetDepth(-10);
            // Initialize receives this, so the panels can route their clicks to OnClick.
            this.mQuestSelectPanelList.Initialize (this, this.mRoot); 

            // 初期化が終わったのでアニメーションスタート
            SwitchState(eQuestSelectState.AppearAnim);
        }

        //---------------------------------------------------------------------- 
        //! OP EDパネル作成 
        //---------------------------------------------------------------------- 
        private void SetOPEDPanel(ZUIView screen)
        {
            mOPEDPanel = screen.AddView<ZUIView>("OP ED panel");
            mOPEDPanel.AlignmentCenterBottom(); 
            mOPEDPanel.AnchorCenterBottom(); 
            mOPEDPanel.SetDepth(-1);
            mOPEDPanel.SetLocation(0, -60); 

            // OPボタン
            PN_Button opButton = mOPEDPanel.AddView<PN_Button> ("OP Button"); 
            opButton.depth = -1; 
            opButton.SetOnClickDelegate(this.OnClick); 
            opButton.se = PN_SoundADX.OK; 
            opButton.SetIdentity ("OP Button"); 
            opButton.AlignmentCenter (); 
            opButton.AnchorCenter (); 

            // 最後のステージクリアしてたらED分スペース維持するためにずらす
            if (PN_P_StageData.IsCurrentStageCleared() 
                && this.stageData.IsLastStageInArea())
            {
                // The ED button below is shown on a different test, areaData.clearFlag together
                // with the last stage. The OP offset and the ED button's presence therefore depend
                // on separate flags.
                opButton.SetLocation (-120, 0);
            }else
            {
                opButton.SetLocation (0, 0);
            }
            opButton.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestCommon/btn", typeof(Texture2D)) as Texture2D)); 
            opButton.SetColliderScale (1.2f, 1); 

            ZUILabel opLabel = PN_CommonUI.CreateNormalLabel(opButton, OP_ED_BUTTON_FONT_SIZE, OPENING_LABEL, "OP Label");

            opLabel.AlignmentCenter(); 
            opLabel.AnchorCenter(); 
            opLabel.SetDepth(-1); 

            // 終了編
            if (areaData.clearFlag && this.stageData.IsLastStageInArea())
            {
                // Created only in that case, so ED Button clicks arrive only when the area is
                // cleared and this is the last stage.
                PN_Button edButton = mOPEDPanel.AddView<PN_Button> ("ED Button");
                edButton.depth = -1; 
                edButton.SetOnClickDelegate(this.OnClick); 
                edButton.se = PN_SoundADX.OK; 
                edButton.SetIdentity ("ED Button"); 
                edButton.AlignmentCenter (); 
                edButton.AnchorCenter ();
                edButton.SetLocation (120, 0);
                edButton.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestCommon/btn", typeof(Texture2D)) as Texture2D)); 
                edButton.SetColliderScale (1.2f, 1); 
                ZUILabel edLabel = PN_CommonUI.CreateNormalLabel(edButton, OP_ED_BUTTON_FONT_SIZE, ENDING_LABEL, "ED Label");

                edLabel.AlignmentCenter (); 
                edLabel.AnchorCenter(); 
                edLabel.SetDepth(-1); 
                edLabel.SetText(ENDING_LABEL); 
                edLabel.SetFontSize (26); 
            }
        }

        //! New クエストボタン作成 
        private void SetNewQuestButton(ZUIView screen)
        {
            {
                // Offset by 150 on y at build time, the same amount the appear slide moves it.
                PN_Button tButton = screen.AddView<PN_Button> ("New Quest Button"); 
                tButton.depth = -1; 
                tButton.SetOnClickDelegate (OnClick); 
                tButton.se = PN_SoundADX.OK; 
                this.mNewQuestButton = tButton;
                this.mNewQuestButton.SetLocationY(150);
                tButton.SetIdentity ("New Quest Button"); 
                tButton.AlignmentRightBottom (); 
                tButton.AnchorRightBottom (); 
                tButton.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestSelect/btn_lastquest", typeof(Texture2D)) as Texture2D)); 
                tButton.SetColliderScale (1.4f);
            }
        }
        //! Back ボタン作成 
        private void SetBackButton(ZUIView screen)
        {
            // Named Back_Button_QuestSelect but given the identity Back Button, which is the
            // string OnClick matches. SetTutorialThresold ties it to the ClearFirstBattle tutorial
            // status.
            PN_Button tButton = screen.AddView<PN_Button> ("Back_Button_QuestSelect"); 
            tButton.depth = -1; 
            tButton.SetOnClickDelegate (OnClick); 
            tButton.se = PN_SoundADX.Cancel; 
            tButton.SetTutorialThresold(eTutorialStatus.ClearFirstBattle);
            // Offset -150 on x at build time, matching the +150 appear slide.
            tButton.SetLocationX(-150);
            this.mBackButton = tButton;
            tButton.SetIdentity ("Back Button"); 
            tButton.AlignmentLeftBottom (); 
            tButton.AnchorLeftBottom (); 
            tButton.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D)); 
            tButton.SetColliderScale (1.4f); 
        }

    /// <summary>
    /// Called when the detail returns. Restores the area, stage and quest saved by the fade-out
    /// coroutines, and clears mQuestDetail so the next open builds a new detail; when
    /// mSelectedAreaNo is 0, PN_Player is left unchanged.
    /// </summary>
    public void ReturnQuestSelectFromQuestDetail()
    {
        if(mSelectedAreaNo != 0){
            PN_Player.currentAreaNo = mSelectedAreaNo;
            PN_Player.currentStageNo = mSelectedStageNo;
            PN_Player.selectedQuestId = mSelectedQuestNo;
        }
        mQuestDetail = null;
    }
}
