/*
 * Builds and runs a horizontally scrolling list of the player's monster boards, with type-filter
 * tabs and sort buttons in a header strip. A Create overload lays out the shared frame and buttons
 * through createStandard, loads and sorts a PN_PlayerMonsterList, then calls
 * DrawMonsterScrollView. That method rebuilds every board and the scroll bar from the current
 * filtered and sorted list. Three counters are shared by the draw, count, decrement and gray-scale
 * methods and track how many copies of item ids 8, 9 and 10 are held. Button clicks re-mask or
 * re-sort the list and redraw, and scroll events build contents only for boards near the visible
 * window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PN_MonsterListView
{
    /// <summary>
    /// Per-id item counters for ids 8, 9 and 10. They are filled while boards are drawn, lowered by
    /// DecrementItemCounter and read when count text is written or gray-scale is decided.
    /// </summary>
    private int mExpCountLow = 0;
    private int mExpCountMid = 0;
    private int mExpCountHigh = 0;
    /// <summary>
    /// Left margin of the first board and the horizontal step between boards. DrawMonsterScrollView
    /// adds one board width per board it places.
    /// </summary>
    public const float __MONSTER_BOARD_OFFSET = 16.0f;
    public const float __MONSTER_BOARD_WIDTH = 320.0f;
    public const int __MONSTER_BOARD_NUM = 3;
    /// <summary>
    /// Play-screen width, read in Create. It sizes the root and page view, centres the boards and
    /// bounds the visible window in IsClipping.
    /// </summary>
    private float mScreenWidth;

    private ZUIView mListViewRoot;
    private ZUIScrollBar mScrollBar;
    private ZUIImage mBackGround;
    private ZUIImage mHeader;
    private ZUIImage mFooter;
    private ZUIScrollView mScrollView;
    private System.Action mAction;
    private bool mToFusion;
    /// <summary>
    /// Left margin for the first board and also the trailing margin added to the content width,
    /// recomputed on every draw from mScreenWidth.
    /// </summary>
    private int mBoardOffsetX;
    private ZUIAtlas mIconPartsAtlas;
    private ZUIAtlas mRareIconAtlas;

    /// <summary>
    /// The first five buttons are filter tabs. The item tab is only laid out when createStandard
    /// gets bIncludeItemFilter.
    /// </summary>
    private PN_04_ToggleButton mBalanceButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mGuardButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mSkyButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mReachButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mItemButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mCostButton = new PN_04_ToggleButton();
    /// <summary>
    /// Sort buttons: at most one is left toggled on, and SortNowStatus re-applies whichever one
    /// that is after a filter change.
    /// </summary>
    private PN_04_ToggleButton mStrongButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mRarityButton = new PN_04_ToggleButton();
    private PN_04_ToggleButton mGetOrderButton = new PN_04_ToggleButton();

    /// <summary>
    /// Rebuilt on every draw, so mScrollView and every entry in mMonsterBoardList are replaced each
    /// time.
    /// </summary>
    private PN_PageScrollView mPageScrollView = new PN_PageScrollView();
    private List<PN_MonsterBoard> mMonsterBoardList = new List<PN_MonsterBoard>();
    /// <summary>
    /// Holds the source monster data; MaskList and SortList change what GetList returns for the
    /// next draw.
    /// </summary>
    private PN_PlayerMonsterList mPlayerMonsterList = new PN_PlayerMonsterList();

    /// <summary>
    /// Width passed to ToggleON for the filter tabs; createStandard shrinks it when a fifth tab
    /// must fit.
    /// </summary>
    private float mSwitchSize = 109.0f;

	
	// Use this for initialization
	public ZUIView Create( ZUIView tParent, float tDepth, System.Action tAction, bool tToFusion )
    {
		// mAction is invoked at the end of every draw and for each board brought into view, so a
		// null action would throw there.
		mAction  = tAction;
        mScreenWidth = PN_SceneManager.GetPlayScreenWidth();
        mToFusion = tToFusion;

        // The layout must exist before drawing, because DrawMonsterScrollView parents the page
        // view to mListViewRoot and the scroll bar to mBackGround.
        createStandard(tParent,tDepth,tAction,tToFusion,false);

        // This overload lists every entry of the global player monster list, with no item filter
        // tab.
        mPlayerMonsterList.Create( PN_P_MonsterData.list );
        // Default sort is attack high, matching the strong sort button that createStandard toggles
        // on.
        mPlayerMonsterList.SortList( PN_PlayerMonsterList.eSORT_TYPE.eAttack_High );

        // Passing true makes the draw count item copies. On this first draw mScrollView is still
        // null, so the counters are not reset but start from their initial zero.
        DrawMonsterScrollView(true);

        return mListViewRoot;
	}
    /**
    モンスターリストビューを共通のフォーマットで作成する
    */
    private void createStandard(ZUIView tParent, float tDepth, System.Action tAction, bool tToFusion,bool bIncludeItemFilter)
    {
        // Root view, 352 high and screen-width wide, centred and placed 144 units from its anchor;
        // every other view here hangs under it or the header.
        mListViewRoot = tParent.AddView<ZUIView>("MonsterList Root");
        mListViewRoot.AlignmentCenter();
        mListViewRoot.AnchorCenter();
        mListViewRoot.SetDepth(tDepth);
        mListViewRoot.SetSize(mScreenWidth, 352.0f);
        mListViewRoot.SetLocation(0, 144);

        mBackGround = mListViewRoot.AddView<ZUIImage>("bg_scroll");
        mBackGround.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/bg_scroll", typeof(Texture2D)) as Texture2D);
        mBackGround.AlignmentCenterTop();
        mBackGround.AnchorCenterTop();
        mBackGround.SetDepth(1);
        mBackGround.SetLocation(0, 58);
        mBackGround.SetSize( 1140,246 );

        mHeader = mListViewRoot.AddView<ZUIImage>("bg_header");
        mHeader.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/bg_header", typeof(Texture2D)) as Texture2D);
        mHeader.AlignmentCenterTop();
        mHeader.AnchorCenterTop();
        mHeader.SetDepth(-1);
        mHeader.SetLocation(0, 9);
        // The header is stretched to the parent's width, and its texture region is widened to
        // match so the image is not scaled.
        mHeader.SetSizeX(tParent.size.x);
        mHeader.SetRegion(0, 0,tParent.size.x,mHeader.size.y);

        ZUIImage line = mHeader.AddView<ZUIImage>("Line");
        line.AlignmentCenter();
        line.AnchorCenter();
        line.SetTexture( PN_Resources.LoadTexture( "TextureNew/05.deck/UI/" ,"line_04" ) );

        mFooter = mListViewRoot.AddView<ZUIImage>("bg_footer");
        mFooter.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/bg_footer", typeof(Texture2D)) as Texture2D);
        mFooter.AlignmentCenterBottom();
        mFooter.AnchorCenterBottom();
        mFooter.SetDepth(-1);
        mFooter.SetLocation(0, 0);



        ZUIImage tempImage;

        // Tab x positions step by addPosX from posX: 10, 125, 240 and 355 with four tabs, or 10,
        // 102, 194, 286 and 378 with the tighter 92 step used when the item tab is added.
        float offsetY = 0;
        float posX = 10;
        float addPosX = 115.0f;

        mSwitchSize = 109.0f;

        // Five tabs need a smaller step and a smaller toggle width than four.
        if (bIncludeItemFilter)
        {
        	posX = 10;
        	addPosX = 92.0f;

        	mSwitchSize = 88.0f;
        }

        //タブ
        tempImage = mBalanceButton.Create(mHeader,  posX, offsetY, -2, PN_M_Label.Label("monster_balanceType") );
        tempImage.AlignmentLeftCenter();
        tempImage.AnchorLeftCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        // Every filter tab starts toggled on.
        mBalanceButton.ToggleON(mSwitchSize);
        tempImage.SetColliderScale(1.1f, 1.2f);

        posX += addPosX;
        tempImage = mGuardButton.Create(mHeader,  posX, offsetY, -2, PN_M_Label.Label("monster_guardType") );
        tempImage.AlignmentLeftCenter();
        tempImage.AnchorLeftCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        mGuardButton.ToggleON(mSwitchSize);
        tempImage.SetColliderScale(1.1f, 1.2f);

        posX += addPosX;
        tempImage = mSkyButton.Create(mHeader,  posX, offsetY, -2, PN_M_Label.Label("monster_skyType") );
        tempImage.AlignmentLeftCenter();
        tempImage.AnchorLeftCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        mSkyButton.ToggleON(mSwitchSize);
        tempImage.SetColliderScale(1.1f, 1.2f);

        posX += addPosX;
        tempImage = mReachButton.Create(mHeader,  posX, offsetY, -2, PN_M_Label.Label("monster_reachType") );
        tempImage.AlignmentLeftCenter();
        tempImage.AnchorLeftCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        mReachButton.ToggleON(mSwitchSize);
        tempImage.SetColliderScale(1.1f, 1.2f);

        // The item tab is created only here, so with four tabs mItemButton is never laid out.
        if (bIncludeItemFilter)
        {
            posX += addPosX;
            tempImage = mItemButton.Create(mHeader, posX, offsetY, -2, PN_M_Label.Label("common_item"));
            tempImage.AlignmentLeftCenter();
            tempImage.AnchorLeftCenter();
            tempImage.SetOnClickDelegate(ButtonDelegate);
            mItemButton.ToggleON(mSwitchSize);
            tempImage.SetColliderScale(1.1f, 1.2f);
        }
        //ソート
        addPosX = 115.0f;

        // Sort buttons are anchored right and laid out leftwards: x is -10, -125, -240 and -355
        // for cost, strong, rarity and get-order.
        posX = -10;
        tempImage = mCostButton.CreateSort(mHeader, posX, offsetY, -2, PN_M_Label.Label("monster_sortCost"));
        tempImage.AlignmentRightCenter();
        tempImage.AnchorRightCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        tempImage.SetColliderScale(1.1f, 1.2f);

        posX -= addPosX;
        tempImage = mStrongButton.CreateSort(mHeader, posX, offsetY, -2, PN_M_Label.Label("monster_sortStrong") );
        tempImage.AlignmentRightCenter();
    	tempImage.AnchorRightCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        // Only the strong sort starts on; the other three start off.
        mStrongButton.ToggleON();
        tempImage.SetColliderScale(1.1f, 1.2f);

        posX -= addPosX;
        tempImage = mRarityButton.CreateSort(mHeader, posX, offsetY, -2, PN_M_Label.Label("monster_sortRarity") );
        tempImage.AlignmentRightCenter();
    	tempImage.AnchorRightCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        tempImage.SetColliderScale(1.1f, 1.2f);

        posX -= addPosX;
        tempImage = mGetOrderButton.CreateSort(mHeader, posX, offsetY, -2, PN_M_Label.Label("monster_sortGetLabel") );
        tempImage.AlignmentRightCenter();
    	tempImage.AnchorRightCenter();
        tempImage.SetOnClickDelegate(ButtonDelegate);
        tempImage.SetColliderScale(1.0f, 1.2f);
    }


    /**
    アイテムフィルター有りでスクロールリストを作成する。tListの中身のみモンスター一覧を作成する
    */
    public ZUIView Create( ZUIView tParent, float tDepth, System.Action tAction, bool tToFusion, List<PN_P_MonsterData> tList )
    {
        // Same as the other Create, but the list comes from tList and the header gets the item
        // filter tab.
        mAction = tAction;
        mScreenWidth = PN_SceneManager.GetPlayScreenWidth();
        mToFusion = tToFusion;

        createStandard(tParent, tDepth, tAction, tToFusion, true);

        // Only the entries of tList become boards, sorted by attack high as in the other overload.
        mPlayerMonsterList.Create(tList);
        mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eAttack_High);

        DrawMonsterScrollView(true);

        return mListViewRoot;
    }


    /**
    現在追加しようとしているアイテムが、アイテム以外にも適用されるかどうか
    */
    private bool IsAddItemSimple(PN_P_MonsterData tData,PN_MonsterBoard tBoard)
    {
    	// Any pairing that is not item with item can be added; only two items with the same
    	// ItemData.id block each other.
    	if( !( tData is PN_ItemDataToFusion) ){ return true; }
        if( !( tBoard.monsterData is PN_ItemDataToFusion) ){ return true; }

    	PN_ItemDataToFusion data = (PN_ItemDataToFusion)tData;
    	PN_ItemDataToFusion board = (PN_ItemDataToFusion)tBoard.monsterData;

    	if( data.ItemData.id == board.ItemData.id )
    	{
    		return false;
    	}

    	return true;
    }

    /**
    複数のアイテム追加が存在かどうか
    */
    private bool IsAddItem(PN_P_MonsterData tData)
    {
    	// Scans the boards built so far in this draw. The first board whose item id matches
    	// tData's makes the result false, so each item id gets at most one board.
    	int tBoardCount = mMonsterBoardList.Count;

    	for( int i=0; i<tBoardCount; i++ )
    	{
    		PN_MonsterBoard board = mMonsterBoardList[i];
    		if( board == null ){ continue; }

    		if( IsAddItemSimple(tData,board) ){ continue; }

    		return false;
    	}

    	return true;
    }
    /**
    自分がGridにセットしたかどうか
    ItemなのにCountできなかったらfalse
    */
    public bool SetUpAndCountExpItemt( PN_P_MonsterData tData )
    {
    	// Non-item data returns false before any board is touched; item data is counted first,
    	// even with an id outside 8 to 10.
    	if( CountExpItemt(tData) == false ){ return false; }// Itemではない

    	// Refreshes only the first board that holds the same item id. The cast of tData is valid
    	// because CountExpItemt already accepted it as an item.
    	foreach( PN_MonsterBoard board in mMonsterBoardList )
    	{
    		if( board == null ){ continue; }
            if(!(board.monsterData is PN_ItemDataToFusion))
    		{
    			continue;//Itemを所持していない
    		}
    		PN_ItemDataToFusion data = (PN_ItemDataToFusion)tData;
    		int id = GetItemId(board);//このボードのアイテムIdを取得
    		if( data.ItemData.id != id )
    		{
    			continue;//現在作成するアイテムIdと合わない
    		}

            SetUpItemCounterSimple(board);
    		break;
    	}
    	return true;
    }
    /**
    わかりやすいようにカウントを別メソッドにしました。
    */
    private bool CountExpItemt( PN_P_MonsterData tData )
    {
    	// Returns true for every item, but only ids 8, 9 and 10 change a counter; other item ids
    	// are accepted without counting.
    	if( !( tData is PN_ItemDataToFusion) ){ return false; }

        PN_ItemDataToFusion data = (PN_ItemDataToFusion)tData;

        switch( data.ItemData.id )
        {
        case 8:
            mExpCountLow++;
            break;
        case 9:
            mExpCountMid++;
            break;
        case 10:
            mExpCountHigh++;
            break;
        default:
            break;
        }
    	return true;
    }
    /**
    itemIDをゲット
    */
    private int GetItemId( PN_MonsterBoard tBoard )
    {
        // Zero stands for no board or no item, and falls into the default branch of the callers'
        // switches.
        if (tBoard == null) { return 0; }
        if (!(tBoard.monsterData is PN_ItemDataToFusion))
        {
            return 0;
        }
        PN_ItemDataToFusion data = (PN_ItemDataToFusion)tBoard.monsterData;
        return data.ItemData.id;
    }
    //現在の所持数を表示する 
    private bool SetUpItemCounterSimple(PN_MonsterBoard tBoard )
    {
        // Writes the matching counter into the board's count text. Boards without an item, or with
        // an id other than 8 to 10, return false and are left unchanged.
        int itemID = GetItemId( tBoard );
        switch (itemID)
        {
            case 8:
                tBoard.SetItemCountText(mExpCountLow);
                break;
            case 9:
                tBoard.SetItemCountText(mExpCountMid);
                break;
            case 10:
                tBoard.SetItemCountText(mExpCountHigh);
                break;
            default:
                return false;
        }
        return true;
    }
    /**
    すでにアイテムが作成未定ならばtrue
    */
    private bool IsItemGrayScale(PN_MonsterBoard tBoard)
    {
        // True means the board may be grayed: any non-item board, or an item with id 8, 9 or 10
        // whose counter is zero. Other item ids and non-zero counts return false.
        if (!(tBoard.monsterData is PN_ItemDataToFusion))
        {
            return true;
        }

        int itemID = GetItemId(tBoard);
        switch (itemID)
        {
            case 8:
                if (mExpCountLow != 0)
                {
                    return false;
                }
                break;
            case 9:
                if (mExpCountMid != 0)
                {
                    return false;
                }
                break;
            case 10:
                if (mExpCountHigh != 0)
                {
                    return false;
                }
                break;
            default:
                return false;
        }
        return true;
    }
    /**
    unitBoardにItemカウンターをセットする
    */
    private bool SetUpItemCounter()
    {
    	// Pushes the current counters to every board; boards without a counted item are skipped by
    	// the simple version.
    	foreach( PN_MonsterBoard tBoard in mMonsterBoardList )
    	{
    		if( tBoard == null ){ continue; }
            if(!SetUpItemCounterSimple(tBoard))
    		{
    			continue;
    		}
    	}
    	return true;
    }
    /**
    フュージョンのためにセットしたItemを押したらアイテム数を減らして、画面に表示する
    */
    public bool DecrementItemCounter( PN_P_MonsterData tData )
    {
    	// tData is checked inside the loop, so non-item data passes over every board and still
    	// returns true.
    	foreach( PN_MonsterBoard tBoard in mMonsterBoardList )
    	{
    		if( tBoard == null ){ continue; }
    		if( !( tData is PN_ItemDataToFusion ) ){ continue; }// セットしたアイテムではない
    		if( !( tBoard.monsterData is PN_ItemDataToFusion ) ){ continue; }//ボードはアイテムではない

    		PN_ItemDataToFusion data = (PN_ItemDataToFusion)tData;
    		PN_ItemDataToFusion board = (PN_ItemDataToFusion)tBoard.monsterData;

    		if( data.ItemData.id != board.ItemData.id )
    		{
    			continue;
    		}

    		// Because a draw keeps at most one board per item id, a matching press lowers a
    		// counter once.
    		DecrementItemCounterSimple(tBoard);
    	}
    	return true;
    }
    private bool DecrementItemCounterSimple( PN_MonsterBoard tBoard )
    {
        int itemID = GetItemId( tBoard );

        switch( itemID )
        {
        case 8:
            // The counter is lowered first and the new value is written to the board, so one press
            // on id 8 held three times shows 2.
            tBoard.SetItemCountText(mExpCountLow -= 1); 
            break;
        case 9:
            tBoard.SetItemCountText(mExpCountMid -= 1);
            break;
        case 10:
            tBoard.SetItemCountText(mExpCountHigh -= 1);
            break;
        default:
            return false;

        }
    	return true;
    }

    public void DrawMonsterScrollView(bool bSetItemCount)
    {
        // Centres the row on wider screens: a 1136-wide screen gives 16 + (1136 - 960) / 2 = 104;
        // a 960-wide screen gives 16.
        mBoardOffsetX = (int)(__MONSTER_BOARD_OFFSET + (mScreenWidth - 960.0f) / 2.0f);

        int pageNum = 0;

        float currentScrollX = 0.0f;
        float currentScrollWidth = 0.0f;

        // On a redraw the old scroll position and content width are saved before the page view is
        // destroyed, so the position can be restored below.
        if (mScrollView != null)
        {
            currentScrollX = mScrollView.contentView._x;
            currentScrollWidth = mScrollView.contentView.size.x;

            mPageScrollView.Destroy();
            mMonsterBoardList.Clear();
            // Counters are reset only when this draw will count again; with false the existing
            // counts carry over, since no recount happens.
            if(bSetItemCount)//フィルターの更新の場合
            {
                mExpCountLow = 0;
                mExpCountMid = 0;
                mExpCountHigh = 0;
            }

        }
         
        List<PN_P_MonsterData> monsterList = mPlayerMonsterList.GetList();
        int playerMonsterNum = monsterList.Count;

        // Three boards per page, rounded up: 7 monsters give 7 / 3 = 2 pages plus one for the
        // remainder, so 3.
        pageNum = playerMonsterNum / 3;
        if (mPlayerMonsterList.GetCount() % 3 > 0)
        {
            pageNum++;
        }

        // A fresh page view replaces the old one. OnMove is hooked so that scrolling decides which
        // boards build their contents.
        mScrollView = mPageScrollView.CreatePageView(mListViewRoot, 0.0f, 52.0f, mScreenWidth, 220.0f, -5, pageNum,__MONSTER_BOARD_WIDTH, "MonsterScrollView",false);
        mScrollView.SetOnActionDelegate(OnMove);

        float tempOffsetX = mBoardOffsetX;

        // Both atlases are loaded once per draw and shared by every board created below.
        mIconPartsAtlas = PN_Resources.Load("TextureNew/00.common/UI/thumb_monster/","UnitProducerAtlas",typeof(ZUIAtlas)) as ZUIAtlas ;
        mRareIconAtlas = PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_small","rarity_small",typeof(ZUIAtlas)) as ZUIAtlas;

        // Copies of an item are counted before the duplicate check. The counter includes copies
        // that IsAddItem then skips, so the one shown board carries the total.
        for (int i = 0; i < playerMonsterNum; i++)
        {
            PN_P_MonsterData monsterData = monsterList[i];
            if(monsterData == null){ continue; }

            if(bSetItemCount)
           	{
	            CountExpItemt( monsterData );
	        }
            // Skipped entries do not advance tempOffsetX, so boards stay packed with no gaps.
            if( !IsAddItem(monsterData) )
           	{
           		continue;
           	}

            PN_MonsterBoard monsterBoard = new PN_MonsterBoard();
            // The board's callback turns scrolling on or off for the whole view; the index i
            // refers to the position in the full list, including skipped entries.
            monsterBoard.Create(monsterData, mScrollView.contentView, tempOffsetX, 25, -1, 1,mToFusion,(tFlg)=>{ mScrollView.SetScrollingEnabled(tFlg); },i,mIconPartsAtlas,mRareIconAtlas);
            mMonsterBoardList.Add(monsterBoard);

            tempOffsetX += __MONSTER_BOARD_WIDTH;
        }

        // The previous bar is destroyed right away so only one scroll bar sits under the
        // background after each redraw.
        if (mScrollBar != null) { UnityEngine.GameObject.DestroyImmediate(mScrollBar.gameObject); }

        mScrollBar = mBackGround.AddView<ZUIScrollBar>("ScrollBar", "H");
        mScrollBar.AlignmentCenterTop();
        mScrollBar.AnchorLeftTop();
        mScrollBar.SetLocation(-390, 214);
        mScrollBar.SetSize(570, 14);
        mScrollBar.SetMinimumRatio(0.25f);
        mScrollBar.SetPresentRatio(0.25f);
        mScrollBar.thumbPadding = new RectOffset(6, 6, 0, 0);


        // Links the new bar to the scroll view before its frame and thumb images are set up.
        mScrollView.SetScrollBarOH(mScrollBar);

        {
            mScrollBar.SetFrame(mScrollBar.AddView<ZUIImage>("- Custom Frame"));
            mScrollBar.frame.SetTexture(Resources.Load("Textures/_Scene_04_Fusion/bar_base1", typeof(Texture2D)) as Texture2D);
            mScrollBar.SetThumb(mScrollBar.frame.AddView<ZUIImage>("- Custom Thumb"));
            mScrollBar.thumb.SetTexture(Resources.Load("Textures/_Scene_04_Fusion/bar_Y", typeof(Texture2D)) as Texture2D);
            mScrollBar.thumb.SetBorder(8, 8, 0, 0);
        }

        mScrollBar.SetColliderScale(1.15f, 2);
        mScrollBar.SetColliderPadding(0, 0, 0, 20);

        // Content width is the start margin plus one board width per placed board plus the same
        // margin again: 104 + 5 × 320 + 104 = 1808 for five boards.
        mScrollView.contentView.SetSizeX(tempOffsetX + mBoardOffsetX);

        // The old scroll position is restored only when the new content is at least as wide. A
        // narrower list keeps the new view's own position.
        if (mScrollView.contentView.size.x >= currentScrollWidth)
        {
            mScrollView.contentView._x = currentScrollX;
        }

        mScrollView.UpdateScrollBar(false);

        // Runs once here so boards in view get contents before any scroll event arrives.
        ClippingMonsterBoardOnHeap();

        // Runs after ClippingMonsterBoardOnHeap so every board's count text reflects the counters
        // of this draw.
        SetUpItemCounter();

        // mAction runs once after the whole list is built, besides once per board brought into
        // view during clipping.
        mAction();
    }



    private int IsClipping(float tScrollLocationX, float tBoardLocationX, float tBoardSizeX, float tOffset)
    {
        // The visible window in content space runs from -tScrollLocationX to that plus the screen
        // width. A negative tOffset widens the board's edges outward.
        float leftClipping1  = -tScrollLocationX;
        float leftClipping2  = tBoardLocationX  +tOffset;
        float rightClipping1 = -tScrollLocationX + mScreenWidth;
        float rightClipping2 = -tScrollLocationX;
        float leftClipping3  = tBoardLocationX + tBoardSizeX - tOffset;
        float rightClipping3 = -tScrollLocationX + mScreenWidth;

        // For scroll x -640 on a 960 screen the window is 640 to 1600; a board at 336, 320 wide,
        // with offset -100 gives padded edges 236 and 756, which are the values tested here.
        bool leftClipped = PN_CommonUtility.RangeEqualOn( leftClipping1, leftClipping2, rightClipping1 );
        bool rightClipped = PN_CommonUtility.RangeEqualOn( rightClipping2, leftClipping3, rightClipping3 );

        // 0 marks a board to show. 1 means its padded left edge is left of the window, 2 that its
        // padded right edge is right of it; when neither range check passes and neither edge is
        // outside, the result is also 0.
        if(leftClipped||rightClipped){ return 0; }

        if(leftClipping2 < leftClipping1 ){ return 1; }
        if(leftClipping3 > rightClipping3 ){ return 2; }

        return 0;
    }
    private void ClippingMonsterBoardOnHeap()
    {
        Vector2 scrollPos = mScrollView.GetContentViewLocation();
        foreach (PN_MonsterBoard monsterBoard in mMonsterBoardList)
        {
            if (monsterBoard == null) { continue; }

            // The -100 offset pads each board by 100 units on both sides, so contents are built a
            // little before a board scrolls in.
            int size = IsClipping(scrollPos.x, monsterBoard.mBoardRoot.location.x, monsterBoard.mBoardRoot.size.x, -100.0f);

            // Visible boards get contents, fresh count text and an mAction call each; other boards
            // drop their contents, which keeps only nearby boards built.
            if (size == 0)
            { monsterBoard.CreateContetns(); SetUpItemCounterSimple( monsterBoard ); mAction(); }//UNITを表示
            else
            { monsterBoard.DestroyContets(); }//UNITを非表示
        }
    }

    private void CheckMonsterBoardClipping(){
        Vector2 scrollPos = mScrollView.GetContentViewLocation();
        foreach (PN_MonsterBoard monsterBoard in mMonsterBoardList)
        {
        	if( monsterBoard == null ){ continue; }

        	// Same test as ClippingMonsterBoardOnHeap, but it toggles whole boards active instead
        	// of building or destroying contents.
        	if( IsClipping(scrollPos.x,monsterBoard.mBoardRoot.location.x,monsterBoard.mBoardRoot.size.x,-100.0f) != 0 )
        	{
        		monsterBoard.SetActive(false);
        		continue;
        	}

        	monsterBoard.SetActive(true);
        }
    }

    /// <summary>
    /// Every scroll view action event re-runs the build-or-destroy pass over all boards.
    /// </summary>
    private void OnMove(ZUIScrollView.ZUIEvent e)
    {
        ClippingMonsterBoardOnHeap();
    }
    
    
    public ZUIScrollView GetScrollView()
    {
        return mScrollView;
    }

    public ZUIView GetScrollViewArea()
    {
        return mBackGround;
    }

    public List<PN_MonsterBoard> GetMonsterBoardList(){
        return mMonsterBoardList;
    }
    /**
    セット条件から外れたidのボードをグレーにする
    */
    public void SetGrayScaleBoard( int id, bool tActive )
    {
        // Boards are matched by monsterData.id and grayed only when IsItemGrayScale allows it;
        // every matching board is handled, not just the first.
        foreach( PN_MonsterBoard board in mMonsterBoardList )
        {
            if( board.monsterData.id != id ){ continue; }
            if( !IsItemGrayScale( board ) ){ continue; }

            board.SetGrayScaleEnabled(true,tActive); 
        }
    }

    /// <summary>
    /// These three setters mark every board whose monsterData.id equals id, passing tActive
    /// straight to the board.
    /// </summary>
    public void SetDeckMemberBoard( int id, bool tActive )
    {
        foreach( PN_MonsterBoard board in mMonsterBoardList )
        {
            if( board.monsterData.id != id ){ continue; }

            board.SetUpDeckMemberIcon(tActive);
        }
    }

    public void SetSelectAndDeckMemberBoad(int id , bool tActive)
    {
        foreach (PN_MonsterBoard board in mMonsterBoardList)
        {
            if (board.monsterData.id != id) { continue; }

            board.SetUpDeckMemberAndSelectIcon(tActive);
        }
    }

    public void SetSelectBoad(int id, bool tActive)
    {
        foreach (PN_MonsterBoard board in mMonsterBoardList)
        {
            if (board.monsterData.id != id) { continue; }

            board.SetUpSelectIcon(tActive);
        }
    }

    /**
    グレーにしたユニットを戻す
    */
    public void ClearGrayScaleBoard()
    {
        // Clears gray-scale on every board, whatever SetGrayScaleBoard did before.
        foreach (PN_MonsterBoard board in mMonsterBoardList)
        {
            board.SetGrayScaleEnabled(false, true);
        }
    }

    /// <summary>
    /// Each sort helper returns false when its button is off, so SortNowStatus can try the next
    /// one; GetSortOrder true selects the low or new direction.
    /// </summary>
    private bool SortStrong()
    {
        if (mPlayerMonsterList == null) { return false; }
        if (mStrongButton == null) { return false; }
        if (!mStrongButton.toggleStatus) { return false; }

        if (mStrongButton.GetSortOrder())
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eAttack_Low);
        }
        else
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eAttack_High);
        }
        return true;
    }
    private bool SortRarity()
    {
        if (mPlayerMonsterList == null) { return false; }
        if (mRarityButton == null) { return false; }
        if (!mRarityButton.toggleStatus) { return false; }

        if (mRarityButton.GetSortOrder())
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eRarity_Low);
        }
        else
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eRarity_High);
        }
        return true;
    }
    private bool SortOrder()
    {
        if (mPlayerMonsterList == null) { return false; }
        if (mGetOrderButton == null) { return false; }
        if (!mGetOrderButton.toggleStatus) { return false; }

        if (mGetOrderButton.GetSortOrder())
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eGetOrder_New);
        }
        else
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eGetOrder_Old);
        }
        return true;
    }
    private bool SortCost()
    {
        if (mPlayerMonsterList == null) { return false; }
        if (mCostButton == null) { return false; }
        if (!mCostButton.toggleStatus) { return false; }

        if (mCostButton.GetSortOrder())
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eCost_Low);
        }
        else
        {
            mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eCost_High);
        }
        return true;
    }
    /// <summary>
    /// Re-applies the first sort that is on, checked in the order strong, rarity, get-order, cost.
    /// The result is true even when none is on, and then the list is left as it is.
    /// </summary>
    private bool SortNowStatus()
    {
        //ToggleONのソートをかける
        if (SortStrong()) { return true; }
        // At most one sort button stays on after a sort click, so normally only one of these
        // helpers sorts.
        if (SortRarity()) { return true; }
        if (SortOrder()) { return true; }
        if (SortCost()) { return true; }
        return true;
    }

    private void ButtonDelegate(ZUIPointer p)
    {
        // Only a release counts as a click, and nothing reacts until the tutorial has reached the
        // gacha step.
        if (p.state != (int)ZUIClickType.Always) { return; }
        if (PN_TutorialManager.Instance.currentStatus < eTutorialStatus.PlayedGacha ) { return; }//モンスター合成説明が終わっていない場合は何もしない。

        // Buttons are told apart by comparing the pointer's name with the localised label each
        // button was created with.
        if (p.name == PN_M_Label.Label("monster_balanceType"))
        {
            // BALANCE TYPE
            mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eBalance);
            // Masking can reorder or replace the list, so the active sort is applied again before
            // the redraw.
            SortNowStatus();
            DrawMonsterScrollView(false);
            // The tab's toggle state flips after the redraw, which uses false and so keeps the
            // current item counts.
            mBalanceButton.ChangeToggleStatus();
        }
        else if (p.name == PN_M_Label.Label("monster_guardType"))
        {
            // GUARD TYPE
            mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eGuard);
            SortNowStatus();
            DrawMonsterScrollView(false);
            mGuardButton.ChangeToggleStatus();
        }
        else if (p.name == PN_M_Label.Label("monster_skyType"))
        {
            // SKY TYPE
            mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eSky);
            SortNowStatus();
            DrawMonsterScrollView(false);
            mSkyButton.ChangeToggleStatus();
        }
        else if (p.name == PN_M_Label.Label("monster_reachType"))
        {
            // REACH TYPE
            mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eReach);
            SortNowStatus();
            DrawMonsterScrollView(false);
            mReachButton.ChangeToggleStatus();
        }
        else if (p.name == PN_M_Label.Label("common_item"))
        {
            // Item Filter
            mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eItem);
            // The item tab redraws without calling SortNowStatus.
            DrawMonsterScrollView(false);
            mItemButton.ChangeToggleStatus();
        }
        else if (p.name == PN_M_Label.Label("monster_sortStrong"))
        {
            // Strong
            if (mStrongButton.ChangeSortToggle() == true)
            {
                // When the click turns this sort on, the other three are switched off so only one
                // sort is active.
                mRarityButton.ToggleOFF();
                mGetOrderButton.ToggleOFF();
                mCostButton.ToggleOFF();
            }
            // The list is sorted in the button's current direction even when ChangeSortToggle
            // returns false.
            if (mStrongButton.GetSortOrder())
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eAttack_Low);
            }
            else
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eAttack_High);
            }
            // Each sort click rebuilds every board; false keeps the current item counts.
            DrawMonsterScrollView(false);
        }
        else if (p.name == PN_M_Label.Label("monster_sortRarity"))
        {
            // Rarity
            if (mRarityButton.ChangeSortToggle() == true)
            {
                mStrongButton.ToggleOFF();
                mGetOrderButton.ToggleOFF();
                mCostButton.ToggleOFF();
            }
            if (mRarityButton.GetSortOrder())
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eRarity_Low);
            }
            else
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eRarity_High);
            }
            DrawMonsterScrollView(false);
        }
        else if (p.name == PN_M_Label.Label("monster_sortGetLabel"))
        {
            // Get Order
            if (mGetOrderButton.ChangeSortToggle() == true)
            {
                mRarityButton.ToggleOFF();
                mStrongButton.ToggleOFF();
                mCostButton.ToggleOFF();
            }
            if (mGetOrderButton.GetSortOrder())
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eGetOrder_New);
            }
            else
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eGetOrder_Old);
            }
            DrawMonsterScrollView(false);
        }
        else if (p.name == PN_M_Label.Label("monster_sortCost"))
        {
            // Cost
            if (mCostButton.ChangeSortToggle() == true)
            {
                mGetOrderButton.ToggleOFF();
                mRarityButton.ToggleOFF();
                mStrongButton.ToggleOFF();
            }
            if (mCostButton.GetSortOrder())
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eCost_Low);
            }
            else
            {
                mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eCost_High);
            }
            DrawMonsterScrollView(false);
        }
    }

    /**
    スクロール中にモンスターボードの表示状況を切り替える
    */
    public bool ActivationMonsterListCtrl()
    {
        // Needs a drawn scroll view with a linked scroll bar; otherwise nothing changes and false
        // is returned.
        if( mScrollView == null ){ return false; }
        if( mScrollView.scrollBarIH == null ){ return false; }


        // 演算データ
        ZUIImage ctrlSlider = mScrollView.scrollBarIH;
        // The slider position is divided into 40-unit steps, each mapped to one board index, with
        // four boards treated as shown.
        float ctrlSliderPosX = ctrlSlider._x;		// スクロールバーの現在値
        float monsterWidth = 40.0f;				// モンスターボードの横幅
        int displayNum = 4;							// 画面内に表示している数

        // With the slider at x 100 the first index is (int)(100 / 40) = 2 and the last is 2 + 4 -
        // 1 = 5, so boards 2 to 5 are activated.
        int currentString = (int)(ctrlSliderPosX/monsterWidth);	// 現在表示している先頭の指定
        int lastString = currentString + displayNum - 1;		// 現在表示している最後尾の指定

        int maxUnit = mMonsterBoardList.Count;
        // The loop stops before the final board in the list, which it leaves as it is.
        for (int i = 0; i < maxUnit - 1; i++)
        {
            PN_MonsterBoard tempBoard = mMonsterBoardList[i];
            if ((tempBoard == null))
            {
                continue;
            }

            bool activeState;
            // Boards inside the index range are activated and all others deactivated; null entries
            // are skipped.
            if (PN_CommonUtility.RangeEqualOn(currentString, i, lastString))
            {
                // 範囲内はActivate
                activeState = true;
            }
            else
            {
                // 範囲外はInactivate
                activeState = false;
            }
            tempBoard.SetActive(activeState);
        }

        return true;
    }
    
}
