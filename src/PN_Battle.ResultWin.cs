/*
 * Runs the victory side of the battle result screen as a state machine over RESULTWIN_STATE.
 * OnEnterStateByResultWin does the one-time work when a state begins, and the State07 methods are
 * polled once per frame and move on by calling SetNextScene or ChangeInputWaitScene. Most timed
 * steps count frames in the shared mTime, turn them into seconds with GetTimeRate, and jump to
 * their end when IsSkip is set. Longer sequences such as evolution, the auto-combine fades and
 * combine rewards run as coroutines. These report back through flags like
 * tEvolMonsterCoroutineRuning or by calling SetNextScene themselves, and the polling states wait
 * on those flags or on mMaskFade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ICSharpCode.SharpZipLib.Zip;


public partial class PN_Battle
{
    /// <summary>
    /// Entry actions for each result state, run once as the state begins. The per-frame work for
    /// the same state lives in the State07 methods. States with no case here, and BONUS_IN, need
    /// nothing on entry.
    /// </summary>
    void OnEnterStateByResultWin(RESULTWIN_STATE tNewState)
    {
        switch (tNewState)
        {
            case RESULTWIN_STATE.SERVER_ACCESS:
                State07ResultWin_ServerAccess();
                break;

            case RESULTWIN_STATE.INIT:
                State07ResultWin_Init();
                break;

            case RESULTWIN_STATE.BONUS_IN:
                break;

            case RESULTWIN_STATE.TREASURE_IN:
                CreateTreasureBoard(mPlane);
                break;

            case RESULTWIN_STATE.TREASURE_OUT:
                // When a common board exists it is closed through EndCommonBoard. Otherwise the
                // lapis, exp and common board views are torn down directly. In both cases the
                // treasure icons then start their closing move.
                if(mCommonBoardBaseView != null)
                {
                    EndCommonBoard();
                }
                else
                {
                    DestroyLapisAndExpBoard();
                }

                mRoot.StartCoroutine(IE_TreasureIconEndMove());
                break;

            case RESULTWIN_STATE.FIRST_CLEAR_PRICE:
                // The first-clear reward coroutine runs only when the server returned a non-empty
                // reward array. A null or empty array goes straight on to MODULE_IN.
                if(netTDEndData.given_first_clear_rewards != null && 0 < netTDEndData.given_first_clear_rewards.Length)
                {
                    mRoot.StartCoroutine(IE_FirstClearPrice());
                }
                else
                {
                    SetNextScene(RESULTWIN_STATE.MODULE_IN);
                }
                break;

            case RESULTWIN_STATE.MODULE_IN:
                // The mission board is shown only when the mission feature is unlocked.
                // Otherwise the combine check comes next.
                if(PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.Mission))
                {
                    CreateMissionBoard(mPlane);
                }
                else
                {
                    SetNextScene(RESULTWIN_STATE.COMBINE_CHECK);
                }
                break;

            case RESULTWIN_STATE.COMBINE_CHECK:
                // With no fusion results the combine states are skipped entirely. Otherwise a mask
                // fade starts going out here, and State07ResultWin_CombineCheck waits for it to
                // stop playing before it does anything.
                if(!IsAutoCombineOccured)
                {
                    SetNextScene( RESULTWIN_STATE.OTASUKE_IN );
                    break;
                }
                
                Texture2D tex = PN_Resources.Load("Textures/_Scene_Common", "symbol", typeof(Texture2D)) as Texture2D;
                mMaskFade = new PN_UI_MaskFade();
                mMaskFade.Create( rootOfRoot, tex, 0xff000000, 33f, -730f, 0.5f );
                mMaskFade.StartOut();
                break;

            case RESULTWIN_STATE.COMBINE_END:
                State07ResultWin_CombineEnd();
                break;
                
            case RESULTWIN_STATE.FORTRESS_IN:
                // Only the fortress at index 0 has its HP bar hidden; the one at index 1 is left
                // as it is.
                mUnitFortress[0].setHiddenHpBar(true);
                break;
        }
    }	//member void OnEnterStateByResultWin(RESULTWIN_STATE tNewState)

    /// <summary>
    /// 自動合成が発生しているか.
    /// </summary>
    private bool IsAutoCombineOccured
    {
        // Read both when COMBINE_CHECK is entered and again in State07ResultWin_CombineCheck. It
        // counts the fusion entries in netTDEndData, so any non-empty list means a combine
        // happened.
        get
        {
            // 合成情報のリストが0件よりも大きければ、自動合成が発生していると判定する.
            return netTDEndData.GetFusionInfos().Count > 0;
        }
    }

    /// <summary>
    /// Reports the clear through OnGameCleared, then hands the ending to the IE_End coroutine,
    /// started with true, on mRoot.
    /// </summary>
    void State07ResultWin_ServerAccess()
    {
        OnGameCleared();
        mRoot.StartCoroutine(IE_End(true));
    }

    /// <summary>
    /// Packs the ids of the current deck's first 8 slots into a fresh array of 8, keeping their
    /// order and padding with -1. Slots with an id below 1 are dropped. For example, ids {12, 0, 7,
    /// -1, 3, ...} give {12, 7, 3, -1, ...}. The deck must have at least 8 slots or indexing
    /// throws.
    /// </summary>
    int[] SetDeckMonsterId()
    {
        PN_P_DeckData d = PN_P_DeckData.current;
        int tCount = 0;
        int[] deckMonsterId = new int[] {-1, -1, -1, -1, -1, -1, -1, -1};
        for (int i = 0; i < 8; ++i)
        {
            if (d.monsterId[i] < 1)
            {
                continue;
            }
            deckMonsterId[tCount] = d.monsterId[i];
            ++tCount;
        }
        return deckMonsterId;
    }
    /// <summary>
    /// Turns the frame counter mTime into seconds by dividing by frameRate, capped at tMaxTime. For
    /// example, with frameRate 30 and mTime 45 the result is 1.5, but with tMaxTime 0.5 it returns
    /// 0.5. Callers compare the result with the same cap to detect that a step has finished.
    /// </summary>
    float GetTimeRate(float tMaxTime) //member
    {
        float tRate = mTime / frameRate;
        if (tRate > tMaxTime) tRate = tMaxTime;
        return tRate;
    }
    /// <summary>
    /// Counts slots across the whole monsterId array whose id is 0 or more, so a slot holding 0
    /// counts here even though SetDeckMonsterId skips it.
    /// </summary>
    int GetPlayerDeckMonsterNum() //member
    {
        PN_P_DeckData d = PN_P_DeckData.current;
        int deckSlotNum = d.monsterId.Length;
        int deckMonsterNum = 0;

        for (int i = 0; i < deckSlotNum; ++i)
        {
            if (d.monsterId[i] >= 0)
            {
                ++deckMonsterNum;
            }
        }
        return deckMonsterNum;
    }
    /// <summary>
    /// Returns true only while the own fortress is playing an animation whose PlayCount is still
    /// positive. Once the count has run out, it restarts animation 3 and returns false, so
    /// State07Result_RewardPop can go ahead.
    /// </summary>
    bool IsPlayerFortressAnimation()
    {
        if(!ownFortress.IsPlayAnimation())
        {               // 再生していない.
            return false;
        }
        if(ownFortress.GetSprite().PlayCount <= 0)
        {               // 再生回数が足りないので次の再生.
            ownFortress.PlayAnimation(3, 1, false);
            return false;
        }
        return true;
    }

//------------------------------------------------------------------------------
    void State07ResultWin_Init()
    {
        // Puts every monster unit into its victory and state poses. It also loads the particle
        // prefab that State07ResultWin_LageStampDelegate attaches to the large stamp.
        State07Result_Init();
        SetVictoryMonsterUnitAll(5, 0);
        SetStateMonsterUnitAll(2, 0);
        mHoushaEffect=UnityEngine.Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/mission_particle", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        
        // The clear stamp texture is loaded only the first time, and the cached one is reused
        // after that.
        if( mClearStampTex == null )
        {
            mClearStampTex = PN_Resources.Load( "Textures/_Scene_30_Game/", "mission_clear", typeof(Texture2D) ) as Texture2D;
        }
    }
    /// <summary>
    /// Moves the camera from mLocationBaseX to home position 1 and the scale from mScaleBase to 1.
    /// The time is capped at 0.5 s and doubled into a 0 to 1 rate, then eased in and out. For
    /// example, at 0.25 s the raw rate is 0.5 before easing. At 0.5 s the rate reaches exactly 1,
    /// so the camera lands on its target in the same frame the state changes.
    /// </summary>
    void State07ResultWin_CameraIn()
    {
        mTime++;
        float tRateBase = GetTimeRate(0.50f); //この時間でベース値の遷移が終わる
        float tRate = tRateBase*2;                   //tRateは0.0f～1.0fの値  この値を変化率として、ベース値から座標を割り出す
        tRate = ZUIEasing.GetCurve(tRate, ZUICurve.EaseInOut);
        mLocationMoveX = ((GetHomePosition(1) - mLocationBaseX) * tRate) + mLocationBaseX;
        mScaleMove = ((1.0f - mScaleBase) * tRate) + mScaleBase;
        UpdateBackground();
        if(tRateBase >= 0.5f)
        {
            SetNextScene(RESULTWIN_STATE.CAMERA_WAIT);
            // The fortress at index 1 is marked dead at the moment the camera arrives, while the
            // own fortress starts animation 2.
            mUnitFortress[1].mDeathFlag = true;
            ownFortress.PlayAnimation(2, 0, false);
        }
    }

    /// <summary>
    /// Waits until the own fortress animation allows it, then spawns one coin pop per 100 gold and
    /// one per started 10 of the remaining gold. The same is done for quest exp, and all pops are
    /// started together. For example, 345 gold gives 3 pops flagged true (i &lt; goldTotal) plus
    /// (45 + 9) / 10 = 5 more, 8 in total. Exactly 300 gives 3 pops with none extra.
    /// </summary>
    void State07Result_RewardPop()
    {
        if(this.IsPlayerFortressAnimation())
        {               // 再生中の場合は次に進めない.
            return;
        }
        int goldTotal = battleDrop.get_wave_clear_gold/100;
        int goldRemainder = (battleDrop.get_wave_clear_gold%100+9) / 10;
        int tPopCount = goldTotal + goldRemainder;
        for(int i=0;i<tPopCount;++i)
        {
            PN_UI_ResultPopReward tmp_popReward = new PN_UI_ResultPopReward();
            tmp_popReward.Create(mUnitFortress[1].rootView, mAtlas, Vector2.zero, "icon_coin01", i<goldTotal, 210);
            mPopRewardList.Add( tmp_popReward );
        }
        {
            // 経験値をコイン用に使用している配列にいれている.
            int expTotal = battleDrop.get_quest_exp/100;
            int expRemainder = (battleDrop.get_quest_exp%100+9) / 10;
            tPopCount = expTotal + expRemainder;
            for(int i=0;i<tPopCount;++i)
            {
                PN_UI_ResultPopReward tmp_expPop = new PN_UI_ResultPopReward();
                tmp_expPop.Create(mUnitFortress[1].rootView, mAtlas, Vector2.zero, "icon_exp", i<expTotal, 0);
                mPopRewardList.Add( tmp_expPop );
            }
        }
        
        foreach ( PN_UI_ResultPopReward u in mPopRewardList )
        {
            if ( u != null )
            {
                u.Start();
            }
        }

        SetNextScene(RESULTWIN_STATE.REWARD_WAIT);
    }

    /// <summary>
    /// Holds the reward pops on screen for 1.5 s of frames, then enters LABEL_IN and builds the
    /// quest clear label in the same frame.
    /// </summary>
    void State07Result_RewardWait()
    {
        mTime++;
        float tRate = GetTimeRate(1.5f);
        if(tRate >= 1.5f)
        {
            SetNextScene(RESULTWIN_STATE.LABEL_IN);

            State07Result_CreateResultLabelImamge();
        }
    }
    /// <summary>
    /// Slides the own fortress 550 units left of home position 1 with an ease-in over 0.5 s. Each
    /// frame it interpolates from the fortress's current position, not from a fixed start. At 0.5 s
    /// the rate is 1, so it lands exactly on the target and then plays animation 3 once before the
    /// reward pop.
    /// </summary>
    void State07ResultWin_FortressIn()
    {
        mTime++;
        float tRateBase = GetTimeRate(0.50f); //この時間でベース値の遷移が終わる
        float tRate = tRateBase*2;                   //tRateは0.0f～1.0fの値  この値を変化率として、ベース値から座標を割り出す
        tRate = ZUIEasing.GetCurve(tRate, ZUICurve.EaseIn);
        //毎フレーム動かす砦の座標　0になったら＋-550分元の位置にもどす
        float moveFortressX;
        moveFortressX = ((GetHomePosition(1) + (-550.0f) - ownFortress.position)*tRate)+ownFortress.position;
        ownFortress.SetPosition(moveFortressX);
        if(tRateBase >= 0.5f)
        {
            SetNextScene(RESULTWIN_STATE.REWARD_POP);
            ownFortress.PlayAnimation(3, 1, false);
        }
    }
    /// <summary>
    /// Coroutine that polls every frame until mAudioSource stops playing. It then starts the
    /// looping Win music when result is above 0, or the Lose music otherwise. If mAudioSource is
    /// null it ends at once and plays nothing.
    /// </summary>
    System.Collections.IEnumerator EndJingle()
    {
        if(mAudioSource != null) 
        {
	        while(true)
            {
	            if(!mAudioSource.isPlaying)
                {
                    // ジングル再生終わった
                    if(result > 0)
                        PN_SoundADX.PlayBGM( (int)PN_SoundADX.BGM.Win, true );
                    else
                        PN_SoundADX.PlayBGM( (int)PN_SoundADX.BGM.Lose, true );
                    break;
	            }
	            yield return null;
            }
        }
    }
    /// <summary>
    /// Adds a view the size of the plane at the character depth, with a sprite that plays
    /// mQuestClearAnimation once. The sound effect, the looping win music and the voice line all
    /// start in the same call.
    /// </summary>
    void State07Result_CreateResultLabelImamge()
    {
        mQuestClearView = mPlane.AddView<ZUIView>("ResultLabel");
        mQuestClearView.AlignmentCenter();
        mQuestClearView.AnchorCenter();
        mQuestClearView.SetLocation(0.0f, 0.0f);
        mQuestClearView.SetSize(mPlane.size);
        mQuestClearView.SetDepth(mUI_CharDepth);
        mStartSprite= mQuestClearView.gameObject.AddComponent<SsSprite>();
        mStartSprite.Animation = mQuestClearAnimation;
        mStartSprite.PlayAtStart = true;
        mStartSprite.PlayCount =1;
        mStartSprite.Play();

        PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Mission_Start );
		PN_SoundADX.PlayBGM( (int)PN_SoundADX.BGM.Win, true );
        PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Quest_clear );
    }
    

    /// <summary>
    /// Checks the 8 result slots and goes to the evolution loop if any non-null slot has a non-zero
    /// isEvolution. Otherwise it goes straight to EVOL_MOSNTER_END. The running flag is raised
    /// before the coroutine starts, so State07ResultWin_EvolutionLoop cannot see it cleared before
    /// the coroutine has run.
    /// </summary>
    void State07ResultWin_EvolutionStart()
    {
        bool tIsEvolMomster = false;
        for(int i=0; i<8; i++)
        {
            if(mTDResultMonsterData[i]!=null && mTDResultMonsterData[i].isEvolution!=0)
            {
                tIsEvolMomster=true;
            }
        }

        if(tIsEvolMomster)
        {
            SetNextScene(RESULTWIN_STATE.EVOL_MONSTER_LOOP);
            tEvolMonsterCoroutineRuning = true;
            mRoot.StartCoroutine( EvolutionMonsterLoop());
        }
        else
        {
            SetNextScene(RESULTWIN_STATE.EVOL_MOSNTER_END);
        }
    }

    /// <summary>
    /// After a 0.3 s delay, swaps the unit's sprite to the Idle animation of the evolved monster
    /// and loops it. Nothing changes if the sprite is null, the id is 0 or less, or the animation
    /// fails to load.
    /// </summary>
    IEnumerator ChangeEvolMonstetFigure(int loadMonsterId, SsSprite tSprite)
    {
        // Evolの戦闘不能モーションが2.5秒くらいかかってるので少し遅らせる.
        yield return new UnityEngine.WaitForSeconds(0.30f);

        if(tSprite!=null && 0<loadMonsterId)
        {
            SsAnimation tSSA = PN_MonsterSprite.LoadAnimation( loadMonsterId, "Idle");
            if(tSSA!=null)
            {
                tSprite.Animation = tSSA;
                tSprite.PlayCount = 0; //ループ設定
                tSprite.Play();
            }
        }
    }
    
    /// <summary>
    /// Fades in a black mask, plays one evolution window per evolved slot in slot order, then fades
    /// the mask out and clears tEvolMonsterCoroutineRuning. The fades step alpha by 0.05 per frame,
    /// so each takes about 20 frames. Each window waits for the previous one to finish its Loop.
    /// </summary>
    IEnumerator EvolutionMonsterLoop()
    {
        tEvolMonsterCoroutineRuning = true;
        yield return null; //この処理の前にtEvolMonsterWindowが作られるので待つ

        ZUIImage tBlackMask = mPlane.AddView<ZUIImage>("evol mask");
        tBlackMask.AlignmentCenter();
        tBlackMask.AnchorCenter();
        tBlackMask.SetSize(mPlane.GetSize());
        tBlackMask.SetColor(0xbf000000);
        tBlackMask.SetDepth(-200);
        tBlackMask.SetAlpha(0.00f);
        while(true)
        {
            yield return null;
            tBlackMask.SetAlpha(tBlackMask.alpha+0.05f);
            if(tBlackMask.alpha>=1.00f)
            {
                tBlackMask.SetAlpha(1.00f);
                break;
            }
        }



        for(int i=0; i<8; i++)
        {
            CTDNetResult.cFusionResultData tFutionResult = mTDResultMonsterData[i];
            if(tFutionResult!=null)
            {
                // Only a positive isEvolution counts as evolving here.
                bool isEvolution = (tFutionResult.isEvolution>0)?true:false;
                if(isEvolution)
                {
                    // 進化アニメーション
                    PN_UI_MonsterEvoltionAndLimitBreak evolWindo = new PN_UI_MonsterEvoltionAndLimitBreak();
                    // The monster before fusion comes from copyDeckMonster by its id, and the one
                    // after fusion from PN_P_MonsterData.hash, cast to PN_P_MonsterData.
                    PN_P_MonsterData befMosnter = copyDeckMonster[tFutionResult.base_player_monster_before_fusion.id];
                    PN_P_MonsterData aftMonster = (PN_P_MonsterData)PN_P_MonsterData.hash[tFutionResult.base_player_monster_after_fusion.id];
                    
                    evolWindo.Create(tBlackMask, -1,null, aftMonster, befMosnter, null,  true, false, true, 0, false);
                    
                    // 進化前モンスターを進化後に変更
                    for(int j=0; j<mUnitList.Count; j++)
                    {
                        if(mUnitList[j] is PN_UnitMonster)
                        {
                            PN_UnitMonster tTarget = mUnitList[j] as PN_UnitMonster;

                            if(tTarget.monster.id==befMosnter.id)
                            {
                                SsSprite       tSprite = tTarget.GetSprite();
                                mRoot.StartCoroutine( ChangeEvolMonstetFigure(aftMonster.masterId, tSprite));
                            }
                        }
                    }
                    
                    yield return mRoot.StartCoroutine(evolWindo.Loop());
                    yield return null; //ちょっとまつ

                    evolWindo.Destroy();
                }
            }
        }

        yield return null;
        while(true)
        {
            yield return null;
            tBlackMask.SetAlpha(tBlackMask.alpha-0.05f);
            if(tBlackMask.alpha<=0.00f)
            {
                tBlackMask.SetAlpha(0.00f);
                break;
            }
        }
        tBlackMask.Destroy();

        tEvolMonsterCoroutineRuning = false;
    }
    
    /// <summary>
    /// Polls the flag that EvolutionMonsterLoop clears as its last step, and moves on once it is
    /// down.
    /// </summary>
    void State07ResultWin_EvolutionLoop()
    {
        if(!tEvolMonsterCoroutineRuning)
        {
            SetNextScene(RESULTWIN_STATE.EVOL_MOSNTER_END);
        }
    }
    
//------------------------------------------------------------
    void DestroyLapisAndExpBoard()
    {
        if(mUI_Lapis != null)
        {
            mUI_Lapis.DestroyImmediate();
            mUI_Lapis = null;
        }
        if(mExpBoard != null )
        {
            mExpBoard.DestroyImmediate();
            mExpBoard = null;
        }
        if(mCommonBoardBaseView != null)
        {
            mCommonBoardBaseView.DestroyImmediate();
            mCommonBoardBaseView = null;
        }
        if(mCommonBoardView != null)
        {
            mCommonBoardView.DestroyImmediate();
            mCommonBoardView = null;
        }
    }

    /// <summary>
    /// Skipping sets the board-open sprite speed to 1000 so it finishes almost at once. Only after
    /// it has finished does the ribbon appear and the board loop start before the treasure reveal.
    /// </summary>
    void State07ResultWin_TreasureIn()
    {
        if( IsSkip )
        {
            mCommonStartSprite.Speed = 1000;
        }
        if( mCommonStartSprite.IsAnimationFinished() )
        {
            MakeRibonAnim( "parts_ribon_bouken_clear_ssa", mCommonBoardBaseView, 10 );
            LoopCommonBoard();
            SetNextScene(RESULTWIN_STATE.TREASURE_GET);
        }
    }
    /// <summary>
    /// Step machine that reveals one treasure per pass, with mTrasureStep as the step and
    /// mTreasureIndex as the item. Step 0 whitens the icon and adds a light effect, steps 1 to 3
    /// bring in a large copy of the icon, and steps 4 to 6 add the NEW text. Step 7 waits, then
    /// shrinks the large copy back onto the icon. Step 8 restores the icon, and step 30 moves on to
    /// the next item.
    /// </summary>
    void State07ResultWin_TreasureGet()
    {
        float tTimeRate = 0.0f;
        ZUIView tpBase = null;
        ZUIImage tpView = null;
        ZUIImage tpLabel = null;

		// With no icons, or an index past the list, the step becomes 999, which no case handles.
		// The only thing that then applies is the end check at the bottom, which ends the state
		// when the index equals the count.
		if( mTreasureViewList.Count == 0 || mTreasureViewList.Count <= mTreasureIndex )
		{			// 画像数０、報酬表示数０の場合.
			tpBase = null;
			tpView = null;
			tpLabel = null;
			mTrasureStep = 999;
		}
		else
		{
		    tpBase = mTreasureBaseList[mTreasureIndex];
		    tpView = mTreasureViewList[mTreasureIndex];
		    tpLabel = mTreasureLabelList[mTreasureIndex];
		}        
        
        // While a new-monster window exists, the whole step machine pauses until that window's
        // Update returns true. The window is then destroyed and the step jumps to 30, so the same
        // call advances to the next item.
        if(mNewMonsterWindow!=null)
        {
            if(!mNewMonsterWindow.Update())
            {
                return;
            }
            // Once the window's white-out has ended, the light effect is removed and the icon gets
            // its reward texture back in multiply mode. The texture is passed by ref, so the icon
            // reference may be replaced.
            if(mNewMonsterWindow.IsWhiteOutEnd()&&mResultSSAView!=null)
            {//追加画像への対応なのでダーティハックです
                mResultSSAView.Destroy();
                mResultSSAView = null;
                GetRewardItemTexture( mTreasureIndex, ref tpView );
                tpView.SetOperation( ZUIRenderer.ZUIOperation.Multiplication );
                tpView.SetColor( 0xffffffff );
            }
            mNewMonsterWindow.Destroy();
            mNewMonsterWindow = null;
            PN_Motion.FadeIn( tpLabel, 0.0f, mNextMissionSrideTime );
            mTrasureStep = 30;
        }
        //マイセットが錬成で捉えられた場合のNEWモンスター処理＆エフェクトはこちら
        switch(mTrasureStep)
        {
        // Resets mTime and starts whitening the icon over mWhiteOutTime after a 0.1 s delay. A
        // light effect is added on top. If the reward is new, the new-monster window is also
        // opened, which pauses the later steps as described above.
        case 0:
            ++mTrasureStep;
            mTime = 0;
            {
                tpView.SetOperation( ZUIRenderer.ZUIOperation.Interpolation );
                tpView.SetColor(0xffffffff);
                ZUIMotion zuiMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                
                zuiMotion.delay = 0.1f;
                zuiMotion.duration = mWhiteOutTime;
    
                zuiMotion.repeat = 0;
                
                zuiMotion.lerp.enabled = true;
                zuiMotion.lerp.start = 0.0f;
                zuiMotion.lerp.end = 1.0f;
                tpView.transition.Play(zuiMotion);
                
                mResultSSAView = tpView.AddView<ZUIView>( "EffectSSAView" );
                mResultSSAView.AlignmentCenter();
                mResultSSAView.AnchorCenter();
                mResultSSAView.SetSize(__MARGIN, __MARGIN);
                mResultSSAView.SetDepth(mUI_CharDepth);
                SsSprite mSSAClearSprite= mResultSSAView.gameObject.AddComponent<SsSprite>();
                mSSAClearSprite.Animation = mSSA_Light;
                mSSAClearSprite.Play();

                PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Full_of_light );
                //新規モンスターかどうか判定
                mRewardItemIsNEW = GetRewardIsNew(mTreasureIndex);

                //新規モンスターだった場合はnewMonsterWindowでモンスターを「らせん状に浮かび上がらせて」から
                //かまえた箱の位置に、モンスターを縮小移動させるアニメーションをさせる
                if(mRewardItemIsNEW)
                {
                    mNewMonsterWindow = new PN_UI_NewMonsterWindow();
                    mNewMonsterWindow.Create(mPlane, mUI_CharDepth, PN_Work.tdNetReslt.rewardList[mTreasureIndex].resource_content, 1, mAtlas, 1);
                    mNewMonsterWindow.WindowIn(mWhiteOutTime);
                    
                }
            }
            break;
            
        // Waits for the whitening to finish, or skips straight to its end when the player skips.
        case 1:
            //だんだん白く光っていく演出が終わったら報酬ビックバージョンの抜けの追加を行う
            if( !tpView.transition.isPlaying )
            {
                ++mTrasureStep;
            }
            else if ( IsSkip )
            {
                tpView.transition.SkipToLast();
            }
            break;

        // Builds the large reward image at depth -60 and hides the original icon, saving the
        // icon's depth so step 8 can restore it. Both get a 1 to 0 lerp. New rewards are shown at
        // double scale with a second light effect, a 1 s delay and a 1.2 s duration. Other rewards
        // are placed on the icon, with no delay and a 1 s duration.
        case 2:
            mBigRewardImage = tpBase.AddView<ZUIImage>( "CenterRewardImag" );
            mBigRewardImage.AlignmentCenter();
            mBigRewardImage.AnchorCenter();
            mBigRewardImage.SetLocationY( 36 );
            mBigRewardImage.SetOperation( ZUIRenderer.ZUIOperation.Interpolation );
            mBigRewardImage.SetColor( 0xffffffff );
            GetRewardItemTexture( mTreasureIndex, ref mBigRewardImage );
            GetRewardItemTexture( mTreasureIndex, ref tpView );

            tpView.SetAlpha(0);
            
            float tDelayTime = 0.0f;
            float tDurationTime = 1.0f;
            
            mDepthSave = tpView.GetDepth();
            
            mBigRewardImage.SetDepth( -60 );
            
            if(mRewardItemIsNEW)
            {
                mBigRewardImage.SetScale( 2.0f );

                //のこり5000ms+1000ms（伸び終わり～コマ送り時間）で光文字エフェクトを再生、リザルトのSSAが存在するのでとりあえず先に消す
                mResultSSAView.DestroyImmediate();
                mResultSSAView = null;

                mResultSSAView = mBigRewardImage.AddView<ZUIView>( "2ndSSAView" );
                mResultSSAView.AlignmentCenter();
                mResultSSAView.AnchorCenter();
                mResultSSAView.SetSize(400, 400);
                mResultSSAView.SetDepth(0.5f);
                SsSprite mSSAClearSprite= mResultSSAView.gameObject.AddComponent<SsSprite>();
                mSSAClearSprite.Animation = mSSA_Light2;
                mSSAClearSprite.Play();
                tDelayTime = 1.0f;
                tDurationTime = 1.2f;
            }
            else
            {
                if(mResultSSAView!=null)
                {//NEWじゃない場合のSSAは白く光終わったところで、ここで消す
                    mResultSSAView.Destroy();
                    mResultSSAView = null;
                }
             
                mBigRewardImage.SetLocation( tpView.GetLocation() );
            }
        
            ZUIMotion zuiMotion01 = ScriptableObject.CreateInstance<ZUIMotion>();
        
            zuiMotion01.delay = tDelayTime;
            zuiMotion01.duration = tDurationTime;
            
            zuiMotion01.repeat = 0;
            
            zuiMotion01.lerp.enabled = true;
            zuiMotion01.lerp.start = 1.0f;
            zuiMotion01.lerp.end = 0.0f;
            zuiMotion01.lerp.place = ZUIPlace.RelativeAndReplace;
            
            mBigRewardImage.transition.Play(zuiMotion01);
            
            ZUIMotion zuiMotion02 = ScriptableObject.CreateInstance<ZUIMotion>();

            zuiMotion02.delay = tDelayTime;
            zuiMotion02.duration = tDurationTime;
            
            zuiMotion02.repeat = 0;
            
            zuiMotion02.lerp.enabled = true;
            zuiMotion02.lerp.start = 1.0f;
            zuiMotion02.lerp.end = 0.0f;
            zuiMotion02.lerp.place = ZUIPlace.RelativeAndReplace;
            
            tpView.transition.Play(zuiMotion02);
            

            
            mTrasureStep++;

            break;

        // Once the large image's transition is done, the label fades in. New rewards then go on to
        // the NEW text steps 4 to 6, and others skip ahead to step 7.
        case 3:
            if ( IsSkip )
            {
                mBigRewardImage.transition.SkipToLast();
            }
            if( mBigRewardImage.transition.isPlaying )
            {
                break;
            }
            PN_Motion.FadeIn(tpLabel, 0.0f, mNextMissionSrideTime);

            if(mRewardItemIsNEW)
            {//new報酬だった場合は、モンスター名の表示演出に進む
                mTrasureStep = 4;
            }
            else
            {//newじゃない場合モンスターアイコンのデータをここで消してしまう
                mTrasureStep = 7;
            }
            break;

        // Switches both images from interpolation to multiply mode with white, which ends the
        // whitening on both.
        case 4:
            //tpViewにあるアイコンが、BigRewardImageにバトンタッチして
            //かまえたポーズの情報をスキップし、待機モーションでループする
            tpView.SetOperation( ZUIRenderer.ZUIOperation.Multiplication );
            tpView.SetColor( 0xffffffff );
            mBigRewardImage.SetOperation( ZUIRenderer.ZUIOperation.Multiplication );
            mBigRewardImage.SetColor( 0xffffffff );
            mTrasureStep = 5;
            break;

        case 5:
            
            //モンスター名の上にNEWの演出を表示(logo/text_newmonster)

            {
                // The NEW text is a child of the large image, so it moves with it. It springs from
                // scale 0 to 1 with an elastic ease over mWhiteOutTime. mTime is reset so that
                // step 7 can time from zero.
                mNewRewardImage = mBigRewardImage.AddView<ZUIImage>( "mNewRewardImage" );
                mNewRewardImage.SetAtlas( mAtlas, "text_newmonster", true );
                mNewRewardImage.SetLocationY( 60 );
                mNewRewardImage.AlignmentCenter();
                mNewRewardImage.AnchorCenter();
                
                //おっきくなるアニメーション
                ZUIMotion zuiMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                                   
                zuiMotion.scale.enabled = true;
                
                zuiMotion.scale.delay = 0.0f;
                zuiMotion.scale.duration = mWhiteOutTime;
                
                zuiMotion.scale.start = new Vector2(0.0f, 0.0f);
                zuiMotion.scale.end = new Vector2(1.0f, 1.0f);
                zuiMotion.scale.curve = ZUICurve.EaseOutElastic;
                zuiMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
                
                mNewRewardImage.transition.Play(zuiMotion);
            }
            mTrasureStep = 6;
            //再生時間の管理目処つけるために0に初期化 mTime
            mTime = 0;
            
            if(mResultSSAView!=null)
            {//NEWの四角ET終了と同時に白く光る演出を消す
                mResultSSAView.Destroy();
                mResultSSAView = null;
            }
            
            break;

        // Waits for the NEW text to finish scaling, or skips it. mTime is reset again before step
        // 7.
        case 6:
            if( !mNewRewardImage.transition.isPlaying )
            {
                mTrasureStep = 7;
                mTime = 0;
            }
            else if ( IsSkip )
            {
                mNewRewardImage.transition.SkipToLast();
            }
            break;

        // Holds the large image for mNextMissionSrideTime seconds, or ends at once on skip. It
        // then animates the image's scale and location from its current values to the icon's over
        // mNewMonsterScaleTime, and removes the NEW text.
        case 7:
            mTime++;
            tTimeRate = GetTimeRate(mNextMissionSrideTime);
            if ( IsSkip )
            {
				tTimeRate = mNextMissionSrideTime;
            }
            
            if( tTimeRate >= mNextMissionSrideTime)
            {
                mTrasureStep = 8;
                mTime = 0;
                ZUIMotion zuiMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                
                zuiMotion.repeat = 0;
                
                zuiMotion.scale.enabled = true;
                
                zuiMotion.scale.duration = mNewMonsterScaleTime;
                
                zuiMotion.scale.start = new Vector2(mBigRewardImage.scale.x, mBigRewardImage.scale.y);
                
                zuiMotion.scale.end = new Vector2(tpView.scale.x, tpView.scale.y);
                
                zuiMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
                
                
                zuiMotion.location.enabled = true;
                
                zuiMotion.location.duration = mNewMonsterScaleTime;
                zuiMotion.location.start = mBigRewardImage.GetLocation();

                zuiMotion.location.end = tpView.GetLocation();
                zuiMotion.location.place = ZUIPlace.AbsoluteAndReplace;
                
                mBigRewardImage.transition.Play(zuiMotion);
                
                if(mNewRewardImage != null)
                {
                    mNewRewardImage.DestroyImmediate();
                }
            }
            break;

        // When the shrink is done, the large image is destroyed and the icon is shown again at its
        // saved depth. Step 30 then moves on to the next item.
        case 8:
            if ( IsSkip )
            {
                mBigRewardImage.transition.SkipToLast();
            }
            //mBigRewardImageが小さくなったらtpViewを-50から0に戻す
            if( !mBigRewardImage.transition.isPlaying )
            {
                mBigRewardImage.Destroy();
                tpView.SetAlpha(1);
                tpView.SetDepth(mDepthSave);
                mTrasureStep = 30;
            }

            break;

        case 30:
            mTrasureStep = 0;
            mTreasureIndex++;
            break;
        }

        //報酬の最後かどうか
        if(mTreasureIndex == mTreasureViewList.Count)
        {
            PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.GET_TREASURE);
            ChangeInputWaitScene( RESULTWIN_STATE.TREASURE_OUT );
        }
    }
    /// <summary>
    /// Waits for the mask fade started on entry to stop, then 0.3 s more (or none on skip), then
    /// runs Combine. If no combine animations were queued it goes straight to COMBINE_END.
    /// Otherwise it opens the auto-combine window and goes to COMBINE. Either way the old mask fade
    /// is replaced by a new one that starts fading in.
    /// </summary>
    void State07ResultWin_CombineCheck()
    {
        if( mMaskFade.IsPlaying() )
        {
            return;
        }
        
        mTime ++ ;
                
        float tTimeRate = GetTimeRate(0.3f);
        if ( IsSkip )
        {
            tTimeRate = 0.3f;
        }
        if(tTimeRate < 0.3f)
        {
            return;
        }
                        
        if( IsAutoCombineOccured )
        {
            Combine();
            if( PN_Work.combineAniamtion.Count == 0 )
            {
                SetNextScene( RESULTWIN_STATE.COMBINE_END );
            }
            else
            {
                mUI_AutoCombine = new PN_UI_AutoCombine();
                mUI_AutoCombine.Create( mPlane, -700.0f, mAtlas, 1 );
                mUI_AutoCombine.WindowIn();
                SetNextScene( RESULTWIN_STATE.COMBINE );
            }

            mMaskFade.Destroy();
            mMaskFade = null;

            Texture2D tex = PN_Resources.Load("Textures/_Scene_Common", "symbol", typeof(Texture2D)) as Texture2D;
            mMaskFade = new PN_UI_MaskFade();
            mMaskFade.Create( rootOfRoot, tex, 0xff000000, 33f, -730f, 0.5f );
            mMaskFade.StartIn();
        }
    }
    
    /// <summary>
    /// Waits in 0.02 s steps for the fade-in to finish, then drives the auto-combine window by
    /// calling OnFixedUpdate once per frame until IsFinish. It then fades out, waits 0.25 s,
    /// destroys the window and fades back in. Each fade's mask is destroyed before the next one is
    /// created, so only one is alive at a time.
    /// </summary>
    System.Collections.IEnumerator State07ResultWin_Combine_Coroutine()
    {
        while( mMaskFade.IsPlaying() )
        {
            yield return new UnityEngine.WaitForSeconds(0.02f);
        }
        mMaskFade.Destroy();
        mMaskFade = null;

        yield return new UnityEngine.WaitForSeconds(0.02f);

        if( null != mUI_AutoCombine)
        {
            while(!mUI_AutoCombine.IsFinish())
            {
                mUI_AutoCombine.OnFixedUpdate();
                yield return null;
            }
        }

        Texture2D tMaskTex = PN_Resources.Load("Textures/_Scene_Common", "symbol", typeof(Texture2D)) as Texture2D;

        mMaskFade = new PN_UI_MaskFade();
        {
            mMaskFade.CreateAndStartOut(rootOfRoot, tMaskTex,-730.0f);
        }
        
        while( mMaskFade.IsPlaying() )
        {
            yield return new UnityEngine.WaitForSeconds(0.02f);
        }

        yield return new UnityEngine.WaitForSeconds(0.25f);

        if( null != mUI_AutoCombine)
        {
            mUI_AutoCombine.Destroy();
        }
    
        mMaskFade.Destroy();
        mMaskFade = null;

        mMaskFade = new PN_UI_MaskFade();
        {
            mMaskFade.CreateAndStartIn(rootOfRoot, tMaskTex,-730.0f);
        }
        
        while( mMaskFade.IsPlaying() )
        {
            yield return new UnityEngine.WaitForSeconds(0.02f);
        }

        yield return new UnityEngine.WaitForSeconds(0.04f);   // 1F
        SetNextScene( RESULTWIN_STATE.COMBINE_END );
    }

    /// <summary>
    /// Starts the combine coroutine on mPlane only on the first call. mCombineLoopCoroutinFlag
    /// stops the later per-frame calls from starting it again.
    /// </summary>
    void State07ResultWin_Combine()
    {
        if( !mCombineLoopCoroutinFlag )
        {
            mPlane.StartCoroutine( State07ResultWin_Combine_Coroutine() );

            // コルーチン実行は一回.
            mCombineLoopCoroutinFlag = true;
        }
    }

    /// <summary>
    /// The coroutine runs on the scene manager instead of mRoot or mPlane.
    /// </summary>
    void State07ResultWin_CombineEnd()
    {
        PN_SceneManager.GetInstance().StartCoroutine( IE_CombineEnd() );
    }

    /// <summary>
    /// Shows the combine price window and waits for its coroutine only when the combine produced a
    /// positive price, then continues to OTASUKE_IN.
    /// </summary>
    System.Collections.IEnumerator IE_CombineEnd()
    {
        if( 0 < PN_Work.priceByCombineResult )
        {
            yield return  PN_SceneManager.GetInstance().StartCoroutine( PN_CommonUtility.IE_ShowPriceByCombineResultWindow() );
        }  
        SetNextScene( RESULTWIN_STATE.OTASUKE_IN );
    }
    
    /// <summary>
    /// Once the mission board stops animating, adds the mission ribbon and removes the common board
    /// base. If the mission was cleared and a current panel exists, a large stamp drops from scale
    /// 2 to 1 while fading in over 0.3 s on the panel's first icon. Otherwise mTime is reset and
    /// the board moves straight to MODULE_OUT.
    /// </summary>
    void State07ResultWin_MissionIn()
    {
        if(this.mMissionBoard.transition.isPlaying)
        {                       // アニメーション中はスルー.
            return;
        }
        MakeRibonAnim("parts_ribon_mission_clear_ssa", mMissionBoard, mUI_CharDepth);
        if(mCommonBoardBaseView != null)
        {
            mCommonBoardBaseView.DestroyImmediate();
        }
        if(mMissionCleared&&mNowMissionPanel!=null)
        {
            
            SetNextScene(RESULTWIN_STATE.MODULE_LARGE_STAMP);
            mLageStampImage = mNowMissionPanel.iconList[0].AddView<ZUIImage>("LargeStamp");
            mLageStampImage.SetSize(__SAFETY_MARGIN, __SAFETY_MARGIN);
            mLageStampImage.AlignmentCenter();
            mLageStampImage.AnchorCenter();
            mLageStampImage.SetTexture(mClearStampTex);
            ZUIMotion zuiMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                   
            zuiMotion.duration = 0.3f;
            
            zuiMotion.scale.enabled = true;
            zuiMotion.scale.start = new Vector2(2.0f, 2.0f);
            zuiMotion.scale.end   = new Vector2(1.0f, 1.0f);
            zuiMotion.scale.curve     =  ZUICurve.EaseOut;
            
            
            zuiMotion.alpha.enabled = true;
            zuiMotion.alpha.start = 0.0f;
            zuiMotion.alpha.end = 1.0f;
            
            mLageStampImage.transition.Play(zuiMotion);
            // The finish callback adds the burst particle and sound once the stamp has landed.
            mLageStampImage.transition.SetOnFinishDelegate(State07ResultWin_LageStampDelegate);
            
        }
        else
        {
            //失敗してたら普通にモジュール隠してスモール
            mTime = 0;
            SetNextScene(RESULTWIN_STATE.MODULE_OUT);
        }
        
    }
    /// <summary>
    /// Attaches the particle prefab loaded in State07ResultWin_Init to the stamp. It adds a
    /// PN_UI_AutoDestroy component with time set to 1.3, then plays the display sound.
    /// </summary>
    void State07ResultWin_LageStampDelegate( ZUITransition t )
    {
        
        ZUIParticle tParticle = mLageStampImage.AddView<ZUIParticle>();
        tParticle.AlignmentCenter();
        tParticle.AnchorCenter();
        tParticle.SetDepth(0.5f);
        tParticle.SetParticleObject( mHoushaEffect );
        PN_UI_AutoDestroy tAutoDestroy = tParticle.gameObject.AddComponent<PN_UI_AutoDestroy>();
        tAutoDestroy.time = 1.3f;
        
        PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Display );
    }

    /// <summary>
    /// Moves on only after mWhiteOutTime seconds have passed and the stamp's transition has
    /// stopped. Skipping forces both: the time and the transition jump to their end in the same
    /// frame.
    /// </summary>
    void State07ResultWin_MissionLargeStamp()
    {
        mTime++;
        
        float tTimeRate = GetTimeRate(mWhiteOutTime);
        if ( IsSkip )
        {
            tTimeRate = mWhiteOutTime;
            mLageStampImage.transition.SkipToLast();
        }
        if(tTimeRate >= mWhiteOutTime)
        {
            //ゆっくりできた
            if( !mLageStampImage.transition.isPlaying )
            {
                mRoot.StartCoroutine( IE_MissionClearWait() );
                
                SetNextScene( RESULTWIN_STATE.MODULE_TEXT_EFFECT );
            }
        }
    }

    /// <summary>
    /// Finish callback for the small stamp; it only plays the stamp sound.
    /// </summary>
    void State07ResultWin_SmoleStampDelegate( ZUITransition t )
    {
        
        PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Stamp );
    }

    /// <summary>
    /// After the small stamp lands, slides in the next mission panel if there is one. Otherwise it
    /// waits for input before MODULE_OUT.
    /// </summary>
    void State07ResultWin_MissionSmoleStamp()
    {
        if(!mStampImage.transition.isPlaying)
        {
            if( mNextMissionPanel != null )
            {
                SetNextScene(RESULTWIN_STATE.MODULE_NEXT_IN);
            }
            else
            {
                ChangeInputWaitScene(RESULTWIN_STATE.MODULE_OUT );
            }
        }
    }
    /// <summary>
    /// mMissionNextStep 0 starts the next panel's slide once, and step 1 then waits 2 s of frames
    /// (or ends at once on skip) before MODULE_NEXT_EFFECT.
    /// </summary>
    void State07ResultWin_MissionNextIn()
    {

        if( mMissionNextStep == 0 )
        {
            mMissionNextStep = 1;
            ZUIMotion zuiMotion = ScriptableObject.CreateInstance<ZUIMotion>();
            
            zuiMotion.delay = 0.0f;
            
            zuiMotion.location.enabled = true;
    
            zuiMotion.location.repeat = 0;

            // The panel starts half a plane width plus PANEL_OFFSET to the right and slides to 0
            // over 0.3 / gameSpeed seconds. For example, at gameSpeed 2 it takes 0.15 s, with
            // alpha rising from 0 to 1 over the same time.
            zuiMotion.location.start = new Vector2((mPlane.GetSize().x * 0.5f) + PANEL_OFFSET, 0.0f);
            zuiMotion.location.end   = new Vector2(0.0f, 0.0f);
            zuiMotion.location.duration = (0.300f / gameSpeed);
            zuiMotion.location.place    =  ZUIPlace.RelativeAndReplace;
            zuiMotion.location.curve    =  ZUICurve.Linear;
            
            zuiMotion.alpha.enabled = true;
            zuiMotion.alpha.start = 0.0f;
            zuiMotion.alpha.end = 1.0f;
            zuiMotion.alpha.duration = (0.300f / gameSpeed);
            zuiMotion.alpha.place    =  ZUIPlace.AbsoluteAndReplace;
            
            mNextMissionPanel.root.SetActive(true);
            mNextMissionPanel.root.transition.Play(zuiMotion);

            mNextMissionPanel.root.transition.SetOnFinishDelegate( MissionNextIn_Delegat_FinisheNextPanelIn );

            PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Window_slide );
        }
        else if( mMissionNextStep == 1 )
        {
            mTime++;
            float tTimeRate = GetTimeRate(2.0f);
            if ( IsSkip )
            {
                tTimeRate = 2.0f;
                mNextMissionPanel.root.transition.SkipToLast();
            }
            if(tTimeRate >= 2.0f)
            {
                SetNextScene(RESULTWIN_STATE.MODULE_NEXT_EFFECT);
            }
        }
    }
}
