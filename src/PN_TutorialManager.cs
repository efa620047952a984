/*
 * A singleton overlay that walks the player through data-driven tutorial pages from
 * PN_M_TutorialData. CreateTutorialBoard must run first: it builds the hidden overlay, with a
 * dimming panel, an invisible full-screen tap catcher, three highlight masks, a proxy push button
 * and a finger arrow. A page chain is started by CheckMenuTutorial for the main "straight road"
 * sequence keyed by mTutorialMode, or by IE_CheckOneOffTutorial/IE_ShowOneOffTutorial for one-off
 * chains keyed by menu type. Each page is laid out by IE_ShowTutorial, which then sets
 * mIsTutorialShowen; the chain polls that flag until OnClicked or Update clears it, then follows
 * next_id. Update keeps the highlight pieces on their targets and sets ZUIInputManager.abort every
 * frame, and a page's func_name reaches the Msg* handlers through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_TutorialManager : MonoBehaviour
{

	/// <summary>
	/// Final alpha of the dimming panel; IE_FadeBlackPanel ramps from 0 up to this value.
	/// </summary>
	const float BLACK_PANEL_ALPHA = 0.5f;
    const string ARROW_TEX_PATH = "Textures/_Scene_Common/Tutorial/icon_arrow";
    /// <summary>
    /// Number of mask objects built in CreateTutorialBoard, one for each eMaskLightType value, so
    /// the enum values index mMaskObj directly.
    /// </summary>
    const int MASK_LIGHT_NUM = 3;
    /// <summary>
    /// Counted in frames by IE_FadeBlackPanel, which adds one per yielded frame;
    /// IE_WaitFSLevelTutorial passes the same value to WaitForSeconds, so there it means 6 seconds.
    /// </summary>
    const float FADE_BLACK_PANEL_FRAME = 6f;
    /// <summary>
    /// World-space distance SetupArrow moves the arrow away from its target's position, in the
    /// direction chosen by eArrowType.
    /// </summary>
    const float TUTORIAL_ARROW_DISTANCE = 50f;
    /// <summary>
    /// Number of frames IE_PlayMaskAnimation takes to scale a mask from its start scale to its
    /// target scale.
    /// </summary>
    const float MASK_ANIM_FRAME = 6f;

    public bool DebugForceFortressUnlockDialog = false;

    public bool DebugForceCastleLvUpDialog = false;

    #region SingletonComponent
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one every static caller
    /// reaches.
    /// </summary>
    protected static PN_TutorialManager mInstance = null;
    public static PN_TutorialManager Instance { get { return mInstance; } }
    #endregion

    public Material maskMaterial;
    public GameObject maskPrefab;
    private PN_TutorialTapIcon mTapIcon;
    private int mSavePoint = 0;
    public Texture blackPanel;
    public bool skipTutorial = false;
    public bool showFSLvUpAndFortresLvUp = false;
    
	/// <summary>
	/// Values of a page's adv_ctl, read after the page is dismissed. Finish ends the chain and
	/// hides the screen. ContinueOnlyCharacter stops the main chain but keeps the screen and the
	/// board characters. The other values go straight on to next_id. Continue also keeps the boards
	/// alive between one-off pages.
	/// </summary>
	enum eADVControlType
	{
		N2one = 0,
		Finish = 1,
		Continue = 2,
		ContinueOnlyCharacter = 3
	}

	/// <summary>
	/// Values of a page's arrow_type. SetupArrow turns each one into a rotation and a shift along
	/// one axis.
	/// </summary>
	enum eArrowType
	{
		Up = 0,
		Down,
		Left,
		Right
	}

    /// <summary>
    /// Index into mMaskObj that tells SetupMaskObj which of the three masks to use for a page's
    /// button, light1 or light2 target.
    /// </summary>
    enum eMaskLightType
    {
        Button = 0,
        Light1,
        Light2
    }

    /// <summary>
    /// One flag per tutorial category. SetNetDataForTutorial indexes it by category - 1, and the
    /// rest of the code indexes it by (int)ePlayerTutorialCategory. An index outside 0..3 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool[] tutorialUnlockStatus = new bool[4];

    private ZUIScreen mScreen = null;
    private ZUIImage mBlackPanelImage = null;
    private Material mMaskMaterial = null;
    private PN_TutorialADVBoard mLeftBoard = null;
    private PN_TutorialADVBoard mRightBoard = null;
    /// <summary>
    /// Full-screen invisible button whose identity "TutorialPanel" lets OnClicked treat it as "tap
    /// anywhere to continue".
    /// </summary>
    private ZUIButton mTutorialPanel = null;

    #region MaskObj

    /// <summary>
    /// Filled once in CreateTutorialBoard with three entries, in the order Button, Light1, Light2.
    /// </summary>
    private List<TutorialObject> mMaskObj = new List<TutorialObject>();
    #endregion
    #region PushButton

    private ZUIButton mPushButton = null;     //ハイライトボタン
    private ZUIButton mTargetButton = null;   //クリックさせたいボタン
    /// <summary>
    /// Links the push button to its target so Update can call UpdatePosition on it. Replaced each
    /// time CreatePushButton runs.
    /// </summary>
    private TutorialObject mButtonObj = new TutorialObject();

    #endregion

    #region Arrow

    private ZUIView mArrowView = null;        //矢印ビュー
    private SsSprite mArrowSprite = null;
    /// <summary>
    /// Holds the arrow view and, after SetupArrow, its target and offsets; Update calls its
    /// UpdatePosition every frame.
    /// </summary>
    private TutorialObject mArrowObj = new TutorialObject();

    #endregion

    /// <summary>
    /// Id of the current main-chain page in PN_M_TutorialData.hash. It starts at 1 and moves by
    /// next_id, by the save point or to tutorialEndPoint.
    /// </summary>
    private int mTutorialMode = 1;
    public int tutorialMode
    {
        get{ return mTutorialMode; }
    }

    /// <summary>
    /// True once the tutorial is finished, or while a specific_manipulate_mode page is waiting for
    /// input. In the else branch currentTutorialData cannot be null, because isTutorialFinished
    /// already returns true for a null page.
    /// </summary>
    public bool IsMonsterDeckEditPermited
    {
        get
        {
            if (isTutorialFinished)
            {
                return true;
            }
            else
            {
                if(currentTutorialData.specific_manipulate_mode && mIsTutorialShowen)       //モンスター取り込みチュートリアルで特定のモンスターだけ操作可能にしてる
                {
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Marks each category the server reports as unlocked. Categories are 1-based, so category 1
    /// sets index 0. Entries already set are never cleared.
    /// </summary>
    public void SetNetDataForTutorial(PN_NetPlayerTutorialData[] tTutorialDatas)
    {
        foreach(PN_NetPlayerTutorialData aTutorialData in tTutorialDatas)
        {
            tutorialUnlockStatus[aTutorialData.category - 1] = true;
        }
    }

    /// <summary>
    /// Builds the whole overlay on the play screen at camera depth 58, tagged "Permanent". Every
    /// piece is left inactive, and the show coroutines rely on these fields being non-null.
    /// </summary>
    public void CreateTutorialBoard()
    {
        ZUIScreen aPlayScreen = PN_SceneManager.GetPlayScreen();
        mScreen = aPlayScreen.AddView<ZUIScreen>("TutorialScreen", "2D");
        mScreen.AlignmentCenter();
        mScreen.AnchorCenter();
        mScreen.SetSize(aPlayScreen.GetSize());
        mScreen.colorFill = false;
        mScreen.SetCameraDepth(58);
        mScreen.tag = "Permanent";

        // The panel and the tap catcher are sized to twice the play screen and centred, so they
        // cover it with margin; for example 960x640 becomes 1920x1280.
        Vector2 aScreenSize = aPlayScreen.GetSize();
        aScreenSize.x *= 2;
        aScreenSize.y *= 2;

        mTapIcon = mScreen.AddView<PN_TutorialTapIcon>();
        mTapIcon.Initialize();

        #region BlackPanel
        mBlackPanelImage = mScreen.AddView<ZUIImage>("BlackPanel");
        mBlackPanelImage.SetTexture(blackPanel);
        mBlackPanelImage.SetSize(aScreenSize);
        mBlackPanelImage.AlignmentCenter();
        mBlackPanelImage.AnchorCenter();
        mBlackPanelImage.SetAlpha(BLACK_PANEL_ALPHA);
        mBlackPanelImage.SetIdentity("BlackPanel");
        #endregion

        #region TutorialPanel
        ZUIButton aTutorialPanel = mScreen.AddView<ZUIButton>("TutorialPanel");
        aTutorialPanel.SetSize(aScreenSize);
        aTutorialPanel.AlignmentCenter();
        aTutorialPanel.AnchorCenter();
        // Alpha 0 keeps the button invisible while it still receives clicks for OnClicked.
        aTutorialPanel.SetAlpha(0);
        aTutorialPanel.SetOnClickDelegate(OnClicked);
        aTutorialPanel.SetIdentity("TutorialPanel");
        mTutorialPanel = aTutorialPanel;
        #endregion

        #region MaskObj
        // Each mask is centred on the black panel at z -40. SetupMaskObj later moves it in x and y
        // but keeps this z.
        for (int i = 0; i < MASK_LIGHT_NUM; i++)
        {
            GameObject aObj = (GameObject)Instantiate(maskPrefab);
            aObj.transform.parent = mScreen.transform;
            aObj.transform.localPosition = Vector3.zero;
            aObj.transform.localScale = Vector3.one;
            aObj.transform.localRotation = Quaternion.identity;
            Vector3 aPos = Vector3.zero;
            aPos.x = mBlackPanelImage.transform.position.x;
            aPos.y = mBlackPanelImage.transform.position.y;
            aPos.z = -40;
            aObj.transform.position = aPos;

            aObj.SetActive(false);

            TutorialObject aMaskObj = new TutorialObject();
            aMaskObj.tutorialObject = aObj;
            mMaskObj.Add(aMaskObj);
        }
        #endregion

        #region PushButton
        CreatePushButton();
        #endregion

        #region Arrow
        mArrowView = mScreen.AddView<ZUIView>("Arrow");
        mArrowView.SetDepth(-300);

        ZUIView aAnimationView = mArrowView.AddView<ZUIView>("ArrowAnim");
        aAnimationView.AnchorCenter();
        aAnimationView.AlignmentCenter();
        // The finger animation is loaded, attached to a child view, flipped vertically and
        // started. SetupArrow and IE_ShowTutorial later rewind it by setting _animeFrame to 0.
        SsAnimation aAnime = PN_Resources.Load("Animation/Tutorial", "finger_anime_ssa", typeof(SsAnimation)) as SsAnimation;
        SsSprite aSprite = aAnimationView.gameObject.AddComponent<SsSprite>();
        aSprite.Animation = null;
        aSprite.Animation = aAnime;
        aSprite.PlayAtStart = false;
        aSprite.PlayCount = 0;
        aSprite.hFlip = false;
        aSprite.vFlip = true;
        aSprite.Pause();
        aSprite.PlayCount = 0;
        aSprite.Play();

        mArrowSprite = aSprite;

        mArrowObj = new TutorialObject();
        mArrowObj.tutorialObject = mArrowView.gameObject;
        #endregion

        // Everything starts hidden; IE_ShowTutorial turns on only what a page asks for.
        mArrowView.SetActive(false);
        mScreen.SetActive(false);
        mPushButton.SetActive(false);
    }

    /// <summary>
    /// Reports the same flag the show coroutines wait on: true while a page is on screen and
    /// waiting for input.
    /// </summary>
    public bool isTutorialBlocked
    {
        get
        {
            return mIsTutorialShowen;
        }
    }

    /// <summary>
    /// Makes an invisible button that routes clicks to OnClicked and ties it to mButtonObj.
    /// IE_ShowTutorial destroys and rebuilds it for every page that names a button.
    /// </summary>
    void CreatePushButton()
    {
        mPushButton = mScreen.AddView<ZUIButton>("PushButton");
        mPushButton.SetAlpha(0);
        mPushButton.SetOnClickDelegate(OnClicked);
        mButtonObj = new TutorialObject();
        mButtonObj.tutorialObject = mPushButton.gameObject;
    }

    /// <summary>
    /// Compares area, stage and quest separately, and each must reach its configured limit. For
    /// example, with limit 2/3/1 and progress 3/1/5 the result is false, because stage 1 is below
    /// 3.
    /// </summary>
    public bool IsFortressLvUpButtonVisible
    {
        get
        {
            int aFortressLvUpLimitAreaID = PN_M_TutorialConfig.Instance.fortress_lvup_area_id;
            int aFortressLvUpLimitStageID = PN_M_TutorialConfig.Instance.fortress_lvup_stage_id;
            int aFortressLvUpLimitQuestID = PN_M_TutorialConfig.Instance.fortress_lvup_quest_id;

            int aCurrentAreaID = PN_P_AreaData.GetNewAreaId();
            int aCurrentStageID = PN_P_StageData.GetNewStageId();
            int aCurrentQuestID = PN_P_QuestData.GetNewQuestId();
           
            if (aFortressLvUpLimitAreaID <= aCurrentAreaID && aFortressLvUpLimitStageID <= aCurrentStageID && aFortressLvUpLimitQuestID <= aCurrentQuestID)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Runs the same progress check as IsFortressLvUpButtonVisible, but first returns false if the
    /// FortressLvUp category is already unlocked or the current fortress is not the one configured
    /// for this tutorial.
    /// </summary>
    public bool IsFortressLvUpTutorialOpen
    {
        get
        {
            if (Instance.tutorialUnlockStatus[(int)ePlayerTutorialCategory.FortressLvUp])
            {
                return false;
            }
            if(PN_P_FortressData.current.master.id != (int)PN_M_GameConfigData.GetParameter(eGameConfigType.FortressIdByFortressLvUpTutorial))
            {
                return false;
            }
            int aFortressLvUpLimitAreaID = PN_M_TutorialConfig.Instance.fortress_lvup_area_id;
            int aFortressLvUpLimitStageID = PN_M_TutorialConfig.Instance.fortress_lvup_stage_id;
            int aFortressLvUpLimitQuestID = PN_M_TutorialConfig.Instance.fortress_lvup_quest_id;

            int aCurrentAreaID = PN_P_AreaData.GetNewAreaId();
            int aCurrentStageID = PN_P_StageData.GetNewStageId();
            int aCurrentQuestID = PN_P_QuestData.GetNewQuestId();

            if (aFortressLvUpLimitAreaID <= aCurrentAreaID && aFortressLvUpLimitStageID <= aCurrentStageID && aFortressLvUpLimitQuestID <= aCurrentQuestID)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Moves to the page's next_id, or does nothing when there is no current page. When next_id is
    /// -1 the mode becomes -1; unless the table has that id, currentTutorialData then returns null
    /// and isTutorialFinished reports true.
    /// </summary>
    public void IncreaseTutorialMode()
    {
        if (currentTutorialData == null)
        {
            return;
        }
        mTutorialMode = currentTutorialData.next_id;
    }

    /// <summary>
    /// Returns null when the table is not loaded or has no row for the current mode. Most callers
    /// treat null as "tutorial over".
    /// </summary>
    public PN_M_TutorialData currentTutorialData
    {
        get
        {
            if (PN_M_TutorialData.hash == null)
            {
                return null;
            }
            if (!PN_M_TutorialData.hash.ContainsKey(tutorialMode))
            {
                return null;
            }
            return (PN_M_TutorialData.hash[tutorialMode]);
        }
    }
    
    /// <summary>
    /// With no current page the status reads Finish; otherwise the page's tutorial_status is cast
    /// to the enum.
    /// </summary>
    public eTutorialStatus currentStatus
    {
        get
        {
            if (currentTutorialData == null)
            {
                return eTutorialStatus.Finish;
            }
            return (eTutorialStatus)(currentTutorialData.tutorial_status);
        }
    }

    /// <summary>
    /// -1 means "not computed yet", and the getter computes the value lazily. If the computation
    /// itself yields -1, the getter recomputes on every access.
    /// </summary>
    private int mTutorialEndPoint = -1;
    public int tutorialEndPoint
    {
        get
        {
            if (mTutorialEndPoint == -1)
            {
                CalculateTutroialEndPoint();
            }
            return mTutorialEndPoint;
        }
    }
    
    /// <summary>
    /// A page whose next_id is -1 counts as finished even while it is still on screen.
    /// </summary>
    public bool isTutorialFinished
    {
        get
        {
            if (currentTutorialData == null)
            {
                return true;
            }
            return (currentTutorialData.next_id == -1);
        }
    }

    /// <summary>
    /// Maps a menu type to the first page of its one-off chain. Built by InitializeTutorialData.
    /// </summary>
    Dictionary<eTutorialMenuType, PN_M_TutorialData> mOneOffTutorialDict = new Dictionary<eTutorialMenuType, PN_M_TutorialData>();

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// Destroys both boards, drops any wait in progress and hides the screen. mScreen must already
    /// exist, so CreateTutorialBoard has to have run.
    /// </summary>
    public void Reset()
    {
        HideTutorial();
        mIsTutorialShowen = false;
        mScreen.SetActive(false);
    }

    /// <summary>
    /// Recomputes the end point and registers every row that has tutorial_type 4 and a menu type.
    /// Dictionary.Add throws ArgumentException if two such rows share a menu type.
    /// </summary>
    public void InitializeTutorialData()
    {
        CalculateTutroialEndPoint();

        mOneOffTutorialDict.Clear();
        foreach (PN_M_TutorialData aTutorialData in PN_M_TutorialData.list)
        {
            if (aTutorialData.menu_type == (int)eTutorialMenuType.None)
            {
                continue;
            }
            if (aTutorialData.tutorial_type == 4)
            {
                Debug.Log(aTutorialData.menu_type + ":" + aTutorialData.id);
                mOneOffTutorialDict.Add((eTutorialMenuType)aTutorialData.menu_type, aTutorialData);
            }
        }
    }

    /// <summary>
    /// Walks the list in order and keeps the id of the last row before the first tutorial_type 4
    /// row. For example, ids 1–50 followed by a type-4 row at 51 give 50. If the first row is type
    /// 4 the result stays -1; if no row is type 4 it is the last id.
    /// </summary>
    public void CalculateTutroialEndPoint()
    {
        mTutorialEndPoint = -1;
        foreach (PN_M_TutorialData aTutorialData in PN_M_TutorialData.list)
        {
            if (aTutorialData.tutorial_type == 4)
            {
                break;
            }
            mTutorialEndPoint = aTutorialData.id;
        }
    }

    /// <summary>
    /// Set when IE_ShowTutorial finishes laying out a page. Cleared by a valid tap in OnClicked, by
    /// Update when a specific manipulation ends, or by Reset; the page coroutines loop until it is
    /// false.
    /// </summary>
    bool mIsTutorialShowen = false;

    /// <summary>
    /// Starts the main chain only when the tutorial is unfinished, no page is waiting, and the
    /// current page belongs to this menu with tutorial_type 2. The coroutine runs on
    /// PN_SceneManager's instance, not on this component.
    /// </summary>
    public void CheckMenuTutorial(eTutorialMenuType tType)
    {
        if (isTutorialFinished)
        {
            return;
        }
        if (mIsTutorialShowen)
        {
            return;
        }
        if (currentTutorialData.menu_type != (int)tType)
        {
            return;
        }
        if (currentTutorialData.tutorial_type != 2)
        {
            return;
        }

        PN_SceneManager.GetInstance().StartCoroutine(IE_ShowStraightRoadTutorial());
    }

    PN_M_TutorialData mDebugCurrentTutorialData = null;
    /// <summary>
    /// Chooses the first row in list order whose save_status equals the saved point. If none
    /// matches, the mode falls back to tutorialEndPoint.
    /// </summary>
    public void CalculateTutorialMode(int tSavePoint)
    {
        mSavePoint = tSavePoint;
        int i = 0;
        foreach (PN_M_TutorialData aTutorialData in PN_M_TutorialData.list)
        {
            if (aTutorialData.save_status == tSavePoint)
            {
                mTutorialMode = aTutorialData.id;
                return;
            }
            i++;
        }
        mTutorialMode = tutorialEndPoint;
    }

    /// <summary>
    /// Set by OnTutorialPageFinished. IsMaskAlreadyVisible compares against it so that a target
    /// highlighted on the previous page does not animate in again.
    /// </summary>
    public PN_M_TutorialData prevTutorialData = null;
    public PN_M_TutorialData playingTutorialData = null;

    /// <summary>
    /// Shows the tap hint after 60 frames. It is started by name so that
    /// StopCoroutine("IE_CheckTapIcon") in OnTutorialPageFinished can stop it, because Unity's
    /// string overload stops only coroutines started with a string.
    /// </summary>
    IEnumerator IE_CheckTapIcon()
    {
        mTapIcon.SetActive(false);
        yield return StartCoroutine(PN_CommonUtility.IE_WaitFrame(60));
        
        mTapIcon.SetActive(true);
    }

    /// <summary>
    /// Lays out one page and returns once the boards have finished playing and any fade is done; it
    /// then marks the page as waiting. Callers pass whether the black panel is already visible,
    /// which decides between keeping it shown and fading it in from 0.
    /// </summary>
    IEnumerator IE_ShowTutorial(PN_M_TutorialData tData, bool tBlackFadeAlreadyShown)
    {
        playingTutorialData = tData;
        mTapIcon.SetActive(false);

        mScreen.SetActive(true);
        // In specific-manipulate mode the tap catcher is off, so taps reach the real UI beneath
        // the overlay.
        if (tData.specific_manipulate_mode)
        {
            mTutorialPanel.SetActive(false);
        }
        else
        {
            mTutorialPanel.SetActive(true);
        }

        if (Instance.IsBlackPanelFade(tData) && tBlackFadeAlreadyShown)
        {
            mBlackPanelImage.SetActive(true);
        }
        else
        {
            mBlackPanelImage.SetActive(false);
        }
        
        //MaskObj
        #region MaskObj
        if (tData.button_name.Length == 0 && tData.light1_name.Length == 0 && tData.light2_name.Length == 0 && tData.arrow_target_name.Length == 0)
        {
            // A page with no button, light or arrow target hides every highlight piece.
            mPushButton.SetActive(false);
            mArrowView.SetActive(false);
            foreach (TutorialObject tObj in mMaskObj)
            {
                tObj.tutorialObject.SetActive(false);
            }
        }
        else
        {
            // Each call hides its own mask when the name is empty, because SearchChild returns
            // null for an empty name.
            SetupMaskObj(tData.button_name, tData.button_offset_x, tData.button_offset_y, tData.button_scale_factor_x, tData.button_scale_factor_y, eMaskLightType.Button);
            SetupMaskObj(tData.light1_name, tData.light1_offset_x, tData.light1_offset_y, tData.light1_scale_factor_x, tData.light1_scale_factor_y, eMaskLightType.Light1);
            SetupMaskObj(tData.light2_name, tData.light2_offset_x, tData.light2_offset_y, tData.light2_scale_factor_x, tData.light2_scale_factor_y, eMaskLightType.Light2);
            //Arrow
            SetupArrow(tData.arrow_target_name, (eArrowType)tData.arrow_type, tData.arrow_distance_offset_x, tData.arrow_distance_offset_y);
            //PushButton
            if (mPushButton != null)
            {
                // The arrow that SetupArrow just positioned is hidden here. It is shown again
                // below only when arrow_target_name is set, and its animation restarts at frame 0.
                mPushButton.SetActive(false);
            }
            mArrowView.SetActive(false);
            // The hit area is the visual offset plus the hit offset, scaled by the hit factors.
            // For example, button_offset_x 10 and button_hit_offset_x 5 put the push button 15
            // units right of its target.
            if (tData.button_name.Length > 0)
            {
                if (mPushButton != null)
                {
                    mPushButton.DestroyImmediate();
                }
                CreatePushButton();
                SetupPushButton(tData.button_name, tData.button_offset_x + tData.button_hit_offset_x, tData.button_offset_y + tData.button_hit_offset_y, tData.button_hit_scale_factor_x, tData.button_hit_scale_factor_y);
            }
            if (tData.arrow_target_name.Length > 0)
            {
                mArrowView.SetActive(true);
                mArrowSprite._animeFrame = 0;
            }
        }
        #endregion

        //TutorialBoard
        if (tData.left_chara_id == -1 && tData.right_chara_id == -1)
        {
            HideTutorial();
        }
        #region TutorialBoard
        // Boards are created on first use and re-initialized for each page. The fifth argument is
        // false only when adv_ctl is Finish, and the left board passes true and the right board
        // false as the sixth.
        if (tData.left_chara_id != -1)
        {
            if (mLeftBoard == null)
            {
                mLeftBoard = new PN_TutorialADVBoard();
            }
            mLeftBoard.Initialize(mScreen, tData.left_chara_id, tData.left_chara_pos_id, tData.left_description, tData.adv_ctl != (int)eADVControlType.Finish, true, tData.left_chara_anim_type, tData.left_description_wait_frame, (eTutorialBoardType)tData.left_board_type);
        }
        if (tData.right_chara_id != -1)
        {
            if (mRightBoard == null)
            {
                mRightBoard = new PN_TutorialADVBoard();
            }
            mRightBoard.Initialize(mScreen, tData.right_chara_id, tData.right_chara_pos_id, tData.right_description, tData.adv_ctl != (int)eADVControlType.Finish, false, tData.right_chara_anim_type, tData.right_description_wait_frame, (eTutorialBoardType)tData.right_board_type);
        }
        // && binds tighter than ||, so this waits while either existing board is still playing.
        while (mRightBoard != null && mRightBoard.IsPlaying || mLeftBoard != null && mLeftBoard.IsPlaying)
        {
            yield return null;
        }
        #endregion
        
        #region LateUpdate
        //ブラックパネルフェードイン
        if (Instance.IsBlackPanelFade(tData))
        {
            // The fade runs only when the panel was not already shown; the mask scale-in then
            // starts, but only for masks this page activated.
            if(!tBlackFadeAlreadyShown)
            {
                yield return PN_SceneManager.GetInstance().StartCoroutine(IE_FadeBlackPanel());
            }
            foreach (TutorialObject tObj in mMaskObj)
            {
                if (tObj.tutorialObject.activeSelf)
                {
                    PN_SceneManager.GetInstance().StartCoroutine(IE_PlayMaskAnimation(tObj));
                }
            }
        }
        #endregion

        mIsTutorialShowen = true;
        // Clears the push button's interaction abort flag so that it can take clicks for this
        // page.
        mPushButton.interaction.abort = false;
        //タップアイコン表示
        if (tData.button_name.Length == 0 && !tData.specific_manipulate_mode)
        {
            StartCoroutine("IE_CheckTapIcon");
        }
    }

    /// <summary>
    /// Fades over frames, not seconds. With 6 frames the alpha steps through 0, 0.083, 0.167, 0.25,
    /// 0.333 and 0.417, then is set to exactly 0.5 on the sixth frame.
    /// </summary>
    IEnumerator IE_FadeBlackPanel()
    {
        float tTime = FADE_BLACK_PANEL_FRAME;
        float tElapsedTime = 0;
        mBlackPanelImage.SetAlpha(0);
        mBlackPanelImage.SetActive(true);

        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                mBlackPanelImage.SetAlpha(BLACK_PANEL_ALPHA);
                break;
            }
            mBlackPanelImage.SetAlpha(Mathf.Lerp(0, BLACK_PANEL_ALPHA, tElapsedTime / tTime));
            yield return null;
            tElapsedTime++;
        }
    }

    /// <summary>
    /// Inside battle the panel always fades in; outside it, the first fortress level-up page after the
    /// tutorial is shown without darkening, and a null page never darkens.
    /// </summary>
    bool IsBlackPanelFade(PN_M_TutorialData tData)
    {
        if (PN_Battle.GetInstance() != null)
        {
            return true;
        }
        if (tData == null)
        {
            return false;
        }

        if (tData.menu_type == (int)eTutorialMenuType.LevelUpFortress1 && currentStatus == eTutorialStatus.Finish)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// mDebugWindowClosed and mDebugOn are written only by OnTutorialDelegate.
    /// </summary>
    bool mDebugWindowClosed = false;
    bool mDebugOn = false;

    /// <summary>
    /// Waits tDelay seconds of scaled time, then runs the one-off chain for tType.
    /// </summary>
    public IEnumerator IE_ShowOneOffTutorialByDelay(eTutorialMenuType tType, float tDelay)
    {
        yield return new WaitForSeconds(tDelay);
        yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ShowOneOffTutorial(tType));
    }

    /// <summary>
    /// Does nothing when no one-off chain exists for the type. In battle, while mGameState is 4 or
    /// 5, only the four continue-related types still play. Unlike IE_CheckOneOffTutorial, this does
    /// not check or write the PlayerPrefs "already seen" key.
    /// </summary>
    public IEnumerator IE_ShowOneOffTutorial(eTutorialMenuType tType)
    {
        if (mOneOffTutorialDict.ContainsKey(tType))
        {
            PN_Battle aBattle = PN_Battle.GetInstance();
            if(aBattle != null)
            {
                if(tType != eTutorialMenuType.ContinueByFortressDie && tType != eTutorialMenuType.ContinueByTimeUpForOneOff && tType != eTutorialMenuType.ContinueByTimeUp && tType != eTutorialMenuType.ContinueByFortressDieForOneOff)
                {
                    if(aBattle.mGameState == 5 || aBattle.mGameState == 4)
                    {
                        yield break;
                    }
                }
            }
            yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ShowOneOffTutorial(mOneOffTutorialDict[tType]));
        }
    }

    /// <summary>
    /// Reads whether the overlay screen is active, not whether a page is waiting. A
    /// ContinueOnlyCharacter page leaves the screen active.
    /// </summary>
    public bool isTutorialShown
    {
        get
        {
            return mScreen.GetActive();
        }
    }

    /// <summary>
    /// Plays a one-off page, then recurses through next_id until a Finish page. func_name is sent
    /// with SendMessage to this GameObject. A page that only runs a function and has no text ends
    /// the whole chain at once, without following next_id.
    /// </summary>
    IEnumerator IE_ShowOneOffTutorial(PN_M_TutorialData tTutorialData)
    {
        if (tTutorialData.func_name.Length > 0)
        {
            string tFunc = tTutorialData.func_name;
            gameObject.SendMessage(tFunc);

            if (tTutorialData.func_wait_frame > 0)
            {
                yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_WaitFrame(tTutorialData.func_wait_frame));
            }

            if(tTutorialData.left_description.Length == 0 && tTutorialData.right_description.Length == 0)
            {
                mBlackPanelImage.SetActive(false);
                mScreen.SetActive(false);
                HideTutorial();
                yield break;
            }
        }

        yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ShowTutorial(tTutorialData, mBlackPanelImage.GetActive()));
        // Already set inside IE_ShowTutorial; the loop below waits for OnClicked or Update to
        // clear it.
        mIsTutorialShowen = true;
        int tAdvCtl1 = tTutorialData.adv_ctl;
        // OnClicked ignores taps on the panel while this is non-empty, so pages that name a button
        // advance only when that button is pressed.
        mPushButtonName = tTutorialData.button_name;

        while (mIsTutorialShowen)
        {
            yield return null;
        }
        OnTutorialPageFinished();

        bool mFinished = false;
        if (tAdvCtl1 == (int)PN_TutorialManager.eADVControlType.Finish)
        {
            mFinished = true;
        }

        // Every value except Continue destroys the boards, so only Continue carries the characters
        // over to the next page.
        if (tAdvCtl1 != (int)PN_TutorialManager.eADVControlType.Continue)
        {
            HideTutorial();
        }

        if (!mFinished)
        {
            // next_id is looked up with the indexer, which throws KeyNotFoundException if a page
            // that is not Finish points to an id missing from the table.
            yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ShowOneOffTutorial(PN_M_TutorialData.hash[tTutorialData.next_id]));
        }
        else
        {
            mBlackPanelImage.SetActive(false);
            mScreen.SetActive(false);
        }
    }

    /// <summary>
    /// prevTutorialData is taken from currentTutorialData, the main-chain page at mTutorialMode,
    /// even when the page just closed was a one-off page. The straight-road chain calls this before
    /// IncreaseTutorialMode so that it records the page that just ended.
    /// </summary>
    void OnTutorialPageFinished()
    {
        playingTutorialData = null;
        prevTutorialData = currentTutorialData;
        StopCoroutine("IE_CheckTapIcon");
        mTapIcon.SetActive(false);
    }

    /// <summary>
    /// Plays main-chain pages from mTutorialMode, advancing the mode after each one and recursing
    /// until adv_ctl stops the chain. A page that only runs a function and has no text advances the
    /// mode and ends the chain without showing anything.
    /// </summary>
    public IEnumerator IE_ShowStraightRoadTutorial()
    {
        if (currentTutorialData == null)
        {
            yield break;
        }

        if (currentTutorialData.func_name.Length > 0)
        {
            string tFunc = currentTutorialData.func_name;
            gameObject.SendMessage(tFunc);
            if (currentTutorialData.func_wait_frame > 0)
            {
                yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_WaitFrame(currentTutorialData.func_wait_frame));
            }
            if (currentTutorialData.left_description.Length == 0 && currentTutorialData.right_description.Length == 0)
            {
                IncreaseTutorialMode();
                yield break;
            }
        }

        yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ShowTutorial(currentTutorialData, mBlackPanelImage.GetActive()));
        // adv_ctl is captured before IncreaseTutorialMode, because after the advance
        // currentTutorialData refers to the next page.
        int tAdvCtl1 = currentTutorialData.adv_ctl;
        mPushButtonName = currentTutorialData.button_name;

        while (mIsTutorialShowen)
        {
            yield return null;
        }
        OnTutorialPageFinished();
        IncreaseTutorialMode();

        bool mFinished = false;
        if (tAdvCtl1 == (int)PN_TutorialManager.eADVControlType.Finish)
        {
            mFinished = true;
            HideTutorial();
        }

        // Ends this chain but leaves the screen and the board characters in place. Highlights,
        // panel and board extras are cleared, and a later CheckMenuTutorial continues from the new
        // mode.
        if (tAdvCtl1 == (int)PN_TutorialManager.eADVControlType.ContinueOnlyCharacter)
        {
            mFinished = true;
            mPushButton.SetActive(false);
            mBlackPanelImage.SetActive(false);
            mArrowView.SetActive(false);
            foreach (TutorialObject tObj in mMaskObj)
            {
                tObj.tutorialObject.SetActive(false);
            }
            mBlackPanelImage.SetActive(false);
            if (mLeftBoard != null)
            {
                mLeftBoard.ResetOtherThanCharacter();
            }

            if (mRightBoard != null)
            {
                mRightBoard.ResetOtherThanCharacter();
            }
        }

        // N2one and Continue go straight on. Each page adds one more nested coroutine until the
        // chain stops.
        if (!mFinished)
        {
            yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ShowStraightRoadTutorial());
        }
        else
        {
            // Only a Finish page hides the screen; ContinueOnlyCharacter keeps it up for the
            // characters.
            if (tAdvCtl1 != (int)PN_TutorialManager.eADVControlType.ContinueOnlyCharacter)
            {
                mBlackPanelImage.SetActive(false);
                mScreen.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys and nulls both boards; IE_ShowTutorial builds them again when a page needs
    /// characters.
    /// </summary>
    void HideTutorial()
    {
        if (mLeftBoard != null)
        {
            mLeftBoard.Destroy();
            mLeftBoard = null;
        }
        if (mRightBoard != null)
        {
            mRightBoard.Destroy();
            mRightBoard = null;
        }
    }

    string mPushButtonName = string.Empty;

    /// <summary>
    /// Click handler shared by the tap catcher and the push button, acting only when p.state is 0.
    /// A panel tap ends the page only if the page names no button. A push-button click is passed on
    /// to the real target button as if the target had been clicked.
    /// </summary>
    public void OnClicked(ZUIPointer p)
    {
        if (p.state != 0)
        {
            return;
        }
        if (p.identity == "TutorialPanel")
        {
            if (mPushButtonName.Length == 0)
            {
                mIsTutorialShowen = false;
                PN_SoundADX.PlaySE(PN_SoundADX.OK);
            }
        }
        else
        {
            if (!mIsTutorialShowen)
            {
                return;
            }
            if (mTargetButton == null)
            {
                return;
            }
            ZUIInteraction aInteraction = mTargetButton.GetComponent<ZUIInteraction>();
            if (aInteraction.onClickDelegate == null)
            {
                return;
            }
            // The wait flag is cleared before the target's delegate runs, so a tutorial check that
            // the delegate triggers sees no page waiting. Input blocking is re-evaluated straight
            // after.
            mIsTutorialShowen = false;
            // Identity and name are rewritten so that the target's handler sees its own button,
            // not "PushButton".
            p.identity = mTargetButton.identity;
            p.name = mTargetButton.name;
            aInteraction.onClickDelegate(p);
            PN_SoundADX.PlaySE(PN_SoundADX.OK);
            CheckTutorialInputBlockLogic();
        }
    }

    /// <summary>
    /// Finds the first object with this name under the play screen, depth-first. If it has a
    /// ZUIButton, it becomes the click target and the push button takes its size scaled by the
    /// factors; for example 100x40 at 1.2 by 1.5 gives 120x60. If the object has no ZUIButton,
    /// mTargetButton keeps its previous value.
    /// </summary>
    public void SetupPushButton(string tName, float tOffsetX, float tOffsetY, float tScaleX, float tScaleY)
    {
        ZUIScreen aScreen = PN_SceneManager.GetPlayScreen();
        GameObject aSearchedChild = SearchChild(aScreen.gameObject, tName);
        if (aSearchedChild != null)
        {
            mPushButton.SetActive(true);
            ZUIButton tView = aSearchedChild.GetComponent<ZUIButton>();
            if (tView != null)
            {
                mTargetButton = tView;
                mPushButton.alignmentX = tView.alignmentX;
                mPushButton.anchorX = tView.anchorX;
                Vector2 aButtonSize = tView.GetSize();
                aButtonSize.x *= tScaleX;
                aButtonSize.y *= tScaleY;
                mPushButton.SetSize(aButtonSize);
            }
            Vector3 aPos = aSearchedChild.transform.position;
            aPos.x += tOffsetX;
            aPos.y += tOffsetY;
            // The push button's z is fixed at -300; only x and y follow the target.
            aPos.z = -300;
            mPushButton.transform.position = aPos;
            // Target and offsets are stored on mButtonObj, whose UpdatePosition Update calls every
            // frame.
            mButtonObj.target = aSearchedChild;
            mButtonObj.offsetX = tOffsetX;
            mButtonObj.offsetY = tOffsetY;
        }
        else
        {
            mPushButton.SetActive(false);
        }
    }

    /// <summary>
    /// Rotates the arrow by direction and places it TUTORIAL_ARROW_DISTANCE from the target, then
    /// adds the page offsets. For example, Up with offset (0, 10) ends up 60 units above the
    /// target. Only Left and Right set the scale; Up and Down keep whatever scale was set last.
    /// </summary>
    void SetupArrow(string tName, eArrowType tArrowType, float tOffsetX, float tOffsetY)
    {
        if (tName.Length == 0)
        {
            mArrowView.SetActive(false);
            return;
        }
        ZUIScreen aScreen = PN_SceneManager.GetPlayScreen();
        GameObject aSearchedChild = SearchChild(aScreen.gameObject, tName);
        if (aSearchedChild != null)
        {
            mArrowView.SetActive(true);
            mArrowSprite._animeFrame = 0;

            ZUIView aView = aSearchedChild.GetComponent<ZUIView>();
            if (aView != null)
            {
                mArrowView.alignmentX = aView.alignmentX;
                mArrowView.anchorX = aView.anchorX;
            }
            Vector3 aPos = aSearchedChild.transform.position;
            aPos.z = mArrowView.transform.position.z;
            switch (tArrowType)
            {
                case eArrowType.Up:
                    mArrowView.SetRotation(90);
                    aPos.y += TUTORIAL_ARROW_DISTANCE;
                    break;
                case eArrowType.Down:
                    mArrowView.SetRotation(270);
                    aPos.y -= TUTORIAL_ARROW_DISTANCE;
                    break;
                case eArrowType.Left:
                    mArrowView.SetRotation(180);
                    mArrowView.SetScale(1, 1);
                    aPos.x -= TUTORIAL_ARROW_DISTANCE;
                    break;
                case eArrowType.Right:
                    mArrowView.SetRotation(0);
                    mArrowView.SetScale(1, -1);
                    aPos.x += TUTORIAL_ARROW_DISTANCE;
                    break;
            }
            aPos.x += tOffsetX;
            aPos.y += tOffsetY;
            mArrowView.transform.position = aPos;
            mArrowObj.target = aSearchedChild;
            mArrowObj.offsetX = tOffsetX;
            mArrowObj.offsetY = tOffsetY;
        }
        else
        {
            mArrowView.SetActive(false);
        }
    }

    /// <summary>
    /// Positions and sizes one mask over its target, with the size being the target's size times
    /// the factors. currentSizeCashe becomes the end scale for IE_PlayMaskAnimation, and the scale
    /// starts at zero unless the previous page already highlighted an object of the same name. If
    /// the target is not found, the mask is hidden and its target cleared.
    /// </summary>
    void SetupMaskObj(string tName, float tOffsetX, float tOffsetY, float tScaleX, float tScaleY, eMaskLightType tLightType)
    {
        ZUIScreen aScreen = PN_SceneManager.GetPlayScreen();
        int aIndex = (int)tLightType;
        GameObject aSearchedChild = SearchChild(aScreen.gameObject, tName);
        if (aSearchedChild != null)
        {
            mMaskObj[aIndex].tutorialObject.SetActive(true);
            ZUIView aView = aSearchedChild.GetComponent<ZUIView>();
            if (aView != null)
            {
                ZUIImage aMaskView = mMaskObj[aIndex].tutorialObject.GetComponent<ZUIImage>();
                aMaskView.alignmentX = aView.alignmentX;
                aMaskView.anchorX = aView.anchorX;
                Vector2 aMaskSize = aView.GetSize();
                aMaskSize.x *= tScaleX;
                aMaskSize.y *= tScaleY;
                aMaskView.SetSize(aMaskSize);
            }
            Vector3 aPos = aSearchedChild.transform.position;
            aPos.x += tOffsetX;
            aPos.y += tOffsetY;
            aPos.z = mMaskObj[aIndex].tutorialObject.transform.position.z;
            mMaskObj[aIndex].tutorialObject.transform.position = aPos;
            mMaskObj[aIndex].currentSizeCashe = Vector3.one;

            if (!IsMaskAlreadyVisible(aSearchedChild))
            {
                mMaskObj[aIndex].tutorialObject.transform.localScale = Vector3.zero;
            }
            mMaskObj[aIndex].offsetX = tOffsetX;
            mMaskObj[aIndex].offsetY = tOffsetY;
            mMaskObj[aIndex].target = aSearchedChild;
        }
        else
        {
            mMaskObj[aIndex].tutorialObject.SetActive(false);
            mMaskObj[aIndex].target = null;
        }
    }

    /// <summary>
    /// Scales the mask from its current scale to currentSizeCashe over MASK_ANIM_FRAME frames; from
    /// zero to one this steps 0, 1/6, 2/6… and ends at 1 on frame 6. A target already highlighted
    /// on the previous page jumps straight to the end scale.
    /// </summary>
    IEnumerator IE_PlayMaskAnimation(TutorialObject tMaskObj)
    {
        Vector3 tToScale = tMaskObj.currentSizeCashe;
        Vector3 tFromScale = tMaskObj.tutorialObject.transform.localScale;
        float tElapsedTime = 0;
        float tTime = MASK_ANIM_FRAME;
        if (IsMaskAlreadyVisible(tMaskObj.target))
        {
            tMaskObj.tutorialObject.transform.localScale = tToScale;
            yield break;
        }

        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                tMaskObj.tutorialObject.transform.localScale = tToScale;
                break;
            }
            tMaskObj.tutorialObject.transform.localScale = Vector3.Lerp(tFromScale, tToScale, tElapsedTime / tTime);
            yield return null;
            tElapsedTime++;
        }
    }

    /// <summary>
    /// Matches by object name against the previous page's button, light1 and light2 names. Any
    /// object with a matching name counts, and with no previous page the answer is false.
    /// </summary>
    bool IsMaskAlreadyVisible(GameObject tObject)
    {
        if (prevTutorialData == null)
        {
            return false;
        }
        if (tObject.name == prevTutorialData.button_name || tObject.name == prevTutorialData.light1_name || tObject.name == prevTutorialData.light2_name)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Depth-first, pre-order search starting with tObject itself, returning the first name match.
    /// An empty name always returns null.
    /// </summary>
    GameObject SearchChild(GameObject tObject, string tName)
    {
        if (tName.Length == 0)
        {
            return null;
        }
        if (tObject.name == tName)
        {
            return tObject;
        }

        foreach (Transform aChild in tObject.transform)
        {
            GameObject aObj = SearchChild(aChild.gameObject, tName);
            if (aObj != null)
            {
                return aObj;
            }
        }
        return null;
    }

	/// <summary>
	/// Requests the saved progress and waits for the network coroutine, then reads
	/// tutorialSavePoint to set the current mode.
	/// </summary>
	public IEnumerator IE_LoadTutorialData(ZUIView tRoot)
	{
        PN_NetTutorialAPI tAPI = new PN_NetTutorialAPI();
        tAPI.Get();
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork(tRoot));

        CalculateTutorialMode(tAPI.tutorialSavePoint);
	}

    /// <summary>
    /// Jumps locally to the end point and unlocks all four categories; it sends nothing to the
    /// server.
    /// </summary>
    public void SkipTutorial()
    {
        mTutorialMode = tutorialEndPoint;
        for (int i = 0; i < tutorialUnlockStatus.Length; i++)
        {
            tutorialUnlockStatus[i] = true;
        }
    }

    public IEnumerator IE_SaveTutorialData(ZUIView tRoot)
	{
        yield return PN_SceneManager.GetInstance().StartCoroutine(IE_SaveTutorialData());
    }

    /// <summary>
    /// Waits one frame, then sends the current page's send_save_status; a current page must exist.
    /// </summary>
    public IEnumerator IE_SaveTutorialData()
    {
        yield return null;
        PN_NetTutorialAPI tAPI = new PN_NetTutorialAPI();
        tAPI.Set(currentTutorialData.send_save_status);
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
    }

    /// <summary>
    /// A result of 0 turns debug mode on and any other value turns it off; either way the window
    /// counts as closed.
    /// </summary>
    public void OnTutorialDelegate(string tIdentity, int tResult)
    {
        if (tResult == 0)
        {
            mDebugOn = true;
        }
        else
        {
            mDebugOn = false;
        }
        mDebugWindowClosed = true;
    }

    /// <summary>
    /// Runs every frame. It forces the shared mask material onto each mask and keeps the masks
    /// (unless isMaskEditMode is set), the push button and the arrow following their targets. It
    /// updates input blocking and ends a specific-manipulation page once OnMonsterDropFinished has
    /// set its flag, consuming the flag.
    /// </summary>
    void Update()
    {
        if (mMaskObj == null)
        {
            return;
        }
        foreach (TutorialObject tObj in mMaskObj)
        {
            if (tObj.tutorialObject.renderer.sharedMaterial != maskMaterial)
            {
                tObj.tutorialObject.renderer.sharedMaterial = maskMaterial;
            }
            if (!isMaskEditMode)
            {
                tObj.UpdatePosition();
            }
        }

        if (mButtonObj != null)
        {
            mButtonObj.UpdatePosition();
        }
        if (mArrowObj != null)
        {
            mArrowObj.UpdatePosition();
        }

        CheckTutorialInputBlockLogic();

        if (currentTutorialData != null)
        {
            if (currentTutorialData.specific_manipulate_mode)
            {
                if (specificManipulateFinished)
                {
                    specificManipulateFinished = false;
                    mIsTutorialShowen = false;
                }
            }
        }
    }

    /// <summary>
    /// Repeats the check after every Update of the frame, picking up flag changes that other
    /// scripts made in their own Update.
    /// </summary>
    void LateUpdate()
    {
        CheckTutorialInputBlockLogic();
    }

    /// <summary>
    /// Once the tutorial is finished and nothing is waiting, ZUIInputManager.abort is left
    /// untouched. Otherwise, a waiting page sets it to false; with no page waiting it is true only
    /// if mTutorialForceInputBlock is set.
    /// </summary>
    void CheckTutorialInputBlockLogic()
    {
        if (isTutorialFinished && (mIsTutorialShowen == false))
        {
            return;
        }
        bool aBlock = false;
        if (mIsTutorialShowen == false)
        {
            if (mTutorialForceInputBlock == true)
            {
                aBlock = true;
            }
        }
        ZUIInputManager.abort = aBlock;
    }

    /// <summary>
    /// Ignored once the tutorial is finished, so the block cannot be switched on afterwards.
    /// </summary>
    public void SetTutorialInputBlock(bool tBlock) 
    {
        if(isTutorialFinished)
        {
            return;
        }
        mTutorialForceInputBlock = tBlock; 
    }

    public bool mTutorialForceInputBlock = false;

    /// <summary>
    /// Waits tTime seconds, then runs CheckMenuTutorial with all of its conditions.
    /// </summary>
    public IEnumerator IE_CheckMenuTutorial(eTutorialMenuType tType, float tTime)
    {
        yield return new WaitForSeconds(tTime);
        CheckMenuTutorial(tType);
    }
    /// <summary>
    /// When set, Update stops moving the masks, so their positions can be adjusted by hand.
    /// </summary>
    public bool isMaskEditMode = false;
    /// <summary>
    /// When set, the PlayerPrefs "already seen" check in IE_CheckOneOffTutorial is skipped and
    /// one-off chains play again.
    /// </summary>
    public bool isOneOffAllOpenMode = false;

    /// <summary>
    /// Waits one frame, then plays a registered one-off chain once per type, remembered under
    /// "ONEOFF_TUTORIAL_KEY" plus the type name. ContinueByFortressDie and ContinueByTimeUp are not
    /// recorded while the main tutorial is unfinished, so they can repeat until then.
    /// </summary>
    public IEnumerator IE_CheckOneOffTutorial(eTutorialMenuType tType)
    {
        yield return null;

        if (!mOneOffTutorialDict.ContainsKey(tType))
        {
            yield break;
        }

        if (PlayerPrefs.HasKey("ONEOFF_TUTORIAL_KEY" + tType.ToString()) && !isOneOffAllOpenMode)
        {
            yield break;
        }
        if (tType != eTutorialMenuType.None)
        {
            if(this.isTutorialFinished || (tType != eTutorialMenuType.ContinueByFortressDie && tType != eTutorialMenuType.ContinueByTimeUp))
            {
                PlayerPrefs.SetInt("ONEOFF_TUTORIAL_KEY" + tType.ToString(), 1);
            }
        }
        PN_SceneManager.GetInstance().StartCoroutine(IE_ShowOneOffTutorial(mOneOffTutorialDict[tType]));
    }

    #region テスト用メッセージ

    /// <summary>
    /// The Msg* methods below are the targets of SendMessage, reached by a page's func_name.
    /// </summary>
    private void MsgForceFinishTutorialTD()         //血晶置きチュートリアル強制終了
    {
        GameObject aControllerObj = GameObject.Find("SubSceneController");
        PN_Scene_3000_Game aController = aControllerObj.GetComponent<PN_Scene_3000_Game>();
        aController.battle.ForceFinishTutorialTD();
    }

    public void MsgSetupPushPhone()
    {
    }

    public IEnumerator IE_SetupPushPhone()
    {
        yield break;
    }

	/// <summary>
	/// Plays a voice line and starts the final save and scene change on the scene manager.
	/// </summary>
	void MsgOpenHelp()
	{
		PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Lets_go);
		PN_SceneManager.GetInstance().StartCoroutine(IE_FinishTutorial());
	}
	
    void MsgChargeWeapon()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        // Fills skill power to its maximum and refreshes the skill display with both values cast
        // to int.
        aBattle.skillPowerNow = aBattle.skillPowerMax;
        aBattle.battleSkill.Update((int)aBattle.skillPowerNow, (int)aBattle.skillPowerMax);
    }

    /// <summary>
    /// The mode is set to the end point first, so currentTutorialData is the end page and its
    /// send_save_status is what gets sent. After the network call, it hides the overlay and changes
    /// scene to MyFarm.
    /// </summary>
    public IEnumerator IE_FinishTutorial()
    {
        mTutorialMode = tutorialEndPoint;
        PN_NetTutorialAPI aTutorialAPI = new PN_NetTutorialAPI();
        aTutorialAPI.Finish(currentTutorialData.send_save_status);
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork(PN_SceneManager.GetPlayScreen()));
        HideTutorial();
        mScreen.SetActive(false);
        
        PN_SceneManager.ChangeSceneAfterTagDownload("Tutorial", PN_SceneManager.SCENE.MyFarm);
    }

    void MsgQuestButtonShow()
    {
        PN_Scene_01_Controller SceneController = PN_Scene_01_Controller.GetInstance();
        GameObject neObj = SceneController.sceneController;
        if (neObj == null)
        {
            return;
        }
        PN_Scene_0100_MyFarm MenuScene = neObj.GetComponent<PN_Scene_0100_MyFarm>();
        if (MenuScene == null)
        {
            return;
        }
        // Passes the current page's func_wait_frame, the same count the page coroutine waits after
        // SendMessage.
        MenuScene.ShowQuestButton(currentTutorialData.func_wait_frame);
    }
    void MsgShowSummonGauge()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        PN_SceneManager.GetInstance().StartCoroutine(aBattle.IE_ShowFlareSoulGaugeByTutorial());
    }

    void MsgDecreaseSummonPower()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        PN_SceneManager.GetInstance().StartCoroutine(aBattle.IE_DecreaseFlareSoul());
    }

    void MsgRecoverFlareSoul()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        PN_SceneManager.GetInstance().StartCoroutine(aBattle.IE_IncreaseFlareSoul());
    }

    void MsgMoveCameraToEnemyTower()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.MoveCameraToEnemyTower();
    }

    void MsgMoveCameraToPlayerTower()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.MoveCameraToPlayerTower();
    }

    public void MsgForceSummonButtonEnable()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.ForceSummonButtonEnable();
    }

    public void MsgRecoverSummonButton()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.RecoverSummonButton();
    }

    /// <summary>
    /// Restores the summon button now and shows the summon gauge after 3 seconds.
    /// </summary>
    public void MsgRecoverSummonButtonAndShowSummonGauge()
    {
        MsgRecoverSummonButton();
        PN_SceneManager.GetInstance().StartCoroutine(IE_SummonGauge());
    }

    IEnumerator IE_SummonGauge()
    {
        yield return new WaitForSeconds(3);
        MsgShowSummonGauge();
    }

    public void MsgAddExpAndGold()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.AddExpAndGoldByTutorial();
    }

    public void MsgShowGachaButton()
	{
        PN_Scene_01_Controller SceneController = PN_Scene_01_Controller.GetInstance();
        GameObject neObj = SceneController.sceneController;
        if (neObj == null)
        {
            return;
        }
        PN_Scene_0100_MyFarm MenuScene = neObj.GetComponent<PN_Scene_0100_MyFarm>();
        if (MenuScene == null)
        {
            return;
        }
        MenuScene.ShowGachaButton();
	}
    public void MsgOpenSlideMenu()
    {
        PN_Scene_01_Controller SceneController = PN_Scene_01_Controller.GetInstance();
        GameObject neObj = SceneController.sceneController;
        if (neObj == null)
        {
            return;
        }
        PN_Scene_0100_MyFarm MenuScene = neObj.GetComponent<PN_Scene_0100_MyFarm>();
        if (MenuScene == null)
        {
            return;
        }
        MenuScene.OpenSlideMenu();
    }

    public void MsgOpenSlideMenuWait()
    {
    }

    public bool specificManipulateFinished = false;
    /// <summary>
    /// Records the end of a manipulation only while the current page is in
    /// specific_manipulate_mode; Update consumes the flag and releases the page.
    /// </summary>
    public void OnMonsterDropFinished()
    {
        if(currentTutorialData == null)
        {
            return;
        }
        if(!currentTutorialData.specific_manipulate_mode)
        {
            return;
        }
        specificManipulateFinished = true;
    }

    /// <summary>
    /// When the first fortress level-up window closes, the LevelUpFortress2 one-off chain starts.
    /// </summary>
    public void MsgOpenOneOffWindowByFortress1()
    {
        PN_OneOffTutorialManager.Instance.CreateOneOffTutorialWindow(OneOffTutorialOpenTiming.FORTRESS_LEVEL_UP_FIRST, OnFortresLevelUpaWindowFinished);
    }

    void OnFortresLevelUpaWindowFinished()
    {
        PN_SceneManager.GetInstance().StartCoroutine(Instance.IE_ShowOneOffTutorial(eTutorialMenuType.LevelUpFortress2));
    }

    public void MsgRentalUnit()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.ShowRentalUnit();
    }

    public void MsgUnlockFSLevel()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        aBattle.UnlockFSLevel();
    }

    public void MsgWaitFSLevelTutorial()
    {
        PN_SceneManager.GetInstance().StartCoroutine(IE_WaitFSLevelTutorial());
    }

    /// <summary>
    /// Refills flare soul, waits until the overlay screen is hidden, then waits
    /// FADE_BLACK_PANEL_FRAME as seconds before starting the LevelUpFS3 one-off chain.
    /// </summary>
    IEnumerator IE_WaitFSLevelTutorial()
    {
        MsgRecoverFlareSoul();
        while (isTutorialShown)
        {
            yield return null;
        }
        yield return new WaitForSeconds(FADE_BLACK_PANEL_FRAME);
        PN_SceneManager.GetInstance().StartCoroutine(Instance.IE_ShowOneOffTutorial(eTutorialMenuType.LevelUpFS3));
    }

    /// <summary>
    /// The FlareSoulLvUp category is unlocked only when a battle exists; outside battle nothing
    /// changes.
    /// </summary>
    public void MsgFlareSoulLevelUpFinished()
    {
        PN_Battle aBattle = PN_Battle.GetInstance();
        if (aBattle == null)
        {
            return;
        }
        tutorialUnlockStatus[(int)ePlayerTutorialCategory.FlareSoulLvUp] = true;
        aBattle.oneOffTutorialFinished = true;
    }

    public void MsgOpenOneOffWindowByFortress2()
    {
        PN_OneOffTutorialManager.Instance.CreateOneOffTutorialWindow(OneOffTutorialOpenTiming.FORTRESS_LEVEL_UP_SECOND);
        tutorialUnlockStatus[(int)ePlayerTutorialCategory.FortressLvUp] = true;
    }

    PN_TutorialMoveFingerIcon mFingerIcon;
    /// <summary>
    /// Each call adds a new finger icon to the overlay screen; MsgHideMoveFingerIcon destroys only
    /// the most recently added one.
    /// </summary>
    public void MsgShowMoveFingerIcon()
    {
        mFingerIcon = mScreen.AddView<PN_TutorialMoveFingerIcon>();
        mFingerIcon.Initialize();
    }

    public void MsgHideMoveFingerIcon()
    {
        mFingerIcon.Destroy();
    }

    public void MsgOpenContinueWindowByFortressDie()
    {
        PN_OneOffTutorialManager.Instance.CreateOneOffTutorialWindow(OneOffTutorialOpenTiming.CONTINUE, OnContinueWindowByFortressDieClosed);
    }

    void OnContinueWindowByFortressDieClosed()
    {
        PN_SceneManager.GetInstance().StartCoroutine(Instance.IE_ShowOneOffTutorial(eTutorialMenuType.ContinueByFortressDie));
    }

    /// <summary>
    /// Unpauses the battle before opening the continue window and again when it closes, then starts
    /// the ContinueByTimeUp one-off chain.
    /// </summary>
    public void MsgOpenContinueWindowByTimeUp()
    {
        PN_Battle.GetInstance().pause = false;
        PN_OneOffTutorialManager.Instance.CreateOneOffTutorialWindow(OneOffTutorialOpenTiming.CONTINUE, OnContinueWindowByTimingClosed);
    }

    void OnContinueWindowByTimingClosed()
    {
        PN_Battle.GetInstance().pause = false;
        PN_SceneManager.GetInstance().StartCoroutine(Instance.IE_ShowOneOffTutorial(eTutorialMenuType.ContinueByTimeUp));
    }

    #endregion

}
