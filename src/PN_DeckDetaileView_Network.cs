/*
 * Builds a horizontally paged deck editor. PN_DeckListView creates one PN_DeckView per unlocked
 * deck inside a page scroll view and adds two bouncing arrow buttons. Each frame it hides the
 * arrows while scrolling or at either end, and once scrolling stops it greys out every deck except
 * the current page. Each PN_DeckView draws a deck board, a name field with a change button, and
 * either a monster sprite or an "empty" balloon for each slot. Renaming goes through
 * PN_DeckView.UpDateDeckName, which validates the text and starts a send coroutine;
 * PN_DeckListView.UpDateDeckName runs these for one deck at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デッキの名称変更送信データ
/// </summary>
public class PN_DeckNameRequestData
{
    /// <summary>
    /// GetNameArray fills this with the deck's position in the view list, and ConvertToJSONArray
    /// writes it under the key group_number.
    /// </summary>
    public int       group_number;
    public string    deck_name;
}

/// <summary>
/// Create must run before Update, UpDateDeckName or the current-deck getters, because those use the
/// scroll view, arrows and deck views that Create builds.
/// </summary>
public class PN_DeckListView
{
    /// <summary>
    /// Used both as the page width of the scroll view and as the x step between deck views; each
    /// deck view is 902 wide, which leaves 26 units between boards.
    /// </summary>
    public const float __DECK_BOARD_WIDTH  = 928.0f;

    // スクロールビュー
    private ZUIScrollView                   mScrollView;
    // 城データ
    private PN_P_CastleData                 mCastleData;
    // PageScrollView用
    private static PN_PageScrollView        mPageScrollView = new PN_PageScrollView();  // 校正初期化ので静的にする


    // 矢印オブジェクト
    PNsub_DeckArrow mArrowLeft  = new PNsub_DeckArrow();
    PNsub_DeckArrow mArrowRight = new PNsub_DeckArrow();

    // デッキのデータリスト
    private static List<PN_P_DeckData>  mDeckDataList = new  List<PN_P_DeckData>();
    // デッキビューのデータリスト
    private List<PN_DeckView>           mDeckViewList = new List<PN_DeckView>();

    // デッキ数
    private int     mDeckCount    = 1;
    /// <summary>
    /// Stays true for the whole of IE_UpDateDeckName, across every deck it processes.
    /// </summary>
    private bool    mConneckNecWork = false;
    
    // スプライト表示位置
    private List<float> mArPosX = new List<float>();
    /// <summary>
    /// Set this before Create. Each deck view keeps a reference to the list it received at
    /// creation, so assigning a new list afterwards does not reach existing views, while changing
    /// the contents of that same list does.
    /// </summary>
    public  List<float> ArPosX {
        set { mArPosX = value; } 
    }
    
    /// <summary>
    /// パブリック通信フラグ
    /// </summary>
    public bool ConneckNecWork {
        get {
            return mConneckNecWork;
        } 
        set {
            mConneckNecWork = value;
        } 
    }
    

    /// <summary>
    /// デッキビューのセットアップ
    /// ScrollViewの作成
    /// </summary>
    /// <param name="tParent">親View.</param>
    /// <param name="ScrWidth">スクロール幅.</param>
    /// <param name="tDepth">描画Depth関数.</param>
    /// <param name="tList">デッキのデータリスト.</param>
    public ZUIScrollView Create(ZUIView tParent, float ScrWidth, float tDepth, List<PN_P_DeckData> tList, bool tFusion) {

        // The field is static, so this also replaces what GetCurrentDeckDataStatic reads. tList
        // must hold at least deckCount entries, because the loop below indexes it up to mDeckCount
        // - 1.
        mDeckDataList = tList;
        
        // The player's level selects the castle row, and that row decides how many decks and how
        // many slots per deck are shown.
        mCastleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
        // 開放してあるデッキ数を返す
		mDeckCount = mCastleData.deckCount;

        // One page per unlocked deck, each page 928 wide, placed 50 down with a height of 240.
        mScrollView = mPageScrollView.CreatePageView(tParent, 0, 50.0f, ScrWidth, 240.0f, tDepth, mDeckCount, __DECK_BOARD_WIDTH, "DeckScrollView", true);
        
        // Opening on the current deck makes the initial greyscale choice in the loop match the
        // page that is shown.
        mPageScrollView.SetPage(PN_Player.currentDeckNo);


        //スクロールMAX幅を計算する
        float tXpoint = (PN_SceneManager.GetPlayScreenWidth() -902) / 2;
        // The first board starts at (screen width - 902) / 2, which centres a 902-wide board. For
        // example, a screen width of 1136 gives x = 117, and each later deck is placed 928 further
        // right.
        for (int i=0; i< mDeckCount; i++) {
            PN_DeckView tDeckView = new PN_DeckView();

            ZUIView tParentView = mScrollView.contentView;
            int     tSlot       = mCastleData.deckSlotCount;
            // Clamping to 3..8 keeps the slot count within the 8-entry sprite and balloon arrays
            // and within the offset tables in PN_DeckView.
            tSlot = Mathf.Clamp(tSlot, 3, 8);
            // The same mArPosX list is handed to every deck, so all decks share one table of
            // sprite x positions.
            tDeckView.Create( tParentView, i, tXpoint, 0, -1f, mDeckDataList[i], tSlot, ref mArPosX, tFusion);

            //選択中のデッキ　以外はグレースケールで表示
            if (i == PN_Player.currentDeckNo)
            {
                // Greyscale also switches the deck's mask interaction on, so only the current deck
                // is left in its normal state.
                tDeckView.SetDeckStageGrayScale(false);
            }
            else
            {
                tDeckView.SetDeckStageGrayScale(true);
            }
            
            // A deck's index in this list equals its page number, which the getters and Update
            // rely on.
            mDeckViewList.Add(tDeckView);

            tXpoint += __DECK_BOARD_WIDTH;
        }

        //---------------------------------------

        ZUIScreen tScreen = tParent.AddView<ZUIScreen>("ArrowScreen");
        // The arrow screen matches the scroll view's size and its 50 offset. Its camera depth of
        // +2 draws the arrows above the scrolled content.
        tScreen.SetSize(mScrollView.GetSize());
        tScreen.SetLocation(0, 50);
        tScreen.SetCameraDepth(mScrollView.cameraDepth + 2);

        // Both arrows share ArrowDelegate, which tells them apart only by these view names, so the
        // names must stay "LeftArrow" and "RightArrow".
        ZUIView  mV = mArrowLeft.Create(tScreen, 0, 0, -1f, false, "LeftArrow", new ZUIInteraction.OnClickDelegate(this.ArrowDelegate));
        mV.AlignmentCenter();
        mV.AnchorCenter();
        // The arrows sit at ±448 from the centre, and their collider paddings below mirror each
        // other so the touch area extends past the 42×60 arrow view.
        mV.SetLocation(-448, -20);
        mV.SetColliderPadding(100, 0, 130, 110);

        mV = mArrowRight.Create(tScreen, 0, 0, -1f, true, "RightArrow", new ZUIInteraction.OnClickDelegate(this.ArrowDelegate));
        mV.AlignmentCenter();
        mV.AnchorCenter();
        mV.SetLocation(448, -20);
        mV.SetColliderPadding(0, 100, 130, 110);


        return (mScrollView);
    }



    /// <summary>
    /// デッキ名群をJSON用のObjectに変換
    /// </summary>
    /// <returns></returns>
    public JSONArray ConvertToJSONArray(List<PN_DeckNameRequestData> tArray) {

        // A null input yields null rather than an empty array.
        if (tArray == null) {
            return null;
        }

        JSONArray tReturn = new JSONArray();

        int tAllCount = tArray.Count;
        for (int i=0; i < tAllCount; i++) {

            PN_DeckNameRequestData tData = tArray[i];
            JSONObject tBox = new JSONObject();

            tBox.PutString("deck_name", tData.deck_name);
            tBox.PutInt   ("group_number", tData.group_number);

            // The order of entries follows the input list.
            tReturn.PutJSONObject(tBox);
        }

        return (tReturn);
    }
    /// <summary>
    /// デッキ名群を取得
    /// </summary>
    /// <returns></returns>
    public JSONArray GetNameArray() {

        int tArCount = mDeckViewList.Count;
        List<PN_DeckNameRequestData> tArData = new List<PN_DeckNameRequestData>();

        for (int i=0; i<tArCount; i++) {
            PN_DeckView tDeckView = mDeckViewList[i];
            // One null deck view makes the whole result null instead of skipping that deck.
            if (tDeckView == null) {
                return null;
            }

            PN_DeckNameRequestData tData = new PN_DeckNameRequestData();
            // The list index is used as the group number, so this assumes the view list is in deck
            // order.
            tData.group_number = i;
            tData.deck_name    = tDeckView.GetDeckName();

            tArData.Add(tData);
        }


        return (ConvertToJSONArray(tArData));
    
    }

	//デッキ名前文字列を取得
	public List<string> GetDeckNameStringArray() {

		int tArCount = mDeckViewList.Count;
		List<string> tArData = new List<string>();

		for (int i=0; i<tArCount; i++) {
			PN_DeckView tDeckView = mDeckViewList[i];
			// As in GetNameArray, one null entry discards the names already collected.
			if (tDeckView == null) {
				return null;
			}

			tArData.Add(tDeckView.GetDeckName());
		}

		return (tArData);

	}



    
    /// <summary>
    /// デッキ名のアップデート処理
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_UpDateDeckName()
    {
        // One loading icon covers the whole batch and is hidden only after the last deck has
        // finished.
        PN_UI_NetworkLoadingIcon.Show();

        mConneckNecWork = true;

        int tCounter = 0;
        int tSize = mDeckViewList.Count;
        while (tCounter < tSize)
        {
            PN_DeckView tDeck = mDeckViewList[tCounter];
            // A deck that already has a request in flight is not asked again; the loop just waits
            // for that request to finish.
            if (tDeck.ConneckNecwork == false)
            {
                // A false result (name unchanged, rejected text or no field) means nothing was
                // sent, so the loop moves straight on to the next deck.
                if (tDeck.UpDateDeckName() == false)
                {
                    tCounter++;
                    continue;
                }
                else
                {
                    // StartCoroutine has already run IE_ChangeDeckName up to its first yield, so
                    // the deck's flag is set by now; this only lets a frame pass.
                    yield return (null);
                }
            }

            // Waiting here sends the renames strictly one after another.
            while (tDeck.ConneckNecwork == true)
            {
                yield return (null);
            }

            tCounter++;
        }

        mConneckNecWork = false;

        PN_UI_NetworkLoadingIcon.Hide();

        // Each deck's coroutine also clears abort; this final reset covers the case where no deck
        // sent anything.
        ZUIInputManager.abort = false;

        yield return (null);
    }
    
    public bool UpDateDeckName()
    {
        // The coroutine runs on the scroll view, so Create must have run. The method returns true
        // as soon as the coroutine starts, whether or not any name was changed.
        mScrollView.StartCoroutine(IE_UpDateDeckName());

        return (true);
    }

    public void SetUpScroll(bool bEnableScroll)
    {
        if (mPageScrollView == null)
        {
            return;
        }

        mPageScrollView.SetUpScroll(bEnableScroll);
    }
    
    #region UPDATE

    /// <summary>
    /// Arrow visibility is rebuilt every frame: both arrows are hidden while scrolling; otherwise
    /// both are shown, and then the left one is hidden on page 0 and the right one on the last
    /// page. With three decks on page 2, only the left arrow stays visible; with a single deck,
    /// both are hidden.
    /// </summary>
    public void Update() {

        /// スクロール中はボタン非表示
        if (mPageScrollView.IsScroll())
        {
            // The IsActive checks skip SetActive calls that would not change anything.
            if (mArrowLeft.IsActive())
            {
                mArrowLeft.SetActive(false);
            }
            if (mArrowRight.IsActive())
            {
                mArrowRight.SetActive(false);
            }
        }
        else
        {
            // Both arrows are shown first so that the end-of-range checks below only need to turn
            // one off.
            if (!mArrowLeft.IsActive())
            {
                mArrowLeft.SetActive(true);
            }
            if (!mArrowRight.IsActive())
            {
                mArrowRight.SetActive(true);
            }

            if (mPageScrollView.GetNowPage() == 0)
            {
                if (mArrowLeft.IsActive())
                {
                    mArrowLeft.SetActive(false);
                }
            }

            if (mPageScrollView.GetNowPage() == mPageScrollView.GetMaxPage() - 1)
            {
                if (mArrowRight.IsActive())
                {
                    mArrowRight.SetActive(false);
                }
            }
        }


        /// スクロールが終了したら
        if (!mPageScrollView.IsScrollEnd())
        {
            // The greyscale refresh waits until scrolling has ended, so decks do not flicker while
            // passing by.
            return;
        }

        // The loop runs over mDeckCount, so mDeckViewList must hold that many views.
        for (int i = 0; i < mDeckCount; i++)
        {
            //選択中のデッキ　以外はグレースケールで表示
            if (i == mPageScrollView.GetNowPage())
            {
                mDeckViewList[i].SetDeckStageGrayScale(false);
            }
            else
            {
                mDeckViewList[i].SetDeckStageGrayScale(true);
            }
        }

    }
    
    #endregion UPDATE

    /// <summary>
    /// 破棄
    /// </summary>
    public void Destroy()
    {
        // The page scroll view and the deck list are static. After this call the current-deck
        // getters cannot be used until Create runs again.
        mPageScrollView.Destroy();

        mDeckDataList = null;
    }

    /// <summary>
    /// 矢印の入力デリゲート
    /// </summary>
    /// <param name="p"></param>
    private void ArrowDelegate(ZUIPointer p)
    {
        // Only the plain click (state 0) counts, so one tap moves exactly one page.
        if (p.state != (int)ZUIClickType.Always)
        {
            return;
        }

        // These names are the view names given to the arrows in Create.
        if (p.name == "LeftArrow")
        {
            mPageScrollView.GoPrevPage();
        }
        else if (p.name == "RightArrow")
        {
            mPageScrollView.GoNextPage();
        }
    }

    /// <summary>
    /// デッキの矢印オブジェクト
    /// </summary>
    class PNsub_DeckArrow
    {
        ZUIView mArrowView;
        ZUIImage mArrowImage;
        /// <summary>
        /// Mirrors the view's active state, so IsActive does not need to query the view.
        /// </summary>
        bool mIsActive = true;

        /// <summary>
        /// Builds a clickable 42×60 view with the arrow image as a child. For the right arrow, the
        /// image is turned 180 degrees and its nudge runs the other way.
        /// </summary>
        public ZUIView Create(ZUIView tParent, float x, float y, float tDepth, bool flip, string tName, ZUIInteraction.OnClickDelegate tClickDelegate) {

            mArrowView = tParent.AddView<ZUIView>(tName);
            mArrowView.SetLocation(x, y);
            mArrowView.SetSize(42, 60);
            mArrowView.SetDepth(tDepth);
            mArrowView.interaction.SetEnabled(true);
            mArrowView.SetOnClickDelegate(tClickDelegate);

            // The current flag is applied right away; a new arrow starts with it set to true.
            mArrowView.SetActive(mIsActive);

            mArrowImage = mArrowView.AddView<ZUIImage>("TriImage");

            mArrowImage.SetTexture((Texture)PN_Resources.Load("TextureNew/00.common/UI/icon/", "arrow", typeof(Texture2D)) as Texture2D);
            mArrowImage.SetDepth(-0.1f);

            if (flip) {
                mArrowImage.SetRotation(180f);
            }
            ArrowAnimation(flip);

            return (mArrowView);
        }

        /// <summary>
        /// The image moves from 0 to ±6 along x over 0.2 s with ease-out, relative to its place, so
        /// each arrow nudges toward its own side: left by -6, right by +6.
        /// </summary>
        private void ArrowAnimation(bool tFlg)
        {
            ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();

            float tPos = -6f;
            if (tFlg) {
                tPos = 6f;
            }

            tMotion.delay = 0f;
            tMotion.duration = 0.2f;
            // The repeat value of -1 is passed to ZUIMotion unchanged.
            tMotion.repeat = -1;

            tMotion.location.enabled = true;
            tMotion.location.start = new Vector2(0.0f, 0.0f);
            tMotion.location.end = new Vector2(tPos, 0.0f);
            tMotion.location.place = ZUIPlace.Relative;
            tMotion.location.curve = ZUICurve.EaseOut;

            mArrowImage.transition.Play(tMotion);
        }

        public void Destroy() {
            if (mArrowView != null) {
                UnityEngine.Object.DestroyImmediate(mArrowView.gameObject);
            }
        }

        public bool IsActive() {
            return mIsActive;
        }

        /// <summary>
        /// Keeps the flag and the view in step; this requires Create to have run first.
        /// </summary>
        public void SetActive(bool tFlg) {

            mIsActive = tFlg;
            mArrowView.SetActive(mIsActive);

        }
    }
    

    /// <summary>
    /// 以下　ヘルパー関数郡
    /// スクロール終了時の判定降下
    /// </summary>
	#region スクロール終了時の判定下降～
    
    public bool IsScrollEnd() {
        return(mPageScrollView.IsScrollEnd());
    }
    
    public bool ReceiveScrollEnd() {
        return(mPageScrollView.ReceiveScrollEnd());
    }
    
    #endregion スクロール終了時の判定下降～
    
    /// <summary>
    /// 以下　ヘルパー関数郡
    /// 現在のページのデータ(データスタック)を返す
    /// 現在のページの番号を返す
    /// 現在のページのビュー(ゲームコンテンツ)を返す
    /// </summary>
    /// <returns></returns>
    public PN_P_DeckData GetCurrentDeckData()
    {
        // The current page number must be below the deck list count, or the lookup throws.
        return (mDeckDataList[mPageScrollView.GetNowPage()]);
    }
    /// <summary>
    /// This reads the static fields, so it reflects the list stored by the most recent Create on
    /// any instance.
    /// </summary>
    public static PN_P_DeckData GetCurrentDeckDataStatic()
    {
        return (mDeckDataList[mPageScrollView.GetNowPage()]);
    }
    public int GetCurrentDeckNo()
    {
        return (mPageScrollView.GetNowPage());
    }
    public PN_DeckView GetCurrentDeckView()
    {
        // The page number indexes the view list because views were added in deck order.
        return (mDeckViewList[mPageScrollView.GetNowPage()]);
    }

}

/// <summary>
/// デッキのビュー
/// </summary>
public class PN_DeckView
{
    /// <summary>
    /// Passed on to each monster sprite icon when it is created.
    /// </summary>
    private bool                    mToFusion;          // 合成への遷移フラグ
    
    private PN_P_DeckData           mDeckData;          // デッキのデータ     

    private ZUIView                 mDeckViewRoot;      // デッキのビュールート
    private ZUIImage                mDeckStage;          // デッキの画像
    private ZUIImage                mDeckNameBoard;     // デッキの名前パネル画像
    private PN_Button               mDeckNameButton;    // デッキの変更ボタン
    private ZUITextField            mDeckNameTextField; // デッキの名前Textフィールド
    
    /// <summary>
    /// Its interaction is switched on only while the deck is greyed out (see
    /// SetDeckStageGrayScale).
    /// </summary>
    private ZUIView                 mDeckViewMask;      // デッキのマスクボタン

    private ZUIScreen               mPlayScreen = null; // プレイスクリーン

    private string                  mDefaultDeckName;   // デッキのデフォルトの名前
    /// <summary>
    /// Used both in the sprite depth formula and as the deck number sent with a rename.
    /// </summary>
    private int                     mDeckIndex;         // デッキのインデックス番号
    /// <summary>
    /// True from the start of IE_ChangeDeckName until its network call returns.
    /// </summary>
    private bool                    mConneckNecwork;    // 通信フラグ

    /// <summary>
    /// This value chooses the stage overlay, the balloon offset tables and how many slots are
    /// drawn.
    /// </summary>
    private int                     mSlotNum = 3;       // デッキのスロット数

    /// <summary>
    /// プロパティ
    /// 通信フラグ
    /// </summary>
    public  bool ConneckNecwork { 
        get {
            return (mConneckNecwork);
        }
    }
    

    /// <summary>
    /// デッキビューの作成
    /// 子ビュー達に囲まれた親View、デッキビューの作成
    /// </summary>
    /// <param name="tParent">親ビュー.</param>
    /// <param name="tDeckIndex">デッキ番号.</param>
    /// <param name="x">Location X.</param>
    /// <param name="y">Location Y.</param>
    /// <param name="tDepth">Depth.</param>
    public ZUIView Create(ZUIView tParent, int tDeckIndex, float x, float y, float tDepth, PN_P_DeckData tDeck, int tSlot, ref List<float> tArray, bool tToFusion) {

        mDeckData               = tDeck;
        mSlotNum                = tSlot;
        mDeckIndex              = tDeckIndex;
        mToFusion               = tToFusion;
        // This stores the caller's list reference and does not copy it, so later changes to that
        // list show up here.
        mArPosX                 = tArray;

        // プレイスクリーンとオンオブジェクトを取得
        mPlayScreen = PN_SceneManager.GetPlayScreen();

        
        // デッキの親ビューを作成
        mDeckViewRoot = tParent.AddView<ZUIView>("Deck View");
        mDeckViewRoot.AlignmentLeftTop();
        mDeckViewRoot.AnchorLeftTop();
        // This 902×240 size is what PN_DeckListView's starting x and 928 step are built around.
        mDeckViewRoot.SetSize(902.0f, 240.0f);
        mDeckViewRoot.SetLocation(x, y);

        mDeckStage = mDeckViewRoot.AddView<ZUIImage>("DeckBoard");
        mDeckStage.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_03_Deck/img_deck_base", typeof(Texture2D)) as Texture2D);
        mDeckStage.AlignmentCenterTop();
        mDeckStage.AnchorCenterTop();
        mDeckStage.SetLocation(0, 160);
        mDeckStage.SetDepth(-0.1f);

        // Only 3 to 7 slots get an overlay (for example, 5 loads img_deck_base05); with 8 slots
        // the condition adds none.
        if (mSlotNum >= 3 && mSlotNum < 8)
        {
            ZUIImage tStage = mDeckStage.AddView<ZUIImage>("DeckStageImage");
            tStage.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_03_Deck/img_deck_base0" + mSlotNum.ToString(), typeof(Texture2D)) as Texture2D);
            tStage.AlignmentCenterTop();
            tStage.AnchorCenterTop();
            tStage.SetDepth(-0.1f);
        }

        // デッキの名前バネル
        mDeckNameBoard = mDeckStage.AddView<ZUIImage>("DeckNameField");
        mDeckNameBoard.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_03_Deck/img_name_board", typeof(Texture2D)) as Texture2D);
        mDeckNameBoard.AlignmentCenterBottom();
        mDeckNameBoard.AnchorCenterBottom();
        mDeckNameBoard.SetDepth(-0.1f);

        // デッキの名前ボタン
        mDeckNameButton = mDeckNameBoard.AddView<PN_Button>("DeckNameButton");
        // The threshold is set from eTutorialStatus.PlayedGacha; separately, the click handler
        // ignores taps until EditedTeam.
        mDeckNameButton.SetTutorialThresold(eTutorialStatus.PlayedGacha); 
        mDeckNameButton.depth = -0.1f;
        mDeckNameButton.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.ChangeDeckNameDelegate));
        mDeckNameButton.se = PN_SoundADX.OK;
        mDeckNameButton.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_03_Deck/btn_name_change", typeof(Texture2D)) as Texture2D);
        mDeckNameButton.AlignmentRightCenter();
        mDeckNameButton.AnchorRightCenter();
        mDeckNameButton.SetLocation(-2, -1);
        mDeckNameButton.interaction.SetEnabled(true);

        // デッキの名前のテキストフィールド
        mDeckNameTextField = mDeckNameBoard.AddView<ZUITextField>("DeckNameTextField");
        mDeckNameTextField.AlignmentLeftCenter();
        mDeckNameTextField.AnchorLeftCenter();
        mDeckNameTextField.SetDepth(-0.1f);
        mDeckNameTextField.SetSize(180.0f, 28.0f);
        mDeckNameTextField.SetLocation(20, -1);

        // A null name becomes an empty string, so the baseline compared in UpDateDeckName is never
        // null.
        if (tDeck.name != null) {
            mDeckNameTextField.text = tDeck.name;
        }
        else {
            mDeckNameTextField.text = string.Empty;
        }

        // The name shown at creation is the first baseline, and each successful save replaces it.
        // A later save compares against it.
        mDefaultDeckName = mDeckNameTextField.text;
        mDeckNameTextField.label.SetColor(0xfffffee7);
        mDeckNameTextField.placeholder.text = string.Empty;
        mDeckNameTextField.cursorColor = new Color32(255, 255, 255, 255);
        mDeckNameTextField.label.SetFont(PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont);

        //デッキスロットの大きさと同じマスク
        mDeckViewMask = mDeckViewRoot.AddView<ZUIView>("Deck View");
        mDeckViewMask.AlignmentLeftTop();
        mDeckViewMask.AnchorLeftTop();
        mDeckViewMask.SetSize(mDeckViewRoot.size);
        mDeckViewMask.SetLocation(0,0);
        // Depth -100 is far beyond the -0.1 steps used by the other children.
        mDeckViewMask.SetDepth(-100);

        // モンスターのスプライトを表示  
        DrawDeckSpriteMonster(mSlotNum);

        return mDeckViewRoot;
    }



    /// <summary>
    /// The offset is half the screen width beyond 960, plus 23. For example, a width of 1136 gives
    /// (1136 - 960) × 0.5 + 23 = 111.
    /// </summary>
    private float GetOffsetX(int tSize)
    {
        float tWidth = mPlayScreen.GetScreenSize().x;
        float tDeckWidth = 960f;
        
        float tSingleWidth = (tWidth - tDeckWidth) * 0.5f;

        return (23 + tSingleWidth);
    }
    
    // スプライト表示位置
    private List<float> mArPosX = new List<float>();
    public  List<float> ArPosX {
        set { mArPosX = value; } 
    }
    /// <summary>
    /// For an index that the range check rejects (including any index when the list is empty), the
    /// result is 0. Otherwise it is the shared x plus half the icon width minus GetOffsetX; for
    /// example, 300 + 104/2 - 111 = 241 on a 1136-wide screen.
    /// </summary>
    private float GetSpritePosX(int tIndex, float tSizeX)
    {
        int tSize = mArPosX.Count;
        if (PN_CommonUtility.RangeEqualOn(0, tIndex, tSize - 1) == false)
        {
            return (0);
        }
        
        float tReturn = mArPosX[tIndex];
        tReturn += (tSizeX / 2f);           // 自分のコンテンツの中心点からの位置に修正
        tReturn -= GetOffsetX(tSize);       // コンテンツの最小から計算してきたので、中心点からとする

        return (tReturn);
    }
    
    // デッキ画像用のオフセット
    private float GetEmptyPosOffset() {
        // Slot counts outside 3..8 fall back to the 3-slot value of 155.
        switch (mSlotNum) {
        case 3:
            return 155f;
        case 4:
            return 118f;
        case 5:
            return 93f;
        case 6:
            return 113f;
        case 7:
            return 96f;
        case 8:
            return 87f;
        default:
            return 155f;
        }
    }
     
    
    // デッキ画像用のオフセット（サブ位置）
    private float GetEmptyPosSub()
    {
        // This is the spacing between balloons; like the offset table, it falls back to the 3-slot
        // value of 300.
        switch (mSlotNum) {
        case 3:
            return 300f;
        case 4:
            return 225f;
        case 5:
            return 180f;
        case 6:
            return 137f;
        case 7:
            return 120f;
        case 8:
            return 105f;
        default:
            return 300f;
        }
    }
        
    
    // デッキ画像用の生成位置取得
    private float GetEmptyPosX(int tIndex, float tSizeX)
    {
        float tOffsetX   = GetEmptyPosOffset();
        float tOffsetSub = GetEmptyPosSub();

        // For example, with 4 slots, index 2 gives 118 + 225 × 2 = 568.
        float tReturn = tOffsetX + (tOffsetSub * tIndex);

        return (tReturn);
    }
    
    
    /// <summary>
    /// 空きスロットの吹き出しを生成
    /// </summary>
    /// <returns>生成した吹き出しUIの戻値</returns>
    ZUIImage mEmptyImage;
    private ZUIImage CreateEmptyBalloon(int tIndex)
    {
        // Without a stage there is nothing to attach to, so no balloon is made and the caller
        // stores null.
        if (mDeckStage == null)
        {
            return (null);
        }
        
        Texture2D tBase = PN_Resources.Load("TextureNew/00.common/UI/balloon/", "balloon_08", typeof(Texture2D)) as Texture2D;

        ZUIImage tRetV = mDeckStage.AddView<ZUIImage>("Balloon BG");
        float x;
        x = GetEmptyPosX(tIndex, tRetV.GetSize().x);
        tRetV.AnchorCenterBottom();
        tRetV.SetTexture(tBase);
        tRetV.SetScale(1f);
        // The balloon's x comes from the slot tables and its y is 16; the balloon's own size is
        // passed in but does not change the result.
        tRetV.SetLocation(x, 16);
        tRetV.SetScale(1f, 1f);

        ZUILabel tLabel = tRetV.AddView<ZUILabel>("Balloon Label");
        tLabel.AlignmentCenter();
        tLabel.AnchorCenter();
        tLabel.SetFontSize(25);
        tLabel.SetColor(0xff390b00);
        tLabel.SetDepth(-5);
        tLabel.SetText("空き");

        tLabel.SetLineWidth(190f);
        tLabel.SetLineSpace(6f);
        tLabel.SetLocation(67.4f, -6.30f);

        return (tRetV);
    }

    /// <summary>
    /// 空きスロットの吹き出し表示
    /// </summary>
    /// <returns>描画成否.</returns>
    /// 
    ZUIImage[] mEmptyIcon = new ZUIImage[8];    
    /// <summary>
    /// Returns true only when it builds a new balloon. An existing one is just shown again and the
    /// method returns false, so each slot gets at most one balloon object.
    /// </summary>
    private bool DrawEmptyBalloon(int tIndex)
    {
        if (mEmptyIcon == null)
        {
            return(false);
        }
        
        int tRowSize = mEmptyIcon.Length;
        if (PN_CommonUtility.RangeEqualOn(0, tIndex, tRowSize - 1) == false)
        {
            return (false);
        }
        
        if (mEmptyIcon[tIndex] != null)
        {
            mEmptyIcon[tIndex].SetActive(true);
            return (false);
        }
        
        mEmptyIcon[tIndex] = CreateEmptyBalloon(tIndex);

        return (true);
    }

    /// <summary>
    /// 空きスロットの吹き出し削除
    /// </summary>
    /// <returns>成否.</returns>
    /// 
    private bool DeleteEmptyBalloon(int tIndex)
    {
        // Balloons are hidden rather than destroyed, so DrawEmptyBalloon can show the same object
        // again.
        if (mEmptyIcon == null)
        {
            return (false);
        }
        
        int tRowSize = mEmptyIcon.Length;
        if (PN_CommonUtility.RangeEqualOn(0, tIndex, tRowSize - 1) == false)
        {
            return (false);
        }
        
        if (mEmptyIcon[tIndex] == null)
        {
            return (false);
        }
        
        mEmptyIcon[tIndex].SetActive(false);

        return (true);
    }
    
    //スプライトアイコンリスト
    private PN_MonsterSpriteIcon[] mSpriteList = new PN_MonsterSpriteIcon[8];

    /// <summary>
    /// Loaded on first use and kept. If the load returns null, it is tried again on the next draw.
    /// </summary>
    ZUIAtlas                mRareIconAtlas;

    /// <summary>
    /// デッキのスプライトを表示
    /// </summary>
    /// <param name="tIndex">指定する番号</param>
    /// 分離元メソッド DrawDeckSpriteMonster
    /// スプライト表示関数
    public void DrawDeckSprite(int tIndex)
    {
        // Clearing first leaves the slot with its balloon showing. The balloon is hidden again
        // below only if a monster is drawn. tIndex must be below 8 because the sprite array is
        // indexed directly.
        DeleteDeckSprite(tIndex);

        PN_MonsterSpriteIcon tIcon = null;
        
        // A null result from the deck data marks the slot as empty.
        PN_P_MonsterData tMonsterData = mDeckData.Get(tIndex);

        // デッキの情報を取ってくる
        if (tMonsterData == null)
        {
            DrawEmptyBalloon(tIndex);

            mSpriteList[tIndex] = null;

            return;
        }

        float Ysize = 152f;
        float Xsize = 104f;

        tIcon = new PN_MonsterSpriteIcon();

        float tSpriteScale = tMonsterData.GetFigureScale();

        // The depth formula is -1 - slot - deck × 8; for deck 1, slot 2 this gives -11, so each
        // deck keeps its up to 8 sprites in its own band.
        ZUIView tContentBorder = tIcon.Create(
            mDeckStage,
            -1f + -tIndex + -(mDeckIndex * 8), // depth
            0f, 16f,                // location
            Xsize, Ysize,           // size
            tSpriteScale,           // scale
            tMonsterData,
            "Idle",                 // anime
            true,
            mToFusion,
            PN_MonsterSpriteIcon.ProcessType._Deck);
        
        float tX = GetSpritePosX(tIndex, tContentBorder.GetSize().x);
        // Only x comes from the shared position table; the y set at creation is kept here.
        tContentBorder.SetLocation(tX, tContentBorder.GetLocation().y);

        tIcon.SetDragInputEnable(true);
        tIcon.SetTapToDetailEnable(true);

        tContentBorder.AnchorCenterBottom();
        // After anchoring to the centre bottom, y is set to 30, replacing the 16 given at
        // creation.
        tContentBorder.SetLocationY(30f);
        
        // Identities run "Deck0", "Deck1" and so on, by slot, and are the same in every deck view.
        tIcon.SetIdentity("Deck" + tIndex.ToString());

        if (mRareIconAtlas == null)
        {
            mRareIconAtlas = PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_large", "rarity_large", typeof(ZUIAtlas)) as ZUIAtlas;
        }

        if (mRareIconAtlas != null) {
            ZUIImage tRarityImage = tContentBorder.AddView<ZUIImage>("Rarity");

            // The rarity is zero-padded to two digits, so rarity 3 selects "rarity_large_03".
            tRarityImage.SetAtlas(mRareIconAtlas, "rarity_large_" + string.Format("{0:D2}", tMonsterData.rarity), true);

            tRarityImage.AlignmentCenter();
            tRarityImage.AnchorCenter();
            tRarityImage.SetDepth(-0.5f);
            tRarityImage.SetLocation(-9f, 70f);
            tRarityImage.SetScale(0.7f, 0.7f);
        }

        mSpriteList[tIndex] = tIcon;
        
        DeleteEmptyBalloon(tIndex);
        
    }
    
    /// <summary>
    /// デッキ画像削除
    /// </summary>
    /// <param name="tIndex">デッキインデックス指定.</param>
    public void DeleteDeckSprite(int tIndex)
    {
        // With no sprite in the slot nothing changes, and the balloon is left as it is.
        if (mSpriteList[tIndex] == null)
        {
            return;
        }
        
        mSpriteList[tIndex].Destroy();
        mSpriteList[tIndex] = null;

        // After the sprite is removed, the slot shows its empty balloon.
        DrawEmptyBalloon(tIndex);
    }

    /// <summary>
    /// デッキのスプライト表示ステージ
    /// </summary>
    public void DrawDeckSpriteMonster(int tSlotNum)
    {
        for (int i=0; i < tSlotNum; i++)
        {
            DrawDeckSprite(i);
        }
    }
    
    /// <summary>
    /// デッキの破棄
    /// </summary>
    public void Destroy()
    {
        // Destroying the root also removes every child built in Create.
        if (mDeckViewRoot != null)
        {
            UnityEngine.Object.DestroyImmediate(mDeckViewRoot.gameObject);
        }
    }

    /// <summary>
    /// デッキステージのフィルター切替（通信中やグレースケールにしたい時に使用してください）
    /// </summary>
    /// <param name="tFlg"></param>
    public void SetDeckStageGrayScale(bool tFlg)
    {
        // Gamma 0.5 darkens the stage, and the mask's interaction is enabled only in this state.
        if (tFlg == true)
        {
            mDeckStage.SetGamma(0.5f);
            mDeckViewMask.interaction.enabled = true;
        }
        else
        {
            mDeckStage.SetGamma(1f);
            mDeckViewMask.interaction.enabled = false;
        }
    }

    /// <summary>
    /// デッキの名前を変更するビューの入力デリゲート
    /// </summary>
    /// <param name="p"></param>
    private void ChangeDeckNameDelegate(ZUIPointer p) {

        // Only the plain click state starts a rename.
        if (p.state != (int)ZUIClickType.Always) {
            return;
        }

		/// スクロールチュートリアル中は、入力できなくする。
		if ( PN_TutorialManager.Instance.currentStatus < eTutorialStatus.EditedTeam ) return;

        // The return value is ignored here; failures are handled inside UpDateDeckName.
        UpDateDeckName();
    }
    
    /// <summary>
    /// デッキの名前アップデートメソッド
    /// UpdateDeckNameCoに遷移する
    /// </summary>
    /// <returns></returns>
    public bool UpDateDeckName()
    {
        // TextFieldから文字列を取ってくる
        if (mDeckNameTextField == null)
        {
            return (false);
        }
        
        // デッキの名前が変更されていなかったら通信しない
        if (mDefaultDeckName == mDeckNameTextField.text)
        {
            // If the text still equals the last saved name, nothing is sent, and the batch loop in
            // PN_DeckListView treats this deck as done.
            return (false);
        }

		/// 入力された文字が不正ならエラー表示
		if ( PN_CommonUtility.IsOpenInvalidNameWindow(mDeckNameTextField.text) ) 
		{
			// When this check returns true, the text is not sent.
			return false;
		}

		/// 入力された文字列の長さ制限のチェック
		if ( PN_CommonUtility.IsOpenStringLengthErrorWindow(mDeckNameTextField.text, 8, 1406) == true )
		{
			return(false);
		}
        
        // True means the coroutine was started, not that the name was saved.
        mDeckViewRoot.StartCoroutine(IE_ChangeDeckName());

        return (true);
    }
    
    /// <summary>
    /// デッキの名前をアップデートするコルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator IE_ChangeDeckName()
    {
        // 通信処理中は何もしない
        if (mConneckNecwork == true)
        {
            // A second request while one is in flight is dropped, not queued.
            yield break;
        }

        ZUIInputManager.abort = true;
        mConneckNecwork = true;

        PN_NetDeckAPI tAPI = new PN_NetDeckAPI();
        tAPI.ChangeName(mDeckNameTextField.text, mDeckIndex);

        // The coroutine waits for PN_Network.IE_ConnectNetwork to finish before reading
        // PN_Network.isSuccess.
        yield return (mDeckViewRoot.StartCoroutine(PN_Network.IE_ConnectNetwork()));

        // On failure, the data and the baseline keep the old name, so the same text is treated as
        // changed again on the next attempt.
        if (PN_Network.isSuccess == true) {
            mDeckData.name = mDeckNameTextField.text;
            mDefaultDeckName = mDeckData.name;
        }

        // Both flags are reset whether the call succeeded or not.
        mConneckNecwork = false;
        ZUIInputManager.abort = false;
    }

    /// <summary>
    /// デッキ名を取得
    /// </summary>
    /// <returns></returns>
    public string GetDeckName() {
        // This returns the current field text, which may be an edit that has not been saved.
        return(mDeckNameTextField.text);
    }

} // End of class PN_DeckView
