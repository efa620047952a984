/*
 * Builds a modal news and present list. On awake it creates a root view, a dimming background and
 * a dialog frame, then a coroutine asks the server for one page of news. The page fills a scroll
 * view with a row per non-null entry, followed by Next/Prev page buttons, and plays an entry
 * motion. Row buttons go through OnClickDelegate, which reads the button identity as an index into
 * mArrivalsInfoList and the button name to pick an action. mIsConnection is a busy flag that makes
 * OnClickDelegate ignore taps while a request runs. Closing fades the background and plays the
 * exit motion, then sets mChangeScene so that OnUpdate destroys the views and switches scene on a
 * later frame.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PN_Scene_0900_Present : PN_SceneController
{
    /// <summary>
    /// Plain holder that pairs a running counter and a NEWS_DETALTYPE grouping kind with one news
    /// detail record.
    /// </summary>
    public class PN_ConvertNewsData
    {
        public int TotalCounter = 0;
        public NEWS_DETALTYPE DitailType = NEWS_DETALTYPE._NICE_MULTI_TODAY;
        public PN_NetNewsDetailData NewsDetailData = null;
    }
    protected const string DENY_NAME = "DENY";//否認ボタン
    /// <summary>
    /// Pages are numbered from 1. mPageIndex is clamped to this value, and the Prev button is
    /// hidden while the index is at it.
    /// </summary>
    protected const int TOP_NEWS_PAGE_INDEX = 1;
    /// <summary>
    /// OnClickPageBtn compares the pointer's name with this to tell Next from Prev; any other name
    /// is treated as Prev.
    /// </summary>
    protected const string NEXT_NAME = "NextBtn";
    protected const string PREV_NAME = "PrevBtn";

    protected const float BtnFontSize = 22;

    /// <summary>
    /// Passed as the location argument of SendLike when a like is sent from a news row.
    /// </summary>
    private const int LIKE_WITH_NEWS = 4;

    /// <summary>
    /// Vertical pitch between rows. The content height is this pitch times (entries + 1), with the
    /// extra slot for the page buttons; for example, 10 entries give 98 × 11 = 1078.
    /// </summary>
    protected const float mInfoSizeH = 98f;

    public enum NEWS_DETALTYPE
    {
        _NICE_MULTI_TODAY,            //いいね！（今日もらった連続系）
        _NICE_MULTI_OTHER,            //いいね！（今日以外もらった連続系）
        _FRIEND_ACCEPT_MULTI_TODAY,   //フレンド受付済み(＋フレ申請)（今日もらった連続系）
        _FRIEND_ACCEPT_MULTI_OTHER,   //フレンド受付済み(＋フレ申請)（今日以外もらった連続系）
        _FRIEND_APPROVAL_MULTI_TODAY, //フレンド申請承認（今日もらった連続系）
        _FRIEND_APPROVAL_MULTI_OTHER, //フレンド申請承認（今日以外もらった連続系）
        _JOIN_MULTI_TODAY,            //10を超えた連続系、登録系の表示（今日もらった連続系）
        _JOIN_MULTI_OTHER,            //10を超えた連続系、登録系の表示（今日以外もらった連続系）
		_PRE_JOIN_MULTI_TODAY,		  //10を超えた連続系、事前登録の表示（今日もらった連続系）
		_PRE_JOIN_MULTI_OTHER,		  //10を超えた連続系、事前登録の表示（今日以外もらった連続系）
        _SINPLE                       //連続系でないもの
    }

    private const int mMultiDisplayNewsMax = 4; //4件以上をまとめる.

    /// <summary>
    /// Static values are reset in OnAwake. This one is set from the selected row, or from a
    /// window's farm button, just before the exit sequence starts.
    /// </summary>
    public static int friend_farm_id = 0;
	/// <summary>
	/// Stays 0 unless IsShowCustomDlg accepts the id passed by an admin news row.
	/// </summary>
	public static int castamize_dialog_id = 0;

	public static int friend_status = 0;

    /// <summary>
    /// Used only on the overlay path of OnUpdate: Non removes the overlay without changing scene,
    /// any other value is passed to PN_SceneManager.ChangeScene.
    /// </summary>
    protected static PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
    /// <summary>
    /// Set to Friend by the FriendFarm button and to Invite by the FriendInvite button; reset to
    /// Non in OnAwake.
    /// </summary>
    private static PN_SceneManager.SCENE mNextSceneCopy = PN_SceneManager.SCENE.Non;
    public static PN_SceneManager.SCENE NextScene
    {
        get
        {
            return mNextScene;
        }
        set
        {
            mNextScene = value;
        }
    }
    public static PN_SceneManager.SCENE NextSceneCopy
    {
        get
        {
            return mNextSceneCopy;
        }
        set
        {
            mNextSceneCopy = value;
        }
    }

    /// <summary>
    /// Raised by OnFinishEndMotion once the exit motion ends. OnUpdate does nothing until it is
    /// true, then tears down once and clears it.
    /// </summary>
    private bool mChangeScene = false;
    /// <summary>
    /// When not Unknown, OnUpdate switches to this sub-scene through PN_Scene_09_Controller instead
    /// of leaving the present screen; the SocialLog button sets it.
    /// </summary>
    protected PN_Scene_09_Controller.SCENE mLocalScene = PN_Scene_09_Controller.SCENE.Unknown;

    /// <summary>
    /// Counts rows whose PushAlreadyReadInfo was false when they were created. It is only
    /// incremented here, so it accumulates across page loads.
    /// </summary>
    private int mInitialAlreadyRead = 0;

    protected ZUIScreen mOverlayScreen;
    protected ZUIView mContents;
    protected ZUIImage mFrameView;
    protected ZUIScrollView mPresentListView;

    /// <summary>
    /// Busy flag set by the request coroutines. OnClickDelegate returns at once while it is true.
    /// </summary>
    protected bool mIsConnection = false;
    protected PN_UI_AutoCombine mAutoCombine;

    /// <summary>
    /// Both page buttons are rebuilt with every list. CreateScrollView nulls them, so
    /// setPageButtonState does nothing until CreateNewsLitNews adds new ones.
    /// </summary>
    protected PN_Button mNextBtn = null;
    protected PN_Button mPrvBtn = null;

    /// <summary>
    /// News data of the row last clicked in OnClickDelegate, or null before any row is chosen.
    /// IsFrienFarm, GetFriendId and GetFriendStatus read it without a null check, so they need a
    /// selected row.
    /// </summary>
    private PN_NetNewsDetailData netNewsData
    {
        get
        {
            if (mNewsArrivalsInfo != null) return mNewsArrivalsInfo.netNewsData;
            else return null;
        }
    }

    /// <summary>
    /// One-based page number sent to PN_NetNewsAPI.Get.
    /// </summary>
    protected int mPageIndex = TOP_NEWS_PAGE_INDEX;

    private PN_NewArrivalsInfo mNewsArrivalsInfo = null;

    /// <summary>
    /// Rows of the page on screen, in creation order. The list index equals the identity string
    /// given to each row's buttons, and the list is cleared each time the scroll view is rebuilt.
    /// </summary>
    private List<PN_NewArrivalsInfo> mArrivalsInfoList = new List<PN_NewArrivalsInfo>();

    private ZUIImage mBG;

    /// <summary>
    /// Builds the view tree top-down: optional overlay screen, root, background, contents, then the
    /// form, and only then starts loading. The root starts at alpha 0, so nothing shows until the
    /// entry motion plays.
    /// </summary>
    protected override void OnAwake()
    {
        friend_farm_id = 0;
		castamize_dialog_id = 0;

        mNextScene = PN_SceneManager.SCENE.Non;
        mNextSceneCopy = PN_SceneManager.SCENE.Non;

        // GameObject.Find returns null when no object has this name, and the next line would then
        // throw.
        GameObject screen = GameObject.Find("PlayScreen2D");
        
        mPlayScreen = screen.GetComponent<ZUIScreen>();

        PN_SceneManager tInstance = PN_SceneManager.GetInstance();
        // In overlay mode the root sits on its own screen with the scene manager's camera depth,
        // interaction enabled and throwToParent off. OnUpdate destroys that screen instead of the
        // root.
        if (tInstance.overlayScene)
        {
            mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay Screen", "UI");
            mOverlayScreen.AlignmentCenter();
            mOverlayScreen.AnchorCenter();
            mOverlayScreen.SetSize(mPlayScreen.size);
            mOverlayScreen.SetCameraDepth(tInstance.overlayCameraDepth);
            mOverlayScreen.colorFill = false;
            mOverlayScreen.interaction.throwToParent = false;
            mOverlayScreen.interaction.enabled = true;

            mRoot = mOverlayScreen.AddView<ZUIView>("Root");
        }
        else
        {
            mRoot = mPlayScreen.AddView<ZUIView>("Root");
        }

        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.size);
        // The entry motion in GetStartAndEndMotion animates alpha from 0 to 1.
        mRoot.SetAlpha(0);

        // Dimming layer drawn behind the content at depth 10. It starts invisible, IE_WaitBgFadeIn
        // fades it in after the entry motion, and IE_End fades it out.
        mBG = mRoot.AddView<ZUIImage>("BG");
        mBG.AlignmentCenter();
        mBG.AnchorCenter();
        mBG.SetSize(mPlayScreen.size);
        mBG.SetLocation(0, 0);
        mBG.SetColor(0X99000000);
        mBG.depth = 10f;
        mBG.alpha = 0;

        mContents = mRoot.AddView<ZUIView>("Contents");
        mContents.AlignmentCenter();
        mContents.AnchorCenter();
        mContents.SetSize(mPlayScreen.size);
        mContents.SetLocation(0, 0);

        // InitForm must run before loading starts, because CreateScrollView adds the list to
        // mFrameView.
        InitForm();

        OnAwakeInStart();
    }

    /// <summary>
    /// Virtual hook for subclasses. The default starts loading the first page on mRoot.
    /// </summary>
    protected virtual void OnAwakeInStart()
    {
        mRoot.StartCoroutine(IE_GetNewsList());
    }

    /// <summary>
    /// フォーム初期化  
    /// </summary>
    private void InitForm()
    {
        // Full-size image behind the dialog. It shares the close identity below, so OnClick treats
        // a tap on it like the close button.
        ZUIImage tCommonBG = mContents.AddView<ZUIImage>("CommonBG");
        tCommonBG.SetTexture(null);
        tCommonBG.SetSize(mContents.size);
        tCommonBG.SetDepth(-0.1f);
        Debug.Log("mcontents size : " + mContents.size);

        string tTitleName = GetSceneTitleLabelName();
        string tCloseBtnId = "close btn";
        mFrameView = PN_CommonUI.CreateDialogView(mContents, new Vector2(774f, 492f), tTitleName, tCloseBtnId, OnClick, false);
        tCommonBG.identity = tCloseBtnId;
        tCommonBG.SetOnClickDelegate(OnClick); ;

        // Empty footer area anchored to the bottom centre, 960 by 155, raised 15 units.
        ZUIView FooterInfo = mContents.AddView<ZUIView>("FooterInfo");
        FooterInfo.AlignmentCenterBottom();
        FooterInfo.AnchorCenterBottom();
        FooterInfo.SetSize(960f, 155f);
        FooterInfo.SetLocation(0, -15f);
        FooterInfo.SetDepth(-1f);
    }

    /// <summary>
    /// The vertical scroll bar is created under mRoot, not inside the scroll view, so it has to be
    /// destroyed on its own before the list. The method returns early when no list exists.
    /// </summary>
    private void DestroyScrollView()
    {
        if (mPresentListView == null) return;
        if (mPresentListView.scrollBarOV != null)
        {
            mPresentListView.scrollBarOV.DestroyImmediate();
        }
        mPresentListView.DestroyImmediate();
        mPresentListView = null;
    }

    /// <summary>
    /// Subclasses override this to show a different title; the default is the present news label.
    /// </summary>
    protected virtual string GetSceneTitleLabelName()
    {
        return PN_M_Label.Label("present_news");
    }

    /// <summary>
    /// Always removes the previous list first. The list takes the frame width, and its height is
    /// the frame height minus 74 at the top and 18 at the bottom (a 492-tall frame gives 400),
    /// placed 74 below the frame's top.
    /// </summary>
    protected void CreateScrollView()
    {
        DestroyScrollView();
        mNextBtn = null;
        mPrvBtn = null;

        mPresentListView = mFrameView.AddView<ZUIScrollView>("PresentList");
        mPresentListView.AlignmentCenterTop();
        mPresentListView.AnchorCenterTop();
        mPresentListView.SetSize(mFrameView.size.x, mFrameView.size.y - 74f - 18f);
        mPresentListView.SetLocation(0f, 74f);
        mPresentListView.SetScalingEnabled(false);
        mPresentListView.SetBounces(true);
        mPresentListView.SetClipType(ZUIScreen.ZUIClipType.Soft);
        mPresentListView.SetClipSoftness(0, 16);
        mPresentListView.SetMargin(0, 0, 16, -20);
        mPresentListView.scrollBarIV.visible = false;
    }

    /// <summary>
    /// The label is added to mRoot, not to the list, so DestroyScrollView does not remove it.
    /// </summary>
    protected void MakeNoItemView()
    {
        ZUILabel mSystemLabel = PN_CommonUI.CreateNormalLabel(mRoot, 34, PN_M_Label.Label("present_no_news"), "Label");
        mSystemLabel.AlignmentCenter();
        mSystemLabel.AnchorCenter();
        mSystemLabel.SetLocation(20, 0f);
        mSystemLabel.SetDepth(-600f);
    }

    /// <summary>
    /// The list is rebuilt and the rows cleared before the null check, so a page without
    /// news_details leaves an empty list with no page buttons. setPageButtonState then returns
    /// early because both buttons are null.
    /// </summary>
    private void CallScrollViewNews(PN_NetNewsAPI tApiData)
    {
        CreateScrollView();

        mArrivalsInfoList.Clear();

        if (tApiData.newsData.news_details == null)
        {
            return;
        }

        // One slot per detail entry plus one for the page-button row. Null entries still count
        // toward this height even though no row is drawn for them.
        int tViewNum = tApiData.newsData.news_details.Length + 1;
        mPresentListView.contentView.SetSize(mFrameView.size.x, mInfoSizeH * tViewNum);

        // Rows are 60 narrower than the list and 78 tall, which leaves a 20-unit gap inside each
        // 98-unit slot.
        Vector2 tInfoSize = new Vector2(mPresentListView.GetSize().x - 60, 78f);
        CreateNewsLitNews(tApiData, tInfoSize);

        // バーを作る
        PN_UI_ScrollBarV lscrollbar = new PN_UI_ScrollBarV(mRoot, -5f, 353f, -13f, 310f);
        lscrollbar.scrollBar.AlignmentCenter();
        lscrollbar.scrollBar.AnchorLeftCenter();
        mPresentListView.SetScrollBarOV(lscrollbar.scrollBar);
    }

    /// <summary>
    /// The no-news label appears only when the server sent no detail array at all. An array whose
    /// entries are all null shows an empty list instead.
    /// </summary>
    private void ShowViewNews(PN_NetNewsAPI tApiData)
    {
        CallScrollViewNews(tApiData);

        if (tApiData.newsData.news_details == null)
        {
            MakeNoItemView();
        }
    }

    /// <summary>
    /// True only for a non-null row whose PushAlreadyReadInfo is false.
    /// </summary>
    private bool IsInitialAlreadyReadInfo(PN_NewArrivalsInfo tInfo)
    {
        if (tInfo == null) return false;
        if (tInfo.PushAlreadyReadInfo == true) return false;
        return true;
    }

    /// <summary>
    /// Stacks the rows 98 apart. Null entries are skipped, and the button identity is the row's
    /// index in mArrivalsInfoList.
    /// </summary>
    private void CreateNewsLitNews(PN_NetNewsAPI tApiData, Vector2 tInfoSize)
    {
        // Y position of the next row. It advances only when a row is added, so the page buttons
        // end up directly below the last real row; for example, three rows put them at 294.
        float tNowHeight = 0f;

        for (int i = 0; i < tApiData.newsData.news_details.Length; i++)
        {
            PN_NetNewsDetailData tNewsData = tApiData.newsData.news_details[i];
            if (tNewsData == null)
            {
                continue;
            }

            PN_NewArrivalsInfo tInfo = new PN_NewArrivalsInfo();
            // Row click handlers for admin news go straight into Create. The checks below leave
            // such rows without OnClickDelegate.
            tInfo.Create(mPresentListView.contentView, tInfoSize, tNewsData, OnClickDelegateAdminNewsGotoScene, OnClickDelegateAdminNewsCustomDlg);
            tInfo.rootView.SetLocation(20, tNowHeight);

            if (tInfo.netNewsData.collect_flag) //いいね！連続押し
            {
                if (!tInfo.AdminNewsEnable)
                {
                    tInfo.mainButton.SetOnClickDelegate(OnClickDelegate);
                    // The count taken before the Add below is the index this row is about to get.
                    // OnClickDelegate parses it back to find the row.
                    tInfo.mainButton.identity = mArrivalsInfoList.Count.ToString();
                }
            }
            else          //それ以外は今まで通り。
            {
                // Rows without a collect flag may have no main button, so only those are checked
                // for null here.
                if (tInfo.mainButton != null)
                {
                    if (!tInfo.AdminNewsEnable)
                    {
                        tInfo.mainButton.SetOnClickDelegate(OnClickDelegate);
                        tInfo.mainButton.identity = mArrivalsInfoList.Count.ToString();
                    }
                }
            }

            if (tInfo.subButton != null)
            {
                if (!tInfo.AdminNewsEnable)
                {
                    tInfo.subButton.SetOnClickDelegate(OnClickDelegate);
                    tInfo.subButton.identity = mArrivalsInfoList.Count.ToString();
                }
            }

            mArrivalsInfoList.Add(tInfo);
            tNowHeight += mInfoSizeH;

            // Counted after the row is added, whether or not its buttons were wired.
            if (IsInitialAlreadyReadInfo(tInfo))
            {
                mInitialAlreadyRead++;
            }
        }

        // One texture shared by both page buttons.
        Texture2D tPageBtnTex = PN_Resources.Load("Sprites/99_Common/btn_brown", "btn_SSS_brown", typeof(Texture2D)) as Texture2D;

        ZUIView content = mPresentListView.contentView;

        mNextBtn = content.AddView<PN_Button>();
        mNextBtn.depth = -5;
        mNextBtn.SetOnClickDelegate(OnClickPageBtn);
        mNextBtn.SetTexture(tPageBtnTex);
        mNextBtn.AlignmentLeftTop();
        mNextBtn.AnchorLeftTop();
        // Next sits at x 620 and Prev at x 21, both on the row below the last news row.
        mNextBtn.SetLocation(620, tNowHeight);

        var tNextLabel = mNextBtn.AddDefaultLabel(PN_M_Label.Label("present_next"));
        tNextLabel.SetFontSize(BtnFontSize);
        tNextLabel.effectType = ZUIRenderer.ZUIEffectType.Outline;
        mNextBtn.name = NEXT_NAME;

        mPrvBtn = content.AddView<PN_Button>();
        mPrvBtn.depth = -5;
        mPrvBtn.SetOnClickDelegate(OnClickPageBtn);
        mPrvBtn.SetTexture(tPageBtnTex);
        mPrvBtn.AlignmentLeftTop();
        mPrvBtn.AnchorLeftTop();
        mPrvBtn.SetLocation(21, tNowHeight);

        var tPrvLabel = mPrvBtn.AddDefaultLabel(PN_M_Label.Label("present_previous"));
        tPrvLabel.SetFontSize(BtnFontSize);
        tPrvLabel.effectType = ZUIRenderer.ZUIEffectType.Outline;
        mPrvBtn.name = PREV_NAME;
        // Starts with Next hidden, while Prev follows mPageIndex. IE_GetNewasListPage calls this
        // again with the server's next_page_flag once the list is built.
        setPageButtonState(0,false);
    }

    /// <summary>
    /// クローズ時
    /// </summary>
    /// <param name="p"></param>
    public virtual void OnClick(ZUIPointer p)
    {
        // Only the close identity, from the button or the background image, is handled, and only
        // when the pointer state is Always.
        if (!p.identity.Equals("close btn")) return;
        if (p.state == (int)ZUIClickType.Always)
        {
            mContents.abortWithChildren = true;
            mRoot.StartCoroutine(IE_End());
        }
    }

    protected IEnumerator IE_End()
    {
        // Fades the background out over 0.2 seconds and polls each frame until it stops. Only then
        // does the exit motion start; its finish delegate hands over to OnUpdate through
        // mChangeScene.
        PN_Motion.FadeOut(mBG, 0, 0.2f);
        while (true)
        {
            if (!mBG.transition.IsPlaying()) break;
            yield return null;
        }

        mRoot.transition.Play(GetStartAndEndMotion(false));
        mRoot.transition.SetOnFinishDelegate(OnFinishEndMotion);
    }

    protected override void OnUpdate()
    {
        // Teardown waits for the flag, so views are destroyed in OnUpdate and not inside the
        // transition callback.
        if (!mChangeScene) return;

        PN_SceneManager tSceneMgr = PN_SceneManager.GetInstance();

        //--- シーン切り替えを行う
        if (mLocalScene != PN_Scene_09_Controller.SCENE.Unknown)
        {
            if (tSceneMgr.overlayScene)
            {
                mOverlayScreen.Destroy();
            }
            else
            {
                mRoot.DestroyImmediate();
            }

            PN_Scene_09_Controller.ChangeScene(mLocalScene);
            mLocalScene = PN_Scene_09_Controller.SCENE.Unknown;
            mChangeScene = false;
            return;
        }

        // Overlay mode removes the overlay and the sub-scene, and changes the main scene only when
        // an admin news row set mNextScene.
        if (tSceneMgr.overlayScene)
        {
            mOverlayScreen.Destroy();
            PN_Scene_09_Controller.RemoveScene();
            PN_SceneManager.RemoveOverlayScene(null);

            if (mNextScene != PN_SceneManager.SCENE.Non)
            {
                PN_SceneManager.ChangeScene(mNextScene);
            }
        }
        else
        {
            // Without an overlay, closing always returns to MyFarm.
            mRoot.DestroyImmediate();
            PN_Scene_09_Controller.RemoveScene();

            PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
        }
        mChangeScene = false;
    }

    private void OnFinishEndMotion(ZUITransition t)
    {
        // Clears the finish delegate so this runs once, then stops every coroutine on mRoot before
        // OnUpdate destroys the views.
        if (t != null) t.SetOnFinishDelegate(null);

        mRoot.StopAllCoroutines();

        mChangeScene = true;
    }

    /// <summary>
    /// A value of -1 means no dialog for that button. The main button's id is used first, then the
    /// sub button's, otherwise 0; for example, main -1 and sub 5 give 5.
    /// </summary>
    private int GetCustomDlgId(PN_NewArrivalsInfo tInfo)
    {
        if (tInfo == null) return 0;
        if (tInfo.mainBtnCustomDlgId != -1) return tInfo.mainBtnCustomDlgId;
        if (tInfo.subBtnCustomDlgId != -1) return tInfo.subBtnCustomDlgId;
        return 0;
    }

    private bool IsShowCustomDlg(int tId)
    {
        // Returns false unless notify data exists for the id, a dialog record is found for it, and
        // that record has mEnableDlg set.
        PN_CustomzeNotifyExistidDisc tDisc = new PN_CustomzeNotifyExistidDisc();
        tDisc.Id = tId;
        tDisc.Remove = false;

        if (!PN_CommonUtility.mCustomzeNotifyData.IsNotify(ref tDisc))
        {
            return false;
        }

        PN_CustomizeDlgData tDlgData = PN_CommonUtility.mCustomzeNotifyData.GetDataFromId(ref tDisc);
        if (tDlgData == null)
        {
            return false;
        }

        if(!tDlgData.mEnableDlg)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps an admin news scene code to a scene: 1 to 8 map in order from Title to Privilege, and
    /// 16 maps to Campaign. Any other value, such as 9, gives Non, which OnUpdate treats as simply
    /// closing the overlay.
    /// </summary>
    private PN_SceneManager.SCENE GetSceneNum(int tNum)
    {
        PN_SceneManager.SCENE tScene = PN_SceneManager.SCENE.Non;

        switch (tNum)
        {
            case 1:
                tScene = PN_SceneManager.SCENE.Title;
                break;
            case 2:
                tScene = PN_SceneManager.SCENE.MyFarm;
                break;
            case 3:
                tScene = PN_SceneManager.SCENE.Gacha;
                break;
            case 4:
                tScene = PN_SceneManager.SCENE.Deck;
                break;
            case 5:
                tScene = PN_SceneManager.SCENE.Fusion;
                break;
            case 6:
                tScene = PN_SceneManager.SCENE.Friend;
                break;
            case 7:
                tScene = PN_SceneManager.SCENE.Shop;
                break;
            case 8:
                tScene = PN_SceneManager.SCENE.Privilege;
                break;
            case 16:
                tScene = PN_SceneManager.SCENE.Campaign;
                break;
            default:
                tScene = PN_SceneManager.SCENE.Non;
                break;
        }

        return tScene;
    }


    protected bool IsFrienFarm()
    {
        // True when the selected row has player_friend, or a target_player with a non-null player.
        // It needs mNewsArrivalsInfo set.
        if (netNewsData.news_options == null) return false;
        if (netNewsData.news_options.player_friend != null) return true;
        if (netNewsData.news_options.target_player == null) return false;
        if (netNewsData.news_options.target_player.player == null) return false;
        return true;
    }

    private int GetFriendId()
    {
        // Uses the same lookup order as IsFrienFarm: player_friend's friend_player_id wins over
        // target_player.player.id, and -1 means neither is present.
        if (netNewsData.news_options == null) return -1;
        if (netNewsData.news_options.player_friend != null) return netNewsData.news_options.player_friend.friend_player_id;
        if (netNewsData.news_options.target_player == null) return -1;
        if (netNewsData.news_options.target_player.player == null) return -1;
        return netNewsData.news_options.target_player.player.id;
    }


    private int GetFriendStatus()
    {
        // Only player_friend carries a status; otherwise 0.
        if (netNewsData.news_options == null) return 0;
        if (netNewsData.news_options.player_friend != null) return netNewsData.news_options.player_friend.status;
        return 0;
    }

    protected virtual void OnClickDelegate(ZUIPointer p)
    {
        // Ignores taps while a request coroutine holds the busy flag.
        if (mIsConnection)
            return;

        ZUIButton tBtn = p.hitGameObject.GetComponent<ZUIButton>();
        if (tBtn != null)
        {
            // Blocks further taps on this button. The Test, FriendInvitation and PreRegistration
            // paths clear the block again; the other cases leave it set.
            tBtn.interaction.abort = true;
        }
        else
        {
            return;
        }
        // int.Parse throws on a non-numeric identity. Row buttons get their list index as identity
        // in CreateNewsLitNews.
        int tArrayIndex = int.Parse(p.identity);

        if (tArrayIndex == -1)
        {
            PN_Debug.LogWarning(" ALL GET HA naiyo!!");
            tBtn.interaction.abort = false;
        }
        else
        {
            if (string.IsNullOrEmpty(tBtn.identity)) return;
            if (string.IsNullOrEmpty(tBtn.name)) return;
            // Out-of-range indexes are ignored before the row lookup. The lookup makes this row
            // the one netNewsData and the friend helpers read.
            if (0 > tArrayIndex || tArrayIndex >= mArrivalsInfoList.Count) return;
            mNewsArrivalsInfo = mArrivalsInfoList[tArrayIndex];
            if (mNewsArrivalsInfo == null) return;
            // The button name is set by the row, and each case maps one name to one action.
            switch (tBtn.name)
            {
                //フレンド申請承認ボタン
                case "FriendApply":
                    // Accept path, since isCancel is false. The row's label is refreshed in
                    // IE_AcceptFriend once the call ends.
                    mRoot.StartCoroutine(IE_AcceptFriend(netNewsData.news_options.player_friend.friend_player_id, false));
                    break;
                //フレンドファームシーンへ
                case "FriendFarm":
                    if (IsFrienFarm())
                    {
                        // Friend id and status are copied into the statics before the exit
                        // sequence, which tears the screen down.
                        friend_farm_id = GetFriendId();
                        friend_status = GetFriendStatus();
                        mNextSceneCopy = PN_SceneManager.SCENE.Friend;
                        mRoot.StartCoroutine(IE_End());
                    }
                    break;
                //フレンド申請画面シーンへ
                case "FriendInvite":
                    mNextSceneCopy = PN_SceneManager.SCENE.Invite;
                    mRoot.StartCoroutine(IE_End());
                    break;
                //げっとボタン
                case "Precent":
                    // Receives this one present, then IE_ReceivePresent reloads the list from page
                    // 1.
                    mRoot.StartCoroutine(IE_ReceivePresent(netNewsData.news_options.player_present.id, netNewsData.body));
                    break;
                //いいね！返し押下
                case "Nice":
                    mRoot.StartCoroutine(IE_Like(mNewsArrivalsInfo.nicePlayerID, LIKE_WITH_NEWS, tBtn));
                    break;
                //ソーシャルログ
                case "SocialLog":
                    mLocalScene = PN_Scene_09_Controller.SCENE.SocialLog;
                    mRoot.StartCoroutine(IE_End());
                    break;
                //フレンドへの誘いボタン
                case "FriendInvitation":
                    mRoot.StartCoroutine(IE_FriendInvitation(mNewsArrivalsInfo.netNewsData, tBtn));
                    break;
                //事前登録報酬ボタンを押した
                case "PreRegistration":
                    mRoot.StartCoroutine(IE_PreRegistration(mNewsArrivalsInfo.netNewsData, tBtn));
                    break;
                case "Test":
                    tBtn.interaction.abort = false;
                    mRoot.StartCoroutine(IE_Test());
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Callback for admin news rows. An unknown code stores Non, so the screen still closes, and
    /// the call always returns true.
    /// </summary>
    private bool OnClickDelegateAdminNewsGotoScene(int tSceneNum)
    {
        mNextScene = GetSceneNum(tSceneNum);
        mRoot.StartCoroutine(IE_End());

        return true;
    }

    /// <summary>
    /// If the dialog may not be shown, the id is reset to 0 and false is returned, so the screen
    /// stays open.
    /// </summary>
    private bool OnClickDelegateAdminNewsCustomDlg(int tDlgId)
    {
        if (!IsShowCustomDlg(tDlgId))
        {
            castamize_dialog_id = 0;
            return false;
        }

        castamize_dialog_id = tDlgId;
        mRoot.StartCoroutine(IE_End());

        return true;
    }

    protected ZUIMotion GetStartAndEndMotion(bool isStart)
    {
        // The off-screen point is the screen's lower-left corner moved by (40, 120) from the
        // centre; a 960 by 640 screen gives (-440, -200). Entry moves from there to the centre,
        // and exit moves back.
        Vector2 originPos = new Vector2(-mPlayScreen.size.x * 0.5f + 40, -mPlayScreen.size.y * 0.5f + 120);

        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.location.enabled = true;
        tMotion.location.duration = 0.3f;

        if (isStart)
        {
            tMotion.location.start = originPos;
            tMotion.location.end = Vector2.zero;
        }
        else
        {
            tMotion.location.start = Vector2.zero;
            tMotion.location.end = originPos;
        }

        // Alpha and scale run over the same 0.3 seconds: 0 to 1 on entry, 1 to 0 on exit. Both
        // replace the current value outright.
        tMotion.alpha.enabled = true;
        tMotion.alpha.duration = 0.3f;
        tMotion.alpha.start = isStart ? 0 : 1;
        tMotion.alpha.end = isStart ? 1 : 0;
        tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;

        tMotion.scale.enabled = true;
        tMotion.scale.duration = 0.3f;
        tMotion.scale.start = isStart ? Vector2.zero : Vector2.one;
        tMotion.scale.end = isStart ? Vector2.one : Vector2.zero;
        tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;

        return tMotion;
    }

    protected IEnumerator IE_WaitBgFadeIn()
    {
        while (true)
        {
            // Waits for the root transition to finish, then fades the background in over 0.2
            // seconds. After IE_GetNewasListPage has already waited, the first check passes at
            // once.
            if (!mRoot.transition.IsPlaying())
            {
                PN_Motion.FadeIn(mBG, 0, 0.2f);
                break;
            }
            yield return null;
        }
        yield return null;
    }

    protected IEnumerator IE_AcceptFriendApi(int table_id, bool isCancel)
    {
        PN_NetFriendAPI tFriendApi = new PN_NetFriendAPI();
        if (isCancel)
        {
            tFriendApi.Deny(table_id);
        }
        else
        {
            tFriendApi.Accept(table_id);
        }

        // Deny or Accept only queues the request; the network coroutine sends it. On failure no
        // dialog is opened.
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());

        if (!PN_Network.isSuccess) yield break;

        string[] tButtonName = new string[1] { PN_M_Label.Label("common_ok") };
        if (isCancel)
        {
            PN_AlertDialog.Open(mRoot, 100, string.Empty, PN_M_Label.Label("present_friendRefuse"), tButtonName, null);
        }
        else
        {
            PN_AlertDialog.Open(mRoot, 100, string.Empty, PN_M_Label.Label("present_friendApproval"), tButtonName, null);
        }
    }
    
    protected IEnumerator IE_FrendRequestApi(int terget_player_id)
    {
        // フレンド申請
        PN_NetFriendAPI tApi = new PN_NetFriendAPI();
        // Queues a friend request for the given player. The confirmation dialog opens only if the
        // network call succeeds.
        tApi.Send(terget_player_id);

        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());

        if (!PN_Network.isSuccess) yield break;

        yield return null;

        // ダイアログ
        // 「フレンド申請を送りました。」
        string[] tButtonName = new string[1] { PN_M_Label.Label("common_ok") };
        PN_AlertDialog.Open(mRoot, 100, string.Empty, PN_M_Label.Label("friend_sendRequest"), tButtonName, null);
    }

    protected IEnumerator IE_LikeApi(int player_id , int tLocation ,ZUIButton tBtn)
    {
        // A one-off tutorial window is given the chance to open before the like is sent.
        yield return mRoot.StartCoroutine(PN_OneOffTutorialManager.Instance.IE_OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.GET_SOCIAL_POINT));
        int[] playeridarray = { player_id };
        PN_Debug.Log("SEND LIKE :" + player_id);
        PN_NetFriendAPI tApi = new PN_NetFriendAPI();
        tApi.SendLike(playeridarray, tLocation);
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
        if (!PN_Network.isSuccess) yield break;
        yield return null;

        //いいね返し成功
        PN_UI_SocialPoint tSocialPointData = new PN_UI_SocialPoint();
        // Shows the social points returned by the server, anchored to the pressed button.
        tSocialPointData.Create(tBtn, -100f, tApi.netSendLikeData.add_social_point);

    }

    protected IEnumerator IE_GetPresent(int tPrecentId, string tPresentBody)
    {
        // Sets the busy flag but does not clear it; IE_ReceivePresent clears it after the list
        // reload.
        mIsConnection = true;
        int[] tPresentIdArray = new int[1];
        tPresentIdArray[0] = tPrecentId;
        PN_NetPresentAPI tPresentApi = new PN_NetPresentAPI();

        // A present id of -1 receives everything, and any other id receives just that present.
        if (tPrecentId == -1)
        {
            tPresentApi.ReceiveAll();
        }
        else
        {
            tPresentApi.Receive(tPresentIdArray);
        }

        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));

        yield return null;

        // Shows one result window per received present, in order, and waits each frame until the
        // window reports IsFinish before destroying it.
        for (int i = 0; i < tPresentApi.receivePresentData.present_receive_result.Length; i++)
        {
            PN_ReceivePresentWindow tWindow = new PN_ReceivePresentWindow();
            tWindow.Create(mRoot, tPresentApi.receivePresentData.present_receive_result[i], -200f, tPresentBody);

            yield return null;
            while (true)
            {
                yield return null;
                if (tWindow.IsFinish)
                {
                    break;
                }
            }
            tWindow.Destroy();
        }

        // Destroys any leftover object with this name. Auto combine then runs with a finish
        // delegate that always returns true.
        GameObject tWindowGameObj = GameObject.Find("PN_ReceivePresentWindow");
        if (tWindowGameObj != null) {
            Object.Destroy(tWindowGameObj);
        }
        PN_UI_AutoCombine tAutoCombine = new PN_UI_AutoCombine();
        yield return mRoot.StartCoroutine(tAutoCombine.IE_AutCombine(mRoot, new PN_UI_AutoCombine.OnFinishDelegateToPush(OnPresendFinishDelegate)));
    }

    private bool OnPresendFinishDelegate()
    {
        return true;
    }

    /// <summary>
    /// Next follows the server flag. Prev shows only when mPageIndex is above 1, so on page 1 Prev
    /// is hidden and inactive. Each button's abort flag and active state are always set together.
    /// </summary>
    protected void setPageButtonState(int nowPage, bool tisNext)
    {
        if (mNextBtn == null) return;
        if (mPrvBtn == null) return;

        if (tisNext)
        {
            mNextBtn.abort = false;
            mNextBtn.SetActive(true);
        }
        else
        {
            mNextBtn.abort = true;
            mNextBtn.SetActive(false);
        }

        if (mPageIndex > TOP_NEWS_PAGE_INDEX)
        {
            mPrvBtn.abort = false;
            mPrvBtn.SetActive(true);
        }
        else
        {
            mPrvBtn.abort = true;
            mPrvBtn.SetActive(false);
        }

        return;
    }

    /// <summary>
    /// テスト
    /// </summary>
    /// <returns></returns>
    private IEnumerator IE_Test()
    {
        // Opens the friend invitation window with locally built item data instead of a news
        // record, then waits for it to finish.
        PN_NetSaveResourceData tItem = new PN_NetSaveResourceData();
        tItem.resource_content = 1;
        tItem.resource_type = (int)eSaveResourceType.Item;
        tItem.resource_value = 1;

        PN_FriendInvitionWindow tWindow = new PN_FriendInvitionWindow();
        tWindow.Create(mRoot, tItem, -200f, "TEST MESSAGE");
        tWindow.farmbuttonDelegate = OnClickWindowFarmButton;

        yield return null;
        while (true)
        {
            yield return null;
            if (tWindow.IsFinish)
            {
                break;
            }
        }
        tWindow.Destroy();
        yield return null;
    }

    /// <summary>
    /// 事前登録達成報酬ウィンドウ
    /// </summary>
    private IEnumerator IE_PreRegistration(object tData, ZUIButton tBtn)
    {
        // Shows the pre-registration reward window for the row's news data and waits frame by
        // frame until it finishes. It then re-enables the button that OnClickDelegate blocked.
        PN_PreRegistrationWindow tWindow = new PN_PreRegistrationWindow();
        tWindow.Create(mRoot, tData, -200f, "TEST ");
        tWindow.farmbuttonDelegate = OnClickWindowFarmButton;

        yield return null;
        while (true)
        {
            yield return null;
            if (tWindow.IsFinish)
            {
                break;
            }
        }
        tWindow.Destroy();

        if (tBtn != null)
        {
            tBtn.interaction.abort = false;
        }
    }
    /// <summary>
    /// フレンドへの誘いウィンドウ.
    /// </summary>
    private IEnumerator IE_FriendInvitation(object tData, ZUIButton tBtn)
    {
        // Same wait-and-destroy pattern as IE_PreRegistration. The window's farm button is routed
        // to OnClickWindowFarmButton.
        PN_FriendInvitionWindow tWindow = new PN_FriendInvitionWindow();
        tWindow.Create(mRoot, tData, -200f, "TEST MESSAGE");
        tWindow.farmbuttonDelegate = OnClickWindowFarmButton;

        yield return null;
        while (true)
        {
            yield return null;
            if (tWindow.IsFinish)
            {
                break;
            }
        }
        tWindow.Destroy();

        if (tBtn != null)
        {
            tBtn.interaction.abort = false;
        }

        yield return null;
    }

    private void OnClickWindowFarmButton(object o)
    {
        // The window passes a ZUIPointer as object. On the Always state, the farm button's
        // identity is parsed as the friend farm id, then the exit sequence starts.
        ZUIPointer p = (ZUIPointer)o;
        if (p.state == (int)ZUIClickType.Always)
        {
            ZUIButton tBtn = p.gameObject.GetComponent<ZUIButton>();
            if (tBtn != null)
            {
                friend_farm_id = int.Parse(tBtn.identity);
                mRoot.StartCoroutine(IE_End());
            }
        }
        return;
    }

    //--
    //--リスト作成系
    //--

    private IEnumerator IE_GetNewsList()
    {
        // Initial load: fetch and show page 1 with its entry motion, then fade the background in,
        // then clear the busy flag.
        mIsConnection = true;
        yield return mRoot.StartCoroutine(IE_GetNewasListPage());
        yield return mRoot.StartCoroutine(IE_WaitBgFadeIn());
        yield return null;
        mIsConnection = false;
    }

    private IEnumerator IE_ReceivePresent(int tPrecentId, string tPresentBody)
    {
        // The list is always reloaded from page 1 after a present is received.
        yield return mRoot.StartCoroutine(IE_GetPresent(tPrecentId, tPresentBody));
        mPageIndex = TOP_NEWS_PAGE_INDEX;
        yield return mRoot.StartCoroutine(IE_GetNewasListPage());

        mIsConnection = false;
    }

    private IEnumerator IE_AcceptFriend(int table_id, bool isCancel)
    {
        mIsConnection = true;
        // After the accept call, the clicked row's friend label is updated even if the network
        // call failed.
        yield return mRoot.StartCoroutine(IE_AcceptFriendApi(table_id, isCancel));
        yield return null;
        mNewsArrivalsInfo.UpdateFriendAppryLabel();
        mIsConnection = false;
    }

    private void OnClickPageBtn(ZUIPointer p)
    {
        // A Prev tap on page 1 stays on page 1. Both directions destroy the current list before
        // the new page is requested.
        if (p.name.Equals(NEXT_NAME))
        {
            mPageIndex++;
        }
        else
        {
            mPageIndex--;
            if (mPageIndex < TOP_NEWS_PAGE_INDEX) mPageIndex = TOP_NEWS_PAGE_INDEX;
        }

        // プラスでもマイナスでも初めに削除する.
        DestroyScrollView();

        mRoot.StartCoroutine(IE_GetNewasListPage());
    }

    private IEnumerator IE_GetNewasListPage()
    {
        mIsConnection = true;

        // Requests mPageIndex, builds the list, sets the page buttons from next_page_flag, and
        // replays the entry motion on mRoot. The busy flag is cleared only after that motion
        // stops.
        PN_NetNewsAPI tNewsApi = new PN_NetNewsAPI();
        tNewsApi.Get(mPageIndex);
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
        ShowViewNews(tNewsApi);
        setPageButtonState(mPageIndex, tNewsApi.newsData.next_page_flag);

        yield return null;

        mRoot.transition.Play(GetStartAndEndMotion(true));
        while (mRoot.transition.isPlaying) yield return null;

        mIsConnection = false;
    }

    private IEnumerator IE_Like(int player_id, int tLocation, ZUIButton tBtn)
    {
        mIsConnection = true;
        yield return mRoot.StartCoroutine(IE_LikeApi(player_id, tLocation, tBtn));

        // After the like call returns, the button is blocked, disabled and relabelled as done, so
        // each row can be liked once per list build.
        if (tBtn != null)
        {
            tBtn.abort = true;
            tBtn.enabled = false;
            tBtn.GetLabel().text = PN_M_Label.Label("common_niceDone");
        }

        mIsConnection = false;
    }
}
