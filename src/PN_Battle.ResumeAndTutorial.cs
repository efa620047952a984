/*
 * Runs the boss-entry camera and effect, spawns monster and boss units, clamps the background
 * scroll to per-wave limits, saves and restores a mid-battle snapshot, and drives the tutorial
 * states and the scripted tutorial ending. The snapshot path fills a PN_ResumeData, walks its
 * fields by reflection into "name:value," text with array elements joined by '|', encrypts it and
 * stores it under the BATTLE_RESUME PlayerPrefs key; LoadResumeData reverses each step by field
 * name. Tutorial triggers all funnel into SwitchStateByTutorial, which runs the entry handler of
 * the new state. The delay and show states start coroutines that switch to the next state, and the
 * show coroutines end in PlayMode. Coroutines run either on mRoot or on the PN_SceneManager
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Reflection;
using System.Globalization;

//----------------------------------------------------------------
// バトル処理
//----------------------------------------------------------------
public partial class PN_Battle
{
    /// <summary>
    /// Coroutine: eases the camera from its current X toward GetHomePosition(1) over about 0.5
    /// seconds. It then adds a full-screen effect view, clears mActionDisable on the boss, and
    /// waits 2 seconds. Last, it moves the boss to bossStancePosition and re-enables the pause and
    /// time UI.
    /// </summary>
    public IEnumerator BossAppearCamera() 
    {
        // Capturing the start point here makes every frame interpolate from where the camera was
        // at the call, not from a position already moved by earlier frames.
        mLocationBaseX = mLocationMoveX;
        // Stops a coroutine started on mRoot under that name, so two camera moves do not write
        // mLocationMoveX in the same frames.
        mRoot.StopCoroutine("BattleSkillAppearCamera");
        SetStopDynamicCamera(-1);

        float tBossAppearAnimTime = 0f;

        // The loop exits as soon as the accumulated time passes 0.5, before applying that frame,
        // so the last position written is the one computed from the last time at or below 0.5
        // seconds.
        while (true) {
            float tTime = tBossAppearAnimTime;
            if (tTime > 0.5f) {
                tTime = 0.5f;
                break;
            }
            // Maps 0 to 0.5 seconds onto a 0 to 1 factor; for example 0.2 seconds gives 0.4 before
            // easing.
            float tFactor = tTime * 2;
           
            tFactor = ZUIEasing.GetCurve(tFactor, ZUICurve.EaseInOut);
            // Linear blend from the captured base to the target by the eased factor; with base
            // 100, target 900 and eased factor 0.5 the result is 500.
            mLocationMoveX = (GetHomePosition(1) - mLocationBaseX) * tFactor
            + mLocationBaseX;

            // UpdateBackground clamps mLocationMoveX to the current wave's limits before drawing,
            // so the pan cannot show past the stage edges.
            UpdateBackground();

            yield return null;
            // Time is added after the yield, so the first frame always uses factor 0 and sits
            // exactly at the base position.
            tBossAppearAnimTime += Time.deltaTime;
        }

        // 白いオーラを出す
        ZUIView tBossApearView = mRoot.AddView<ZUIView>("BossApearView");
        // The effect view covers the whole root, and its animation is set to play once on start.
        // The sprite is kept in mBossAppearEffect so other battle code can reach it later.
        tBossApearView.AlignmentRightTop();
        tBossApearView.AnchorRightTop();
        tBossApearView.SetSize(mRoot.size);
        tBossApearView.depth = -200f;
        SsSprite tSprite = tBossApearView.gameObject.AddComponent<SsSprite>();
        tSprite.Animation = mBossAppearAnim;
        tSprite.PlayCount = 1;
        tSprite.PlayAtStart = true;
        tSprite.Play();
        mBossAppearEffect = tSprite; 

        PN_UnitBoss tUnitBoss = null;
        // Only the first PN_UnitBoss found in mUnitList gets its actions enabled; the loop stops
        // at that match.
        for (int i = 0; i < mUnitList.Count; i++) {
            if (mUnitList[i] is PN_UnitBoss) {
                tUnitBoss = mUnitList[i] as PN_UnitBoss;
                mUnitList[i].mActionDisable = false;
                break;
            }
        }   
        // WaitForSeconds follows scaled game time, so pausing through Time.timeScale also
        // stretches this wait.
        yield return new WaitForSeconds(2f);
        // Relies on the search above having found a boss unit in mUnitList.
        tUnitBoss.SetPosition(tUnitBoss.bossStancePosition);
        pauseAndTimeUI.SetEnabled(true);
        SetStopDynamicCamera(5);
    }


    // モンスターの生成
    PN_UnitMonster OpenUnit(PN_P_MonsterData tMonster, ZUIView tBG, int tSite, int[] tDrop, int index, float offsetX, bool wave_appear)
    {
        // Builds a monster and chooses its X from the side's arm site and its Y from a per-size
        // lane table. It then advances that lane index round-robin and counts the summon against
        // the deck slot.
        PN_UnitMonster tUnit = new PN_UnitMonster();
        SsAnimation tAnimation = null;
        float tScale = 1.0f;
        // For site 1 with an invisible fortress, the screen's maximum X for the current wave
        // replaces the arm site position, and 768 is added to it. The minimum that GetScreenLimit
        // writes into tMinX is not used.
        float tSitePosition = GetArmSitePosition(tSite);
        if (tSite == 1)
        {
            PN_UnitFortress tFortress = mUnitFortress[tSite];
            if (tFortress.mInvisibleFlg == true)
            {
                float tMinX = 0;
                GetScreenLimit(mWaveNumber, ref tMinX, ref tSitePosition);
                tSitePosition += 768f;

            }
        }
        // Units that arrive with a wave are shifted left by offsetX. Their Create call also
        // receives an extra trailing argument of 2.
        if (wave_appear)
        {
            Debug.Log (" offsetX = "+offsetX);
            tSitePosition = tSitePosition - offsetX;
            // The Y value is the lane entry times 5 plus 5. A lane value of 3 gives 20, and lane 0
            // gives 5.
            tUnit.Create(this, tMonster, tBG, tSite, tSitePosition, mLines[tMonster.monsterSize - 1, mLineIndex[tSite, tMonster.monsterSize - 1]] * 5f + 5f, unitShadow, tAnimation, tScale, tDrop, 2);
        }
        else
        {
            tUnit.Create(this, tMonster, tBG, tSite, tSitePosition, mLines[tMonster.monsterSize - 1, mLineIndex[tSite, tMonster.monsterSize - 1]] * 5f + 5f, unitShadow, tAnimation, tScale, tDrop);
        }
        
        // SaveResumeData stores this deck index as the unit id for units that are not helpers.
        tUnit.mDeckIndex = index;
        // Round-robin across the lanes of this size. With four lanes, index 3 wraps back to 0, so
        // the next unit of this size and side takes the first lane.
        mLineIndex[tSite, tMonster.monsterSize - 1] = (mLineIndex[tSite, tMonster.monsterSize - 1] + 1) % mLines.GetLength(1);
        // Counts summons per deck slot for each side; index must be a valid slot of mSummonUnit
        // for that player.
        player[tSite].mSummonUnit[index]++;
        return tUnit;
    }


    // ボスの生成
    PN_UnitBoss OpenBoss(PN_P_MonsterData tBoss, ZUIView tBG, int tSite, int[] tDrop, int index)
    {
        // Creates the boss 1000 units past its side's arm site position at a fixed Y of 5, so it
        // does not use the lane table. A deck index of -1 marks it as not coming from a deck slot,
        // and it starts in the idle state.
        PN_UnitBoss tUnit = new PN_UnitBoss();
        SsAnimation tAnimation = null;   // ボスにエフェクトはなし
        float tScale = 1.0f;

        tUnit.Create(this, tBoss, tBG, tSite, GetArmSitePosition(tSite) + 1000, 5f, unitShadow, tAnimation, tScale, tDrop);
        tUnit.mDeckIndex = -1;
        tUnit.SetUnitState(PN_UnitMonster.STATE_IDLE);
        
        return tUnit;
    }
    //===============================//
    // バックグラウンド
    //===============================//
    void UpdateBackground()
    {
        // Uses the current mWaveNumber; the overload below lets callers clamp against another
        // wave's limits.
        UpdateBackground(mWaveNumber);
    }
    void UpdateBackground(int tWaveNumber)	
    {
        // The clamped value is written back into mLocationMoveX, so the stored camera X stays in
        // range and later easing starts from a valid point.
        mLocationMoveX = CorrectLocationX(mLocationMoveX, mScaleMove, tWaveNumber);
        mBG.SetScaleAndLocation(mScaleMove, mLocationMoveX, mLocationMoveY);
    }
    
    /// <summary>
    /// Turns the wave's screen limits into camera limits for a given scale. The minimum moves up
    /// and the maximum moves down by __DISP_SIZE times (1 - scale). At scale 1 the limits equal the
    /// screen limits. At 0.8 each side narrows by 0.2 times __DISP_SIZE, and a scale above 1 widens
    /// the range.
    /// </summary>
    protected void GetLocationLimit(int tWaveNumber, float tScale, ref float x0, ref float x1)
    {
        float tMinX = 0;
        float tMaxX = 0;
        GetScreenLimit(tWaveNumber, ref tMinX, ref tMaxX);

        x0 = tMinX + __DISP_SIZE * (1 - tScale);
        x1 = tMaxX - __DISP_SIZE * (1 - tScale);
    }
    /// <summary>
    /// Clamps an X position into the limits for the given scale and wave; for limits 0 to 500, an
    /// input of 620 returns 500 and -30 returns 0.
    /// </summary>
    private float CorrectLocationX(float tLocationX, float tScaleX, int tWaveNumber)
    {
        float tLocationMin = 0f;
        float tLocationMax = 0f;
        GetLocationLimit(tWaveNumber, tScaleX, ref tLocationMin, ref tLocationMax);
        
        if (tLocationX < tLocationMin)
        {
            // これ以上右に移動出来ない
            tLocationX = tLocationMin;
        }
        else if (tLocationX > tLocationMax)
        {
            // これ以上左に移動出来ない
            tLocationX = tLocationMax;
        }
        return tLocationX;
    }

    //----------------------------------------------------------------
    // バトルレジューム
    //----------------------------------------------------------------
    public bool isResumeUsed
    {
        // LoadResumeData sets the state to Start whenever a saved snapshot key exists, even if
        // decryption then yields nothing.
        get { return (mResumeState != eBattleResumeState.None); }
    }
    private bool LoadResumeData()
    {
        // Having no saved battle is not a failure: it returns true and leaves mResumeState and
        // resumeData unchanged.
        if (PlayerPrefs.HasKey("BATTLE_RESUME") == false)
            return true;
        
        // Marked as resumed before decoding, so a later return false still leaves isResumeUsed
        // true.
        mResumeState = eBattleResumeState.Start;
        
        // 保存データ取り出し
        string tReadString = string.Empty;
        {
            tReadString = PlayerPrefs.GetString("BATTLE_RESUME");
            tReadString = CryptoUtility.Decrypt(tReadString);
            // The only failure result: the stored text decrypted to null or empty.
            if (string.IsNullOrEmpty(tReadString))
            {
                return false;
            }
        }
        
        // パターン「変数名:列挙型値1|列挙型値2,」を展開する
        char[] tSepalator = { ',' };
        // Dropping empty entries removes the piece after the final trailing comma that
        // SaveResumeData writes.
        string[] tLoadVarData = tReadString.Split(tSepalator, System.StringSplitOptions.RemoveEmptyEntries);
        
        // バトルレジュームクラスのロード
        Type tResumeDataType = typeof(PN_ResumeData);
        // A fresh instance means fields absent from the text, or skipped below, keep their default
        // values.
        resumeData = new PN_ResumeData();
        object tCastedResumeData = resumeData;
        foreach (string tLoadVar in tLoadVarData)
        {
            char[] tInnerSepalator = { ':'};
            // For an entry saved as "name:" with an empty value, RemoveEmptyEntries leaves a
            // single element, so there is no tValPair[1].
            string[] tValPair = tLoadVar.Split(tInnerSepalator, System.StringSplitOptions.RemoveEmptyEntries);
            
            // The name is looked up with GetField(string), which finds public fields, so each
            // saved name must match a public field of PN_ResumeData.
            System.Type tLoadType = tResumeDataType.GetField(tValPair[0]).FieldType;
            if (tLoadType == typeof(float))
            {
                // float.Parse and int.Parse use the invariant culture. SaveResumeData writes values
                // with the invariant culture too, so the two must agree for a
                // round trip to work.
                tResumeDataType.GetField(tValPair[0]).SetValue(tCastedResumeData, float.Parse(tValPair[1], CultureInfo.InvariantCulture));
            }
            else if (tLoadType == typeof(int))
            {
                tResumeDataType.GetField(tValPair[0]).SetValue(tCastedResumeData, int.Parse(tValPair[1], CultureInfo.InvariantCulture));
            }
            else if (tLoadType.IsArray)
            {
                // An array saved with no elements, or saved as null, arrives as "name:" and is
                // left null here. This mirrors SaveResumeData, which leaves zero-count arrays
                // null.
                if (tValPair.Length <= 1) {
                    continue;
                }
                char[] tArraySepalator = { '|' };
                // Each element was written with a trailing '|', and the empty last piece is
                // dropped. For example "unitId:3|5|" becomes ["3","5"] and then the array {3, 5}.
                string[] tArrayStrData = tValPair[1].Split(tArraySepalator, System.StringSplitOptions.RemoveEmptyEntries);
                // Only int, float and string element types are restored; an array field of any
                // other element type keeps its default.
                if (tLoadType.GetElementType() == typeof(int))
                {
                    int[] tIntList = new int[tArrayStrData.Length];
                    for (int iDx = 0; iDx < tIntList.Length; iDx++)
                    {
                        tIntList[iDx] = int.Parse(tArrayStrData[iDx], CultureInfo.InvariantCulture);
                    }
                    tResumeDataType.GetField(tValPair[0]).SetValue(tCastedResumeData, tIntList);
                }
                else if (tLoadType.GetElementType() == typeof(float))
                {
                    float[] tFloatList = new float[tArrayStrData.Length];
                    for (int iDx = 0; iDx < tFloatList.Length; iDx++)
                    {
                        tFloatList[iDx] = float.Parse(tArrayStrData[iDx], CultureInfo.InvariantCulture);
                    }
                    tResumeDataType.GetField(tValPair[0]).SetValue(tCastedResumeData, tFloatList);
                }
                else if (tLoadType.GetElementType() == typeof(string))
                {
                    string[] tStrList = new string[tArrayStrData.Length];
                    for (int iDx = 0; iDx < tStrList.Length; iDx++)
                    {
                        // Reverses the Uri.EscapeDataString that SaveResumeData applies, so names
                        // containing separators come back intact.
                        tStrList[iDx] = Uri.UnescapeDataString(tArrayStrData[iDx]);
                    }
                    tResumeDataType.GetField(tValPair[0]).SetValue(tCastedResumeData, tStrList);
                }
            }

        }
        Debug.Log ("################### Resume ####################");
        
        // データの反映
        mWaveNumber = resumeData.waveNumber;
        PN_Player.selectedQuestId = resumeData.questId;
        mPlayerQuestResultId = resumeData.playerQuestResultId;
        
        return true;
    }
    private void SaveResumeData()
    {
        // チュートリアルをスキップしている場合は、保存しない
        if (PN_TutorialManager.Instance.isTutorialFinished == false)
            return;
        
        // セーブデータの生成
        int i = 0;
        // The snapshot is first filled into a typed object and only then turned into text by
        // reflection, so adding a public field to PN_ResumeData is enough to include it in both
        // save and load.
        string tSaveString = string.Empty;
        PN_ResumeData tResumeData = new PN_ResumeData();
        {
            // バトルレジュームクラスへの記録
            {
                tResumeData.waveNumber = mWaveNumber;
                if (mCurrentMissionCondition != null) 
                {
                    // The mission condition persists its own state through its SavePrefab call;
                    // that state is not part of the string built here.
                    mCurrentMissionCondition.SavePrefab();
                }
                tResumeData.questId = PN_Player.selectedQuestId;
                tResumeData.playerQuestResultId = mPlayerQuestResultId;
                tResumeData.flareSoulLevel = ownPlayer.flareSoulLevel;
                tResumeData.flareSoul = ownPlayer.flareSoul;
                tResumeData.limitTime = limitTime;
                tResumeData.skillPowerNow = skillPowerNow;
                tResumeData.fortressHp = ownFortress.GetLifeNow; 
                // Booleans and enums are stored as ints, because the loader parses only int, float
                // and arrays of int, float or string.
                tResumeData.missionCleared = mMissionCleared ? 1 : 0;
                tResumeData.elapsedTime = elapsedTime;
                tResumeData.helpState = (int)mCurrentHelpState;
                
                // ユニット情報の記録
                int tOwnMonsterCount = 0;
                {
                    // First pass only counts own-side monsters to size the arrays. The second pass
                    // uses the same filter, so the index i never exceeds that count.
                    foreach (PN_Unit tUnit in mUnitList)
                    {
                        if ((tUnit is PN_UnitMonster) && (tUnit.site == 0))
                        {
                            tOwnMonsterCount++;
                        }
                    }
                    
                    // With no own monsters the unit arrays stay null, which is saved as an empty
                    // "name:" entry and restored as null.
                    if (tOwnMonsterCount > 0)
                    {
                        tResumeData.unitId = new int[tOwnMonsterCount];
                        tResumeData.unitHp = new float[tOwnMonsterCount];
                        tResumeData.unitHelpFlag = new int[tOwnMonsterCount];
                        tResumeData.unitBoost = new int[tOwnMonsterCount];
                        tResumeData.unitLimitBreakCount = new int[tOwnMonsterCount];
                        tResumeData.unitLevel = new int[tOwnMonsterCount];

                        i = 0;
                        foreach (PN_Unit tUnit in mUnitList)
                        {
                            if ((tUnit is PN_UnitMonster) && (tUnit.site == 0))
                            {
                                PN_UnitMonster tMonsterUnit = tUnit as PN_UnitMonster;
                                // unitId holds a master id for helpers and a deck index for other
                                // units; unitHelpFlag at the same index tells a reader which
                                // meaning applies.
                                if(tMonsterUnit.helper){
                                    //ヘルパーである場合
                                    tResumeData.unitId[i] = tMonsterUnit.monster.masterId;
                                }
                                else
                                {
                                    tResumeData.unitId[i] = tMonsterUnit.mDeckIndex;
                                }
                                tResumeData.unitBoost[i] = tMonsterUnit.monster.boost; //進化回数
                                tResumeData.unitLimitBreakCount[i] = tMonsterUnit.monster.limitBreak; //限界突破回数
                                tResumeData.unitHp[i] = tMonsterUnit.GetLifeNow;
                                tResumeData.unitHelpFlag[i] = (tMonsterUnit.helper == true) ? 1 : 0;
                                tResumeData.unitLevel[i] = tMonsterUnit.monster.level;
                                i++;
                            }
                        }
                    }
                }
                
                // ドロップの記録
                tResumeData.getEggNum = battleDrop.eggNum;
                tResumeData.getBoxNum = battleDrop.boxNum;
                // The three reward arrays are parallel: entry i of each describes the same reward
                // resource, in the list's enumeration order.
                if(battleDrop.rewardResource.Count > 0)
                {
                    tResumeData.reward = new int[battleDrop.rewardResource.Count];
                    tResumeData.dropType = new int[battleDrop.rewardResource.Count];
                    tResumeData.monsterMasterId = new int[battleDrop.rewardResource.Count];
                    i = 0;
                    foreach(PN_Battle_Drop.cRewardResource tRewardResource in battleDrop.rewardResource)
                    {
                        // Stores an index into the reward table for this drop type rather than the
                        // reward object itself, since only numbers and strings can be written.
                        tResumeData.reward[i] = battleDrop.GetRewardTableIndex(tRewardResource.tRewardData, (PN_Battle_Drop.DROP_TYPE)tRewardResource.mDropType); 
                        tResumeData.monsterMasterId[i] = tRewardResource.mMonsterId;
                        tResumeData.dropType[i] = tRewardResource.mDropType;
                        i++;
                    }
                }
                
                // ヘルプ情報の記録
                if (mHelpBuffer.Count > 0)
                {
                    // All eleven help arrays are parallel by index over mHelpBuffer, so helpId[i]
                    // and helpUserName[i] describe the same entry.
                    tResumeData.helpId = new int[mHelpBuffer.Count];
                    tResumeData.helpTime = new float[mHelpBuffer.Count];
                    tResumeData.helpMonsterId = new int[mHelpBuffer.Count];
                    tResumeData.helpLevel = new int[mHelpBuffer.Count];
                    tResumeData.helpUserId = new int[mHelpBuffer.Count];
                    tResumeData.helpUserName = new string[mHelpBuffer.Count];
                    tResumeData.helpBoost = new int[mHelpBuffer.Count];
                    tResumeData.helpLimitBreakCount = new int[mHelpBuffer.Count];
                    tResumeData.homeLevel = new int[mHelpBuffer.Count];
                    tResumeData.avaterTypep = new int[mHelpBuffer.Count];
                    tResumeData.avaterId = new int[mHelpBuffer.Count];

                    i = 0;
                    foreach (PN_HelpInfo tHelpInfo in mHelpBuffer)
                    {
                        tResumeData.helpId[i] = tHelpInfo.id;
                        tResumeData.helpTime[i] = tHelpInfo.time;
                        tResumeData.helpLevel[i] = tHelpInfo.level;
                        tResumeData.helpMonsterId[i] = tHelpInfo.monsterId;
                        tResumeData.helpUserId[i] = tHelpInfo.userId;
                        tResumeData.helpUserName[i] = tHelpInfo.userName;
                        tResumeData.helpLimitBreakCount[i] = tHelpInfo.limitBreakCount;
                        tResumeData.helpBoost[i] = tHelpInfo.boost;
                        tResumeData.homeLevel[i] = tHelpInfo.homeLevel;
                        tResumeData.avaterTypep[i] = tHelpInfo.avater_type;
                        tResumeData.avaterId[i] = tHelpInfo.avater_img_id;
                        i++;
                    }
                }
                if (mHelpHistory.Count > 0)
                {
                    // History arrays are likewise parallel by index over mHelpHistory.
                    tResumeData.helpHistoryId = new int[mHelpHistory.Count];
                    tResumeData.helpHistoryUnitId = new int[mHelpHistory.Count];
                    tResumeData.helpHistoryUserId = new int[mHelpHistory.Count];
                    tResumeData.helpHistoryUserName = new string[mHelpHistory.Count];
                    tResumeData.helpHistoryHomeLevel = new int[mHelpHistory.Count];

                    for (int iLoop = 0; iLoop < mHelpHistory.Count; ++iLoop)
                    {
                        tResumeData.helpHistoryId[iLoop] = mHelpHistory[iLoop].id;
                        tResumeData.helpHistoryUserId[iLoop] = mHelpHistory[iLoop].userId;
                        tResumeData.helpHistoryUnitId[iLoop]= mHelpHistory[iLoop].monsterId;
                        tResumeData.helpHistoryUserName[iLoop] = mHelpHistory[iLoop].userName;
                        tResumeData.helpHistoryHomeLevel[iLoop] = mHelpHistory[iLoop].homeLevel;
                  }
                }
                if (mHelpUsedId.Count > 0)
                {
                    // Copies the used help ids one for one, keeping their list order.
                    tResumeData.helpUseId = new int[mHelpUsedId.Count];
                    for(int iLoop = 0; iLoop < mHelpUsedId.Count; ++iLoop)
                    {
                        tResumeData.helpUseId[iLoop] = mHelpUsedId[iLoop];
                    }
                }
                
            }
        }
        
        // タグ付け
        object tCastedResumeData = tResumeData;
        Type tResumeDataType = typeof(PN_ResumeData);
        // Covers fields declared directly on PN_ResumeData, static or instance, of any visibility;
        // properties and methods are skipped by the MemberType check. GetMembers returns members
        // in no fixed order, which does not matter because the loader matches fields by name.
        foreach (MemberInfo tMemberVar in tResumeDataType.GetMembers(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (tMemberVar.MemberType == MemberTypes.Field)
            {
                Type tSaveType = tResumeDataType.GetField(tMemberVar.Name).FieldType;
                if (tSaveType.IsArray)
                {
                    // An array field is written as "name:" followed by one "value|" per element
                    // and a closing ",", for example "unitHp:120.5|80|,". A null or empty array
                    // becomes "name:,".
                    tSaveString += tMemberVar.Name;
                    tSaveString += ":";
                    object tValueAsObj = tResumeDataType.GetField(tMemberVar.Name).GetValue(tCastedResumeData);
                    Array tElementList = tValueAsObj as Array;
                    if (tElementList != null)
                    {
                        if(tElementList.Length > 0)
                        {
                            foreach (object tObje in tElementList)
                            {
                                // A string element, such as a helper's user name, is escaped so
                                // that a '|', ',' or ':' inside it does not split it when loaded.
                                tSaveString += (tObje is string) ? Uri.EscapeDataString((string)tObje) : Convert.ToString(tObje, CultureInfo.InvariantCulture);
                                tSaveString += "|";
                            }
                        }
                    }
                    tSaveString += ",";
                }
                else
                {
                    tSaveString += tMemberVar.Name;
                    tSaveString += ":";
                    // A null non-array field, such as a string that was never set, is written
                    // as an empty value here.
                    tSaveString += Convert.ToString(tResumeDataType.GetField(tMemberVar.Name).GetValue(tCastedResumeData), CultureInfo.InvariantCulture);
                    tSaveString += ",";
                }
            }
        }
        
        // cyptoを通して保存する
        tSaveString = CryptoUtility.Encrypt(tSaveString);
        PlayerPrefs.SetString("BATTLE_RESUME", tSaveString);
        // PlayerPrefs.Save writes to storage now instead of at application quit, so the snapshot
        // survives an abrupt exit.
        PlayerPrefs.Save();
        
        Debug.Log ("################ Save ###################");

    }
    private void DeleteResumeData()
    {
        // After this, LoadResumeData finds no key and returns true without marking the battle as
        // resumed.
        PlayerPrefs.DeleteKey("BATTLE_RESUME");
    }

    //----------------------------------------------------------------
    // チュートリアル制御
    //----------------------------------------------------------------
    public bool isTutorialContinueBlocked
    {
        // TDが開いた時や、FTDのチュートリアルボタンが開いた時
        get { return isTutorialPanelShowed || PN_FunctionalOrderTutorial.OpenWindow; }
    }
    /// <summary>
    /// True when the tutorial manager reports a block. It is also true during an unfinished
    /// tutorial step whose data sets td_block_mode, unless the tutorial panel state is currently
    /// active.
    /// </summary>
    public bool isTDBlockedByTutorial
    {
        // TDフェーズ中にトラップユニットを動かされると困る場合にtrueになる
        get {
            if ( PN_TutorialManager.Instance.isTutorialBlocked ) {
                return true;
            }
            if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_block_mode && mTutorialState != eTutorialState.ShowTutorial)
            {
                return true;
            }
            return false;
        }
    }
    public bool isFirstTutorialQuest
    {
        // クエスト１のチュートリアルを実施中
        get { return !PN_TutorialManager.Instance.isTutorialFinished && 1 == PN_Player.selectedQuestId; }
    }
    /// <summary>
    /// Once the FlareSoulLvUp category is unlocked this always returns false. Until then it is true
    /// only when the selected quest, current area and current stage all match the configured ids.
    /// </summary>
    public bool isFlareSoulLevelUpTutorial
    {
        // ワンオフチュートリアル：フレアソウルレベルアップ
        get
        {
            // フレアソウルレベルアップにて解放されたかのチェック
            if (PN_TutorialManager.Instance.tutorialUnlockStatus[(int)ePlayerTutorialCategory.FlareSoulLvUp])
                return false;
            
            int targetAreaId = PN_M_TutorialConfig.Instance.flare_soul_lvup_area_id;
            int targetStageId = PN_M_TutorialConfig.Instance.flare_soul_lvup_stage_id;
            int targetQuestId = PN_M_TutorialConfig.Instance.flare_soul_lvup_quest_id;
            return (PN_Player.selectedQuestId == targetQuestId && PN_Player.currentAreaNo == targetAreaId && PN_Player.currentStageNo == targetStageId);
        }
    }
    /// <summary>
    /// Combines the battle's own tutorial state with the manager's flag, so a panel opened by
    /// either side counts.
    /// </summary>
    public bool isTutorialPanelShowed
    {
        // チュートリアル窓開中
        get { return (mTutorialState == eTutorialState.ShowTutorial) || PN_TutorialManager.Instance.isTutorialShown; }
    }
    /// <summary>
    /// Only PlayMode permits the time and wave-start checks; during the prepare and show states
    /// they return without acting.
    /// </summary>
    public bool isTutorialCheckPermit
    {
        // TD終了後のチュートリアル窓確認許可
        get { return mTutorialState == eTutorialState.PlayMode; }
    }
    // チュートリアルで使われるピンチチェック
    public void OnFortressDamagedForTutorial(){
        // Fires only when the current unfinished step is triggered by fortress damage;
        // SwitchStateByTutorial ignores the call if a tutorial is already showing.
        if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_trigger == (int)eTDTrigger.OnFortressDamaged)
        {
            SwitchStateByTutorial(eTutorialState.ShowTutorial);
        }
    }
    // チュートリアルで使われるソウルポイントチェック
    private void CheckFlareSoulPointForTutorial()
    {
        if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_trigger == (int)eTDTrigger.FlareSoulPoint)
        {
            // The threshold is the step's parameter scaled by __SAFETY_MARGIN; with a parameter of
            // 100, flare soul must reach 100 times that margin.
            if (ownPlayer.flareSoul >= PN_TutorialManager.Instance.currentTutorialData.td_trigger_parameter * __SAFETY_MARGIN)
            {
                SwitchStateByTutorial(eTutorialState.ShowTutorial);
            }
        }
    }
    public void PrevSummonBoss()
    {
        // When both conditions hold, ShowTutorial is entered first, which starts its coroutine,
        // and is then replaced by PrepareOneOffTutorial.
        if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_trigger == (int)eTDTrigger.PrevSummonBoss)
        {
            SwitchStateByTutorial(eTutorialState.ShowTutorial);
        }

        if ( isFlareSoulLevelUpTutorial ) {
            // ソウルポイント付与のボス召喚直前にいれちゃダメだぜ
            SwitchStateByTutorial(eTutorialState.PrepareOneOffTutorial);
        }
    }

    // チュートリアルで使われるタイム
    private void CheckTimeForTutorial()
    {
        if (isTutorialCheckPermit == false)
            return;
        
        if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_trigger == (int)eTDTrigger.Time)
        {
            // Counts calls, not seconds. If ProcessTutorial runs once per frame, a parameter of
            // 300 means 300 frames of PlayMode.
            mElapsedTime++;
            if (mElapsedTime >= PN_TutorialManager.Instance.currentTutorialData.td_trigger_parameter) 
            {
                // The counter resets so a later time-triggered step starts counting from zero.
                mElapsedTime = 0;
                SwitchStateByTutorial(eTutorialState.ShowTutorial);
            }
        }
        
    }
    
    public void ProcessTutorial()
    {
        // Both checks run on every call. The time check counts only in PlayMode, while the flare
        // soul check has no such gate.
        CheckFlareSoulPointForTutorial();
        CheckTimeForTutorial();
    }
    
    public void OnWaveStartAnimFinishedByTutorial()
    {
        // チュートリアルに関係ないシーンでは意味が無い処理
        if (isTutorialCheckPermit == false)
            return;

        if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_trigger == (int)eTDTrigger.WaveStart)
        {
            // 指定のWaveNumを押しているかどうかをチェックする
            if (mWaveNumber + 1 == (int)PN_TutorialManager.Instance.currentTutorialData.td_trigger_parameter ) 
            {
                // ちょっとだけウェイトを掛けてからチュートリアルを開始する
                SwitchStateByTutorial(eTutorialState.PrepareShowTutorial);
            }
        }
    }
    
    private void SwitchStateByTutorial(eTutorialState tNewState)
    {
        // Re-entering the current state is a no-op, so repeated triggers cannot start a second
        // show coroutine.
        if (tNewState == mTutorialState)
            return;

        OnLeaveStateByTutorial(mTutorialState);
        
        mTutorialState = tNewState;
        
        OnEnterStateByTutorial(tNewState);
    }

    
    private void OnEnterStateByTutorial(eTutorialState tNewState)
    {
        // PlayMode has no entry work, and a state without a case here changes only mTutorialState.
        switch (tNewState)
        {
        case eTutorialState.PlayMode:
            break;
        case eTutorialState.PrepareOneOffTutorial:
            PrepareOneOffTutorial();
            break;
        case eTutorialState.PrepareShowTutorial:
            PrepareShowTutorial();
            break;
        case eTutorialState.ShowTutorial:
            mRoot.StartCoroutine(IE_ShowTutorial());
            break;
        case eTutorialState.ShowOneOffTutorial:
            mRoot.StartCoroutine(IE_ShowOneOffTutorial());
            break;
        }
    }
    private void PrepareOneOffTutorial()
    {
        // The delay runs on the scene manager instance rather than on mRoot.
        PN_SceneManager.GetInstance().StartCoroutine(IE_DelayShowOneOffTutorial());
    }
    private void PrepareShowTutorial()
    {
        // This runs on entry to PrepareShowTutorial, so mTutorialState already equals that state
        // and this switch returns at once.
        if (!PN_TutorialManager.Instance.isTutorialFinished && PN_TutorialManager.Instance.currentTutorialData.td_trigger == (int)eTDTrigger.WaveStart && mWaveNumber + 1 == (int)PN_TutorialManager.Instance.currentTutorialData.td_trigger_parameter)
        {
            SwitchStateByTutorial(eTutorialState.PrepareShowTutorial);
        }

        // Only a wave-start trigger schedules the delayed show. With any other trigger the state
        // stays PrepareShowTutorial, which also stops the time and wave checks because they need
        // PlayMode.
        switch ((eTDTrigger)PN_TutorialManager.Instance.currentTutorialData.td_trigger)
        {
        case eTDTrigger.WaveStart:
            PN_SceneManager.GetInstance().StartCoroutine(IE_DelayShowTutorial());
            break;
        }
    }

        
    private IEnumerator IE_DelayShowTutorial()
    {
        // Waits through IE_WaitFrame with the step's td_trigger_parameter2 before showing the
        // tutorial, giving the wave-start animation time to settle.
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_WaitFrame(PN_TutorialManager.Instance.currentTutorialData.td_trigger_parameter2));
                SwitchStateByTutorial(eTutorialState.ShowTutorial);
    }
    private IEnumerator IE_DelayShowOneOffTutorial()
    {
        // The one-off tutorial waits through IE_WaitFrame with the configured
        // flare_soul_lvup_delay_time instead of a step parameter.
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_WaitFrame(PN_M_TutorialConfig.Instance.flare_soul_lvup_delay_time));
       	SwitchStateByTutorial(eTutorialState.ShowOneOffTutorial);
    }
    private void OnLeaveStateByTutorial(eTutorialState tOldState)
    {
    }


    private IEnumerator IE_ShowTutorial()
    {
               // Waits for the manager's tutorial sequence to finish and then returns to PlayMode,
               // which re-enables the time and wave-start checks.
               yield return mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_ShowStraightRoadTutorial());
		SwitchStateByTutorial(eTutorialState.PlayMode);
    }
    private IEnumerator IE_ShowOneOffTutorial()
    {
        // The manager coroutine is not awaited; completion is detected by polling
        // oneOffTutorialFinished once per frame.
        mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorial(eTutorialMenuType.LevelUpFS));
        while(oneOffTutorialFinished == false)
        {
            yield return null;
        }
        
		SwitchStateByTutorial(eTutorialState.PlayMode);
    }

    //
    // TD終了時の最終演出
    //
    public void ForceFinishTutorialTD()
    {
        // Starts the scripted ending; the ending then saves tutorial progress and changes scene to
        // MyFarm.
        mRoot.StartCoroutine(IE_ForceFinishTutorial());
    }
    
    private IEnumerator IE_ShowBlackFadeByForceFinish(ZUIView tView)
    {
        // シーン全体を暗く
        ZUIImage tBlackFade = tView.AddView<ZUIImage>();
        // A black overlay the size of the play screen, starting fully transparent.
        tBlackFade.SetSize(mPlayScreen.GetSize());
        tBlackFade.SetColor(Color.black);
        tBlackFade.SetDepth(-90f);
        tBlackFade.SetAlpha(0.0f);
        tBlackFade.AlignmentCenter();
        tBlackFade.AnchorCenter();
		
        // フェードイン
        float tTime = 2.0f;
        // Fades alpha from 0 to 0.5 over 2 seconds; at 1 second it is 0.25. The final frame sets
        // 0.5 exactly, so frame timing cannot leave it short.
        float tElapsedTime = 0f;
        float toAlpha = 0.5f;
        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                tBlackFade.SetAlpha(toAlpha);
                break;
            }
            tBlackFade.SetAlpha(Mathf.Lerp(0f, toAlpha, tElapsedTime/tTime));
            tElapsedTime += Time.deltaTime;
            yield return null;
        }
    }
    
    
    
    private IEnumerator IE_ShowVoiceByForceFinish(ZUIView tView, Vector2 tLocation, float tRot, float tScale)
    {
        // Fades an image in over 0.5 seconds, holds it for mNextMissionSrideTime, fades it out
        // over 0.5 seconds, then destroys it. Location, rotation and scale come from the caller.
        ZUIImage tVoiceObj = tView.AddView<ZUIImage>();
        tVoiceObj.SetTexture(PN_Resources.Load("Textures/_Scene_Common/Tutorial/tutorial_fadeout_images_01", typeof(Texture2D)) as Texture2D);
        tVoiceObj.AnchorCenter();
        tVoiceObj.AlignmentCenter();
        tVoiceObj.SetDepth(TUTORIAL_FINISH_ANIM_DEPTH);
        tVoiceObj.SetAlpha(0.0f);
        tVoiceObj.SetLocation(tLocation);
        tVoiceObj.SetRotation(tRot);
        tVoiceObj.SetScale(tScale);
		
        float tTime = 0.5f;
        float tElapsedTime = 0;
        float toAlpha = 1f;
		
        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                tVoiceObj.SetAlpha(toAlpha);
                break;
            }
            tVoiceObj.SetAlpha(Mathf.Lerp(0f, toAlpha, tElapsedTime/tTime));
            tElapsedTime += Time.deltaTime;
            yield return null;
        }
        yield return new WaitForSeconds( mNextMissionSrideTime );

        tElapsedTime = 0;
        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                tVoiceObj.SetAlpha(0.0f);
                break;
            }
            tVoiceObj.SetAlpha(Mathf.Lerp(toAlpha, 0f, tElapsedTime/tTime));
            tElapsedTime += Time.deltaTime;
            yield return null;
        }
        
        tVoiceObj.Destroy();
    }
    
    private IEnumerator IE_ShowStarByForceFinish(ZUIView tView, float tRot)
    {
        // Moves the image 50 units per frame along the angle tRot and fades it from 1 to 0 over
        // mNewMonsterScaleTime. The distance covered therefore depends on the frame rate.
        ZUIImage tObj = tView.AddView<ZUIImage>();
        tObj.SetTexture(PN_Resources.Load("Textures/_Scene_Common/Tutorial/tutorial_fadeout_images_03", typeof(Texture2D)) as Texture2D);
        tObj.AnchorCenter();
        tObj.AlignmentCenter();
        tObj.SetDepth(-110f);
		tObj.SetAlpha(1.0f);
		
		float tTime = mNewMonsterScaleTime;
		float tElapsedTime = 0;
		float toAlpha = 0.0F;
		
		float tRad = tRot * Mathf.Deg2Rad;
		
		// Unit direction from the angle; 72 degrees gives about (0.309, 0.951).
		Vector2 tMoveVec = new Vector2(Mathf.Cos(tRad), Mathf.Sin(tRad));
		tMoveVec.Normalize();
		while (true)
        {
			if (tElapsedTime >= tTime)
			{
                tObj.SetAlpha(toAlpha);
                break;
            }
			Vector2 tVec = tObj.location;
			tVec += tMoveVec * 50;
			tObj.SetLocation(tVec);
            tObj.SetAlpha(Mathf.Lerp(1f, toAlpha, tElapsedTime/tTime));
            tElapsedTime += Time.deltaTime;
            yield return null;
        }
    }
	
	private IEnumerator IE_GetASlapByForceFinish(ZUIView tView)
    {
		// Fades in from alpha 0 to 1 while shrinking from scale 2 to 1 over mNextMissionSrideTime,
		// so halfway through the scale is 1.5.
		ZUIImage tObj = tView.AddView<ZUIImage>();
        tObj.SetTexture(PN_Resources.Load("Textures/_Scene_Common/Tutorial/tutorial_fadeout_images_02", typeof(Texture2D)) as Texture2D);
        tObj.AnchorCenter();
        tObj.AlignmentCenter();
        tObj.SetDepth(TUTORIAL_FINISH_ANIM_DEPTH);
		tObj.SetAlpha(0.0f);
		
		float tTime = mNextMissionSrideTime;
		float tElapsedTime = 0;
		float toAlpha = 1f;
		float tFromScale = 2f;
		while (true)
        {
			if (tElapsedTime >= tTime)
			{
                tObj.SetAlpha(toAlpha);
				tObj.SetScale(1f);
                break;
            }
            tObj.SetAlpha(Mathf.Lerp(0f, toAlpha, tElapsedTime/tTime));
			tObj.SetScale(Mathf.Lerp(tFromScale, 1f, tElapsedTime/tTime));
            tElapsedTime += Time.deltaTime;
            yield return null;
        }
		
		// Five stars 72 degrees apart cover the full circle (5 x 72 = 360), bursting outward
		// together. They are started on tView, not on mRoot.
		tView.StartCoroutine(IE_ShowStarByForceFinish(tView, 0));
		tView.StartCoroutine(IE_ShowStarByForceFinish(tView, 72));
		tView.StartCoroutine(IE_ShowStarByForceFinish(tView, 144));
		tView.StartCoroutine(IE_ShowStarByForceFinish(tView, 216));	
		tView.StartCoroutine(IE_ShowStarByForceFinish(tView, 288));	
    }
	
	private IEnumerator IE_ForceFinishTutorial()
    {
        // 連打しないために・・・
        mStep = 999;
        
        // 親ビューを作る
        ZUIView tTutorialAnimView = mRoot.AddView<ZUIView>("TutorialAnim");
        // Every ending image is added under this one parent view.
        tTutorialAnimView.AlignmentCenter();
        tTutorialAnimView.AnchorCenter();
        
        // The fade runs in parallel. With S = mNextMissionSrideTime, the three voice images start
        // at S, S+1 and S+2 seconds, the slap at S+3.5, and the save at S+4.5.
        mRoot.StartCoroutine(IE_ShowBlackFadeByForceFinish(tTutorialAnimView));
		
		yield return new WaitForSeconds( mNextMissionSrideTime );
		mRoot.StartCoroutine(IE_ShowVoiceByForceFinish(tTutorialAnimView, new Vector2(150, 0), MONSTER_SET_OFFSET_Y, mRewardItemTextureScale));
		yield return new WaitForSeconds( 1f );
		mRoot.StartCoroutine(IE_ShowVoiceByForceFinish(tTutorialAnimView, new Vector2(0, 0), 0f, mWhiteOutTime));
		yield return new WaitForSeconds( 1f );
		mRoot.StartCoroutine(IE_ShowVoiceByForceFinish(tTutorialAnimView, new Vector2(-150, 0), 0f, 1f));
		yield return new WaitForSeconds( 1.5f );
		mRoot.StartCoroutine(IE_GetASlapByForceFinish(tTutorialAnimView));

		yield return new WaitForSeconds( 1f );
		
		// チュートリアル情報の保存(CSV転送完了まで待つ)
        yield return mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_SaveTutorialData());
		
		// アセットを開放
        PN_SpriteDataPool.ClearEnemySpriteData();
		
		// 画面を真っ白にして遷移
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_WhiteFadeOut(mRoot, mNextMissionSrideTime));
        // Keeps the screen white once the fade-out coroutine finishes, so nothing else shows
        // before the scene change.
        mPlayScreen.backgroundColor = Color.white;
		
		// ホーム画面へ行く
        ChangeScene(PN_SceneManager.SCENE.MyFarm);
    }
    
    
    //
    // フレアソウル見せ・・・吹く
    //
    public IEnumerator IE_ShowFlareSoulGaugeByTutorial()
    {
        // Runs the gauge's tutorial display on the scene manager and finishes when it finishes.
        yield return PN_SceneManager.GetInstance().StartCoroutine(mUI_FlareSoulGauge.IE_ShowByTutorial());
    }
    public IEnumerator IE_DecreaseFlareSoul()
    {
        // Drops flare soul to FLARE_SOUL_TUTORIAL_DECREASE_NUM below its maximum and redraws the
        // gauge at once.
        ownPlayer.flareSoul = ownPlayer.maxFlareSoul - FLARE_SOUL_TUTORIAL_DECREASE_NUM;
        mUI_FlareSoulGauge.Refresh();
        yield return null;
    }
    public IEnumerator IE_IncreaseFlareSoul()
    {
        // After a 0.5 second pause, flare soul rises from its current value to the maximum over 1
        // second. With 40 of 100 it reads 70 at 0.5 seconds, and the final frame sets the maximum
        // exactly.
        yield return new WaitForSeconds(0.5f);
        
        // 時間で増加している感じを出す	
        float tTime = 1f;
        float tElapsedTime = 0;
        float tCurrentFlareSoul = ownPlayer.flareSoul;
        while (true)
        {
            if (tElapsedTime >= tTime)
            {
                ownPlayer.flareSoul = ownPlayer.maxFlareSoul;
                mUI_FlareSoulGauge.Refresh();
                // The producer frame is refreshed along with the gauge, so it follows the changing
                // flare soul value.
                mUI_UnitProducerFrame.Refresh();
                break;
            }
            ownPlayer.flareSoul = Mathf.Lerp(tCurrentFlareSoul, ownPlayer.maxFlareSoul, tElapsedTime/tTime);
            mUI_FlareSoulGauge.Refresh();
            mUI_UnitProducerFrame.Refresh();
            yield return null;
            tElapsedTime += Time.deltaTime;
        }
    }
    
    public void ForceSummonButtonEnable()
    {
        // ボタンを強制的に有効にする
        mUI_UnitProducerFrame.ForceButtonEnable();
    }
    public void RecoverSummonButton()
    {
        // ボタンを元に戻す
        mUI_UnitProducerFrame.RecoverButton();
    }
    
    
    
    // バトル結果のチュートリアル確認
    private IEnumerator IE_CheckBattleResultTutorial()
    {
        // Asks the manager for the battle-result tutorial, then waits while it reports one
        // showing; if none is shown, this ends without yielding.
        PN_TutorialManager.Instance.CheckMenuTutorial(eTutorialMenuType.BattleResult);
        
        while(PN_TutorialManager.Instance.isTutorialShown)
        {
            yield return null;
        }
    }
    
    // ワンオフチュートリアル用の処理
    public void AddExpAndGoldByTutorial()
    {
    }
    
    
    public void ShowRentalUnit()
    {
        mRoot.StartCoroutine(IE_ShowRentalUnit());
    }
    IEnumerator IE_ShowRentalUnit()
    {
        // Shows the rental unit, then after 15 seconds starts the LevelUpFS2 one-off tutorial on
        // the scene manager.
        mUI_UnitProducerFrame.ShowRentalUnit();
        yield return new WaitForSeconds(15f);
        PN_SceneManager.GetInstance().StartCoroutine(PN_TutorialManager.Instance.IE_ShowOneOffTutorial(eTutorialMenuType.LevelUpFS2));
    }
    public void UnlockFSLevel()
    {
        // Plays the flare level display as a coroutine on mRoot.
        mRoot.StartCoroutine(mUI_FlareSoulLevel.IE_ShowFlareLevel());
    }

    public void MoveCameraToEnemyTower()
    {
        // Pans the camera from side 0's home position to side 1's.
        mRoot.StartCoroutine(IE_MoveCameraByTutorial(GetHomePosition(0), GetHomePosition(1)));
    }
}
