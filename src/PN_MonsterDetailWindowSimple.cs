/*
 * Builds and tears down a simple monster detail panel under a parent view. The panel shows a name
 * board, a parameter board (level, EXP, strength, HP, rank), a passive-skill board, the animated
 * monster with element, rarity and cost, description text, a close button and an optional fusion
 * button. Create only stores the parent, data, atlases, flags and callbacks. The views are built
 * later by SetActive(true) through ReCreate and removed by SetActive(false) or Destroy. Both
 * buttons share OnButtonDelegate, which tells them apart by view name.
 */
using UnityEngine;

public class PN_MonsterDetailWindowSimple 
{
    public delegate void OnToFusionDelegate();

    /// <summary>
    /// Stays null when the fusion button is not visible, because CreateFusionBtn then returns
    /// before creating it.
    /// </summary>
    PN_Button mButtonFusion;

    ZUIView mParentView;
    ZUIView mRoot;

    ZUIImage mFusionText;
    ZUIView mMonsterView;
    ZUIImage mShadowImage;

    /// <summary>
    /// Filled in by Create and forced to false there when ManualFusion is still locked.
    /// </summary>
    bool mFusionEnable;
    /// <summary>
    /// When false, CreateFusionBtn builds nothing, so the panel has no fusion button at all.
    /// </summary>
    bool mFusionVisible;
    

    PN_P_MonsterData mMonsterData;

    // 成功時のコールバック
    protected OnToFusionDelegate mCallBack;
    /// <summary>
    /// Invoked by OnButtonDelegate right after the Close button tears the panel down.
    /// </summary>
    protected OnToFusionDelegate mCloseCallBack;
    PN_Button mButtonClose;

    /// <summary>
    /// A single helper created with the window; CreateMonsterSprite builds the animated monster
    /// through it on each rebuild.
    /// </summary>
    PN_MonsterSpriteIcon mSpriteIcon = new PN_MonsterSpriteIcon();

    /// <summary>
    /// Element icon atlas used by CreateMonsterSprite; the rarity atlas below supplies the large
    /// rarity icon there.
    /// </summary>
    ZUIAtlas mElementAtlas;
    ZUIAtlas mRarityAtlas;
    

    // Use this for initialization
    public PN_MonsterDetailWindowSimple()
    {

    }
      
    /// <summary>
    /// Stores everything needed for a later build and returns the current root. Before the first
    /// SetActive(true), mRoot is still null, so the first call returns null even on success. A null
    /// parent or null data returns null and stores nothing.
    /// </summary>
    public ZUIView Create(ZUIView tParent, PN_P_MonsterData tData, 
                                            OnToFusionDelegate tCallBack, 
                                            OnToFusionDelegate tCloseCallBack, 
                                            bool bFusionBtnEnable,
                                            ZUIAtlas tElementAtlas ,
                                            ZUIAtlas tRarityAtlas,
                                            bool bVisibleFusionBtn)
    {
        
        if(tParent == null){ return null; }
        if(tData == null){ return null; }


        mParentView = tParent;
        mMonsterData = tData;
        mElementAtlas = tElementAtlas;
        mRarityAtlas = tRarityAtlas;
        // The unlock state overrides the caller: with ManualFusion locked, the stored enable flag
        // is always false.
        if (!PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.ManualFusion))
        {
            bFusionBtnEnable = false;
        }

        mFusionEnable = bFusionBtnEnable;

        // コールバック設定
        mCallBack = tCallBack;
        mCloseCallBack = tCloseCallBack;

        mFusionVisible = bVisibleFusionBtn;


