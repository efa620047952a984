/*
 * Tracks one battle side's flare soul and its summon slots. Soul is stored at 100 times the shown
 * value, so a flareSoul of 1250 displays as 12. Action adds soul each call from the soul-table row
 * for the current level, capped at maxFlareSoul; level-ups and summons spend it. Load must run on
 * an instance built with an owner, because it reads the owner's castle table, resets the soul and
 * fills the slot arrays from the current deck. Ability factors that scale the cap, the gain and
 * the cooldowns apply only to side 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PN_BattlePlayer
{
    protected PN_Battle mOwner;
    public int side;                        //プレイヤー側 味方=0;敵=1
    public float totalConsumeFlareSoul = 0;
    public int flareSoulLevel = 1; //見える側
    public int summonCostAvarage = 100;
    public float flareSoul = 1.0f;
    /// <summary>
    /// Levels start at 1, and GainFlareSoulLevel reads row level+1 only while the level is below
    /// this count, so the highest reachable level equals the number of rows.
    /// </summary>
    public int flareSoulLevelMax
    {
        get
        {
            return mFlareSoulTable.Count;
        }
    }
    public int maxFlareSoul
    {
        get
        {
            // The table value is multiplied by 100 into internal units. For the player, a positive
            // factor then multiplies it with truncation: full 10 and factor 1.5 give 1500, shown
            // as 15.
            int result = mFlareSoulTable[flareSoulLevel].full * 100;
            if (side == (int)GameSys.Game.site._PLAYER)
            {
                if (mOwner.specialAbilityFactor.maxFlareSoulUp > 0.0f)
                {
                    result = (int)(result * mOwner.specialAbilityFactor.maxFlareSoulUp);
                }
            }
            return result;
        }
    }

    public int[] coolDownTime;
    public PN_P_MonsterData[] monsterData;
    public int mKill;                   //倒した数
    public int[] mKillUnit;             //倒したユニット
    public int[] mSummonUnit;           //召還したユニットの数
    private int mDeckNum;
    public Dictionary<int, PN_P_CastleData.FlareSoul> mFlareSoulTable;

    public PN_BattlePlayer()
    {

    }
    public PN_BattlePlayer(PN_Battle tOwner)
    {
        mOwner = tOwner;
    }
    public void ResetFlareSoul()
    {
        // A resumed player battle restores both the level and the soul; every other case restarts
        // at level 1.
        if (side == (int)GameSys.Game.site._PLAYER && mOwner.isResumeUsed)
        {
            flareSoulLevel = mOwner.resumeData.flareSoulLevel;
            flareSoul = mOwner.resumeData.flareSoul;
        }
        else
        { 
            if (mOwner.isFirstTutorialQuest)
            {
                flareSoul = 0;
            }
            else
            {
                flareSoul = mOwner.mCastleData.soulInitialPoint * 100;
                // This factor is applied for either side. The cap reads maxFlareSoul at the level
                // held before this reset, because the level is set to 1 only afterwards.
                flareSoul *= mOwner.specialAbilityFactor.initialFlareSoulUp;
                if (flareSoul > maxFlareSoul)
                {
                    flareSoul = maxFlareSoul;
                }
            }
            flareSoulLevel = 1;
        }
    }
    //! データロード
    public virtual void Load(int tSide)
    {
        side = tSide; //!プレイヤーの立ち位置　そのまま味方 敵につながる
        //城のSOUL表データ取得
        mFlareSoulTable = mOwner.mCastleData.GetSoulTable();

        //初期のソウル数.
        ResetFlareSoul();

        summonCostAvarage = 100;    //!召還コスト（通常１００）

        /// パックロード
        monsterData = new PN_P_MonsterData[9];
        coolDownTime = new int[9];
        
        PN_P_DeckData tDeckData = PN_P_DeckData.current;
        int tLastIndex = 0;
        // mDeckNum becomes one past the last slot whose id is 0 or more, so earlier gaps count:
        // ids 3, -1, 5 followed by all -1 give 3.
        for (int i = 0; i < tDeckData.monsterId.Length; i++)
        {
            if (tDeckData.monsterId[i] >= 0)
            {
                tLastIndex = i + 1;
            }
        }
        mDeckNum = tLastIndex;
        // The level-up tutorial opens one more slot, if the deck array has room, to hold a rental
        // monster.
        if (mOwner.isFlareSoulLevelUpTutorial && mDeckNum < tDeckData.monsterId.Length)
        {
            mDeckNum++;
        }
        bool tRentalPlaced = false;
        // Only the first empty slot that gets non-null rental data takes it. When the rental
        // factory returns null, that slot stays empty and the next empty slot is tried.
        for (int i = 0; i < mDeckNum; i++)
        {
            if (tDeckData.monsterId[i] >= 0)
            {
                monsterData[i] = PN_P_MonsterData.hash[tDeckData.monsterId[i]];
                coolDownTime[i] = 0;
            }
            else if (mOwner.isFlareSoulLevelUpTutorial && !tRentalPlaced)
            {
                PN_P_MonsterData tRentalData = mOwner.CreateTutorialRentalMonsterData();
                if (tRentalData == null)
                {
                    continue;
                }
                monsterData[i] = tRentalData;
                coolDownTime[i] = 0;
                tRentalPlaced = true;
            }
        }
        // The kill and summon counters are sized to mDeckNum, not to the nine-slot arrays.
        mKillUnit = new int[mDeckNum];
        mSummonUnit = new int[mDeckNum];
    }
    //! アクション
    public virtual void Action()
    {
        //フロー進行中は計算しない
        if (PN_TutorialManager.Instance.currentStatus < eTutorialStatus.StartBattle)
        {
            // Before the tutorial reaches StartBattle, neither the soul nor the cooldowns advance.
            return;
        }

        float rate = mFlareSoulTable[flareSoulLevel].gain;
        if (side == (int)GameSys.Game.site._PLAYER)
        {
            rate *= mOwner.specialAbilityFactor.flareSoulGainSpeedUp;
        }
        // The table gain is per second in shown units: gain 2 at frameRate 30 adds about 6.67
        // internal per call, which is 200 per second, shown as 2.
        flareSoul += (rate) * 100.0f / mOwner.frameRate;

        int tMaxFlareSoul = maxFlareSoul;

        if (flareSoul > tMaxFlareSoul)
        {
            flareSoul = tMaxFlareSoul;
            // This is called on every call whose gain passes the cap, so it repeats each frame
            // while the soul stays full.
            mOwner.OnFlareSoulMaxedOut();
        }
        int i, max;
        max = monsterData.Length;
        // Cooldowns are counted in Action calls and tick only for filled slots.
        for(i = 0; i < max; i++)
        {
            if(monsterData[i] != null)
            {
                if(coolDownTime[i] > 0)
                {
                    coolDownTime[i]--;
                }
            }
        }
    }
    //! ウェーブ毎の初期化
    public virtual void InitWaveMonsterData()
    {

    }

    //! フレア魂の表示用現在値取得 
    public int GetFlareSoulShowNowValue()
    { return (int)(flareSoul / 100.0f); }							//!フレアソウル表示

    //! フレア魂の表示用現在値最大値 
    public int GetFlareSoulShowMaxValue()                           //!フレアソウル表示
    { return (int)maxFlareSoul / 100; }

    //! フレア魂獲得
    public void GainFlareSoul(float tGain)
    {
        if (side == (int)GameSys.Game.site._PLAYER)
        {
            tGain = tGain * mOwner.specialAbilityFactor.gainFlareSoulByEnemyDieUp;
        }
        flareSoul = flareSoul + tGain * 100.0f;
        // Caps at maxFlareSoul, with the player's max-soul ability factor, as Action does.
        int tMaxFlareSoul = maxFlareSoul;
        if (flareSoul > tMaxFlareSoul)
        {
            flareSoul = tMaxFlareSoul;
        }
    }
    //! フレア魂レベル上昇
    public bool GainFlareSoulLevel()
    {
        if (flareSoulLevel < flareSoulLevelMax) 
        {
            // Costs are compared in truncated shown units. A flareSoul of 1250 counts as 12, so a
            // cost of 10 is met and leaves 250. totalConsumeFlareSoul is also kept in shown units.
            int tNowFlareSoul = (int)(flareSoul / 100.0f);
            int tNextCost = mFlareSoulTable[flareSoulLevel + 1].cost;
            if (tNowFlareSoul >= tNextCost) 
            {
                flareSoul -= tNextCost * 100;
                totalConsumeFlareSoul += tNextCost;
                flareSoulLevel++;
                return true;
            }
        }
        return false;
    }
    //次のレベルアップへソウルを割り振れるか
    public bool IsFlareSoulLevelUp()
    {
        // This only checks that a higher level row exists, not whether the soul can pay for it.
        if (flareSoulLevel < flareSoulLevelMax)
        {
            return true;
        }
        return false;
    }
    //! クール時間設定
    public void SetCoolDownTime(int tIndex, float rate)
    {
        if (monsterData[tIndex] != null)
        {
            // rate scales the full cooldown, with truncation: 0.5 on a 240-call cooldown sets 120.
            // Empty slots are left alone.
            coolDownTime[tIndex] = (int)(GetCoolDownTimeMax(tIndex) * rate);
        }
    }
    //! クール時間現在値取得
    public int GetCoolDownTimeNow(int tIndex)
    {
        if (monsterData[tIndex] == null)
        {
            return 0;
        }
        return coolDownTime[tIndex];
    }
    //! クール時間最大値取得
    public int GetCoolDownTimeMax(int tIndex)
    {
        if (monsterData[tIndex] == null)
        {
            return 0;
        }
        float b = 1.0f;

        //!味方のみ倍率をかける

        if (side == (int)GameSys.Game.site._PLAYER)
        {
            b = mOwner.specialAbilityFactor.coolDownDown;
            b *= mOwner.unitSpecialAbilityInfoDict[mOwner.UnitSpecialAbilityKey(monsterData[tIndex])].coolDownDown;
            // For the player, b is 2 minus the product of the global and per-unit factors, floored
            // at 0.01. Factors 1.2 and 1.0 give 0.8, so frameRate 30 and summonWait 10 yield 240
            // calls. The enemy keeps b at 1.
            b = 2.0f - b;
            if (b <= 0)
            {
                b = 0.01f;
            }
        }

        return (int)(mOwner.frameRate * monsterData[tIndex].summonWait * b);
    }
    //! クール時間リセット
    public void ResetCoolDownTime()
    {
        int i, max;
        max = coolDownTime.Length;
        for(i = 0; i < max; i++)
        {
            coolDownTime[i] = 0;
        }

    }

    //! 召還するモンスターのソウル値取得
    public int GetSummonCost(int tIndex)
    {
        if (monsterData[tIndex] == null)
        {
            return 0;
        }
        return monsterData[tIndex].summonCost;
    }

    //! 召還モンスターによってソウルを消費
    public void UseFlareSoulByProduceMonster(int tIndex, float tRate)
    {
        // There is no null check here, so tIndex must hold a monster. Cost 5 with
        // summonCostAvarage 100 and rate 1 removes 500 internal (5 shown). The soul is clamped at
        // 0 rather than the summon being refused, and the total grows by the same amount in shown
        // units.
        flareSoul -= monsterData[tIndex].summonCost * summonCostAvarage * tRate;
        if (flareSoul <= 0.0f)
        {
            flareSoul = 0;
        }                 
        totalConsumeFlareSoul += (float)(monsterData[tIndex].summonCost * summonCostAvarage) * 0.01f * tRate;
    }

    // 戦闘異常終了時のクリーンアップ
    public void Reset()
    {
        flareSoul = 0;
        flareSoulLevel = 1;
        ResetCoolDownTime();
    }
    // 初めてデッキ画面に入ったとき、ゲットソウルを増やすためのリセット
    public void ResetByPlayer()
    {
        // Fills the soul to the cap at the current level; the level itself is unchanged.
        flareSoul = maxFlareSoul;
        ResetCoolDownTime();
    }
}
