/*
 * Shows a full-screen, horizontally paged viewer of monster detail pages over a translucent black
 * backdrop, with left and right arrow buttons and swipe scrolling that snaps one screen width per
 * page. Create builds the screen hierarchy, then SetUpMonsterScrollData lays out one page per list
 * entry and jumps the content to the starting monster. Scroll events (OnMove) and arrow clicks
 * (OnClickSlide) keep mNowSelectIndex in step with the content offset, toggle the arrows, and keep
 * only pages near the current one active. A page's close callback runs IE_End, which plays the out
 * motions and then calls Destroy.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class PN_MonsterDetailWindowScroll
{
    // 親ウインドウから渡される値
    private int mNowSelectIndex = 0;
    /// <summary>
    /// Index before the latest scroll event; IsUpdateActivation compares it with mNowSelectIndex so
    /// activation is only recomputed when the page changes.
    /// </summary>
    private int mOldSelectIndex = 0;

    // これから作成されるもの
    private ZUIScreen mWindowScreen = null;
    private ZUIImage  mBlackScreeen = null;
    private ZUIImage  mDetailBoard  = null;
    private ZUIScrollView mScrollView = null;
    /// <summary>
    /// Holds one slot per input entry, with null for null entries and PN_ItemDataToFusion entries,
    /// so slot indices match both page positions and input indices.
    /// </summary>
    private List<PN_MonsterDetailWindowSimple> mMonsterList = null;
    /// <summary>
    /// Page width, equal to the window screen width; content x for page i is -mOffsetX * i.
    /// </summary>
    private float mOffsetX = 0.0F;
    private PN_P_MonsterData mBeginMonster = null;
    private PN_Button mArrowLButton = null;
    private PN_Button mArrowRButton = null;
    private int mPageMax = 0;
    /// <summary>
    /// With mRenderingRange 2 and current index 5, PN_CommonUtility.RangeEqualOn is asked about
    /// indices from 3 to 7.
    /// </summary>
    private int mRenderingRange = 2; // 表示するページの前後のページ数

    // コンストラクタ
	public PN_MonsterDetailWindowScroll() {}

    // 生成
    public ZUIView Create(ZUIView tParent, List<PN_P_MonsterData> tMonsterList, PN_P_MonsterData tBeginMonster, PN_MonsterDetailWindowSimple.OnToFusionDelegate tCallBack, bool bFusionBtnEnable, bool bVisibleFusionBtn)
    {
        // 引数のチェック
        if(tMonsterList == null) { return null; }
        // On a null list or start monster nothing is built; every path of Create returns null, so
        // the built view is reached only through this object.
        if(tBeginMonster == null) { return null; }

        // Counts every entry, including null and skipped slots, so the arrow and clamp range
        // covers them too.
        mPageMax = tMonsterList.Count;

        mMonsterList = new List<PN_MonsterDetailWindowSimple>();

        // 初期表示したいモンスター
        mBeginMonster = tBeginMonster;

        // 親から呼ばれた際のアタッチ点を取る
        if(tParent == null) {
            // Without a parent, a standalone 2D screen sized to the play screen is created.
            mWindowScreen = ZUIScreen.Create2D(PN_SceneManager.GetPlayScreenWidth(), PN_SceneManager.GetPlayScreenHeight());
            mWindowScreen.name = "DetailWindowScreen";
        }
        else {
             mWindowScreen = tParent.AddView<ZUIScreen>("DetailWindowScreen");
             mWindowScreen.SetSize(PN_SceneManager.GetPlayScreenSize());
        }

        // The window camera uses depth 51 and a transparent background; the arrow subscreen below
        // uses depth 60.
        mWindowScreen.SetCameraDepth(51.0f);
        mWindowScreen.SetBackgroundColor(0x00000000);

        // 黒画面上
        mBlackScreeen = mWindowScreen.AddView<ZUIImage>("BlackScreen");
        mBlackScreeen.SetSize(mWindowScreen.GetSize());
        mBlackScreeen.AlignmentCenter();
        mBlackScreeen.AnchorCenter();
        mBlackScreeen.SetColor(0xAA000000);
        mBlackScreeen.interaction.SetEnabled(true);
        // Must be set before SetUpMonsterScrollData, which uses it for the page stride and content
        // width.
        mOffsetX = mWindowScreen.GetSize().x;

        // アイコンイメージのロード
        Texture2D tArrowTexture = PN_Resources.Load("TextureNew/00.common/UI/icon/", "arrow", typeof(Texture2D)) as Texture2D;

        // スクロールスクリーン
        ZUIScreen tScrollScreen = null;
        tScrollScreen = mWindowScreen.AddView<ZUIScreen>("SubScreen");
        tScrollScreen.AlignmentCenter();
        tScrollScreen.AnchorCenter();
        tScrollScreen.SetSize(mWindowScreen.size);
        tScrollScreen.cameraDepth = 60.0f;

        // 左矢印
        mArrowLButton = tScrollScreen.AddView<PN_Button>();
        mArrowLButton.SetOnClickDelegate(OnClickSlide);
        mArrowLButton.name = "LeftButton";
        mArrowLButton.AlignmentCenter();
        mArrowLButton.AnchorCenter();
        mArrowLButton.SetLocation(-450, 0);
        mArrowLButton.SetTexture(tArrowTexture);
        mArrowLButton.identity = "Left";
        mArrowLButton.depth = -30.0f;
        mArrowLButton.se = PN_SoundADX.Click;
        mArrowLButton.SetColliderPadding(100.0F, 30.0F, 60.0F, 60.0F);

        // 右矢印
        mArrowRButton = tScrollScreen.AddView<PN_Button>();
        mArrowRButton.SetOnClickDelegate(OnClickSlide);
        mArrowRButton.name = "RightButton";
        mArrowRButton.AlignmentCenter();
        mArrowRButton.AnchorCenter();
        mArrowRButton.SetLocation(450, 0);
        mArrowRButton.SetTexture(tArrowTexture);
        mArrowRButton.identity = "Right";
        mArrowRButton.depth = -30.0f;
        mArrowRButton.reverseX = true;
        mArrowRButton.se = PN_SoundADX.Click;
        mArrowRButton.SetColliderPadding(30.0F, 100.0F, 60.0F, 60.0F);

        // スクロールビュー
        mScrollView = mBlackScreeen.AddView<ZUIScrollView>("Friend ScrollView");
        mScrollView.AlignmentCenter();
        mScrollView.AnchorCenter();
        mScrollView.SetSize(mBlackScreeen.size);
        mScrollView.SetLocation(0.0f, 0.0f);
        mScrollView.SetScalingEnabled(false);
        mScrollView.SetBounces(true);
        mScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
        mScrollView.SetGridSnapEnabled(true);
        mScrollView.SetGridSnapDistance(mBlackScreeen.size.x, mBlackScreeen.size.y);
        mScrollView.SetClipSoftness(0.0f, 16.0f);
        mScrollView.SetMargin(0, 0, 0, 0);
        mScrollView.scrollBarIV.visible = false;
        mScrollView.scrollBarIH.visible = false;
        mScrollView.SetOnActionDelegate(OnMove);
        mScrollView.scrollBarIV.SetLocationY(-30);
        // スクローラビュー作成
        SetUpMonsterScrollData(tMonsterList, tCallBack, bFusionBtnEnable, bVisibleFusionBtn);
        // 矢印の活性
        HideArrow();

        // イン演出
        PN_Motion.WindowIn(mScrollView);
        PN_Motion.FadeIn(mBlackScreeen, 0.0f, 0.2f);

        return null;
    }

    // 渡されたリストからモンスターの詳細画面作成
    private bool SetUpMonsterScrollData(List<PN_P_MonsterData> tMonsterList, PN_MonsterDetailWindowSimple.OnToFusionDelegate tCallBack, bool bFusionBtnEnable, bool bVisibleFusionBtn)
    {
        // 引数のチェック
        if(tMonsterList == null) { return false; }

        ZUIAtlas tElementAtlas = PN_Resources.Load("Textures/_Scene_Common/", "MonsterElementIconAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
        ZUIAtlas tRarityAtlas  = PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_large", "rarity_large", typeof(ZUIAtlas)) as ZUIAtlas;

        // 渡されたリストの数を取得
        int tEntityNum = tMonsterList.Count;
        // モンスターの生成分ループ
        for(int tCnt = 0; tCnt < tEntityNum; tCnt++)
        {
            PN_P_MonsterData tData = tMonsterList[tCnt];
            // A null placeholder keeps later pages at their list index.
            if(tData == null){ mMonsterList.Add(null); continue; }
            // ここで弾く
            if(tData is PN_ItemDataToFusion) { mMonsterList.Add(null); continue; }
            // 最初に表示されるモンスターのIndexを知る
            if(mBeginMonster.masterId == tData.masterId) { mNowSelectIndex = tCnt; }
            PN_MonsterDetailWindowSimple tMon = new PN_MonsterDetailWindowSimple();
            ZUIImage tView = mScrollView.contentView.AddView<ZUIImage>("Scroll Content Root" + tCnt);
            tView.AlignmentLeftCenter();
            tView.AnchorCenter();
            tView.SetSize(mBlackScreeen.size.x, mBlackScreeen.size.y);
            // Page x is half the width plus index times the width, e.g. width 960 and index 2 give
            // 480 + 1920 = 2400.
            tView.SetLocation(mOffsetX / 2.0f + (tCnt * mBlackScreeen.size.x), -5.0f);
            tView.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_window_base", typeof(Texture2D)) as Texture2D);
            tMon.Create(tView, tData, tCallBack, OnButtonDelegate, bFusionBtnEnable, tElementAtlas, tRarityAtlas, bVisibleFusionBtn);
            mMonsterList.Add(tMon);
        }

        // Content width is pages times width, skipped slots included, e.g. 5 entries at 960 give
        // 4800.
        mScrollView.contentView.SetSize(mOffsetX * tEntityNum, mScrollView.contentView.GetSize().y);

        // 初期表示位置をセット
        SetUpScrollPosFromIndex(mNowSelectIndex);

        SetUpActivationContent(mNowSelectIndex);

        return true;
    }

    // 渡されたIndexでスクロールビューにあるコンテンツの場所をそこに移動させる
    private bool SetUpScrollPosFromIndex(int tIndex)
    {
        if(mScrollView == null) { return false; }
        // E.g. index 3 with width 960 sets _x to -2880.
        mScrollView.contentView._x = -mOffsetX * tIndex;
        return true;
    }

    // 活性の設定
    private bool SetUpActivationContent(int tOffsetIndex)
    {
        int tEntityNum = mMonsterList.Count;
        for(int tCnt = 0; tCnt < tEntityNum; tCnt++)
        {
            PN_MonsterDetailWindowSimple tData = mMonsterList[tCnt];
            if(tData == null) { continue; }

            int tRenderingMin = tOffsetIndex - mRenderingRange;
            int tRenderingMax = tOffsetIndex + mRenderingRange;

            // Pages outside the window are deactivated, so only pages near the current one stay
            // live.
            if(PN_CommonUtility.RangeEqualOn(tRenderingMin, tCnt, tRenderingMax))
            {
                tData.SetActive(true);
            }
            else
            {
                tData.SetActive(false);
            }
        }

        return true;
    }

    // ポップアップ演出
    private bool OpenAnimation()
    {
        if(mDetailBoard == null) { return false; }

        // Scales the board from 0.8 to 1.0 over 0.2 s with ease in-out, then plays the
        // window-deployment sound.
        ZUIMotion tMotion = ZUIMotion.CreateInstance<ZUIMotion>();
        tMotion.duration = 0.2f;
        tMotion.scale.enabled = true;
        tMotion.scale.SetStart(0.8f);
        tMotion.scale.SetEnd(1.0f);
        tMotion.scale.delay = 0.0f;
        tMotion.scale.curve = ZUICurve.EaseInOut;
        tMotion.scale.place = ZUIPlace.Relative;
        mDetailBoard.transition.Play(tMotion);

        // 効果音
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);

        return true;
    }

    // 終了
    private void OnButtonDelegate()
    {
        // The coroutine runs on mWindowScreen, whose GameObject Destroy removes once the motions
        // end.
        mWindowScreen.StartCoroutine(IE_End());
    }

    // 終了演出
    IEnumerator IE_End()
    {
        // アウト演出
        PN_Motion.WindowOut(mScrollView);
        PN_Motion.FadeOut(mBlackScreeen, 0.0f, 0.2f);
        while(true)
        {
            // Waits until both the scroll view and backdrop transitions have stopped before
            // tearing down.
            if(!mScrollView.transition.IsPlaying() && !mBlackScreeen.transition.IsPlaying()) { break; }
            yield return null;
        }
        Destroy();
    }

    // 選択中のときの処理
    private int GetNowSelectIndex()
    {
        if(mScrollView == null) { return 0; }
        if(mMonsterList == null) { return 0; }
        // Truncates the absolute ratio: _x -2500 at width 960 gives 2.6, so 2; a positive bounce
        // offset such as +100 gives 0.
        int tRet = (int)Mathf.Abs(mScrollView.contentView._x / mOffsetX);
        return tRet;
    }

    // 活性の更新を行うか
    private bool IsUpdateActivation(ZUIScrollView.ZUITrigger tTriggerNum)
    {
        // An unchanged index skips the update whatever the trigger; otherwise only Started, Doing
        // and Moving qualify.
        if(mOldSelectIndex == mNowSelectIndex) { return false; }
        if( tTriggerNum == ZUIScrollView.ZUITrigger.Started ) { return true; }
        if( tTriggerNum == ZUIScrollView.ZUITrigger.Doing ) { return true; }
        if( tTriggerNum == ZUIScrollView.ZUITrigger.Moving ) { return true; }
        return false;
    }

    // スクロールボタンが押されたとき
    private void OnClickSlide(ZUIPointer p)
    {
        if(p.identity == "Left")
        {
            mNowSelectIndex--;
            // Clamped to 0..mPageMax-1; Left passes a negative window width to MoveContentView and
            // Right a positive one.
            mNowSelectIndex = Mathf.Clamp(mNowSelectIndex, 0, mPageMax - 1);
            mScrollView.MoveContentView(-mWindowScreen.size.x, 0.0F, 0.3F, ZUICurve.EaseIn);
        }
        else if(p.identity == "Right")
        {
            mNowSelectIndex++;
            mNowSelectIndex = Mathf.Clamp(mNowSelectIndex, 0, mPageMax - 1);
            mScrollView.MoveContentView(mWindowScreen.size.x, 0.0F, 0.3F, ZUICurve.EaseIn);
        }
        // Activation follows the updated index at click time, before the 0.3 s move finishes.
        SetUpActivationContent(mNowSelectIndex);
    }

    // 矢印ボタンの非表示
    private void HideArrow()
    {
        // The left arrow hides on the first page and the right arrow on the last, e.g. with 4
        // pages it hides at index 3.
        if(mNowSelectIndex <= 0) { mArrowLButton.SetActive(false); }
        else { mArrowLButton.SetActive(true); }

        if(mNowSelectIndex >= mPageMax - 1) { mArrowRButton.SetActive(false); }
        else { mArrowRButton.SetActive(true); }
    }

    // スクロールが発生したとき
    private void OnMove( ZUIScrollView.ZUIEvent e )
    {
        // The previous index is saved before recomputing it, so IsUpdateActivation can detect a
        // page change.
        mOldSelectIndex = mNowSelectIndex;
        mNowSelectIndex = GetNowSelectIndex();
        HideArrow();

        if(!IsUpdateActivation(e.trigger)) { return; }
        SetUpActivationContent(mNowSelectIndex);
    }

    // 削除
    public void Destroy()
    {
        // DestroyImmediate removes the whole window hierarchy, pages and arrows included, before
        // the page list is dropped.
        if(mWindowScreen != null) { GameObject.DestroyImmediate(mWindowScreen.gameObject); }
        mMonsterList.Clear();
        mMonsterList = null;
    }
}
