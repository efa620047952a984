/*
 * Builds and runs a modal castle level-up confirmation dialog on the ZUI view system. Create takes
 * a before and an after PN_P_CastleData plus a finish callback, and CreateUI then adds a
 * full-screen mask, a dialog frame, the level-up button with its cost, and status rows comparing
 * the two castles. Those rows cover level, soul rank gauge, teams, monster slots, rescue and
 * friend counts, and newly unlocked abilities. The close control and the level-up button both go
 * through OnClickDelegate, which records the choice and starts IE_CloseLvupWindow. That coroutine
 * waits for the frame's fade-out, passes the choice to the callback and calls DeleteMember, which
 * destroys the window so Create can run again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// レベルアップ画面
/// </summary>
public class PN_Castle_LvUpWindow
{
    private static Dictionary<string, int> yu;
    /// <summary>
    /// LvUpWindow初期化構造体
    /// </summary>
    public class Castle_LvUpWindowInitDisc
    {
        public ZUIScreen Screen;
        /// <summary>
        /// Parent view for the whole dialog; CreateUI also sizes the window and the background mask
        /// to this view's size.
        /// </summary>
        public ZUIView Root;
        /// <summary>
        /// Castle state before the level-up; every status row shows its values first, and Create
        /// rejects a null value here.
        /// </summary>
        public PN_P_CastleData CastleDataSrc;
        /// <summary>
        /// Castle state after the level-up, shown after the arrow in each row; it also supplies the
        /// unlock list that sets the displayed cost.
        /// </summary>
        public PN_P_CastleData CastleDataDst;
    }
    /// <summary>
    /// Skill
    /// </summary>
    public class Castle_SkillDisc
    {
        public string Title;
        public string Detail1;
        public string Detail2;
        public string TextureName;
    }
    //--------------------------------------------------------------------------------------
    const string mPath = "Textures/_Scene_01_MyPage/FortressDetail/";
    /// <summary>
    /// Folder of the "dummy" texture given to every help button laid over a row label.
    /// </summary>
    const string mCommonPath = "Sprites/99_Common/";
    const string STATUS_PATH = "status/";
    /// <summary>
    /// Number of cells drawn in the soul rank gauge, and also the divisor that turns the maximum
    /// castle level into the rank span each lit cell stands for.
    /// </summary>
    const int SUMMON_POWER_COLUMN = 10;     // 召喚力強化の大きさ
    /// <summary>
    /// Set by OnClickDelegate: true for the level-up button, false for the close control.
    /// DeleteMember resets it to false, so once the window has closed only the callback argument
    /// still carries the choice.
    /// </summary>
    bool mLvUpPermission = false;
    /// <summary>
    /// Root of the dialog and host of the closing coroutine; it is non-null while a window is open,
    /// which is why Create refuses a second call until DeleteMember clears it.
    /// </summary>
    ZUIView mLvupWindow;
    PN_Button mLevelUpButton;
    /// <summary>
    /// Shows the cost taken from the first unlock entry, either as a number or as formatted text.
    /// </summary>
    PN_NumLabel mPriceLabel;
    /// <summary>
    /// Holds the gold icon and the price label; it is sized only after both exist, so its width
    /// fits them.
    /// </summary>
    ZUIView mCostBaseView;
    Texture2D mCostTexture;
    /// <summary>
    /// Current soul rank value in the soul rank row.
    /// </summary>
    ZUILabel mFSValueLabel;
    /// <summary>
    /// コールバック
    /// </summary>
    public delegate bool OnFinishDelegate(bool bPermission);
    private PN_P_CastleData mCastleDataSrc;
    private PN_P_CastleData mCastleDataDst;
    /// <summary>
    /// Receives the accept flag once the closing animation ends; OnClickDelegate ignores every
    /// click while this is null.
    /// </summary>
    private OnFinishDelegate mCallBack;
    #region Skill
    /// <summary>
    /// Abilities unlocked exactly at the source castle's level; filled once per Create by
    /// GetSubSkillData and cleared by DeleteMember.
    /// </summary>
    List<PN_M_CastleSpecificAbilityTable> mNowSkill;
    /// <summary>
    /// Abilities unlocked exactly at the destination castle's level, compared against mNowSkill to
    /// find what is new.
    /// </summary>
    List<PN_M_CastleSpecificAbilityTable> mNextSkill;
    /// <summary>
    /// Becomes true when CreateSkillDetail lists at least one new ability; DeleteMember does not
    /// reset it.
    /// </summary>
    public bool mSkillLevelUp = false;
    #endregion
    /// <summary>
    /// レベルアップ画面生成
    /// </summary>
    /// <returns><c>true</c> if this instance create the specified tDisc tCallBack; otherwise, <c>false</c>.</returns>
    /// <param name="tDisc">T disc.</param>
    /// <param name="tCallBack">T call back.</param>
    public bool Create(ref Castle_LvUpWindowInitDisc tDisc, OnFinishDelegate tCallBack)
    {
        if (tDisc == null)
        {
            return false;
        }
        if (tDisc.CastleDataDst == null)
        {
            return false;
        }
        if (tDisc.CastleDataSrc == null)
        {
            return false;
        }
        // A window still present means an earlier Create was not followed by DeleteMember, so the
        // call fails without touching the current state.
        if (mLvupWindow != null)
        {
            return false;
        }
        mCastleDataSrc = tDisc.CastleDataSrc;
        mCastleDataDst = tDisc.CastleDataDst;
        this.mCallBack = tCallBack;
        //-------------------------------
        mNowSkill = new List<PN_M_CastleSpecificAbilityTable>();
        mNextSkill = new List<PN_M_CastleSpecificAbilityTable>();
        //-------------------------------
        CreateUI(ref tDisc);
        return true;
    }
    /// <summary>
    /// Deletes the member.
    /// </summary>
    /// <returns><c>true</c>, if member was deleted, <c>false</c> otherwise.</returns>
    public bool DeleteMember()
    {
        // Expects a prior successful Create, since the skill lists and the window are dereferenced
        // without null checks. IE_CloseLvupWindow calls it after the callback, and it leaves
        // mLvupWindow null so a later Create can succeed.
        mCastleDataSrc = null;
        mCastleDataDst = null;
        mCallBack = null;
        //-------------------
        mNowSkill.Clear();
        mNowSkill = null;
        mNextSkill.Clear();
        mNextSkill = null;
        mLvUpPermission = false;
        // Destroys the dialog with all its child views, including the view that runs the closing
        // coroutine.
        mLvupWindow.DestroyImmediate();
        mLvupWindow = null;
        return true;
    }
    /// <summary>
    /// レベルアップOkがされたか
    /// </summary>
    /// <value><c>true</c> if level up permission; otherwise, <c>false</c>.</value>
    public bool LvUpPermission
    {
        get
        {
            return mLvUpPermission;
        }
    }
    //-------------------------------------------------------------+

    bool AddAbilityListFromIdList(PN_P_CastleData _tCastle, int tId, ref List<PN_M_CastleSpecificAbilityTable> tDataList)
    {
        // Searches the ability master table in order for the first row whose id equals tId. Only
        // that row is appended and true is returned, so any later row with the same id is never
        // added; false means no row matched. The castle argument is only checked for null.
        if (tDataList == null)

        {
            return false;
        }
        if (_tCastle == null)
        {
            return false;
        }
        List<PN_M_CastleSpecificAbilityTable> list = PN_M_CastleSpecificAbilityTable.list;
        for (int i = list.Count, index = 0; index < i; index++)
        {
            PN_M_CastleSpecificAbilityTable table = list[index];
            if (table == null)
            {
                continue;
            }
            if (table.id != tId)
            {
                continue;
            }
            tDataList.Add(table);
            return true;
        }
        return false;
    }

    bool GetCastleSkillData(PN_P_CastleData _tCastle, ref List<PN_M_CastleSpecificAbilityTable> tDataList)
    {
        // Gathers the abilities whose unlock condition has type 1 and a value equal to the
        // castle's masterLevel. Only abilities unlocked at exactly that level are collected, not
        // everything unlocked up to it. Rows are appended without clearing tDataList, so each list
        // relies on being freshly created by Create.
        if (_tCastle == null)
        {
            return false;
        }
        if (tDataList == null)
        {
            return false;
        }
        int lv = _tCastle.masterLevel;

        // Returns false when the unlock table is missing or empty; otherwise it returns true even
        // if no row matched.
        if (PN_M_CastleSpecificAbilityUnlockConditionTable.list == null)
        {
            return false;
        }
        int tNum = PN_M_CastleSpecificAbilityUnlockConditionTable.list.Count;
        if (tNum == 0)
        {
            return false;
        }
        for (int i = 0; i < tNum; i++)
        {
            PN_M_CastleSpecificAbilityUnlockConditionTable tTable = PN_M_CastleSpecificAbilityUnlockConditionTable.list[i];
            if (tTable == null)
            {
                continue;
            }
            // Only type 1 conditions are compared against the castle level; rows of every other
            // type are skipped.
            if (tTable.unlock_condition_type != 1)
            {
                continue;
            }
            if (tTable.unlock_condition_value != lv)
            {
                continue;
            }
            // Example: castle level 5 and an unlock row with type 1, value 5 and ability id 12
            // append the ability row with id 12. The bool result is not checked, so an id with no
            // ability row simply adds nothing.
            AddAbilityListFromIdList(_tCastle, tTable.castle_specific_ability_id, ref tDataList);
        }
        return true;
    }

    bool IsNewAbility(ref List<PN_M_CastleSpecificAbilityTable> tDataList, ref PN_M_CastleSpecificAbilityTable tAbility)
    {
        // Treats an ability as new when no entry in tDataList has the same name, rank and type.
        // Ids are not compared, so a row with another id but the same name, rank and type counts
        // as already owned. An empty list makes every ability new, and null arguments return
        // false, which GetSubSkillData treats as not new.
        if (tDataList == null)
        {
            return false;
        }
        if (tAbility == null)
        {
            return false;
        }
        int tCount = tDataList.Count;
        if (tCount == 0)
        {
            return true;
        }
        for (int i = 0; i < tCount; i++)
        {
            PN_M_CastleSpecificAbilityTable table = tDataList[i];
            if (table.name == tAbility.name && table.rank == tAbility.rank && table.type == tAbility.type)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 差分スキル情報取得
    /// </summary>
    List<PN_M_CastleSpecificAbilityTable> GetSubSkillData(PN_P_CastleData _tCastleSrc, PN_P_CastleData _tCastleDst)
    {
        // Returns the destination-level abilities that have no name, rank and type match among the
        // source-level ones, or null when either castle is null. Example: if level 4 unlocks A
        // rank 1 and level 5 unlocks A rank 1 and B rank 1, only B is returned.
        if (_tCastleSrc == null)
        {
            return null;
        }
        if (_tCastleDst == null)
        {
            return null;
        }
        // Fills the member lists that Create allocated; a second call for the same window would
        // append the same rows again.
        GetCastleSkillData(_tCastleSrc, ref mNowSkill);
        GetCastleSkillData(_tCastleDst, ref mNextSkill);
        List<PN_M_CastleSpecificAbilityTable> tList = new List<PN_M_CastleSpecificAbilityTable>();
        for (int i = mNextSkill.Count, index = 0; index < i; index++)
        {
            PN_M_CastleSpecificAbilityTable table = mNextSkill[index];
            if (table == null)
            {
                continue;
            }
            if (IsNewAbility(ref mNowSkill, ref table) == false)
            {
                continue;
            }
            tList.Add(table);
        }
        return tList;
    }
    // 状況作成
    bool CreateUI(ref Castle_LvUpWindowInitDisc tDisc)
    {
        // The window and the mask both take the root's full size, and the window is placed at
        // depth -70 centred on the root.
        ZUIView tRoot = tDisc.Root;
        mLvupWindow = tRoot.AddView<ZUIView>("LvupWindow");
        mLvupWindow.AlignmentCenter();
        mLvupWindow.AnchorCenter();
        mLvupWindow.SetSize(tRoot.size);
        mLvupWindow.interaction.SetEnabled(true);
        mLvupWindow.SetDepth(-70.0f);
        mLvupWindow.SetLocationX(0F);
        // 背景マスク
        ZUIImage mBGMask = mLvupWindow.AddView<ZUIImage>("BGMask");
        mBGMask.AlignmentCenter();
        mBGMask.AnchorCenter();
        // The identity "BGMask" must match the lookup in IE_CloseLvupWindow that fades this mask
        // out.
        mBGMask.identity = "BGMask";
        mBGMask.SetSize(tRoot.size);
        mBGMask.SetColor(0x99000000);
        mBGMask.SetDepth(-70.0f);
        // The close control gets the identity "LvupClose", which OnClickDelegate matches to reject
        // the level-up.
        ZUIImage tMW = PN_CommonUI.CreateDialogView(mLvupWindow
            , new Vector2(726, 390)
            , PN_M_Label.Label("castle_home_decide")
            , "LvupClose", OnClickDelegate);
        // "FrameImage" is looked up in IE_CloseLvupWindow both to fade the frame out and to poll
        // for the end of its transition.
        tMW.identity = "FrameImage";
        tMW.SetLocation(26, 36);
        ZUIImage tChar = tMW.AddView<ZUIImage>("Char Image");
        tChar.AlignmentCenter();
        tChar.AnchorLeftTop();
        tChar.SetTexture(PN_CommonFactory.CreateCharacterTexture(150));
        tChar.SetLocation(-616, -135);
        tChar.SetScale(1.0f, 1.0f);
        tChar.depth = -90.0f;
        // The button and all status rows are children of the dialog frame, so they scale and fade
        // together with it.
        CreateLvUpButton(tMW);
        CreateStatus(tMW);
        {
            PN_Motion.FadeScaleIn(tMW, 0.1f);
        }
        return true;
    }

    /// <summary>
    /// Top y of the first status row; the level, soul rank, team, slot and rescue rows sit at this
    /// value plus 0, 54, 132, 165 and 229.
    /// </summary>
    float mOffsetY = 88;

    bool CreateStatus(ZUIView tRoot)
    {
        if (tRoot == null)
        {
            return false;
        }
        if (mCastleDataSrc == null)
        {
            return false;
        }
        // The row builders read both mCastleDataSrc and mCastleDataDst directly, relying on
        // Create's null checks. The result of CreateSkillDetail is ignored, so the status counts
        // as built even when no new ability exists.
        CreateCastleLv(tRoot);
        CreateSoulRank(tRoot);
        CreateTeam(tRoot);
        CreateSlot(tRoot);
        CreateRescue(tRoot);
        CreateSkillDetail(tRoot);
        return true;
    }
    // 砦Lv生成
    bool CreateCastleLv(ZUIView tRoot)
    {
        // Row layout shared by the status builders: a 312-wide view at x 27, a decoration line, a
        // title label, an invisible help button over the label, and a right-anchored base holding
        // the "current → next" values.
        ZUIView tClView = tRoot.AddView<ZUIView>("CastleLv View");
        tClView.AlignmentLeftTop();
        tClView.AnchorLeftTop();
        tClView.SetSize(312, 36);
        tClView.SetLocation(27, mOffsetY);
        // 装飾線
        ZUIImage tClLine = PN_CommonUI.CreateLine(tClView, 312);
        tClLine.AlignmentLeftBottom();
        tClLine.AnchorLeftBottom();
        tClLine.SetLocation(10, 0);
        tClLine.SetDepth(-15);

        // CastleLvラベル
        ZUILabel tClLabel = PN_CommonUI.CreateNormalLabel(tClView, 24, PN_M_Label.Label("castle_home_lv"), "CastleLv Label");
        tClLabel.AlignmentLeftTop();
        tClLabel.AnchorLeftTop();
        tClLabel.SetLocation(10, 0);

        // The help button takes the label's size so it covers the whole label; this row and the
        // soul rank row both name it "Flare_Soul_Max".
        PN_UI_HelpButton tCLAbilityView = tClLabel.AddView<PN_UI_HelpButton>("pn_button");
        tCLAbilityView.AlignmentCenter();
        tCLAbilityView.AnchorCenter();
        tCLAbilityView.SetTexture(PN_Resources.Load(mCommonPath, "dummy", typeof(Texture2D)) as Texture2D);
        tCLAbilityView.depth = -100;
        tCLAbilityView.SetLocation(0f, 0f);
        tCLAbilityView.SetSize(tClLabel.size);
        tCLAbilityView.name = "Flare_Soul_Max";

        ZUIView tClVdView = tClView.AddView<ZUIView>("CastleLv Value Base");
        tClVdView.AlignmentRightTop();
        tClVdView.AnchorRightTop();
        tClVdView.SetLocation(0, 0);

        ZUILabel tClValue = PN_CommonUI.CreateNormalLabel(tClVdView, 24
            , "" + mCastleDataSrc.masterLevel, "CastleLv Value Label");
        tClValue.AlignmentLeftTop();
        tClValue.AnchorLeftTop();
        tClValue.SetLocation(0, 0);

        ZUILabel tClNValue = PN_CommonUI.CreateNormalLabel(tClVdView, 24
            , " → " + mCastleDataDst.masterLevel, "CastleLv Label Next");
        tClNValue.AlignmentRightTop();
        tClNValue.AnchorRightTop();
        tClNValue.SetLocation(0f, 0f);
        tClNValue.SetColor(0xfffff400);
        // The value base is sized after both labels exist, so with the left label anchored left
        // and the right label anchored right they meet edge to edge; "4" and " → 5" give a base
        // exactly as wide as "4 → 5".
        tClVdView.SetSize(tClValue.size.x + tClNValue.size.x, tClView.size.y);
        return true;
    }

    // 召喚力ランク
    bool CreateSoulRank(ZUIView tRoot)
    {
        // Same layout as the level row but 72 tall, leaving room under the values for the gauge.
        ZUIView tFSView = tRoot.AddView<ZUIView>("SummonPW View");
        tFSView.AlignmentLeftTop();
        tFSView.AnchorLeftTop();
        tFSView.SetSize(312, 72);
        tFSView.SetLocation(27, mOffsetY + 54);
        // 装飾線
        ZUIImage tFSLine = PN_CommonUI.CreateLine(tFSView, 312);
        tFSLine.AlignmentCenterBottom();
        tFSLine.AnchorCenterBottom();
        tFSLine.SetLocation(10, 0);
        tFSLine.SetDepth(-15);

        // ソウルランク表記
        ZUILabel tFSLabel = PN_CommonUI.CreateNormalLabel(tFSView, 24, PN_M_Label.Label("castle_summonPwLabel"), "SummonPW Label");
        tFSLabel.AlignmentLeftTop();
        tFSLabel.AnchorLeftTop();
        tFSLabel.SetLocation(10, 0);

        PN_UI_HelpButton tFSAbilityView = tFSLabel.AddView<PN_UI_HelpButton>("pn_button");
        tFSAbilityView.AlignmentCenter();
        tFSAbilityView.AnchorCenter();
        tFSAbilityView.SetTexture(PN_Resources.Load(mCommonPath, "dummy", typeof(Texture2D)) as Texture2D);
        tFSAbilityView.depth = -100;
        tFSAbilityView.SetLocation(0f, 0f);
        tFSAbilityView.SetSize(tFSLabel.size);
        tFSAbilityView.name = "Flare_Soul_Max";

        ZUIView tFSVdView = tFSView.AddView<ZUIView>("SummonPW Base");
        tFSVdView.AlignmentRightTop();
        tFSVdView.AnchorRightTop();
        tFSVdView.SetLocation(0, 0);


        // ソウルランクの値
        mFSValueLabel = PN_CommonUI.CreateNormalLabel(tFSVdView, 24
            , "" + mCastleDataSrc.soulRank, "SummonPW Value Label");
        mFSValueLabel.AlignmentLeftTop();
        mFSValueLabel.AnchorLeftTop();
        mFSValueLabel.SetFontSize(25);
        mFSValueLabel.SetText("" + mCastleDataSrc.soulRank);
        // ソウルランクの値次の値
        ZUILabel tFSNextValueLabel = PN_CommonUI.CreateNormalLabel(tFSVdView, 24
            , " → " + mCastleDataDst.soulRank, "SummonPW Label Next");
        tFSNextValueLabel.AlignmentRightTop();
        tFSNextValueLabel.AnchorRightTop();
        tFSNextValueLabel.SetFontSize(24);
        tFSNextValueLabel.SetColor(0xfffff400);

        // Base width again equals the two value labels side by side.
        tFSVdView.SetSize(mFSValueLabel.size.x + tFSNextValueLabel.size.x, tFSView.size.y);

        // 召喚力ゲージ
        ZUIView tSPGaugeView = tFSView.AddView<ZUIView>("Summon Power Gauge");
        tSPGaugeView.AlignmentLeftTop();
        tSPGaugeView.AnchorLeftTop();
        tSPGaugeView.SetLocationX(10);
        tSPGaugeView.SetScale(0.9f, 1f);

        // The gauge reflects only the source soul rank; the destination rank appears only as text.
        MakeSummonPower(tSPGaugeView);
        return true;
    }

    /// <summary>
    /// Draws SUMMON_POWER_COLUMN unlit cells, then the same number of lit cells at matching
    /// positions, each lit cell shown or hidden by SetSummonPowerVisibility. Cell 0 gets the 01
    /// texture, cells 1 to 8 get the 02 texture and cell 9 gets the 03 texture, because the i &gt;
    /// 1 block repeats the 02 choice and the i == 9 block runs last.
    /// </summary>
    bool MakeSummonPower(ZUIView tFSView)
    {
        float margin = 0f;
        for (int i = 0; i < SUMMON_POWER_COLUMN; i++)
        {
            ZUIImage SPVdImage = tFSView.AddView<ZUIImage>("Summon Power BG" + i);
            SPVdImage.AlignmentLeftTop();
            SPVdImage.AnchorLeftTop();
            // For cell 0 the product is 0 whatever the texture; every other cell has its location
            // set again after its texture is loaded.
            SPVdImage.SetLocation(margin + SPVdImage.texture.width * i, 30);
            if (i == 0)
            {
                // 誕生
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power01_off", typeof(Texture2D)) as Texture2D);
            }
            if (i > 0 && i < SUMMON_POWER_COLUMN)
            {
                // 進化
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power02_off", typeof(Texture2D)) as Texture2D);
                SPVdImage.SetLocation(margin + SPVdImage.texture.width * i, 30);
            }
            if (i > 1 && i < SUMMON_POWER_COLUMN)
            {
                // 進化
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power02_off", typeof(Texture2D)) as Texture2D);
                // From cell 2 on, each cell moves 2 more pixels left per step so it overlaps its
                // neighbour: x = width * i - 2 * (i - 1). With a 30-wide texture, cell 1 sits at
                // 30, cell 2 at 58 and cell 3 at 86.
                SPVdImage.SetLocation(margin + SPVdImage.texture.width * i- 2 * (i - 1), 30);
            }
            // Cell 9 keeps the position computed from the 02 texture's width and only swaps its
            // texture.
            if (i == 9)
            {
                // 永劫
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power03_off", typeof(Texture2D)) as Texture2D);
            }
            SPVdImage.SetDepth(-10);
        }

        for (int i = 0; i < SUMMON_POWER_COLUMN; i++)
        {
            ZUIImage SPVdImage = tFSView.AddView<ZUIImage>("Summon Power" + i);
            SPVdImage.AlignmentLeftTop();
            SPVdImage.AnchorLeftTop();
            SPVdImage.SetIdentity("Summon Power" + i);
            SPVdImage.SetLocation(margin + SPVdImage.texture.width * i, 30);
            if (i == 0)
            {
                // 誕生
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power01_on", typeof(Texture2D)) as Texture2D);
                SPVdImage.SetLocation(margin + SPVdImage.texture.width * i, 30);
            }
            if (i > 0 && i < SUMMON_POWER_COLUMN)
            {
                // 進化
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power02_on", typeof(Texture2D)) as Texture2D);
                SPVdImage.SetLocation(margin + SPVdImage.texture.width * i, 30);
            }
            if (i > 1 && i < SUMMON_POWER_COLUMN)
            {
                // 進化
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power02_on", typeof(Texture2D)) as Texture2D);
                // Lit cells use the same formula, so each one lines up with its unlit cell.
                SPVdImage.SetLocation(margin + SPVdImage.texture.width * i - 2 * (i - 1), 30);
            }
            if (i == 9)
            {
                // 永劫
                SPVdImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "summon_power03_on", typeof(Texture2D)) as Texture2D);
            }
            // Lit cells use depth -15 against -10 for the unlit cells at the same positions.
            SPVdImage.SetDepth(-15);
            SetSummonPowerVisibility(SPVdImage, i);

        }
        return true;
    }

    void SetSummonPowerVisibility(ZUIImage tSummonPowerImage, int i)
    {
        // Splits the maximum castle level, taken as the number of entries in PN_M_CastleData.hash,
        // into SUMMON_POWER_COLUMN equal spans and lights one cell per full span of source soul
        // rank. Example: 50 entries give range 5, and soul rank 12 gives visibleNum 2, so cells 0
        // and 1 are lit.
        PN_P_CastleData castleData = mCastleDataSrc;
        int imageNum = castleData.soulRank;
        PN_P_CastleData castleMaxData = new PN_P_CastleData();
        castleMaxData.masterLevel = PN_M_CastleData.hash.Count;
        // Integer division: with fewer than 10 entries range is 0, and the next division then
        // throws.
        int range = castleMaxData.masterLevel / SUMMON_POWER_COLUMN;
        int visibleNum = imageNum / range;

        if (i < visibleNum)
        {
            tSummonPowerImage.SetActive(true);
        }
        else
        {
            tSummonPowerImage.SetActive(false);
        }

        // Cell 0 is always lit, even when the soul rank is below one span.
        if (i == 0)
        {
            tSummonPowerImage.SetActive(true);
        }
    }

    // Teamビュー生成
    bool CreateTeam(ZUIView tRoot)
    {
        // Three team indicators at fixed x offsets -142, -63 and 16 in a right-anchored base. Each
        // has an unlit background and a lit overlay, and teams 2 and 3 also carry a "team_on"
        // overlay that marks a team the level-up adds.
        ZUIView tTeamView = tRoot.AddView<ZUIView>("Team View");
        tTeamView.AlignmentLeftTop();
        tTeamView.AnchorLeftTop();
        tTeamView.SetSize(312, 30);
        tTeamView.SetLocation(27, mOffsetY+132);
        // Teamラベル
        ZUILabel tTeamLabel = PN_CommonUI.CreateNormalLabel(tTeamView, 22, PN_M_Label.Label("castle_teamLabel"), "Team Label");
        tTeamLabel.AlignmentLeftCenter();
        tTeamLabel.AnchorLeftCenter();
        tTeamLabel.SetLocation(10, 0);

        PN_UI_HelpButton tTeamAbilityView = tTeamLabel.AddView<PN_UI_HelpButton>("pn_button");
        tTeamAbilityView.AlignmentCenter();
        tTeamAbilityView.AnchorCenter();
        tTeamAbilityView.SetTexture(PN_Resources.Load(mCommonPath, "dummy", typeof(Texture2D)) as Texture2D);
        tTeamAbilityView.depth = -100;
        tTeamAbilityView.SetLocation(0f, 0f);
        tTeamAbilityView.SetSize(tTeamLabel.size);
        tTeamAbilityView.name = "Ownership_team_Count";

        // Shared horizontal shift added to every indicator position; it is 0.
        float tMX = 0f;
        ZUIView tTVdView = tTeamView.AddView<ZUIView>("Team Image Base");
        tTVdView.AlignmentRightCenter();
        tTVdView.AnchorRightCenter();
        tTVdView.SetSize(344, 30);
        ZUIImage tTeamImageBg1 = tTVdView.AddView<ZUIImage>("Team Image 1_off");
        tTeamImageBg1.AlignmentRightTop();
        tTeamImageBg1.AnchorRightTop();
        tTeamImageBg1.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_off", typeof(Texture2D)) as Texture2D);
        tTeamImageBg1.SetBorder(30, 30, 0, 0);
        tTeamImageBg1.SetLocation(-142f + tMX, 0);
        tTeamImageBg1.SetDepth(-15);
        tTeamImageBg1.SetScale(0.9f, 1f);
        ZUIImage tTeamImageBg1on = tTeamImageBg1.AddView<ZUIImage>("Team Image 1");
        tTeamImageBg1on.AlignmentCenter();
        tTeamImageBg1on.AnchorCenter();
        tTeamImageBg1on.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_on1", typeof(Texture2D)) as Texture2D);
        tTeamImageBg1on.SetBorder(30, 30, 0, 0);
        tTeamImageBg1on.SetDepth(-16);

        ZUIImage tTeamImageBg2 = tTVdView.AddView<ZUIImage>("Team Image 2_pff");
        tTeamImageBg2.AlignmentRightTop();
        tTeamImageBg2.AnchorRightTop();
        tTeamImageBg2.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_off", typeof(Texture2D)) as Texture2D);
        tTeamImageBg2.SetBorder(30, 30, 0, 0);
        tTeamImageBg2.SetLocation(-63f + tMX, 0);
        tTeamImageBg2.SetDepth(-15);
        tTeamImageBg2.SetScale(0.9f);

        ZUIImage tTeamImageBg2on = tTeamImageBg2.AddView<ZUIImage>("Team Image 2");
        tTeamImageBg2on.AlignmentCenter();
        tTeamImageBg2on.AnchorCenter();
        tTeamImageBg2on.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_on1", typeof(Texture2D)) as Texture2D);
        tTeamImageBg2on.SetBorder(30, 30, 0, 0);
        tTeamImageBg2on.SetDepth(-16);

        ZUIImage tTeamImageBg2next = tTeamImageBg2.AddView<ZUIImage>("Team Image 2 Next");
        tTeamImageBg2next.AlignmentCenter();
        tTeamImageBg2next.AnchorCenter();
        tTeamImageBg2next.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_on", typeof(Texture2D)) as Texture2D);
        tTeamImageBg2next.SetBorder(30, 30, 0, 0);
        tTeamImageBg2next.SetDepth(-16);
        tTeamImageBg2next.SetActive(false);

        // Team 1 is always lit; the lit overlay of team 2 or 3 hides when the source deck count is
        // below that team's number.
        if (mCastleDataSrc.deckCount < 2)
        {
            tTeamImageBg2on.SetActive(false);
        }
        // The next overlay shows only for a newly gained team. Example: source deckCount 1 and
        // destination 3 hide both lit overlays and show both next overlays; source 2 and
        // destination 3 light team 2 and mark team 3 as next.
        if (mCastleDataDst.deckCount >= 2 && mCastleDataSrc.deckCount < 2)
        {
            tTeamImageBg2next.SetActive(true);
        }
        ZUIImage tTeamImageBg3 = tTVdView.AddView<ZUIImage>("Team Image 3_off");
        tTeamImageBg3.AlignmentRightTop();
        tTeamImageBg3.AnchorRightTop();
        tTeamImageBg3.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_off", typeof(Texture2D)) as Texture2D);
        tTeamImageBg3.SetBorder(30, 30, 0, 0);
        tTeamImageBg3.SetLocation(16f + tMX, 0);
        tTeamImageBg3.SetDepth(-15);
        tTeamImageBg3.SetScale(0.9f);
        ZUIImage tTeamImageBg3on = tTeamImageBg3.AddView<ZUIImage>("Team Image 3");
        tTeamImageBg3on.AlignmentCenter();
        tTeamImageBg3on.AnchorCenter();
        tTeamImageBg3on.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_on1", typeof(Texture2D)) as Texture2D);
        tTeamImageBg3on.SetBorder(30, 30, 0, 0);
        tTeamImageBg3on.SetDepth(-16);

        ZUIImage tTeamImageBg3next = tTeamImageBg3.AddView<ZUIImage>("Team Image 3 Next");
        tTeamImageBg3next.AlignmentCenter();
        tTeamImageBg3next.AnchorCenter();
        tTeamImageBg3next.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "team_on", typeof(Texture2D)) as Texture2D);
        tTeamImageBg3next.SetBorder(30, 30, 0, 0);
        tTeamImageBg3next.SetDepth(-16);
        tTeamImageBg3next.SetActive(false);

        if (mCastleDataSrc.deckCount < 3)
        {
            tTeamImageBg3on.SetActive(false);
        }
        if (mCastleDataDst.deckCount >= 3 && mCastleDataSrc.deckCount < 3)
        {
            tTeamImageBg3next.SetActive(true);
        }
        return true;
    }
    // スロットビュー生成
    bool CreateSlot(ZUIView tRoot)
    {
        ZUIView tSlotView = tRoot.AddView<ZUIView>("Slot View");
        tSlotView.AlignmentLeftTop();
        tSlotView.AnchorLeftTop();
        tSlotView.SetSize(312, 30);
        tSlotView.SetLocation(27, mOffsetY+165);

        // Slotラベル Slotラベル改行がTextMeshで使えない之伴うCreateNormalLabel法改
        ZUILabel tSlotLabel = PN_CommonUI.CreateNormalLabel(tSlotView, 22, PN_M_Label.Label("castle_slotLabel"), "Slot Label");
        tSlotLabel.AlignmentLeftCenter();
        tSlotLabel.AnchorLeftCenter();
        tSlotLabel.SetTextSpace(-3f);
        tSlotLabel.SetLocation(10, 0);

        // Eight cells are always laid out: owned slots below tSlot get the "slot_on" image, cells
        // chosen through RangeEqualOn get "slot_up", and the rest keep the "slot_off" background.
        int tSlot = mCastleDataSrc.deckSlotCount;
        int tNSlot = mCastleDataDst.deckSlotCount;
        int tMaxSlot = 8;
        // A negative margin overlaps neighbouring cells by 3 pixels: with a 32-wide texture, cell
        // 2 sits at (32 - 3) * 2 = 58.
        int Margin = -3;

        ZUIView tSV = tSlotView.AddView<ZUIView>("Slot View Base");
        tSV.AlignmentRightCenter();
        tSV.AnchorRightCenter();
        tSV.SetSize(250f, 32f);
        tSV.SetLocationX(23f);
        tSV.SetScale(0.9f, 1f);

        for (int i = 0; i < tMaxSlot; i++)
        {
            ZUIImage tSlotBg = tSV.AddView<ZUIImage>("Slot BG" + i);
            tSlotBg.AlignmentLeftCenter();
            tSlotBg.AnchorLeftCenter();
            tSlotBg.SetIdentity("Slot BG" + i);
            tSlotBg.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "slot_off", typeof(Texture2D)) as Texture2D);
            tSlotBg.SetLocation((tSlotBg.texture.width + Margin) * i, 0);
            tSlotBg.SetDepth(-10);
            tSlotBg.SetActive(true);

            // Backgrounds under owned slots are hidden because the lit image takes their place;
            // other backgrounds stay visible.
            if (i < tSlot)
            {
                tSlotBg.SetActive(false);
            }
        }
        for (int i = 0; i < tMaxSlot; i++)
        {
            if (i < tSlot)
            {
                //ドット
                ZUIImage tSlotImage = tSV.AddView<ZUIImage>("Slot Image" + i);
                tSlotImage.AlignmentLeftCenter();
                tSlotImage.AnchorLeftCenter();
                tSlotImage.SetIdentity("Slot Image" + i);
                tSlotImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "slot_on", typeof(Texture2D)) as Texture2D);
                tSlotImage.SetLocation((tSlotImage.texture.width + Margin) * i, 0);
                tSlotImage.SetDepth(-15);
                tSlotImage.SetActive(true);
            }
            // PN_CommonUtility.RangeEqualOn receives the source count, the cell index and the last
            // index of the destination count to pick the cells that get the upgrade mark; owned
            // and upgrade images share the name "Slot Image" plus the index.
            if (PN_CommonUtility.RangeEqualOn(tSlot, i, tNSlot - 1))
            {
                ZUIImage tSlotImage = tSV.AddView<ZUIImage>("Slot Image" + i);
                tSlotImage.AlignmentLeftCenter();
                tSlotImage.AnchorLeftCenter();
                tSlotImage.SetIdentity("Slot Image" + i);
                tSlotImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "slot_up", typeof(Texture2D)) as Texture2D);
                tSlotImage.SetLocation((tSlotImage.texture.width + Margin) * i, 0);
                tSlotImage.SetDepth(-15);
                tSlotImage.SetActive(true);
            }
        }

        // The slot help button, named "Monster_Slot", covers the slot label as in the other rows.
        PN_UI_HelpButton tSlotAbilityView = tSlotLabel.AddView<PN_UI_HelpButton>("pn_button");
        tSlotAbilityView.AlignmentCenter();
        tSlotAbilityView.AnchorCenter();
        tSlotAbilityView.SetTexture(PN_Resources.Load(mCommonPath, "dummy", typeof(Texture2D)) as Texture2D);
        tSlotAbilityView.depth = -100;
        tSlotAbilityView.SetLocation(0f, 0f);
        tSlotAbilityView.SetSize(tSlotLabel.size);
        tSlotAbilityView.name = "Monster_Slot";

        // 装飾線
        ZUIImage tSlotLine = PN_CommonUI.CreateLine(tSlotView, 312);
        tSlotLine.AlignmentCenterBottom();
        tSlotLine.AnchorCenterBottom();
        tSlotLine.SetLocation(10, 12);
        tSlotLine.SetDepth(-15);
        return true;
    }
    // Rescueビュー生成
    bool CreateRescue(ZUIView tRoot)
    {
        // Rescue row with three unlit icons, lit icons for indices below the source
        // supporterCount, and "help_icon_up" icons from the source count up to the destination
        // count.
        ZUIView tRescueView = tRoot.AddView<ZUIView>("Rescue View");
        tRescueView.AlignmentLeftTop();
        tRescueView.AnchorLeftTop();
        tRescueView.SetSize(312, 40);
        tRescueView.SetLocation(27, mOffsetY+229);

        // Rescueラベル
        ZUILabel tRescueLabel = PN_CommonUI.CreateNormalLabel(tRescueView, 22, PN_M_Label.Label("castle_rescueLabel"), "Rescue Label");
        tRescueLabel.AlignmentLeftTop();
        tRescueLabel.AnchorLeftTop();
        tRescueLabel.SetLocation(10, 0);

        int tRescue = mCastleDataSrc.supporterCount;
        int tNRescue = mCastleDataDst.supporterCount;
        int tMaxRescue = 3;
        ZUIView RescueImageBase = tRescueView.AddView<ZUIView>("Rescue BG Base");
        RescueImageBase.AlignmentLeftTop();
        RescueImageBase.AnchorLeftTop();
        RescueImageBase.SetLocation(60, -1);
        RescueImageBase.SetSize(100, 40);

        for (int i = 0; i < tMaxRescue; i++)
        {
            //---ヘルプ背景---
            ZUIImage tRescueBg = RescueImageBase.AddView<ZUIImage>("Rescue BG" + i);
            tRescueBg.AlignmentLeftCenter();
            tRescueBg.AnchorLeftCenter();
            tRescueBg.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "help_icon_off", typeof(Texture2D)) as Texture2D);
            // Icons sit edge to edge at width * i; with source 1 and destination 2, icon 0 is lit,
            // icon 1 shows the up mark and icon 2 stays unlit.
            tRescueBg.SetLocation(tRescueBg.texture.width * i, -10);
            tRescueBg.SetDepth(-10);
        }
        for (int i = 0; i < tRescue; i++)
        {
            //---ヘルプ現----
            ZUIImage tRescueImage = RescueImageBase.AddView<ZUIImage>("Rescue Image" + i);
            tRescueImage.AlignmentLeftCenter();
            tRescueImage.AnchorLeftCenter();
            tRescueImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "help_icon_on", typeof(Texture2D)) as Texture2D);
            tRescueImage.SetLocation(tRescueImage.texture.width * i, -10);
            tRescueImage.SetDepth(-15);
        }
        // When the destination count is not above the source count this loop draws nothing.
        for (int i = tRescue; i < tNRescue; i++)
        {
            ZUIImage tRescueImage = RescueImageBase.AddView<ZUIImage>("Rescue Image" + i);
            tRescueImage.AlignmentLeftCenter();
            tRescueImage.AnchorLeftCenter();
            tRescueImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/status/", "help_icon_up", typeof(Texture2D)) as Texture2D);
            tRescueImage.SetLocation(tRescueImage.texture.width * i, -10);
            tRescueImage.SetDepth(-15);
        }

        PN_UI_HelpButton tRescueAbilityView = tRescueLabel.AddView<PN_UI_HelpButton>("pn_button");
        tRescueAbilityView.AlignmentCenter();
        tRescueAbilityView.AnchorCenter();
        tRescueAbilityView.SetTexture(PN_Resources.Load(mCommonPath, "dummy", typeof(Texture2D)) as Texture2D);
        tRescueAbilityView.depth = -100;
        tRescueAbilityView.SetLocation(0f, 0f);
        tRescueAbilityView.SetSize(tRescueLabel.size);
        tRescueAbilityView.name = "Rescue_Length";

        // The friend counts share this row; CreateFriend places its label at x 142 inside it.
        CreateFriend(tRescueView);
        return true;
    }

    // Friendビュー生成
    bool CreateFriend(ZUIView tRoot)
    {
        // Friendラベル
        ZUILabel tFriendkLabel = PN_CommonUI.CreateNormalLabel(tRoot, 22, PN_M_Label.Label("castle_friendLabel"), "Friend Label");
        tFriendkLabel.AlignmentLeftTop();
        tFriendkLabel.AnchorLeftTop();
        tFriendkLabel.SetTextSpace(-3f);
        tFriendkLabel.SetLocation(142, 0);

        PN_UI_HelpButton tFriendkbilityView = tFriendkLabel.AddView<PN_UI_HelpButton>("pn_button");
        tFriendkbilityView.AlignmentCenter();
        tFriendkbilityView.AnchorCenter();
        tFriendkbilityView.SetTexture(PN_Resources.Load(mCommonPath, "dummy", typeof(Texture2D)) as Texture2D);
        tFriendkbilityView.depth = -100;
        tFriendkbilityView.SetLocation(0f, 0f);
        tFriendkbilityView.SetSize(tFriendkLabel.size);
        tFriendkbilityView.name = "Friend_Length";

        // The value base is anchored to the row's right edge and sized to both value labels, as in
        // the level and soul rank rows, but it uses the row's height of 40.
        ZUIView tFVdView = tRoot.AddView<ZUIView>("Friend Label View");
        tFVdView.AlignmentRightTop();
        tFVdView.AnchorRightTop();
        tFVdView.SetLocationX(2);

        ZUILabel tFriendkValue = PN_CommonUI.CreateNormalLabel(tFVdView, 22, mCastleDataSrc.friendCount.ToString(), "Friend Label");
        tFriendkValue.AlignmentLeftTop();
        tFriendkValue.AnchorLeftTop();
        tFriendkValue.SetLocation(0, 0);

        ZUILabel tFriendkNValue = PN_CommonUI.CreateNormalLabel(tFVdView, 22, " → " + mCastleDataDst.friendCount.ToString(), "Max Friend Label");
        tFriendkNValue.AlignmentRightTop();
        tFriendkNValue.AnchorRightTop();
        tFriendkNValue.SetLocation(0f, 0f);
        tFriendkNValue.SetColor(0xfffff400);

        tFVdView.SetSize(tFriendkValue.size.x + tFriendkNValue.size.x, 40);
        return true;
    }
    // スキル詳細生成
    bool CreateSkillDetail(ZUIView tRoot)
    {
        // Shows a panel listing the abilities that are new at the destination level. When there
        // are none, or either castle is null, nothing is added and mSkillLevelUp keeps its value.
        List<PN_M_CastleSpecificAbilityTable> tSubList = GetSubSkillData(mCastleDataSrc, mCastleDataDst);
        if (tSubList == null)
        {
            return false;
        }
        if (tSubList.Count == 0)
        {
            return false;
        }

        ZUIImage tSIImage = tRoot.AddView<ZUIImage>("Skill Detail");
        tSIImage.AlignmentCenterTop();
        tSIImage.AnchorCenterTop();
        tSIImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "info_base", typeof(Texture2D)) as Texture2D);
        tSIImage.SetLocation(170, 82);
        tSIImage.SetBorder(40, 40, 40, 40);
        tSIImage.SetSize(320, 80);
        tSIImage.SetDepth(-15);
        ZUILabel tLabelSkill = PN_CommonUI.CreateNormalLabel(tSIImage, 22
            , PN_M_Label.Label("castle_homeBonusTab"), "Skill Detail Label");
        tLabelSkill.AlignmentLeftTop();
        tLabelSkill.AnchorLeftTop();
        tLabelSkill.SetLocation(18, 15);

        // フォント作成
        ZUIFont tFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
        // Atlas作成
        ZUIAtlas tSkillAtlas = PN_Resources.Load("TextureNew/10.castle/UI/skill_icon_m"
            , "skill_icon", typeof(ZUIAtlas)) as ZUIAtlas;

        for (int i = 0; i < tSubList.Count; i++)
        {
            // Set inside the loop, so it only turns true when at least one row is drawn.
            mSkillLevelUp = true;
            // IconImage
            ZUIImage tIconImage = tSIImage.AddView<ZUIImage>("IconImage_" + i.ToString());
            tIconImage.AlignmentLeftTop();
            tIconImage.AnchorLeftTop();
            // Rows are 30 apart, with the icon at y 43 + 30i and the title at 49 + 30i, so each
            // title sits 6 below its icon's top.
            tIconImage.SetLocation(15, 43 + i * 30);
            tIconImage.SetAtlas(tSkillAtlas, PN_CommonUtility.GetBoostIconFileName(tSubList[i].icon_graphic));
            tIconImage.SetSize(29, 29);

            // TitleLabel
            ZUILabel tTitleLabel = tSIImage.AddView<ZUILabel>("TitleLabel_" + i.ToString());
            tTitleLabel.AlignmentLeftTop();
            tTitleLabel.AnchorLeftTop();
            tTitleLabel.SetColor(0xffffef3b);
            tTitleLabel.SetFontSize(22);
            tTitleLabel.SetLocation(50, 49 + i * 30);
            tTitleLabel.SetFont(tFont);
            tTitleLabel.SetText(tSubList[i].name);
        }
        // Panel height grows by 30 for each extra row: one ability keeps 80, and three make 140.
        tSIImage.SetSize(320, 80 + (tSubList.Count - 1) * 30);
        return true;
    }
    // レベルアップ
    bool CreateLvUpButton(ZUIView tRoot)
    {

        ZUIView tCLView = tRoot.AddView<ZUIView>("Level Up Base");
        tCLView.AlignmentRightBottom();
        tCLView.AnchorRightBottom();
        tCLView.SetLocation(-133, -33);
        mLevelUpButton = PN_CommonUI.CreateDecisionButton(tCLView
            , "LevelUpBtn", OnClickDelegate);
        mLevelUpButton.depth = -30;
        mLevelUpButton.AlignmentCenterBottom();
        mLevelUpButton.AnchorCenterBottom();
        mLevelUpButton.SetLocation(0, -15);
        // OnClickDelegate matches the identity "Level Up Button" set here to accept the level-up.
        mLevelUpButton.SetIdentity("Level Up Button");
        mLevelUpButton.SetSize(204, 112);
        mLevelUpButton.SetColliderScale(1.2f);
        // レベルアップLabel
        ZUILabel lLvUPLabel = PN_CommonUI.CreateNormalLabel(mLevelUpButton, 26, "", "Button Label");
        lLvUPLabel.SetEffectColor(0xff334e03);
        lLvUPLabel.AlignmentCenter();
        lLvUPLabel.AnchorCenter();
        lLvUPLabel.SetText(PN_M_Label.Label("common_lvUp"));
        lLvUPLabel.SetLocation(0, -18);

        mCostBaseView = mLevelUpButton.AddView<ZUILabel>("CostBaseView");
        mCostBaseView.AlignmentCenter();
        mCostBaseView.AnchorCenter();
        mCostBaseView.SetLocation(0, 40);
        mCostBaseView.identity = "CostBaseView";
        mCostTexture = PN_Resources.Load("Textures/_Scene_35_Castle", "gold_icon", typeof(Texture2D)) as Texture2D;
        ZUIImage tGoldToken = mCostBaseView.AddView<ZUIImage>("Chara Image");
        tGoldToken.AlignmentLeftCenter();
        tGoldToken.AnchorLeftCenter();
        tGoldToken.SetTexture(mCostTexture);
        tGoldToken.SetLocation(0, -22);

        // The cost comes from the destination castle's unlock list for the player's level plus
        // one; only the first entry is read, so the list needs at least one element.
        PN_P_CastleData.Unlock[] unlockList = mCastleDataDst.GetUnlockListOfLevel(PN_Player.playerLevel + 1);

        mPriceLabel = PN_CommonUI.CreateNumLabel(mCostBaseView, 26, "", "Price Label");
        mPriceLabel.AlignmentRightCenter();
        mPriceLabel.AnchorRightCenter();
        mPriceLabel.SetColor(0xfffffee7);
        mPriceLabel.SetEffectColor(0xff334e03);
        // Type 1 shows the parameter as a plain number, for example 500. Any other type takes the
        // text for its contentId and replaces every "id" in it with the parameter.
        if (unlockList[0].type == 1)
        {
            mPriceLabel.SetNumText("" + unlockList[0].parameter);
        }
        else
        {
            string unlockType = PN_P_CastleData.GetUnlockType(unlockList[0].contentId);
            unlockType = unlockType.Replace("id", "" + unlockList[0].parameter);
            mPriceLabel.SetText(unlockType);
        }
        mPriceLabel.SetLocation(0, -20);

        // Width is the icon width plus the price width plus a 6-pixel gap, for example 40 + 60 + 6
        // = 106; the height follows the icon.
        mCostBaseView.SetSize(mCostTexture.width + mPriceLabel.size.x + 6, mCostTexture.height);
        return true;
    }
    // クリックされたとき
    void OnClickDelegate(ZUIPointer p)
    {
        // 離された時以外は対象としない
        if (p.state != (int)ZUIClickType.Always)
        {
            return;
        }
        // コールバックが登録されていませんえ
        if (mCallBack == null)
        {
            return;
        }
        // Both handled identities close the window through the same coroutine and differ only in
        // the flag later given to the callback; any other identity is ignored.
        switch (p.identity)
        {
            case "LvupClose":
                mLvUpPermission = false;
                mLvupWindow.StartCoroutine(IE_CloseLvupWindow());
                break;
            case "Level Up Button":
                mLvUpPermission = true;
                mLvupWindow.StartCoroutine(IE_CloseLvupWindow());
                break;
            default:
                break;
        }
    }

    IEnumerator IE_CloseLvupWindow()
    {
        // Starts the frame's scale fade and the mask's fade, then checks once per frame until the
        // frame's transition stops playing.
        PN_Motion.FadeScaleOut(mLvupWindow.FindView("FrameImage"), 0f);
        PN_Motion.FadeOut(mLvupWindow.FindView("BGMask"), 0f, 0.2f);
        while (true)
        {
            // The frame is looked up again each frame by its identity. The callback runs before
            // DeleteMember, so it gets the flag before it is reset and while the window still
            // exists.
            if (mLvupWindow.FindView("FrameImage").transition.isPlaying == false)
            {
                // コールバック
                mCallBack(mLvUpPermission);
                // 削除
                DeleteMember();
                // The loop ends right after DeleteMember because the window that hosts this
                // coroutine and holds "FrameImage" has just been destroyed.
                break;
            }
            yield return null;
        }
        yield break;
    }
}
