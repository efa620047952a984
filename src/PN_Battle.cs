/*
 * Runs the battle's help system, forwards battle events to an optional mission condition, finds
 * the running battle from the scene, and declares the battle's shared fields. For help,
 * InitializeHelpSystem fills mHelpBuffer with timed entries, taken either from resume data or from
 * the tower defense supporters. ProcessHelp compares the head entry's time with elapsedTime and
 * moves arrived entries into mHelpStock, switching the help state to HelpEnable. SummonHelpArmy
 * spawns every stocked unit, records the used ids and returns the state to Check. SetupMission
 * picks a condition class by reflection, and every mission hook except OnMissionCleared does
 * nothing while no mission is set.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;


// バトル
[System.Serializable]
public partial class PN_Battle
{
        /// <summary>
        /// Must run before ProcessHelp can act, because mCurrentHelpState starts as Wait and
        /// ProcessHelp ignores that state. It also creates mHelpCanon, which IE_SummonHelpArmy
        /// uses, so a summon before this call would find it null.
        /// </summary>
        public void InitializeHelpSystem()
        {
            // A resumed battle rebuilds the used ids, the history, the pending queue and the help
            // state from resumeData, and does not roll new arrival times.
            if( isResumeUsed )
            {
                if( resumeData.helpUseId != null )
                {
                    for( int i = 0; i < resumeData.helpUseId.Length; i++ )
                    {
                        mHelpUsedId.Add( resumeData.helpUseId[ i ] );
                    }
                }
                
                // The loop length comes from helpHistoryUnitId, but the same index reads the other
                // helpHistory arrays, so each of them must be at least as long. Restored history
                // entries carry no level, time, boost or avatar values.
                if( resumeData.helpHistoryUnitId != null )
                {
                    for( int i = 0; i < resumeData.helpHistoryUnitId.Length; i++ )
                    {
                        PN_HelpInfo tHelpInfo = new PN_HelpInfo();
                        tHelpInfo.id = resumeData.helpHistoryId[ i ];
                        tHelpInfo.userId = resumeData.helpHistoryUserId[ i ];
                        tHelpInfo.userName = resumeData.helpHistoryUserName[ i ];
                        tHelpInfo.monsterId = resumeData.helpHistoryUnitId[ i ];
                        tHelpInfo.homeLevel = resumeData.helpHistoryHomeLevel[ i ];
                        mHelpHistory.Add( tHelpInfo );
                    }
                }
                
                // A null helpTime means no help was pending when the data was saved. In that case
                // the saved helpState is also ignored and the state falls back to Check.
                if( resumeData.helpTime != null )
                {
                    for( int i = 0; i < resumeData.helpTime.Length; i++ )
                    {
                        // The helpX arrays are read in parallel by index. Their saved order is
                        // kept, and ProcessHelp depends on that order being ascending by time
                        // because it only looks at the queue head.
                        SetupHelpInfo(
                            resumeData.helpId[ i ],
                            resumeData.helpMonsterId[ i ],
                            resumeData.helpLevel[ i ],
                            resumeData.helpTime[ i ],
                            resumeData.helpUserName[ i ],
                            resumeData.helpUserId[ i ],
                            resumeData.helpBoost[ i ],
                            resumeData.helpLimitBreakCount[ i ],
                            resumeData.homeLevel[ i ],
                            resumeData.avaterTypep[ i ],
                            resumeData.avaterId[ i ]
                        );
                    }
                    // The saved state comes back by casting the stored int. If that state is
                    // HelpEnable, OnEnterState dequeues at once, so the restored buffer must not
                    // be empty; Queue.Dequeue throws InvalidOperationException on an empty queue.
                    SwitchHelpState( ( eBattleHelpState )resumeData.helpState );
                }
                else
                {
                    SwitchHelpState( eBattleHelpState.Check );
                }
            }
            else
            {
                // Arrival times accumulate from a 2-second base. For example, if randomTime(0)
                // returns 10 and randomTime(1) returns 8, the supporters arrive at 12 and 20
                // seconds of elapsedTime. Each step adds at least 5, so the queue stays sorted by
                // time.
                float tTime = 2.0f;
                int tIndex = 0;
                // Without tower defense data no help is queued, and ProcessHelp returns early for
                // the whole battle.
                if( mTowerDefenseData != null )
                {
                    foreach( var tSupporter in mTowerDefenseData.supporters )
                    {
                        tTime += randomTime( tIndex );
                        SetupHelpInfo( tSupporter.id, tSupporter.monster_id, tSupporter.level, tTime, tSupporter.user_name, tSupporter.player_id, tSupporter.boost_count, tSupporter.limit_break_count, tSupporter.home_level, tSupporter.icon_graphic_type, tSupporter.icon_graphic_id );
                    
                        // The history gets its own entry for each supporter, separate from the
                        // queued one. This entry has no level or time set.
                        PN_HelpInfo tHelpInfo = new PN_HelpInfo();
                        tHelpInfo.id = tSupporter.id;
                        tHelpInfo.userId = tSupporter.player_id;
                        tHelpInfo.homeLevel = tSupporter.home_level;
                        tHelpInfo.userName = tSupporter.user_name;
                        tHelpInfo.monsterId = tSupporter.monster_id;
                        tHelpInfo.boost = tSupporter.boost_count;
                        tHelpInfo.limitBreakCount = tSupporter.limit_break_count;
                        tHelpInfo.avater_type = tSupporter.icon_graphic_type;
                        tHelpInfo.avater_img_id = tSupporter.icon_graphic_id;
                        
                        mHelpHistory.Add ( tHelpInfo );
                        tIndex++;
                    }
                }
                
                SwitchHelpState( eBattleHelpState.Check );
            }
            
            // The canon is created on the character layer and stays hidden until IE_SummonHelpArmy
            // shows it.
            mHelpCanon = new PN_HelpCanon();
            mHelpCanon.Init( GetCharacterLayer() );
            
            mHelpCanon.Hide();
        }
        
        /// <summary>
        /// Returns a random gap in seconds for the supporter at position tIndex. Indices past the
        /// table reuse its last bound: with the five-entry table, index 7 is clamped to 4 and gives
        /// Random.Range(5, 15). Index 0 gives a value between 5 and 30.
        /// </summary>
        private float randomTime( int tIndex )
        {
            if( tIndex >= mRandomRangeThreshold.Length )
            {
                tIndex = mRandomRangeThreshold.Length - 1;
            }
            
            float[] __RANGE_TABLE = mRandomRangeThreshold;
            return UnityEngine.Random.Range( 5.0f, __RANGE_TABLE[ tIndex ] );
        }
        
        /// <summary>
        /// Builds one pending help entry and appends it to mHelpBuffer. It also preloads the unit's
        /// sprite and effect data so they are in place before the unit is summoned; callers must
        /// enqueue in ascending time order.
        /// </summary>
        private void SetupHelpInfo( int tId, int tMonsterId, int tLevel, float tTime, string tUserName, int tUserId, int tBoost, int tLimitBreakCount, int tHomeLevel, int tAvaterType, int tAvaterId )
        {
            PN_HelpInfo tHelpInfo = new PN_HelpInfo();
            tHelpInfo.id = tId;
            tHelpInfo.monsterId = tMonsterId;
            tHelpInfo.level = tLevel;
            tHelpInfo.time = tTime;
            tHelpInfo.userName = tUserName;
            tHelpInfo.userId = tUserId;
            tHelpInfo.boost = tBoost;
            tHelpInfo.limitBreakCount = tLimitBreakCount;
            tHelpInfo.homeLevel = tHomeLevel;
            tHelpInfo.avater_img_id = tAvaterId;
            tHelpInfo.avater_type = tAvaterType;
            
            mHelpBuffer.Enqueue( tHelpInfo );
            
            // A temporary monster record is built only for the preloading below. The unit that
            // actually joins the battle is built again from mHelpStock in IE_SummonHelpArmy.
            PN_P_MonsterData tMonster = new PN_P_MonsterData();
            tMonster.masterId = tHelpInfo.monsterId;
            tMonster.level = tHelpInfo.level;
            tMonster.boost = tBoost;
            tMonster.limitBreak = tHelpInfo.limitBreakCount;
            
            AddUnitSpecialAbility( tMonster );
            
            // The pool is keyed by sprite id, so several helpers sharing a sprite load it only
            // once.
            if( !mMonsterSpritePool.ContainsKey( tMonster.sprite ) )
            {
                int tSprite = tMonster.sprite;
                mMonsterSpritePool.Add( tMonster.sprite, PN_MonsterSprite.Load( tSprite, 0 ) );
            }
            
            LoadEffectData( tMonster.battleType, tMonster.longattack_sprite );
        }
        
        /// <summary>
        /// Runs the leave hook for the old state before assigning and then entering the new one.
        /// Switching to the state already current still reruns OnEnterState, which for HelpEnable
        /// dequeues another entry.
        /// </summary>
        private void SwitchHelpState( eBattleHelpState tNewState )
        {
            OnLeaveState( mCurrentHelpState );
            mCurrentHelpState = tNewState;
            OnEnterState( tNewState );
        }
        
        /// <summary>
        /// Entries waiting for their arrival time, oldest first; ProcessHelp reads only the head.
        /// </summary>
        Queue<PN_HelpInfo> mHelpBuffer = new Queue<PN_HelpInfo>();
        /// <summary>
        /// Entries that have arrived but are not yet summoned. It can hold several when more arrive
        /// before the player summons.
        /// </summary>
        List<PN_HelpInfo> mHelpStock = new List<PN_HelpInfo>();
        /// <summary>
        /// Record of every supporter set up in this battle, kept apart from the buffer and stock.
        /// </summary>
        List<PN_HelpInfo> mHelpHistory = new List<PN_HelpInfo>();
        /// <summary>
        /// Ids of help entries already summoned, restored from resume data and appended in
        /// IE_SummonHelpArmy.
        /// </summary>
        List<int> mHelpUsedId = new List<int>();
        
        /// <summary>
        /// Wait is the state before InitializeHelpSystem; ProcessHelp does nothing in it.
        /// </summary>
        eBattleHelpState mCurrentHelpState = eBattleHelpState.Wait;
        
        PN_HelpCanon mHelpCanon = null;
        
        /// <summary>
        /// Upper bounds in seconds for the gap before each successive supporter, indexed by
        /// supporter order. The lower bound is fixed at 5 in randomTime.
        /// </summary>
        private float[] mRandomRangeThreshold = { 30.0f, 25.0f, 15.0f, 15.0f, 15.0f };
        
        /// <summary>
        /// Check hides the reinforcement UI. HelpEnable plays a voice, shows the UI and takes the
        /// first arrived entry from the buffer.
        /// </summary>
        void OnEnterState( eBattleHelpState tNewState )
        {
            switch( tNewState )
            {
                case eBattleHelpState.Check:
                    mReinforcement.Hide();
                    break;
                case eBattleHelpState.HelpEnable:
                    // Integer Random.Range excludes its upper bound, so tRand is 0, 1 or 2 and
                    // each help voice has an equal chance.
                    int tRand = UnityEngine.Random.Range( 0, 3 );
                    if( tRand == 0 )
                    {
                        PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Help01 );
                    }
                    else if( tRand == 1 )
                    {
                        PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Help02 );
                    }
                    else
                    {
                        PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Help03 );
                    }
                    mReinforcement.Show();
                    
                    SetNewHelpStock();
                    
                    // The tutorial window callback clears pause when it closes. pause is set to
                    // true only when the window actually opened, which stops scaled time while it
                    // is up.
                    if( PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow( OneOffTutorialOpenTiming.HELP_ARRIVAL, ()=>{ pause = false; } ) )
                    {
                        pause = true;
                    }
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// No state has leave actions yet; SwitchHelpState still calls this before every change.
        /// </summary>
        void OnLeaveState( eBattleHelpState tOldState )
        {
            switch( tOldState )
            {
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Moves the head of mHelpBuffer into mHelpStock and shows its icon and user name. The
        /// buffer must be non-empty, since Dequeue throws on an empty queue.
        /// </summary>
        void SetNewHelpStock()
        {
            PN_HelpInfo tInfo = mHelpBuffer.Dequeue();
            mReinforcement.ShowUnitIcon( tInfo.monsterId, tInfo.userName );
            mHelpStock.Add( tInfo );
        }
        
        /// <summary>
        /// Runs the summon as a coroutine on mRoot, so the caller returns at once. The help state
        /// stays HelpEnable until the coroutine ends, so ProcessHelp can keep stocking arrivals
        /// meanwhile.
        /// </summary>
        public void SummonHelpArmy()
        {
            mRoot.StartCoroutine( IE_SummonHelpArmy() );
        }
        
        /// <summary>
        /// WaitForSeconds uses scaled time. Pausing, which sets timeScale to 0, halts this
        /// sequence, and high speed mode shortens it.
        /// </summary>
        IEnumerator IE_SummonHelpArmy()
        {   
            yield return mRoot.StartCoroutine( BattleSkillAppearCamera() );
            
            yield return new WaitForSeconds( 0.5f );
            
            mHelpCanon.Show();
            // The canon animation is started without waiting; the fixed 0.7-second wait that
            // follows is what paces the voice against it.
            mRoot.StartCoroutine( mHelpCanon.IE_PlaySummonHelpAnim() );
            yield return new WaitForSeconds( 0.7f );
            
            if( UnityEngine.Random.Range( 0, 2 ) == 0 )
            {
                PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Fight );
            }
            else
            {
                PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.CallHelp );
            }
            
            // Count is read on every pass, so entries stocked by ProcessHelp during the 0.1-second
            // gaps are summoned in the same run.
            for( int i = 0; i < mHelpStock.Count; i++ )
            {
                var tInfo = mHelpStock[ i ];
                PN_P_MonsterData tMonster = new PN_P_MonsterData();
                tMonster.masterId = tInfo.monsterId;
                tMonster.level = tInfo.level;
                tMonster.boost = tInfo.boost;
                tMonster.limitBreak = tInfo.limitBreakCount;
                
                // Each helper takes the same site and line placement as OpenHelpUnit gives.
                // Helpers are marked, added to mUnitList and reported to the mission condition.
                PN_UnitMonster tUnit = OpenHelpUnit( tMonster, GetCharacterLayer() );
                if( tUnit != null )
                {
                    tUnit.helper = true;
                    mUnitList.Add( ( PN_Unit )tUnit );
                    mRoot.StartCoroutine( tUnit.IE_PlayHelpAppearAnim() );
                    
                    OnSummonUnit( tUnit );
                }
                
                // The id is recorded even when no unit was returned, so the entry counts as used
                // either way.
                mHelpUsedId.Add( tInfo.id );
                
                yield return new WaitForSeconds( 0.1f );
            }
            
            // The stock is cleared before the last 0.8-second wait. Entries that arrive during
            // that wait stay stocked for the next summon.
            mHelpStock.Clear();
            
            yield return new WaitForSeconds( 0.8f );
            SwitchHelpState( eBattleHelpState.Check );
        }
        
        /// <summary>
        /// Creates a monster unit at site 0. Its x comes from GetArmSitePosition(0), and its y is
        /// the mLines value for its size row and the current line cursor, times 5 plus 5. For
        /// example, a line value of 3 gives y = 20.
        /// </summary>
        public PN_UnitMonster OpenHelpUnit( PN_P_MonsterData tMonster, ZUIView tBG )
        {
            PN_UnitMonster tEnemy = new PN_UnitMonster();
            SsAnimation tLongAttack = null;
            float tAttackRange = 1.0f;
        
            int tSiteIndex = 0;
            int[] tLongAttackList = null;
            
            float x = 0.0f;
            x = GetArmSitePosition( tSiteIndex );
            
            // monsterSize must be at least 1 and no larger than the row count of mLines or the 5
            // columns of mLineIndex, since it is used minus one as an index.
            tEnemy.Create( this, tMonster, tBG, tSiteIndex, x,
                        mLines[ tMonster.monsterSize - 1, mLineIndex[ tSiteIndex, tMonster.monsterSize - 1 ] ] * 5.0f + 5.0f, unitShadow,
                        tLongAttack, tAttackRange, tLongAttackList );
            
            // Advances the round-robin line cursor for this site and size so that consecutive
            // units of one size use different lines. With 4 columns in mLines, a cursor of 3 wraps
            // to 0.
            mLineIndex[ tSiteIndex, tMonster.monsterSize - 1 ]
                 = ( mLineIndex[ tSiteIndex, tMonster.monsterSize - 1 ] + 1 ) % mLines.GetLength( 1 );
            
            return tEnemy;
        }
        
        /// <summary>
        /// Handles at most one arrival per call. It acts only in Check or HelpEnable and only when
        /// the head entry's time is at or before elapsedTime. For example, a head time of 12.4
        /// against an elapsedTime of 12.5 triggers an arrival.
        /// </summary>
        private void ProcessHelp()
        {
            if( mCurrentHelpState != eBattleHelpState.Check && mCurrentHelpState != eBattleHelpState.HelpEnable )
            {
                return;
            }
            if( mHelpBuffer.Count == 0 )
            {
                return;
            }
            
            var tInfo = mHelpBuffer.Peek();
            if( tInfo.time <= elapsedTime )
            {
                // When help is already enabled, the new arrival joins the stock directly.
                // Otherwise switching to HelpEnable dequeues it through OnEnterState and also
                // plays the voice and shows the UI.
                if( mCurrentHelpState == eBattleHelpState.HelpEnable )
                {
                    SetNewHelpStock();
                }
                else
                {
                    SwitchHelpState( eBattleHelpState.HelpEnable );
                }
            }
        }
        
        /// <summary>
        /// True only after SetupMission found a playable mission that is not yet cleared; every
        /// mission hook below checks it first.
        /// </summary>
        public bool IsMissionEnable
        {
            get{ return mCurrentPlayableMission != null; }
        }
        
        private PN_P_MissionData mCurrentPlayableMission = null;
        private PN_Battle.PN_Battle_MissionConditionBase mCurrentMissionCondition = null;
        private bool mMissionCleared = false;
        
        /// <summary>
        /// Loads the selected quest's playable mission and builds its condition object. The cleared
        /// flag is restored from resumeData first, so it is set even when no mission is taken.
        /// </summary>
        public void SetupMission()
        {
            PN_P_QuestData tQuestData = PN_P_QuestData.GetByQuestId( PN_Player.selectedQuestId );
            mMissionCleared = (resumeData.missionCleared == 1);
            mCurrentPlayableMission = tQuestData.GetPlayableMissionData();
            if( mCurrentPlayableMission == null )
            {
                return;
            }
            
            // A mission already cleared gets no condition, which turns every mission hook into a
            // no-op.
            if( mCurrentPlayableMission.clearFlag )
            { // ミッションクリア済みなら引き受けない
                mCurrentPlayableMission = null;
                return;
            }
            
            // The '+' is the runtime separator for nested types, so this names a class nested in
            // PN_Battle after the mission kind's enum name. An undefined kind's ToString gives its
            // number instead of a name. If no class matches, Type.GetType returns null and the
            // next line throws.
            string tMissionClassName = "PN_Battle+PN_Battle_Mission_" + ((PN_Battle.eMissionType)mCurrentPlayableMission.kind).ToString();
            Type tMissionConditionClassType = Type.GetType( tMissionClassName );
            // InvokeMember with CreateInstance and an empty argument array calls the class's
            // parameterless constructor.
            mCurrentMissionCondition = ( PN_Battle.PN_Battle_MissionConditionBase )tMissionConditionClassType.InvokeMember( null, BindingFlags.CreateInstance, null, null, new object[] {} );
            mCurrentMissionCondition.Setup( this, mCurrentPlayableMission );
        }
        
        /// <summary>
        /// Forwards the battle clear to the mission condition. The other hooks below follow the
        /// same pattern: skip when no mission is set, else delegate.
        /// </summary>
        public void OnGameCleared()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnGameCleared();
        }
        
        /// <summary>
        /// Sets the cleared flag even when no mission condition exists, unlike the forwarding
        /// hooks.
        /// </summary>
        public void OnMissionCleared()
        {
            mMissionCleared = true;
        }
        
        public void OnUnitStatusChanged( PN_UnitMonster tUnit )
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnUnitStatusChanged( tUnit );
        }
        
        public void OnUnitDied( PN_Battle.PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitMonster tVictim )
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnUnitDied( tMurdererInfo, tVictim );
        }
        
        public void OnSummonUnit( PN_UnitMonster tUnit )
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnSummonUnit( tUnit );
        }
        
        public void OnContinueUsed()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnContinueUsed();
        }
        
        public void OnHighSpeedModeUsed()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnHighSpeedModeUsed();
        }
        
        public void OnFlareSoulMaxedOut()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnFlareSoulMaxedOut();
        }
        
        /// <summary>
        /// Gives the mission condition its per-update turn; like the other hooks it is skipped when
        /// no mission is set.
        /// </summary>
        public void UpdateByMission()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.UpdateByMission();
        }
        
        public void OnBossSkillCancelByMission()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnBossSkillCancel();
        }
        
        public void OnBossSkillPlayedByMission()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnBossSkillPlayed();
        }
        
        public void OnFortressDeadByMission( PN_Battle.PN_Battle_Mission_MurdererInfo tMurdererInfo, PN_UnitFortress tVictim )
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnFortressDead( tMurdererInfo, tVictim );
        }
        
        public void OnFortressSkillPlayedByMission()
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.OnFortressSkillPlayed();
        }
        
        public void GiantGrowthUnitByMission( PN_UnitMonster tMonster )
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.GiantGrowthUnit( tMonster );
        }
        
        public void BlastEnemiesByMission( PN_UnitMonster tMonster )
        {
            if( !IsMissionEnable )
            {
                return;
            }
            mCurrentMissionCondition.BlastEnemies( tMonster );
        }
    
    /// <summary>
    /// Walks from the scene controller to its game object, then to the PN_Scene_3000_Game
    /// component, and returns that component's battle. It returns null if any link in the chain is
    /// missing.
    /// </summary>
    public static PN_Battle GetInstance()
    {
        PN_Scene_30_Controller tController = PN_Scene_30_Controller.GetInstance();
        if( tController == null )
        {
            return null;
        }
        GameObject tSceneController = tController.sceneController;
        if( tSceneController == null )
        {
            return null;
        }
        PN_Scene_3000_Game tGame = tSceneController.GetComponent<PN_Scene_3000_Game>();
        if( tGame == null )
        {
            return null;
        }
        return tGame.battle;
    }
    
    // Unityインスペクタ
    //=====================================================================================

	private const int MAX_UNIT_TYPE = 4;
	/// <summary>
	/// Tags and button names here are matched as plain strings by the code that uses them.
	/// </summary>
	private const int mLineHeightMax = 74;
	private const string TUTORIAL_RENTAL_MONSTER_TAG = "RENTAL";
    
    private const float mEffectTime = 0.3f;
    
    private const float MONSTER_SET_OFFSET_Y = 30.0f;
    private const float MONSTER_EXP_GAUGE_OFFSET_Y = -60.0f;

	// UI deep
	private const float mUI_BoardDepth = -40.0f;
	private const float mUI_CharDepth = -50.0f;
	
	private const float mFortressDistance = 550.0f;
	private const float mBoardOffset = -70.0f;
    private const float PANEL_OFFSET = 318.0f;
    
    private const float mNextMissionInTime = 0.3f;
    private const float mNextMissionSrideTime = 0.2f;
    
    private const string LIKE_BTN_NAME = "like";
    private const string APPLY_BTN_NAME = "apply";
    private const string FARM_BTN_NAME = "farm";
    
	private const float mWhiteOutTime = 0.8f;
	private const float mNewMonsterScaleMax = 2.0f;
	private const float mNewMonsterDepth = -60.0f;
	private const float mNewMonsterScaleTime = 0.4f;
    private const float mRewardItemTextureScale = 0.6f;
    private const float mMagex10 = 10.0f;                   // 10倍率
    private const float mSwingAmplitude = 20.0f;            // リザルト整列時の揺れ幅
    
    private const float __SCALE_MOVE_MAX   =1.0f;         // 縮小限界値
	private const float __SCALE_MOVE_MIN   =0.67f;        // 拡大限界値
    private const float __DISP_SIZE        =960.0f;      // 表示サイズ
	private const float __H_DISP_SIZE      =480.0f;      // 表示サイズの半分
	private const float __2_DISP_SIZE      =1920.0f;     // 表示サイズの二倍
	private const float __MAP_SIZE_MAX     =2840.0f;     // マップ画像の最大サイズ
    private const float __MARGIN           =200.0f;
    private const float __SAFETY_MARGIN    =100.0f;                       // 広げすぎ防止限界値
    private const float TUTORIAL_FINISH_ANIM_DEPTH = -100.0f;
    private const float FLARE_SOUL_TUTORIAL_DECREASE_NUM = 4000.0f;
    /// <summary>
    /// Public flag readable by other battle code; nothing in this file sets it.
    /// </summary>
    public bool mBossAppearFlg = false;

    private ZUIScreen mPlayScreen = null;
    public ZUIView mRoot = null;
    public ZUIView rootOfRoot = null;
    
    /// <summary>
    /// Read-only access to mPlayScreen.
    /// </summary>
    public ZUIScreen playerScreen
    {
        get{ return mPlayScreen; }
    }
    
    /// <summary>
    /// Setting this recomputes Time.timeScale from the two speed fields. With the defaults, true
    /// gives 4 and false gives 1.
    /// </summary>
    public bool highSpeedMode
    {
        set
        {
            mHighSpeedMode = value;
            Time.timeScale = calculateTimeScale;
        }
        get{ return mHighSpeedMode; }
    }
	
	/// <summary>
	/// gameSpeedMax and gameSpeedMin are the two time scales calculateTimeScale chooses between.
	/// </summary>
	public float gameSpeedMax = 4.0f;
	public float gameSpeedMin = 1.0f;
	public float gameSpeed = 1.0f;
    private bool mHighSpeedMode = false;
    /// <summary>
    /// Used by both highSpeedMode and pause, so changing the speed fields affects both the next
    /// toggle and the next unpause.
    /// </summary>
    private float calculateTimeScale
    { 
        get{ return mHighSpeedMode ? gameSpeedMax : gameSpeedMin; }
    }

	public float frameRate = 30;
	public bool drawCollision = false;
	public ZUITimer timer = new ZUITimer();
	
	/// <summary>
	/// Index 0 is the own side and index 1 the enemy side, so the array needs at least two entries
	/// before either property is read.
	/// </summary>
	public PN_BattlePlayer[] player;
    
    public PN_BattlePlayer ownPlayer
    {
        get{ return player[ 0 ]; }
    }
    
    public PN_BattlePlayer enemyPlayer
    {
        get{ return player[ 1 ]; }
    }

    // クエストデータ（参照データ）
	public PN_P_QuestData mQuestDataNew;
    public PN_P_MissionData mMissionDataNew;
	
    public PN_P_QuestData.Deck[] mEnemyDeckTable;  
  
    // 敵出撃テーブル
	public PN_P_WaveData[] mWaveList;
    public PN_P_WaveData.EventData[] mEventData = null;
    public PN_P_WaveData.AiSwitchData[] mAiSwitchData = null;
    
	// 城データ
	public PN_P_CastleData   mCastleData;
    
    // PN_UI_BossWarning
    PN_BossWarning mBossWarning;
	
	// ユニット
	public List<PN_Unit> mUnitList = new List<PN_Unit>();
	
	// エフェクト（パーティクル）
	public List<PN_Effect> mEffectList = new List<PN_Effect>();
    
	// ドロップアイテムのリスト
	public List<PN_Treasure> mTreasureList = new List<PN_Treasure>();
	
	// 遠距離攻撃アイテムのリスト
	public List<PN_LongAttack> mLongAttackList = new List<PN_LongAttack>();
    
    /// <summary>
    /// Reinforcement UI that Check hides and HelpEnable shows, with the latest arrived helper's
    /// icon.
    /// </summary>
    private PN_UI_Reinforcement mReinforcement = null;
    
	// 大型ユニットの到着をコールしていい状態か
	public bool[] mEnemyAIFlag = new bool[ 0 ];
	public bool[] mEnemyAISwitchFlag = new bool[ 0 ];
    
    // unit Kill Count
    public int[] mKillEnemyList = new int[ GameSys.Game.DECK_NUM ];
	
    private UnityEngine.Texture             mQuestResultTexture = null;
    private ZUIAtlas                        mQuestResultAtlas = null;
    public ZUIAtlas                         treasureAtlas = null;
    public ZUIAtlas                         pauseAtlas = null;
		
	public SsAnimation   mQuestClearAnimation = null;
	public SsAnimation   mWave01StartAnimation = null;
	public SsAnimation   mWave01ClearAnimation = null;
	public SsAnimation   mWave02StartAnimation = null;
	public SsAnimation   mWave02ClearAnimation = null;
	public SsAnimation   mWave03StartAnimation = null;
	public SsAnimation   mWave03ClearAnimation = null;
	
    // HPバーテクスチャ
    public UnityEngine.Texture mBarTexture = null;
    
    // Paramバーテクスチャ
    public UnityEngine.Texture mBarParamTexture01 = null;
        
    // Paramバーテクスチャ
    public UnityEngine.Texture mBarParamTexture02 = null;
        
    // 煙出現プレハブ
    public UnityEngine.GameObject mSmokePrefab = null;

	public float mLocationMoveX = 0.0f;
	public float mLocationMoveY = 0.0f;
	public float mScaleMove = 0.5f;
	
	/// <summary>
	/// Starts at the 960 display size from __DISP_SIZE.
	/// </summary>
	public float gameScreenW = __DISP_SIZE;
	public float gameScreenH = 560.0f;
	
	public float centerLocationY = 680.0f;
	
    /// <summary>
    /// Positions by site index. OpenHelpUnit always uses site 0 through GetArmSitePosition.
    /// </summary>
    public float[] armSitePosition = { 80.0f, 80.0f }; //もっと増えるかも
    
	// ポーズ画面
    private PN_UI_PauseAndTime mUI_PauseAndTime = null;
    
    public PN_UI_PauseAndTime pauseAndTimeUI
    {
        get{ return mUI_PauseAndTime; }
    }
	
    // 戦器スキル
    private PN_UI_BattleSkill mUI_BattleSkill = null;
    
	public float skillPowerNow = 0.0f;
	public float skillPowerMax = 10000.0f;
	public float skillPowerGain = 2.0f;		// 1秒に2%加算（現在の100,000が最大という設定から決定した値）
	public int skillState = 0;				// 0:発動不可 1:発動可 2:発動中（メンテ用。処理はskillStateではなくmSkillFullChance等で判別してください）
	
	
	public int mGameState = 0;
    private int mStep = 0;
	private int mTime = 0;


    private bool mPause = false;
    /// <summary>
    /// A true value sets Time.timeScale to 0, which freezes scaled time, including WaitForSeconds
    /// in the help coroutine. A false value restores 1 or 4 depending on high speed mode.
    /// </summary>
    public bool pause
    {
        set
        {
            mPause = value;
            Time.timeScale = mPause ? 0.0f : calculateTimeScale;
            
            // バルレーザーのSE停止
            if( mBalletMan != null )
            {   //フィーバー発動中の場合バルレーザーのSE停止
                // Each link is checked for null before the laser SE source is paused or resumed to
                // match mPause.
                if( mBalletMan.mBallet != null )
                {
                    if ( mBalletMan.mBallet.mSeSource != null )
                    {
                        if( mPause )
                        {
                            PN_SoundADX.PauseSE( mBalletMan.mBallet.mSeSource );
                        }
                        else
                        {
                            PN_SoundADX.ReplaySE( mBalletMan.mBallet.mSeSource );
                        }
                    }
                }
            }
         }
        get{ return mPause; }
    }
    
    private int mSkillStopFrame = 0;
    public int skillStopFrame
    {
        set{ mSkillStopFrame =value; }
        get{ return mSkillStopFrame; }
    }
    
    // 成功、失敗、リトライ
    public bool victory = false;
    public int failed = 0;
    public int result = 0;
    public bool retry = false;
    
	// 討伐数
	public int kill = 0;
    
    public float uiScale = 0.0f;
    
    public ZUIImage            mUIBottomView = null;   // 最下段UIビュー
    public ZUIImage            mUIUpperView = null;    // 大陸変更なしUIビュー
	
	//　フレアソウルUI
	private PN_UI_FlareSoulLevel mUI_FlareSoulLevel = null;
	public PN_UI_FlareSoulGauge mUI_FlareSoulGauge = null;
    
    // ユニット生成フレーム
	public PN_UI_UnitProducerFrame mUI_UnitProducerFrame = null;
    
	private PN_Battle.PN_CountDown mCountDown = null;

    // ユニット影アニメーション
	private SsAnimation     unitShadow = null;

    // 死亡エフェクト（味方）
	public SsAnimation  death_player = null;
    
    // 死亡エフェクト（敵）
	public SsAnimation  death_enemy = null;
    
    // 死亡エフェクト（ボス）
	public SsAnimation  death_boss = null;
    
    // 煙出現エフェクト
	public SsAnimation  mSmoke = null;
    
	// スキル出現エフェクト
	public SsAnimation  mPotalEffect = null;
    
	public SsAnimation  mExitsmoke = null;
    
	public SsAnimation  bullet_laser = null;
	
	public SsAnimation[]	mBallonAnim = new SsAnimation[7];
    
    // ヒットエフェクト（FIRE, ICE, ELEC, DARK, LIGHT, NORMAL)
	public SsAnimation[] 	mHitEffect = new SsAnimation[11];
    
    public List<SsAnimation>    mBossSkillList      = new List<SsAnimation>();
    public List<SsAnimation>    mBossChargeList     = new List<SsAnimation>();
    public List<GameObject>     mBossSkillParticleList = new List<GameObject>();
	
	// キング復活予告エフェクト
	public SsAnimation	mBossAppearAnim = null;
	
	
    // スキルカーソル
	private PN_SkillCursor   mSkillCursor = null;
	

	// 待機位置
	float[,] mLines;
	/// <summary>
	/// Round-robin line cursors indexed by site (2) and monster size minus one (5). Each cursor
	/// wraps at the column count of mLines.
	/// </summary>
	int[,] mLineIndex = new int[ 2, 5 ];
    
    private PN_UI_Wave mUI_Wave;
    
    public int limitTimeMax = 9000;
    public int limitWaveTime = 9000;		// 「所定時間内」の制限時間
    public float limitTime;
    public float limitTimeBack;
    public int warningTime = 30;
	
    // ゲーム開始時間
    public float elapsedTime = 0.0f;
	
    // 取得済み宝箱 
    public int[] treasure = new int[ 4 ];
    
	// Wave開始（ユニット投入待ち）のメッセージ後の停止
	private ZUIImage   mWaitScreen = null;


    // WAVE切り替わりタイミングカウント
    public int mWaveNumber = 0;
    public int mWaveCursor = 0;
    
    // PN_UnitFortress
    public PN_UnitFortress[]    mUnitFortress = new PN_UnitFortress[ 2 ];
    
	// Monster image
    public Dictionary<int, PN_MonsterSprite> mMonsterSpritePool = new Dictionary<int, PN_MonsterSprite>();
    public Dictionary<int, PN_FortressSprite> mFortressSpritePool = new Dictionary<int, PN_FortressSprite>();
    public PN_BossSprite mBossSpritePool = null;
	
    public Dictionary<int, SsAnimation> mLongAttackEffectPool = new Dictionary<int, SsAnimation>();
    
	private PN_BattleBackground mBG = null;
	
	public int mDbgBossID = 1010;

    private int mBGM;
    private int mBGM_Boss;
	
    //　攻撃ユニットの残りHP表示
	private ZUILabel			mCostTime;
    private ZUILabel            mSpeedButtonLabel;
    private ZUILabel            mCollisionButtonLabel;
    private ZUILabel            mSkillPowerButtonLabel;
    
    
    // 魚人アニメ
	private PN_BalletMan        mBalletMan = null;
	
    // レーザーエフェクト
	private PN_Ballet_Laser     tLaser = null;
	
	// 風船出現アニメ
    public PN_BallonMan         mBallonMan = null;

    // ドロップアイテム
	public PN_Battle_Drop        battleDrop = null;
	private int                 mSaveMoney;
	private int                 mSaveLapis;

    // resume用
    public SsAnimation continueSSA;
	public int lastClearAreaId;
    
	private Dictionary<int, PN_P_MonsterData>	copyDeckMonster	= new Dictionary<int, PN_P_MonsterData>();
	// 現在参戦中のモンスターIDリスト
    public List<int> currentPlayerMonsterIdList = new List<int>();

    private ZUIButton   mBossOutBtn;
	private PN_UnitMonster	mDbgBoss = null;

    private ZUIImage            mPlane = null;

    private ZUIScreen   mFade = null;
    
	private bool    mEnemyFortressExist;


	private ZUIView			mWaveView;
    private SsSprite		mStartSprite;   // WAVE開始アイコン
    
    private ZUIGridEffect   mGridEffect = null; // 演出ギミック付きパネル

	private PN_FadeCurtain  mFadeCurtain = null;    // 画面暗転
    
    private PN_Battle_ResultSkipButton mSkipButton = null;
    
    private ZUIView            mClearLabel = null;  // ボード＋QUEST CLEAR
    private ZUIView            mClearSprite = null; // UI表示位置のQUEST CLEAR
    
    private float mPressBaseX = 0.0f;
    
    public PN_NetTDEndData netTDEndData;    // TD システム終了データ
    
    // モーション再生終了待ち対応
    ADXAudioSource mAudioSourceUnitdeployment = null;
    
    private bool mIsInit = false;
    private PN_SceneManager.SCENE mTemporaryNextScene = PN_SceneManager.SCENE.Campaign;
    private bool mToEndInterval = false;
    
    private PN_UI_ContinueBoard mContinueBoard = null;  // コンティニュー出す直前の画像
    
    // ネットに送る現在時間保持
    private DateTime mBeginTime;

    // バトルにてキモチドを抜いた得られた報酬が表示されたかのフラグ
    private bool mResultWin_OtasukeFinish = false;
    
    public bool isFreeContinue = false;
    
    private PN_Battle.RESULTWIN_STATE mPreOrderedNextScene = PN_Battle.RESULTWIN_STATE.NONE;    // リザルトOKボタン押下直後のNextScene予約対象の保持
	
    // Resultで使用
	private CTDNetResult.cFusionResultData[]  mTDResultMonsterData = new CTDNetResult.cFusionResultData[ 8 ];
    private int[]	addExpData = new int[ 8 ];
    private bool tBonusInAlreadyFinished = false;
    private bool mLevelUpMonster = false;
    private int mRestTimeCount = 0;			// 所定時間より速く終わったクエスト時に対応用に設けた変数。

	private UnityEngine.Vector2[]			mResultPosition = new UnityEngine.Vector2[ 8 ];
    
	private bool[]      mDispMonsterFlag = new bool[ 8 ];	// 表示するかフラグ

	private PN_FadeFill  mResultLoseFade;    
    
	private GameObject	mHoushaEffect;
	private List<ZUIView>	mTreasureBaseList = new List<ZUIView>();
	private List<ZUIImage>	mTreasureViewList = new List<ZUIImage>();
	private List<ZUIImage>	mTreasureLabelList = new List<ZUIImage>();
    
	private float     mTreasureBoardW = 0.0f;
    
	private PN_UI_AutoCombine	mUI_AutoCombine = null;

	private ZUIView			mOtasukeBoard = null;
	private ZUIButton		mOtasukeNextButton = null;
	private ZUIImage		mMaskView;
    
	private ZUIImage      mMissionBoard = null;
	
    private List<PN_QuestDetail.QD_MissionDetailPanel> mMissionDetailPanel
        = new List<PN_QuestDetail.QD_MissionDetailPanel>();

    private PN_QuestDetail.QD_MissionDetailPanel mNextMissionPanel = null;
    private PN_QuestDetail.QD_MissionDetailPanel mNowMissionPanel = null;

    private int mMissionNextStep;
    
	private ZUIProgressBar[]	mExpProgressList = new ZUIProgressBar[ 8 ];
	private Dictionary<int, ZUIImage> mExpGuargeDict = new Dictionary<int, ZUIImage>();
    
    private PN_UI_Money           mGoldView = null;
    private PN_UI_Lapis           mLapisView = null;
    
	private ZUIImage      mUI_Lapis = null;
    private ZUIImage      mEffectChara = null;
    private ZUIImage      mEffectCharaSubImage = null;
    private CHARA_TYPE    mCharaType;
    
    private ZUIView mCommonBoardBaseView = null;
    private ZUIView mCommonBoardView = null;
    private ZUIView mRibonView      = null;
	private SsSprite mCommonStartSprite = null;
	
    // エキスパート表示
	private ZUIImage		mExpBoard = null;
	private ZUIAtlas		mAtlas = null;
	private ZUIAtlas		mFriendToolbarAtlas	= null;	
	private Texture2D		mExpBarTexture = null;
	private Texture2D		mExpBarPramTexture = null;
	private ZUIAtlas	    mNumberAtlas = null;

    private ZUIImage[]  mBonusIcon = new ZUIImage[ 3 ];
    private ZUINumber[]  mBonusNumber = new ZUINumber[ 3 ];
    
	private ZUIImage      mMenuImage = null;
	
	private SsAnimation	mSSA_Light = null;
	private SsAnimation	mSSA_Light2 = null;
	
	private ZUIView      mQuestClearView = null;
	private ZUIView      mResultSSAView = null;
    private Texture2D    mClearStampTex = null;
	
	private AudioSource		mAudioSource = null;
	
	private int[]	mDeckMonsterid = new int[ 8 ];
	private int[]	mDeckBeforMonsterid = new int[ 8 ];
    
    private List<PN_UI_ResultPopReward> mPopRewardList = new List<PN_UI_ResultPopReward>();
    
	private bool tEvolMonsterCoroutineRuning = false;
    
	private int mTrasureStep = 0;
	private int mTreasureIndex = 0;
	private float mDepthSave = 0.0f;
	private bool mRewardItemIsNEW = false;
    
	private ZUIImage mNewRewardImage = null;
	private ZUIImage mBigRewardImage = null;
	private PN_UI_NewMonsterWindow mNewMonsterWindow = null;
	private PN_UI_MaskFade mMaskFade = null;
	private bool mCombineLoopCoroutinFlag = false;
	private ZUIImage mStampImage = null;
	private ZUIImage mLageStampImage = null;
    
	private ZUIView mRewardView = null;
	
    private float mLocationBaseX = 0.0f;
    
    SsSprite mBossAppearEffect;
	float mCameraFocusMove;
	float mCameraFocusCenter;

	Vector3			mPointBase0;
	Vector3			mPointBase1;
	
	float			mScaleBase;
	
	// スキルフリック.
	float			mFlickMoveX;
	
    private int mPlayerQuestResultId;

    public int mBattleResultStatus = 2;
    
	/// <summary>
	/// Source of the supporter list for a fresh, non-resumed battle in InitializeHelpSystem.
	/// </summary>
	PN_NetTowerDefenseData mTowerDefenseData;

    #region --- resume ---
	/// <summary>
	/// Supplies the help buffer, history, used ids, help state and mission cleared flag when a
	/// battle is resumed.
	/// </summary>
	public PN_ResumeData resumeData = new PN_ResumeData();
	bool mAlreadyBattleEndNetworkFinished = false;
    
    eBattleResumeState mResumeState = 0;
    
    #endregion // resume
    
    #region --- tutorial ---
    eTutorialState mTutorialState = eTutorialState.PlayMode;
    
	public int tutorialRentalMonsterDeckId = -1;
	
    float mElapsedTime = 0.0f;
    
    // 一回きりチュートリアルを出したかどうか
    public bool oneOffTutorialFinished = false;
    #endregion // tutorial
    
    #region --- bgm ---
    private int mCurrentBGM = -1;        //!<　現在のBGM
    #endregion // bgm
    
    #region --- dynamic camera ---
    // カメラ停止
    private int mDynamicCameraStopTime = 0;
    
    // カメラ回転用ステータス
    private int mDynamicCameraState = 0;
    
    // カメラの補正時間
    private int mDynamicCameraRestorationTime = 0;
    
    // カメラ固有の居場所
    private float mDynamicCameraLocationMoveX = 0.0f;
    #endregion // dynamic camera
    
    #region --- UnitSpecialAbility ---
    
    /// <summary>
    /// The dictionary and list below track the same ability info in two shapes, one keyed by
    /// ability and one sorted by use count.
    /// </summary>
    public PN_SpecialAbilityFactor specialAbilityFactor = new PN_SpecialAbilityFactor();
    
    /// <summary>SpecialAbilityのKeyと、使用数の辞書。</summary>
    public Dictionary< string, PN_UnitSpecialAbilityInfo > unitSpecialAbilityInfoDict = new Dictionary<string, PN_UnitSpecialAbilityInfo>();
    
    /// <summary>SpecialAbilityの使用数をKeyにソートしたリスト。</summary>
    public List< PN_UnitSpecialAbilityInfo > unitSpecialAbilityInfoList = new List<PN_UnitSpecialAbilityInfo>();
    #endregion // UnitSpecialAbility
}
