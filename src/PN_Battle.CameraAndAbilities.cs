/*
 * Runs the battle's camera, UI callbacks and ability setup. Each frame DynamicCameraUpdate moves a
 * state machine through mDynamicCameraState: 0 picks a target, 1 follows the player's front
 * monster, 2 follows the enemy's front monster, and 3 eases the camera to a far target. All of
 * these states read and write the shared mLocationMoveX and mScaleMove, clamped to
 * GetLocationLimit. SetStopDynamicCamera can hold this machine for a number of frames or turn it
 * off. SetupSpecialAbility resets every multiplier in specialAbilityFactor to neutral and then
 * applies the castle abilities and the fortress abilities on top.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameSys;
using UnityEngine;

public partial class PN_Battle
{
    /// <summary>
    /// Pans the camera from tFrom to tTo over 0.5 s of scaled time. The first frame draws at tFrom,
    /// and the last pass sets tTo exactly, so the Lerp never leaves the camera short of its target.
    /// </summary>
    private System.Collections.IEnumerator IE_MoveCameraByTutorial(float tFrom, float tTo)
    {
        float tElapsedTime = 0f;
        float tTime = 0.5f;
        while (true) {
            if (tElapsedTime >= tTime) {
                mLocationMoveX = tTo;
                UpdateBackground ();
                break;
            }
            mLocationMoveX = Mathf.Lerp(tFrom, tTo, tElapsedTime / tTime);
            UpdateBackground ();
            yield return null;
            tElapsedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts the tutorial pan on mRoot, from home position 1 to home position 0.
    /// </summary>
    public void MoveCameraToPlayerTower()
    {
        mRoot.StartCoroutine(IE_MoveCameraByTutorial(GetHomePosition(1), GetHomePosition(0)));
    }

    private void RefreshUI()
    {
        // The time limit is cast to int, so fractional seconds are dropped for display.
        mUI_PauseAndTime.Refresh((int)limitTime);
        mUI_FlareSoulLevel.Refresh();
        mUI_FlareSoulGauge.Refresh();
        mUI_UnitProducerFrame.Refresh();
    }

    /// <summary>
    /// Plays the level-up sound, then raises the player's flare soul level. The level is compared
    /// after the gain, so the max-level voice plays on the press that reaches the cap.
    /// </summary>
    private void OnUI_FlareSoulLevel()
    {
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Seoul_lv_flare_up);
        player[0].GainFlareSoulLevel();
        if(player[0].flareSoulLevel == player[0].flareSoulLevelMax) {
            PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Max_level);
        } else {
            PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Level_up);
        }
    }

    /// <summary>
    /// Summons player unit tIndex. The cooldown is always set, but flare soul is only spent once
    /// the tutorial status is 3 or more, so summons in earlier tutorial steps cost nothing.
    /// </summary>
    private void OnUI_UnitProducer(int tIndex)
    {
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Ally_summons);
        player[0].SetCoolDownTime(tIndex, 1.0f);
        if ((int)PN_TutorialManager.Instance.currentStatus >= 3) {
            this.player[0].UseFlareSoulByProduceMonster(tIndex, 1.0f);
        }
        GenerateUnit(0, tIndex);
    }

    /// <summary>
    /// Charges the battle skill gauge by skillPowerGain each call, but only while skillState is 0.
    /// For example, with max 100, now 99.5 and gain 1, the value is clamped to 100. The UI receives
    /// truncated ints.
    /// </summary>
    private void UpdateBattleSkill()
    {
        if (skillState != 0) {
            return;
        }
        skillPowerNow += skillPowerGain;
        if (skillPowerNow > skillPowerMax) {
            skillPowerNow = skillPowerMax;
        }
        mUI_BattleSkill.Update((int)skillPowerNow, (int)skillPowerMax);
    }

    /// <summary>
    /// Sets the pause flag and freezes animations before the window opens. The wait screen is made
    /// lazily, only once, and reused on later pauses. The close, give-up and restart delegates are
    /// attached after Create.
    /// </summary>
    private void OnUI_Pause()
    {
        pause = true;
        PauseAllAnimation();
        PN_UI_PauseWindow pnUI_PauseWindow = new PN_UI_PauseWindow();
        pnUI_PauseWindow.Create(mRoot, -650f, pauseAtlas);
        if (mWaitScreen == null) {
            mWaitScreen = CreateWaitScreen(1426063360u);
        }
        pnUI_PauseWindow.closeDelegate = PauseCloseDelegate; 
        pnUI_PauseWindow.giveupDelegate = PauseGiveupDelegate; 
        pnUI_PauseWindow.restartDelegate = PauseRestartDelegate; 
    }

    /// <summary>
    /// Waits one frame and then ends.
    /// </summary>
    public System.Collections.IEnumerator BattleSkillAppearCamera()
    {
        yield return null;
    }

    /// <summary>
    /// Resetting skillPowerNow to 0 lets UpdateBattleSkill start recharging from empty. The skill
    /// itself runs on fortress 0, the player side.
    /// </summary>
    public void ExecuteSkill()
    {
        mRoot.StartCoroutine(BattleSkillAppearCamera());
        skillPowerNow = 0f;
        mUnitFortress [0].ExecSkill(this);
    }

    public void PopupTreasure(float x, float y, int t)
    {
    }

    /// <summary>
    /// Builds a full-screen overlay the size of mPlayScreen, at depth -520, tinted with the given
    /// packed color. Interaction is enabled and throwToParent is false, so touches stop at this
    /// overlay instead of reaching the views behind it.
    /// </summary>
    private ZUIImage CreateWaitScreen(uint tColor)
    {
        ZUIImage tWaitScreen = this.mRoot.AddView<ZUIImage>("WaitScreen");
        tWaitScreen.AlignmentCenter();
        tWaitScreen.AnchorCenter();
        tWaitScreen.SetSize(this.mPlayScreen.GetSize());
        tWaitScreen.SetColor(tColor);
        tWaitScreen.depth = -520f;
        tWaitScreen.interaction.enabled = true;
        tWaitScreen.interaction.throwToParent = false;
        return tWaitScreen;
    }

    private void PlayBattleBGM()
    {
        // Only the last wave in mWaveList counts as the boss wave. Every earlier wave takes the
        // early-return branch.
        bool tIsBoss = mWaveNumber < mWaveList.Length - 1 ? false : true;
        int tBGM;
        if (tIsBoss == false) {
            // On normal waves the BGM starts only if nothing is playing yet (mCurrentBGM < 0). A
            // negative mBGM means no track, so the call is skipped.
            if (mCurrentBGM < 0) {
                this.mCurrentBGM = this.mBGM;
                if (this.mCurrentBGM >= 0) {
                    PN_SoundADX.PlayBGM(this.mCurrentBGM, true, false);
                }
            }
            return;
        }
        tBGM = -1;
        if (mWaveNumber == 0) {
            tBGM = this.mBGM;
        }
        // The boss track is used only when one is configured and the boss has appeared. Otherwise
        // the stage's normal track plays, and it stays on until the boss appears.
        if (this.mBGM_Boss >= 0 && mBossAppearFlg) {
            tBGM = this.mBGM_Boss;
        } else {
            tBGM = this.mBGM;
        }
        // The track is switched only when it changes. The old one is stopped first, so repeated
        // calls in the same state do nothing.
        if (this.mCurrentBGM != tBGM) {
            if (mCurrentBGM >= 0) {
                PN_SoundADX.StopBGM();
            }
            mCurrentBGM = tBGM;
            if (mCurrentBGM >= 0) {
                PN_SoundADX.PlayBGM(mCurrentBGM, true);
            }
        }
    }

    /// <summary>
    /// Same search as the two-argument overload, with units in any state counted.
    /// </summary>
    public PN_UnitMovable GetNearestUnit(bool tIsEnemy)
    {
        return GetNearestUnit(tIsEnemy, false);
    }

    /// <summary>
    /// Despite the name, this returns the monster with the smallest rootView x among those on the
    /// requested side. Only units whose exact type is PN_UnitMonster are considered; subclasses
    /// fail the GetType check. Because the comparison uses &gt;=, a tie goes to the later unit in
    /// mUnitList. With no match the result is null.
    /// </summary>
    public PN_UnitMovable GetNearestUnit(bool tIsEnemy, bool tNoAppear)
    {
        PN_UnitMovable result = null;
        foreach (PN_UnitMovable current in mUnitList) {
            if (current.GetType() != typeof(PN_UnitMonster) || tIsEnemy != current.isEnemy) {
                continue;
            }
            if (result == null) {
                result = current;
            }
            // With tNoAppear, units in state 0 or below and units in the rolling attack state are
            // skipped. If such a unit was just taken as the first candidate, the candidate is
            // cleared so the next valid unit can take its place.
            if (tNoAppear) {
                if (current.mUnitState <= 0 || current.mUnitState == PN_Unit.STATE_ROLLING_ATTACK) {
                    if (result == current) {
                        result = null;
                    }
                    continue;
                }
            }
            if (result.rootView.location.x >= current.rootView.location.x) {
                result = current;
            }
        }
        return result;
    }

    /// <summary>
    /// A negative tSecond sets -1, which turns the dynamic camera off until this value is changed
    /// again. Any other value is converted to frames and only ever extends the current hold. For
    /// example, 15 s at a frameRate of 30 gives 450 frames, which replaces a remaining 200 but not
    /// a remaining 600.
    /// </summary>
    protected void SetStopDynamicCamera(int tSecond)
    {
        if (tSecond < 0) {
            mDynamicCameraStopTime = -1;
            return;
        }
        int tStopFrames = tSecond * (int)frameRate;
        if (tStopFrames > mDynamicCameraStopTime) {
            mDynamicCameraStopTime = tStopFrames;
        }
    }

    public void DynamicCameraUpdate()
    {
        // -1 means the dynamic camera is off. A positive count is a hold: the camera stays put and
        // counts down, and on reaching 0 it returns to state 0 so a new target is chosen next
        // frame.
        if (mDynamicCameraStopTime < 0) {
            return;
        }
        if (mDynamicCameraStopTime > 0) {
            mDynamicCameraStopTime--;
            if (mDynamicCameraStopTime == 0) {
                mDynamicCameraState = 0;
            }
            return;
        }
        // Target priority in state 0: player front on screen (1), then enemy front on screen (2),
        // then a jump to an off-screen player front, then a jump to an off-screen enemy front.
        // These blocks are not chained with else, so a state chosen here is acted on in the same
        // frame.
        if (mDynamicCameraState == 0) {
            float tDx = 0f;
            int tPlayerCheck = DynamicCameraCheckPlayer(ref tDx);
            float tDx2 = 0f;
            int tEnemyCheck = DynamicCameraCheckEnemy(ref tDx2);
            if (tPlayerCheck == 1) {
                mDynamicCameraState = 1;
            } else if (tEnemyCheck == 2) {
                mDynamicCameraState = 2;
            } else if (tPlayerCheck == 3) {
                mDynamicCameraState = 3;
                mDynamicCameraLocationMoveX = tDx;
                // The start point of the jump is recorded and its timer reset, so
                // DynamicCameraJump eases from here.
                mLocationBaseX = mLocationMoveX;
                mDynamicCameraRestorationTime = 0;
            } else if (tEnemyCheck == 3) {
                mDynamicCameraState = 3;
                mDynamicCameraLocationMoveX = tDx2;
                mLocationBaseX = mLocationMoveX;
                mDynamicCameraRestorationTime = 0;
            }
        }
        if (mDynamicCameraState == 1) {
            mDynamicCameraState = DynamicCameraMovePlayer();
        } else if (mDynamicCameraState == 2) {
            // Even while following the enemy, an off-screen player front monster takes priority
            // and starts a jump toward it.
            float tDx3 = 0f;
            int tPlayerCheck = DynamicCameraCheckPlayer(ref tDx3);
            if (tPlayerCheck == 3) {
                mDynamicCameraState = 3;
                mDynamicCameraLocationMoveX = tDx3;
                mLocationBaseX = mLocationMoveX;
                mDynamicCameraRestorationTime = 0;
            } else {
                mDynamicCameraState = DynamicCameraMoveEnemy();
            }
        } else if (mDynamicCameraState == 3) {
            mDynamicCameraState = DynamicCameraJump();
        }
        // Runs every frame the camera is active, after any state changed the scale or the
        // location.
        CamScaleLimitCheck();
        UpdateBackground();
    }

    /// <summary>
    /// Holds the dynamic camera for the number of seconds in config entry 5, or 15 s if that entry
    /// is absent, then redraws the background. The value is truncated to int, and a negative value
    /// turns the camera off.
    /// </summary>
    private void UpdateBackgroundUser()
    {
        float parameter = 15f;
        if (PN_M_GameConfigData.list != null && PN_M_GameConfigData.list.Count > 5) {
            parameter = PN_M_GameConfigData.list[5].parameter;
        }
        SetStopDynamicCamera((int)parameter);
        UpdateBackground();
    }

    /// <summary>
    /// Returns 0 when there is no player front monster. It returns 1 when that monster is on screen
    /// (between 0 and the screen width). Otherwise it returns 3 and writes to rDx the absolute
    /// camera location that puts the monster at 60% of the screen width. For example, with width
    /// 1000 the keep line is 600; a monster at screen x 1300 and a location of 200 gives a target
    /// of 900, clamped to the location limits. If clamping leaves the target at the current
    /// location, it returns 0 because there is nowhere to jump.
    /// </summary>
    private int DynamicCameraCheckPlayer(ref float rDx)
    {
        PN_UnitMovable monsterScreenFrontPosition = GetMonsterScreenFrontPosition(0);
        if (monsterScreenFrontPosition == null) {
            return 0;
        }
        float screenLocationX = monsterScreenFrontPosition.GetScreenLocationX();
        float x = rootOfRoot.GetSize().x;
        float tKeepX = x * 0.6f;
        if (screenLocationX >= 0f && screenLocationX <= x) {
            return 1;
        }
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        float tOffsetX = screenLocationX - tKeepX;
        float tTargetX = mLocationMoveX + tOffsetX;
        if (tFrom > tTargetX) {
            tTargetX = tFrom;
        }
        if (tTo < tTargetX) {
            tTargetX = tTo;
        }
        if (tTargetX == mLocationMoveX) {
            return 0;
        }
        rDx = tTargetX;
        return 3;
    }

    /// <summary>
    /// Moves the camera for one frame while following the player front monster. In the zone between
    /// the 60% keep line and the right edge, the camera zooms in when the monster targets a
    /// fortress or boss or the camera is at its right limit. Otherwise it zooms out while the scale
    /// is above 0.67, and once fully zoomed out it pans 20% of the offset per frame (an offset of
    /// 100 moves 20).
    /// </summary>
    private int DynamicCameraMovePlayer()
    {
        PN_UnitMovable monsterScreenFrontPosition = GetMonsterScreenFrontPosition(0);
        if (monsterScreenFrontPosition == null) {
            return 0;
        }
        // The cast relies on GetMonsterScreenFrontPosition returning a PN_UnitMonster.
        PN_UnitMonster tFrontMonster = (PN_UnitMonster)monsterScreenFrontPosition;
        float screenLocationX = monsterScreenFrontPosition.GetScreenLocationX();
        float x = rootOfRoot.GetSize().x;
        float tKeepX = x * 0.6f;
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        if (screenLocationX >= tKeepX && screenLocationX <= x) {
            if (tFrontMonster.IsTargetAsFortressOrBoss( this.mUnitList ) || mLocationMoveX >= tTo) {
                DynamicCameraZoomInPlayer(monsterScreenFrontPosition, screenLocationX);
            } else if (mScaleMove > 0.67f) {
                DynamicCameraZoomOutPlayer(monsterScreenFrontPosition, screenLocationX);
            } else {
                float tOffsetX = screenLocationX - tKeepX;
                mLocationMoveX += tOffsetX * 0.2f;
                if (tFrom > mLocationMoveX) {
                    mLocationMoveX = tFrom;
                }
                if (tTo < mLocationMoveX) {
                    mLocationMoveX = tTo;
                }
            }
        } else if (screenLocationX >= 0f && screenLocationX < tKeepX) {
            // Left of the keep line, the camera only zooms in, under the same condition; otherwise
            // it stays put.
            if (tFrontMonster.IsTargetAsFortressOrBoss( this.mUnitList ) || mLocationMoveX >= tTo) {
                DynamicCameraZoomInPlayer(monsterScreenFrontPosition, screenLocationX);
            }
        } else if (screenLocationX < 0f || screenLocationX > x) {
            // Off screen, the state returns to 0 so the next frame can choose a jump.
            return 0;
        }
        return mDynamicCameraState;
    }

    /// <summary>
    /// Raises the scale by 0.004 per frame, up to 1. The location is shifted by offset × new / old
    /// − offset, so the point under the monster stays fixed while zooming. For example, an offset
    /// of 200 from center with scale going from 0.8 to 0.804 shifts the location by 1. The limits
    /// are fetched again because they depend on the scale, and the monster's screen x is read again
    /// before panning.
    /// </summary>
    private void DynamicCameraZoomInPlayer(PN_UnitMovable tMovable, float tMSX)
    {
        float x = rootOfRoot.GetSize().x;
        float tCenterX = x * 0.5f;
        float tKeepX = x * 0.6f;
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit( mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        bool tAtLimit = false;
        // The right-limit check uses the limits from before the zoom. If the camera was already
        // there, it is pinned to the new right limit instead of panning.
        if (mLocationMoveX >= tTo) {
            tAtLimit = true;
        }
        if (mScaleMove < 1f) {
            float tOldScale = mScaleMove;
            mScaleMove += 0.004f;
            if (mScaleMove > 1f) {
                mScaleMove = 1f;
            }
            // tMSX is refreshed here only when zooming happens; at scale 1 the caller's value is
            // used for the pan.
            tMSX = tMovable.GetScreenLocationX();
            float tOffsetX = tMSX - tCenterX;
            mLocationMoveX += tOffsetX * mScaleMove / tOldScale - tOffsetX;
            GetLocationLimit( mWaveNumber, mScaleMove, ref tFrom, ref tTo);
            if (tFrom > mLocationMoveX) {
                mLocationMoveX = tFrom;
            }
            if (tTo < mLocationMoveX) {
                mLocationMoveX = tTo;
            }
            tMSX = tMovable.GetScreenLocationX();
        }
        if (!tAtLimit) {
            float tOffsetX = tMSX - tKeepX;
            mLocationMoveX += tOffsetX * 0.2f;
            if (tFrom > mLocationMoveX) {
                mLocationMoveX = tFrom;
            }
            if (tTo < mLocationMoveX) {
                mLocationMoveX = tTo;
            }
        } else {
            mLocationMoveX = tTo;
        }
    }

    /// <summary>
    /// Lowers the scale by 0.002 per frame, down to 0.67, which is half the zoom-in rate. It keeps
    /// the monster's screen point anchored the same way as the zoom-in, then always pans 20% toward
    /// the 60% keep line within the limits for the new scale.
    /// </summary>
    private void DynamicCameraZoomOutPlayer(PN_UnitMovable tMovable, float tMSX)
    {
        float x = rootOfRoot.GetSize().x;
        float tCenterX = x * 0.5f;
        float tKeepX = x * 0.6f;
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        float tOldScale = mScaleMove;
        mScaleMove -= 0.002f;
        if (mScaleMove < 0.67f) {
            mScaleMove = 0.67f;
        }
        tMSX = tMovable.GetScreenLocationX();
        float tOffsetX = tMSX - tCenterX;
        mLocationMoveX += tOffsetX * mScaleMove / tOldScale - tOffsetX;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        if (tFrom > mLocationMoveX) {
            mLocationMoveX = tFrom;
        }
        if (tTo < mLocationMoveX) {
            mLocationMoveX = tTo;
        }
        tMSX = tMovable.GetScreenLocationX();
        tOffsetX = tMSX - tKeepX;
        mLocationMoveX += tOffsetX * 0.2f;
        if (tFrom > mLocationMoveX) {
            mLocationMoveX = tFrom;
        }
        if (tTo < mLocationMoveX) {
            mLocationMoveX = tTo;
        }
    }

    /// <summary>
    /// Mirror of DynamicCameraCheckPlayer for the enemy front monster (side 1). The keep line is at
    /// 40% of the width, and an on-screen monster returns 2 instead of 1.
    /// </summary>
    private int DynamicCameraCheckEnemy(ref float rDx)
    {
        PN_UnitMovable monsterScreenFrontPosition = GetMonsterScreenFrontPosition(1);
        if (monsterScreenFrontPosition == null) {
            return 0;
        }
        float screenLocationX = monsterScreenFrontPosition.GetScreenLocationX();
        float x = rootOfRoot.GetSize().x;
        float tKeepX = x * 0.4f;
        if (screenLocationX >= 0f && screenLocationX <= x) {
            return 2;
        }
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        float tOffsetX = screenLocationX - tKeepX;
        float tTargetX = mLocationMoveX + tOffsetX;
        if (tFrom > tTargetX) {
            tTargetX = tFrom;
        }
        if (tTo < tTargetX) {
            tTargetX = tTo;
        }
        if (tTargetX == mLocationMoveX) {
            return 0;
        }
        rDx = tTargetX;
        return 3;
    }

    /// <summary>
    /// Mirror of DynamicCameraMovePlayer for the enemy side. The active zone runs from the left
    /// edge to the 40% keep line, and the limit that triggers zoom-in is the left one (tFrom).
    /// </summary>
    private int DynamicCameraMoveEnemy()
    {
        PN_UnitMovable monsterScreenFrontPosition = GetMonsterScreenFrontPosition(1);
        if (monsterScreenFrontPosition == null) {
            return 0;
        }
        PN_UnitMonster tFrontMonster = (PN_UnitMonster)monsterScreenFrontPosition;
        float screenLocationX = monsterScreenFrontPosition.GetScreenLocationX();
        float x = rootOfRoot.GetSize().x;
        float tKeepX = x * 0.4f;
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        if (screenLocationX >= 0f && screenLocationX <= tKeepX) {
            if (tFrontMonster.IsTargetAsFortressOrBoss( this.mUnitList ) || mLocationMoveX <= tFrom) {
                DynamicCameraZoomInEnemy(monsterScreenFrontPosition, screenLocationX);
            } else if (mScaleMove > 0.67f) {
                DynamicCameraZoomOutEnemy(monsterScreenFrontPosition, screenLocationX);
            } else {
                float tOffsetX = screenLocationX - tKeepX;
                mLocationMoveX += tOffsetX * 0.2f;
                if (tFrom > mLocationMoveX) {
                    mLocationMoveX = tFrom;
                }
                if (tTo < mLocationMoveX) {
                    mLocationMoveX = tTo;
                }
            }
        } else if (screenLocationX > tKeepX && screenLocationX <= x) {
            if (tFrontMonster.IsTargetAsFortressOrBoss( this.mUnitList ) || mLocationMoveX <= tFrom) {
                DynamicCameraZoomInEnemy(monsterScreenFrontPosition, screenLocationX);
            }
        } else if (screenLocationX < 0f || screenLocationX > x) {
            return 0;
        }
        return mDynamicCameraState;
    }

    /// <summary>
    /// Mirror of DynamicCameraZoomInPlayer. It uses the 40% keep line, and when the camera started
    /// at the left limit it pins the location to tFrom.
    /// </summary>
    private void DynamicCameraZoomInEnemy(PN_UnitMovable tMovable, float tMSX)
    {
        float x = rootOfRoot.GetSize().x;
        float tCenterX = x * 0.5f;
        float tKeepX = x * 0.4f;
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        bool tAtLimit = false;
        if (mLocationMoveX <= tFrom) {
            tAtLimit = true;
        }
        if (mScaleMove < 1f) {
            float tOldScale = mScaleMove;
            mScaleMove += 0.004f;
            if (mScaleMove > 1f) {
                mScaleMove = 1f;
            }
            tMSX = tMovable.GetScreenLocationX();
            float tOffsetX = tMSX - tCenterX;
            mLocationMoveX += tOffsetX * mScaleMove / tOldScale - tOffsetX;
            GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
            if (tFrom > mLocationMoveX) {
                mLocationMoveX = tFrom;
            }
            if (tTo < mLocationMoveX) {
                mLocationMoveX = tTo;
            }
            tMSX = tMovable.GetScreenLocationX();
        }
        if (!tAtLimit) {
            float tOffsetX = tMSX - tKeepX;
            mLocationMoveX += tOffsetX * 0.2f;
            if (tFrom > mLocationMoveX) {
                mLocationMoveX = tFrom;
            }
            if (tTo < mLocationMoveX) {
                mLocationMoveX = tTo;
            }
        } else {
            mLocationMoveX = tFrom;
        }
    }

    /// <summary>
    /// Mirror of DynamicCameraZoomOutPlayer, panning toward the 40% keep line.
    /// </summary>
    private void DynamicCameraZoomOutEnemy(PN_UnitMovable tMovable, float tMSX)
    {
        float x = rootOfRoot.GetSize().x;
        float tCenterX = x * 0.5f;
        float tKeepX = x * 0.4f;
        float tFrom = 0f;
        float tTo = 0f;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        float tOldScale = mScaleMove;
        mScaleMove -= 0.002f;
        if (mScaleMove < 0.67f) {
            mScaleMove = 0.67f;
        }
        tMSX = tMovable.GetScreenLocationX();
        float tOffsetX = tMSX - tCenterX;
        mLocationMoveX += tOffsetX * mScaleMove / tOldScale - tOffsetX;
        GetLocationLimit(mWaveNumber, mScaleMove, ref tFrom, ref tTo);
        if (tFrom > mLocationMoveX) {
            mLocationMoveX = tFrom;
        }
        if (tTo < mLocationMoveX) {
            mLocationMoveX = tTo;
        }
        tMSX = tMovable.GetScreenLocationX();
        tOffsetX = tMSX - tKeepX;
        mLocationMoveX += tOffsetX * 0.2f;
        if (tFrom > mLocationMoveX) {
            mLocationMoveX = tFrom;
        }
        if (tTo < mLocationMoveX) {
            mLocationMoveX = tTo;
        }
    }

    /// <summary>
    /// Eases the location from mLocationBaseX to mDynamicCameraLocationMoveX over 0.5 s, counted in
    /// frames. The elapsed seconds are doubled so the curve input runs from 0 to 1. For example, at
    /// a frameRate of 60, frame 15 is 0.25 s, which gives a curve input of 0.5. Once 0.5 s is
    /// reached, the location is exactly the target and the state returns to 0.
    /// </summary>
    private int DynamicCameraJump()
    {
        this.mDynamicCameraRestorationTime ++;
        float tSeconds = mDynamicCameraRestorationTime / frameRate;
        if (tSeconds > 0.5f) {
            tSeconds = 0.5f;
        }
        float curve = ZUIEasing.GetCurve(tSeconds * 2f, ZUICurve.EaseOut);
        mLocationMoveX = (mDynamicCameraLocationMoveX - mLocationBaseX) * curve + mLocationBaseX;
        if (tSeconds >= 0.5f) {
            return 0;
        }
        return mDynamicCameraState;
    }

    /// <summary>
    /// The order matters: the factors must be reset to neutral before the castle and fortress
    /// abilities are applied to them.
    /// </summary>
    public void SetupSpecialAbility()
    {
        this.InitializeSpecialAbilityFactor();
        this.SetupCastleAbility();
        this.SetupFortressAbility();
    }

    /// <summary>
    /// Sets every multiplier to 1 (no effect). The per-element arrays have 5 slots and the
    /// per-unit-type arrays have 7, all filled with 1. timeSpeedDown starts at 0.8 rather than 1.
    /// New arrays are allocated, so any effect from a previous setup is discarded.
    /// </summary>
    private void InitializeSpecialAbilityFactor()
    {
        this.specialAbilityFactor.hpUp = 1f;
        this.specialAbilityFactor.coolDownDown = 1f;
        this.specialAbilityFactor.powerUp = 1f;
        this.specialAbilityFactor.criticalUp = 1f;
        this.specialAbilityFactor.knockbackDown = 1f;
        this.specialAbilityFactor.speedUp = 1f;
        this.specialAbilityFactor.initialFlareSoulUp = 1f;
        this.specialAbilityFactor.gainFlareSoulByEnemyDieUp = 1f;
        this.specialAbilityFactor.powerUpOnlyElementType = new float[5];
        this.specialAbilityFactor.hpUpOnlyElementType = new float[5];
        this.specialAbilityFactor.hpUpOnlyUnitType = new float[7];
        this.specialAbilityFactor.coolDownDownOnlyUnitType = new float[7];
        this.specialAbilityFactor.powerUpOnlyUnitType = new float[7];
        this.specialAbilityFactor.criticalUpOnlyUnitType = new float[7];
        this.specialAbilityFactor.speedUpOnlyUnitType = new float[7];
        this.specialAbilityFactor.knockbackDownOnlyUnitType = new float[7];
        for (int i = 0; i < 7; i++) {
            this.specialAbilityFactor.hpUpOnlyUnitType[i] = 1f;
            this.specialAbilityFactor.coolDownDownOnlyUnitType[i] = 1f;
            this.specialAbilityFactor.powerUpOnlyUnitType[i] = 1f;
            this.specialAbilityFactor.criticalUpOnlyUnitType[i] = 1f;
            this.specialAbilityFactor.knockbackDownOnlyUnitType[i] = 1f;
            this.specialAbilityFactor.speedUpOnlyUnitType[i] = 1f;
        }
        for (int i = 0; i < 5; i++) {
            this.specialAbilityFactor.powerUpOnlyElementType[i] = 1f;
            this.specialAbilityFactor.hpUpOnlyElementType[i] = 1f;
        }
        this.specialAbilityFactor.maxFlareSoulUp = 1f;
        this.specialAbilityFactor.flareSoulGainSpeedUp = 1f;
        this.specialAbilityFactor.timeSpeedDown = 0.8f;
    }

    private void SetupFortressAbility()
    {
        // Collects the own fortress's abilities, plus the always-on abilities of every other
        // fortress whose status is 2. The own fortress is skipped in the second pass, so only its
        // abilityDataList counts toward the total.
        List<PN_P_FortressData.Ability> list = new List<PN_P_FortressData.Ability>();
        PN_P_FortressData.Ability[] abilityDataList = this.ownFortress.mFortressData.abilityDataList;
        if (abilityDataList != null) {
            foreach (PN_P_FortressData.Ability ability in abilityDataList) {
                list.Add(ability);
            }
        }
        foreach (PN_P_FortressData current in PN_P_FortressData.list) {
            if (current.status != 2) {
            } else {
                if (current == this.ownFortress.mFortressData) {
                    continue;
                }
                List<PN_P_FortressData.Ability> alwaysAbilityDataList = current.alwaysAbilityDataList;
                if (alwaysAbilityDataList != null) {
                    foreach (PN_P_FortressData.Ability ability2 in alwaysAbilityDataList) {
                        list.Add(ability2);
                    }
                }
            }
        }
        if (list == null) {
            return;
        }
        foreach (PN_P_FortressData.Ability ability3 in list) {
            // Parameters are stored as percentages, so 110 becomes a factor of 1.1. Ability types
            // without a case below are ignored.
            float tParameter = ability3.parameter / 100f;
            switch(ability3.type) {
            case (int)eFortressAbilityType.AttackUpByFire:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitElement, tParameter, GameSys.Unit.unitElement.__FIRE);
                break;
            case (int)eFortressAbilityType.AttackUpByWater:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitElement, tParameter, GameSys.Unit.unitElement.__WATER);
                break;
            case (int)eFortressAbilityType.AttackUpByWood:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitElement, tParameter, GameSys.Unit.unitElement.__WOOD);
                break;
            case (int)eFortressAbilityType.AttackUpByNormal:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitElement, tParameter, GameSys.Unit.unitElement.__NORMAL);
                break;
            case (int)eFortressAbilityType.AttackUp:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUp, tParameter);
                break;
            case (int)eFortressAbilityType.AttackUpByBalance:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__ATTACK);
                break;
            case (int)eFortressAbilityType.AttackUpByFly:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__FLIGHT);
                break;
            case (int)eFortressAbilityType.AttackUpByGuard:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__DEFENCE);
                break;
            case (int)eFortressAbilityType.AttackUpByReach:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__LONGATTACK);
                break;
            case (int)eFortressAbilityType.CoolDownDown:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CoolDownDown, tParameter);
                break;
            case (int)eFortressAbilityType.CoolDownDownByBalance:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CoolDownDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__ATTACK);
                break;
            case (int)eFortressAbilityType.CoolDownDownByFly:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CoolDownDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__FLIGHT);
                break;
            case (int)eFortressAbilityType.CoolDownDownByGuard:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CoolDownDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__DEFENCE);
                break;
            case (int)eFortressAbilityType.CoolDownDownByReach:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CoolDownDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__LONGATTACK);
                break;
            case (int)eFortressAbilityType.CriticalUp:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CriticalUp, tParameter);
                break;
            case (int)eFortressAbilityType.CriticalUpByBalance:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CriticalUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__ATTACK);
                break;
            case (int)eFortressAbilityType.CriticalUpByFly:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CriticalUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__FLIGHT);
                break;
            case (int)eFortressAbilityType.CriticalUpByGuard:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CriticalUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__DEFENCE);
                break;
            case (int)eFortressAbilityType.CriticalUpByReach:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CriticalUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__LONGATTACK);
                break;
            case (int)eFortressAbilityType.HpUp:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.HpUp, tParameter);
                break;
            case (int)eFortressAbilityType.HpUpByBalance:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.HpUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__ATTACK);
                break;
            case (int)eFortressAbilityType.HpUpByFly:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.HpUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__FLIGHT);
                break;
            case (int)eFortressAbilityType.HpUpByGuard:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.HpUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__DEFENCE);
                break;
            case (int)eFortressAbilityType.HpUpByReach:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.HpUpOnlyUnitType, tParameter, GameSys.Unit.unitType.__LONGATTACK);
                break;
            case (int)eFortressAbilityType.KnockbackDown:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.KnockbackDown, tParameter);
                break;
            case (int)eFortressAbilityType.KnockbackByBalance:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.KnockbackDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__ATTACK);
                break;
            case (int)eFortressAbilityType.KnockbackByFly:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.KnockbackDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__FLIGHT);
                break;
            case (int)eFortressAbilityType.KnockbackByGuard:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.KnockbackDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__DEFENCE);
                break;
            case (int)eFortressAbilityType.KnockbackByReach:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.KnockbackDownOnlyUnitType, tParameter, GameSys.Unit.unitType.__LONGATTACK);
                break;
            case (int)eFortressAbilityType.TimeSpeedDown:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.TimeSpeedDown, tParameter);
                break;
            case (int)eFortressAbilityType.FlareSoulGainSpeedUp:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.FlareSoulGainSpeedUp, tParameter);
                break;
            case (int)eFortressAbilityType.MaxFlareSoulUp:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.MaxFlareSoulUp, tParameter);
                break;
            case (int)eFortressAbilityType.FlareSoulInitialPointUp:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.FlareSoulInitialPointUp, tParameter);
                break;
            case (int)eFortressAbilityType.FlareSoulGetEnemyDie:
                AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.FlareSoulGetEnemyDie, tParameter);
                break;
            }
        }
    }

    private void SetupCastleAbility()
    {
        // Only category 1 castle abilities are applied, and only the cooldown, HP and power types;
        // every other ability is ignored.
        PN_P_CastleData.Ability[] abilityList = mCastleData.GetAbilityList();
        if (abilityList == null) {
            return;
        }
        foreach (PN_P_CastleData.Ability ability in abilityList) {
            if (ability.category == 1) {
                float tParameter = ability.parameter / 100f;
                switch(ability.type)
                {
                case (int)eCastleAbilityTDType.CoolDownDown:
                    AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.CoolDownDown, tParameter);
                    break;
                case (int)eCastleAbilityTDType.HpUP:
                    AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.HpUp, tParameter);
                    break;
                case (int)eCastleAbilityTDType.PowerUp:
                    AdjustSpecialAbility(PN_Battle.eSpecialAbilityType.PowerUp, tParameter);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies the factor for one element in place, so repeated abilities stack. For example,
    /// 1.1 then 1.2 on fire gives 1.32. The element's int value is the index into a 5-slot array.
    /// Only the HP and power element types change anything; any other type is ignored.
    /// </summary>
    private void AdjustSpecialAbility(PN_Battle.eSpecialAbilityType tType, float tParameter, GameSys.Unit.unitElement tElement)
    {
        switch (tType)
        {
        case PN_Battle.eSpecialAbilityType.HpUpOnlyUnitElement:
            this.specialAbilityFactor.hpUpOnlyElementType[(int)tElement] *= tParameter;
            break;
        case PN_Battle.eSpecialAbilityType.PowerUpOnlyUnitElement:
            this.specialAbilityFactor.powerUpOnlyElementType[(int)tElement] *= tParameter;
            break;
        }
    }
}
