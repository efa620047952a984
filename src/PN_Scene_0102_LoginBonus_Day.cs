/*
 * Builds and plays the daily login bonus screen: a seven-day calendar frame, a character with a
 * speech balloon, a light effect and a pop-up view of today's rewards. Create loads the assets,
 * then MakeGetItemView reads the calendar master row for the current calendar id, keeps its order
 * number, sheet number and messages in fields, and calls MakeBaseView and MakeItemView in that
 * order. The caller then runs IE_Animation as a coroutine and polls isAnimEnd. IE_Animation plays
 * the stages one after another, adds any gold reward to the farm money and shows a new-monster
 * window for each flagged reward. Destroy removes the whole view tree through mDayRoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_Scene_0102_LoginBonus_Day {
    private const string mPath = "Textures/_Scene_01_MyPage/LoginBonus/";
	private const string mCommonPath = "Sprites/99_Common/";
    private const float mWhiteOutTime = 0.8f;

    /// <summary>
    /// Parent of every view this class creates. Destroy tears it down, and IE_Animation uses it to
    /// host the new-monster coroutine.
    /// </summary>
    public ZUIView mDayRoot = null;

    //各アニメ
    private PN_UI_NewMonsterWindow mNewMonsterWindow = null;

    private ZUIImage mFrameImage = null;
    private ZUIImage mCharImage = null;
    private ZUIImage mBallonImage = null;
    private ZUILabel mBallonLabel = null;
    private ZUIView mLightEffectImage = null;

    /// <summary>
    /// The SsSprite on mLightEffectImage. IE_Animation swaps its Animation between the three clips
    /// loaded by LoadTexture: start, then loop, then end.
    /// </summary>
    private SsSprite mLightEffect = null;


    //報酬表画像
    private ZUIView mGetItemView = null;

    //中身となるテクスチャ
    private Texture2D mGetIconTexture = null;
    private Texture2D mFrameClearTexture = null;
    private Texture2D mFrameDailyTexture = null;

    //戻り値
    public bool isAnimEnd = false;

    //同期必要なキャラのセリフ
    private List<ZUIImage> mItemFrameImage = new List<ZUIImage>();
    /// <summary>
    /// Filled from the calendar row in MakeGetItemView. The first message is shown when the balloon
    /// is built, and the third replaces it when the character leaves.
    /// </summary>
    private string mCharCommentString01 = null;
    private string mCharCommentString02 = null;
    private string mCharCommentString03 = null;

    //アニメーションリソース
    SsAnimation tCarpenterAnimation = null;
    SsAnimation tCarpenter2Animation = null;
    SsAnimation tCarpenter3Animation = null;
    /// <summary>
    /// Handed to each PN_UI_NewMonsterWindow created by IE_NewMonster.
    /// </summary>
    ZUIAtlas mAtlas = null;

    //報酬
    PN_NetSaveResourceData[] mRewardList = null;

    /// <summary>
    /// The calendar row's order_number, treated as a 1-based day: GetToday() - 1 indexes
    /// mItemFrameImage, and ClearFlag marks every earlier frame as cleared.
    /// </summary>
    int mDayIndex = 0;

    /// <summary>
    /// Sheet of the current calendar row. FindComputer reads it to gather the rows of this sheet,
    /// one per day frame.
    /// </summary>
    int mSheetNumber = 0;
    /// <summary>
    /// Calendar id read by the FindRewardComputer predicate. MakeItemView sets it before each
    /// FindAll call.
    /// </summary>
    private int mCalId = 0;

    /// <summary>
    /// Must run before the light effect is set up in Create, because mLightEffect takes
    /// tCarpenterAnimation, and before IE_Animation, which needs all three clips and mAtlas.
    /// </summary>
    public void LoadTexture() {
        //汎用テクスチャ
        mGetIconTexture = PN_Resources.Load("TextureNew/14.login_bonus/UI/", "clear", typeof(Texture2D)) as Texture2D;

        //演出
        tCarpenterAnimation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_misshon_gohoubi_start_ssa", typeof(SsAnimation)) as SsAnimation;
        tCarpenter2Animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_misshon_gohoubi_roop_ssa", typeof(SsAnimation)) as SsAnimation;
        tCarpenter3Animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_misshon_gohoubi_end_ssa", typeof(SsAnimation)) as SsAnimation;
        mAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
    }

    /// <summary>
    /// Entry point. It loads assets, builds the root and the light effect, and then builds the
    /// calendar and reward views from the bonus data. It does not start any animation; IE_Animation
    /// does that.
    /// </summary>
    public void Create(ZUIView tParent,PN_NetLoginBonusData tLoginBonusData) {
        LoadTexture();

        // The root is centred and takes the parent's size, so the layout offsets used below are
        // measured from the parent's centre.
        mDayRoot = tParent.AddView<ZUIView>();
        mDayRoot.AlignmentCenter();
        mDayRoot.AnchorCenter();
        mDayRoot.SetSize(tParent.size);
        mDayRoot.depth = -50.0f;

        mLightEffectImage = mDayRoot.AddView<ZUIView>("CarpenterView");
        mLightEffectImage.AlignmentCenter();
        mLightEffectImage.AnchorCenter();
        mLightEffectImage.SetSize(400.0f, 400.0f);
        mLightEffectImage.depth = -500.0f;
        mLightEffectImage.interaction.SetEnabled(true);
        // PlayCount 1 with PlayAtStart gives a single run of the start clip. IE_Animation later
        // calls Play again and waits for IsAnimationFinished.
        mLightEffect = mLightEffectImage.gameObject.AddComponent<SsSprite>();
        mLightEffect.Animation = tCarpenterAnimation;
        mLightEffect.Speed = 1.0f;
        mLightEffect.PlayAtStart = true;
        mLightEffect.PlayCount = 1;

		// The rewards passed here are the ones shown in the pop-up and paid out in IE_Animation.
		// The calendar frames use the master reward table instead.
		MakeGetItemView(tLoginBonusData,tLoginBonusData.standard.rewards);
    }

    /// <summary>
    /// Builds the main frame, the seven day frames, the title, the character and the balloon.
    /// mItemFrameImage must be filled here before MakeItemView indexes it.
    /// </summary>
    private void MakeBaseView() {
        //ベース
        ZUIImage tBaseImage = mDayRoot.AddView<ZUIImage>("FrameImage");
        mFrameImage = tBaseImage;
        mFrameImage.AlignmentCenter();
        mFrameImage.AnchorCenter();
        mFrameImage.SetTexture(PN_Resources.Load("TextureNew/14.login_bonus/UI/","main_frame",typeof(Texture2D)) as Texture2D);
        mFrameImage.depth = -50.0f;

        //テクスチャ
        mFrameClearTexture = PN_Resources.LoadTexture("TextureNew/14.login_bonus/UI/","frame_clear");
        mFrameDailyTexture = PN_Resources.LoadTexture("TextureNew/14.login_bonus/UI/","frame_daily");
        
        //7日
        float tPlusMag = 6.0f;
        // Frames are laid out on a pitch of the clear texture's width plus 6. For example, with a
        // width of 100 the pitch is 106, and the first row (days 1 to 3, y 196) sits at x = -106,
        // 0 and 106.
        float tSpaceWidth = mFrameClearTexture.width + tPlusMag;
        for(int i = 0;i < 7;i++) {
            ZUIImage tFrame = mFrameImage.AddView<ZUIImage>("ItemFrame_" + i);
            tFrame.AlignmentCenterTop();
            tFrame.AnchorCenter();
            if(i < 3) {
                tFrame.SetLocation(-tSpaceWidth + i * tSpaceWidth, 196.0f);
            } else {
                float tMag = 3.0f;
                // Second row (days 4 to 7, y 388). The start offset is width + width/2 + 6 + 3,
                // using integer division for width/2. With a width of 100 that is 159, so the
                // frames sit at x = -159, -53, 53 and 159, symmetric about the centre.
                float tX = mFrameClearTexture.width + mFrameClearTexture.width / 2 + tPlusMag + tMag;
                tFrame.SetLocation(-tX + (i - 3) * tSpaceWidth, 388.0f);
            }

            //テクスチャ
            ZUIImage tDayImage = tFrame.AddView<ZUIImage>("Day Image");
            tDayImage.AlignmentLeftTop();
            tDayImage.AnchorLeftTop();
            tDayImage.SetLocation(7.0f,18.0f);
            // Loads day_01 to day_07 from i + 1, so each frame's number image matches its 0-based
            // slot.
            tDayImage.SetTexture(PN_Resources.LoadTexture("TextureNew/14.login_bonus/UI/","day_0" + (i + 1)));

            //格納
            mItemFrameImage.Add(tFrame);
        }

        //タイトル
        ZUIImage tTitleImage = tBaseImage.AddView<ZUIImage>("TitleImage");
        tTitleImage.AlignmentCenterTop();
        tTitleImage.AnchorCenterTop();
        tTitleImage.SetTexture(PN_Resources.Load("TextureNew/14.login_bonus/UI/","title",typeof(Texture2D)) as Texture2D);
        tTitleImage.SetLocationY(-50.0f);
        
        //キャラクター
        Texture2D tCharImageTexture = PN_CommonFactory.CreateCharacterTexture(16);
        mCharImage = mDayRoot.AddView<ZUIImage>("CharImage");
        mCharImage.AlignmentLeftCenter();
        mCharImage.AnchorLeftCenter();
        mCharImage.SetTexture(tCharImageTexture);
        mCharImage.SetSize(tCharImageTexture.width,tCharImageTexture.height);
        // The character is shown at 0.8 scale, mirrored on X and placed 500 units left of the
        // root's left-centre anchor.
        mCharImage.SetScale(mWhiteOutTime,mWhiteOutTime);
        mCharImage.SetLocation(-500.0f,18.0f);
        mCharImage.SetReverseX(true);
        mCharImage.depth = -200.0f;

        //フキダシ
        Texture2D tBallonTexture = PN_Resources.Load("TextureNew/00.common/UI/balloon/","balloon_02",typeof(Texture2D)) as Texture2D;
        mBallonImage = mCharImage.AddView<ZUIImage>("BallonImage");
        mBallonImage.AlignmentLeftBottom();
        mBallonImage.AnchorLeftBottom();
        mBallonImage.SetTexture(tBallonTexture);
        mBallonImage.SetSize(tBallonTexture.width,tBallonTexture.height);
        mBallonImage.SetLocation(44.0f,60.0f);
        mBallonImage.depth = -201.0f;
        // The balloon starts at zero scale, so it stays invisible until PN_Motion.BallonAppear
        // runs at the end of IE_Animation. Because it is a child of mCharImage, it moves with the
        // character.
        mBallonImage.SetScale(0.0f);
        mBallonImage.SetCenter(0.5f,1.0f);
        
        //フキダシテキスト
        mBallonLabel = mBallonImage.AddView<ZUILabel>("BallonLabel");
        mBallonLabel.AlignmentCenter();
	    mBallonLabel.AnchorCenter();
        mBallonLabel.depth = -81.0f;
        mBallonLabel.SetLineWidth(360.0f);
        mBallonLabel.SetLocation(-2.0f,8.0f);
        mBallonLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        mBallonLabel.SetColor(0xFF390B00);
        mBallonLabel.SetLineSpace(12.0f);
        // mCharCommentString01 is only set in MakeGetItemView before this method is called.
        // Building the base view earlier would leave the label empty.
        mBallonLabel.SetText(mCharCommentString01);
    }

    /// <summary>
    /// Fills each day frame from the calendar rows of the current sheet, with row i going to frame
    /// i. It looks up that row's rewards and picks a clear or daily frame texture, plus a check
    /// icon, for each day.
    /// </summary>
    void MakeItemView(List<PN_M_LoginbonusStandardCalendarTable> tList) {
        for(int i = 0;i < tList.Count;i++) {
            PN_M_LoginbonusStandardCalendarTable tObj = tList[i];
            // FindAll below reads mCalId through FindRewardComputer, so it must be set for each
            // row before the lookup.
            mCalId = tObj.id;
            List<PN_M_LoginbonusStandardRewardTable> tRewardList = PN_M_LoginbonusStandardRewardTable.list.FindAll(FindRewardComputer);
            
            // There are only seven frames, so tList may hold at most seven rows; an eighth would
            // index past the list.
            ZUIImage tImage = mItemFrameImage[i];//0-6 ItemFrame

            //title
            ZUIView tTitleView = tImage.AddView<ZUIView>("Title View");
            tTitleView.AlignmentCenterBottom();
            tTitleView.AnchorCenterBottom();
            tTitleView.SetSize(100.0f,100.0f);
            tTitleView.depth = -10.0f;
            // Exactly one reward gives a single centred icon. Any other count takes the two-icon
            // layout, which reads the first two matching rewards.
            if(tRewardList.Count == 1) {
                ZUIImage tItemImage = tImage.AddView<ZUIImage>("ItemImage");
                tItemImage.AlignmentCenter();
                tItemImage.AnchorCenter();
                Texture2D tTex = GetRewardsItemImage(tRewardList[0].resource_type,tRewardList[0].resource_content,tRewardList[0].resource_value);
				tItemImage.SetTexture(tTex);
                tItemImage.SetSize(200.0f,200.0f);
                tItemImage.SetLocation(0.0f,0.0f);
                tItemImage.depth = -5.0f;

                ZUILabel lb = PN_CommonUI.CreateNormalLabel(tTitleView,18,PN_Reward.GetItemName(tRewardList[0].resource_type,tRewardList[0].resource_content,tRewardList[0].resource_value,false),"Title Name 01");
                lb.AlignmentCenterBottom();
                lb.AnchorCenterBottom();
                lb.SetLocationY(-20.0f);
            } else {
                ZUIImage tItemImage1 = tImage.AddView<ZUIImage>("ItemImage");
                tItemImage1.AlignmentCenter();
                tItemImage1.AnchorCenter();
                Texture2D tTex1 = GetRewardsItemImage(tRewardList[0].resource_type,tRewardList[0].resource_content,tRewardList[0].resource_value);
				tItemImage1.SetTexture(tTex1);
                tItemImage1.SetSize(200.0f,200.0f);
				// The two icons are offset diagonally by 20 units in opposite directions. Their
				// depths differ (-5 and -6), so one overlaps the other.
				tItemImage1.SetLocation(20.0f,-20.0f);
                tItemImage1.depth = -5.0f;
                
                ZUIImage tItemImage2 = tImage.AddView<ZUIImage>("ItemImage");
                tItemImage2.AlignmentCenter();
                tItemImage2.AnchorCenter();
                Texture2D tTex2 = GetRewardsItemImage(tRewardList[1].resource_type,tRewardList[1].resource_content,tRewardList[1].resource_value);
				tItemImage2.SetTexture(tTex2);
                tItemImage2.SetSize(200.0f,200.0f);
				tItemImage2.SetLocation(-20.0f,20.0f);
                tItemImage2.depth = -6.0f;

                ZUILabel lb1 = PN_CommonUI.CreateNormalLabel(tTitleView,18,PN_Reward.GetItemName(tRewardList[0].resource_type,tRewardList[0].resource_content,tRewardList[0].resource_value,false),"Title Name 01");
                lb1.AlignmentCenterBottom();
                lb1.AnchorCenterBottom();
                // The two names are stacked inside the title view, the first at -44 and the second
                // at -20 from its bottom.
                lb1.SetLocation(0.0f,-44.0f);
				lb1.SetTextSpace(-2.0f);

                ZUILabel lb2 = PN_CommonUI.CreateNormalLabel(tTitleView,18,PN_Reward.GetItemName(tRewardList[1].resource_type,tRewardList[1].resource_content,tRewardList[1].resource_value,false),"Title Name 02");
                lb2.AlignmentCenterBottom();
                lb2.AnchorCenterBottom();
                lb2.SetLocation(0.0f,-20.0f);
            }

            //check
            ZUIImage tIconImage = tImage.AddView<ZUIImage>("GetIconImage");
            // The identity string lets IE_Animation find this icon later with
            // FindView("GetIconImage").
            tIconImage.identity = "GetIconImage";
            tIconImage.AlignmentCenter();
            tIconImage.AnchorCenter();
            tIconImage.SetTexture(mGetIconTexture);
            tIconImage.SetSize(mGetIconTexture.width,mGetIconTexture.height);
            tIconImage.depth = -104.0f;
            tIconImage.SetLocation(0.0f,0.0f);
            // Days before today get the check mark and the clear frame, but today's own frame is
            // excluded so IE_Animation can reveal it. For example, with mDayIndex 3, frames 0 and
            // 1 are cleared, frame 2 (today) stays daily with a hidden icon, and frames 3 to 6 are
            // daily.
            if(ClearFlag(i) && i != GetToday() -1) {
                tIconImage.alpha = 1;
                tImage.SetTexture(mFrameClearTexture);
            } else {
                tIconImage.alpha = 0;
                tImage.SetTexture(mFrameDailyTexture);
            }
        }
    }

    bool FindRewardComputer(PN_M_LoginbonusStandardRewardTable tObj) {
        // Match predicate for List.FindAll. It keeps reward rows whose calendar id equals the
        // shared mCalId field.
        if(tObj.loginbonus_standard_calendar_id == mCalId) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// カレンダーマスターとの比較
    /// </summary>
    bool FindComputer(PN_M_LoginbonusStandardCalendarTable tObj) {
        // Match predicate for List.FindAll over the calendar master. It keeps rows on the same
        // sheet as the current day.
        if(tObj.sheet_number == mSheetNumber) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves the current calendar row and stores its day index, sheet and messages. It then
    /// builds the calendar through MakeBaseView and MakeItemView, and finally the hidden pop-up
    /// view for the given rewards (one icon, or two side by side).
    /// </summary>
    void MakeGetItemView(PN_NetLoginBonusData tLoginBonusData,PN_NetSaveResourceData[] rewards) {
        mRewardList = rewards;

        int mCalID = 0;
        // With no standard data, calendar id 7 is used instead of the status value.
        if(tLoginBonusData.standard == null) {
            //最後
            mCalID = 7;
        } else {
            mCalID = tLoginBonusData.standard.status.loginbonus_standard_calendar_id;
        }

        PN_M_LoginbonusStandardCalendarTable tRewards = PN_M_LoginbonusStandardCalendarTable.hash[mCalID];
        mDayIndex = tRewards.order_number;
        mSheetNumber = tRewards.sheet_number;
        mCharCommentString01 = tRewards.message;
        mCharCommentString02 = tRewards.message2;
        mCharCommentString03 = tRewards.message3;
        // Every row sharing the sheet number is collected in master list order and handed to
        // MakeItemView.
        List<PN_M_LoginbonusStandardCalendarTable> tRewardALLList = PN_M_LoginbonusStandardCalendarTable.list.FindAll(FindComputer);

        // These fields must be set before building, because MakeBaseView uses the first message
        // and MakeItemView needs mDayIndex for the clear flags.
        MakeBaseView();
        MakeItemView(tRewardALLList);

        Texture2D tGetItemTexture = null;
        Texture2D tGetItemTexture2 = null;
        tGetItemTexture = GetRewardsItemImage(rewards[0].resource_type,rewards[0].resource_content,rewards[0].resource_value);
        if(rewards.Length == 2) {
            // The second texture is loaded only for exactly two rewards. With more, only the first
            // two are displayed.
            tGetItemTexture2 = GetRewardsItemImage(rewards[1].resource_type,rewards[1].resource_content,rewards[1].resource_value);
        }
        
        //中身
        mGetItemView = mDayRoot.AddView<ZUIView>("GetItemView");
        mGetItemView.AlignmentCenter();
        mGetItemView.AnchorCenter();
        mGetItemView.SetSize(500.0f,500.0f);
        mGetItemView.depth = -502.0f;
        // Starts fully transparent. The ItemFirst motion in IE_Animation fades it in.
        mGetItemView.alpha = 0.0f;        
        // One reward is centred 60 units above the middle. Otherwise two icons sit at x = -90 and
        // +90 at the same height, each with its own label.
        if(rewards.Length == 1) {
            string tName = PN_Reward.GetItemName(rewards[0].resource_type,rewards[0].resource_content,rewards[0].resource_value,false);
            ZUIImage tGetItemImage = mGetItemView.AddView<ZUIImage>("GetItemImage");	
            tGetItemImage.AlignmentCenter();
            tGetItemImage.AnchorCenter();
            tGetItemImage.SetTexture(tGetItemTexture);
            tGetItemImage.SetSize(200.0f,200.0f);
            tGetItemImage.depth = -100.0f;
            tGetItemImage.SetLocation(0.0f,0.0f - 60.0f);
                        
            // The label text is the item name with the "loginBonus_get" label text appended.
            ZUILabel tGetLabel = PN_CommonUI.CreateNormalLabel(tGetItemImage,22,tName + PN_M_Label.Label("loginBonus_get"),"Item name 01");
            tGetLabel.AlignmentCenterBottom();
            tGetLabel.AnchorCenterBottom();
            tGetLabel.textAlignment = ZUILabel.ZUITextAlignment.Center;
            tGetLabel.SetLocationY(20.0f);
        } else {
            //get from list
            string tName1 = PN_Reward.GetItemName(rewards[0].resource_type,rewards[0].resource_content,rewards[0].resource_value,false);
            string tName2 = PN_Reward.GetItemName(rewards[1].resource_type,rewards[1].resource_content,rewards[1].resource_value,false);

            ZUIImage tGetItemImage1 = mGetItemView.AddView<ZUIImage>("GetItem01Image");	
            tGetItemImage1.AlignmentCenter();
            tGetItemImage1.AnchorCenter();
            tGetItemImage1.SetTexture(tGetItemTexture);
            tGetItemImage1.SetSize(200.0f,200.0f);
            tGetItemImage1.depth = -100.0f;
            tGetItemImage1.SetLocation(0.0f - 90.0f,0.0f - 60.0f);
            
            ZUILabel tGetLabel1 = PN_CommonUI.CreateNormalLabel(tGetItemImage1,22,tName1 + PN_M_Label.Label("loginBonus_get"),"Item name 01");
            tGetLabel1.AlignmentCenterBottom();
            tGetLabel1.AnchorCenterBottom();
            tGetLabel1.textAlignment = ZUILabel.ZUITextAlignment.Center;
            tGetLabel1.SetLocationY(20.0f);
            
            ZUIImage tGetItemImage2 = mGetItemView.AddView<ZUIImage>("GetItem02Image");	
            tGetItemImage2.AlignmentCenter();
            tGetItemImage2.AnchorCenter();
            tGetItemImage2.SetTexture(tGetItemTexture2);
            tGetItemImage2.SetSize(200.0f,200.0f);
            tGetItemImage2.depth = -100.0f;
            tGetItemImage2.SetLocation(0.0f + 90.0f,0.0f - 60.0f);
            
            ZUILabel tGetLabel2 = PN_CommonUI.CreateNormalLabel(tGetItemImage2,24,tName2 + PN_M_Label.Label("loginBonus_get"),"Item name 02");
            tGetLabel2.AlignmentCenterBottom();
            tGetLabel2.AnchorCenterBottom();
            tGetLabel2.textAlignment = ZUILabel.ZUITextAlignment.Center;
            tGetLabel2.SetLocationY(20.0f);
        }
    }

    public void Update() {
    }

    /// <summary>
    /// DestroyImmediate on the root also removes every child view created here, including the light
    /// effect and the new-monster window parent.
    /// </summary>
    public void Destroy() {
        mDayRoot.DestroyImmediate();
        mDayRoot = null;
    }

    /// <summary>
    /// Plays the bonus sequence stage by stage, waiting on each transition or timer before moving
    /// on. The stages are: frame pop-in, light start, item pop, payout and new monsters, light end
    /// with item fade-out, today's check mark, character exit, then the balloon. isAnimEnd is set
    /// only after all of them finish.
    /// </summary>
    public IEnumerator IE_Animation() {
        //////base
        PN_Motion.PopIn(mFrameImage, 0.0f);
        // Polling loop that yields one frame at a time until the pop-in transition stops. The same
        // pattern is used after each later stage.
        while(true) {
            if(mFrameImage.transition.isPlaying == false) {
                break;
            }
            yield return null;
        }

        //////星
        mLightEffect.Play();
        while(true) {
            if(mLightEffect.IsAnimationFinished()) {
                break;
            }
            yield return null;
        }

        //////光を持続
        mLightEffect.Animation = tCarpenter2Animation;
        mLightEffect.Speed = 1.0f;
        mLightEffect.PlayAtStart = true;
        mLightEffect.PlayCount = 0;
        mLightEffect.DestroyAtEnd = true;
        mLightEffect.Play();

        //////アイテム
        ZUIMotion tItemMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tItemMotion.duration = 0.3f;
        tItemMotion.scale.enabled = true;
        tItemMotion.scale.SetStart(1.2f);
        tItemMotion.scale.SetEnd(0.9f);
        
        tItemMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
        tItemMotion.scale.curve = ZUICurve.Linear;
        tItemMotion.alpha.enabled = true;
        tItemMotion.alpha.SetStart(0.0f);
        tItemMotion.alpha.SetEnd(1.0f);
        tItemMotion.alpha.curve = ZUICurve.Linear;

        tItemMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
        tItemMotion.next = "ItemSecond";

        ZUIMotion tItemMotion2 = ScriptableObject.CreateInstance<ZUIMotion>();
        tItemMotion2.duration = 0.2f;
        tItemMotion2.scale.enabled = true;
        tItemMotion2.scale.SetStart(0.9f);
        tItemMotion2.scale.SetEnd(1.0f);
        tItemMotion2.scale.place = ZUIPlace.AbsoluteAndReplace;

        mGetItemView.transition.Add("ItemFirst",tItemMotion);
        mGetItemView.transition.Add("ItemSecond",tItemMotion2);
        mGetItemView.transition.Play("ItemFirst");
        
        // The sound effect starts 0.1 s into the pop while the transition keeps running.
        yield return new WaitForSeconds(0.1f);
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Emphasis);
        while(true) {
            if(mGetItemView.transition.isPlaying == false) {
                break;
            }
            yield return null;
        }

        // Resource type 3 is read as gold. Each match overwrites tGold, so with two gold rewards
        // of 100 and 300 only 300 is added. With none, 0 is added.
        int tGold = 0;
        for(int i = 0;i < mRewardList.Length;i++) {
            //assetからゲット
            if(mRewardList[i].resource_type == 3) {
                tGold = mRewardList[i].resource_value;
            }
            
            //新規モンスター
            if(mRewardList[i].save_options != null && mRewardList[i].save_options.new_get_monster_flag == true) {
                // Yielding on the started coroutine makes each new monster's window finish before
                // the next reward is checked and before the money is added.
                yield return mDayRoot.StartCoroutine(IE_NewMonster(mRewardList[i].resource_content));
            }
        }
        PN_Scene_0100_MyFarm.GetInstance().mMoney.AddMoney(tGold);

        //////星消える
        yield return new WaitForSeconds(1.5f);

        // Plays the end clip once. DestroyAtEnd is set, so the sprite is removed after this clip.
        mLightEffect.Animation = tCarpenter3Animation;
        mLightEffect.Speed = 1.0f;
        mLightEffect.PlayAtStart = true;
        mLightEffect.PlayCount = 1;
        mLightEffect.DestroyAtEnd = true;
        mLightEffect.Play();
        ZUIMotion tIconMotion3 = ScriptableObject.CreateInstance<ZUIMotion>();
        tIconMotion3.duration = 0.2f;
        tIconMotion3.alpha.enabled = true;
        tIconMotion3.alpha.SetStart(1.0f);
        tIconMotion3.alpha.SetEnd(0.0f);
        tIconMotion3.alpha.place = ZUIPlace.AbsoluteAndReplace;

        // Fades the reward pop-up from 1 to 0 over 0.2 s.
        mGetItemView.transition.Add("Alpha",tIconMotion3);
        mGetItemView.transition.Play("Alpha");
        while(true) {
            if(mGetItemView.transition.isPlaying == false) {
                break;
            }
            yield return null;
        }

        //////チェックマーク表示とful
        yield return new WaitForSeconds(1.5f);
        // Reveals today's frame, the one MakeItemView left uncleared, by switching it to the clear
        // texture and fading its check icon in over 0.2 s.
        int tDay = GetToday() - 1;
        ZUIImage mBadgeView = mItemFrameImage[tDay];
        ZUIImage tGetIconImage = mBadgeView.FindView("GetIconImage") as ZUIImage;
        mBadgeView.SetTexture(mFrameClearTexture);
        PN_Motion.FadeIn(tGetIconImage,0.0f,0.2f);
        while(true) {
            if(tGetIconImage.transition.isPlaying == false) {
                break;
            }
            yield return null;
        }

        //////キャラ退場
        mBallonLabel.text = mCharCommentString03;
        ZUIMotion ttCharMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        ttCharMotion.duration = 0.5f;
        ttCharMotion.location.enabled = true;
        ttCharMotion.location.SetStart(0.0f,0.0f);
        ttCharMotion.location.SetEnd(600.0f,0.0f);
        ttCharMotion.location.place = ZUIPlace.RelativeAndReplace;
        ttCharMotion.location.curve = ZUICurve.EaseInCirc;
        mCharImage.transition.Add("locale",ttCharMotion);
        mCharImage.transition.Play("locale");
        while(true) {
            if(mCharImage.transition.isPlaying == false) {
                break;
            }
            yield return null;
        }

        //////ふきだし
        PN_Motion.BallonAppear(mBallonImage,0.0f);
        while(true) {
            if(mBallonImage.transition.isPlaying == false) {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        // The caller can poll this flag to learn that the whole sequence is done.
        isAnimEnd = true;
        yield return null;
    }

    //new monster////////
    IEnumerator IE_NewMonster(int mMonsterID) {
        //new monster
        mNewMonsterWindow = new PN_UI_NewMonsterWindow();
        // The window is parented to mDayRoot, so Destroy also removes it if it is still open.
        mNewMonsterWindow.Create(mDayRoot,-50.0f,mMonsterID,1,mAtlas,1);
        // Opens the window using the 0.8 constant as its duration, then waits until the window
        // reports isFinish before starting an immediate white-out.
        mNewMonsterWindow.WindowIn(mWhiteOutTime);
        while(true) {
            if(mNewMonsterWindow.isFinish == true) {
                mNewMonsterWindow.WhiteOut(0.0f);
                break;
            }
            yield return null;
        }
        while (true) {
            if (mNewMonsterWindow.IsWhiteOutEnd() == true) {
                // The window is destroyed only after the white-out ends, and the field is cleared
                // so the next new-monster reward creates a fresh window.
                mNewMonsterWindow.Destroy();
                mNewMonsterWindow = null;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// サーバーから送られた1つの報酬を文字に直す
    /// </summary>
    int GetItemImageIndexSimple(PN_NetSaveResourceData tReword) {
        int tResultKind = tReword.resource_type;
        int tResultIndex = 0;
        switch(tResultKind) {
            case (int)eSaveResourceType.Monster:
                return -1;
            case (int)eSaveResourceType.Gold:
                // The Gold type maps to EXP_01 below 5000 and EXP_02 from 5000 up. For example,
                // 4999 gives EXP_01 and 5000 gives EXP_02.
                if(tReword.resource_value < 5000) {
					tResultIndex = (int)__ItemKind.__EXP_01;
                } else {
                    tResultIndex = (int)__ItemKind.__EXP_02;
                }
                break;
			case (int)eSaveResourceType.Item:
				tResultIndex = (int)__ItemKind.__EXP_02;
				break;
            case (int)eSaveResourceType.Lapis:
				tResultIndex = (int)__ItemKind.__EXP_02;
                break;
            default:
                Debug.LogWarning("LoginBonus ResourceType Unknown. Value is " + tResultKind);
				tResultIndex = (int)__ItemKind.__LAPIS;
                break;
        }
        return tResultIndex;
    }
 
    /// <summary>
    /// 変換した文字が、モンスターに含まれているか？
    /// </summary>
    bool IsInMosterIndex(ref List<int> tList) {
        int tCount = tList.Count;
        for(int i = 0; i < tCount; i++) {
            int tItem = tList[i];
            if(tItem != -1) {
                continue;
            } else {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 変換した文字を表示するテクスチャに変更する
    /// </summary>
    int GetItemImageIndexFromTypeList(ref List<int> tList) {
        int tSize = tList.Count;
        if(tSize == 0) {
            //データなし
            Debug.LogWarning("LoginBonus ResourceSize is 0");
            return (int)__ItemKind.__LAPIS;
        } 
        //配列０番目を採用
        return tList[0];
    }

    /// <summary>
    /// 変換したテクスチャをサーバーから送られた1つの報酬にあてはめる
    /// </summary>
    int GetItemImageIndex(PN_NetSaveResourceData[] rewards) {
        //ゲットしたアイテムをImageTexture状に変換
        int tResultIndex = 0;
        int tSize = rewards.Length;
        if(tSize == 0) {
            //データなし
            Debug.LogWarning("LoginBonus ResourceSize is 0");
            return (int)__ItemKind.__LAPIS;
        }
        List<int> tResultList = new List<int>();
        for(int i = 0; i < tSize; i++) {
            int tIndex = GetItemImageIndexSimple(rewards[i]);
            tResultList.Add(tIndex);
        }
        if(IsInMosterIndex(ref tResultList) == true) {
            tResultIndex = -1;
        } else {
            tResultIndex = GetItemImageIndexFromTypeList(ref tResultList);
        }
        return tResultIndex;
    }

    /// <summary>
    /// computerを使用した場合のimage index
    /// </summary>
    Texture2D GetItemImage(int tItemIconNum) {
        return PN_Resources.Load(PN_Scene_0102_LoginBonus_Day.mPath + "ItemIcon_" + string.Format("{0:D2}",tItemIconNum),typeof(Texture2D)) as Texture2D;
    }
    /// <summary>
    /// 汎用（モンスター以外）
    /// </summary>
    Texture2D GetRewardsItemImage(int tType,int tContent,int tValue) {
        // Chooses an icon from the reward's type. Monster rewards load the monster's full icon by
        // content id, while gold, item and lapis rewards go through PN_Reward's icon id lookup.
        Texture2D tTex = null;
        switch(tType) {
        case (int)eSaveResourceType.Monster: {
			tTex = PN_MonsterSprite.LoadFullIconTexture(tContent);
          } break;
        case (int)eSaveResourceType.Gold:
            tTex = PN_Reward.GetRewardIconTexture(PN_Reward.GetRewardIconId(tType,tContent,tValue),tContent);
            break;
        case (int)eSaveResourceType.Item:
            tTex = PN_Reward.GetRewardIconTexture(PN_Reward.GetRewardIconId(tType,tContent,tValue),tContent);
            break;
        case (int)eSaveResourceType.Lapis:
            tTex = PN_Reward.GetRewardIconTexture(PN_Reward.GetRewardIconId(tType,tContent,tValue),tContent);
            break;
        // Any other type leaves tTex null, and the caller passes that null straight to SetTexture.
        default:
            //nothing
            break;
        }
        return tTex;
    }

    /// <summary>
    /// モンスターの時だけ、特殊処理
    /// </summary>
    Texture2D GetItemMonsterImageIndex(PN_NetSaveResourceData[] rewards) {
        int tSize = rewards.Length;
        int tIndex = -1;
        for(int i = 0; i < tSize; i++) {
            PN_NetSaveResourceData tRes = rewards[i];
            if(tRes.resource_type != (int)eSaveResourceType.Monster) {
                continue;
            }
            if(tRes.save_options == null) {
                continue;
            }
            if(tRes.save_options.fusion_result.Length == 0) {
                continue;
            }
            PN_NetFusionResultData tFusion = tRes.save_options.fusion_result[0];
            if(tFusion == null) {
                continue;
            }
            tIndex = (int)tFusion.base_player_monster_before_fusion.monster_id;
            break;
        }
		Texture2D tTex = PN_MonsterSprite.LoadFullIconTexture(tIndex);
        return tTex;
    }

    /// <summary>
    /// A day slot counts as cleared when its 0-based index is below mDayIndex. For example, with
    /// mDayIndex 4, slots 0 to 3 return true and slots 4 to 6 return false.
    /// </summary>
    bool ClearFlag(int tDay) {
        Debug.Log("mDayIndex = " + mDayIndex + " tDay + " + tDay);
        if(mDayIndex > tDay) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Today's 1-based day number, which is the calendar row's order_number.
    /// </summary>
    private int GetToday() {
        return mDayIndex;
    }

	private enum __ItemKind {
		__LAPIS = 1,
		__GOLD = 2,
		__TICKET = 3,
		__EXP_01 = 4,
		__EXP_02 = 5,
		__EXP_03 = 6,
		__UNIT = 7,
	}
}
