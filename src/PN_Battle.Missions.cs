/*
 * Holds the per-battle mission rules and a few battle UI helpers. Each mission class overrides the
 * event hooks it needs: unit summon, unit death, fast-forward use, continue use, game clear and a
 * per-frame update. It then either calls OnMissionCleared as soon as its goal is met, or sets
 * mConditionFailed during play and leaves the verdict to CheckMissionByConditionFailed when the
 * game is cleared. Time-based rules read mOwner.limitTime, a frame count, and divide it by
 * mOwner.frameRate to get seconds. DeepCopyHelper clones serializable objects, cHeperWindow builds
 * one helper-player card, and PN_CountDown watches the remaining time to drive its count-down
 * states.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Random = UnityEngine.Random;




public partial class PN_Battle
{
    /// <summary>
    /// The [Serializable] attribute on each mission class is what BinaryFormatter, used by
    /// DeepCopyHelper below, requires of every object it writes.
    /// </summary>
    [Serializable]
    public class PN_Battle_Mission_ClearByTimeUnder : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Elapsed play time is the frames used so far, limitTimeMax minus limitTime, turned into
        /// seconds. For example, max 10800 and remaining 7200 at 60 fps give 60 s, which qualifies
        /// when currentMissionValue1 is 60 or more.
        /// </summary>
        public override void OnGameCleared()
        {
            float playTime = (mOwner.limitTimeMax - mOwner.limitTime) / mOwner.frameRate;
            if (playTime <= currentMissionValue1)
            {
                CheckMissionByConditionFailed();
            }
        }

        /// <summary>
        /// Using a continue marks this mission failed for the rest of the battle, whatever the
        /// later play time.
        /// </summary>
        public override void OnContinueUsed()
        {
            mConditionFailed = true;
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByLastTimeUnder : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// This rule looks at the time still remaining at clear, limitTime / frameRate, not the
        /// time spent. With 1800 frames left at 60 fps, the value is 30 s.
        /// </summary>
        public override void OnGameCleared()
        {
            float playTime = mOwner.limitTime / mOwner.frameRate;

            if (playTime <= currentMissionValue1)
            {
                CheckMissionByConditionFailed();
            }
        }

        public override void OnContinueUsed()
        {
            mConditionFailed = true;
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonUnitOver : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Every summon on the player's side counts, and the mission clears the moment the count
        /// reaches currentMissionValue1. Enemy summons are filtered out first.
        /// </summary>
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            mMissionCount++;
            if (mMissionCount >= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonUnitUnder : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Each player summon past currentMissionValue1 marks failure. With a value of 3, the
        /// fourth summon sets the flag, and the flag is only settled at game clear.
        /// </summary>
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            mMissionCount++;
            if (mMissionCount > currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonSpecificUnitOver : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Keys are the distinct master ids summoned. The stored value is always 1, because only
        /// the key count is read.
        /// </summary>
        protected Dictionary<int, int> mSummonUnitDict = new Dictionary<int, int>();

        /// <summary>
        /// A master id is added only the first time it is seen, so repeat summons of the same
        /// monster do not raise the count.
        /// </summary>
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            if (!mSummonUnitDict.ContainsKey(tUnit.monster.masterId))
            {
                mSummonUnitDict.Add(tUnit.monster.masterId, 1);
            }
        }

        /// <summary>
        /// The number of distinct monsters summoned must reach currentMissionValue1 by the time the
        /// game is cleared.
        /// </summary>
        public override void OnGameCleared()
        {
            if (mSummonUnitDict.Count >= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    /// <summary>
    /// Reuses the parent's distinct-id tracking in OnSummonUnit and only inverts the comparison at
    /// clear.
    /// </summary>
    [Serializable]
    public class PN_Battle_Mission_ClearBySummonSpecificUnitUnder : PN_Battle_Mission_ClearBySummonSpecificUnitOver
    {
        public override void OnGameCleared()
        {
            // An empty dictionary, with nothing summoned, also satisfies this check whenever
            // currentMissionValue1 is zero or more.
            if (mSummonUnitDict.Count <= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonElementUnitOver : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Only summons whose element equals currentMissionValue1 count, and
            // currentMissionValue2 sets how many are needed.
            if (tUnit.monster.element == currentMissionValue1)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue2)
                {
                    OnMissionCleared();
                }
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonElementUnitOnly : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // A single player summon of any other element sets the failure flag, and the flag
            // never goes back to false here.
            if (tUnit.monster.element != currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByUnSummonElementUnit : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // This rule reads the element from master.element_type, unlike the sibling classes
            // that use monster.element.
            if (tUnit.monster.master.element_type == currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonAllElementUnit : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Keys are the distinct elements summoned; the values are unused placeholders.
        /// </summary>
        protected Dictionary<int, int> mSummonUnitDict = new Dictionary<int, int>();

        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            if (!mSummonUnitDict.ContainsKey(tUnit.monster.element))
            {
                mSummonUnitDict.Add(tUnit.monster.element, 1);
            }
        }

        public override void OnGameCleared()
        {
            // The mission needs at least four distinct element keys by game clear.
            if (mSummonUnitDict.Count >= 4)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonUnitTypeOver : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Counts player summons whose master battle_type equals currentMissionValue1 and
            // clears when currentMissionValue2 of them are reached.
            if (tUnit.monster.master.battle_type == currentMissionValue1)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue2)
                {
                    OnMissionCleared();
                }
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonUnitTypeOnly : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Any player summon of another battle type marks failure, so every summon must match.
            if (tUnit.monster.master.battle_type != currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByUnSummonUnitType : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Summoning even one unit of the excluded battle type marks failure.
            if (tUnit.monster.master.battle_type == currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonAllUnitType : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Distinct battleType values seen on player summons; only the key count matters.
        /// </summary>
        protected Dictionary<int, int> mSummonUnitDict = new Dictionary<int, int>();

        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            if (!mSummonUnitDict.ContainsKey(tUnit.monster.battleType))
            {
                mSummonUnitDict.Add(tUnit.monster.battleType, 1);
            }
        }

        public override void OnGameCleared()
        {
            // The mission needs four or more distinct battle types summoned by clear time.
            if (mSummonUnitDict.Count >= 4)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_SummonUnitsLimitTime : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Holds the limitTime frame value at the first summon of the current window. It is only
        /// meaningful while mMissionCount is above zero.
        /// </summary>
        private float tStartTime;

        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // The first summon of a window records the start frame. Later summons in the same
            // window keep counting from it.
            if (mMissionCount == 0)
            {
                tStartTime = mOwner.limitTime;
            }

            mMissionCount++;
            // Clears as soon as currentMissionValue2 player summons land inside one window of
            // currentMissionValue1 seconds.
            if (mMissionCount >= currentMissionValue2)
            {
                OnMissionCleared();
            }
        }

        /// <summary>
        /// Each update resets the window once it has run out. The next summon then starts a fresh
        /// window.
        /// </summary>
        public override void UpdateByMission()
        {
            if (mMissionCount == 0)
            {
                return;
            }

            // limitTime counts down, so start minus current gives the frames that have passed. For
            // example, 3600 − 3300 = 300 frames, which is 5 s at 60 fps; with currentMissionValue1
            // = 5 the count resets to 0.
            float diffTime = tStartTime - mOwner.limitTime;
            float diffTime_Second = diffTime / mOwner.frameRate;
            if (diffTime_Second >= currentMissionValue1)
            {
                mMissionCount = 0;
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonRareUnitOverNum : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Rarity must equal currentMissionValue1 exactly, and currentMissionValue2 such
            // summons are needed.
            if (tUnit.monster.master.rarity == currentMissionValue1)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue2)
                {
                    OnMissionCleared();
                }
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonRareUnitOnly : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Any player summon whose rarity differs from currentMissionValue1 marks failure.
            if (tUnit.monster.master.rarity != currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonRareUnitUnderOnly : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Rarity above currentMissionValue1 fails, so every summon must be at or below that
            // rarity.
            if (tUnit.monster.master.rarity > currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonRareUnitOverOnly : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Rarity below currentMissionValue1 fails, so every summon must be at or above that
            // rarity.
            if (tUnit.monster.master.rarity < currentMissionValue1)
            {
                mConditionFailed = true;
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonEvolutionUnitOver : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Any positive evolution_rank counts as an evolved unit. The mission clears
            // immediately when currentMissionValue1 of them are summoned.
            if (tUnit.monster.master.evolution_rank > 0)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue1)
                {
                    OnMissionCleared();
                }
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonEvolutionUnitUnder : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Evolved summons are only counted here; the limit is checked once at clear.
            if (tUnit.monster.master.evolution_rank > 0)
            {
                mMissionCount++;
            }
        }

        public override void OnGameCleared()
        {
            // Clears when the evolved summon count stays at or below currentMissionValue1. Zero
            // evolved summons always qualify for a non-negative value.
            if (mMissionCount <= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonRankOverUnitsOver : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // A unit qualifies when its boost is at least currentMissionValue1. Reaching
            // currentMissionValue2 qualifying summons clears the mission.
            if (tUnit.monster.boost >= currentMissionValue1)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue2)
                {
                    OnMissionCleared();
                }
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearBySummonRankOverUnitsUnder : PN_Battle_MissionConditionBase
    {
        public override void OnSummonUnit(PN_UnitMonster tUnit)
        {
            if (tUnit.isEnemy)
            {
                return;
            }

            // Reaching currentMissionValue2 qualifying summons sets failure, so at most
            // currentMissionValue2 − 1 are allowed. With a value of 3, the third boosted summon
            // fails the mission.
            if (tUnit.monster.boost >= currentMissionValue1)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue2)
                {
                    mConditionFailed = true;
                }
            }
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByUnusedFastForward : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// A single use of high-speed mode is enough to fail; the verdict is read at game clear.
        /// </summary>
        public override void OnHighSpeedModeUsed()
        {
            mConditionFailed = true;
        }

        public override void OnGameCleared()
        {
            CheckMissionByConditionFailed();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByUseFastForward : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// Clears on the first high-speed use, without waiting for the battle to end.
        /// </summary>
        public override void OnHighSpeedModeUsed()
        {
            OnMissionCleared();
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByDeckUnitIdUnder : PN_Battle_MissionConditionBase
    {
        public override void OnGameCleared()
        {
            // Counts deck slots that are filled: null entries and ids of 0 or less are skipped.
            // Five slots with two at id 0 give a count of 3.
            int DeckUnitNum = 0;
            foreach (PN_P_MonsterData ownerMonsterData_ in mOwner.ownPlayer.monsterData)
            {
                if (ownerMonsterData_ == null)
                {
                    continue;
                }
                if (ownerMonsterData_.id <= 0)
                {
                    continue;
                }
                DeckUnitNum++;
            }
            if (DeckUnitNum <= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByAllUnitLevelMax : PN_Battle_MissionConditionBase
    {
        public override void OnGameCleared()
        {
            // Despite its name, this flag is set when any deck unit is below its fullMaxLevel. The
            // mission clears only if no such unit exists, and an empty or all-null deck therefore
            // clears.
            bool clearFlg = false;
            foreach (PN_P_MonsterData ownerMonsterData_ in mOwner.ownPlayer.monsterData)
            {
                if (ownerMonsterData_ == null)
                {
                    continue;
                }
                if (ownerMonsterData_.level < ownerMonsterData_.fullMaxLevel)
                {
                    clearFlg = true;
                }
            }
            if (!clearFlg)
            {
                OnMissionCleared();
            }
        }
    }


    [Serializable]
    public class PN_Battle_Mission_ClearByKillEnemiesOver : PN_Battle_MissionConditionBase
    {
        /// <summary>
        /// This is the side whose deaths are counted: 1 in this class, and 0 in the player-unit
        /// subclasses below.
        /// </summary>
        protected virtual int TargetSite()
        {
            return 1;
        }

        /// <summary>
        /// The murderer info is ignored; only the victim's side decides whether the death counts.
        /// </summary>
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site != TargetSite())
            {
                return;
            }

            mMissionCount++;
        }

        public override void OnGameCleared()
        {
            // The kill total is compared once at game clear, not as kills happen.
            if (mMissionCount >= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }


    /// <summary>
    /// Inherits the death counting and only flips the final comparison to at most
    /// currentMissionValue1.
    /// </summary>
    [Serializable]
    public class PN_Battle_Mission_ClearByKillEnemiesUnder : PN_Battle_Mission_ClearByKillEnemiesOver
    {
        public override void OnGameCleared()
        {
            if (mMissionCount <= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_ClearByKillSpecificEnemyOver : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            // Deaths on side 0 are skipped, so only the other side's units are considered.
            if (tVictim.site == 0)
            {
                return;
            }

            // Matches the victim's master id against currentMissionValue1 and clears the moment
            // currentMissionValue2 such kills are counted.
            if (tVictim.monster.master.id == currentMissionValue1)
            {
                mMissionCount++;
                if (mMissionCount >= currentMissionValue2)
                {
                    OnMissionCleared();
                }
            }
        }
    }

    /// <summary>
    /// With TargetSite returning 0, the inherited counting tracks deaths of the player's own units,
    /// capped at currentMissionValue1.
    /// </summary>
    [Serializable]
    public class PN_Battle_Mission_ClearByDiePlayerUnitUnder : PN_Battle_Mission_ClearByKillEnemiesUnder
    {
        protected override int TargetSite()
        {
            return 0;
        }
    }

    /// <summary>
    /// Same site switch as above, but the inherited Over rule requires at least
    /// currentMissionValue1 player-unit deaths at clear.
    /// </summary>
    [Serializable]
    public class PN_Battle_Mission_ClearByDiePlayerUnitOver : PN_Battle_Mission_ClearByKillEnemiesOver
    {
        protected override int TargetSite()
        {
            return 0;
        }
    }

    /// <summary>
    /// Overrides no hooks, so its behaviour is entirely whatever PN_Battle_MissionConditionBase
    /// provides.
    /// </summary>
    [Serializable]
    public class PN_Battle_Mission_KillBossByAttackUnder : PN_Battle_MissionConditionBase
    {
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByUnitType : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // A victim counts as the boss only when master.boss_flg is 2. The killer must also
            // have unitType equal to currentMissionValue1.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.unitType == currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByElementUnit : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // The boss must fall to a killer whose element equals currentMissionValue1.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.element == currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByRareUnit : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // The killer's rarity must equal currentMissionValue1 exactly.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.rarity == currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByRareUnderUnit : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // Any killer rarity at or below currentMissionValue1 counts.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.rarity <= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByRareOverUnit : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // Any killer rarity at or above currentMissionValue1 counts.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.rarity >= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByEvolutionUnit : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // Any non-zero evolution value on the killer counts, with no threshold taken from the
            // mission values.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.evolution != 0)
            {
                OnMissionCleared();
            }
        }
    }

    [Serializable]
    public class PN_Battle_Mission_KillBossByRankOverUnit : PN_Battle_MissionConditionBase
    {
        public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim)
        {
            if (tVictim.site == 0)
            {
                return;
            }

            // The killer's rank must be at least currentMissionValue1.
            if (tVictim.monster.master.boss_flg == 2 && tMurdererInfo.rank >= currentMissionValue1)
            {
                OnMissionCleared();
            }
        }
    }

    public static class DeepCopyHelper
    {
        /// <summary>
        /// Makes a full copy by serializing the object graph into memory and reading it back. Every
        /// object in the graph must be marked [Serializable], or Serialize throws.
        /// </summary>
        public static T DeepCopy<T>(T target)
        {
            T result;
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream mem = new MemoryStream();

            try
            {
                b.Serialize(mem, target);
                // The stream has to be rewound to the start before reading, otherwise Deserialize
                // would begin at the end of the written data.
                mem.Position = 0;
                result = (T)b.Deserialize(mem);
            }
            finally
            {
                // The finally block closes the stream even when serialization throws. The
                // exception still propagates, and result is never returned in that case.
                mem.Close();
            }

            return result;

        }
    }

    /// <summary>
    /// Builds one helper-player card under a parent view. It keeps references to the like, request
    /// and face buttons so that callers can wire their handlers after Create returns.
    /// </summary>
    private class cHeperWindow
    {
        public ZUIImage rootView;

        private ZUIImage mLineImage;
        private ZUIImage mHelpIconImage;
        private ZUIImage mHomeLvImage;

        private ZUILabel nameLabel;
        private ZUILabel homeLvLabel;
        private ZUIImage charaIcon;

        public const string FILE_PATH = "Textures/_Scene_30_Game/gameover_friend/";

        /// <summary>
        /// Loads a texture from FILE_PATH. The as-cast yields null if the loaded asset is not a
        /// Texture2D.
        /// </summary>
        public static Texture2D LoadTex(string tFile)
        {
            return PN_Resources.Load(FILE_PATH, tFile, typeof(Texture2D)) as Texture2D;
        }

        public ZUIButton likeButton;

        public ZUIButton requestButton;

        public PN_Button charButton;

        /// <summary>
        /// Lays out the card top to bottom: name, divider line, home-level row, avatar button and
        /// the button row. It returns the root image. The rButton parameter is not assigned in this
        /// body.
        /// </summary>
        public ZUIImage Create(ZUIView tParent, PN_HelpInfo tInfo, int index, ref ZUIButton rButton)
        {

            Texture2D baseTex = LoadTex("base");
            Texture2D helpIconTex = LoadTex("icon_friend");

            rootView = tParent.AddView<ZUIImage>("helper root");
            rootView.AlignmentCenter();
            rootView.AnchorCenter();
            rootView.SetTexture(baseTex);


            nameLabel = PN_CommonUI.CreateNormalLabel(rootView, 24, tInfo.userName, "name");
            nameLabel.AlignmentCenterTop();
            nameLabel.AnchorCenterTop();
            nameLabel.SetFontSize(24);
            nameLabel.SetLocationY(23);
            nameLabel.text = tInfo.userName;

            mLineImage = PN_CommonUI.CreateLine(rootView, 210);
            mLineImage.AlignmentCenterTop();
            mLineImage.AnchorCenterTop();
            mLineImage.SetLocationY(52);

            ZUIView homeLvBase = rootView.AddView<ZUIView>("Home Level Base");
            homeLvBase.AlignmentCenterTop();
            homeLvBase.AnchorCenterTop();
            homeLvBase.SetSize(rootView.size.x, 20);
            homeLvBase.SetLocation(0, 69);


            ZUILabel homeLvStrLabel = PN_CommonUI.CreateNormalLabel(homeLvBase, 24, PN_M_Label.Label("friend_homeLv"), "HomeLevel");
            homeLvStrLabel.AlignmentLeftCenter();
            homeLvStrLabel.AnchorLeftCenter();
            homeLvStrLabel.SetColor(0xFFFFD578);

            ZUILabel homeLvNumLabel = PN_CommonUI.CreateNormalLabel(homeLvBase, 24, tInfo.homeLevel.ToString(), "HomeLv");
            homeLvNumLabel.AlignmentRightCenter();
            homeLvNumLabel.AnchorRightCenter();
            homeLvNumLabel.SetFontSize(24);
            homeLvNumLabel.text = tInfo.homeLevel.ToString();
            // The row is resized after both labels exist, so its width fits their measured sizes
            // plus a 16-unit gap. This keeps the left- and right-anchored labels next to each
            // other.
            homeLvBase.SetSizeX(homeLvStrLabel.size.x + homeLvNumLabel.size.x + 16);

            // キャラアイコン
            charButton = rootView.AddView<PN_Button>("face Icon");
            charButton.AlignmentCenter();
            charButton.AnchorCenter();
            charButton.SetLocation(0, -4);
            charButton.SetTexture((Texture)(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D));
            charButton.SetSize(__SAFETY_MARGIN, __SAFETY_MARGIN);
            // The button name carries the card index as a string, which lets a click be traced
            // back to its card.
            charButton.name = "" + index;

            ZUIImage face = PN_CommonFactory.CreateAvaterIcon((eAvaterIconType)tInfo.avater_type, tInfo.avater_img_id, charButton);
            face.AlignmentCenter();
            face.AnchorCenter();
            face.SetLocation(0, -1);
            face.SetScale(mWhiteOutTime, mWhiteOutTime);


            //ボタン
            ZUIAtlas btnAtlas = PN_Resources.Load("TextureNew/07.friend/UI/list", "FriendToolbarAtlas", typeof(ZUIAtlas)) as ZUIAtlas;

            ZUIView btnBase = rootView.AddView<ZUIView>("BtnBase");
            btnBase.AlignmentCenterBottom();
            btnBase.AnchorCenterBottom();
            btnBase.SetLocation(0, -12);

            likeButton = btnBase.AddView<ZUIButton>(LIKE_BTN_NAME);
            likeButton.AlignmentRightBottom();
            likeButton.AnchorRightBottom();
            likeButton.SetAtlas(btnAtlas, "btn_nice");
            likeButton.SetSize(99, 94);
            // The button identity is the helper's user id as text, so a shared click handler can
            // tell which player was liked.
            likeButton.identity = tInfo.userId.ToString();
            likeButton.SetColliderScale(2.0f, 1.2f);

            //もうすでにフレンドだったら
            if (tInfo != null && tInfo.friend_data != null && tInfo.friend_data.player_friend != null && tInfo.friend_data.player_friend.status == 2)
            {
                //フレンドアイコン
                mHelpIconImage = rootView.AddView<ZUIImage>("helpicon");
                mHelpIconImage.AlignmentCenterTop();
                mHelpIconImage.AnchorCenterTop();
                mHelpIconImage.SetTexture(helpIconTex);
                mHelpIconImage.SetLocation(57, 81);
                mHelpIconImage.SetDepth(-10);

                // For an existing friend (status 2), a friend icon is shown and the button row
                // only needs the like button's size.
                btnBase.SetSize(likeButton.size.x, likeButton.size.y);
            }
            else
            {
                //フレンドを申請する
                requestButton = btnBase.AddView<ZUIButton>(APPLY_BTN_NAME);
                requestButton.AlignmentLeftBottom();
                requestButton.AnchorLeftBottom();
                requestButton.SetAtlas(btnAtlas, "btn_apply");
                requestButton.SetSize(99, 94);
                requestButton.identity = tInfo.userId.ToString();
                requestButton.SetColliderScale(2.0f, 1.2f);

                // For a non-friend, a request button is added and the row width covers both
                // buttons plus a 10-unit gap. The left and right anchoring then spaces them apart.
                btnBase.SetSize(likeButton.size.x + requestButton.size.x + 10, likeButton.size.y);
            }

            return rootView;
        }
    }

    public partial class PN_CountDown
    {
        /// <summary>
        /// Below this many remaining seconds, the number count-down starts.
        /// </summary>
        private const float COUNT_DOWN_THRESHOLD = 10;
        /// <summary>
        /// At or above this many remaining seconds, the Check state hands over to CheckTutorial.
        /// </summary>
        private const float COUNT_VOICE_THRESHOLD = 60;
        private const float CHECK_TUTORIAL_LIMIT_TIME_THRESHOLD = 60;
        private const float WAIT_CHARA_ANIM_TIME = 1;

        private const string CHARA_TEX_PATH = "Textures/_Scene_30_Game/CountDown/count_chara";
        private const string VOICE_TEX_PATH = "Textures/_Scene_30_Game/CountDown/voice";

        /// <summary>
        /// Remaining-second marks for the character action animation, checked in order.
        /// mCharaActionPlayNum selects which mark is next.
        /// </summary>
        private float[] CHARA_ACTION_THRESHOLD = { 30f, 20f, 15f };
        private const int SPECIAL_COUNT_THRESOULD = 3;

        /// <summary>
        /// Eleven paths; index 0 and index 1 point to the same texture.
        /// </summary>
        private string[] COUNT_DOWN_TEX_PATH = {   "Textures/_Scene_30_Game/CountDown/text_count01" ,
                    "Textures/_Scene_30_Game/CountDown/text_count01" , "Textures/_Scene_30_Game/CountDown/text_count02" ,
                    "Textures/_Scene_30_Game/CountDown/text_count03" , "Textures/_Scene_30_Game/CountDown/text_count04" ,
                    "Textures/_Scene_30_Game/CountDown/text_count05" , "Textures/_Scene_30_Game/CountDown/text_count06" ,
                    "Textures/_Scene_30_Game/CountDown/text_count07" , "Textures/_Scene_30_Game/CountDown/text_count08" ,
                    "Textures/_Scene_30_Game/CountDown/text_count09" , "Textures/_Scene_30_Game/CountDown/text_count10" };

        /// <summary>
        /// Eleven entries, parallel in length to the texture paths. Entry 0 is −1 and the rest run
        /// from 59 down to 50.
        /// </summary>
        private int[] COUNT_DOWN_CV_NUMBER = {-1, 59, 58, 57, 56, 55, 54,
                    53, 52, 51, 50 } ;

        private ZUIView mRoot;
        private ZUIView mParent;
        private PN_Battle mOwner;
        private eCountDownState mCurrentState;
        private int mCharaActionPlayNum = 0;
        private int mPrevRemainingTime = -1;

        /// <summary>
        /// The root view must exist before SwitchState runs, so Setup comes first. The first switch
        /// leaves the enum's default value.
        /// </summary>
        public PN_CountDown(PN_Battle tOwner, ZUIView tParent)
        {
            mParent = tParent;
            mOwner = tOwner;
            Setup();
            SwitchState(eCountDownState.Check);
        }

        private void Setup()
        {
            mRoot = mParent.AddView<ZUIView>("CountDown");
            mRoot.AlignmentCenter();
            mRoot.AnchorCenter();
        }

        /// <summary>
        /// Acts only while in the Check state and while the owner's mGameState is 2. Any other
        /// state or game state returns at once.
        /// </summary>
        public void OnFixedUpdate()
        {
            if (mCurrentState != eCountDownState.Check)
            {
                return;
            }

            if (mOwner.mGameState != 2)
            {
                return;
            }

            // Remaining frames are converted to seconds. At 60 fps, 540 frames give 9 s, which is
            // at or below 10 and starts PlayCountDown.
            float _time = mOwner.limitTime / mOwner.frameRate;
            if (_time <= PN_CountDown.COUNT_DOWN_THRESHOLD)
            {
                SwitchState(eCountDownState.PlayCountDown);
            }
            else if (_time >= PN_CountDown.COUNT_VOICE_THRESHOLD)
            {
                SwitchState(eCountDownState.CheckTutorial);
            }
            else if (mCharaActionPlayNum < CHARA_ACTION_THRESHOLD.Length)
            {
                // Tests the next unplayed mark. With mCharaActionPlayNum 0 and 25 s left, 25 ≤ 30
                // switches to PlayCharaActionAnim.
                if (_time <= CHARA_ACTION_THRESHOLD[mCharaActionPlayNum])
                {
                    SwitchState(eCountDownState.PlayCharaActionAnim);
                }
            }
            else if (mCharaActionPlayNum == 60)
            {
                // Random.Range with integer bounds excludes the maximum, so this picks 0 or 1 and
                // plays one of two voice cues with equal odds.
                if (Random.Range(0, 2) == 0)
                    PN_SoundADX.PlayCV((int)PN_SoundADX.CV.One_minute_left);
                else
                    PN_SoundADX.PlayCV((int)PN_SoundADX.CV.One_minute);
            }
        }

        /// <summary>
        /// A continue restarts the count-down from scratch. The action counter is reset, coroutines
        /// on the old root are stopped before it is destroyed, a new root is built, and the state
        /// returns to Check.
        /// </summary>
        public void OnContinueUsed()
        {
            mCharaActionPlayNum = 0;
            mRoot.StopAllCoroutines();
            mRoot.Destroy();
            Setup();
            SwitchState(eCountDownState.Check);
        }

        /// <summary>
        /// Leave and enter hooks run in that order, with mCurrentState updated between them, so
        /// OnEnterState sees the new state already set.
        /// </summary>
        private void SwitchState(eCountDownState tNewState)
        {
            OnLeaveState(mCurrentState);
            mCurrentState = tNewState;
            OnEnterState(tNewState);
        }

        private void OnLeaveState(eCountDownState tOldState)
        {

        }
    }
}
