/*
 * Runs an enemy-side player from the current wave's AI entries rather than from a deck. Load and
 * InitWaveMonsterData, or SetAiInfoList for one group, build slot objects from the owner's enemy
 * deck table, set their levels from the AI entries and zero the soul. Action adds soul from the
 * wave's gain up to the wave's cap, ticks cooldowns and runs a state machine. Once the wait in
 * INIT ends, it moves to IDLE, tries the AI entries in order, summons the first that qualifies,
 * and returns to INIT with a 60-call wait.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PN_BattlePlayerAI : PN_BattlePlayer
{


    private const int __DUMMY_NUM = 4; //敵側のデッキ数はonMASTERから

    private const int __LVUP_PERCENT = 0;    // plus20%-minus20% = meanは100%値
    // 敵側の挙動
    private int mAI_State;
    private int mAI_Action;             //アクションのタイプを指定したもの
    private int mAI_MonsterIndex;      //デッキ画面の0-__USER_MONSTER_MAXのうち確認する
    private int mAI_Wait;
    /// <summary>
    /// Holds one entry per summon, in order, and is emptied whenever a wave or group is set up;
    /// getSummonPercent reads it.
    /// </summary>
    private List<int> mEnemySummonList;    //取得したのがIndex型・エネミーデッキIndexであることに注意
    /// <summary>
    /// Scratch value that SearchIndex reads during FindAll.
    /// </summary>
    public int mSearchIndex = 0;
    private PN_P_WaveData.AiStatusData[] mAiStatusData;
    
    public PN_P_MonsterData mBossData;
    private List<PN_P_MonsterData> mAiMonsterData;
    public PN_BattlePlayerAI(PN_Battle tOwner)
    {
        mOwner = tOwner;
    }

    //! データロード
    public override void Load(int tSide)
    {
        // base.Load is not called, so no castle soul table or player deck is loaded; Action caps
        // the soul from wave data instead.
        side = tSide; //!プレイヤーの立ち位置　そのまま味方 敵につながる

        InitWaveMonsterData();
    }

    public void SetAiInfoList(int groupID)
    {
        // Unlike InitWaveMonsterData, this leaves the boss data and the kill and summon counters
        // untouched.
        mAiStatusData = mOwner.mWaveList[mOwner.mWaveNumber].GetAiStatusData(groupID);
        monsterData = new PN_P_MonsterData[mOwner.mEnemyDeckTable.Length];
        // Cooldowns are indexed by deck index, so they are sized by the deck length.
        coolDownTime = new int[mOwner.mEnemyDeckTable.Length];
        mEnemySummonList = new List<int>();
        for (int i = 0; i < mOwner.mEnemyDeckTable.Length; i++)
        {
            // Only ids above 0 make a slot, and empty slots stay null. An AI entry pointing at one
            // is skipped, as in InitWaveMonsterData.
            if (mOwner.mEnemyDeckTable[i].monsterId > 0)
            {
                PN_P_MonsterData monsterData = new PN_P_MonsterData();
                monsterData.masterId = mOwner.mEnemyDeckTable[i].monsterId;
                this.monsterData[i] = monsterData;
            }
        }
        mAiMonsterData = new List<PN_P_MonsterData>();
        for (int i = 0; i < mAiStatusData.Length; i++)
        {
            // mAiMonsterData is filled in AI entry order; Action reads monsters by deck index.
            PN_P_MonsterData monsterData = this.monsterData[mAiStatusData[i].index];
            if (monsterData == null)
            {
                continue;
            }
            // Each entry writes its level onto the shared slot object, so when two entries name
            // the same deck index, the later level is kept.
            monsterData.level = mAiStatusData[i].statusRate.level;
            mAiMonsterData.Add(monsterData);
        }
        flareSoul = 0;
        flareSoulLevel = 1;
        mAI_State = 0;
    }
    //! ウェーブ毎の初期化
    public override void InitWaveMonsterData()
    {
        // This resets the soul and slots but not the AI state or wait, so a pending wait carries
        // over into the new wave.
        mAiStatusData = mOwner.mWaveList[mOwner.mWaveNumber].aiStatusData;
        flareSoul = 0;
        flareSoulLevel = 1;
        coolDownTime = new int[mOwner.mEnemyDeckTable.Length];
        mEnemySummonList = new List<int>();
        
        monsterData = new PN_P_MonsterData[mOwner.mEnemyDeckTable.Length];
        for (int i = 0; i < mOwner.mEnemyDeckTable.Length; i++)
        {
            // Ids of 0 or less leave the slot null.
            if (mOwner.mEnemyDeckTable[i].monsterId > 0)
            {
                PN_P_MonsterData monsterData = new PN_P_MonsterData();
                monsterData.masterId = mOwner.mEnemyDeckTable[i].monsterId;
                this.monsterData[i] = monsterData;
            }
        }
        mAiMonsterData = new List<PN_P_MonsterData>();

        for (int i = 0; i < mAiStatusData.Length; i++)
        {
            PN_P_MonsterData monsterData = this.monsterData[mAiStatusData[i].index];
            if (monsterData != null)
            {
                monsterData.level = mAiStatusData[i].statusRate.level;
                mAiMonsterData.Add(monsterData);
            }
        }

        ///ボスデータ
        if (mOwner.mQuestDataNew.bossId != 0)
        {
            // A boss id of 0 skips this branch and clears mBossData instead.
            PN_P_MonsterData monsterData = new PN_P_MonsterData();
            monsterData.masterId = mOwner.mQuestDataNew.bossId;
            mBossData = monsterData;
        }
        else
        {
            mBossData = null;
        }

        /// MQO下バージョン
        mKillUnit = new int[mOwner.mEnemyDeckTable.Length];
        mSummonUnit = new int[mOwner.mEnemyDeckTable.Length];
    }



    //! アクション
    public override void Action()
    {
        float rate = mOwner.mWaveList[mOwner.mWaveNumber].enemySoulGain;
        float tGetSoul = (rate) / mOwner.frameRate;
        // enemySoulGain is in shown units per second: gain 3 at frameRate 30 adds 10 internal per
        // call. enemySoulFull is the cap in shown units.
        flareSoul += tGetSoul * 100.0f;
        int tMaxFlareSoul = mOwner.mWaveList[mOwner.mWaveNumber].enemySoulFull;
        if (flareSoul > tMaxFlareSoul * 100)
        {
            flareSoul = tMaxFlareSoul * 100;
        }
        int i, max;
        max = coolDownTime.Length;
        // Cooldowns tick for every slot, whether filled or not.
        for (i = 0; i < max; i++)
        {
            if (coolDownTime[i] > 0)
            {
                if (coolDownTime[i] > 0)
                {
                    coolDownTime[i]--;
                }
            }
        }
        // ゲーム開始時に起動
        if (mAI_State == (int)PN_BattleDefine.eAI_State.INIT)
        {
            if (mAI_Wait > 0)
            {
                // The wait is counted in Action calls; soul and cooldowns still advance while it
                // runs.
                mAI_Wait--;
                return;
            }

            // 戦闘開始時の計算。
            // 今回のAIの挙動が　召還　か　レベルアップ　かを確定させる。
            mAI_Action = (int)PN_BattleDefine.eAI_Action.SUMMON;    //デフォルトはSUMMON

            mAI_State = (int)PN_BattleDefine.eAI_State.IDLE;
        }

        // アクション実行
        if (mAI_State == (int)PN_BattleDefine.eAI_State.IDLE)
        {
            if (mAI_Action == (int)PN_BattleDefine.eAI_Action.SUMMON)
            {
                for (int j = 0; j < mAiStatusData.Length; j++)
                {
                    PN_P_WaveData.AiStatusData aiStatusData = mAiStatusData[j];
                    if (aiStatusData.rate == 0)
                    {
                        //確率を設定していないので処理しない
                        continue;
                    }
                    int index = aiStatusData.index;
                    // An entry qualifies with a filled slot, a finished cooldown, shown soul of at
                    // least summonCost times summonCostRate/100 (cost 10 at rate 150 needs 15),
                    // and a getSummonPercent(j) value not above its rate. That call gets the entry
                    // position j and counts list values equal to it: a list of 0, 0, 3 with j = 0
                    // gives 66.7. An empty list gives 0, so the first summon passes any nonzero
                    // rate.
                    if (this.monsterData[index] != null && this.coolDownTime[index] <= 0 && (int)(flareSoul / 100.0f) >= (this.monsterData[index].summonCost * (aiStatusData.statusRate.summonCostRate /100.0f)) && getSummonPercent(j) <= aiStatusData.rate)
                    {

                        mEnemySummonList.Add(index);
                        
                        PN_UnitMonster enemyUnit = mOwner.GenerateUnit((int)GameSys.Game.site._ENEMY, index);
                        enemyUnit.SetBufParameter(aiStatusData.statusRate);
                        // Cost and cooldown use the entry's percentages; a summonWaitRate of 50
                        // sets half the cooldown.
                        UseFlareSoulByProduceMonster(index, (aiStatusData.statusRate.summonCostRate / 100.0f));
                        SetCoolDownTime(index, aiStatusData.statusRate.summonWaitRate / 100.0f);
                        //消費ソウル計算・召還モンスター計上・ウェーブ召還数計上
                        
                        mAI_State = (int)PN_BattleDefine.eAI_State.INIT;  //初期化
                        mAI_Wait = 60;                                    //一定時間停止
                        // break allows at most one summon per call.
                        break;
                       
                    }
                }
            }
            else if (mAI_Action == (int)PN_BattleDefine.eAI_Action.LVUP)
            {
                // After a level-up the state returns to INIT with no wait.
                if (GainFlareSoulLevel() == true)
                {
                    mAI_State = (int)PN_BattleDefine.eAI_State.INIT;                          //初期化
                    mAI_Wait = 0;                                   //一定時間停止
                    Debug.Log("敵プレイヤーがレベルアップした:" + flareSoulLevel);
                }
            }
        }
    }

    //召喚したモンスターの比較をして　敵ののうち１体が　何パーセントなのかを比較してくれるClass
    float getSummonPercent(int index)
    {
        // Returns the percent of recorded summons whose value equals index: a list of 2, 2, 5 with
        // index 2 gives 66.7.
        if(mEnemySummonList.Count == 0)
        {
            return 0;
        }
        mSearchIndex = index;
        List<int> tSearchResult = mEnemySummonList.FindAll(SearchIndex);
        return ((float)tSearchResult.Count / (float)mEnemySummonList.Count) * 100.0f;
    }

    //
    //FindAllで渡す関数 //検索する関数
    //
    public bool SearchIndex(int value)
    {
        // Compares against mSearchIndex, which getSummonPercent sets just before calling FindAll.
        if(value == mSearchIndex)
        {
            return true;
        }
        return false;
    }
}
