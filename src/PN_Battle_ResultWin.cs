/*
 * Runs the battle result screen as a state machine. State_07_Result_Win and State_07_Result_Lose
 * switch on mStep and call the handler for the current RESULTWIN_STATE; each handler moves on with
 * SetNextScene once its timer, transition or animation ends, and the dispatcher returns true only
 * at FINISH. On the lose path, OnEnterStateByResultLose does the one-time work when a state is
 * entered, while the handlers do the per-call polling. UnitOut lines the deck monsters up and
 * creates one exp gauge per slot. BonusIn shows the gauges, then starts the exp and gold
 * coroutines, which count mBonusNumber up in steps that grow and can be skipped through IsSkip.
 * mTime is a call counter read through GetTimeRate, and mExpGuargeDict, keyed by monster masterId,
 * links the gauges made in UnitOut to the later level-up effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class PN_Battle
{
    /// <summary>
    /// Builds a small base image under the monster's root view, at -60 plus the tY offset from the
    /// UnitOut offset table. It hangs a progress bar from it, stores the bar in mExpProgressList by
    /// slot and the base in mExpGuargeDict by masterId, and leaves the base hidden until BonusIn
    /// activates it.
    /// </summary>
    private void CreateExpGauge(int tIndex, PN_UnitMonster tRoot, float tX, float tY)
    {
        ZUIImage tExpBase = tRoot.rootView.AddView<ZUIImage>("ExpBase" + tIndex);
        tExpBase.AlignmentCenterBottom();
        tExpBase.AnchorCenterBottom();
        tExpBase.SetSize(5, 5);
        tExpBase.SetDepth(-20.0f);
        tExpBase.SetLocation(new Vector2(0.0f, -60 + tY));
        tExpBase.SetColor(0x00FF0000);

        // Marks this result slot as showing a gauge.
        mDispMonsterFlag[tIndex] = true;

        float tExpGaugeState = mTDResultMonsterData[tIndex].startExpState;

        // A monster already at its level cap starts with a full bar, whatever startExpState holds.
        if (tRoot.monster.level == tRoot.monster.limitMaxLevel)
        {
            mExpProgressList[tIndex] = CreateMonsterExpGauge(tExpBase, 1.0f, tIndex);
        }
        else
        {
            mExpProgressList[tIndex] = CreateMonsterExpGauge(tExpBase, tExpGaugeState, tIndex);
        }

        // The level label is found by its view name. Its text comes from copyDeckMonster, the copy
        // that the exp coroutine raises while counting, not from the unit's own monster data.
        ZUILabel tLevel = (ZUILabel)mExpProgressList[tIndex].FindView("Level Level");
        tLevel.SetText(copyDeckMonster[tRoot.monster.id].level.ToString());
        // The same label color is applied in the exp coroutine whenever a monster sits at its cap.
        if (copyDeckMonster[tRoot.monster.id].level == copyDeckMonster[tRoot.monster.id].limitMaxLevel)
        {
            tLevel.SetColor(0xFFFFD303);
        }

        // Dictionary.Add throws on a duplicate key, so each masterId may get only one gauge per
        // result run.
        mExpGuargeDict.Add(tRoot.monster.masterId, tExpBase);
        tExpBase.SetActive(false);
    }

    #region State 07 Result

    // Result初期化
    private void State07Result_Init()
    {
        // Loads the result atlases and the bar textures that the gauges and level-up labels use,
        // then puts a plane the size of the play screen over everything at depth -500.
        mAtlas = (ZUIAtlas)PN_Resources.Load("Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas));
        mExpBarTexture = PN_Resources.Load("Sprites/99_Common/slider", "bar_base", typeof(Texture2D)) as Texture2D;
        mExpBarPramTexture = PN_Resources.Load("Sprites/99_Common/slider", "bar_grow", typeof(Texture2D)) as Texture2D;
        mNumberAtlas = (ZUIAtlas)PN_Resources.Load("Textures/_Scene_30_Game/", "number_default", typeof(ZUIAtlas));

        // 画面全体の覆い.
        mPlane = mRoot.AddView<ZUIImage>("ResultPlane");
        mPlane.SetSize(mPlayScreen.GetSize());
        mPlane.SetColor(0x00000000);
        mPlane.depth = -500.0f;
        // Interaction is switched on for the covering plane, which later hosts the lapis and gold
        // UI.
        mPlane.interaction.enabled = true;
        mPlane.SetLocationY(0);

        // Initialization is done in one call; the camera move starts on the next state.
        SetNextScene(RESULTWIN_STATE.CAMEREA_IN);
    }

    // カメラIN待機
    private void State07Result_CameraWait()
    {
        // Shared by the win and lose dispatchers. It counts calls into mTime until
        // GetTimeRate(1.0f) reaches 1. A cleared game then goes through the fortress, reward and
        // label states; otherwise it goes straight to the UI change.
        mTime++;
        float tTimeRate = GetTimeRate(1.0f);

        if (tTimeRate >= 1.0f)
        {
            if (IsGameCleared)
            {
                SetNextScene(RESULTWIN_STATE.FORTRESS_IN);
            }
            else
            {
                SetNextScene(RESULTWIN_STATE.RESULT_UI_CHANGE);
            }
        }
    }

    // LABEL演出
    private void State07ResultWin_LabelIn()
    {
        // Waits for the start label sprite to finish, then starts the fortress animation together
        // with the light effect state.
        if (mStartSprite.IsAnimationFinished())
        {
            SetNextScene(RESULTWIN_STATE.LABEL_EFFECT);
            ownFortress.PlayAnimation(0, 0);
        }
    }

    // Labelライトエフェクト
    private void State07ResultWin_LabelEffect()
    {
        // A fixed wait measured the same way as the camera wait, after which the shared UI change
        // state takes over.
        mTime++;
        float tTimeRate = GetTimeRate(1.0f);
        if (tTimeRate >= 1.0f)
        {
            SetNextScene(RESULTWIN_STATE.RESULT_UI_CHANGE);
        }
    }

	/// <summary>
	/// Builds the top-right container for money and lapis and seeds both views with the saved
	/// totals mSaveMoney and mSaveLapis. The gold coroutine later adds the award on top of these.
	/// The container then slides in.
	/// </summary>
	private void SetupResultLapisAndGoldUI()
	{
		//金石銭UIを生成
		mUI_Lapis = mPlane.AddView<ZUIImage>("UI_Result_Lapis");
		mUI_Lapis.SetSize(300f, 120f);
		mUI_Lapis.SetColor(0x0000FFFF);
		mUI_Lapis.AlignmentRightTop();
		mUI_Lapis.AnchorRightTop();
		mUI_Lapis.depth = PN_Battle.TUTORIAL_FINISH_ANIM_DEPTH;
		
		mGoldView = new PN_UI_Money();
		mGoldView.Create(mUI_Lapis, -5.0f);
		// Shows the saved amount at once; later increases go through AddMoney.
		mGoldView.ForceAdjustMoneyByParameter(mSaveMoney);
		
		mLapisView = new PN_UI_Lapis();
		mLapisView.Create(mUI_Lapis, -5.0f, null);
		mLapisView.SetLapis(mSaveLapis);

		SetLapisAndGoldMotion(0);
	}

    /// <summary>
    /// Slides the lapis and gold container horizontally by its own width. tDir 0 moves it from one
    /// width to the right back to its place (in); any other value moves it away by one width (out).
    /// It returns at once when the container was never built, because the reward exit calls it with
    /// 1 on both paths.
    /// </summary>
    private void SetLapisAndGoldMotion(int tDir)
    {
        if (mUI_Lapis == null)
        {
            return;
        }

        ZUIMotion tInAngle = ScriptableObject.CreateInstance<ZUIMotion>();
        tInAngle.location.enabled = true;
        tInAngle.location.repeat = 0;

        switch (tDir)
        {
            case 0:
                tInAngle.location.start = new Vector2(mUI_Lapis.GetSize().x, 0.0f);
                tInAngle.location.end = new Vector2(0.0f, 0.0f);
                break;
            default:
                tInAngle.location.start = new Vector2(0.0f, 0.0f);
                tInAngle.location.end = new Vector2(mUI_Lapis.GetSize().x, 0.0f);
                break;
        }

        // Duration scales with game speed; at gameSpeed 2 the slide takes 0.15 seconds.
        tInAngle.location.duration = 0.3f / gameSpeed;
        
        tInAngle.location.curve = ZUICurve.EaseInOutExpo;
        tInAngle.location.place = ZUIPlace.RelativeAndReplace;

        mUI_Lapis.transition.Play(tInAngle);
    }

    /// <summary>
    /// Result win. UIのチェンジ 上Buttonは右に去っていき,下Buttonは消える
    /// </summary>
    private void State07Result_ResultUIChange()
    {
        // Polled each call. It moves on only when both the upper and bottom UI transitions have
        // stopped, so it cannot finish while either is still animating.
        if (!mUIBottomView.transition.isPlaying &&
            !mUIUpperView.transition.isPlaying)
        {
            SetNextScene(RESULTWIN_STATE.UNIT_CHECK);
        }
    }

    /// <summary>
    /// Result win. ボーナスUI　INアニメ終わり!
    /// </summary>
    private void State07ResultWin_BonusIn()
    {
        // Once the board has finished and the coroutines are started, later calls in this state do
        // nothing, so the coroutines are never started twice.
        if (tBonusInAlreadyFinished)
        {
            return;
        }
        //INアニメ後にExpゲージを表示させる
        foreach (ZUIImage tItem in mExpGuargeDict.Values)
        {
            if (tItem == null)
            {
                // 消えている可能性があるので次に進む
                continue;
            }
            tItem.SetActive(true);
        }

        // 板の方が終わったら次に行く
        if (mCommonStartSprite.IsAnimationFinished())
        {
            tBonusInAlreadyFinished = true;

            //WaitSqiureを削除
            if (mWaitScreen != null)
            {
                mWaitScreen.DestroyImmediate();
                mWaitScreen = null;
            }

            MakeRibonAnim("parts_ribon_kakutoku_bonus_ssa", 
                mCommonBoardBaseView , -10.0f);
            LoopCommonBoard();

            // Fills addExpData for all 8 result slots; empty slots keep their previous value.
            for (int i = 0; i < 8; i++)
            {
                if (mTDResultMonsterData[i] != null)
                {
                    // The target counts gauge widths. Finish the current bar (1 - start), add one
                    // full bar per level-up, then add the end fill. With start 0.4, end 0.3 and
                    // one level-up that is 0.6 + 1 + 0.3 = 1.9 bars before scaling. The sum is
                    // scaled below.
                    float sExp = mTDResultMonsterData[i].startExpState;
                    float eExp = mTDResultMonsterData[i].endExpState;
                    float tLevel = mTDResultMonsterData[i].levelupCount;
                    float tLevelExpmaxExp = 1.0f - sExp;
                    tLevelExpmaxExp = tLevelExpmaxExp + 
                        1.0f * tLevel + eExp;

                    // The cast truncates toward zero; for example 1.9 bars with a mMagex10 of 10
                    // would give 19.
                    addExpData[i] = (int)(tLevelExpmaxExp * mMagex10);

                }
            }

            // Starts the count-up phase and switches to BONUS_GET, whose handler then counts calls
            // until it can leave.
            PlayGoldAndExpAnimation();
        }
    }

    /// <summery>
    /// ゴールドとエクスペリエンス演出
    /// </summery>
    private void PlayGoldAndExpAnimation()
    {
        //リザルトの経験、ゴールド演出中にスキップ可能
        ShowSkipButton();

        SetNextScene(RESULTWIN_STATE.BONUS_GET);

        //コルーチンに飛ばす
        rootOfRoot.StartCoroutine(State07ResultWin_BonusGetExpCorutine());

        // ゴールドコルーチン開始
        rootOfRoot.StartCoroutine(State07ResultWin_BonusGetGoldCorutine());
    }

    /// <summery>
    /// 経験値を加算した後のゲージの割合を求める
    /// </summery>
    private float GetBarSize(PN_P_MonsterData tData, int tExp, ref int addLevel)
    {
        // Adds tExp to the current experience, then walks i upward until the total falls below the
        // threshold for level+i+1. It sets addLevel to i and returns the overshoot past the
        // level+i threshold, divided by that threshold. Example: experience 80, tExp 50,
        // thresholds 100 for level+1 and 250 for level+2 give a total of 130. It passes the first
        // check, stops at i=1, and returns (130-100)/100 = 0.3 with addLevel 1. The loop has no
        // bound and ends only when some threshold lies above the total.
        int exp = tData.experience + tExp;
        for (int i = 0; ; i++)
        {
            if (exp - tData.GetNextExperience(tData.level + i + 1) < 0)
            {
                int difAmount = exp - tData.GetNextExperience(tData.level + i);
                addLevel = i;
                return (float)difAmount / tData.GetNextExperience(tData.level + i);
            }
        }
    }


    /// <summary>
    /// Counts the quest exp award into mBonusNumber[1] one tick at a time. Each tick it adds the
    /// same step to every deck member's copy in copyDeckMonster, then redraws that member's bar and
    /// level label and plays a flash the first time the member levels up.
    /// </summary>
    private IEnumerator State07ResultWin_BonusGetExpCorutine()
    {
        //リザルトの演出が飿ｩ定のフレームまでは演出を入らせない
        yield return mRoot.StartCoroutine(
            PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.3f, mSkipButton));

        // Members are read from slots 0 up to this count in mDeckBeforMonsterid and
        // mExpProgressList, so those first slots must all hold a monster with a gauge.
        int tDeckMemberNum = /*デッキの数*/GetPlayerDeckMonsterNum();

        ADXAudioSource tSource = PN_SoundADX.PlaySE( (int)PN_SoundADX.CUE_ID.RESULT_BONUS01 );

        int tDecNumber = 1;//1足していく

        // Holds the part of the award still to add; each step is taken from it.
        int tExpCount = battleDrop.get_quest_exp;//足し算していく最終の値

        //レベルアップしたか
        bool tIsLevelUp = false;

        //レベルアップアニメチェック
        bool[] tLvUpAnimTbl = new bool[tDeckMemberNum];

        while( true )
        {
            //リザルトの演出が飿ｩ定のフレームまでは演出を入らせない
            yield return mRoot.StartCoroutine(
            PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.01f, mSkipButton));

            // Example with an award of 10: the ticks add 1, 2 and 3, leaving 4. The step has grown
            // to 4, which is not below 4, so the else branch adds the last 4 and the total is
            // exactly 10. With skip pressed, the whole remainder goes in at once.
            if( tDecNumber < tExpCount  && !IsSkip )//増えきる10割当たり前に止まる
            {
                //足し算してる値だけを増やしていく
                mBonusNumber[ 1 ].number += tDecNumber;

                tExpCount -= tDecNumber;
            }
            else
            {
                // The step is set to the remainder so the monsters below receive the same amount
                // the counter just got.
                tDecNumber = tExpCount;
                mBonusNumber[ 1 ].number += tExpCount;
                tExpCount = 0;
            }

            //増えた分をバーの横にある文字にも増やす
            for (int index = 0; index < tDeckMemberNum; index++)
            {
                // Monsters are looked up by their pre-battle ids in slot order.
                PN_P_MonsterData tMonster = copyDeckMonster[ mDeckBeforMonsterid[index]];
                ZUIProgressBar tProgress = mExpProgressList[index];
                ZUILabel tLevelLabel = (ZUILabel)tProgress.FindView("Level Level");

                // The flash animation is loaded by the monster's type name on every tick, for
                // every member.
                SsAnimation tFlashAnim = PN_Resources.Load("Animation/Direction/Flash/", tMonster.gokohoTypeName, typeof(SsAnimation)) as SsAnimation;               

                // A capped monster gets no exp; its bar stays full and its label keeps the cap
                // color.
                if (tMonster.level >= tMonster.limitMaxLevel) 
                {
                    //レベルMAXならEXPバーもMAXまで増やす
                    tProgress.SetState( 1.0f );
                    tLevelLabel.SetColor(0xFFFFD303);
                }
                else 
                {
                    //モンスターのEXPを見て、レベルの境界を超えるならレベルを、そうじゃないならEXPを増加させる
                    tMonster.experience += tDecNumber;
                    int levelNow = 0;
                    float gageparcent = PN_UI_TDCombineBase.GetExpState(tMonster,ref levelNow);
                    // A changed level means at least one level-up this tick. The label and level
                    // are updated, and the flash is shown once per monster.
                    if (levelNow != tMonster.level)
                    {
                        tMonster.level = levelNow;
                        //レベルを上げる
                        if (tMonster.level == tMonster.limitMaxLevel)
                        {
                            // The last argument is true only when the new level equals the cap.
                            PN_UI_TDCombineBase.SetLevelUpLabel(
                               mExpGuargeDict[tMonster.masterId], 
                               mAtlas, 150.0f, true);
                        }
                        else
                        {
                            PN_UI_TDCombineBase.SetLevelUpLabel(
                               mExpGuargeDict[tMonster.masterId],
                               mAtlas, 150.0f, false);
                        }

                        // レベルアップを起こした場合光が溢れる演出
                        if ( tLvUpAnimTbl[ index ] == false ) 
                        {
                            ZUIView tEffectSprite = mExpGuargeDict[tMonster.masterId].AddView<ZUIView>("Effect View");
                            tEffectSprite.AlignmentCenter();
                            tEffectSprite.AnchorCenter();
                            tEffectSprite.SetLocationY( mMagex10 );
                            tEffectSprite.SetScale( mNewMonsterScaleTime );
                            tEffectSprite.depth = 45.0f;
                            PN_CommonUI.AddSprite(tEffectSprite, 
                                tFlashAnim, 
                                (int)PN_SSAnimePlayData.GOKOHO_ANIM.DEFAULT);
                            tLvUpAnimTbl[ index ] = true;

                            PN_Motion.WindowIn(tEffectSprite);
                        }

                        if (!tIsLevelUp)
                        {
                            tIsLevelUp = true;
                        }
                        // The fill is clamped to a full bar after a level-up.
                        if (gageparcent > 1.0f) { gageparcent = 1.0f; }
                    }
                    // Reaching the cap at any point forces the bar full from then on.
                    if (tMonster.level >= tMonster.limitMaxLevel)
                    {
                        gageparcent = 1.0f;
                    }
                    tProgress.SetState(gageparcent);
                    tLevelLabel.SetText(tMonster.level.ToString());

                }
            }

            //飿ｩ定値を超えたらだめよ
            if( tExpCount <= 0)//増える数が0になれば
            {
                mBonusNumber[ 1 ].number = battleDrop.get_quest_exp;
                break;
            }
            // The step grows by about a fifth plus one each tick: 1, 2, 3, 4, 5, 7, 9, 11, 14 and
            // so on, which keeps large awards short.
            tDecNumber = (int)(tDecNumber * 
                1.2f /*増えた数分足し算する値を増やす*/) + 1;
        }

        if (tExpCount <= 0)//増える数が0になったら
        {
            mBonusNumber[ 1 ].number = battleDrop.get_quest_exp;
        }

        // BonusGet reads this flag to open the level-up tutorial.
        if (tIsLevelUp)
        {
            mLevelUpMonster = true;
        }

        // Fades the count sound over mNextMissionSrideTime, waits the same time (skip-aware), then
        // stops it.
        if (tSource != null)
        {
            PN_SoundADX.StopSEFade(tSource, mNextMissionSrideTime);
            yield return mRoot.StartCoroutine
                (PN_Battle_ResultSkipButton.
                 IE_WaitForSecondByCheckSkip(mNextMissionSrideTime, mSkipButton));
            tSource.Stop();
        }
    }

    /// <summary>
    /// Counts the wave-clear gold into mBonusNumber[0] with the same growing step as the exp count,
    /// and feeds each step to the money view.
    /// </summary>
    private IEnumerator State07ResultWin_BonusGetGoldCorutine()
    {
        int tGoldCount = battleDrop.get_wave_clear_gold;

        //リザルトの演出が飿ｩ定のフレームまでは演出を入らせない
        yield return mRoot.StartCoroutine(
           PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.3f, mSkipButton));

        ADXAudioSource tSource = PN_SoundADX.PlaySE((int)PN_SoundADX.CUE_ID.RESULT_BONUS01);

        int tDecNumber = 1;//1足していく
        Debug.Log("mExpParameta[(int)EXP_PARAM.GOLD]" + tGoldCount);

        while (true)
        {

            //リザルトの演出が飿ｩ定のフレームまでは演出を入らせない
            yield return mRoot.StartCoroutine(
           PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.01f, mSkipButton));

            // With an award of 0, the first tick takes the else branch with a step of 0, adds
            // nothing to the money view and ends.
            if (tDecNumber < tGoldCount && !IsSkip)//増えきる10割当たり前に止まる
            {
                //足し算してる値だけを増やしていく
                mBonusNumber[ 0 ].number += tDecNumber;

                tGoldCount -= tDecNumber;
            }
            else
            {
                // The final step becomes the remainder, so the amounts passed to AddMoney add up
                // to the award: 1, 2, 3 and 4 for an award of 10.
                tDecNumber = tGoldCount;
                mBonusNumber[ 0 ].number += mBonusNumber[ 0 ].number;
                tGoldCount = 0;
            }
            mGoldView.AddMoney(tDecNumber);

            //飿ｩ定値を超えたらだめよ
            if (tGoldCount <= 0)//増える数が0になれば
            {
                // The counter is forced to the exact gold award when the count ends.
                mBonusNumber[ 0 ].number = battleDrop.get_wave_clear_gold;
                break;
            }
            tDecNumber = (int)(tDecNumber * 
                1.2f /*増えた数分足し算する値を増やす*/) + 1;
        }

        if (tSource != null)
        {
            PN_SoundADX.StopSEFade(tSource, mNextMissionSrideTime);
            yield return mRoot.StartCoroutine
                (PN_Battle_ResultSkipButton.
                 IE_WaitForSecondByCheckSkip(mNextMissionSrideTime, mSkipButton));
            tSource.Stop();
        }
    }

    /// <summary>
    /// Adds lapis one at a time, every 0.033 seconds (skip-aware). The view goes up and
    /// mBonusNumber[2] goes down together, and the rest is added at once when skip is pressed.
    /// </summary>
    private IEnumerator State07ResultWin_BonusGetLapisCorutine()
    {
        //リザルトの演出が飿ｩ定のフレームまでは演出を入らせない
        yield return mRoot.StartCoroutine(
           PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.3f, mSkipButton));

        int tLapisCount = battleDrop.get_wave_clear_lapis;

        while (true)
        {

            //リザルトの演出が飿ｩ定のフレームまでは演出を入らせない
            yield return mRoot.StartCoroutine(
           PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.033f, mSkipButton));

            // The count is checked only after adding, so every run adds at least one lapis.
            mLapisView.AddLapis(1);
            mBonusNumber[ 2 ].number--;
            tLapisCount--;

            if (IsSkip)
            {
                // The remaining count has already had this tick's lapis taken off, so the total
                // added equals the starting count when that count is 1 or more.
                mLapisView.AddLapis(tLapisCount);
                tLapisCount = 0;
            }

            //飿ｩ定値を超えたらだめよ
            if (tLapisCount <= 0)//増える数が0になれば
            {
                mBonusNumber[2].number = 0;
                break;
            }
        }
    }

    /// <summery>
    /// リザルトのボーナスを受け取る演出を行う
    /// </summery>
    private void State07ResultWin_BonusGet()
    {
        //ゴールド、ロブス増加演出が終わるまで回す
        //終わったら経験値レベルアップ演出する

        mRestTimeCount++;

        // Skip stops the gold and lapis coroutines by name on mPlane, forces the gold counter to
        // the award and pushes the call counter to the end value so this call finishes the phase.
        if (IsSkip)
        {
            Debug.Log("Skip Exp and Gold and Lapis Effect");
            mPlane.StopCoroutine("State07ResultWin_BonusGetGoldCorutine");
            mPlane.StopCoroutine("State07ResultWin_BonusGetLapisCorutine");
            mBonusNumber[ 0 ].number = battleDrop.get_wave_clear_gold;
            mRestTimeCount = 70;
        }

        // Without skip, the phase ends after 70 calls of this handler, counted from the first call
        // in BONUS_GET.
        if (mRestTimeCount >= 70)
        {
         
            // Starts the battle-result tutorial check before waiting for input.
            mRoot.StartCoroutine(IE_CheckBattleResultTutorial());

            //モンスターがレベルアップしているならレベルアップチュートリアルを再生
            if (mLevelUpMonster)
            {
                // Opens the one-off level-up tutorial only if the exp coroutine saw a level-up.
                PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.MONSTER_LEVEL_UP);
            }
            // Waits for player input before moving to BONUS_OUT.
            ChangeInputWaitScene(RESULTWIN_STATE.BONUS_OUT);
        }
    }
    
    /// <summery>
    /// リワードのアイコンを画面外に移動させる
    /// </summery>
    private void HideRewardWindow()
    {
        // Ends the common board if one exists, then starts the coroutine that moves the reward
        // icons out and chooses the next state.
        if ( mCommonBoardView != null) {
            EndCommonBoard();
        }
        mRoot.StartCoroutine( IE_RewardIconEndMove() );
    }

    /// <summary>
    /// リワードのアイコンを画面外に移動させる
    /// </summary>
    private IEnumerator IE_RewardIconEndMove()
    {
        // While the start sprite exists and its animation runs, the board base follows the
        // vertical position of the sprite's "base" part, mirrored. It loops once per frame. A null
        // sprite skips the loop entirely.
        while( mCommonStartSprite != null )
        {
            if( mCommonStartSprite.IsAnimationFinished() ) {
                break;
            }

            // アニメーション中にアイコン移動
            SsPart baloonPart = mCommonStartSprite.GetPart( "base" );
            Transform tLocaltransform = baloonPart.CreateTransform();
            
            mCommonBoardBaseView.SetLocation( 0f, tLocaltransform.localPosition.y * -1f );
            yield return null;
        }

        // Once the animation is done, the boards are destroyed and the lapis and gold container
        // slides out.
        DestroyLapisAndExpBoard();

		SetLapisAndGoldMotion(1);

        // A positive result leads to the treasure states; otherwise the flow goes to the helper
        // (otasuke) states.
        if (result > 0)
        {
            SetNextScene(RESULTWIN_STATE.TREASURE_IN);
        }
        else
        {
            SetNextScene(RESULTWIN_STATE.OTASUKE_IN);
        }
    }

    /// <summary>
    /// Returns the first of the 8 slots in player 0's monster data whose id matches, skipping empty
    /// slots. Returns -1 if none matches.
    /// </summary>
    private int GetPlayerDeckMonsterIndex(int tMonsterID)
    {
        for (int i = 0; i < 8; i++)
        {
            if (player[ 0 ].monsterData[ i ] == null)
            {
                continue;
            }
            if (player[ 0 ].monsterData[ i ].id == tMonsterID)
            {
                return i;

            }
        }
        return -1;
    }

    /// <summary>
    /// Searches the current deck order first and the pre-battle order second, so a monster found in
    /// both gets its current slot. -1 means it is in neither, and UnitOut sends it off screen.
    /// </summary>
    private int GetSortDeckMonsterIndex(int tMonsterID)
    {
        for (int i = 0; i < 8; i++)
        {
            if (mDeckMonsterid[ i ] == tMonsterID)
            {
                return i;
            }
        }
        for (int i = 0; i < 8; i++)
        {
            if (mDeckBeforMonsterid[ i ] == tMonsterID)
            {
                return i;
            }
        }   
        return -1;
    }

    /// <summery>
    /// モンスターを整理するアニメの１なり
    /// </summery>
    private void State07Result_UnitCheck()
    {
        // A short pause: it counts calls until GetTimeRate(0.5f) reaches 0.5, then the units are
        // arranged.
        mTime++;
        float tRate = GetTimeRate(0.5f);
        if (tRate >= 0.5f)
        {
            SetNextScene(RESULTWIN_STATE.UNIT_OUT);
        }
    }

    /// <summery>
    /// モンスターの整理演出
    /// </summery>
    private void State07Result_UnitOut()
    {

        // On the first call in this state (mTime still 0), it stores every unit's starting
        // position, which later serves as the start of each interpolation.
        if (mTime == 0)
        {
            SavePositionMonsterUnitAll(0);
        }


        mTime++;
        float tTimeRate = GetTimeRate(mNewMonsterScaleTime);
        Vector2 tPos = ownFortress.rootView.GetLocation();
        // Progress is scaled by 2.5, so units reach their targets well before the state ends.
        float tCurve = tTimeRate * 2.5f;

        tCurve = ZUIEasing.GetCurve(tCurve, ZUICurve.Linear);

        // Vertical sway is the sine of rate*400 degrees times mSwingAmplitude; a rate of 0.225
        // gives 90 degrees and the full amplitude.
        float tBlur = tTimeRate * 400.0f;
        float tBlurSin = Mathf.Sin(tBlur * Mathf.Deg2Rad) * mSwingAmplitude;
        

        int tDeckNum = GetPlayerDeckMonsterNum();

        // Rows are chosen by deck size minus one and columns by result slot; the value is
        // subtracted from each monster's height. Deck size must be 1 to 8, or the row index is out
        // of range.
        float[ , ] tOffsetTable = new float[ , ] {
             { 0.0f, 0.0f,  0.0f,  0.0f    , 0.0f   , 0.0f  , 0.0f, 0.0f },
             { 0.0f, 0.0f,  0.0f,  0.0f    , 0.0f   , 0.0f  , 0.0f, 0.0f },
             { 0.0f, -20.0f, -20.0f, 0.0f  , 0.0f   , 0.0f  , 0.0f, 0.0f },
             { 0.0f, 0.0f , -20.0f, -20.0f , 0.0f   , 0.0f  , 0.0f, 0.0f },
             { 0.0f, -20.0f , -20.0f, -60.0f, -60.0f, 0.0f  , 0.0f, 0.0f },
             { 0.0f, 0.0f , -20.0f, -20.0f , mUI_CharDepth, mUI_CharDepth, 0.0f, 0.0f },
             { 0.0f, -20.0f , -20.0f, mUI_CharDepth, mUI_CharDepth , mBoardOffset, mBoardOffset, 0.0f },
             {0f,        0f,     -10f,     -10f,     -25f,     -25f,     -35f,      -35f}
        }; 

        // Makes sure only one monster is placed per slot on each call; a second monster mapped to
        // the same slot exits to the right instead.
        bool[] tsetOffsetChack = new bool[8];

        for( int i = 0; i < mUnitList.Count; i++ )
        {
            if( mUnitList[ i ] is PN_UnitMonster )
            {
                PN_UnitMonster tTarget = mUnitList[ i ] as PN_UnitMonster;

                // Units on a nonzero site are removed on every call rather than arranged.
                if ( tTarget.site != 0 )
                {
                    tTarget.Kill();
                    continue;
                }
                
                // Non-helper player monsters are arranged; helpers fall to the exit branch below.
                if ( tTarget.site == 0  
                    && tTarget.helper == false) 
                {
                    int index = GetSortDeckMonsterIndex( tTarget.monster.id );

                    if ( index != -1 
                        && tsetOffsetChack[ index ] == false) 
                    {
                        // Linear blend from the saved start to the slot target. Example: start
                        // 100, target 300 and tCurve 0.5 give 200. Values of tCurve above 1 carry
                        // the unit past the target.
                        float posX = ( tPos.x + mResultPosition[ index ].x - tTarget.s_position ) * tCurve
                            + tTarget.s_position;
                        float posY = tTarget.baseLine - tTarget.monster.height * 0.3f;

                        tTarget.SetTransHeightCore( tTarget.monster.height * 0.3f );
                        // The height is divided by the monster's scale before it is placed.
                        posY /= tTarget.monster.scale;

                        tTarget.SetPotisionForceShadowPos( posX , 
                            posY + tBlurSin - 140.0f 
                            - tOffsetTable[ tDeckNum - 1 , index ] - 
                            MONSTER_SET_OFFSET_Y );
                        Debug.Log("tHeigh = " + posY);
                        tsetOffsetChack[index] = true;

                        // The figure scale is blended from 1 toward the monster's result scale
                        // with the same curve.
                        float scale = ( tTarget.GetMosterFigureScale() - 1.0f ) * tCurve + 1.0f;
                        tTarget.SetFigureViewScale(scale);
                    }
                    else 
                    {
                        // 並べないモンスターは画面外へ退場させる
                        float posX = ( GetHomePosition( 1 ) + 1000.0f - tTarget.s_position ) * tCurve
                            + tTarget.s_position;
                        tTarget.SetPosition( posX );
                        if( tTarget.position > GetHomePosition( 1 ) + 600.0f )
                        {
                            tTarget.rootView.SetActive( false );
                        }
                    }
                }
                else 
                {
                    float posX = ( GetHomePosition( 1 ) + 1000.0f - tTarget.s_position ) * tCurve
                        + tTarget.s_position;
                    tTarget.SetPosition( posX );
                    if( tTarget.position > GetHomePosition( 1 ) + 600.0f ) 
                    {
                        tTarget.rootView.SetActive( false );
                    }
                }
            }
        }
        
        // On the final call, each visible non-helper player monster with a valid slot is placed
        // again at y 730 and depth -550. Its exp gauge is created with that slot's table offset,
        // and then the bonus board starts.
        if (tTimeRate >= mNewMonsterScaleTime)
        {
            for( int i = 0; i < mUnitList.Count; i++ )
            {
                if( mUnitList[ i ] is PN_UnitMonster )
                {
                    PN_UnitMonster tTarget = mUnitList[ i ] as PN_UnitMonster;
                   
                    Debug.Log("tTarget = " + tTarget.monster.id);

                    if (tTarget != null
                        && tTarget.site == 0 
                        && tTarget.helper == false 
                        && tTarget.rootView.GetActive()) 
                    {
                        int index = 
                            GetSortDeckMonsterIndex(tTarget.monster.id);

                        // Skips monsters without a result slot, so CreateExpGauge only sees
                        // indices inside mResultPosition.
                        if ( index < 0 || index >= mResultPosition.Length ) { 
                            continue;
                        }

                        // リザルトでパネルの位置
                        float posX = ( tPos.x + mResultPosition[ index ].x - tTarget.s_position ) 
                            * tCurve + tTarget.s_position;
                        float posY = tTarget.baseLine - tTarget.monster.height * 0.3f;
                        tTarget.SetTransHeightCore( - tTarget.monster.height * 0.3f );
                        tTarget.rootView.SetLocationY( 730.0f );
                        tTarget.rootView.depth = -550.0f;

                        tTarget.SetPotisionForceShadowPos(posX, posY + tBlurSin - 140.0f - tOffsetTable[tDeckNum - 1, index] - MONSTER_SET_OFFSET_Y);

                        CreateExpGauge(index, tTarget, 0.0f, tOffsetTable[tDeckNum - 1, index]);
                    }
                }
            }

            SetNextScene(RESULTWIN_STATE.BONUS_IN);
        }
    }
    #endregion

    /// <summary>
    /// Drops the two light animation references and destroys the result animation view; both
    /// dispatchers call it on FINISH.
    /// </summary>
    private void DestroySsAnimaton() {
        if(mSSA_Light != null) {
            mSSA_Light = null;
        }
        if(mSSA_Light2 != null) {
            mSSA_Light2 = null;
        }
        if(mResultSSAView != null) {
            mResultSSAView.Destroy();
        }
    }

    #region State 07 Result_Lose
    /// <summary>
    /// The per-call dispatcher for a lost battle. INIT does no work here because
    /// OnEnterStateByResultLose builds the screen on entry. It returns true only at FINISH, after
    /// stopping all sound effects and animations.
    /// </summary>
    private bool State_07_Result_Lose()
    {
        switch((RESULTWIN_STATE)mStep)
        {
        case RESULTWIN_STATE.INIT:
            break;
        case RESULTWIN_STATE.CAMEREA_IN:
            State07ResultLose_CameraIn();
            break;
        case RESULTWIN_STATE.CAMERA_WAIT:
            State07Result_CameraWait();
            break;
        case RESULTWIN_STATE.RESULT_UI_CHANGE:
            State07Result_ResultUIChange();
            break;
        case RESULTWIN_STATE.UNIT_CHECK:
            State07Result_UnitCheck();
            break;
        case RESULTWIN_STATE.UNIT_OUT:
            State07Result_UnitOut();
            break;

        case RESULTWIN_STATE.BONUS_IN:
            State07ResultWin_BonusIn();
            break;
        case RESULTWIN_STATE.BONUS_GET:
            State07ResultWin_BonusGet();
            break;
        case RESULTWIN_STATE.EVOL_MONSTER:
            State07ResultWin_EvolutionStart();
            break;
        case RESULTWIN_STATE.EVOL_MONSTER_LOOP:
            State07ResultWin_EvolutionLoop();
            break;

        case RESULTWIN_STATE.OTASUKE_IN:
            State07ResultWin_OtasukeIn();
            break;
        case RESULTWIN_STATE.OTASUKE_LOOP:
            State07ResultWin_OtasukeLoop();
            break;
        case RESULTWIN_STATE.OTASUKE_OUT:
            State07ResultLose_OtasukeOut();
            break;
        case RESULTWIN_STATE.GRIDEFFECT_IN:
            State07ResultLose_FadeOut();
            break;
        case RESULTWIN_STATE.FINISH:
            PN_SoundADX.StopSEAll();
            DestroySsAnimaton();
            return true;
        }

        return false;
    }

    private void OnLeaveStateByResultLose(RESULTWIN_STATE tOldState)
    {
    }

    /// <summary>
    /// Runs once per state change on the lose path. It starts the end-of-battle coroutine, builds
    /// the result screen, adds the BGM and the lapis and gold UI on BONUS_IN, and creates the fade
    /// that GRIDEFFECT_IN waits on.
    /// </summary>
    private void OnEnterStateByResultLose(RESULTWIN_STATE tNewState)
    {
        switch(tNewState)
        {
        case RESULTWIN_STATE.SERVER_ACCESS:
            State07ResultLose_ServerAccess();
            break;
        case RESULTWIN_STATE.INIT:
            State07ResultLose_Init();
            break;
        case RESULTWIN_STATE.BONUS_IN:
            PN_SoundADX.PlayBGM( PN_SoundADX.CUE_ID.RESULT_BONUS_BGM, true );
			SetupResultLapisAndGoldUI();
            break;
        case RESULTWIN_STATE.GRIDEFFECT_IN:
            mResultLoseFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.Out, 1.0f);
            break;
        }
    }
    
    /// <summary>
    /// Starts the battle end coroutine with false as its argument.
    /// </summary>
    private void State07ResultLose_ServerAccess()
    {
        // サーバーアクセスなど待ちに入ります
        mRoot.StartCoroutine( IE_End( false ) ); // バトルの終了
    }
    
    private void State07ResultLose_Init()
    {
        State07Result_Init();
    }
    
    /// <summary>
    /// Doubles the rate and eases it, so the camera reaches its target when the rate hits 0.5. X
    /// moves from mLocationBaseX toward home position 0 and scale from mScaleBase toward 1; at a
    /// rate of 0.25 the blend input is 0.5.
    /// </summary>
    private void State07ResultLose_CameraIn()
    {
        mTime++;
        float tRate = GetTimeRate(0.5f);
        float tTimeRate = tRate * 2f;

        tTimeRate = ZUIEasing.GetCurve(tTimeRate, ZUICurve.EaseInOut);
        
        mLocationMoveX = ( GetHomePosition( 0 ) - mLocationBaseX ) * tTimeRate + mLocationBaseX;
        mScaleMove = ( 1.0f - mScaleBase ) * tTimeRate + mScaleBase;
        
        UpdateBackground();
        
        if (tRate >= 0.5f) 
        {
            // Plays fortress 0's animation 3,1 as the camera settles.
            SetNextScene(RESULTWIN_STATE.CAMERA_WAIT);
            mUnitFortress[ 0 ].PlayAnimation( 3, 1 );
        }
    }
    
    /// <summary>
    /// Waits for the helper board transition to stop, or proceeds at once if there is no board. The
    /// effect character slides out and its sub-image fades from 1 to 0 in 0.1 seconds and destroys
    /// itself.
    /// </summary>
    private void State07ResultLose_OtasukeOut()
    {
        bool tCheck = true;
        
        if (mOtasukeBoard != null) 
        {
            tCheck = !mOtasukeBoard.transition.isPlaying;
        }
        
        if (tCheck) 
        {

            // 動作終了していないなら行わない
            ZUIMotion tMotion = null;
            if (mEffectChara != null) 
            {
                tMotion = GetSrideInMotion(1);
                tMotion.location.place = ZUIPlace.RelativeAndReplace;

                mEffectChara.transition.Play(tMotion);
            }
            if (mEffectCharaSubImage != null) 
            {
                tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                tMotion.alpha.enabled = true;
                tMotion.alpha.start = 1.0f;
                tMotion.alpha.end = 0.0f;
                tMotion.alpha.duration = 0.1f;
                
                mEffectCharaSubImage.transition.Play(tMotion);
                mEffectCharaSubImage.transition.autoDestroy = true;
            }
            
            SetNextScene(RESULTWIN_STATE.GRIDEFFECT_IN);
        }
    }

    /// <summary>
    /// Needs the fade created when GRIDEFFECT_IN was entered; it finishes when that fade stops
    /// playing.
    /// </summary>
    private void State07ResultLose_FadeOut()
    {
        if (!mResultLoseFade.IsPlaying())
        {
            SetNextScene(RESULTWIN_STATE.FINISH);
        }
    }  

    #endregion

    /// <summary>
    /// The per-call dispatcher for a won battle. It adds fortress, reward, label, treasure, mission
    /// module, combine and fortress exit states to the shared flow. SERVER_ACCESS, INIT,
    /// TREASURE_OUT, FIRST_CLEAR_PRICE, MODULE_TEXT_EFFECT and COMBINE_END do nothing here per
    /// call. It returns true only at FINISH.
    /// </summary>
    private bool State_07_Result_Win()
    {
        switch((RESULTWIN_STATE)mStep)
        {
        case RESULTWIN_STATE.SERVER_ACCESS:
            break;
        
        case RESULTWIN_STATE.INIT:
            // リザルト初期化
            break;
        case RESULTWIN_STATE.CAMEREA_IN:
            // カメラ演出
            State07ResultWin_CameraIn();
            break;
        case RESULTWIN_STATE.CAMERA_WAIT:
            // カメラ演出終了待機
            State07Result_CameraWait();
            break;

        case RESULTWIN_STATE.FORTRESS_IN:
            // 要塞演出
            State07ResultWin_FortressIn();
            break;
        case RESULTWIN_STATE.REWARD_POP:
            // リワード演出
            State07Result_RewardPop();
            break;
        case RESULTWIN_STATE.REWARD_WAIT:
            // リワード演出終了待機
            State07Result_RewardWait();
            break;

        case RESULTWIN_STATE.LABEL_IN:
            // LABEL演出
            State07ResultWin_LabelIn();
            break;
        case RESULTWIN_STATE.LABEL_EFFECT:
            // Labelライトエフェクト
            State07ResultWin_LabelEffect();
            break;
            
        case RESULTWIN_STATE.RESULT_UI_CHANGE:
            //リザルトのUIチェンジ
            State07Result_ResultUIChange();
            break;
            
        case RESULTWIN_STATE.UNIT_CHECK:
            //ユニットOUTのチェック
            State07Result_UnitCheck();
            break;
        
        case RESULTWIN_STATE.UNIT_OUT:
            //Result時のユニット整理
            State07Result_UnitOut();
            break;
            
        case RESULTWIN_STATE.BONUS_IN:
            //ボーナス入ってくる
            State07ResultWin_BonusIn();
            break;

        case RESULTWIN_STATE.BONUS_GET:
            //ボーナスゲットー
            State07ResultWin_BonusGet();
            break;
        
        case RESULTWIN_STATE.EVOL_MONSTER:
            // デッキのモンスターに一定の数値以上になっているモンスターがいるか
            State07ResultWin_EvolutionStart();
            break;
        case RESULTWIN_STATE.EVOL_MONSTER_LOOP:
            // 発光体
            State07ResultWin_EvolutionLoop();
            break;

        case RESULTWIN_STATE.TREASURE_IN:
            //お宝ゲット演出
            State07ResultWin_TreasureIn();
            break;
        case RESULTWIN_STATE.TREASURE_GET:
            //スタンプ終了
            State07ResultWin_TreasureGet();
            break;
        case RESULTWIN_STATE.TREASURE_OUT:
            break;

        case RESULTWIN_STATE.FIRST_CLEAR_PRICE:
            break;

        //クエスト報酬モジュールの処理
        case RESULTWIN_STATE.MODULE_IN:
        {
            State07ResultWin_MissionIn();
            break;
        }
        case RESULTWIN_STATE.MODULE_LARGE_STAMP:
        {
            State07ResultWin_MissionLargeStamp();
            break;
        }
        case RESULTWIN_STATE.MODULE_SMOLE_STAMP:
        {
            State07ResultWin_MissionSmoleStamp();
            break;
        }
        
        case RESULTWIN_STATE.MODULE_TEXT_EFFECT:
        {
            break;
        }
        
        case RESULTWIN_STATE.MODULE_NEXT_IN:
        {
            State07ResultWin_MissionNextIn();
            break;
        }
        
        case RESULTWIN_STATE.MODULE_NEXT_EFFECT:
        {
            State07ResultWin_MissionNextEffect();
            break;
        }
        
        case RESULTWIN_STATE.MODULE_OUT:
        {
            State07ResultWin_MissionOut();
            break;
        }
        
        // モジュールの合成処理
        case RESULTWIN_STATE.COMBINE_CHECK:
        {
            State07ResultWin_CombineCheck();
            break;
        }
        
        case RESULTWIN_STATE.COMBINE:
        {
            State07ResultWin_Combine();
            break;
        }
        case RESULTWIN_STATE.COMBINE_END:
        {
            break;
        }

        case RESULTWIN_STATE.OTASUKE_IN:
            State07ResultWin_OtasukeIn();
            break;
        case RESULTWIN_STATE.OTASUKE_LOOP:
            State07ResultWin_OtasukeLoop();
            break;
        case RESULTWIN_STATE.OTASUKE_OUT:
            State07ResultWin_OtasukeOut();
            break;

        case RESULTWIN_STATE.FORTRESS_GETRIDE:
            State07ResultWin_FortressGetRide();
            break;
        case RESULTWIN_STATE.FORTRESS_OUT:
            State07ResultWin_FortressOut();
            break;

        case RESULTWIN_STATE.GRIDEFFECT_IN:
            State07ResultWin_GridEffectIn();
            break;

        case RESULTWIN_STATE.FINISH:
            PN_SoundADX.StopSEAll();
            DestroySsAnimaton();
            return true;
        }

        return false;
    }

    private void OnLeaveStateByResultWin(RESULTWIN_STATE tOldState)
    {
    }
}
