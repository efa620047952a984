/*
 * Wraps a horizontally paged scroll view that snaps in page-sized steps and tracks the current
 * page index. CreatePageView must run first. The page-turn methods start an eased 0.5-second move
 * and set the moving flag. OnMove, registered as the scroll view's action delegate, recomputes the
 * page from the content position when movement stops and raises an end flag, which
 * ReceiveScrollEnd consumes once.
 */
using UnityEngine;

public class PN_PageScrollView
{
	private const float mcPAGE_FLICK_THRESHOLD = 40.0f;
	private ZUIScrollView mScrollView;
	private string mName;
	
	private int mNowPage;
	private int mMaxPage = 1;
	/// <summary>
	/// Width of one page; page indexes are derived from the content offset divided by this value.
	/// </summary>
	private float mScrollPageSize;

    private bool mScrollMoving;
    private bool mScrollEndFlg;

	/// <summary>
	/// Content width is tPageMax × w, while snapping uses tScrSize, so pages line up when tScrSize
	/// equals w. The view starts at page 0.
	/// </summary>
	public ZUIScrollView CreatePageView(ZUIView tParent, float x, float y, float w, float h, float tDepth ,int tPageMax, float tScrSize, string tName, bool tFlickDelegate)
	{
        mName = tName;
        mNowPage = 0;
        mMaxPage = tPageMax;
        mScrollPageSize = tScrSize;

        mScrollView = tParent.AddView<ZUIScrollView>(mName);
        mScrollView.SetLocation(x, y);
        mScrollView.SetSize(w, h);
        mScrollView.SetDepth(tDepth);
        mScrollView.SetBounces(true);
        mScrollView.SetScalingEnabled(false);
        mScrollView.scrollBarIH.visible = false;
        mScrollView.scrollBarIV.visible = false;
        mScrollView.SetGridSnapEnabled(true);
        mScrollView.SetGridSnapDistance(mScrollPageSize, 0.0f);
        mScrollView.SetScrollingEnabled(true);
        mScrollView.SetOnFlickDelegate(OnFlickDelegate);
        mScrollView.SetOnActionDelegate(OnMove);
        mScrollView.SetIdentity(mName);
        mScrollView.contentView.SetSize(tPageMax * w, h);
        mScrollView.contentView.depth = tDepth;
        mScrollView.SetContentViewLocation(-(w * mNowPage), 0);

		return mScrollView;
	}

	//アクティブフラグを変えたいスクロールビュー
	//スクロールの可不可を制御したい時に使え
	public void SetUpScroll(bool tEnableScroll)
	{
		if(mScrollView == null){ return; }
		
		mScrollView.SetScrollingEnabled(tEnableScroll);
	}
    
    // 特定のページに移動する
    public void SetPage(int page) {
        // Out-of-range pages are ignored. A valid page is shown at once by setting the content
        // location directly, without touching the moving or end flags.
        if (page < 0 || page >= mMaxPage) return;
        mNowPage = page;
        mScrollView.SetContentViewLocation(-(mScrollPageSize * mNowPage), 0);
    }

    // 現在のページを返す
    public int GetNowPage() {
        return mNowPage;
    }
	public int GetMaxPage() { return mMaxPage; }
	
	public ZUIScrollView GetScrollView() { return mScrollView; }
	
	/// <summary>
	/// Changes only the value used for page maths and jumps. The snap distance set at creation
	/// keeps the old size.
	/// </summary>
	public void SetScrollPageSize(float size)
	{
		//初期値をスクロールビューに突っ込んでいるので、直接先にビュー側に触れるな
		mScrollPageSize = size;
		
	}

    /// 移動中フラグ    //Waitフレームの為
    public bool IsScroll() {
        return mScrollMoving;
    }

    /// 移動終わったフラグ
    public bool IsScrollEnd() {
        return mScrollEndFlg;
    }
    
    // スクロール終わったよ
    public bool ReceiveScrollEnd() {
        // Returns true once per finished scroll and clears the flag, so the same end is not
        // reported twice.
        if (mScrollEndFlg) {
            mScrollEndFlg = false;
            return true;
        }
        return false;
    }
	
	public void Destroy ()
	{
		if (mScrollView != null) { GameObject.DestroyImmediate(mScrollView.gameObject); }
	}
	
    //次のページへ行く
    public void GoNextPage() {
		// Refuses while a move is running or when already on the last page. mNowPage is not
		// advanced here; OnMove recomputes it when the move stops.
		if (mScrollMoving) { return; }
            
        if (mNowPage >= mMaxPage - 1) { return; }
            
        mScrollView.MoveContentView(mScrollPageSize, 0.0f, 0.5f, ZUICurve.EaseOut);
        mScrollMoving = true;
        
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_slide);//キーの動作音
	}
	
	//前のページに行く
    public void GoPrevPage() {
		if (mScrollMoving) { return; }

        if (mNowPage <= 0) { return; }

        mScrollView.MoveContentView(-mScrollPageSize, 0.0f, 0.5f, ZUICurve.EaseOut);
        mScrollMoving = true;
        
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_slide);//キーの動作音
    }

    private void OnFlickDelegate(ZUIPointer p)
    {
    }
    
    
	private void OnMove(ZUIScrollView.ZUIEvent e)
    {
        if (e.trigger == ZUIScrollView.ZUITrigger.Doing
            || e.trigger == ZUIScrollView.ZUITrigger.Moving) {
            mScrollEndFlg = false;
            mScrollMoving = true;
        }

        if (e.trigger == ZUIScrollView.ZUITrigger.Stopped	//固定 
            || e.trigger == ZUIScrollView.ZUITrigger.Finished	//自動で。（固定かなの？）
            || e.trigger == ZUIScrollView.ZUITrigger.Moved) {	//移動して止まった
            
            // The page is the content's negated x offset divided by the page size, truncated: x =
            // -640 with page size 320 gives page 2, and a stop at x = -500 gives page 1.
            mNowPage = (int)(-(mScrollView.contentView.location.x) / mScrollPageSize);
            mScrollEndFlg = true;
            mScrollMoving = false;
        }

        // Clamps the computed page so it is never above mMaxPage or below 0.
        if (mNowPage >= mMaxPage) {
            mNowPage = mMaxPage;
        }

        if (mNowPage < 0) {
            mNowPage = 0;
        }
	}
}
