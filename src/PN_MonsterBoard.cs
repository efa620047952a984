/*
 * Builds one status board for a scrolling list, in two stages. Create only makes an empty,
 * positioned and scaled root view, and CreateContetns must run after it to fill that root. The
 * fill is an item layout when the data is a PN_ItemDataToFusion, and a monster status layout
 * otherwise. A non-null mBoardButton marks that contents exist, and DestroyContets clears it so
 * the board can be rebuilt. Press events on the button start a drag through the shared
 * PN_DragScreen, and taps open a monster detail window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PN_MonsterBoard
{
    /// <summary>
    /// Default size of the root view. The button built inside it uses the same width but a height
    /// of 186.
    /// </summary>
    public const float __DEFAULT_MONSTER_BOARD_X = 300f;
    public const float __DEFAULT_MONSTER_BOARD_Y = 164f;
    // モンスターデータ
    private PN_P_MonsterData mMonsterData = null;
    // ボードに張り付くモンスターアイコン
    private ZUIView mCharIcon = null;
    /// <summary>
    /// Created by Create; every other view of the board hangs below it, so Destroy removes the
    /// whole board by destroying this one object.
    /// </summary>
    public ZUIView mBoardRoot = null;
    /// <summary>
    /// Non-null exactly while contents exist: CreateContetns refuses to build when it is set, and
    /// DestroyContets destroys it and resets it to null.
    /// </summary>
    private PN_Button mBoardButton = null;
    private ZUIImage mBoardImage = null;
    private ZUIImage mSoulImage = null;
    // モンスター名表示ラベル
    private ZUILabel mName = null;
    // レベル表示ラベル
    private ZUILabel mLevel = null;
    /// <summary>
    /// Shows the current level; it turns gold when the level equals limitMaxLevel.
    /// </summary>
    private ZUILabel mLevelNum = null;
    // 戦力
    private ZUILabel mPower = null;
    private ZUILabel mPowerNum = null;
    // HP
    private ZUILabel mHP = null;
    private ZUILabel mHPNum = null;
    // ソウル
    private ZUILabel mSoulCost = null;
    // レアリティ表示ラベル
    private ZUILabel mRankLabel = null;

    // 選択状態
    private ZUIImage mSelectIcon = null;
    // デッキにぶち込まれたか
    private ZUIImage mDeckMemberIcon = null;
    // デッキにぶち込まれたか＆素材選択
    private ZUIImage mSelectDeckMemberIcon = null;
    // モンスターアイコンの中身
    private PN_MonsterIcon mMonsterIcon = new PN_MonsterIcon();
    /// <summary>
    /// Used only by the item layout; monster boards use mMonsterIcon instead.
    /// </summary>
    private PN_ItemIcon mItemIcon = new PN_ItemIcon();
    // ドラッグ
    private PN_DragScreen mDragScreen = null;
    /// <summary>
    /// Where the press started; DragDelegate compares later positions against it to detect a
    /// vertical drag.
    /// </summary>
    private Vector2 mTouchPos = new Vector2();
    /// <summary>
    /// Real time when the press started, used for the 0.2 second hold test in DragDelegate.
    /// </summary>
    private float mTouchTime = 0f;
    // グレースケール
    private bool mGrayScaleFlg = false;
    // 配置先
    private bool mToFusion = false;
    // 経験値アイテムボードか
    private bool mExpItemFlag = false;
    // アクションコールバック
    private Action<bool> mActionDelegate;

    /// <summary>
    /// Both atlases are only passed through to the icon Create calls.
    /// </summary>
    protected ZUIAtlas mIconPartsAtlas;
    protected ZUIAtlas mRareIconAtlas;
    // モンスターデータ
    public PN_P_MonsterData monsterData
    {
        get
        {
            return mMonsterData;
        }
    }
    /**
     * @brief 作成
     * @param tData モンスターデータ
     * @param tParent 親
     * @param x X
     * @param y Y
     * @param tDepth Depth
     * @param tScale Scale
     * @param tToFusion 配置先
     * @return ボードのルート
     */
    public ZUIView Create(PN_P_MonsterData tData,
                            ZUIView tParent,
                            float x,
                            float y,
                            float tDepth,
                            float tScale,
                            bool tToFusion,
                            Action<bool> tActionDelegate,
                            int tIndex,
                            ZUIAtlas tIconParts,
                            ZUIAtlas tRareIconAtlas)
    {
        // Only stores state and builds the empty root; no child view exists until CreateContetns
        // runs.
        mActionDelegate = tActionDelegate;
        mDragScreen = PN_DragScreen.sDragScreen;
        mMonsterData = tData;
        mToFusion = tToFusion;
        mIconPartsAtlas = tIconParts;
        mRareIconAtlas = tRareIconAtlas;
        // Set once here and used to pick the layout in CreateContetns, to gate SetItemCountText
        // and to make taps do nothing.
        mExpItemFlag = (mMonsterData is PN_ItemDataToFusion);

        // The index goes into the view name so that sibling boards have distinct names; for
        // example, index 3 gives "MonsterBoad_Root_3".
        mBoardRoot = tParent.AddView<ZUIView>("MonsterBoad_Root_" + tIndex.ToString());
        mBoardRoot.AlignmentLeftTop();
        mBoardRoot.AnchorLeftTop();
        mBoardRoot.SetDepth(tDepth);
        mBoardRoot.SetSize(__DEFAULT_MONSTER_BOARD_X, __DEFAULT_MONSTER_BOARD_Y);
        mBoardRoot.SetLocation((x), (y));
        mBoardRoot.SetScale(tScale);

        return mBoardRoot;
    }
    /**
     * @brief アイテムフレーム作成
     * @retval false 失敗
     * @retval true 成功
     */
    private bool CreateItemFrame()
    {
        // Both the data and the root from Create are needed; nothing is built if either is
        // missing.
        if (mMonsterData == null)
        {
            return false;
        }
        if (mBoardRoot == null)
        {
            return false;
        }
        // This cast is reached only from CreateContetns when mExpItemFlag is true, so the data is
        // known to be a PN_ItemDataToFusion.
        PN_ItemDataToFusion FusionKind = (PN_ItemDataToFusion)mMonsterData;
        // ボードのボタン
        mBoardButton = mBoardRoot.AddView<PN_Button>();
        mBoardButton.depth = -0.1f;
        // The tap handler returns at once for item boards, so on this button only the press and
        // drag handler has an effect.
        mBoardButton.SetOnClickDelegate(this.TapToDetailDelegate);
        mBoardButton.name = "MonsterBoard Image";
        mBoardButton.AlignmentCenter();
        mBoardButton.AnchorCenter();
        mBoardButton.SetTexture((Texture2D)(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D))));
        mBoardButton.interaction.SetEnabled(true);
        mBoardButton.SetOnPressDelegate(this.DragDelegate);
        mBoardButton.SetSize(__DEFAULT_MONSTER_BOARD_X, 186.0f);
        mBoardButton.SetColliderScale(1.05f, 1.10f);

        // ボード背景
        mBoardImage = mBoardButton.AddView<ZUIImage>("Board Image");

        mBoardImage.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/base_status", typeof(Texture2D))));
        mBoardImage.AlignmentCenter();
        mBoardImage.AnchorCenter();

        // ドット
        Texture2D tDotTexture = (Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/line_dot", typeof(Texture2D)));

        // ドット
        ZUIImage Line01 = mBoardImage.AddView<ZUIImage>("Line01");
        Line01.AlignmentLeftTop();
        Line01.AnchorLeftTop();
        Line01.depth = -5;
        Line01.SetTexture(tDotTexture);
        Line01.SetLocation(150, 84);
        // ドット
        ZUIImage Line02 = mBoardImage.AddView<ZUIImage>("Line02");
        Line02.AlignmentLeftTop();
        Line02.AnchorLeftTop();
        Line02.depth = -5;
        Line02.SetTexture(tDotTexture);
        Line02.SetLocation(150, 127);

        // The icon image scale depends on the item id: id 9 gives 0.8, id 10 gives 0.6, and any
        // other id gives 1.0. It is set before mItemIcon.Create runs.
        if (FusionKind.ItemData.id == 9)
        {
            mItemIcon.mIMageScale = 0.8f;
        }
        else if (FusionKind.ItemData.id == 10)
        {
            mItemIcon.mIMageScale = 0.6f;
        }
        else
        {
            mItemIcon.mIMageScale = 1.0f;
        }

        // The returned view is kept in mCharIcon so that SetGrayScaleEnabled can change its gamma.
        mCharIcon = mItemIcon.Create(mBoardImage, 20f, 54f, -0.1f, 1.15f, FusionKind.ItemData.id, mIconPartsAtlas, mRareIconAtlas);

        // レベルラベル
        mLevel = mBoardImage.AddView<ZUILabel>("Level Label");
        mLevel.AlignmentLeftTop();
        mLevel.AnchorLeftTop();
        mLevel.SetDepth(-0.1f);
        mLevel.SetLocation(185, 52);
        mLevel.SetFontSize(24);
        mLevel.SetColor(0xFFE2D3B2);
        mLevel.SetEffectType(ZUIRenderer.ZUIEffectType.Shadow);
        mLevel.SetEffectColor(0xFF390B00);
        mLevel.SetShadowOffset(2.0f, 4.0f);
        // テキスト
        mLevel.SetText("所持数");

        // 名前
        mName = mBoardImage.AddView<ZUILabel>("Monster Name");
        mName.AlignmentLeftTop();
        mName.AnchorLeftTop();
        mName.SetDepth(-0.1f);
        mName.SetLocation(14, 16);
        mName.SetFontSize(24);
        mName.SetColor(0xFFFFFEE7);
        mName.SetEffectType(ZUIRenderer.ZUIEffectType.Shadow);
        mName.SetEffectColor(0xFF390B00);
        mName.SetShadowOffset(2.0f, 4.0f);
        // テキスト
        mName.SetText(FusionKind.ItemData.name);

        // 所持数
        mSoulCost = mBoardImage.AddView<ZUILabel>("Soul Cost");
        mSoulCost.AlignmentLeftTop();
        mSoulCost.AnchorRightTop();
        mSoulCost.SetDepth(-0.1f);
        mSoulCost.SetLocation(272, 94);
        mSoulCost.SetFontSize(24);
        mSoulCost.SetColor(0xFFFFFEE7);
        mSoulCost.SetEffectType(ZUIRenderer.ZUIEffectType.Shadow);
        mSoulCost.SetEffectColor(0xFF390B00);
        mSoulCost.SetShadowOffset(2.0f, 4.0f);
        // テキスト
        mSoulCost.SetText("256");

        // 選択中ではないので、とりあえず見えないように
        mSelectIcon = mBoardButton.AddView<ZUIImage>("Select Icon");
        mSelectIcon.AlignmentLeftBottom();
        mSelectIcon.AnchorLeftBottom();
        mSelectIcon.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/select", typeof(Texture2D))));
        mSelectIcon.SetActive(false);
        mSelectIcon.depth = -10;

        // デッキ選択
        mDeckMemberIcon = mBoardButton.AddView<ZUIImage>("DeckMember Icon");
        mDeckMemberIcon.AlignmentLeftBottom();
        mDeckMemberIcon.AnchorLeftBottom();
        mDeckMemberIcon.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/deck_select", typeof(Texture2D))));
        mDeckMemberIcon.SetActive(false);
        mDeckMemberIcon.depth = -10;

        mSelectDeckMemberIcon = mBoardButton.AddView<ZUIImage>("DeckMember Icon");
        mSelectDeckMemberIcon.AlignmentLeftBottom();
        mSelectDeckMemberIcon.AnchorLeftBottom();
        mSelectDeckMemberIcon.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/team_comp_icon", typeof(Texture2D))));
        mSelectDeckMemberIcon.SetActive(false);
        mSelectDeckMemberIcon.depth = -10;

        return true;
    }
    /**
     * @brief 内容作成
     * @retval false 失敗
     * @retval true 成功
     */
    public bool CreateContetns()
    {
        // Returns false when contents already exist, so no second button is stacked on the root;
        // call DestroyContets first to rebuild.
        if (mBoardButton != null)
        {
            return false;
        }
        // アイテムフレームなら
        if (mExpItemFlag)
        {
            CreateItemFrame();
            return true;
        }

        // ボードのボタン
        mBoardButton = mBoardRoot.AddView<PN_Button>();
        // Unlike the item button, the monster button gets a tutorial threshold.
        mBoardButton.SetTutorialThresold(eTutorialStatus.PlayedGacha);
        mBoardButton.depth = -0.1f;
        mBoardButton.SetOnClickDelegate(this.TapToDetailDelegate);
        mBoardButton.name = "MonsterBoard Image";
        mBoardButton.AlignmentCenter();
        mBoardButton.AnchorCenter();
        mBoardButton.SetTexture((Texture2D)(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D))));
        mBoardButton.interaction.SetEnabled(true);
        mBoardButton.SetOnPressDelegate(this.DragDelegate);
        mBoardButton.SetSize(__DEFAULT_MONSTER_BOARD_X, 186.0f);
        mBoardButton.SetColliderScale(1.05f, 1.10f);

        // ボード背景
        mBoardImage = mBoardButton.AddView<ZUIImage>("Board Image");
        mBoardImage.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/base_status", typeof(Texture2D))));
        mBoardImage.AlignmentCenter();
        mBoardImage.AnchorCenter();

        // ドット
        ZUIImage Line01 = PN_CommonUI.CreateLine(mBoardImage, 138);
        Line01.name = "Line01";
        Line01.AlignmentLeftTop();
        Line01.AnchorLeftTop();
        Line01.depth = -5;
        Line01.SetLocation(136, 84);
        ZUIImage Line02 = PN_CommonUI.CreateLine(mBoardImage, 138);
        Line02.name = "Line02";
        Line02.AlignmentLeftTop();
        Line02.AnchorLeftTop();
        Line02.depth = -5;
        Line02.SetLocation(136, 119);

        // モンスターアイコン
        mCharIcon = mMonsterIcon.Create(mBoardImage, 15f, 46f, -0.1f, 1.00f, mMonsterData.masterId, mIconPartsAtlas, mRareIconAtlas);

        // 名前
        mName = PN_CommonUI.CreateNormalLabel(mBoardImage, 22, mMonsterData.name, "Monster Name");
        mName.AlignmentLeftTop();
        mName.AnchorLeftTop();
        mName.SetDepth(-0.1f);
        mName.SetLocation(17, 20);

        // レベルラベル
        mLevel = PN_CommonUI.CreateNormalLabel(mBoardImage, 22, "Lv.", "Level Label");
        mLevel.AlignmentLeftTop();
        mLevel.AnchorLeftTop();
        mLevel.SetDepth(-0.1f);
        mLevel.SetLocation(138, 61);
        mLevel.SetColor(0xFFFFD578);

        // Holder for the level number and the "/max" text. Its right-top anchor at x 276 keeps the
        // pair right-aligned with the power and HP numbers.
        ZUIView LevelNumBase = mBoardImage.AddView<ZUIView>("LevelNumBase");
        LevelNumBase.AlignmentLeftTop();
        LevelNumBase.AnchorRightTop();
        LevelNumBase.SetLocation(276, 61);
        mLevelNum = PN_CommonUI.CreateNormalLabel(LevelNumBase, 22, (mMonsterData.level).ToString(), "Level Num");
        mLevelNum.AlignmentLeftTop();
        mLevelNum.AnchorLeftTop();
        mLevelNum.SetDepth(-0.1f);
        mLevelNum.SetLocation(0, 0);
        // A board at its level cap shows the number in gold; for example, level 50 with
        // limitMaxLevel 50 shows a gold "50" followed by "/50".
        if (mMonsterData.level == mMonsterData.limitMaxLevel)
        {
            mLevelNum.SetColor(0xFFFFD303);
        }

        // 最大レベルラベル
        ZUILabel LimitLevelLabel = PN_CommonUI.CreateNormalLabel(LevelNumBase, 22, ("/" + mMonsterData.limitMaxLevel.ToString()), "Level Num");
        LimitLevelLabel.AlignmentRightTop();
        LimitLevelLabel.AnchorRightTop();
        LimitLevelLabel.SetDepth(-0.1f);
        LimitLevelLabel.SetColor(0xFFFFD578);
        LimitLevelLabel.SetGamma(0.50f);
        LimitLevelLabel.SetLocation(0, 0);

        // サイズ調整
        LevelNumBase.SetSize(mLevelNum.size.x + LimitLevelLabel.size.x, mLevelNum.size.y);

        // 戦力
        mPower = PN_CommonUI.CreateNormalLabel(mBoardImage, 22, "強さ", "Power Label");
        mPower.AlignmentLeftTop();
        mPower.AnchorLeftTop();
        mPower.SetDepth(-0.1f);
        mPower.SetLocation(138, 94);
        mPower.SetColor(0xFFFFD578);

        // The power value comes from GetTotalDps on the data object.
        mPowerNum = PN_CommonUI.CreateNumLabel(mBoardImage, 22, mMonsterData.GetTotalDps().ToString(), "Power Num");
        mPowerNum.AlignmentLeftTop();
        mPowerNum.AnchorRightTop();
        mPowerNum.SetDepth(-0.1f);
        mPowerNum.SetLocation(276, 94);

        // HP
        mHP = PN_CommonUI.CreateNormalLabel(mBoardImage, 22, "HP", "HP Label");
        mHP.AlignmentLeftTop();
        mHP.AnchorLeftTop();
        mHP.SetDepth(-0.1f);
        mHP.SetLocation(138, 129);
        mHP.SetColor(0xFFFFD578);

        mHPNum = PN_CommonUI.CreateNumLabel(mBoardImage, 22, mMonsterData.hp.ToString(), "HP Num");
        mHPNum.AlignmentLeftTop();
        mHPNum.AnchorRightTop();
        mHPNum.SetDepth(-0.1f);
        mHPNum.SetLocation(276, 129);

        // ソウルマーク
        mSoulImage = mBoardImage.AddView<ZUIImage>("Soul Icon");
        mSoulImage.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/img_soul", typeof(Texture2D))));
        mSoulImage.AlignmentLeftTop();
        mSoulImage.AnchorLeftTop();
        mSoulImage.SetDepth(-5f);
        mSoulImage.SetLocation(21, 124);

        // The soul cost comes from summonCost. In the item layout the same field shows the held
        // count instead.
        mSoulCost = PN_CommonUI.CreateNumLabel(mBoardImage, 22, mMonsterData.summonCost.ToString(), "Soul Cost");
        mSoulCost.AlignmentLeftTop();
        mSoulCost.AnchorRightTop();
        mSoulCost.SetDepth(-5f);
        mSoulCost.SetLocation(122, 132);

        // 選択中ではないので、とりあえず見えないように
        mSelectIcon = mBoardButton.AddView<ZUIImage>("Select Icon");
        mSelectIcon.AlignmentLeftBottom();
        mSelectIcon.AnchorLeftBottom();
        mSelectIcon.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/select", typeof(Texture2D))));
        mSelectIcon.SetActive(false);
        mSelectIcon.depth = -10;

        // デッキ選択
        mDeckMemberIcon = mBoardButton.AddView<ZUIImage>("DeckMember Icon");
        mDeckMemberIcon.AlignmentLeftBottom();
        mDeckMemberIcon.AnchorLeftBottom();
        mDeckMemberIcon.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/deck_select", typeof(Texture2D))));
        mDeckMemberIcon.SetActive(false);
        mDeckMemberIcon.depth = -10;

        mSelectDeckMemberIcon = mBoardButton.AddView<ZUIImage>("DeckMember Icon");
        mSelectDeckMemberIcon.AlignmentLeftBottom();
        mSelectDeckMemberIcon.AnchorLeftBottom();
        mSelectDeckMemberIcon.SetTexture((Texture2D)(PN_Resources.Load("Textures/_Scene_04_Fusion/team_comp_icon", typeof(Texture2D))));
        mSelectDeckMemberIcon.SetActive(false);
        mSelectDeckMemberIcon.depth = -10;

        return true;
    }
    /**
     * @brief 内容破棄
     * @retval false 失敗
     * @retval true 成功
     */
    public bool DestroyContets()
    {
        // モンスター差し込まれてなかったら
        if (mBoardButton == null)
        {
            // Returns false when there are no contents. The root stays in place, so CreateContetns
            // can fill it again.
            return false;
        }
        // Destroying the button also removes every child view made in CreateContetns, because all
        // of them hang below it.
        mBoardButton.DestroyImmediate();
        mBoardButton = null;
        return true;
    }
    /**
     * @brief アイテムの数設定
     * @param tCount 所持数
     * @retval false 失敗
     * @retval true 成功
     */
    public bool SetItemCountText(int tCount)
    {
        // 経験値アイテムボードなら
        if (mExpItemFlag == false)
        {
            // Only item boards show a count, so monster boards return false and their soul cost
            // text is left unchanged.
            return false;
        }
        // ソウル表示Label
        if (mSoulCost == null)
        {
            // The count label exists only after CreateContetns has run.
            return false;
        }
        mSoulCost.SetText(tCount.ToString());
        return true;
    }
    /**
     * @brief 活動状態設定
     * @param _tActive 有効かどうか
     * @retval false 失敗
     * @retval true 成功
     */
    public bool SetActive(bool _tActive)
    {
        // Showing or hiding the root affects the whole board, including its contents.
        if (mBoardRoot == null)
        {
            return false;
        }
        mBoardRoot.SetActive(_tActive);
        return true;
    }
    /**
     * @brief 破棄処理
     */
    public void Destroy()
    {
        if(mBoardRoot != null)
        {
            // The GameObject is destroyed at once rather than at the end of the frame.
            GameObject.DestroyImmediate(mBoardRoot.gameObject);
        }
	}
	/**
     * @brief グレースケールにするか
     *
     * @param flag グレーにするか
     * @param tActive 選択アイコンを表示するか
     */
    public void SetGrayScaleEnabled(bool flag, bool tActive)
    {
        // Does nothing until CreateContetns has made the icon.
        if (mCharIcon == null)
        {
            return;
        }
        /// グレー状態に設定
        if (flag)
        {
            // Gamma 0.5 dims the icon. When tActive is false, the select icon keeps whatever state
            // it already had.
            mCharIcon.SetGamma(0.5f);
            if (tActive == true)
            {
                mSelectIcon.SetActive(true);
            }
        }
        /// 元の色に戻す
        else
        {
            // Leaving gray always hides the select icon and restores the icon to full gamma.
            mCharIcon.SetGamma(1.0f);
            mSelectIcon.SetActive(false);
        }
        // DragDelegate reads this flag, so a gray board cannot be dragged.
        mGrayScaleFlg = flag;
    }
    /**
     * @brief 有効状態設定
     * @param tActive 有効か
     */
    public void SetUpDeckMemberIcon(bool tActive)
    {
        if (mDeckMemberIcon == null)
        {
            return;
        }
        mDeckMemberIcon.SetActive(tActive);
    }
    /**
     * @brief 有効状態設定
     * @param tActive 有効か
     */
    public void SetUpSelectIcon(bool tActive)
    {
        if (mSelectIcon == null)
        {
            return;
        }
        mSelectIcon.SetActive(tActive);
    }
    public void SetUpDeckMemberAndSelectIcon(bool tActive)
    {
        // mDeckMemberIcon and mSelectDeckMemberIcon are created together in both layouts, so this
        // check stands for the icon that is toggled below.
        if (mDeckMemberIcon == null)
        {
            return;
        }
        mSelectDeckMemberIcon.SetActive(tActive);
    }

    /**
     *  ドラッグデリゲート
     **/
    private void DragDelegate(ZUIPointer p)
    {
        // Drag needs the shared drag screen captured in Create.
        if (mDragScreen == null)
        {
            return;
        }
        // Press events are ignored while the drag screen is not idle, so only one drag icon is
        // started at a time.
        if (mDragScreen.dragStatus != PN_DragScreen.eDRAG_STATUS.eNon)
        {
            return;
        }

        if (p.state == (int)ZUIPressType.Start)
        {
            // クリック無効化
            mBoardButton.SetOnClickEnable();

            // Records the start position and time that the Continue branch compares against.
            mTouchPos = p.location;
            // ドラッグ開始時の時刻取得
            mTouchTime = Time.realtimeSinceStartup;
        }
        else if (p.state == (int)ZUIPressType.Continue)
        {
            // グレー中はドラッグ不可
            if (mGrayScaleFlg == true)
            {
                return;
            }
            // 上下移動量でドラッグかどうか判定
            if (Mathf.Abs(mTouchPos.y - p.location.y) > 40)
            {
                // アクションを有効になくする
                mActionDelegate(false);
                // ドラッグ開始
                mDragScreen.CreateIcon(mMonsterData, p.location.x, p.location.y, "List", true, () => {
                    // ドラッグアイコン破棄
                    mActionDelegate(true);
                });
                // 一応初期化しとく
                mTouchTime = 0;
            }
            // 0.2秒たったらドラッグ開始とみなす
            else if (Time.realtimeSinceStartup - mTouchTime > 0.2f)
            {
                // アクションを有効になくする
                mActionDelegate(false);
                // ドラッグ開始
                mDragScreen.CreateIcon(mMonsterData, p.location.x, p.location.y, "List", true, () => 
                {
                    // ドラッグアイコン破棄
                    mActionDelegate(true);
                });
                // 一応初期化しとく
                mTouchTime = 0;
            }
        }
    }
    /**
     * @brief モンスターリスト取得
     * @return アイテムなしのリスト
     */
    private List<PN_P_MonsterData> GetMonsterList()
    {
        // Returns a new list holding the player's monsters without item entries, in the same
        // order. It returns null when the source list is null.
        List<PN_P_MonsterData> tList = PN_PlayerMonsterList.MonsterList;
        if (tList == null)
        {
            return null;
        }
        List<PN_P_MonsterData> tMonsterList = new List<PN_P_MonsterData>();

        int tCount = tList.Count;
        for (int i = 0; i < tCount; i++)
        {
            PN_P_MonsterData tData = tList[i];
            // アイテムリストは除外
            if (tData is PN_ItemDataToFusion)
            {
                continue;
            }
            tMonsterList.Add(tData);
        }
        return tMonsterList;
    }
    /**
    * タップ
    **/
    private void TapToDetailDelegate(ZUIPointer p)
    {
        // アイテムフレームなら
        if (mExpItemFlag == true)
        {
            return;
        }

        // チュートリアルが詳細表示まで進んでいなければスルー
        if(PN_TutorialManager.Instance.currentStatus < eTutorialStatus.EditedTeam)
        {
            return;
        }

        // 詳細ウインドウ
        PN_MonsterDetailWindowScroll MonsterDetailWindow = new PN_MonsterDetailWindowScroll();
        // The window receives the filtered monster list together with this board's data.
        List<PN_P_MonsterData> tList = GetMonsterList();
        // 詳細ウインドウ設定
        MonsterDetailWindow.Create(PN_SceneManager.GetZUIView("Root"), tList, mMonsterData, null, mToFusion, true);

        // When the board is not for fusion, the window is stored in a static field of the fusion
        // scene.
        if (mToFusion == false)
        {
            PN_Scene_0400_Fusion.MonsterDetailWindowInst = MonsterDetailWindow;
        }
    }
}
