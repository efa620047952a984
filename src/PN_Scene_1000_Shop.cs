/*
 * Runs the shop scene. On awake it waits for the shop network request, then builds the root view,
 * background, currency counters, title, footer with a back button, a hidden shop girl screen and
 * the first tab chosen by mDefaultTab. Tab clicks arrive in OnClick, which destroys the current
 * tab view and creates another; each switch may open a customize-notify overlay whose callback can
 * reopen itself. Most exits set mNextScene, and OnFixedUpdate turns that into a single fade-out
 * and scene change. The gacha tab's confirm callback instead switches straight to the gacha
 * result.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.CompilerServices;

//============================================================
//
//      ガチャ
//
//============================================================
public class PN_Scene_1000_Shop : PN_SceneController
{
    /// <summary>
    /// Filled in MakeShopGirl from the "shop_girlText" label and shown in the balloon.
    /// </summary>
    private       string         SHOP_GIRL_TEX;
    /// <summary>
    /// Set the first time OnFixedUpdate sees mNextScene set and never cleared, so the fade-out
    /// coroutine starts only once even though mNextScene stays set on later frames.
    /// </summary>
    private       bool           mChangeSceneReserved;
    /// <summary>
    /// Folder used to load the footer texture.
    /// </summary>
    private const string    mPath   = "Textures/_Scene_10_Shop/";


    /// <summary>
    /// Also passed to every tab, and OnClick searches it for an "Overray" view to remove before
    /// switching tabs.
    /// </summary>
    private ZUIScreen                       mFooterScreen;                                  // フッタースクリーン
    /// <summary>
    /// The one live tab; it is null before Prepare runs and for a moment during each switch in
    /// OnClick.
    /// </summary>
    private PN_Scene_1000_Shop_TabBase      mTabView;
    /// <summary>
    /// Read only in CreateTab to pick the first tab; after that, clicks decide.
    /// </summary>
    [Tooltip("タブの種類")]
    public          __TabKind               mDefaultTab ;

    /// <summary>
    /// Any value other than Non makes the next OnFixedUpdate fade out and change to this scene.
    /// </summary>
    public          PN_SceneManager.SCENE   mNextScene          = PN_SceneManager.SCENE.Non;    // 次のシーン

    /// <summary>
    /// Shown only while the rapis tab (identity "tab1") is the current tab.
    /// </summary>
    private         ZUIScreen               mShopGirlRoot;

    /// <summary>
    /// カスタマイズのかぶるかぶらないのフラグ
    /// </summary>
    private PN_SceneManager.SCENE mSceneDitail = PN_SceneManager.SCENE.Non;

    // UI
    private PN_UI_Money mMoney;
    private PN_UI_Lapis mLapis;
    /// <summary>
    /// This is the one counter built with a callback, OnLapisShopDelegate; the money and lapis
    /// counters get null.
    /// </summary>
    private PN_UI_Ticket mTicket;

    // ショップデータ
    private PN_NetShopData mShopData;

    /// <summary>
    /// The coroutine runs on the scene manager because mRoot is created only later, in Prepare.
    /// </summary>
    protected override void OnAwake()
    {
        PN_SceneManager.GetInstance().StartCoroutine(IE_ActiveNetwork());
    }
    
    /// <summary>
    /// Calls Active, waits for IE_ConnectNetwork to finish, then reads netShopData. Prepare
    /// therefore runs only after that wait, so mShopData is set before any tab receives it.
    /// </summary>
    private IEnumerator IE_ActiveNetwork()
    {
        // ショップAPI作成
        PN_NetShopAPI tShopAPI = new PN_NetShopAPI();
        tShopAPI.Active();
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
        
        mShopData   = tShopAPI.netShopData;
        Prepare();
    }

    private void Prepare()
    {
        // Builds the whole UI in one pass. mPlayScreen and mRoot are base-class fields that every
        // later method relies on.
        mPlayScreen = PN_SceneManager.GetPlayScreen();
        // ルートビュー
        mRoot = mPlayScreen.AddView<ZUIView>("Root");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.GetSize());
        // Fades the root in over 0.2 seconds while the rest of the UI is still being added.
        mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));

        // 背景
        ZUIImage tBGImage = mRoot.AddView<ZUIImage>("BGImage");
        tBGImage.AlignmentCenter();
        tBGImage.AnchorCenter();
        tBGImage.depth = 10f;
        tBGImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(Texture2D)) as Texture2D);
        tBGImage.SetScale(1.1111112f, 1f);

        // 背景
        ZUIImage tBGMaskImage = mRoot.AddView<ZUIImage>("BGMaskImage");
        tBGMaskImage.AlignmentCenter();
        tBGMaskImage.AnchorCenter();
        tBGMaskImage.depth = 9f;
        // Sized to the root so it covers the whole screen behind the UI.
        tBGMaskImage.SetSize(mRoot.size);
        tBGMaskImage.SetColor(0x99000000);

        // ジェム
        PN_UI_Money tMoney = new PN_UI_Money();
        tMoney.CreateCustom2(mRoot, -10, null);
        mMoney = tMoney;

        // ラピス
        PN_UI_Lapis tLapis = new PN_UI_Lapis();
        tLapis.CreateCustom2(mRoot, -10, null);
        mLapis = tLapis;

        // 粉
        PN_UI_Ticket tTicket = new PN_UI_Ticket();
        // Whatever int this counter passes is cast to a SCENE and stored in mNextScene, which
        // starts the scene change.
        tTicket.CreateCustom2(mRoot, -10, OnLapisShopDelegate);
        mTicket = tTicket;

        // タイトル・名前
        ZUIImage tTitleScrollNameBack = mRoot.AddView<ZUIImage>("Title Name Back");
        tTitleScrollNameBack.AlignmentLeftTop();
        tTitleScrollNameBack.AnchorLeftTop();
        tTitleScrollNameBack.SetLocation(10, 10);
        tTitleScrollNameBack.SetDepth(0);
        tTitleScrollNameBack.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/user_name_back", typeof(Texture2D)) as Texture2D);
        tTitleScrollNameBack.SetBorder(16, 16, 15, 15);
        tTitleScrollNameBack.SetSize(300, 44);
        tTitleScrollNameBack.SetIdentity("Player Name");

        // Text comes from the "shop_title" label and is a child of the name plate, so it moves
        // with it.
        ZUILabel tPlayerNameLabel = PN_CommonUI.CreateNormalLabel(tTitleScrollNameBack, 26, PN_M_Label.Label("shop_title"), "Title Name");
        tPlayerNameLabel.AlignmentLeftCenter();
        tPlayerNameLabel.AnchorLeftCenter();
        tPlayerNameLabel.SetLocation(30, 3);
        tPlayerNameLabel.SetDepth(-5);

        // お助けボタン
        PN_UI_HelpButton tHelpButton = PN_UI_HelpButton.CreateHelpButton(tTitleScrollNameBack, "Shop_Label");
        tHelpButton.SetColliderScale(1.1f, 1.3f);

        // フッタースクリーン
        mFooterScreen = mRoot.AddView<ZUIScreen>("FooterScreen");
        mFooterScreen.AlignmentCenter();
        mFooterScreen.AnchorCenter();
        mFooterScreen.SetSize(mPlayScreen.GetSize());
        mFooterScreen.colorFill = false;
        // The footer screen has its own camera depth of 10 and does not take input itself; the
        // back button is added to its image.
        mFooterScreen.interaction.enabled = false;
        mFooterScreen.SetDepth(-20);
        mFooterScreen.cameraDepth = 10f;

        // フッターイメージ
        Texture2D tFooter = PN_Resources.Load(mPath, "footer", typeof(Texture2D)) as Texture2D;
        ZUIImage tFooterImage = mFooterScreen.AddView<ZUIImage>("FooterImage");
        tFooterImage.AlignmentCenterBottom();
        tFooterImage.AnchorCenterBottom();
        tFooterImage.SetTexture(tFooter);
        // Width follows the root and height follows the texture, and the region matches that size.
        tFooterImage.SetSize(mRoot.size.x, tFooter.height);
        tFooterImage.SetRegion(0, 0, mRoot.size.x, tFooter.height);
        tFooterImage.depth = -50;

        // 戻るボタン
        Texture2D tButtonTexture   = PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D;

        PN_Button tBackButton     = tFooterImage.AddView<PN_Button>("BackButton");
        // The back button is tied to the ClearFirstBattle tutorial status.
        tBackButton.SetTutorialThresold(eTutorialStatus.ClearFirstBattle);
        tBackButton.depth         = -100;
        tBackButton.SetOnClickDelegate(OnClickDelegate);
        tBackButton.AlignmentLeftCenter();
        tBackButton.AnchorLeftCenter();
        tBackButton.SetTexture(tButtonTexture);
        tBackButton.SetSize(mRoot.size);
        tBackButton.SetLocation(10, 0);
        tBackButton.SetSize(tButtonTexture.width, tButtonTexture.height);
        tBackButton.se      = PN_SoundADX.Cancel;
        tBackButton.SetColliderScale(1.4f, 1.0f);

        // MakeShopGirl must run before CreateTab, because CreateTab calls SetActive on
        // mShopGirlRoot.
        MakeShopGirl();

        CreateTab();
    }

    // ショップガール
    private void MakeShopGirl()
    {

        SHOP_GIRL_TEX = PN_M_Label.Label("shop_girlText");


        // A separate screen with camera depth 11, one step above the footer screen's 10.
        mShopGirlRoot = mRoot.AddView<ZUIScreen>("ShopGirlScreen");
        mShopGirlRoot.AlignmentCenter();
        mShopGirlRoot.AnchorCenter();
        mShopGirlRoot.SetCameraDepth(11f);
        mShopGirlRoot.SetSize(mPlayScreen.GetSize());

        //NPC取得
        ZUIImage tFaceImage = PN_CommonFactory.CreateCharacterImage(43, mShopGirlRoot);
        tFaceImage.AlignmentRightBottom();
        tFaceImage.AnchorRightBottom();
        tFaceImage.depth    = -100;
        tFaceImage.SetScale(0.7f);
        tFaceImage.SetLocation(90, 100);

        // 吹き出し
        ZUIImage tBoard     = mShopGirlRoot.AddView<ZUIImage>("Board");
        tBoard.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/balloon/", "balloon_04", typeof(Texture2D)) as Texture2D);
        tBoard.AlignmentRightBottom();
        tBoard.AnchorRightBottom();
        tBoard.SetDepth(-5);
        // The negative x scale mirrors the balloon horizontally.
        tBoard.SetScale(-1.3f, 1f);
        tBoard.SetLocation(-200, 0);

        ZUILabel tLabel     = mShopGirlRoot.AddView<ZUILabel>("Label");
        tLabel.AnchorRightBottom ();
        tLabel.AlignmentRightBottom ();
        tLabel.SetText(SHOP_GIRL_TEX);
        tLabel.SetColor(0xFF390B00);
        tLabel.SetLineWidth(280f);
        tLabel.SetDepth(-10);
        tLabel.SetLocation(-200, -30);

        // Starts hidden; CreateTab and OnClick turn it on only for the rapis tab.
        mShopGirlRoot.SetActive(false);
    }
    /// <summary>
    /// Makes the same choice as OnClick but from mDefaultTab. RAPIS gives a ShopTab with the girl
    /// shown and Shop notify checks. GACHA gives a GachaTab whose extra callback is GachaClick,
    /// with Gacha checks. Any other value gives an ItemTab with Shop checks.
    /// </summary>
    private void CreateTab()
    {
        // ショップガール表示
        if (mDefaultTab == __TabKind.__RAPIS_TAB)
        {
            mShopGirlRoot.SetActive(true);
        }
        else
        {
            mShopGirlRoot.SetActive(false);
        }

        if (mDefaultTab == __TabKind.__RAPIS_TAB)
        {
            mTabView = new PN_Scene_1000_Shop_ShopTab();
            mTabView.Create(mShopData, mRoot, mFooterScreen, OnClick, delegate { });

            // mSceneDitail keeps the checked scene so the overlay callback can check that same
            // scene again.
            if (IsShowCustomDlg(PN_SceneManager.SCENE.Shop))
            {
                mSceneDitail = PN_SceneManager.SCENE.Shop;
                PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);

            }
        }
        else if (mDefaultTab.Equals(__TabKind.__GACHA_TAB))
        {
            mTabView = new PN_Scene_1000_Shop_GachaTab ();
            mTabView.Create (mShopData, mRoot, mFooterScreen, OnClick, () => GachaClick());

            if (IsShowCustomDlg(PN_SceneManager.SCENE.Gacha))
            {
                mSceneDitail = PN_SceneManager.SCENE.Gacha;
                PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);
            }
        }
        else
        {
            mTabView = new PN_Scene_1000_Shop_ItemTab();
            mTabView.Create(mShopData, mRoot, mFooterScreen, OnClick, delegate { });

            if (IsShowCustomDlg(PN_SceneManager.SCENE.Shop))
            {
                mSceneDitail = PN_SceneManager.SCENE.Shop;
                PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);
            }

        }
    }

    /// <summary>
    /// カスタマイズ画面のコールバック
    /// </summary>
    void OnCustamizeDlgNormalFinishDelegate(Object tObject)
    {
        // If the dialog picked a next scene, it is queued through mNextScene. Otherwise, while
        // dialogs remain enabled for mSceneDitail, another overlay opens with this same method as
        // its callback, so dialogs chain until one chooses a scene or none are left.
        if (PN_CommonUtility.mCustomzeNotifyData.NextScene != PN_SceneManager.SCENE.Non)
        {
            mNextScene = PN_CommonUtility.mCustomzeNotifyData.NextScene;
        }
        else if (IsShowCustomDlg(mSceneDitail))
        {
            PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);
        }
    }

    /// <summary>
    /// カスタマイズ画面が呼ばれていいかどうか
    /// </summary>
    bool IsShowCustomDlg(PN_SceneManager.SCENE tScene)
    {
        // Returns true only when IsNotify reports data for the scene and that data has mEnableDlg
        // set; otherwise it returns false.
        PN_CustomzeNotifyExistDisc tDisc = new PN_CustomzeNotifyExistDisc();
        tDisc.mScene = tScene;

        if (!PN_CommonUtility.mCustomzeNotifyData.IsNotify(ref tDisc))
        {
            return false;
        }

        PN_CustomizeDlgData tDlgData = PN_CommonUtility.mCustomzeNotifyData.GetData(ref tDisc);

        if (!tDlgData.mEnableDlg)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Refreshes the three counters every frame. The null checks cover frames before Prepare has
    /// created them.
    /// </summary>
    protected override void OnUpdate()
    {
        if (mTicket != null)
        {
            mTicket.UpdateTicket();
        }
        if (mLapis != null)
        {
            mLapis.UpdateLapis();
        }
        if (mMoney != null)
        {
            mMoney.UpdateMoney();
        }
    }

    protected override void OnLateUpdate()
    {
    }

    protected override void OnFixedUpdate()
    {
        // The current tab is updated on the fixed step, not in OnUpdate.
        if(mTabView != null)
        {
            mTabView.Update();
        }

        // mNextScene can be set by the counter callback, the back button or the overlay callback;
        // all of them end up here.
        if (mNextScene != PN_SceneManager.SCENE.Non && !mChangeSceneReserved)
        {
            mChangeSceneReserved = true;
            mRoot.StartCoroutine(IE_FadeOut());
        }
    }

    /// <summary>
    /// Fades out over 0.2 seconds, then destroys the root, removes the scene from
    /// PN_Scene_10_Controller and changes to mNextScene, in that order.
    /// </summary>
    private IEnumerator IE_FadeOut()
    {
        yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));

        // シーン遷移
        mRoot.Destroy();
        PN_Scene_10_Controller.RemoveScene();
        PN_SceneManager.ChangeScene(mNextScene);
    }

    /// <summary>
    /// Every tab receives this as its click callback, and it branches on the pointer identity
    /// "tab1", "tab2" or "tab3". With any other identity the overlay is still removed and the shop
    /// girl hidden, but the current tab stays.
    /// </summary>
    private void OnClick(ZUIPointer p)
    {
        // オーバレイを消す

        ZUIView tOverray = mFooterScreen.FindView<ZUIView>("Overray");

        if (tOverray != null)
        {
            Debug.Log("Destroy Overray");
            // The overlay is removed at once, before any new tab is built.
            Object.DestroyImmediate(tOverray.gameObject);
            tOverray = null;
        }


        if (p.identity == "tab1")
        {
            mShopGirlRoot.SetActive(true);
        }
        else
        {
            mShopGirlRoot.SetActive(false);
        }


        // Each branch destroys the old tab before creating the new one, so only one tab view
        // exists at a time.
        if (p.identity == "tab1")
        {

            if(mTabView != null)
            {
                mTabView.Destroy();
                mTabView = null;
            }

            mTabView = new PN_Scene_1000_Shop_ShopTab();
            mTabView.Create(mShopData, mRoot, mFooterScreen, OnClick, delegate { });


            if (IsShowCustomDlg(PN_SceneManager.SCENE.Shop))
            {
                mSceneDitail = PN_SceneManager.SCENE.Shop;
                PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);

            }
        }
        else if (p.identity == "tab2")
        {
            if (mTabView != null)
            {
                mTabView.Destroy();
                mTabView = null;
            }
            Debug.Log("tab2");

            mTabView = new PN_Scene_1000_Shop_GachaTab();
            mTabView.Create(mShopData, mRoot, mFooterScreen, OnClick, delegate { GachaClick(); });

            if (IsShowCustomDlg(PN_SceneManager.SCENE.Gacha))
            {
                mSceneDitail = PN_SceneManager.SCENE.Gacha;
                PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);
            }

        }
        else if (p.identity == "tab3")
        {
            if (mTabView != null)
            {
                mTabView.Destroy();
                mTabView = null;
            }

            mTabView = new PN_Scene_1000_Shop_ItemTab();
            mTabView.Create(mShopData, mRoot, mFooterScreen, OnClick, delegate { });


            if (IsShowCustomDlg(PN_SceneManager.SCENE.Shop))
            {
                mSceneDitail = PN_SceneManager.SCENE.Shop;
                PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnCustamizeDlgNormalFinishDelegate);

            }
        }
    }

    // ラビス購入
    public void OnLapisShopDelegate(int tId)
    {
        Debug.Log("tId = " + tId);
        // tId must match a SCENE enum value. For example, 0 becomes whatever SCENE member has
        // value 0.
        mNextScene = (PN_SceneManager.SCENE)tId;
    }

    // ジェム購入
    public void OnMoneyShopDelegate(int tId)
    {
        Debug.Log("tId = " + tId);
        mNextScene = (PN_SceneManager.SCENE)tId;
    }

    // 戻るボタン
    private void OnClickDelegate(ZUIPointer p)
    {
        /// 必要なシーンを追加
        PN_SceneHistoryRecordData tRecordData   = PN_SceneHistory.Instance.recordData;

        // With no history record, or a record whose nextScene is Non, the button returns to
        // MyFarm. Otherwise it goes to the recorded scene and sets the matching PN_Work flag for a
        // child view: quest detail for Campaign, castle or fortress for MyFarm, where the fortress
        // also takes parameter1 as its id.
        if (tRecordData == null)
        {
            mNextScene = PN_SceneManager.SCENE.MyFarm;
        }
        else if (tRecordData.nextScene == PN_SceneManager.SCENE.Non)
        {
            mNextScene = PN_SceneManager.SCENE.MyFarm;
        }
        else
        {
            mNextScene = tRecordData.nextScene;

            switch (tRecordData.nextScene)
            {
            case PN_SceneManager.SCENE.Campaign:

                if (tRecordData.nextChildScene == eSceneHistoryChildScene.Campaign_QuestDetail)
                {
                    PN_Work.questDetailOpen         = true;
                }

                break;

            case PN_SceneManager.SCENE.MyFarm:
                
                if (tRecordData.nextChildScene == eSceneHistoryChildScene.MyFarm_Castle)
                {
                    PN_Work.castleViewOpen         = true;
                }
                else if (tRecordData.nextChildScene == eSceneHistoryChildScene.MyFarm_Fortress)
                {
                    PN_Work.fortressViewOpen        = true;
                    PN_Work.fortressViewOpenId      = tRecordData.parameter1;
                }
                
                break;
            }

            // The record is cleared so it is used for only one back press.
            PN_SceneHistory.Instance.recordData   = null;
        }
    }

    // ガチャ確定
    private void GachaClick()
    {
        // シーンを破棄
        mRoot.DestroyImmediate();
        // Unlike IE_FadeOut, there is no fade and mNextScene is not used. The root is destroyed at
        // once and the change goes through PN_Scene_10_Controller to the gacha result.
        PN_Scene_10_Controller.RemoveScene();

        // 確認画面へ
        PN_Scene_10_Controller.ChangeScene(PN_Scene_10_Controller.SCENE.__GACHA_RESULT);
        // Clears the input abort flag after the change is requested.
        ZUIInputManager.abort = false;
    }


    /// <summary>
    /// 開放
    /// </summary>
    public void Destroy(){
        // Destroys the root immediately, with no fade.
        mRoot.DestroyImmediate();
    }


    /// <summary>
    /// タブ種類
    /// </summary>
    public enum __TabKind
    {
        /// <summary>
        /// Only RAPIS and GACHA are tested by name in CreateTab, and ITEM is reached through the
        /// else branch.
        /// </summary>
        __RAPIS_TAB,    // ラピスタブ
        __GACHA_TAB,    // ガチャタブ
        __ITEM_TAB,     // アイテムタブ
    }
};