        // No views are built here; ReCreate does that when SetActive(true) is called.
        return mRoot;
        
    }

    /// <summary>
    /// Builds the whole panel once. It returns false without doing anything while a root is already
    /// held. Children are added in a fixed order: fusion button, name board, parameter board, skill
    /// board, monster view, description, close button.
    /// </summary>
    bool ReCreate()
    {
        if(mRoot != null)
        {       
            return false;
        }

        // The root takes the parent's size and is centred, so the fixed offsets used by the child
        // builders are relative to a parent-sized area.
        mRoot = mParentView.AddView<ZUIView>("Monster DetailWindow Simple Root");
        mRoot.SetSize(mParentView.GetSize());
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        

        

        //合成
        CreateFusionBtn(mRoot, mCallBack, mFusionEnable); 

        //名前
        CreateMonsterName(mRoot, -5, 40, 19);

        //パラメータ ルート
        CreateMonsterParameter(mRoot, -1, 403, 19);

        //スキルボード
        CreateMonsterSkill(mRoot, -1, 403, 189);


        //モンスターイメージ
        CreateMonsterSprite(mRoot, -2, 36, 76, 332, 280);

        //説明文
        ZUILabel lDescription = mRoot.AddView<ZUILabel>("Description");  
        // The description sits below the monster view at x = 18 + 16 = 34, y = 394, and wraps at
        // 340 px.
        lDescription.AlignmentLeftTop();
        lDescription.AnchorLeftTop();
        lDescription.SetLocation(18 + 16,394);
        lDescription.SetDepth(-1.0f);
        lDescription.SetLineWidth(340);
        lDescription.SetFont(PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont);
                   
        lDescription.SetFontSize(20);
        lDescription.SetColor(0xFF390B00); 

        // Text comes straight from the monster data; only line and letter spacing are adjusted
        // after it.
        lDescription.SetText(mMonsterData.description);
        lDescription.SetLineSpace(6);
        lDescription.SetTextSpace(1);

        // Closeボタン
        mButtonClose = mRoot.AddView<PN_Button>();
        // Shares OnButtonDelegate with the fusion button; the name "Close" assigned below is what
        // that handler checks.
        mButtonClose.SetOnClickDelegate(OnButtonDelegate);
        mButtonClose.AlignmentRightTop();
        mButtonClose.AnchorCenter();
        mButtonClose.SetLocation( 0, 0 );
        mButtonClose.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
        mButtonClose.name = "Close";
        mButtonClose.se = PN_SoundADX.Cancel;
        mButtonClose.SetColliderScale(1.5f);


        return true;

    }

    /// <summary>
    /// True builds the panel through ReCreate, false tears it down through Destroy; the result is
    /// always true regardless of what happened.
    /// </summary>
    public bool SetActive(bool tActive)
    {
        if(tActive) { ReCreate(); }
        else { Destroy(); }
        return true;
    }
    
    /// <summary>
    /// Adds the fusion button at (589, 386) from the root's top-left. It returns false and creates
    /// nothing for a null parent or when the button is set invisible.
    /// </summary>
    bool CreateFusionBtn(ZUIView tParent, OnToFusionDelegate tCallBack, bool bFusionBtnEnable)
    {
        if(tParent == null){ return false; }
        if (!mFusionVisible) { return false; }

         // 合成ボタン 
        mButtonFusion = tParent.AddView<PN_Button>();
        mButtonFusion.SetOnClickDelegate(OnButtonDelegate);
        
        mButtonFusion.AlignmentLeftTop();
        mButtonFusion.AnchorLeftTop();
        mButtonFusion.SetLocation( 589, 386 );

        mButtonFusion.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/txt_power_up", typeof(Texture2D)) as Texture2D);
        // OnButtonDelegate recognises this button only by the name "Fusion", so renaming it breaks
        // the fusion path.
        mButtonFusion.name = "Fusion";
        mButtonFusion.se = PN_SoundADX.OK;
        // The button still exists but is deactivated while ManualFusion is locked, even when it
        // was requested as visible.
        if (!PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.ManualFusion))
        {
            mButtonFusion.SetActive(false);
        }

        mButtonFusion.SetColliderScale(1.0f,1.3f);

        // Overwrites the callback stored by Create with the one passed in; ReCreate passes
        // mCallBack, so the value does not change there.
        mCallBack = tCallBack;

        return true;
    }
    
    /// <summary>
    /// Adds the strength row at the right of the parameter board. The main DPS number is on the
    /// left and an optional bracketed group follows it, e.g. "250 (+50 +30)". The bracket holds a
    /// castle PowerUp bonus in one colour and the monster's own extra DPS boost in another.
    /// </summary>
    void DrawPowerNum(ZUIView tParamBoard) 
    {
        //強さ DPS
        ZUIView lPowerBase = tParamBoard.AddView<ZUIView>("Dps Base");

        lPowerBase.AlignmentRightTop();
        lPowerBase.AnchorRightTop();


        // y = 60 matches the strength caption that CreateMonsterParameter places at (20, 60).
        lPowerBase.SetLocation( -20, 60);

        // 枠です
        ZUIView lPowerManegeBase = lPowerBase.AddView<ZUIView>("Dps Sub Base");

        lPowerManegeBase.AlignmentRightTop();
        lPowerManegeBase.AnchorRightTop();

        lPowerManegeBase.SetLocation( 0, 0);

        PN_NumLabel lSecondBoost = null;
        PN_NumLabel lBoostNum = null;

        ZUILabel lStartBracket = null;
        ZUILabel lEndBracket = null;

        bool lAddBracket = false;


        // When the current castle level has no PowerUp ability, no castle bonus is shown.
        PN_P_CastleData.Ability lA = PN_P_CastleData.GetByLevel().GetAbilityByType(eCastleAbilityTDType.PowerUp);
        if (lA != null)
        {
            float TotalDPS = mMonsterData.dps;

            lBoostNum = lPowerManegeBase.AddView<PN_NumLabel>("Dps Boost");
            PN_CommonUI.SetNormalLabel(lBoostNum, 18);

            lBoostNum.AlignmentLeftBottom();
            lBoostNum.AnchorLeftBottom();
            lBoostNum.SetDepth(-1.0f);
            lBoostNum.SetColor(0xFF60CDFF);

            // The parameter is a percentage of base DPS, and the shown number is the increase
            // only. For example, dps 200 with parameter 120 gives 200 * 1.2 - 200 = 40, shown as
            // "+40". The result is truncated toward zero.
            int AddNum = (int)(TotalDPS* (lA.parameter / 100.0f) - TotalDPS);
            lBoostNum.SetNumText("+" + AddNum.ToString(), 1);
            lAddBracket = true;
        }

        // The second boost appears only for a positive value; zero or negative shows nothing.
        if (mMonsterData.addBoostDps > 0) 
        {
            lSecondBoost = lPowerManegeBase.AddView<PN_NumLabel>("Dps Boost"); 
            PN_CommonUI.SetNormalLabel(lSecondBoost, 18);
                        
            lSecondBoost.AlignmentRightBottom();
            lSecondBoost.AnchorRightBottom();
            lSecondBoost.SetDepth(-1.0f);
            lSecondBoost.SetColor(0xFF43F11B);
            lSecondBoost.SetNumText("+" + mMonsterData.addBoostDps.ToString(), 1);
            lAddBracket = true;
        }

        // Brackets are added only when at least one boost exists. "(" is pinned to the bottom-left
        // of the group and ")" to the bottom-right.
        if (lAddBracket)
        {
            lStartBracket = PN_CommonUI.CreateNormalLabel(lPowerManegeBase, 18, "(", "Separator01");
            lStartBracket.AlignmentLeftBottom();
            lStartBracket.AnchorLeftBottom();
            lEndBracket = PN_CommonUI.CreateNormalLabel(lPowerManegeBase, 18, ")", "Separator01");
            lEndBracket.AlignmentRightBottom();
            lEndBracket.AnchorRightBottom();


            if (lBoostNum != null)
            {
                // Pushes the castle bonus right by the width of "(" so it starts just after the
                // bracket.
                lBoostNum.SetLocation(lStartBracket.size.x, 0);
            }

            if (lSecondBoost != null)
            {
                // Pulls the second boost left by the width of ")" so it ends just before the
                // bracket.
                lSecondBoost.SetLocation(-lEndBracket.size.x, 0);
            }
        }


        PN_NumLabel lDpsNum = lPowerBase.AddView<PN_NumLabel>("Dps");
        PN_CommonUI.SetNormalLabel(lDpsNum, 22);

        lDpsNum.AlignmentLeftTop();
        lDpsNum.AnchorLeftTop();
        lDpsNum.SetDepth(-1.0f);

        // DPS is truncated to an integer for display, e.g. 123.9 shows as "123".
        lDpsNum.SetNumText(((int)mMonsterData.dps).ToString());
        if (lAddBracket)
        {
            // The group width is the sum of both brackets and any boosts present. The row width is
            // then DPS number plus group, so the right-anchored row grows leftward as boosts are
            // added.
            lPowerManegeBase.SetSize(
                lStartBracket.size.x + lEndBracket.size.x + (lBoostNum != null ? lBoostNum.size.x : 0f) + (lSecondBoost != null ? lSecondBoost.size.x : 0f), lDpsNum.size.y
                );
            lPowerBase.SetSize(
                lDpsNum.size.x + lPowerManegeBase.size.x, lDpsNum.size.y
                );
        }
        else
        {
            // Without boosts, the row is exactly the size of the DPS number.
            lPowerBase.SetSize(
                lDpsNum.size.x, lDpsNum.size.y
                );
        }
    }
    /// <summary>
    /// Same layout as DrawPowerNum, but for HP. It uses the castle HpUP ability and the monster's
    /// extra HP boost, and sits at y = 91 beside the HP caption.
    /// </summary>
    void DrawHpNum(ZUIView tParamBoard) 
    {
        ZUIView lHpBase = tParamBoard.AddView<ZUIView>("Hp Base");

        lHpBase.AlignmentRightTop();
        lHpBase.AnchorRightTop();

        lHpBase.SetLocation( -20, 91);

        // 枠です
        ZUIView lHpManegeBase = lHpBase.AddView<ZUIView>("Hp Sub Base");

        lHpManegeBase.AlignmentRightTop();
        lHpManegeBase.AnchorRightTop();

        lHpManegeBase.SetLocation( 0, 0);

        PN_NumLabel lSecondBoost = null;
        PN_NumLabel lBoostNum = null;

        ZUILabel lStartBracket = null;
        ZUILabel lEndBracket = null;

        bool lAddBracket = false;

        PN_P_CastleData.Ability lA = PN_P_CastleData.GetByLevel().GetAbilityByType(eCastleAbilityTDType.HpUP);
        if (lA != null)
        {
            float TotalHp = mMonsterData.hp;

            lBoostNum = lHpManegeBase.AddView<PN_NumLabel>("Hp Boost");
            PN_CommonUI.SetNormalLabel(lBoostNum, 18);

            lBoostNum.AlignmentLeftBottom();
            lBoostNum.AnchorLeftBottom();
            lBoostNum.SetDepth(-1.0f);
            lBoostNum.SetColor(0xFF60CDFF);   
            // Same percentage rule as strength: hp 1000 with parameter 110 gives 1000 * 1.1 - 1000
            // = 100, shown as "+100".
            int AddNum = (int)(TotalHp * (lA.parameter / 100.0f) - TotalHp);
            lBoostNum.SetNumText("+" + AddNum.ToString(), 1);
            lAddBracket = true;
        }

        if (mMonsterData.addBoostHP > 0)
        {
            lSecondBoost = lHpManegeBase.AddView<PN_NumLabel>("Hp Boost");
            PN_CommonUI.SetNormalLabel(lSecondBoost, 18);

            lSecondBoost.AlignmentRightBottom();
            lSecondBoost.AnchorRightBottom();
            lSecondBoost.SetDepth(-1.0f);
            lSecondBoost.SetColor(0xFF43F11B);
            lSecondBoost.SetNumText("+" + mMonsterData.addBoostHP.ToString(), 1);
            lAddBracket = true;
        }

        if (lAddBracket)
        {
            lStartBracket = PN_CommonUI.CreateNormalLabel(lHpManegeBase, 18, "(", "Separator01");
            lStartBracket.AlignmentLeftBottom();
            lStartBracket.AnchorLeftBottom();
            lEndBracket = PN_CommonUI.CreateNormalLabel(lHpManegeBase, 18, ")", "Separator01");
            lEndBracket.AlignmentRightBottom();
            lEndBracket.AnchorRightBottom();


            if (lBoostNum != null)
            {
                lBoostNum.SetLocation(lStartBracket.size.x, 0);
            }

            if (lSecondBoost != null)
            {
                lSecondBoost.SetLocation(-lEndBracket.size.x, 0);
            }
        }

        PN_NumLabel lHpNum = lHpBase.AddView<PN_NumLabel>("Hp");
        PN_CommonUI.SetNormalLabel(lHpNum, 22);

        lHpNum.AlignmentLeftTop();
        lHpNum.AnchorLeftTop();
        lHpNum.SetDepth(-1.0f);

        // Unlike DPS, HP is printed with its own ToString and no cast.
        lHpNum.SetNumText(mMonsterData.hp.ToString());

        if (lAddBracket)
        {
            lHpManegeBase.SetSize(
                lStartBracket.size.x + lEndBracket.size.x + (lBoostNum != null ? lBoostNum.size.x : 0f) + (lSecondBoost != null ? lSecondBoost.size.x : 0f), lHpNum.size.y
                );
            lHpBase.SetSize(
                lHpNum.size.x + lHpManegeBase.size.x, lHpNum.size.y
                );
        }
        else
        {
            lHpBase.SetSize(
                 lHpNum.size.x, lHpNum.size.y
                 );
        }

    }

    /// <summary>
    /// Builds the parameter board image at (x, y). On it go fixed captions at x = 20 and rows at y
    /// = 16, 60, 92, 124. Matching values are right-aligned: level/max level, EXP gauge and
    /// percentage, strength, HP and, conditionally, rank. Returns the board.
    /// </summary>
    ZUIView CreateMonsterParameter(ZUIView tParent, float tDepth, float x, float y)
    {

        ZUIImage lImage = tParent.AddView<ZUIImage>("ParamBoard");   
        lImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_param_base", typeof(Texture2D)) as Texture2D);
        lImage.SetLocation(x, y);
        lImage.AlignmentLeftTop();
        lImage.AnchorLeftTop();
        lImage.SetDepth(tDepth);

        // ラベル
        ZUILabel lLabelLevel = PN_CommonUI.CreateNormalLabel(lImage, 24, "Lv.", "Lv Label");
        lLabelLevel.AlignmentLeftTop();
        lLabelLevel.AnchorLeftTop();
        lLabelLevel.SetDepth(-1.0f);
        lLabelLevel.SetLocation(20, 16);
        lLabelLevel.SetColor(0xFFFFD578);

        ZUILabel lLabelPower = PN_CommonUI.CreateNormalLabel(lImage, 24, "強　さ", "power Label");
        lLabelPower.AlignmentLeftTop();
        lLabelPower.AnchorLeftTop();
        lLabelPower.SetDepth(-1.0f);
        lLabelPower.SetLocation(20, 60);
        lLabelPower.SetColor(0xFFFFD578);
        
        ZUILabel lLabelHp = PN_CommonUI.CreateNormalLabel(lImage, 24, "体　力", "Hp Label");
        lLabelHp.AlignmentLeftTop();
        lLabelHp.AnchorLeftTop();
        lLabelHp.SetDepth(-1.0f);
        lLabelHp.SetLocation(20, 92);
        lLabelHp.SetColor(0xFFFFD578);

        ZUILabel lLabelRank = PN_CommonUI.CreateNormalLabel(lImage, 24, "ランク名", "Rank Label");
        lLabelRank.AlignmentLeftTop();
        lLabelRank.AnchorLeftTop();
        lLabelRank.SetDepth(-1.0f);
        lLabelRank.SetLocation(20, 124);
        lLabelRank.SetColor(0xFFFFD578);


        //レベル＆最大レベル枠


        ZUIView lLevelBase = lImage.AddView<ZUIView>("LevelBase");
        lLevelBase.AlignmentRightTop();
        lLevelBase.AnchorRightTop();


        // The level group is placed 207 px in from the board's right edge, leaving room for the
        // EXP gauge and percentage to its right.
        lLevelBase.SetLocation(-207, 15);
        lLevelBase.SetDepth(-1.0f);

        ZUILabel LevelNum = PN_CommonUI.CreateNormalLabel(lLevelBase, 24, mMonsterData.level.ToString(), "Level/Max");
        LevelNum.AlignmentLeftTop();
        LevelNum.AnchorLeftTop();
        LevelNum.SetLocation(0, 0);
        LevelNum.SetDepth(-1.0f);


        // The max level is a smaller "/N" label at the group's bottom-right, so the level number
        // and "/max" share a baseline-like bottom edge.
        ZUILabel LevelMax = PN_CommonUI.CreateNormalLabel(lLevelBase, 18, "/" + mMonsterData.limitMaxLevel.ToString(), "Level/Max");
        LevelMax.AlignmentRightBottom();
        LevelMax.AnchorRightBottom();
        LevelMax.SetLocation(0, 0);
        LevelMax.SetDepth(-1.0f);

        // The group is sized to the two labels side by side so its right anchoring positions both
        // correctly.
        lLevelBase.SetSize(LevelNum.size.x + LevelMax.size.x, LevelNum.size.y);

        //そして EXP！
        ZUILabel lNowExperiencemax = PN_CommonUI.CreateNormalLabel(lImage, 24, mMonsterData.level.ToString() + "/" + mMonsterData.limitMaxLevel.ToString(), "Exp%");

        // This label's initial "level/max" text is always replaced below by a percentage string.
        lNowExperiencemax.AlignmentRightTop();
        lNowExperiencemax.AnchorRightTop();
        lNowExperiencemax.SetLocation(-16, 15);
        lNowExperiencemax.SetDepth(-1.0f);


        // ゲージ
        int lPercentage = (int)(mMonsterData.GetNowExperiencePercentage() * 100);

        // At the level cap, the level number is recoloured, the gauge is drawn full at (146, 16)
        // and the text reads "100%". Otherwise the gauge sits at (156, 14).
        if(mMonsterData.level == mMonsterData.limitMaxLevel)
        {
            LevelNum.SetColor(0xFFFFD303);
            PN_CommonGauge lCommonLevelcGuage = new PN_CommonGauge();
            lCommonLevelcGuage.Create(lImage, -1,146, 16, 120, 20,100);
            lNowExperiencemax.SetText("100%");
        }
        else
        {
            PN_CommonGauge lCommonLevelcGuage = new PN_CommonGauge();
            // The EXP value is scaled by 100 and truncated, e.g. 0.456 becomes 45 for both the
            // gauge and "45%".
            lCommonLevelcGuage.Create(lImage,-1,156, 14, 120, 20, (int)(mMonsterData.GetNowExperiencePercentage() * 100 ));

            lNowExperiencemax.SetText((lPercentage).ToString() + "%");
        } 

        // Strength and HP rows are drawn last, as children of the same board.
        DrawPowerNum(lImage);

        DrawHpNum(lImage);

        //# ランク
        if (mMonsterData.boost < 7)
        {
            // The rank row exists only when boost is below 7; at 7 or more, the caption stays but
            // no rank value or help button is created.
            ZUILabel rankLabel = lImage.AddView<ZUILabel>("Rank");
            PN_CommonUI.SetNormalLabel(rankLabel, 22);

            rankLabel.AlignmentRightTop();
            rankLabel.AnchorRightTop();
            rankLabel.SetLocation(-20, 124);
            rankLabel.SetDepth(-1.0f);
            rankLabel.SetColor(0xFF43F11B);
            rankLabel.SetText(mMonsterData.GetRankStr());

            // GB-2643 ヘルプボタンを追加する
            // ヘルプボタンを設置 
            PN_UI_HelpButton lButtonHelp = rankLabel.AddView<PN_UI_HelpButton>("pn_button");
            // An invisible help button over the rank label. It uses a dummy texture and depth
            // -100, and is sized to the label. Its name "Monster_Rank_Label" is what identifies
            // it.
            lButtonHelp.AlignmentCenter();
            lButtonHelp.AnchorCenter();

            lButtonHelp.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
            lButtonHelp.depth = -100;
            lButtonHelp.SetLocation(0, 0);
            lButtonHelp.SetSize(rankLabel.size);
            lButtonHelp.name = "Monster_Rank_Label";
            lButtonHelp.SetColliderScale(1.0f, 1.3f);                       
            lButtonHelp.SetColliderPadding(200 + 35, 0, 0, 10);            
        }
        

        return lImage;
    }

    /// <summary>
    /// Builds the skill board with a centred title, then one row per skill from GetDispSkillTable.
    /// Each row gets a help button whose text substitutes the skill name and description.
    /// </summary>
    ZUIView CreateMonsterSkill(ZUIView tParent, float tDepth, float x, float y)
    {
        ZUIImage lImage = tParent.AddView<ZUIImage>("SkillBoard");        
        lImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_skill_base", typeof(Texture2D)) as Texture2D);
        lImage.SetLocation(x, y);
        lImage.AlignmentLeftTop();
        lImage.AnchorLeftTop();
        lImage.SetDepth(tDepth);

        ZUILabel lLabelFrameTitle = PN_CommonUI.CreateNormalLabel(lImage, 24, "モンスターボーナス", "Frame Title");
        lLabelFrameTitle.AlignmentCenterTop();
        lLabelFrameTitle.AnchorCenterTop();
        lLabelFrameTitle.SetDepth(-1.0f);
        lLabelFrameTitle.SetLocation(0f,10);

        //位置調整
        //リストに変更
        float sy = 46;
        PN_M_MonsterPassiveSkillData[] lSkillTable = mMonsterData.GetDispSkillTable();
        
        foreach (PN_M_MonsterPassiveSkillData lSkillData in lSkillTable) 
        {
            // The first null entry ends the list, so any skills after it are not shown.
            if (lSkillData == null) break;
            ZUILabel lLabelSkillName = lImage.AddView<ZUILabel>("Skill Name ");
        
            lLabelSkillName.AlignmentLeftTop();
            lLabelSkillName.AnchorLeftTop();        
            // Rows start at y = 46 and step 37 px, e.g. the third skill lands at 46 + 2 * 37 =
            // 120.
            lLabelSkillName.SetLocation(17, sy);
            lLabelSkillName.SetDepth(-1.0f);
            lLabelSkillName.SetFont(PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont);
            
            lLabelSkillName.SetColor(0xFFFFFEE7);
            lLabelSkillName.SetFontSize(22);
            lLabelSkillName.SetText(lSkillData.name);

            sy += 37;

            // The help button is keyed "Monster_Skill_Label". The two AddChangeWord calls fill its
            // placeholders with this skill's name and description.
            PN_UI_HelpButton lButtonLabelSkillHelp = PN_UI_HelpButton.CreateHelpButton(lLabelSkillName, "Monster_Skill_Label");
            lButtonLabelSkillHelp.AddChangeWord("[Monster_Skill]", lSkillData.name);
            lButtonLabelSkillHelp.AddChangeWord("[Monster_Skill_Detail]", lSkillData.description);      
        }

        

        

        return lImage;
    }

    /// <summary>
    /// Builds the name board with a battle-type icon that has its own help button, followed by the
    /// monster name in a separate font.
    /// </summary>
    ZUIView CreateMonsterName(ZUIView tParent, float tDepth, float x, float y)
    {
        ZUIImage lImage = tParent.AddView<ZUIImage>("NameBoard");     
        lImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_name_base", typeof(Texture2D)) as Texture2D);
        lImage.SetLocation(x, y);
        lImage.AlignmentLeftTop();
        lImage.AnchorLeftTop();
        lImage.SetDepth(tDepth);

        ZUIAtlas lBattleTypeAtlas = PN_Resources.Load("Textures/_Scene_Common/", "MonsterBattleTypeIconAtlas", typeof(ZUIAtlas)) as ZUIAtlas;

        // バトルタイプ
        ZUIImage lImageBattleTypeIcon = lImage.AddView<ZUIImage>("BattleType Icon");
        // The icon sprite name is derived from the battle type by PN_CommonUtility and looked up
        // in the atlas loaded above.
        string lBattleTypeIconName = PN_CommonUtility.GetBattleTypeIconTextureName(mMonsterData.battleType);
        lImageBattleTypeIcon.SetAtlas(lBattleTypeAtlas, lBattleTypeIconName, true);
        lImageBattleTypeIcon.AlignmentLeftCenter();
        lImageBattleTypeIcon.AnchorCenter();
        lImageBattleTypeIcon.SetLocationX(20);
        lImageBattleTypeIcon.SetDepth(-1.0f);

        // ヘルプボタン
        PN_UI_HelpButton lButtonHelp = lImageBattleTypeIcon.AddView<PN_UI_HelpButton>("pn_button");
        // The help button is sized to the type icon and keyed "Monster_Type_Icon"; its collider is
        // widened by padding.
        lButtonHelp.AlignmentCenter();
        lButtonHelp.AnchorCenter();

        lButtonHelp.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        lButtonHelp.depth = -100;
        lButtonHelp.SetLocation(0, 0);
        lButtonHelp.SetSize(lImageBattleTypeIcon.size);
        lButtonHelp.name = "Monster_Type_Icon";
        lButtonHelp.SetColliderPadding(0, 200 + 90, 0, 0); // Add(「200」にはダミー画像のサイズ)

        // 名前
        ZUILabel lLabelMonsterName = lImage.AddView<ZUILabel>("Monster Name");  
        lLabelMonsterName.AlignmentLeftCenter();
        lLabelMonsterName.AnchorLeftCenter();
        lLabelMonsterName.SetLocation(56,2);
        lLabelMonsterName.SetDepth(-1.0f);
        lLabelMonsterName.SetFont(PN_Resources.Load("Fonts/", "PNFont_Kurokane", typeof(ZUIFont)) as ZUIFont);            
        lLabelMonsterName.SetFontSize(24);
        lLabelMonsterName.SetColor(0xFFFFFEE7);    
        
        lLabelMonsterName.SetText(mMonsterData.name);
        return lImage;

    }

    /// <summary>
    /// Creates mMonsterView at (x, y) with size w x h. It holds the animated monster, background,
    /// shadow, element icon, rarity icon and summon cost. Each icon except the cost gets a help
    /// button.
    /// </summary>
    ZUIView CreateMonsterSprite(ZUIView tParent, float tDepth, float x, float y, float w, float h)
    {
        mMonsterView = tParent.AddView<ZUIView>("Monster View");
        mMonsterView.AlignmentLeftTop();
        mMonsterView.AnchorLeftTop();
        mMonsterView.SetLocation(x, y);
        mMonsterView.SetSize(w, h);
        mMonsterView.SetDepth(tDepth);

        // The sprite is created on the "Victory" motion with scale 1. Dragging and tap-to-detail
        // are turned off so taps go only to OnSpriteTapDelegate.
        ZUIView lMonsterIcon = mSpriteIcon.Create(mMonsterView, -1.0f, 1.0f, mMonsterData,  "Victory", true, PN_MonsterSpriteIcon.ProcessType._Non);  
        mSpriteIcon.SetDragInputEnable(false);
        mSpriteIcon.SetTapToDetailEnable(false);
        mSpriteIcon.SetTapOtherDelegate(OnSpriteTapDelegate);
        lMonsterIcon.SetLocationY(-20);

        // The background is attached to the sprite icon, so it follows the sprite's -20 vertical
        // offset.
        ZUIImage bg = lMonsterIcon.AddView<ZUIImage>("BGImage");
        bg.SetTexture(PN_Resources.LoadTexture("TextureNew/06.monster/UI/", "monstar_back"));
        bg.AlignmentCenter();
        bg.AnchorCenter();
        bg.depth = 0;
		
		//2020.01.16 Change position
        bg.SetLocationY(38);

        // The shadow is as wide as the monster's collision x size, pinned to the sprite's bottom
        // centre and drawn at half opacity.
        mShadowImage = lMonsterIcon.AddView<ZUIImage>("Monster Shadow"); 
        mShadowImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_shadow", typeof(Texture2D)) as Texture2D);
        mShadowImage.SetSizeX(mMonsterData.collision.x);
        mShadowImage.AlignmentCenterBottom();
        mShadowImage.AnchorCenterBottom();
        mShadowImage.SetDepth(-0.01f);
        mShadowImage.alpha = 0.5f;


        // Element indices 0 and 1 share the same icon; 2, 3 and 4 select the other three.
        string[] lElementIconName = new string[] { "icon_elem_zero", "icon_elem_zero", "icon_elem_fire", "icon_elem_water", "icon_elem_tree" };
        int      lElement = mMonsterData.element;
        // Values above 4 are clamped to the last entry so the array index stays in range.
        if (lElement > 4)
        {
            lElement = 4;
        }

        ZUIImage lElementIcon = mMonsterView.AddView<ZUIImage>("Element Icon");
        // For example, element 3 selects "icon_elem_water" from the element atlas.
        lElementIcon.SetAtlas(mElementAtlas, lElementIconName[lElement], true);
        lElementIcon.AlignmentRightTop();
        lElementIcon.AnchorRightTop();
        lElementIcon.SetDepth(-3.0f);
        lElementIcon.SetLocation(8, 8);

        // ヘルプボタン
        PN_UI_HelpButton lButtonHelp = lElementIcon.AddView<PN_UI_HelpButton>("pn_button");
        lButtonHelp.AlignmentCenter();
        lButtonHelp.AnchorCenter();

        lButtonHelp.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        lButtonHelp.depth = -100;
        lButtonHelp.SetLocation(0, 0);
        lButtonHelp.SetSize(lElementIcon.size);
        lButtonHelp.name = "Monster_Element_Icon";
        lButtonHelp.SetColliderScale(1.2f, 1.4f);


        ZUIImage lRarityIcon = mMonsterView.AddView<ZUIImage>("Rarity Icon");
        lRarityIcon.AlignmentLeftBottom();
        lRarityIcon.AnchorLeftBottom();
        // The sprite name is "rarity_large_0" followed by the rarity number, e.g. rarity 3 gives
        // "rarity_large_03".
        lRarityIcon.SetAtlas(mRarityAtlas, "rarity_large_0"+mMonsterData.rarity.ToString(), true);
        lRarityIcon.SetLocation(-4, 26);
        lRarityIcon.SetDepth(-3.0f);


        PN_UI_HelpButton lButtonRarityHelp = lRarityIcon.AddView<PN_UI_HelpButton>("pn_button");
        lButtonRarityHelp.AlignmentCenter();
        lButtonRarityHelp.AnchorCenter();

        lButtonRarityHelp.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        lButtonRarityHelp.depth = -100;
        lButtonRarityHelp.SetLocation(0, 0);
        lButtonRarityHelp.SetSize(lRarityIcon.size);
        lButtonRarityHelp.name = "Monster_Rarity_Icon";
        lButtonRarityHelp.SetColliderPadding(0, 200 - 120, 0, 0);

        // The summon cost label is placed inside the monster view at its bottom-right.
        CreateCost(mMonsterView, mMonsterData.summonCost, -3.0f);

        return mMonsterView;
  
    }

    bool DestroyMonsterSprite()
    {
        if (mMonsterView != null)
        {
            mMonsterView.DestroyImmediate();
            mMonsterView = null;
        }

        if (mShadowImage != null)
        {
            mShadowImage.DestroyImmediate();
            mShadowImage = null;
        }

        return true;
    }

    /// <summary>
    /// Adds a right-bottom-anchored cost label with a soul icon and returns the label.
    /// </summary>
    ZUIView CreateCost(ZUIView tParent, int cost, float tDepth)
    {

        ZUILabel costLabel = PN_CommonUI.CreateNormalLabel(tParent, 36, cost.ToString(), "SouCost Label");    
        costLabel.AlignmentRightBottom();
        costLabel.AnchorRightBottom();
        costLabel.SetDepth(tDepth);
        costLabel.SetText(cost.ToString());
        costLabel.SetLocation(8, 27);

        ZUIImage cSoulImage = costLabel.AddView<ZUIImage>("Soul Icon");
        cSoulImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_soul", typeof(Texture2D)) as Texture2D);
        cSoulImage.AlignmentLeftCenter();
        // Left-centre alignment with a right-centre anchor puts the icon's left edge at the
        // label's right edge, then nudges it by (-8, -3).
        cSoulImage.AnchorRightCenter();
        cSoulImage.SetDepth(tDepth);
        cSoulImage.SetScale(1.1f);
        cSoulImage.SetLocation(-8, -3);

        return costLabel;
    }

    /// <summary>
    /// Only reacts to the Always click state and only writes a log line; it does not change the
    /// monster's animation.
    /// </summary>
    void OnSpriteTapDelegate(ZUIPointer tPointer)
    {
        if(tPointer.state != (int)ZUIClickType.Always ){ return; }
        Debug.Log("モンスターアニメ：喜び ⇒ アイドルループ");
    }   

    /// <summary>
    /// Shared by the fusion and close buttons. It ignores any pointer state other than Always and
    /// dispatches on the pointer name.
    /// </summary>
    void OnButtonDelegate(ZUIPointer tPointer)
    {
        if(tPointer.state != (int)ZUIClickType.Always ){ return; }


        if(tPointer.name == "Fusion")
        {
            // Fusion does nothing unless either the global or the window's own callback is set.
            if(mCallBack == null && PN_CommonUtility.mCallBack == null) { return; }        
            // The selected monster is published before teardown so the fusion screen reached
            // through the callback can read it.
            PN_CommonUtility.mFusionBaseMonster = mMonsterData;
            Destroy();

            // スクリプトからの遷移
            if(PN_CommonUtility.mCallBack != null)
            {
                // A callback set on PN_CommonUtility takes priority; the window's own callback
                // runs only when the global one is null.
                PN_CommonUtility.mCallBack();
            }
            // 自身が持つ遷移
            else if(mCallBack != null)
            {
                mCallBack();
            }
        }
        else if(tPointer.name == "Close")
        {
            // The panel is torn down first, then the close callback runs.
            Destroy();
            mCloseCallBack();
        }
    }

    /// <summary>
    /// Destroys the root view when one exists; does nothing before the first build.
    /// </summary>
    public void Destroy()
    {
        if (mRoot != null)
        {
            mRoot.Destroy();
        }                    
    }
}
