/*
 * Builds one quest card on the quest selection screen. The card is a button whose identity,
 * Quest_<masterId>_Button, is matched by PN_QuestSelect.OnClick. It carries a background and
 * badges for cleared missions, an area-stage-quest number, the title, a thumbnail, clear or lock
 * markers and at most one event icon. Initialize must run before any other member, since GetSize
 * and the animation methods use the views it creates. Clear and lock markers depend on quest ids
 * stored in PlayerPrefs: a card whose marker is still due is built without the clear icon or with
 * a lock. PlayClearIconAnim and PlayNewIconAnim then add the marker and store the id, so later
 * builds show it statically.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class PN_QuestSelectPanel : ZUIView
{
    /// <summary>
    /// Used as the x and y offset of the text and lock icons and as the text icons' rotation.
    /// </summary>
    private const float TEXT_ICON_Y = 20;
    /// <summary>
    /// Indexed by the number of cleared badges, 0 to 3.
    /// </summary>
    private string[] mBgImagePath = {
        "Textures/_Scene_02_Campaign/QuestSelect/quest_base_0",
        "Textures/_Scene_02_Campaign/QuestSelect/quest_base_1",
        "Textures/_Scene_02_Campaign/QuestSelect/quest_base_2",
        "Textures/_Scene_02_Campaign/QuestSelect/quest_base_3"
    };
    
    
    /// <summary>
    /// One image per badge position; three entries, matching the cap of 3.
    /// </summary>
    private string[] mBadgeImagePath = {
        "Textures/_Scene_02_Campaign/QuestSelect/mark_mission1_L",
        "Textures/_Scene_02_Campaign/QuestSelect/mark_mission2_L",
        "Textures/_Scene_02_Campaign/QuestSelect/mark_mission3_L"
    };
    ZUIView mRoot 
    { 
        get { 
            return this;
        }
    } 

    /// <summary>
    /// Screen whose OnClick receives this card's button clicks.
    /// </summary>
    private PN_QuestSelect      mOwner             = null;                   //!< 親のマップビュー 
    /// <summary>
    /// Set only when a lock is shown; IE_PlayNewIconAnim plays its break animation if present.
    /// </summary>
    private PN_CampaignLockIcon mLockIcon          = null; 
    private PN_P_QuestData      mQuestData         = null; 
    public PN_P_QuestData questData
    {
        get
        { 
            return this.mQuestData; 
        } 
    } 

    private ZUIButton mButton; 
    /// <summary>
    /// Valid only after Initialize has created mButton.
    /// </summary>
    public Vector2 GetSize() 
    { 
        return this.mButton.GetSize(); 
    } 
    /// <summary>
    /// The thumbnail; clear, new and event icons are added under it.
    /// </summary>
    private ZUIView mIconRoot = null;

    public void Initialize(PN_QuestSelect tQuestSelect, PN_P_QuestData tQuestData, Texture2D tLockTexture , ZUIView tStageView)
    {
        this.mQuestData = tQuestData;
        this.mOwner = tQuestSelect;

        var tButton = mRoot.AddView<PN_Button> ("QuestPanel" + this.mQuestData.masterId + "Button");
        tButton.SetTutorialThresold(eTutorialStatus.Start); 
        // The button takes the card's own depth.
        tButton.depth = mRoot.GetDepth(); 
        tButton.SetOnClickDelegate (this.mOwner.OnClick); 
        tButton.se = PN_SoundADX.OK; 
        tButton.AlignmentCenter (); 
        tButton.AnchorCenter (); 
        // PN_QuestSelect.OnClick compares against this exact string; changing either side breaks
        // quest selection.
        tButton.SetIdentity ("Quest_" + this.mQuestData.masterId + "_Button"); 
        this.mButton = tButton;
        tButton.SetColliderScale(1.1f, 1); 
        tButton.SetColliderPadding(0, 0, 0, 5); 

        // Counts cleared missions from the start of missionIdList, stopping at the first uncleared
        // one. A mission id missing from the hash is replaced by 1. Example: clear flags true,
        // false, true give 1.
        int ntQuestBadge = 0;
        // クエストバッジ 
        for (int i = 0; i < this.mQuestData.missionIdList.Length; i ++)
        {
            var tMissionId = this.mQuestData.missionIdList[i];
            if (PN_P_MissionData.hash.ContainsKey(tMissionId) == false) tMissionId = 1; 
            PN_P_MissionData tMission = PN_P_MissionData.hash[tMissionId];

            if (tMission.clearFlag)
            {
                ntQuestBadge ++;
            }else{
                break;
            }

        }
        // Capped at 3 so the count stays inside mBgImagePath and mBadgeImagePath.
        if (ntQuestBadge >= 3)
        {
            ntQuestBadge = 3;
        }
        tButton.SetTexture((Texture)(PN_Resources.Load(mBgImagePath[ntQuestBadge], typeof(Texture2D)) as Texture2D)); 
        
        // バッジ入れ
        float ntBadgeWidth = 52;
        ZUIView tBadgeView = tButton.AddView<ZUIView> ();
        tBadgeView.AlignmentCenterBottom();
        tBadgeView.AnchorCenterBottom();
        tBadgeView.SetLocation(4, -32);
        for (int i = 0; i < ntQuestBadge; i ++)
        {
            var oneBadge = tBadgeView.AddView<ZUIImage>("Badge_" + i.ToString());
            oneBadge.AlignmentLeftCenter();
            oneBadge.AnchorLeftCenter();
            // Badges sit 52 apart: x 0, 52 and 104 for three.
            oneBadge.SetLocation(ntBadgeWidth * i, -3);
            oneBadge.SetDepth(-1);
            oneBadge.SetTexture((Texture)(PN_Resources.Load(mBadgeImagePath[i], typeof(Texture2D)) as Texture2D));
        }
        tBadgeView.SetSize(168, 1); 

        ZUILabel tAreaTitle = tButton.AddView<ZUILabel> ("Area Title"); 
        tAreaTitle.AlignmentCenterTop (); 
        tAreaTitle.AnchorCenterTop (); 
        tAreaTitle.SetLocation(0, 38); 
        tAreaTitle.SetFontSize (16); 
        tAreaTitle.SetShadowScale (2, 2); 
        tAreaTitle.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tAreaTitle.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tAreaTitle.SetEffectColor(0xff390b00);
        tAreaTitle.SetLineWidth(120);
        // The middle number is the 1-based position of the current stage in the area's stage list,
        // counted up to the matching masterId; with no match it ends as the list length. Example:
        // area 2, third stage, quest index 1 gives 2-3-1.
        var ntArea = PN_P_AreaData.hash[PN_Player.currentAreaNo];
        var tStageList = ntArea.GetStageListData();
        var ntCurrentStage = PN_P_StageData.hash[PN_Player.currentStageNo];
        int ntStageCounter = 0;
        foreach (var oneStage in tStageList)
        {
            ntStageCounter ++;
            if (oneStage.masterId == ntCurrentStage.masterId) break;
        }
        tAreaTitle.SetText(PN_Player.currentAreaNo + "-" + ntStageCounter.ToString() + "-" + tQuestData.index); 

        ZUILabel tQuestTitle = tButton.AddView<ZUILabel> ("Quest Title"); 
        tQuestTitle.AlignmentCenterTop (); 
        tQuestTitle.AnchorCenterTop (); 
        tQuestTitle.SetLocation(0, 64); 
        tQuestTitle.SetFontSize (24); 
        tQuestTitle.SetShadowScale (2, 2); 
        tQuestTitle.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tQuestTitle.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tQuestTitle.SetEffectColor(0xff390b00);
        tQuestTitle.SetLineWidth(120);
        tQuestTitle.SetText(this.mQuestData.name); 

        ZUIImage tQuestIcon = tButton.AddView<ZUIImage> ("Quest Image"); 
        tQuestIcon.AlignmentCenter (); 
        tQuestIcon.AnchorCenter (); 
        tQuestIcon.SetLocation (0, 30); 
        tQuestIcon.SetDepth(1); 
        // The image number is padded to four digits, so image 7 loads thum_quest_0007.
        tQuestIcon.SetTexture((Texture)(PN_Resources.Load ("Sprites/@QuestThumbnail", "thum_quest_" + string.Format ("{0:D4}", this.mQuestData.image), typeof(Texture2D)) as Texture2D));
        this.mIconRoot = tQuestIcon;

        // クリアクエスト
        if(mQuestData.clearCount > 0)
        {
            // With no stored key, 0 is used, so any cleared quest counts as above it.
            var oldMasterId = 0;
            if(PlayerPrefs.HasKey("CLEAR_QUEST_ANIM_ID_KEY"))
            {
                oldMasterId = PlayerPrefs.GetInt("CLEAR_QUEST_ANIM_ID_KEY");
            }
            var lastClearQuestData = PN_P_QuestData.GetLastClearQuestData();
            // The static clear icon is skipped only for the last cleared quest when its id is
            // above the stored one. That is the case PN_QuestSelect.unlockQuestAnimPlay reports as
            // pending; PlayClearIconAnim adds the icon later.
            if(mQuestData.masterId <= oldMasterId || mQuestData.masterId != lastClearQuestData.masterId)
            {
                var tClearIcon = tQuestIcon.AddView<PN_CampaignTextIcon>("clear");
                tClearIcon.Initialize("txt_txt_clear_ssa");
                tClearIcon.AlignmentLeftTop();
                tClearIcon.AnchorLeftTop();
                tClearIcon.SetLocation(TEXT_ICON_Y, TEXT_ICON_Y);
                tClearIcon.SetDepth(-1);
                tClearIcon.SetRotation(TEXT_ICON_Y);
            }
        }else{
            // Cards with no clears always use the plain base image, whatever the badge count.
            tButton.SetTexture((Texture)(PN_Resources.Load(mBgImagePath[0], typeof(Texture2D)) as Texture2D));
            if(this.mQuestData.playable == false)
            {
                // Unplayable quests are greyed out and get a lock.
                tQuestIcon.SetColor(0xffaaaaaa);
                tButton.SetColor(0xffaaaaaa);
                tQuestTitle.SetColor(0xffaaaaaa);
                tAreaTitle.SetColor(0xffaaaaaa);
                this.mLockIcon = tButton.AddView<PN_CampaignLockIcon>("Lock View");
                this.mLockIcon.Initialize(tStageView);
                this.mLockIcon.AlignmentCenter();
                this.mLockIcon.AnchorCenter();
                this.mLockIcon.SetLocation(0, TEXT_ICON_Y);
                this.mLockIcon.SetScale(0.5f);
                this.mLockIcon.SetDepth(-10);

            }else
            {
                if(mQuestData.clearCount == 0)
                {
                    // PlayerPrefs.GetInt gives 0 for a missing key. A playable, unplayed quest
                    // other than 1 keeps its lock while its id is above the stored id;
                    // IE_PlayNewIconAnim breaks that lock.
                    var opendQuestId = PlayerPrefs.GetInt("UNLOCK_QUEST_ANIM_ID_KEY");
                    if(mQuestData.masterId > opendQuestId && mQuestData.masterId != 1)
                    {
                        this.mLockIcon = tButton.AddView<PN_CampaignLockIcon>("Lock View");
                        this.mLockIcon.Initialize(tStageView);
                        this.mLockIcon.AlignmentCenter();
                        this.mLockIcon.AnchorCenter();
                        this.mLockIcon.SetLocation(0, TEXT_ICON_Y);
                        this.mLockIcon.SetScale(0.5f);
                        this.mLockIcon.SetDepth(-10);
                    }

                }
            }
        }
        // Event icons are added last, on top of the thumbnail.
        CreateEventIcon();

    }
    /// <summary>
    /// Shows the quest event UI, then walks the current TD events and their details. It adds one
    /// icon for the first detail whose target covers this quest, and the return stops after that
    /// icon. Every target type also requires the quest to be playable.
    /// </summary>
    private void CreateEventIcon()
    {
        // クエストイベント
        PN_GameEventManager.Instance.ShowCampaignQuestUI(mQuestData,mIconRoot);

        // TDイベント
        var tList = PN_CommonUtility.GetCurrentTDEvent();
        foreach (var one in tList)
        {
            var tDetail = PN_CommonUtility.GetTDEventDetailData(one.category);
            foreach (var oneDetail in tDetail)
            {
                bool tIsSetIcon = false;
                switch ((eEventTowerDefenceDetailTargetType)oneDetail.target_type)
                {
                    case eEventTowerDefenceDetailTargetType.All:
                        if (mQuestData.playable)
                        {
                            tIsSetIcon = true;
                        }
                        break;
                    case eEventTowerDefenceDetailTargetType.Area:
                        // Area targets go through the quest's stage record to find its area id.
                        var oneStageData = PN_P_StageData.hash[mQuestData.stageId];
                        if(oneStageData.areaId == oneDetail.target_id && this.mQuestData.playable )
                        {
                            tIsSetIcon = true;
                        }
                        break;
                    case eEventTowerDefenceDetailTargetType.Stage:
                        if(mQuestData.stageId == oneDetail.target_id && this.mQuestData.playable)
                        {
                            tIsSetIcon = true;
                        }
                        break;
                    case eEventTowerDefenceDetailTargetType.Quest:
                        if(mQuestData.masterId == oneDetail.target_id && this.mQuestData.playable)
                        {
                            tIsSetIcon = true;
                        }
                        break;
                }
                if (tIsSetIcon)
                {
                    var eventIcon = mIconRoot.AddView<PN_CampaignEventIcon>("EventIcon");
                    eventIcon.Initialize(oneDetail.icon_id);
                    eventIcon.AnchorCenter();
                    eventIcon.AlignmentCenter();
                    eventIcon.SetDepth(-30);
                    eventIcon.SetLocation(0, -260);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Slides the card in from 800 to the right over 0.8 seconds with a bouncing ease.
    /// </summary>
    public void AppearAnim()
    {
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.duration            = 0.8f;
        tMotion.location.enabled    = true;

        tMotion.location.SetStart(800, 0);
        tMotion.location.SetEnd(0, 0);
        tMotion.location.curve      = ZUICurve.EaseOutBounce;
        tMotion.location.place      = ZUIPlace.RelativeAndReplace;

        this.transition.Play(tMotion);
    }

    public void PlayNewIconAnim()
    {
        // Returns at once; the coroutine runs on the scene manager.
        PN_SceneManager.GetInstance().StartCoroutine(IE_PlayNewIconAnim());
    }

    private IEnumerator IE_PlayNewIconAnim()
    {
        // Waits for the lock to break before showing the new marker.
        if(this.mLockIcon != null){
            yield return PN_SceneManager.GetInstance().StartCoroutine(this.mLockIcon.IE_PlayBreakAnim());
        }
        var tIcon = mIconRoot.AddView<PN_CampaignTextIcon>("clear");
        tIcon.Initialize("txt_txt_new_ssa");
        tIcon.AlignmentLeftTop();
        tIcon.AnchorLeftTop();
        tIcon.SetLocation(TEXT_ICON_Y, TEXT_ICON_Y);
        tIcon.SetDepth(-1);
        tIcon.SetRotation(TEXT_ICON_Y);
        tIcon.AppearAnim();
        // The stored id makes later builds skip this quest's lock.
        // PN_QuestSelect.unlockQuestAnimPlay then treats the unlock as done while this id equals
        // the newest quest id.
        PlayerPrefs.SetInt("UNLOCK_QUEST_ANIM_ID_KEY", this.questData.masterId);
    }
    /// <summary>
    /// Adds the clear marker with its appear animation and stores the id. Later builds then show
    /// the marker statically, and the clear check in PN_QuestSelect.unlockQuestAnimPlay stays false
    /// until a higher id is cleared.
    /// </summary>
    public void PlayClearIconAnim()
    {
        var tIcon = mIconRoot.AddView<PN_CampaignTextIcon>("clear");
        tIcon.Initialize("txt_txt_clear_ssa");
        tIcon.AlignmentLeftTop();
        tIcon.AnchorLeftTop();
        tIcon.SetLocation(TEXT_ICON_Y, TEXT_ICON_Y);
        tIcon.SetDepth(-1);
        tIcon.SetRotation(TEXT_ICON_Y);
        tIcon.AppearAnim();
        PlayerPrefs.SetInt("CLEAR_QUEST_ANIM_ID_KEY", this.questData.masterId);
    }
}
