/*
 * Flies one projectile from a monster toward a target and applies its hit. Create builds a root
 * view at the shot point, a translate view under it for rotation, and a figure view with the
 * pooled sprite animation. It also stores the start and target points and snapshots the living
 * opposing units, including any fortress, into mEnemyUnitList. Action, called once per frame,
 * moves the shot by linear or parabolic easing, then ends it below a ground limit, on a hit one
 * call after contact, or past the fortress. After that it returns true until the fade-out
 * coroutine sets its flag, then false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_LongAttack
{
    private const float mParabolaTime = 20f;						//!飛ぶ時間
    private const float mGravity = 10.8f;                           //!重力
    /// <summary>
    /// Time step: gravity times mDt is the fall added to the y speed on each parabola call.
    /// </summary>
    private const float mDt = 0.05f;                                //!刻みを設定する定数
    private const float mAngle = -45f;                              //!射出角度
    /// <summary>
    /// Scales the shooter's longAttack_speed into the per-call lerp step.
    /// </summary>
    private const float mLerpFactorAdjust = 0.015f;

    protected PN_Battle mOwner;
    protected ZUIView rootView;                                     //!表示のルートになるビュー	
    protected ZUIView figureView;                                   //!メインのビュー
    protected ZUIView translateView;                                //!移動や回転をかける Tween 用のビュー
    public PN_UnitMonster mUnitMonster;								//!発生元
    public PN_UnitMovable mUnitTarget;                              //!向かう対象	
    protected PN_UnitMovable mCollisionTargetUnit;                  //!当たったユニット

    public float mDamage;											//!ダメージ
    public bool mCriticalFlg;										//!クリティカルフラグ 	
    public bool mKnockbackFlg;										//!ノックバックフラグ

    /// <summary>
    /// Counted up only by the linear easing.
    /// </summary>
    private int mTimer;												//!毎フレーム1ずつ足される
    private float mMoveX;											//!移動量 x
    private float mMoveY;											//!移動量 y
    private float mMoveXOld;                                        //!移動量 x 旧
    private float mMoveYOld;                                        //!移動量 y 旧
    /// <summary>
    /// Set on the call that first finds a hit; damage is applied on the following call.
    /// </summary>
    private bool mDelay;											//!ディレイ

    private bool mIsAttackFinished;                                 //!攻撃完了フラグ
    private bool mIsFadeOutFinished;                                //!フェードアウト完了フラグ

    private Vector2 mLinearTargetVector = new Vector2();            //!目標の方向を正規化したベクトル
    private bool mTargetFlying;                                     //!空中ターゲットかどうか
    /// <summary>
    /// The shooter's rect yMin minus 800. Once the shot's y drops below it, the shot ends with no
    /// damage.
    /// </summary>
    private float mMinGroundPos;	                                //!砂煙Minポジション
    private float mLerpFactor;                                      //!ターゲットまでの補間の基準
    /// <summary>
    /// Length of the first aim; the linear easing reuses it for every following segment.
    /// </summary>
    private float mInitiaDistance;                                  //!発射体とターゲットの距離
    private Vector2 mBeginLocator = Vector2.zero;
    private Vector2 mTargetLocator = Vector2.zero;
    /// <summary>
    /// Filled once in Create, so units that appear later can never be hit by this shot.
    /// </summary>
    public List<PN_UnitMovable> mEnemyUnitList = new List<PN_UnitMovable>();
    private PN_UnitFortress mFortressUnit;
    /// <summary>
    /// Position before the latest move; together with the current position it forms the segment
    /// tested for hits.
    /// </summary>
    private Vector2 mPrevPos = new Vector2();		         //衝突チェック用	
    //! 生成
    public void Create(PN_Battle tOwner, ZUIView tBG, PN_UnitMonster tUnitMonster, PN_UnitMovable tUnitTarget)
    {
        mOwner = tOwner;
        mUnitMonster = tUnitMonster;
        mUnitTarget = tUnitTarget;
        rootView = tBG.AddView<ZUIView>("LongAttack");
        rootView.AlignmentCenterTop();
        rootView.AnchorCenter();
        rootView.SetCenter(0.5f, 0.5f);
        rootView.SetSize(96f, 96f);
        rootView.SetScale(1f, 1f, 0.1f);
        rootView.SetLocation(tUnitMonster.GetShotPosition(true).x, tUnitMonster.GetShotPosition(true).y);
        // The depth is set 0.1 below the shooter's root depth value.
        rootView.depth = tUnitMonster.rootView.depth - 0.1f;
        translateView = rootView.AddView<ZUIView>("Translate");
        translateView.AlignmentCenter();
        translateView.AnchorCenter();
        translateView.SetSize(1f, 1f);
        translateView.SetCenter(0.5f, 0.5f);
        translateView.SetScale(1f, 1f, 0.01f);
        translateView.SetLocation(0f, 0f);
        translateView.depth = 0f;
        figureView = translateView.AddView<ZUIView>("Figure");
        figureView.AlignmentCenter();
        figureView.AnchorCenter();
        figureView.SetCenter(0.5f, 0.5f);
        figureView.SetScale(1f, 1f, 0.1f);
        figureView.depth = 0f;
        SsSprite tSsSprite = figureView.gameObject.AddComponent<SsSprite>();
        tSsSprite.hFlip = mUnitMonster.GetFigureSign(); //攻撃側の向きによって発射体の向きを調整する

        //  	- 9000 : '矢';
        //		- 9001 : '砲';
        //		- 9002 : '魔';
        //		- 9003 : '光';
        //		- 9004 : '水';
        //		- 9005 : '風';
        //		- 9006 : '土';
        int longattack_sprite = mUnitMonster.monster.longattack_sprite;
        // If the pool has no animation for this sprite id, the sprite is left without one.
        if (tUnitMonster.site == (int)GameSys.Game.site._ENEMY)
        {
            if (mOwner.mLongAttackEffectPool.ContainsKey(longattack_sprite))
            {
                SsAnimation m_ssaniamtion = mOwner.mLongAttackEffectPool[longattack_sprite];
                tSsSprite.Animation = m_ssaniamtion;
                tSsSprite.PlayAtStart = false;
                tSsSprite.PlayCount = 0;
                tSsSprite.Play();
            }
        }
        else
        {
            if (mOwner.mLongAttackEffectPool.ContainsKey(longattack_sprite))
            {
                SsAnimation m_ssaniamtion = mOwner.mLongAttackEffectPool[longattack_sprite];
                tSsSprite.Animation = m_ssaniamtion;
                tSsSprite.PlayAtStart = false;
                tSsSprite.PlayCount = 0;
                tSsSprite.Play();
            }
        }
        mTimer = 0;
        mLerpFactor = 0;
        // ターゲットまでの距離取得をして正規化
        mBeginLocator = mUnitMonster.GetShotPosition(true);
        // The aim runs from the shot point to the target's collision center. Its length is kept
        // and the vector is normalized for later segments.
        mTargetLocator = mUnitTarget.GetCollisionCenter();
        mLinearTargetVector = mTargetLocator - mBeginLocator;
        mInitiaDistance = mLinearTargetVector.magnitude;
        mLinearTargetVector.Normalize();

        AddEnemyUnit();
        // With a fortress among the enemies, only the target x moves to its center, and only for
        // the first linear segment. Later segments are rebuilt from the stored direction and
        // length.
        mFortressUnit = GetTargetFortress();
        if (mFortressUnit != null)
        {
            mTargetLocator.x = mFortressUnit.GetCollisionCenter().x;
        }

        if ((mUnitTarget as PN_UnitMonster) != null)
        {
            PN_UnitMonster tTargetMonster = (PN_UnitMonster)mUnitTarget;
            PN_M_MonsterData tMonster = tTargetMonster.monster.master;
            // battle_type 3 marks a flying target; targets that are not monsters stay non-flying.
            mTargetFlying = (tMonster.battle_type == 3) ? true : false;
        }

        if (mUnitMonster != null)
        {
            mMinGroundPos = mUnitMonster.GetCollisionRect().yMin - 800;
        }
    }
    /// <summary>
    /// Units count as opposed when their figure signs differ, so side is read from facing. Null on
    /// either side gives false.
    /// </summary>
    private bool IsEnemyUnit(PN_Unit tUnitA, PN_Unit tUnitB)
    {
        if (tUnitA == null || tUnitB == null)
        {
            return false;
        }
        bool tSideA = tUnitA.GetFigureSign();
        bool tSideB = tUnitB.GetFigureSign();
        if (tSideA == tSideB)
        {
            return false;
        }
        return true;
    }
    //! 敵要塞
    private PN_UnitFortress GetTargetFortress()
    {
        // Returns the first fortress in list order, or null when there is none.
        foreach (PN_UnitMovable tEnemyUnit in mEnemyUnitList)
        {
            if ((tEnemyUnit as PN_UnitFortress) == null)
            {
                continue;
            }
            return (PN_UnitFortress)tEnemyUnit;
        }
        return null;
    }
    /// <summary>
    /// Appends, without clearing, each living unit whose figure sign differs from the shooter's.
    /// </summary>
    private bool AddEnemyUnit()
    {
        if (mEnemyUnitList == null)
        {
            return false;
        }
        foreach (PN_Unit tUnit in mOwner.mUnitList)
        {
            if (tUnit == null)
            {
                continue;
            }
            if (!IsEnemyUnit(mUnitMonster, tUnit))
            {
                continue;
            }
            PN_UnitMovable tUnitMovable = (PN_UnitMovable)tUnit;
            if (tUnitMovable == null)
            {
                continue;
            }
            if (!tUnitMovable.IsAlive())
            {
                continue;
            }
            if ((tUnit as PN_UnitMovable) == null)
            {
                continue;
            }
            mEnemyUnitList.Add(tUnitMovable);
        }
        return true;
    }
    //! easing：線形の加速移動
    //! easing_sine_linearの機能を全部詰夫した感じ
    //! 加速度的に移動量を増やしていく仕組み
    private bool EaseLinearAccel()
    {
        //1.0以上でリセット
        if (mLerpFactor >= 1f)
        {
            // When the factor reaches 1, a new segment of the same direction and length starts
            // from the current spot, so the shot keeps flying straight past its aim point.
            mBeginLocator = rootView.location;
            mTargetLocator = mBeginLocator + (mLinearTargetVector * mInitiaDistance);
            mLerpFactor = 0;
        }

        // The position is set from the factor before the factor is raised, so the first call
        // leaves the shot at its start.
        float tMoveLocatorX = PN_CommonUtility.LeapAccel(mBeginLocator.x, mTargetLocator.x, mLerpFactor);
        float tMoveLocatorY = PN_CommonUtility.LeapAccel(mBeginLocator.y, mTargetLocator.y, mLerpFactor);

        /*
        ** NOTE:
        ** 射程限界の計算でRect.yが大きすぎるために飛翔する矢が高すぎるように調整
        ** 矢の発射位置＞＞コリジョン中心位置になっている
		*/
        if (mTargetFlying)
        {
            tMoveLocatorY = PN_CommonUtility.LeapAccel(mBeginLocator.y, mTargetLocator.y, mLerpFactor);
        }
        mMoveXOld = rootView.location.x;
        mMoveYOld = rootView.location.y;
        mPrevPos.x = mMoveXOld;
        mPrevPos.y = mMoveYOld;
        rootView.SetLocation(tMoveLocatorX, tMoveLocatorY);


        // The step is longAttack_speed times 0.015 times segment length/450, clamped to 0.03–0.1.
        // Speed 10 over 450 gives 0.15, clamped to 0.1, so a segment takes about 10 calls.
        float directionFactor = Mathf.Sqrt((mTargetLocator - mBeginLocator).SqrMagnitude()) / 450f;
        //!さらにスキルで加速
        float factor = mUnitMonster.monster.longAttack_speed * mLerpFactorAdjust * directionFactor;
        factor = Mathf.Clamp(factor, 0.03f, 0.1f);
        mLerpFactor += factor;
        mLerpFactor = Mathf.Clamp(mLerpFactor, 0.0f, 1.0f);

        //!回転関係
        //! 2点の座標から直線の傾斜角度を求める
        float r = Mathf.Atan2(rootView.location.y - mMoveYOld, rootView.location.x - mMoveXOld);
        //! 現在の角度を求める
        float arc = r * Mathf.Rad2Deg;
        // The shot is turned to face the direction from its last position to its new one.
        translateView.SetRotation(-arc);
        mTimer++;

        return true;
    }
    //! easing：放物線の加速移動
    private bool EaseParabolaAccel()
    {
        // On the first call, detected by both speeds being 0, a constant x speed and a starting y
        // speed are worked out. Each call then adds gravity times mDt (1.49) to the y speed and
        // moves the root by both speeds.
        float tGravity = 29.8f; 	// 重力
        float l = 0;        //y軸の移動量算出用
        float k = 0;		//x軸方向の移動量

        //★初回のみ移動量を算出する★
        if (mMoveX == 0 && mMoveY == 0)
        {
            //!発射ターゲットの位置
            Vector2 tTargetCenter = mUnitTarget.GetCollisionCenter();
            Debug.Log("tTargetCenter = " + tTargetCenter.x + " y = " + tTargetCenter.y);

            //!発射位置
            Vector2 tBeginPos = mUnitMonster.GetShotPosition(true);

            //!補正用
            tTargetCenter.x += 50f;
            // The aim point is shifted 50 on each axis before the arc is solved.
            tTargetCenter.y -= 50f;

            // 目的地までのベクトル！
            k = tTargetCenter.x - tBeginPos.x;
            float h = tTargetCenter.y - tBeginPos.y;

            //!ぶれ幅
            float tAngle = 53f;
            // The launch angle is 53 degrees, negated when the shooter's figure sign is true.
            if (mUnitMonster.GetFigureSign())
            {
                tAngle = -53f;
            }
            float tTargetAngle = Mathf.Atan2(h, k);

            // sin cosを使って２つベクトルを求める
            float radian = tAngle * Mathf.PI / 180f;

            // ゼロ除算防止(ありえないでしょうけど)
            if (radian == 0)
            {
                return false;
            }

            // 距離求める(速度 × 時間)
            float wDis = tGravity * mDt;
            if (wDis == 0)
            {
                return false;
            }

            // The flight time is worked out for the launch angle that mMoveY uses below (radian,
            // already in radians), so the arc passes through the target point. Abs keeps the square
            // root real for any sign.
            l = -(2f * k) * Mathf.Sin(radian) / (Mathf.Cos(radian) * tGravity * mDt) + (2f * h) / (tGravity * mDt);
            l = Mathf.Sqrt(Mathf.Abs(l));

            // l serves as the number of calls; the x distance k is spread evenly over it, and an x
            // speed of 1 is used when l is 0.
            if (l != 0)
            {
                mMoveX = k / l;
            }
            else
            {
                mMoveX = 1;
            }

            // sinValue holds the cosine and cosValue the sine, so mMoveY starts at mMoveX times
            // the tangent of the angle: mMoveX 10 at 53 degrees gives about 13.3.
            float sinValue = Mathf.Cos(radian);
            float cosValue = Mathf.Sin(radian);

            // 転移値y = (転移値x / cos) * sin
            mMoveY = (mMoveX / sinValue) * cosValue;
        }

        mPrevPos.x = rootView.location.x;
        mPrevPos.y = rootView.location.y;
        //! 上から落とす
        mMoveY += tGravity * mDt;
        rootView.Move(mMoveX, mMoveY);

        //!回転関係
        //! 2点の座標から直線の傾斜角度を求める
        float r = Mathf.Atan2(rootView.location.y - mMoveYOld, rootView.location.x - mMoveXOld);

        //! 現在の角度を求める
        float arc = r * Mathf.Rad2Deg;
        // mMoveXOld and mMoveYOld are written only after this, so the angle runs from the previous
        // call's end position. On the first call they are still 0.
        translateView.SetRotation(-arc);

        mMoveXOld = rootView.location.x;
        mMoveYOld = rootView.location.y;

        return true;
    }
    //! アクション
    public bool Action()
    {
        // Returns true while the shot flies or fades, and false once the fade-out flag is set.
        if (mIsAttackFinished == true)
        {
            return !mIsFadeOutFinished;
        }

        if (mUnitMonster.monster.longAttack_kind == (int)PN_BattleDefine.eLongAttackKind.LINEAR_ACCEL)
        {
            EaseLinearAccel();
        }
        else if (mUnitMonster.monster.longAttack_kind == (int)PN_BattleDefine.eLongAttackKind.PARABOLA_ACCEL)
        {
            EaseParabolaAccel();
        }

        // The ground check comes first, so a shot that drops below the limit ends even on its
        // damage call. checkCollision runs on every call because & does not short-circuit, and on
        // the damage call it can switch mCollisionTargetUnit to another unit it now crosses.
        if (rootView.location.y < mMinGroundPos)
        {
            mIsAttackFinished = true;
            rootView.StartCoroutine(IE_FadeOut());
            return true;
        }
        else if (checkCollision() == false & mDelay == false)
        {
            // Reached only when nothing was hit on this call and no hit is pending.
            if (IsForceFinish())
            {
                mIsAttackFinished = true;
                rootView.StartCoroutine(IE_FadeOut());
            }
            return true;
        }
        else if (mDelay == false)
        {
            // First contact only arms the delay; the shot still moves once more before damage is
            // applied.
            mDelay = true;
        }
        else
        {
            if (mCollisionTargetUnit != null)
            {
                mUnitMonster.PlayHitSe(mCollisionTargetUnit, mCriticalFlg);
            }
            if (mCollisionTargetUnit != null)
            {
                if ((mUnitTarget as PN_UnitMonster) != null)
                {
                    PN_UnitMonster tTargetMonster = (PN_UnitMonster)mUnitTarget;
                    // The flight damage factor depends on whether the original target mUnitTarget
                    // is a flight-type monster, not on the unit actually hit.
                    if (tTargetMonster.monster.battleType == (int)GameSys.Unit.unitType.__FLIGHT)
                    {
                        mDamage *= PN_M_GameConfigData.GetParameter(eGameConfigType.LongattackToFlyEnemyDamagePercent);
                    }
                }
                // A critical shows the critical hit effect; otherwise the shooter's own hit effect
                // kind is used.
                mCollisionTargetUnit.ReceiveDamage(mUnitMonster, mDamage, mCriticalFlg ? ((int)GameSys.Unit.hitEffect.__CRITICAL) : mUnitMonster.GetHitEffectKind(), mKnockbackFlg, 0);
            }
            // The shot finishes after this call even when no unit was stored.
            mIsAttackFinished = true;
            rootView.StartCoroutine(IE_FadeOut());
            return true;
        }
        return true;
    }
    //!要塞突破していたら次のモンスターにわたす
    private bool IsForceFinish()
    {
        // Without a fortress in the list this returns true, so Action ends the shot on the first
        // call with no hit.
        if (mFortressUnit == null)
        {
            return true;
        }
        bool tSide = mUnitMonster.GetFigureSign();
        float atPos = rootView._x;
        float tFortCenter = mFortressUnit.GetCollisionCenterX();

        // A shooter whose figure sign is true finishes once the root x exceeds the fortress center
        // x; the other side finishes once the root x falls below it.
        if (tSide == true)
        //!サイド別でチェック
        {
            if (atPos > tFortCenter)
            {
                return true;
            }
        }
        else if (tSide == false && atPos < tFortCenter)
        {
            return true;
        }
        return false;
    }

    //! フェードアウト
    private IEnumerator IE_FadeOut()
    {
        //!エフェクト消滅
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        // Shrinks the root from scale 1 to 0 over 0.1 seconds, then sets the flag that makes
        // Action return false.
        tMotion.scale.enabled = true;
        tMotion.scale.start = new Vector2(1f, 1f);
        tMotion.scale.end = new Vector2(0f, 0f);
        tMotion.scale.duration = 0.1f;
        tMotion.scale.place = ZUIPlace.RelativeAndReplace;
        rootView.transition.Play(tMotion);
        yield return new WaitForSeconds(tMotion.scale.duration);
        mIsFadeOutFinished = true;
    }

    //! チェック：当たり判定
    private bool checkCollision()
    {
        // Dead units and invisible fortresses are skipped. The first unit in list order whose rect
        // the segment from mPrevPos to the current position crosses becomes mCollisionTargetUnit.
        foreach (PN_UnitMovable tEnemyUnit in mEnemyUnitList)
        {
            if (tEnemyUnit == null)
            {
                continue;
            }
            if (!tEnemyUnit.IsAlive())
            {
                continue;
            }
            if ((tEnemyUnit as PN_UnitFortress) != null)
            {
                PN_UnitFortress tFortress = (PN_UnitFortress)tEnemyUnit;
                if (tFortress.mInvisibleFlg)
                {
                    continue;
                }
            }
            //!当たり判定(※位置は、prevPos = 前回 -> rollPos = 現在)
            Vector2 tRootPos = rootView.location;    //!ビューのルート位置 
            bool tIntersection = tEnemyUnit.IsIntersectionLineToRect(tRootPos, mPrevPos);
            if (tIntersection != true)
            {
                continue;
            }
            mCollisionTargetUnit = tEnemyUnit;	//!当たったユニットを保存
            return true;

        }
        return false;
    }

    //! 衝突相手確認
    public float GetCollisionFrontX()
    {
        return rootView.location.x;
    }

    //! 破棄
    public void Destroy()
    {
        // Removes the root view, under which the translate and figure views were added.
        rootView.Destroy();
    }
}
