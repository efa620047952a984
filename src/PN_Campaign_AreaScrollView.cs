/*
 * Builds a horizontally snapping carousel of area items inside a ZUIScrollView and keeps each
 * item's scale and a page-indicator image in step with the scroll. Init lays the items out at
 * multiples of one snap distance, records those offsets in mGridSnapList and mGridSnaps, and hooks
 * ScrollViewEvent to the view. While the user drags, ScrollRight or ScrollLeft grow the item being
 * approached and shrink the one being left. When scrolling ends, ChangeScale settles the centred
 * item at scale 1 and all others at mRatio. mStopPositionX holds the last seen content offset and
 * is shared by the event handler, the scaling methods and both scroll coroutines, so Init must run
 * before any other member.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PN_Campaign_AreaScrollView : MonoBehaviour
{
    // 横移動変数
    private const float PIC_ICON_MOVE_WIDTH = 94;  // より蛇の画像差分幅

    // フィールド
    private ZUIScrollView mScrollView;     // 横スクロール
    /// <summary>
    /// Distance between consecutive item positions, also passed to the scroll view as its snap
    /// step.
    /// </summary>
    private float mGridSnapDistance;       // スナップ距離
    /// <summary>
    /// Content x offset recorded when scrolling stops and refreshed on every scaling tick;
    /// comparing the current offset with it tells which way the content has moved.
    /// </summary>
    private float mStopPositionX;          // 停止位置のX座標を所持する
    /// <summary>
    /// Scale given to every item that is not centred; the centred item is scaled to 1.
    /// </summary>
    private float mRatio;                  // スケール調整値格納用
    /// <summary>
    /// Boxed float offsets, one per item, where item i sits at i times mGridSnapDistance and a
    /// content x of minus that value centres item i; each read turns the value back into a float by
    /// formatting and parsing it.
    /// </summary>
    private System.Collections.ArrayList mGridSnapList;  // スナップリスト
    /// <summary>
    /// Same offsets truncated to int, searched by GetApproximateValue, which sorts this array in
    /// place.
    /// </summary>
    private int[] mGridSnaps;              // スナップ値配列
    /// <summary>
    /// Index of the "Pic Back_" image that currently shows the on texture.
    /// </summary>
    private int mSelectionIconIndex;       // 選択しているアイコンのインデックス
    private ZUIImage mPicIcon;             // より蛇アイコン画像格納
    private ZUIScreen mUpperScreen;       // 親Screen
    private Texture2D mPageOnTex;         // 現在地Texture
    private Texture2D mPageOffTex;        // Texture


    /// <summary>
    /// スクロールViewプロパティ
    /// </summary>
    /// <value>The scroll view.</value>
    public ZUIScrollView scrollView
    {
        get{ return mScrollView; }
    }


    /// <summary>
    /// 初期化メソッド
    /// </summary>
    /// <param name="tParent">T parent.</param>
    /// <param name="tMaximum">T maximum.</param>
    /// <param name="tTextureSize">テクスチャサイズ</param>
    /// <param name="tSpaceSize">空白幅</param>
    /// <param name="tRatio">Ratio.</param>
    /// <param name="tSelectionArea">初期アイコン位置</param>
    /// <param name="CallBack">ScrollView内にて作成したい物の描画(View等)</param>
    public void Init(ZUIView tParent, ZUIScreen tUpperScreen, int tMaximum, Vector2 tTextureSize,
                     int tSpaceSize, float tRatio, int tSelectionArea, Action CallBack)
    {
        // 親画面
        mUpperScreen = tUpperScreen;

        // テクスチャロード
        mPageOnTex = PN_Resources
            .Load("Textures/_Scene_02_Campaign/QuestAreaSelect",
                  "page_on",
                  typeof(Texture2D)) as Texture2D;
        mPageOffTex = PN_Resources
            .Load("Textures/_Scene_02_Campaign/QuestAreaSelect",
                  "page_base_1",
                  typeof(Texture2D)) as Texture2D;

        // 位置調整計算
        float centerPosition = (tParent.size.x - tTextureSize.x) / 2;
        // centerPosition is the left margin that centres one item in the parent. Example: a parent
        // width of 640, a texture width of 300 and a space of 20 give centerPosition 170 and a
        // snap distance of 170 + 300 - 20 = 450.
        mGridSnapDistance = centerPosition + tTextureSize.x - tSpaceSize;
        mRatio = tRatio;
        mSelectionIconIndex = tSelectionArea;

        // 現在地テクスチャセット
        ZUIImage selectionView = mUpperScreen.FindView("Pic Back_" + mSelectionIconIndex) as ZUIImage;
        // The indicator image for the starting item must already exist on the upper screen under
        // the name "Pic Back_" plus its index.
        selectionView.SetTexture(mPageOnTex);

        // スクロールView作成
        mScrollView = tParent.AddView<ZUIScrollView>();
        mScrollView.SetSize(tParent.size.x, tParent.size.y);
        mScrollView.SetBounces(true);
        mScrollView.SetScalingEnabled(false);
        mScrollView.SetGridSnapEnabled(true);
        // The snap step equals the item spacing, so each snap stop leaves exactly one item
        // centred.
        mScrollView.SetGridSnapDistance(mGridSnapDistance, 0);
        mScrollView.AlignmentCenter();
        mScrollView.AnchorCenter();

        // スクロールバー非表示化
        mScrollView.scrollBarIH.visible = false;

        // グリッド配列・配置位置の情報保持用配列を作成
        mGridSnapList = new ArrayList(tMaximum);
        // tSelectionArea must be below tMaximum, because it indexes mGridSnapList once the loop is
        // done.
        mGridSnaps = new int[tMaximum];

        // positionX is an item's snap offset and viewX its left edge in content space; item 0
        // keeps 0 and centerPosition.
        float positionX = 0;
        float positionY = 0;
        float viewX = centerPosition;

        for(int i = 0; i < tMaximum; i++)
        {
            string tViewName = "Item-" + i;
            float tScale = 1;
            if(1 <= i)
            {
                // With the example numbers, items 0, 1 and 2 get snap offsets 0, 450 and 900 and
                // left edges 170, 620 and 1070.
                positionX = mGridSnapDistance * i;
                viewX = centerPosition + positionX;
            }

            // 選択エリア以外は縮小表示
            if(tSelectionArea != i)
            {
                // Only the starting item is drawn at full size, matching the state that
                // ChangeScale leaves when scrolling stops.
                tScale = mRatio;
            }

            mGridSnapList.Add(positionX);
            mGridSnaps[i] = (int)positionX; // スナップを有効にした状態のリストを渡す

            // Items are named "Item-" plus their index; every scaling method looks them up by this
            // exact name.
            ZUIView tItem = mScrollView.contentView.AddView<ZUIView>(tViewName);
            tItem.AlignmentLeftCenter();
            tItem.AnchorLeftCenter();
            tItem.SetSize(tTextureSize);
            tItem.SetLocation(viewX, 20);
            tItem.SetScale(tScale, tScale);
            tItem.SetIdentity(tViewName);
            tItem.SetCancelBySlide(true);
        }

        // Runs after every item view exists and before the content is sized, so the caller can
        // fill the "Item-" views.
        CallBack();

        // | 右余白 | アイコンＡ | Space | アイコンＢ | ・・・ | アイコンＦ | Space | アイコンＧ | 左余白 |
        // 現状はスクロールの条件を満たしているZUIScrollView内のZUIView(contentView)の大きさをこのように指定したい。
        // | 右余白 = 左余白 = centerPosition | Space | Space | width = tTextureSize.x | +
        // 空白配置位置計算： L = width + Space(マウスカーソルで舐める事になる空白)
        mScrollView.contentView.SetSize(viewX + tTextureSize.x + centerPosition, tParent.size.y);
        // Step.1 スナップを有効にしているAreaリストから位置を取得
        mScrollView.contentView.SetLocationX(-float.Parse(mGridSnapList[tSelectionArea].ToString()));
        // The content is now as wide as the last left edge plus the texture width plus
        // centerPosition (1070 + 300 + 170 = 1540 for three items) and sits at minus the starting
        // offset (-450 when item 1 is selected); only after that are scroll events routed to
        // ScrollViewEvent.
        mScrollView.SetOnActionDelegate(ScrollViewEvent);

        // Seeds the stop position with the starting offset so the first Started event has
        // something to compare against.
        mStopPositionX = mScrollView.contentView.location.x;

        // Forces a garbage collection and lets Unity unload assets that are no longer referenced
        // after setup.
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// スクロールイベント
    /// </summary>
    /// <param name="tEvent">T event.</param>
    public void ScrollViewEvent(ZUIScrollView.ZUIEvent tEvent)
    {
        // スクロールトリガー格納用
        string tTrigger = tEvent.trigger.ToString();

        // The trigger is compared by its enum name text: Started, Doing, Finished or Stopped.
        if(tTrigger == "Started")
        {
            // Direction is judged by distance from 0: a larger magnitude than the stop position
            // means the content has moved left, toward higher item indices, so ScrollRight runs; a
            // smaller one runs ScrollLeft, and an equal one starts neither.
            if(Mathf.Abs(mStopPositionX) < Mathf.Abs(mScrollView.contentView.location.x))
            {
                // Started by name so that the StopCoroutine calls with the same string can end it.
                StartCoroutine("ScrollRight");
            }
            if(Mathf.Abs(mScrollView.contentView.location.x) < Mathf.Abs(mStopPositionX))
            {
                StartCoroutine("ScrollLeft");
            }
        }

        // スクロール時
        if(tTrigger == "Doing")
        {
            // 最終までスクロールしていないかつ
            // 非スクロールでない場合
            if(-float.Parse(mGridSnapList[mGridSnapList.Count - 1].ToString()) <
               mScrollView.contentView.location.x)
            {
                // 居る位置のアイコンによって変更
                if(mScrollView.contentView.location.x < 0)
                {
                    // The indicator is updated only while the offset lies strictly between minus
                    // the last snap offset and 0, not at or beyond either end.
                    ChangeSelectionIcon();
                }
            }
        }

        // スクロールが終了した時
        if((tTrigger == "Finished") || (tTrigger == "Stopped"))
        {
            // サイズ変更処理停止
            StopCoroutine("ScrollRight");
            // Both names are stopped, which also ends a routine that one of them started for the
            // other.
            StopCoroutine("ScrollLeft");

            // サイズ変更
            ChangeScale();
            // Recorded after ChangeScale starts, so the next drag is compared with where this one
            // ended.
            mStopPositionX = mScrollView.contentView.location.x;
        }
    }


    /// <summary>
    /// IE_MoveIconByIndex
    /// </summary>
    /// <param name="tIndex">移動先IconのIndex</param>
    /// <returns>The iemove icon by index.</returns>
    public IEnumerator IE_MoveIconByIndex(int tIndex)
    {
        // Slides the content to centre item tIndex by 40 units per frame, scaling items as a drag
        // would, and ends exactly on the target. Example: moving from -900 to item 1 (-450),
        // eleven steps reach -460 and the twelfth is clamped to -450.
        int tNextGrid = tIndex;

        // 移動先の位置(切り替え後)
        float tGridX = -float.Parse(mGridSnapList[tNextGrid].ToString());

        // 左へ移動
        if(tGridX >= mScrollView.contentView.location.x)
        {
            // A target at or to the right of the current offset means a lower item index, so the
            // content moves right and ChangeLeftScale grows the left item; if the content is
            // already on target, the loop exits at once.
            while(true)
            {
                if(tGridX <= mScrollView.contentView.location.x)
                {
                    break;
                }

                // Scaling reads the offset before this frame's step is applied.
                ChangeLeftScale();
                Vector2 tVec = mScrollView.contentView.location;
                tVec.x += 40;
                // This test reads the stepped location, so the clamp takes effect on the step
                // that would reach or pass the target.
                if(tGridX <= tVec.x)
                {
                    tVec.x = tGridX;
                }
                mScrollView.contentView.location = tVec;
                yield return null;
            }
        }
        else // 右へ移動
        {
            // A target to the left means a higher index: the content moves left by 40 per frame
            // with ChangeRightScale and the same clamp.
            while(true)
            {
                if(tGridX >= mScrollView.contentView.location.x)
                {
                    break;
                }

                ChangeRightScale();
                Vector2 tVec = mScrollView.contentView.location;
                tVec.x -= 40;
                if(tGridX >= tVec.x)
                {
                    tVec.x = tGridX;
                }
                mScrollView.contentView.location = tVec;
                yield return null;
            }
        }
    }


    /// <summary>
    /// IE_MoveRightIcon
    /// </summary>
    /// <returns>The iemove right icon.</returns>
    public IEnumerator IE_MoveRightIcon()
    {
        // 移動先の位置を取得
        float tHorizontalLocation = Mathf.Abs(mScrollView.contentView.location.x);
        // The default of 0 stays when the offset is at or beyond the last snap; the target offset
        // is then 0, and the loop below ends at once for any offset that is not positive.
        int tNextGrid = 0;
        // Finds the first interval with snap[i-1] <= |x| < snap[i], so an offset lying exactly on
        // a snap moves on to the next one: with offsets 0, 450 and 900 and x = -450, tNextGrid
        // becomes 2.
        for(int i = 1; i < mGridSnapList.Count; i++)
        {
            if((float.Parse(mGridSnapList[i - 1].ToString()) <= tHorizontalLocation) &&
               (tHorizontalLocation < float.Parse(mGridSnapList[i].ToString())))
            {
                // i is the interval's right edge, which is the next snap to the right.
                tNextGrid = i;
                break;
            }
        }

        while(true)
        {
            // Steps of 40 with no clamp end on the first frame at or left of the target: going
            // from -450 toward -900 takes twelve steps and stops at -930.
            if(-float.Parse(mGridSnapList[tNextGrid].ToString()) >= mScrollView.contentView.location.x)
            {
                break;
            }

            ChangeRightScale();
            Vector2 tVec = mScrollView.contentView.location;
            tVec.x -= 40;
            mScrollView.contentView.location = tVec;
            yield return null;
        }
    }


    /// <summary>
    /// 右スクロール
    /// </summary>
    /// <returns>The right.</returns>
    IEnumerator ScrollRight()
    {
        while(true)
        {
            // Ticks roughly every 0.01 seconds until StopCoroutine ends it.
            yield return new WaitForSeconds(0.01f);

            // 最後まで行っているかつ非スクロールの場合
            if(-float.Parse(mGridSnapList[mGridSnapList.Count-1].ToString()) < mScrollView.contentView.location.x)
            {
                // 停止位置を右側座標が無い中間になるように
                if(mStopPositionX < mScrollView.contentView.location.x)
                {
                    // Each ChangeRightScale tick stores the offset in mStopPositionX, so this test
                    // detects a move to the right since the last tick while the content is not
                    // past the last item; control then passes to ScrollLeft, and this routine
                    // waits on it.
                    yield return StartCoroutine("ScrollLeft");
                    continue;
                }
            }

            // Otherwise the approached item on the right grows and the one being left shrinks, by
            // one 0.075 step per tick.
            ChangeRightScale();
        }
    }


    /// <summary>
    /// 左スクロール
    /// </summary>
    /// <returns>The left.</returns>
    IEnumerator ScrollLeft()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.01f);

            // 最後まで行っていないかつ非スクロールの場合
            if(mScrollView.contentView.location.x < mStopPositionX)
            {
                // 停止位置を右側座標のX座標が無い中間になるように
                if(mScrollView.contentView.location.x < 0)
                {
                    // Mirror of ScrollRight: a move to the left since the last tick, while the
                    // offset is negative, hands control to ScrollRight.
                    yield return StartCoroutine("ScrollRight");
                    continue;
                }
            }

            // The item on the left grows and the one on the right shrinks, by one step per tick.
            ChangeLeftScale();
        }
    }


    /// <summary>
    /// マウスドラック右操作時のスケール変更
    /// </summary>
    void ChangeRightScale()
    {
        // スクロール位置格納
        float x = Mathf.Abs(mScrollView.contentView.location.x);

        // オブジェクト探索
        Transform first = mScrollView.contentView.transform.Find("Item-0");
        // Both default to Item-0; when |x| is 0 or past the last snap, no interval matches and the
        // same item is grown and then shrunk in one call.
        Transform second = mScrollView.contentView.transform.Find("Item-0");

        // スナップリスト個数分繰り返す
        for(int i = 1; i < mGridSnapList.Count; i++)
        {
            // SnapListと比して中間値に位置する要素(右側)から取得
            if((float.Parse(mGridSnapList[i - 1].ToString()) < x) &&
               (x <= float.Parse(mGridSnapList[i].ToString())))
            {
                //探索変数に値を格納
                first = mScrollView.contentView.transform.Find("Item-" + i);
                // For the interval snap[i-1] < |x| <= snap[i], Item-i is being approached and
                // grows, and Item-(i-1) shrinks.
                second = mScrollView.contentView.transform.Find("Item-" + (i - 1));
                break;
            }
        }

        // 拡大処理
        float x1 = first.localScale.x;
        float y1 = first.localScale.y;

        // 等倍になるまで+
        if(x1 <= 1)
        {
            // One 0.075 step toward 1, so an item at an mRatio of 0.7 reaches 1 in about four
            // ticks; a scale already above 1 is left as it is here.
            x1 += 0.075f;
            if(1 < x1)
            {
                x1 = 1;
            }
        }
        if(y1 <= 1)
        {
            y1 += 0.075f;
            if(1 < y1)
            {
                y1 = 1;
            }
        }

        first.localScale = new Vector3(x1, y1, 1);

        // 縮小処理
        float x2 = second.localScale.x;
        float y2 = second.localScale.y;

        // 比率に合わせる
        if(mRatio <= x2)
        {
            // One 0.075 step toward mRatio, never going below it; a scale already under mRatio is
            // left as it is.
            x2 -= 0.075f;
            if(x2 < mRatio)
            {
                x2 = mRatio;
            }
        }
        if(mRatio <= y2)
        {
            y2 -= 0.075f;
            if(y2 < mRatio)
            {
                y2 = mRatio;
            }
        }

        second.localScale = new Vector3(x2, y2, 1);

        // Storing the offset on every tick is what lets ScrollRight and ScrollLeft detect a change
        // of direction.
        mStopPositionX = mScrollView.contentView.location.x;
    }


    /// <summary>
    /// マウスドラック左操作時のスケール変更
    /// </summary>
    void ChangeLeftScale()
    {
        // スクロール位置格納
        float x = Mathf.Abs(mScrollView.contentView.location.x);

        // オブジェクト探索
        Transform first = mScrollView.contentView.transform.Find("Item-0");
        Transform second = mScrollView.contentView.transform.Find("Item-0");

        // スナップリスト個数分繰り返す
        for(int i = 1; i < mGridSnapList.Count; i++)
        {
            // SnapListと比して中間値に位置する要素(右側)から取得
            if((float.Parse(mGridSnapList[i - 1].ToString()) < x) &&
               (x <= float.Parse(mGridSnapList[i].ToString())))
            {
                //探索変数に値を格納
                first = mScrollView.contentView.transform.Find("Item-" + (i - 1));
                // Same interval as in ChangeRightScale with the roles swapped: Item-(i-1) on the
                // left grows and Item-i shrinks.
                second = mScrollView.contentView.transform.Find("Item-" + (i));
                break;
            }
        }

        // 拡大処理
        float x1 = first.localScale.x;
        float y1 = first.localScale.y;

        // 等倍になるまで+
        if(x1 <= 1)
        {
            x1 += 0.075f;
            if(1 < x1)
            {
                x1 = 1;
            }
        }
        else
        {
            // Unlike ChangeRightScale, a scale above 1 is reset to 1 rather than kept.
            x1 = 1;
        }
        if(y1 <= 1)
        {
            y1 += 0.075f;
            if(1 < y1)
            {
                y1 = 1;
            }
        }
        else
        {
            y1 = 1;
        }
        first.localScale = new Vector3(x1, y1, 1);

        // 縮小処理
        float x2 = second.localScale.x;
        float y2 = second.localScale.y;

        // 比率に合わせる
        if(mRatio <= x2)
        {
            x2 -= 0.075f;
            if(x2 < mRatio)
            {
                x2 = mRatio;
            }
        }
        else
        {
            // Likewise, a scale below mRatio is raised to mRatio.
            x2 = mRatio;
        }
        if(mRatio <= y2)
        {
            y2 -= 0.075f;
            if(y2 < mRatio)
            {
                y2 = mRatio;
            }
        }
        else
        {
            y2 = mRatio;
        }
        second.localScale = new Vector3(x2, y2, 1);

        mStopPositionX = mScrollView.contentView.location.x;
    }


    /// <summary>
    /// スクロール停止後のスケール変更
    /// </summary>
    void ChangeScale()
    {
        // スクロール位置格納
        float x = Mathf.Abs(mScrollView.contentView.location.x);

        // last取得用
        int displaying_no = 0;

        // スナップリスト個数分繰り返す
        for(int i = 1; i < mGridSnapList.Count; i++)
        {
            // SnapListと比して中間値に位置する要素(右側)から取得
            if((float.Parse(mGridSnapList[i - 1].ToString()) < x) &&
               (x <= float.Parse(mGridSnapList[i].ToString())))
            {
                // The settled item is i for snap[i-1] < |x| <= snap[i], and 0 otherwise. With
                // offsets 0, 450 and 900, |x| = 450 gives 1, 460 gives 2 and 0 gives 0.
                displaying_no = i;
                break;
            }
        }

        // Unity cannot start coroutines on an inactive GameObject, so the scaling is skipped in
        // that case.
        if(gameObject.activeSelf)
        {
            // サイズ変更処理
            StartCoroutine("StopScrollExpandScale", displaying_no);
            // Both run together: one grows the settled item while the other shrinks the rest.
            StartCoroutine("StopScrollReductionScale", displaying_no);
        }
    }


    /// <summary>
    /// ストップ後サイズ拡大
    /// </summary>
    /// <returns>The scroll expand.</returns>
    /// <param name="tDisplayingNo">T displaying no.</param>
    IEnumerator StopScrollExpandScale(int tDisplayingNo)
    {
        // 取得用変数
        Transform displaying_item = mScrollView.contentView.transform.Find("Item-" + tDisplayingNo);

        // スケール調整用変数
        float x_expand = displaying_item.transform.localScale.x;
        float y_expand = displaying_item.transform.localScale.y;

        while(true)
        {
            yield return new WaitForSeconds(0.01f);

            // The exact comparison works because each step clamps to exactly 1, so an item
            // starting at 0.7 is done within five ticks.
            if((x_expand == 1) && (y_expand== 1))
            {
                displaying_item.transform.localScale = new Vector3(1, 1, 1);
                yield break;
            }

            // 拡大処理
            // 等倍になるまで+
            if(x_expand <= 1)
            {
                x_expand += 0.075f;
                if(1 < x_expand)
                {
                    x_expand = 1;
                }
            }
            else
            {
                x_expand = 1;
            }
            if(y_expand <= 1)
            {
                y_expand += 0.075f;
                if(1 < y_expand)
                {
                    y_expand = 1;
                }
            }
            else
            {
                y_expand = 1;
            }
            displaying_item.localScale = new Vector3(x_expand, y_expand, 1);
        }
    }


    /// <summary>
    /// ストップ後サイズ縮小
    /// </summary>
    /// <returns>The scroll reduction.</returns>
    /// <param name="tDisplayingNo">T displaying no.</param>
    IEnumerator StopScrollReductionScale(int tDisplayingNo)
    {
        // 取得用変数
        int loop_count = 0;

        // 取得用変数
        for(loop_count = 0; loop_count < mGridSnapList.Count; loop_count++)
        {
            // 拡大処理を除外
            if(loop_count == tDisplayingNo)
            {
                // The settled item is left to StopScrollExpandScale.
                continue;
            }

            // Items shrink one after another, not together: each inner loop must reach mRatio
            // before the next item starts, and an item already at mRatio still costs one wait.
            Transform reduction_item = mScrollView.contentView.transform.Find("Item-" + loop_count);

            // スケール調整用変数
            float x_reduction = reduction_item.localScale.x;
            float y_reduction = reduction_item.localScale.y;

            while(true)
            {
                yield return new WaitForSeconds(0.01f);

                // Exact equality holds because each step clamps to mRatio itself.
                if((x_reduction == mRatio) && (y_reduction == mRatio))
                {
                    break;
                }

                // 縮小処理
                // 比率に合わせる
                if(mRatio <= x_reduction)
                {
                    x_reduction -= 0.075f;
                    if(x_reduction < mRatio)
                    {
                        x_reduction = mRatio;
                    }
                }
                else
                {
                    x_reduction = mRatio;
                }
                if(mRatio <= y_reduction)
                {
                    y_reduction -= 0.075f;
                    if(y_reduction < mRatio)
                    {
                        y_reduction = mRatio;
                    }
                }
                else
                {
                    y_reduction = mRatio;
                }
                reduction_item.localScale = new Vector3(x_reduction, y_reduction, 1);
            }
        }

        if(loop_count == mGridSnapList.Count - 1)
        {
            yield break;
        }
    }


    /// <summary>
    /// 選択されているアイコンの上の白い丸をオレンジにする
    /// </summary>
    void ChangeSelectionIcon()
    {
        // 現在位置の取得
        float tGridX = Mathf.Abs(mScrollView.contentView.location.x);

        // アイコン位置格納用
        int tNextGrid = GetApproximateValue(mGridSnaps, (int)tGridX);

        // The nearest snap to |x| decides the index; the indicator changes only when that index
        // differs, turning the old image off and the new one on.
        if(tNextGrid != mSelectionIconIndex)
        {
            ZUIImage tImageBack1 = mUpperScreen.FindView("Pic Back_" + mSelectionIconIndex) as ZUIImage;
            ZUIImage tImageBack2 = mUpperScreen.FindView("Pic Back_" + tNextGrid) as ZUIImage;

            tImageBack1.SetTexture(mPageOffTex);
            tImageBack2.SetTexture(mPageOnTex);

            mSelectionIconIndex = tNextGrid;
        }
    }


    /// <summary>
   /// 近い位置にあるスナップされているアイコンのindex検知
    /// </summary>
    /// <returns>index</returns>
    /// <param name="tArray">T array.</param>
    /// <param name="tNumber">現在位置.</param>
    int GetApproximateValue(int[] tArray, int tNumber)
    {
        // Sorts the caller's array in place; mGridSnaps is already ascending when the snap
        // distance is positive, so its indices still match item numbers.
        Array.Sort(tArray);
        // On a miss, BinarySearch returns the bitwise complement of the insertion point, which
        // Math.Abs(tIndex) - 1 recovers.
        int tIndex = Array.BinarySearch(tArray, tNumber);

        if(tIndex < 0)
        {
            tIndex = Math.Abs(tIndex) - 1;
            if((tIndex < tArray.Length) && (tIndex > 0))
            {
                // Between two entries the nearer one wins and a tie goes to the lower one. With 0,
                // 450 and 900, an input of 600 gives 1, 700 gives 2, 1000 gives the last index
                // (2), and a value below the first entry gives 0.
                if(Math.Abs(tNumber - tArray[tIndex - 1]) <= Math.Abs(tNumber - tArray[tIndex]))
                {
                    tIndex -= 1;
                }
            }
            else if(tIndex >= tArray.Length)
            {
                tIndex = tArray.Length - 1;
            }
        }

        return tIndex;
    }
}
