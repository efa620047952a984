/*
 * Runs the fusion screen, where the player picks one base monster and a set of materials (monsters
 * or experience items) and sends them to the server. OnAwake builds the UI, a scroll list fed by
 * the player's monsters plus one entry per owned experience item, and drop fields on a shared drag
 * screen. Each fixed update checks for a released drag and routes it to the base, material-slot or
 * list handler. Base and materials live in mBaseData and the static mMaterialList, with
 * mMaterialSpriteList holding their icons; after each change the predicted level is recomputed and
 * list markers refreshed. Fusing calls the network API and hands the state to
 * PN_Scene_04_Controller for the result scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Fills the PN_SceneController hooks; mPlayScreen and mRoot, used throughout, are assigned at the
/// start of OnAwake, so every other method expects OnAwake to have run first.
/// </summary>
public class PN_Scene_0400_Fusion : PN_SceneController
{
    /// <summary>
    /// Stays Non until the Back button sets it; OnFixedUpdate watches it and starts the fade-out
    /// and scene change once it holds another value.
    /// </summary>
    PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
    PN_MonsterListView mMonsterListView = new PN_MonsterListView();
    /// <summary>
    /// Refers to the shared static drag screen, so its drop fields and drag state outlive this
    /// scene; OnAwake resets it before adding this scene's fields.
    /// </summary>
    PN_DragScreen mDragScreen = PN_DragScreen.sDragScreen;
    PN_MonsterSpriteIcon mBaseSprite = new PN_MonsterSpriteIcon();
    /// <summary>
    /// Static, so the current materials are visible through GetmMaterialList and outlive the scene
    /// object; OnAwake and the Back button clear it, and IE_FuseFusion passes the same list
    /// instance on to the scene controller. Entries are monster data or PN_ItemDataToFusion
    /// wrappers for experience items.
    /// </summary>
    static List<PN_P_MonsterData> mMaterialList = new List<PN_P_MonsterData>();
    /// <summary>
    /// Icons for the materials; DrawMaterialMonster rebuilds it in mMaterialList order, and
    /// MonsterFusionExp reads each material's data back from these icons rather than from
    /// mMaterialList, so the two lists must be kept in step.
    /// </summary>
    List<PN_MonsterSpriteIcon> mMaterialSpriteList = new List<PN_MonsterSpriteIcon>();
    /// <summary>
    /// Null means no base is chosen; the fusion and recommend buttons stay disabled, and list drops
    /// onto a material slot set the base instead.
    /// </summary>
    PN_P_MonsterData mBaseData = null;
    /// <summary>
    /// Base panel shows the base monster's current level and bar; the result panel below shows the
    /// level predicted after the current materials are consumed.
    /// </summary>
    PNsub_LevelAndExp mBaseLevelAndExp = new PNsub_LevelAndExp();
    PNsub_LevelAndExp mResultLevelAndExp = new PNsub_LevelAndExp();
    ZUIView mBaseView;
    ZUIView mMaterialView;
    ZUIImage mResultBoard;
    ZUIImage mBaseImage;
    ZUIImage mMaterialImage;
    PN_Button recommendButton;
    PN_Button fusionButton;
    PN_Scene_0401_FusionResult mPN_Scene_0401_FusionResult;

    /// <summary>
    /// Data fed to the scroll list: every player monster first, then one wrapper per owned
    /// experience item appended by CreateItemList.
    /// </summary>
    List<PN_P_MonsterData> mScrollData = new List<PN_P_MonsterData>();

    /// <summary>
    /// Guards the scene change so the fade-out coroutine is started once, even though OnFixedUpdate
    /// keeps seeing a non-Non mNextScene on later steps.
    /// </summary>
    bool mChangeSceneReserved = false;
    
    /// <summary>
    /// Player-side ids of owned experience items, split into three buckets by master id 8, 9 and
    /// 10; GetItemId draws ids from these when building the fusion request.
    /// </summary>
    List<PN_ItemIdCopyData> mSmallExpItemId= new List<PN_ItemIdCopyData>();
    List<PN_ItemIdCopyData> mMidExpItemId  = new List<PN_ItemIdCopyData>();
    List<PN_ItemIdCopyData> mLargeExpItemId= new List<PN_ItemIdCopyData>();
    

    /// <summary>
    /// Pairs an owned item id with a flag telling whether it has already been placed into a fusion
    /// request, so the same copy is not sent twice.
    /// </summary>
    class PN_ItemIdCopyData
    {
        public bool Using    = false;
        public int  Id       = 0;
        
        public PN_ItemIdCopyData(int _tId, bool _tUsing)
        {
            Using = _tUsing;
            Id = _tId;
        }
    }
    
    /// <summary>
    /// Gives other code access to the shared material list; callers get the live list, not a copy.
    /// </summary>
    public static List<PN_P_MonsterData> GetmMaterialList()
    {
        return mMaterialList;
    }
    
    /// <summary>
    /// Static handle to a monster detail window; OnMonsterDetailWindowFininshDelegate destroys it
    /// and resets it to null when that window finishes.
    /// </summary>
    public static PN_MonsterDetailWindowScroll MonsterDetailWindowInst = null;

    /// <summary>
    /// Builds the whole scene in one pass: root view with fade-in, static images, result board,
    /// buttons, base and material views, drag screen, list data and drop fields. The steps are
    /// ordered by dependency: the result board must exist before the level panels attach to it, the
    /// drag screen must be parented before drop fields are created, and mScrollData must be filled
    /// before the list view is created from it.
    /// </summary>
    protected override void OnAwake()
    {
        mPlayScreen = PN_SceneManager.GetPlayScreen();
        // Create Root.
        mRoot = mPlayScreen.AddView<ZUIView>("Root");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.GetSize());
        mRoot.interaction.enabled = true;
        mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot));
        
        // Create background
        ZUIImage tImg;
        ZUIImage tBackground = mRoot.AddView<ZUIImage>("bg_stage");
        tBackground.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/composit_bg", typeof(Texture2D)) as Texture2D);
    tBackground.AlignmentCenterTop();
    tBackground.AnchorCenterTop();
    tBackground.SetDepth(-1.0f);
        tBackground.SetScale(480.0f / 432.0f); // x:y
        
        // Create Scene Name Board
        ZUIImage tNameBoard = mRoot.AddView<ZUIImage>("SceneNameBoard");
        tNameBoard.AlignmentLeftTop();
        tNameBoard.AnchorLeftTop();
        tNameBoard.SetLocation(-16f, 15f);
        tNameBoard.SetDepth(-1.0f);
        tNameBoard.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/user_name_back", typeof(Texture2D)) as Texture2D);
        tNameBoard.SetBorder(16, 16, 15, 15);
    tNameBoard.SetSize(256, 32); // ZUI bug fix
    tNameBoard.SetDepth(-1.1f); // UIの方が下で表示されてしまっていたため
    
        tImg = tNameBoard.AddView<ZUIImage>("SceneTitle");
        tImg.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/txt_scene_title", typeof(Texture2D)) as Texture2D);
        tImg.AlignmentLeftTop();
        tImg.AnchorLeftTop();
        tImg.SetLocation(26f, 0f);
        tImg.SetDepth(-1.0f);
        
        PN_UI_HelpButton mHelpButton = PN_UI_HelpButton.CreateHelpButton(tImg, "Fusion_Label");
        mHelpButton.SetColliderScale(1.0f, 2.0f);
        mHelpButton.SetColliderPadding(15.0f, 60.0f, 0.0f, 0.0f);

        mBaseImage = mRoot.AddView<ZUIImage>("base_original");
        mBaseImage.SetTexture( PN_Resources.Load("Textures/_Scene_04_Fusion/base_original", typeof(Texture2D)) as Texture2D);
        mBaseImage.AlignmentCenter();
        mBaseImage.AnchorLeftTop();
        mBaseImage.SetDepth(-1.1f); 
        mBaseImage.SetLocation(-451f, -117f);
        
        // Overlays the base image with a help button sized and centred to it, so its collider
        // spans the whole panel; the deep depth keeps it behind the icons placed later.
        PN_UI_HelpButton tHelpPNButton = mBaseImage.AddView<PN_UI_HelpButton>("pn_button");
        tHelpPNButton.AlignmentCenter();
        tHelpPNButton.AnchorCenter();
        tHelpPNButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        tHelpPNButton.depth = -100.0f;
        tHelpPNButton.SetLocation(0f, 0f);
        tHelpPNButton.SetSize(mBaseImage.size);
        tHelpPNButton.name = "Fusion_Base_Monster";
        
        tImg = mRoot.AddView<ZUIImage>("img_plus");
        tImg.SetTexture( PN_Resources.Load("Textures/_Scene_04_Fusion/img_plus", typeof(Texture2D)) as Texture2D);
        tImg.AlignmentCenter();
        // 親の座標になるので Center
        // Anchor と Pivot が違うので中心 に設定したければ Center にしなければならない.
        tImg.AnchorLeftTop();
        tImg.SetDepth(-50.0f);// -1.1f　がBase に設定されている,0.0f 以上だと動的配置したオブジェクトを
                             // 隠してしまうので注意。
        tImg.SetLocation(-269f, -178f);
        
        mMaterialImage = mRoot.AddView<ZUIImage>("base_material");
        mMaterialImage.SetTexture( PN_Resources.Load("Textures/_Scene_04_Fusion/base_material", typeof(Texture2D)) as Texture2D);
        mMaterialImage.AlignmentCenter();
        mMaterialImage.AnchorLeftTop();
        mMaterialImage.SetDepth(-1.1f); 
        mMaterialImage.SetLocation(-216f, -115f);
        
        // Same overlay for the material panel; the negative collider padding trims one side of its
        // hit area.
        PN_UI_HelpButton mHelpPNButton2 = mMaterialImage.AddView<PN_UI_HelpButton>("pn_button");
        mHelpPNButton2.AlignmentCenter();
        mHelpPNButton2.AnchorCenter();
        mHelpPNButton2.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        mHelpPNButton2.depth = -100.0f;
        mHelpPNButton2.SetLocation(0f, 0f);
        mHelpPNButton2.SetSize(mMaterialImage.size);
        mHelpPNButton2.name = "Fusion_Material_Monster";
        mHelpPNButton2.SetColliderPadding(0.0f, 0.0f, -30.0f, 0.0f);

        // 結果用のBoardを描く
        DrawFusionResultBoard(mRoot);
        
        // Both level panels start empty (null data, shown as "---") and sit at different heights
        // on the result board.
        mBaseLevelAndExp.Create(mResultBoard, 0.0f,  34.0f, null);
        mResultLevelAndExp.Create(mResultBoard, 0.0f, 123.0f, null);
        
        // All three buttons share OnClickDelegate, which dispatches on the name assigned below, so
        // each name must match a case in its switch.
        fusionButton = mRoot.AddView<PN_Button>();
        fusionButton.depth = -5.0f;
        fusionButton.SetOnClickDelegate(OnClickDelegate);
        fusionButton.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/btn_fusion", typeof(Texture2D)) as Texture2D);
        fusionButton.AlignmentRightBottom();
        fusionButton.AnchorRightBottom();
        fusionButton.SetLocation(-6.0f, 0);
        fusionButton.name = "btn_fusion";
        // Fusion starts grayed and non-interactive; CheckFusionBtnEnable turns it on once
        // IsEnableFusiton holds.
        fusionButton.grayscale = true;
        fusionButton.interaction.enabled = false;
        fusionButton.se = PN_SoundADX.OK;
        fusionButton.SetColliderScale(1.1f, 1.0f);
        
        recommendButton = mRoot.AddView<PN_Button>();
        recommendButton.depth = -5.0f;
        recommendButton.SetOnClickDelegate(OnClickDelegate);
        recommendButton.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/btn_osusume", typeof(Texture2D)) as Texture2D);
        recommendButton.AlignmentRightBottom();
        recommendButton.AnchorRightBottom();
        recommendButton.SetLocation(-166f, 0);
        recommendButton.name = "btn_osusume";
        // Recommend also starts disabled; SetUpBaseMonster enables it when the chosen base is
        // below its level limit.
        recommendButton.grayscale = true;
        recommendButton.interaction.enabled = false;
        recommendButton.se = PN_SoundADX.OK;
        recommendButton.SetColliderScale(1.1f, 1.0f);
        
        PN_Button tBackButton = mRoot.AddView <PN_Button>();
        tBackButton.depth = -5.0f;
        tBackButton.SetOnClickDelegate(OnClickDelegate);
        tBackButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/btn/","back_btn", typeof (Texture2D)) as Texture2D );
        tBackButton.AlignmentLeftBottom();
        tBackButton.AnchorLeftBottom();
        tBackButton.SetLocation(6f, 0);
        tBackButton.name = "BackButton";
        tBackButton.se = PN_SoundADX.Cancel;
        tBackButton.SetColliderScale(1.1f, 1.0f);

        // Holder for the base monster's sprite inside the base panel; it also becomes the base
        // drop field below.
        mBaseView = mBaseImage.AddView<ZUIView>("BaseView");
        mBaseView.AlignmentCenterBottom();
        mBaseView.AnchorCenterBottom();
        mBaseView.SetSize(180, 152);
        mBaseView.SetLocation(0f, -48f);

        // Holder for material icons; SetUpIcon and DrawMaterialMonster place icons at x offsets
        // inside this view.
        mMaterialView = mMaterialImage.AddView<ZUIView>("MaterialView");
        mMaterialView.AlignmentLeftBottom();
        mMaterialView.AnchorLeftBottom();
        mMaterialView.SetLocation(20f, -48f);
        mMaterialView.SetSize(464, 152);

        // DragScreen 作成
        mDragScreen.DestoryAll();
        mDragScreen.SetParentView(mRoot);
        mDragScreen.CreateScreen();

        // Material 累積Listを初期化
        if(mMaterialList != null)
            mMaterialList.Clear();

        // Monsters are added before CreateItemList appends the item wrappers, so items appear
        // after all monsters in the scroll list.
        mScrollData.AddRange(PN_P_MonsterData.list);
        
        // Also fills the three item-id buckets as a side effect of IsExpItem.
        CreateItemList();

        // Create List.
        mMonsterListView.Create(mRoot, -1.1f, delegate()
        {
            // Callback handed to the list view: it reapplies gray, deck and selection boards, then
            // marks the base with the combined select-and-deck board if it belongs to a deck or
            // the plain select board otherwise.
            SetGrayScaleFusionMonster();
            SetUpDeckMemberIcon();
            
            if (mBaseData != null)
            {
                if (IsDeckMember(mBaseData.id))
                {
                    mMonsterListView.SetSelectAndDeckMemberBoad(mBaseData.id, true);
                    mMonsterListView.SetSelectBoad(mBaseData.id, false);
                }
                else
                {
                    mMonsterListView.SetSelectAndDeckMemberBoad(mBaseData.id, false);
                    mMonsterListView.SetSelectBoad(mBaseData.id, true);
                }

                mMonsterListView.SetDeckMemberBoard(mBaseData.id, false);
            }
        },
        false, mScrollData);

        // シーンによってドロップできる場所を指示する  
        ZUIView DropField = mDragScreen.CreateDropField(mBaseView, "DropField Base", "Sprite");
        // Stretches the base drop field to 300 high, taller than the 152-high base view, so drops
        // near the base panel still land on it.
        float iSizeY = 300.0f;
        DropField.SetSizeY(iSizeY);
        DropField.SetLocationY( 0 );

        // Dropping onto the scroll area is how base and materials are removed;
        // DropFieldMonsterListProcessing handles it.
        mDragScreen.CreateDropField(mMonsterListView.GetScrollViewArea(),
                                    "DropField MonsterList", "Non");
        
        // Material slot fields are named "DropField Deck0" to "DropField Deck3"; the handlers
        // parse the trailing number as the material index.
        CreateDeckDropField();
        
        // Registers the detail-window finish handler globally; the Back button clears it again
        // when leaving.
        PN_CommonUtility.mCallBack = OnMonsterDetailWindowFininshDelegate;

        PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.MANUALLY_FUSION);
    }

    
    /// <summary>
    /// Fusion is possible only with a base that is below limitMaxLevel and at least one material.
    /// Example: a base at level 30 with limitMaxLevel 30 returns false even with four materials.
    /// </summary>
    private bool IsEnableFusiton()
    {
        // 主デーが 0 以下なら false
        if(mBaseData == null)
            return false;
        
        // 進化確認
        if(mBaseData.level >= mBaseData.limitMaxLevel)
            return false;
        
        if(mMaterialList == null)
            return false;
        
        if(mMaterialList.Count <= 0)
            return false;
        
        return true;
    }
    
    /// <summary>
    /// Called after every base or material change so the fusion button's gray look and input follow
    /// IsEnableFusiton.
    /// </summary>
    void CheckFusionBtnEnable()
    {
        if(IsEnableFusiton())
        {
            fusionButton.grayscale = false;
            fusionButton.interaction.enabled = true;
        }
        else
        {
            fusionButton.grayscale = true;
            fusionButton.interaction.enabled = false;
        }
    }

    /// <summary>
    /// Not a pure test: for master ids 8, 9 and 10 (marked small, medium and large by the code's
    /// comments) it records the item's player id, unclaimed, in the matching bucket before
    /// returning true; any other id returns false without side effects.
    /// </summary>
    private bool IsExpItem(PN_P_ItemData tData)
    {
        switch (tData.masterId) 
        {
        case 8: // 小
            PN_ItemIdCopyData tSmallItemData = new PN_ItemIdCopyData(tData.id, false);
            mSmallExpItemId.Add(tSmallItemData);
            break;
        case 9: // 中
            PN_ItemIdCopyData tMidItemData = new PN_ItemIdCopyData(tData.id, false);
            mMidExpItemId.Add(tMidItemData);
            break;
        case 10: // 大
            PN_ItemIdCopyData tLargeItemData = new PN_ItemIdCopyData(tData.id, false);
            mLargeExpItemId.Add(tLargeItemData);
            break;
        default:
            return false;
        }
        return true;
    }

    private bool IsAddItem(PN_P_ItemData tData)
    {
        if(tData == null)
            return false;
        
        int iLengrth = mScrollData.Count;
        
        for(int i = 0; i < iLengrth; i++)
        {
            PN_P_MonsterData tItem = mScrollData[i];
            if(tItem == null)
                continue;

            // 経験値アイテムじゃ無ければ
            if((tItem is PN_ItemDataToFusion) == false)
                continue;
            
            PN_ItemDataToFusion tItemToFusion = (PN_ItemDataToFusion)tItem;
            if(tItemToFusion.ItemData.id != tData.masterId)
            {
                continue;
            }
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Wraps the item's master data and its player id in a PN_ItemDataToFusion so the item can
    /// travel through the monster list, drag screen and material list like a monster.
    /// </summary>
    private bool AddItem(PN_P_ItemData tData)
    {
        if(tData == null)
            return false;
        
        PN_M_ItemData tItem = tData.master;
        
        PN_ItemDataToFusion tItemDataToFusion = new PN_ItemDataToFusion();
        tItemDataToFusion.ItemData = tItem;
        tItemDataToFusion.ForItemid = tData.id;
        
        mScrollData.Add(tItemDataToFusion);
        
        return true;
    }
    
    /// <summary>
    /// Returns a removed item wrapper to the list view's stock count; monster data is ignored and
    /// returns false.
    /// </summary>
    private bool AddItemCount(PN_P_MonsterData tMonster)
    {
        if((tMonster is PN_ItemDataToFusion) == false)
            return false;
        
        PN_ItemDataToFusion tItem = (PN_ItemDataToFusion)tMonster;
        if(tItem == null)
            return false;

        mMonsterListView.SetUpAndCountExpItemt(tItem);
        
        return true;
    }
    
    /// <summary>
    /// Walks every player item once; each experience item both lands in its id bucket and gets one
    /// scroll-list entry. Returns false only when the player item list is null.
    /// </summary>
    private bool CreateItemList()
    {
        if(PN_P_ItemData.list == null)
            return false;
        
        foreach(PN_P_ItemData tData in PN_P_ItemData.list)
        {
            // 小 中 大 の経験値アイテムでなければスキップ
            if(IsExpItem(tData) == false)
                continue;
            
            AddItem(tData);
            
        }
        return true;
    }
    
    /// <summary>
    /// Lays four material drop fields side by side, 120 wide and 260 high, shifted by half the
    /// extra width over 960. Example: screen width 1136 gives a start of 300 + 88 = 388, so fields
    /// begin at 372, 492, 612 and 732, each shifted 16 left of the running start.
    /// </summary>
    void CreateDeckDropField()
    {
        int iDeckSlotCount = 4;
        if(iDeckSlotCount < 2)
        {
            Debug.LogWarning("deckSlotCount is Too Little. Count is " + iDeckSlotCount);
            return;
        }
        
        float fDropFieldStartX = 300.0f + (mPlayScreen.GetScreenSize().x - 960.0f) / 2.0f; 

        float fSpacePitchX = 120.0f;
        
        for(int i = 0; i < iDeckSlotCount; i++)
        {
            mDragScreen.CreateDropField(fDropFieldStartX - (fSpacePitchX - 104.0f), 0, fSpacePitchX, 260.0f, "DropField Deck" + i, "Deck");
            fDropFieldStartX += fSpacePitchX;
        }
    }
    
    /// <summary>
    /// Refreshes list boards, then applies any base monster preselected by another screen through
    /// PN_CommonUtility.
    /// </summary>
    protected override void OnStart()
    {
        SetGrayScaleFusionMonster();
        
        PreSetUpBaseMonster();
    }
    
    /// <summary>
    /// Takes the first player monster whose masterId equals the given id; returns false when none
    /// matches, including when the id is 0.
    /// </summary>
    private bool PreSetUpBaseMonsterFromId(int tId)
    {
        PN_P_MonsterData tMonsterData = null;
        foreach(PN_P_MonsterData tData in PN_P_MonsterData.list)
        {
            if(tData == null)
                continue;

            if(tData.masterId != tId)
                continue;

            tMonsterData = tData;
            break;
        }

        if(tMonsterData == null)
            return false;
        
        SetUpBaseMonster(tMonsterData);
        
        SetGrayScaleFusionMonster();
        
        return true;
    }
    
    /// <summary>
    /// A preselection by master id wins; on success the id is reset to 0 so it is used once.
    /// Otherwise the preselected monster object is used and then cleared, again so a later visit
    /// does not reuse it.
    /// </summary>
    private bool PreSetUpBaseMonster()
    {
        if(PreSetUpBaseMonsterFromId(PN_CommonUtility.mFusionBaseMonsterId))
        {
            PN_CommonUtility.mFusionBaseMonsterId = 0;
            return true;
        }
        
        if(PN_CommonUtility.mFusionBaseMonster == null)
            return false;

        SetUpBaseMonster(PN_CommonUtility.mFusionBaseMonster);
        
        SetGrayScaleFusionMonster();
        
        PN_CommonUtility.mFusionBaseMonster = null;

        return true;
    }
        
    protected override void OnUpdate()
    {
    }

    protected override void OnLateUpdate()
    {
    }

    /// <summary>
    /// Drag drops are processed here each fixed step before the scene-change check.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        FusionMonsterControll();

        if (mNextScene != PN_SceneManager.SCENE.Non && !mChangeSceneReserved)
        {
            mChangeSceneReserved = true;
            mRoot.StartCoroutine(IE_FadeOut());
        }
    }

    /// <summary>
    /// Order matters: the fade must finish before the drag screen and root are destroyed, and the
    /// scene is removed from the controller before the scene manager switches.
    /// </summary>
    IEnumerator IE_FadeOut()
    {
        yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot));

        mDragScreen.DestoryAll();
        MonoBehaviour.DestroyImmediate(mRoot.gameObject);
        PN_Scene_04_Controller.RemoveScene();

        PN_SceneManager.ChangeScene(mNextScene);
    }
    
    /// <summary>
    /// Runs when the detail window finishes: the monster held in
    /// PN_CommonUtility.mFusionBaseMonster becomes the base, is removed from the materials if it
    /// was one, and the predicted result and boards are recomputed.
    /// </summary>
    void OnMonsterDetailWindowFininshDelegate()
    {
        MonsterDetailWindowInst.Destroy();
        MonsterDetailWindowInst = null;
        SetUpBaseMonster(PN_CommonUtility.mFusionBaseMonster);
        deleteMaterial(PN_CommonUtility.mFusionBaseMonster, true);
        MonsterFusionExp();
        SetGrayScaleFusionMonster();
    }
    
    /// <summary>
    /// True when any material has rarity 4 or above; fusion then asks for confirmation first.
    /// </summary>
    private bool IsMaterialSuperRarity
    {
        get
        {
            foreach(PN_P_MonsterData tMaterial in mMaterialList)
            {
                if(tMaterial.rarity >= 4)
                    return true;
            }
            
            return false;
        }
    }
    
    /// <summary>
    /// Back only sets mNextScene and clears shared state; the fade and scene change follow in
    /// OnFixedUpdate. Fusion needs a base and at least one material, and recommend needs a base.
    /// </summary>
    void OnClickDelegate(ZUIPointer p)
    {
        switch (p.name)
        {
            case "BackButton":
            {
                PN_CommonUtility.mFusionBaseMonster = null;
                PN_CommonUtility.mCallBack = null;
                mNextScene = PN_SceneManager.SCENE.MyFarm;
                mMaterialList.Clear();
                break;
            }
            case "btn_fusion":
            {
                if(mBaseData == null)
                    break;
        
                if(mMaterialList.Count == 0)
                    break;
                
                if (IsMaterialSuperRarity)
                {
                    mRoot.StartCoroutine(IE_ShowFusionAlertByRarity());
                }
                else
                {
                    mRoot.StartCoroutine(IE_FuseFusion());
                }
                
                break;
            }
            case "btn_osusume":
            {
                if (mBaseData == null)
                    break;

                RecommendSelectProcessing();
                break;
            }
        }
    }
    
    /// <summary>
    /// Shows an alert window and polls each frame until it is destroyed; Unity's overloaded null
    /// check makes the destroyed window compare equal to null, which ends the loop.
    /// </summary>
    IEnumerator IE_ShowFusionAlertByRarity()
    {
        var tWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("AlertWindow");
        
        tWindow.Initialize(-1120, string.Empty);
        while(tWindow != null)
        {
            yield return null;
        }
        
        // The window's choice is read from PN_Network.errorActionType; only Other1, marked as yes,
        // goes on to fuse, every other value abandons the fusion.
        switch(PN_Network.errorActionType)
        {
            case eErrorActionType.Other1:
                // はい
                mRoot.StartCoroutine(IE_FuseFusion());
                break;
            case eErrorActionType.Other2:
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Keeps non-null monsters whose id is in no deck, preserving order.
    /// </summary>
    private List<PN_P_MonsterData> GetListUnMuchDeckMonster(List<PN_P_MonsterData> tSrc)
    {
        List<PN_P_MonsterData> tList = new List<PN_P_MonsterData>();
        int iCount = tSrc.Count;
        for(int i = 0; i < iCount; i++)
        {
            PN_P_MonsterData tMonster = tSrc[i];
            
            if(tMonster == null)
                continue;
            
            if(IsMuchingIdToDeck(tMonster.id))
                continue;
            
            tList.Add(tMonster);
        }
        
        return tList;
    }
    
    /// <summary>
    /// Keeps non-null monsters whose rarity does not exceed the limit; with 2, rarities 1 and 2
    /// pass and 3 is dropped.
    /// </summary>
    private List<PN_P_MonsterData> GetListOptionalRealityMonster(List<PN_P_MonsterData> tSrc, int tReality)
    {
        List<PN_P_MonsterData> tList = new List<PN_P_MonsterData>();
        int iCount = tSrc.Count;
        for(int i = 0; i < iCount; i++)
        {
            PN_P_MonsterData tMonster = tSrc[i];
            
            if(tMonster == null)
                continue;
            
            if(tMonster.rarity > tReality)
                continue;
            
            tList.Add(tMonster);
        }
        return tList;
    }
    
    private List<PN_P_MonsterData> GetListCrownMarkMonster(List<PN_P_MonsterData> tSrc)
    {
        return tSrc;
    }
    
    /// <summary>
    /// Sort comparer placing higher rarity first, then higher level; returning -1 when a's rarity
    /// is larger moves a ahead. Equal rarity and level compare as 0.
    /// </summary>
    private static int CompareRecommend(PN_P_MonsterData a, PN_P_MonsterData b)
    {
        // Rarityが大きい順
        if(a.rarity != b.rarity)
            return (a.rarity < b.rarity) ? 1 : -1;

        // ,,, 基本的にLevelが大きくなるから
        if(a.level != b.level)
            return (a.level < b.level) ? 1 : -1;

        return 0;
    }   

    /// <summary>
    /// Picks materials automatically: non-deck monsters of rarity 2 or less, sorted by
    /// CompareRecommend, replacing any current materials. Shows the failure dialog when either
    /// filter leaves nothing. Items are never chosen, since only the player monster list is
    /// searched.
    /// </summary>
    private bool RecommendSelectProcessing()
    {
        // 召喚用に選択してないもの
        List<PN_P_MonsterData> tUnMuchList = GetListUnMuchDeckMonster(PN_P_MonsterData.list);
        if((tUnMuchList == null) || (tUnMuchList.Count == 0))
        {
            RecommendFailureDlg();
            
            return false;
        }

        // 指定レアリティ以下
        List<PN_P_MonsterData> tList = GetListOptionalRealityMonster(tUnMuchList, 2);
        if((tList == null) || (tList.Count == 0))
        {
            RecommendFailureDlg();
            
            return false;
        }

        // ソートしてすでに入っているMaterial削除する
        tList.Sort(CompareRecommend);
        // Removes current materials through the normal delete path, which returns item stock
        // counts to the list, then empties the list and redraws so no old icons remain.
        deleteAllMaterial(false);
        mMaterialList.Clear();

        DrawMaterialMonster();
        
        // 上限の4体まで添付状態にする
        int iCount = tList.Count;
        if(iCount > 4) 
            iCount = 4;
        
        // Only the first four sorted entries are considered and the base is skipped, so fewer than
        // four may be added. Example: sorted [A, Base, B, C, D] adds A, B and C.
        for(int i = 0; i < iCount; i++)
        {
            PN_P_MonsterData tMonsterData = tList[i];
            
            if(mBaseData.id == tMonsterData.id)
                continue;
                
            AddMaterial(tMonsterData);
        }
        
        MonsterFusionExp();
        
        mDragScreen.DragTerminate();
        
        SetGrayScaleFusionMonster();
        
        return true;
    }
    
    private void RecommendFailureDlg()
    {
        var tWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
        
        tWindow.Initialize(-1014, string.Empty);
    }
    
    /// <summary>
    /// Collects ids of monster materials for the request, skipping item wrappers; returns null
    /// rather than an empty array when there are none.
    /// </summary>
    private int[] GetMatereialMonsterIdArray()
    {
        int iLength = mMaterialList.Count;
        List<PN_P_MonsterData> tListMonster = new List<PN_P_MonsterData>();
        
        for(int i = 0; i < iLength; i++)
        {
            PN_P_MonsterData tData = mMaterialList[i];
            if(tData == null)
                continue;
            
            // アイテムが入っていたらスキップする
            if(tData is PN_ItemDataToFusion)
                continue;
            
            tListMonster.Add(tData);
        }
        
        int iCount = tListMonster.Count;
        if(iCount == 0)
            return null;
        
        int[] iRetval = new int[iCount];
        
        for(int i = 0; i < iCount; i++)
            iRetval[i] = tListMonster[i].id;
            
        return iRetval;
    }
    
    /// <summary>
    /// Claims the first unclaimed id in the bucket and marks it used before returning it, so each
    /// owned copy is handed out once; returns 0 when all are claimed.
    /// </summary>
    private int GetItemIdFromArray(List<PN_ItemIdCopyData> tList)
    {
        foreach(PN_ItemIdCopyData tData in tList)
        {
            if(tData == null)
                continue;

            // 使われていたらスキップ
            if(tData.Using)
                continue;
                
            tData.Using = true;
                
            return tData.Id;
        }
        return 0;
    }
    
    /// <summary>
    /// Maps an item wrapper's master id (8, 9 or 10) to a concrete owned player id from the
    /// matching bucket; other ids and null give 0.
    /// </summary>
    private int GetItemId(PN_M_ItemData tItemData)
    {
        if(tItemData == null)
            // 意味としてはNON_ID
            return 0;
            
        int iId = 0;
        
        switch (tItemData.id) 
        {
        case 8: // 小
            iId = GetItemIdFromArray(mSmallExpItemId);
            break;
        case 9: // 中
            iId = GetItemIdFromArray(mMidExpItemId);
            break;
        case 10: // 大
            iId = GetItemIdFromArray(mLargeExpItemId);
            break;
        default:
            return 0;
        }
        return iId;
    }
    
    /// <summary>
    /// Builds the item part of the request: one claimed player id per item wrapper in the
    /// materials, or null when there are none.
    /// </summary>
    private int[] GetMatereialItemIdArray()
    {
        int iLength = mMaterialList.Count;
        List<PN_ItemDataToFusion> tListItem = new List<PN_ItemDataToFusion>();
        
        for(int i = 0; i < iLength; i++)
        {
            PN_P_MonsterData tData = mMaterialList[i];
            if(tData == null)
                continue;
            
            // モンスターが入っていたらスキップする
            if((tData is PN_ItemDataToFusion) == false)
                continue;
            
            tListItem.Add((PN_ItemDataToFusion)tData);
        }
        
        int iCount = tListItem.Count;
        if(iCount == 0)
            return null;
        
        int[] iRetval = new int[iCount];
        
        for(int i = 0; i < iCount; i++)
            iRetval[i] = GetItemId(tListItem[i].ItemData);
            
        return iRetval;
    }

    /// <summary>
    /// Input is blocked globally for the whole request so no drags or clicks change the materials
    /// while the server call is in flight; it is released only after the result scene is requested.
    /// </summary>
    IEnumerator IE_FuseFusion()
    {
        ZUIInputManager.abort = true;
        PN_NetFusionAPI tFusionAPI = new PN_NetFusionAPI();

        int[] iMaterialIds   = GetMatereialMonsterIdArray();
        int[] iUseItemIdList = GetMatereialItemIdArray();

        tFusionAPI.fuse(mBaseData.id, iMaterialIds, iUseItemIdList);

        // Waits for the network coroutine started with the fuse request before reading its
        // response.
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));

        // Hands the live material list, base and server response to the controller, which the
        // result scene reads after this root is destroyed.
        PN_Scene_04_Controller.GetInstance().mMaterialList = mMaterialList;
        PN_Scene_04_Controller.GetInstance().mBaseData = mBaseData;
        PN_Scene_04_Controller.GetInstance().mResponseParameter = tFusionAPI.responseParameter;
        
        mRoot.DestroyImmediate();
        PN_Scene_04_Controller.RemoveScene();
    
        PN_Scene_04_Controller.ChangeScene(PN_Scene_04_Controller.SCENE.Result);
        ZUIInputManager.abort = false;
    }

    /// <summary>
    /// Predicts the level after fusion: adds each material's experience, applies the fusion bonus
    /// and passes the total to the result panel. With no base nothing changes; with no material
    /// icons the result panel is cleared.
    /// </summary>
    void MonsterFusionExp()
    {
        if(mBaseData == null)
            return;	

        int iBaseExperience = 0;
        int iMaterialCount = mMaterialSpriteList.Count;

        if(iMaterialCount == 0)
        {
            mResultLevelAndExp.ClearMonsterData();
            return;
        }
        
        // 経験値加算する, Exp
        for(int i = 0; i < mMaterialSpriteList.Count; i++)
        {
            PN_MonsterSpriteIcon tMonstSpriteIcon = mMaterialSpriteList[i];

            if(tMonstSpriteIcon.mMonsterData is PN_ItemDataToFusion)
            {
                PN_ItemDataToFusion tItem = (PN_ItemDataToFusion)tMonstSpriteIcon.mMonsterData;
                // Items contribute their fixed effect_point; monsters contribute GetAddExperience
                // computed against the base's element and rarity.
                iBaseExperience += tItem.ItemData.effect_point;
            }
            else
            {
                iBaseExperience += tMonstSpriteIcon.mMonsterData.GetAddExperience(mBaseData.element, mBaseData.rarity);
            }
        }

        // BonusRate
        PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();
        // A null ability list is treated as empty, so no bonus applies.
        PN_P_CastleData.Ability[] tAbilityList = tCastleData.GetAbilityList() ?? new PN_P_CastleData.Ability[0];
        
        PN_P_CastleData.Ability tBiggestValueEnemyAbility = null;
        // Among abilities of type 3, marked as the fusion bonus, the one with the highest rank
        // wins; on equal rank the first found is kept.
        foreach(PN_P_CastleData.Ability tAbility in tAbilityList)
        {
            // 合成ボーナス
            if(tAbility.type != 3)
                continue;

            if(tBiggestValueEnemyAbility == null)
            {
                tBiggestValueEnemyAbility = tAbility;
            }
            else
            {
                if(tAbility.rank > tBiggestValueEnemyAbility.rank)
                    tBiggestValueEnemyAbility = tAbility;
            }
        }
        
        if(tBiggestValueEnemyAbility != null)
        {
            // The parameter is a percentage. Example: parameter 150 gives 1.5, and 333 experience
            // becomes (int)499.5 = 499; fractions are truncated.
            float iRatio = tBiggestValueEnemyAbility.parameter;
            iRatio *= 0.01f;
            
            iBaseExperience = (int)(iBaseExperience * iRatio);
        }

        mResultLevelAndExp.SetMonsterAndExpData(mBaseData, iBaseExperience);
    }
    
    /// <summary>
    /// True when the id appears in any deck's monster list; deck members cannot be used as
    /// materials or moved by the swap paths.
    /// </summary>
    bool IsMuchingIdToDeck(int tId)
    {
        foreach(var decks in PN_P_DeckData.list)
        {
            foreach(var deckid in decks.monsterId)
            {
                if(tId != deckid)
                    continue;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rejects null and item wrappers, so only monsters can be the base. Replaces the previous base
    /// sprite, makes this monster the base and shows its current level.
    /// </summary>
    bool SetUpBaseMonster(PN_P_MonsterData tMonseterData)
    {
        if(tMonseterData == null)
            return false;

        if(tMonseterData is PN_ItemDataToFusion)
            return false;

        if(mBaseSprite != null)
            mBaseSprite.Destroy();

        PN_SoundADX.PlaySE(PN_SoundADX.OK);
        mBaseData = tMonseterData;
        mBaseSprite.Create(mBaseView, -1.0f, tMonseterData.GetHomeFigureScale(),
                           mBaseData, "idle", true,
                           PN_MonsterSpriteIcon.ProcessType._FusionBase);
        mBaseSprite.SetDragInputEnable(true);
        mBaseSprite.SetTapToDetailEnable(true);
        mBaseSprite.SetIdentity("Base");
        mBaseLevelAndExp.SetMonsterData(mBaseData);
        
        // Only enables recommend; it is disabled again only when the base is dragged back to the
        // list.
        if(mBaseData.level != mBaseData.limitMaxLevel)
        {
            recommendButton.grayscale = false;
            recommendButton.interaction.enabled = true;
        }
        
        CheckFusionBtnEnable();
        
        return true;
    }

    /// <summary>
    /// Appends to the end and creates only the new icon at the last index, without redrawing the
    /// others.
    /// </summary>
    bool AddMaterial(PN_P_MonsterData tMonster)
    {
        if(tMonster == null)
            return false;

        if(mMaterialList == null)
            return false;

        if(mMaterialSpriteList == null)
            return false;

        PN_SoundADX.PlaySE(PN_SoundADX.OK);
        mMaterialList.Add(tMonster);
        SetUpIcon(tMonster, mMaterialList.Count - 1);
        
        CheckFusionBtnEnable();
        
        return true;
    }

    /// <summary>
    /// Inserts at the index, creates an icon, then redraws all icons so positions follow the new
    /// order.
    /// </summary>
    bool InsertMaterial(PN_P_MonsterData tMonster, int tInsetIndex)
    {
        if(tMonster == null)
            return false;

        if(mMaterialList == null)
            return false;

        if(mMaterialSpriteList == null)
            return false;

        mMaterialList.Insert(tInsetIndex, tMonster);
        SetUpIcon(tMonster, tInsetIndex);
        DrawMaterialMonster();
        
        CheckFusionBtnEnable();
        
        return true;
    }
    
    /// <summary>
    /// Creates one material icon at the given index. Monsters step 116 per index; items step by
    /// width per size and use smaller scales for ids 9 and 10. Depth comes from the material count,
    /// so later icons sit in front.
    /// </summary>
    private bool SetUpIcon(PN_P_MonsterData tMonster, int tIndex)
    {
        // MonsterSpriteIcon 作成
        if(tMonster is PN_ItemDataToFusion == false)
        {
            // Example: a monster at index 2 is placed at x = 10 + 116 * 2 = 242.
            float x = 10 + (112 + 4) * tIndex;
            PN_MonsterSpriteIcon tMonsterIcon = new PN_MonsterSpriteIcon();
            float fFigureScale = tMonster.GetFigureScale();
            tMonsterIcon.Create(mMaterialView, -10f * mMaterialList.Count, x, 0f, 116f, 152f,
                                fFigureScale, tMonster, "Stance", false, false,
                                PN_MonsterSpriteIcon.ProcessType._FusionMaterial);
            tMonsterIcon.SetDragInputEnable(true);
            tMonsterIcon.SetTapToDetailEnable(true);
            tMonsterIcon.SetIdentity("Material");
            mMaterialSpriteList.Add(tMonsterIcon);
        }
        else
        {
            PN_ItemSpriteIcon tItemIcon = new PN_ItemSpriteIcon();
            PN_ItemDataToFusion tItem = (PN_ItemDataToFusion)tMonster;
            float fScale = 0.8f;
            float fOffsetY = 64f;
            // Example: an item of id 10 at index 1 gets x = 10 + 124 = 134, scale 0.6 and y offset
            // 52.
            float x = 10 + (112 + 8) * tIndex;
            if(tItem.ItemData.id == 9)
            {
                x = 10 + (115 + 8) * tIndex;
                fScale = 0.7f;
            }
            else if(tItem.ItemData.id == 10)
            {
                x = 10 + (116 + 8) * tIndex;
                fScale = 0.6f;
                fOffsetY = 52f;
            }
            tItemIcon.Create(mMaterialView, -10f * mMaterialList.Count, x, fOffsetY, 116f, 192f,
                                fScale, tMonster, "Stance", false, false,
                                PN_MonsterSpriteIcon.ProcessType._Non);
            tItemIcon.SetDragInputEnable(true);
            tItemIcon.SetTapToDetailEnable(true);
            tItemIcon.SetIdentity("Material");
            mMaterialSpriteList.Add(tItemIcon);
            
            // Taking an item as a material lowers its stock count in the scroll list;
            // deleteMaterialItem raises it again through AddItemCount.
            mMonsterListView.DecrementItemCounter(tMonster);
        }
        
        return true;
    }

    /// <summary>
    /// Removes the first item wrapper whose master id matches, which may be any owned copy of that
    /// size, and returns it to the list's stock count.
    /// </summary>
    bool deleteMaterialItem(int tId, bool tReRender)
    {
        PN_P_MonsterData tMatedrial = null;
        foreach(PN_P_MonsterData tData in mMaterialList)
        {
            // モンスターが入っていたらスキップする
            if(tData is PN_ItemDataToFusion == false)
                continue;
            
            PN_ItemDataToFusion tItemData = (PN_ItemDataToFusion)tData;
            if(tItemData.ItemData.id != tId)
                continue;
                
            tMatedrial = tItemData;
            break;
        }
        
        if(tMatedrial == null)
            return false;
            
        mMaterialList.Remove(tMatedrial);
        PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
        
        AddItemCount(tMatedrial);
        
        if(tReRender)
            DrawMaterialMonster();

        CheckFusionBtnEnable();
        
        return true;
    }

    /// <summary>
    /// Removes the first material with a matching id; returns false when none matches so callers
    /// can tell nothing changed.
    /// </summary>
    bool deleteMaterial(int tId, bool tReRender)
    {
        PN_P_MonsterData tMatedrial = null;
        foreach(PN_P_MonsterData tData in mMaterialList)
        {
            if(tData.id != tId)
                continue;
                
            tMatedrial = tData;
            break;
        }

        if(tMatedrial == null)
            return false;

        mMaterialList.Remove(tMatedrial);
        PN_SoundADX.PlaySE(PN_SoundADX.Cancel);

        if(tReRender)
            DrawMaterialMonster();

        CheckFusionBtnEnable();
        
        return true;
    }
    
    /// <summary>
    /// Dispatches on type: monsters are deleted by id, item wrappers by master id through
    /// deleteMaterialItem.
    /// </summary>
    bool deleteMaterial(PN_P_MonsterData tData, bool bReRender)
    {
        if(tData == null)
            return false;
        
        if(!(tData is PN_ItemDataToFusion))
            return deleteMaterial(tData.id, bReRender);

        PN_ItemDataToFusion tItem = (PN_ItemDataToFusion)tData;
        
        if(tItem == null)
            return false;
        
        if(tItem.ItemData == null)
            return false;
        
        return deleteMaterialItem(tItem.ItemData.id, bReRender);
    }

    /// <summary>
    /// Restarts from index 0 after each successful delete, since the list shrank, and steps forward
    /// only past entries that could not be deleted. Example: with three deletable entries the loop
    /// deletes at index 0 three times and ends when the list is empty.
    /// </summary>
    bool deleteAllMaterial(bool bReRender)
    {
        if(mMaterialList == null)
            return false;

        int iLength = mMaterialList.Count;
        for(int i = 0; i < iLength;)
        {
            PN_P_MonsterData tMatedrial = mMaterialList[i];
            bool bRetval = deleteMaterial(tMatedrial, bReRender);

            if(bRetval == false)
            {
                i++;
                continue;
            }

            iLength = mMaterialList.Count;
            i = 0;
        }

        return true;
    }

    /// <summary>
    /// Returns null when the index falls outside the list, including any index for an empty list,
    /// so callers can pass raw slot numbers.
    /// </summary>
    private PN_P_MonsterData GetMateriaFromMaterialList(int tIndex)
    {
        int iLength = mMaterialList.Count;
        if(PN_CommonUtility.RangeEqualOn(0, tIndex, (iLength - 1)) == false)
            return null;
        
        return mMaterialList[tIndex];
    }

    /// <summary>
    /// Removes by position; does not restore item stock counts.
    /// </summary>
    bool deleteMaterialFromIndex(int tIndex, bool bReRender)
    {
        PN_P_MonsterData tMatedrial = GetMateriaFromMaterialList(tIndex);

        if(tMatedrial == null)
            return false;

        mMaterialList.Remove(tMatedrial);
        PN_SoundADX.PlaySE(PN_SoundADX.Cancel);

        if(bReRender)
            DrawMaterialMonster();

        CheckFusionBtnEnable();
        
        return true;
    }

    /// <summary>
    /// Compares references, not ids, so it finds the exact material object; returns -1 when absent.
    /// </summary>
    int GetListIndexFromMonster(PN_P_MonsterData tMonster)
    {
        int index = -1;
        
        if(tMonster == null)
            return index;

        int iLength = mMaterialList.Count;
        
        for(int i = 0; i < iLength; i++)
        {
            PN_P_MonsterData tData = mMaterialList[i];
            if(tData != tMonster)
                continue;
                
            return i;
        }
        
        return index;
    }
    
    /// <summary>
    /// Handles the base being dropped on a material slot: the slot's monster becomes the base and
    /// the old base takes its slot. Each refusal still ends the drag.
    /// </summary>
    private bool SwaBaseToMaterial(PN_P_MonsterData tNextMaterialMonster, string _tFieldName)
    {
        if(tNextMaterialMonster == null)
        {
            mDragScreen.DragTerminate();
            return false;
        }
        
        if(IsMuchingIdToDeck(tNextMaterialMonster.id))
        {
            mDragScreen.DragTerminate();
            return false;
        }
        
        // ドロップ位置取得
        string _tStrBuf = _tFieldName.Replace("DropField Deck", string.Empty);
        int    _tIndex  = 0;
        
        // The slot number comes from the field name. Example: "DropField Deck2" leaves "2", parsed
        // to index 2.
        if(int.TryParse(_tStrBuf, out _tIndex) == false)
        {
            Debug.LogWarning("DropIndex is Invalid. It's " + _tStrBuf + "  From DropFieldDeckProcessing");
            
            mDragScreen.DragTerminate();
            return false;
        }
        
        // A slot beyond the current materials is refused, so the base cannot be dropped into an
        // empty slot this way.
        int iLength = mMaterialList.Count;
        if(PN_CommonUtility.RangeEqualOn(0, _tIndex, (iLength - 1)) == false)
        {
            mDragScreen.DragTerminate();
            return false;
        }
        
        // An item in the slot cannot become the base, so the swap is refused.
        PN_P_MonsterData tBaseMonsterData = mMaterialList[_tIndex];
        if(tBaseMonsterData is PN_ItemDataToFusion)
        {
            mDragScreen.DragTerminate();
            return false;
        }
        
        // The slot's monster is removed without redraw; InsertMaterial then redraws with the old
        // base in that same slot before the removed monster becomes base.
        PN_P_MonsterData deletatedMateria = GetMateriaFromMaterialList(_tIndex);
        deleteMaterial(deletatedMateria, false);
        
        // 素材と基礎を入れ替える
        InsertMaterial(tNextMaterialMonster, _tIndex);
        SetUpBaseMonster(tBaseMonsterData);
        MonsterFusionExp();
        
        SetGrayScaleFusionMonster();
        mDragScreen.DragTerminate();
        
        return true;
    }
    
    /// <summary>
    /// Handles a material dropped on the base field. It returns true on every path after the null
    /// check, so the drop always counts as handled.
    /// </summary>
    private bool SwaMaterialToBase(PN_P_MonsterData tNextBaseMonster)
    {
        if(tNextBaseMonster == null)
            return false;
        
        // 素材リストに無ければスルー
        int iMaterialIndex = GetListIndexFromMonster(tNextBaseMonster);
        if(iMaterialIndex == -1)
        {
            mDragScreen.DragTerminate();
            return true;
        }
        
        // With no base, the material simply moves to base and leaves the material list.
        if(mBaseData == null)
        {
            SetUpBaseMonster(tNextBaseMonster);
            deleteMaterial(tNextBaseMonster, true);
            mDragScreen.DragTerminate();
            return true;
        }

        // Baseがデッキメンバーの場合
        if(IsMuchingIdToDeck(mBaseData.id))
        {
            mDragScreen.DragTerminate();
            return true;
        }
        
        // The previous base is kept so it can take the dragged material's place at the same index
        // after the dragged one is removed.
        PN_P_MonsterData mPrevMonsterIcon = mBaseData;
        if(!SetUpBaseMonster(tNextBaseMonster))
        {
            mDragScreen.DragTerminate();
            return true;
        }

        if(mPrevMonsterIcon == null)
        {
            mDragScreen.DragTerminate();
            return true;
        }
        
        deleteMaterial(tNextBaseMonster, false);
        InsertMaterial(mPrevMonsterIcon, iMaterialIndex);
        
        mDragScreen.DragTerminate();
        
        return true;
    }

    /// <summary>
    /// Handles drops on the base field. Material icons go through the swap, list icons become the
    /// base, and other sources return false so later handlers can try.
    /// </summary>
    private bool DropFieldBaseProcessing()
    {
        if(mDragScreen.dropFieldName != "DropField Base")
            return false;

        string iTagFrom = mDragScreen.GetIconIdentity();

        // マテリアルモンスターから 
        if(iTagFrom == "Material")
        {
            SwaMaterialToBase(mDragScreen.dragMonsterData);

            return true;
        }

        if(iTagFrom != "List")
            return false;

        // 設定できなかったら
        if(SetUpBaseMonster(mDragScreen.dragMonsterData) == false)
        {
            mDragScreen.DragTerminate();
            return true;
        }

        MonsterFusionExp();
        
        mDragScreen.DragTerminate();
        SetGrayScaleFusionMonster();
        return true;
    }
    
    // 入れ替え処理
    private bool DropSwapProcesiing(string _tFieldName)
    {
        // Replaces a material when the list is full: the material at the dropped slot is removed
        // with redraw, then the dragged monster is appended at the end rather than placed at that
        // slot. Deck members are refused first.
        if(IsMuchingIdToDeck(mDragScreen.dragMonsterData.id))
            return false;

        // ドロップ位置取得
        string _tStrBuf = _tFieldName.Replace("DropField Deck", string.Empty);
        int    _tIndex  = 0;
        
        if(int.TryParse(_tStrBuf, out _tIndex) == false)
        {
            Debug.LogWarning("DropIndex is Invalid. It's " + _tStrBuf + "  From DropFieldDeckProcessing");
            return false;
        }

        // スワップ処理
        PN_P_MonsterData deletatedMateria = GetMateriaFromMaterialList(_tIndex);
        deleteMaterial(deletatedMateria, true);
        AddMaterial(mDragScreen.dragMonsterData);
        MonsterFusionExp();

        return true;
    }
    
    /// <summary>
    /// Handles drops on any material slot. The base dragged here swaps with the slot, list icons
    /// set the base when none exists, replace a slot when four materials are present, or are
    /// appended otherwise.
    /// </summary>
    private bool DropFieldMaterialProcessing()
    {
        if(mDragScreen.dropFieldName.StartsWith("DropField Deck") == false)
            return false;
        
        // ドロップされた相手を見る
        string iTag = mDragScreen.GetIconIdentity();
        
        // Baseから来たモノ
        if(iTag == "Base")
        {
            SwaBaseToMaterial(mDragScreen.dragMonsterData, mDragScreen.dropFieldName);
            return true;
        }

        // リストから来たモノ
        if(iTag != "List")
            return false;

        // Baseがまだ決まっていない場合 Baseに設定する
        if(mBaseData == null)
        {
            SetUpBaseMonster(mDragScreen.dragMonsterData);

            MonsterFusionExp();
            mDragScreen.DragTerminate();

            SetGrayScaleFusionMonster();

            return true;
        }
            
        // Swap Processing
        if(mMaterialList.Count >= 4)
        {
            // The count is checked before the deck test here, but DropSwapProcesiing repeats the
            // deck test itself.
            DropSwapProcesiing(mDragScreen.dropFieldName);

            mDragScreen.DragTerminate();

            SetGrayScaleFusionMonster();

            return true;
        }

        // ドラッグしたモンスターがデッキメンバーの場合
        if(IsMuchingIdToDeck(mDragScreen.dragMonsterData.id))
        {
            mDragScreen.DragTerminate();
            return true;
        }

        AddMaterialIntegrateProcess(mDragScreen.dragMonsterData);
        return true;
    }
    
    /// <summary>
    /// Handles drops on the scroll list: the base dragged back clears the base and both level
    /// panels; a material dragged back is removed; anything else only ends the drag.
    /// </summary>
    private bool DropFieldMonsterListProcessing()
    {
        if(mDragScreen.dragMonsterData == null)
            return false;
        
        if(mDragScreen.dropFieldName != "DropField MonsterList")
            return false;
            
        // Scroll領域の上にカーソルがあるとき
        if(mDragScreen.GetIconIdentity() == "Base")
        {
            // Clearing PN_CommonUtility.mFusionBaseMonster as well keeps the detail-window
            // callback and the next visit from restoring this base.
            mBaseSprite.Destroy();
            mBaseData = null;
            PN_SoundADX.PlaySE(PN_SoundADX.Cancel);
            PN_CommonUtility.mFusionBaseMonster = null;
            mResultLevelAndExp.ClearMonsterData();
            mBaseLevelAndExp.ClearMonsterData();
            
            recommendButton.grayscale = true;
            recommendButton.interaction.enabled = false;
            
            CheckFusionBtnEnable();
            
            return true;
        }

        // マテリアルモンスターなのか
        if(mDragScreen.GetIconIdentity() != "Material")
        {
            mDragScreen.DragTerminate();
            SetGrayScaleFusionMonster();
            return false;
        }
        
        deleteMaterial(mDragScreen.dragMonsterData, true);
        mDragScreen.DragTerminate();
        SetGrayScaleFusionMonster();
        
        return true;
    }

    /// <summary>
    /// Acts only on the release status; the handlers are tried in order and the first that returns
    /// true has already ended the drag. Otherwise the drag is ended and boards refreshed here, so a
    /// release never stays pending.
    /// </summary>
    private void FusionMonsterControll()
    {
        // eRelease
        if(mDragScreen.dragStatus != PN_DragScreen.eDRAG_STATUS.eRelease)
            return;

        if(DropFieldBaseProcessing())
            return;

        if(DropFieldMaterialProcessing())
            return;

        DropFieldMonsterListProcessing();
        
        mDragScreen.DragTerminate();
        SetGrayScaleFusionMonster();
    }
    
    /// <summary>
    /// Appends a list monster as a material, recomputes the prediction, ends the drag and refreshes
    /// boards.
    /// </summary>
    private bool AddMaterialIntegrateProcess(PN_P_MonsterData tAddMonster)
    {
        if(tAddMonster == null)
            return false;

        AddMaterial(tAddMonster);
        
        // User Exp Local Calc
        MonsterFusionExp();

        mDragScreen.DragTerminate();
        
        SetGrayScaleFusionMonster();
        
        return true;
    }

    /// <summary>
    /// Destroys every material icon and recreates them from mMaterialList. The running offset named
    /// fOffsetY is passed as the x position and grows by the width of the previous icon: 116 for
    /// monsters, 120, 123 or 124 for items.
    /// </summary>
    private void DrawMaterialMonster()
    {
        foreach(PN_MonsterSpriteIcon tSpriteIcon in mMaterialSpriteList)
        {
            tSpriteIcon.Destroy();
        }
        mMaterialSpriteList.Clear();

        int i = 1;
        float fOffsetY = 0.0f;
        float fOffsetX = 0.0f;
        // Example: a monster, then an item of id 9, then an item of id 10 are placed at x 0, 116
        // and 239.
        foreach(PN_P_MonsterData materialData in mMaterialList)
        {
            // モンスター描画
            if(materialData is PN_ItemDataToFusion == false)
            {
                PN_MonsterSpriteIcon tMonsterIcon = new PN_MonsterSpriteIcon();
                float fFigureScale = materialData.GetFigureScale();
                tMonsterIcon.Create(mMaterialView, -10f * i, fOffsetY, 0f, 116f, 152f,
                                    fFigureScale, materialData, "Stance", false, false,
                                    PN_MonsterSpriteIcon.ProcessType._FusionMaterial);
                tMonsterIcon.SetIdentity("Material");
                tMonsterIcon.SetDragInputEnable(true);
                tMonsterIcon.SetTapToDetailEnable(true);
                
                mMaterialSpriteList.Add(tMonsterIcon);
                
                fOffsetX = 116f;
            }
            else
            {
                PN_ItemSpriteIcon tItemIcon = new PN_ItemSpriteIcon();
                PN_ItemDataToFusion tItem = (PN_ItemDataToFusion)materialData;
                float fScale = 0.8f;
                float fOffsetY2 = 64f;
                if(tItem.ItemData.id == 9)
                {
                    fOffsetX = 123f;
                    fScale = 0.7f;
                }
                else if(tItem.ItemData.id == 10)
                {
                    fOffsetX = 124f;
                    fScale = 0.6f;
                    fOffsetY2 = 52f;
                }
                else
                {
                    fOffsetX = 120f;
                }
                tItemIcon.Create(mMaterialView, -10f * mMaterialList.Count, fOffsetY, fOffsetY2, 116f, 192f,
                                fScale, materialData, "Stance", false, false,
                                PN_MonsterSpriteIcon.ProcessType._Non);
                tItemIcon.SetDragInputEnable(true);
                tItemIcon.SetTapToDetailEnable(true);
                tItemIcon.SetIdentity("Material");
                mMaterialSpriteList.Add(tItemIcon);
            }

            i++;
            
            fOffsetY += fOffsetX;
        }
      
        SetGrayScaleFusionMonster();
        
        // User Exp Local Calc
        MonsterFusionExp();
    }
    
    /// <summary>
    /// Same deck membership check as IsMuchingIdToDeck, used for choosing list boards.
    /// </summary>
    private bool IsDeckMember(int tId)
    {
        foreach(var decks in PN_P_DeckData.list)
        {
            foreach(var deckid in decks.monsterId)
            {
                if(tId != deckid)
                    continue;

                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Shows the deck marker for every deck member in the scroll list.
    /// </summary>
    bool SetUpDeckMemberIcon()
    {
        foreach(var decks in PN_P_DeckData.list)
        {
            foreach(var deckid in decks.monsterId)
            {
                mMonsterListView.SetDeckMemberBoard(deckid, true);
            }
        }
        return true;
    }
    
    /// <summary>
    /// Sets the combined select-and-deck board on or off for every deck member.
    /// </summary>
    bool SetSelectAndDeckMemberBoad(bool bActive)
    {
        foreach(var decks in PN_P_DeckData.list)
        {
            foreach(var deckid in decks.monsterId)
            {
                mMonsterListView.SetSelectAndDeckMemberBoad(deckid, bActive);
            }
        }
        return true;
    }

    /// <summary>
    /// Rebuilds all list markers from current state: clears gray, grays the base, marks deck
    /// members, then marks the base with the combined board if it is in a deck. Materials are
    /// grayed and lose the combined board.
    /// </summary>
    private void SetGrayScaleFusionMonster()
    {
        mMonsterListView.ClearGrayScaleBoard();

        if(mBaseData != null)
        {
            mMonsterListView.SetGrayScaleBoard(mBaseData.id, true);
            SetUpDeckMemberIcon();
            mMonsterListView.SetDeckMemberBoard(mBaseData.id, false);

            if(IsDeckMember(mBaseData.id))
            {
                mMonsterListView.SetSelectBoad(mBaseData.id, false);
                mMonsterListView.SetDeckMemberBoard(mBaseData.id, false);
                mMonsterListView.SetSelectAndDeckMemberBoad(mBaseData.id, true);
            }
        }
        else
        {
            SetUpDeckMemberIcon();
            SetSelectAndDeckMemberBoad(false);
        }

        foreach(PN_P_MonsterData tMonster in mMaterialList)
        {
            if(mMonsterListView == null)
                break;
            // 素材となるモンスター
            mMonsterListView.SetGrayScaleBoard(tMonster.id, true);
            mMonsterListView.SetSelectAndDeckMemberBoad(tMonster.id, false);
        }
    }

    // 素材表示部分の経験値をいれる
    class PNsub_LevelAndExp
    {
        /// <summary>
        /// Small level panel: a "Lv" label, a level number and an experience bar; both the base and
        /// result panels use it.
        /// </summary>
        ZUIView mRootView;
        ZUILabel mLevelNum;
        PN_P_MonsterData mMonsterData;
        // 経験値のBar
        ZUIProgressBar mExpBar2;

        /// <summary>
        /// Level computed by GetBarSize(tData, tExp); it is written there and read right after, so
        /// the bar must be computed before the level text is set.
        /// </summary>
        int mAddLevel;

        Vector2 mDefaultLocation = new Vector2(0f, 0f);
      
        /// <summary>
        /// Returns null without building anything when the parent is null; otherwise shows the
        /// given monster's level, or "---" when it is null.
        /// </summary>
        public ZUIView Create(ZUIView tParent, float x, float y, PN_P_MonsterData tData)
        {
            // Argnument
            if(tParent == null)
                return null;

            mMonsterData = tData;
            
            mDefaultLocation.Set(x, y);
            
            mRootView = tParent.AddView<ZUIView>("LevelAndExp View");
            mRootView.AlignmentCenterTop();
            mRootView.AnchorCenterTop();
            mRootView.SetSize(88f, 48f);
            mRootView.SetLocation(x, y);
            mRootView.SetDepth(-1f);

            ZUILabel lblLevel = PN_CommonUI.CreateNormalLabel(mRootView, 24, "Lv.", "Level Label");
            lblLevel.AlignmentLeftTop();
            lblLevel.AnchorLeftTop();
            lblLevel.SetDepth(-0.1f);
            lblLevel.SetLocation(0f, 0f);
            lblLevel.SetText("Lv");
            
            mLevelNum = PN_CommonUI.CreateNormalLabel(mRootView, 24, "Lv.", "Level Num");
            mLevelNum.AlignmentRightTop();
            mLevelNum.AnchorRightTop();
            mLevelNum.SetDepth(-0.1f);
            mLevelNum.SetLocation(0f, 0f);
        
            if(mMonsterData == null)
            {
                mLevelNum.SetText("---");
                mLevelNum.SetColor(0xfffffee7);
            }
            else
            {
                mLevelNum.SetText(mMonsterData.level.ToString());
                
                // A monster at its level limit gets the distinct colour, used the same way in the
                // setters below.
                if(mMonsterData.limitMaxLevel == mMonsterData.level)
                {
                    mLevelNum.SetColor(0xffffd303);
                }
                else
                {
                    mLevelNum.SetColor(0xfffffee7);
                }
            }

            mExpBar2 = mRootView.AddView<ZUIProgressBar>("Exp Frame");
            mExpBar2.AlignmentCenterTop();
            mExpBar2.AnchorCenterTop();
            mExpBar2.SetLocation(0f, 28f);
            mExpBar2.SetSize(110f, 22f);
            mExpBar2.frame.SetTexture(PN_Resources.Load("Sprites/99_Common/slider", "bar_base", typeof(Texture2D)) as Texture2D);
            mExpBar2.frame.SetBorder(15, 15, 10, 10);
            mExpBar2.thumb.SetTexture(PN_Resources.Load("Sprites/99_Common/slider", "bar_grow", typeof(Texture2D)) as Texture2D);
            mExpBar2.thumb.SetBorder(10, 10, -4, -4);
            mExpBar2.thumb.SetPadding(0, 0, 0, 0);
            mExpBar2.state = 0f;
            mExpBar2.ratio.visible = false;
            mExpBar2.SetDepth(-13f);

            return mRootView;
        }

        public void Destroy()
        {
            if(mRootView != null)
                MonoBehaviour.DestroyImmediate(mRootView.gameObject);

            mMonsterData = null;
        }
        
        /// <summary>
        /// Shows the monster's current level and bar; at the limit the bar is forced full.
        /// </summary>
        public void SetMonsterData(PN_P_MonsterData tData)
        {
            Debug.Log("SetMonsterData");
            mMonsterData = tData;
            
            if(mMonsterData == null)
            {
                mLevelNum.SetText("---");
                mLevelNum.SetColor(0xfffffee7);
            
            }
            else
            {
                mLevelNum.SetText(mMonsterData.level.ToString());
                mExpBar2.state = GetBarSize(mMonsterData);
                
                if(mMonsterData.limitMaxLevel == mMonsterData.level)
                {
                    mLevelNum.SetColor(0xffffd303);
                    mExpBar2.state = 1f;
                }
                else
                {
                    mLevelNum.SetColor(0xfffffee7);
                }
            }
        }

        /// <summary>
        /// Shows the level and bar after adding tExp. A monster already at its limit keeps its
        /// level with a full bar; otherwise GetBarSize fills mAddLevel first and the text shows
        /// that level.
        /// </summary>
        public void SetMonsterAndExpData(PN_P_MonsterData tData, int tExp)
        {
            // Logs the level left from the previous calculation, since mAddLevel is updated only
            // further down.
            Debug.Log("SetMonsterAndExpData = " + mAddLevel);
            if(tData == null)
                return;
            
            mMonsterData = tData;

            if(mMonsterData.limitMaxLevel == mMonsterData.level)
            {
                mLevelNum.SetText(tData.level.ToString());
                mLevelNum.SetColor(0xffffd303);
                mExpBar2.state = 1f;
            }
            else
            {
                mExpBar2.state = GetBarSize(mMonsterData, tExp);
                mLevelNum.SetText(mAddLevel.ToString());
                
                if(mMonsterData.limitMaxLevel == mAddLevel)
                {
                    mLevelNum.SetColor(0xffffd303);
                }
                else
                {
                    mLevelNum.SetColor(0xfffffee7);
                }
            }
        }

        /// <summary>
        /// Resets the panel to "---", the default colour, font size 24 and an empty bar.
        /// </summary>
        public void ClearMonsterData()
        {
            mMonsterData = null;
            mLevelNum.SetText("---");
            mLevelNum.SetColor(0xfffffee7);
            mLevelNum.SetFontSize(24f);
            mExpBar2.state = 0f;
        }

        private float GetBarSize(PN_P_MonsterData tData)
        {
            return tData.GetNowExperiencePercentage();
        }

        // MonsterData, Exp
        // 加算後のレベルを mAddLevel に設定し、そのレベルでのBarの割合を返す
        private float GetBarSize(PN_P_MonsterData tData, int tExp)
        {
            // Walks levels up from 1, subtracting GetNextExperience(level + 1) from the total
            // until it is used up. Example: experience 50 plus tExp 100 is 150; if the amounts
            // were 100 then 200, level 2 is reached with 50 left, giving 50 / 200 = 0.25.
            int iExpPoint = tData.experience + tExp;
            int iCopyPoint;
            int iNowLevel = 1;
            
            while(true)
            {
                // Base Point Copy
                iCopyPoint = iExpPoint;
                // 今のレベルでの最終経験値と比較する
                iExpPoint -= tData.GetNextExperience(iNowLevel + 1);

                // A remainder of exactly 0 stays at the current level, with a ratio of 1. Reaching
                // or passing limitMaxLevel clamps mAddLevel to the limit and returns a full bar.
                if(iExpPoint <= 0)
                {
                    if(iNowLevel >= tData.limitMaxLevel)
                    {
                        iNowLevel = tData.limitMaxLevel;
                        mAddLevel = iNowLevel;

                        return 1f;
                    }
                    
                    mAddLevel = iNowLevel;

                    return (float)iCopyPoint / (float)(tData.GetNextExperience(iNowLevel + 1));
                }
                
                iNowLevel++;
            }
        }
    }

    /// <summary>
    /// Builds the result board the two level panels attach to; OnAwake must call this before
    /// creating them.
    /// </summary>
    private void DrawFusionResultBoard(ZUIView tParent)
    {
            mResultBoard = tParent.AddView<ZUIImage>("base_param");
            mResultBoard.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/base_param", typeof(Texture2D))
                                    as Texture2D);
            mResultBoard.AlignmentCenter();
            mResultBoard.AnchorLeftTop();
            mResultBoard.SetDepth(-1.1f);
            mResultBoard.SetLocation(320f, -262f);
            ZUIImage tImage = mResultBoard.AddView<ZUIImage>("txt_kekka");
            tImage.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/txt_kekka", typeof(Texture2D))
                              as Texture2D);
            tImage.AlignmentCenterTop();
            tImage.AnchorCenterTop();
            tImage.SetDepth(-0.1f);
            tImage.SetLocation(0f, -10f);
            
            tImage = mResultBoard.AddView<ZUIImage>("img_triangle");
            tImage.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/img_triangle", typeof(Texture2D))
                              as Texture2D);
            tImage.AlignmentLeftTop();
            tImage.AnchorLeftTop();
            tImage.SetDepth(-0.1f);
            tImage.SetLocation(54f, 88f);
    }
}
