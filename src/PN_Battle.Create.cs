/*
 * Sets up a battle. Create records the player's monster ids and last cleared area, calls
 * LoadResumeData, copies the current deck, saves the money and orb counts, builds the root and
 * loading screen, and leaves the game state at __GAME_STATE_NON. LoadQuestData and LoadWaveData
 * fill mQuestDataNew, the time limits and mWaveList. InitUI and LoadResource read these, so both
 * loaders must run first. InitUI builds the upper and lower HUD bars, restores resumed time, skill
 * power and treasure, and in debug mode adds the button rows whose click handlers are in this
 * file. LoadResource is a coroutine that loads art in groups, yielding one frame between groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PN_Battle
{
    //===============================================================
    // Public Propatie
    //===============================================================
    public PN_UnitFortress ownFortress
    {
        // Index 0..1 of mUnitFortress follows GameSys.Game.site, so both fortresses must exist before
        // either property is read.
        get { return mUnitFortress[(int)GameSys.Game.site._PLAYER]; }
    }
    public PN_UnitFortress enemyFortress
    {
        get { return mUnitFortress[(int)GameSys.Game.site._ENEMY]; }
    }

    /// <summary>
    /// Returns the skill panel that InitUI creates and assigns.
    /// </summary>
    public PN_UI_BattleSkill battleSkill
    {
        get { return mUI_BattleSkill; }
    }
    /// <summary>
    /// Returns the PN_BalletMan that Create builds.
    /// </summary>
    public PN_BalletMan balletMan
    {
        get { return mBalletMan; }
    }

    /// <summary>
    /// Debug handler for the boss button. It acts only on the ZUIClickType.Always click state. Each
    /// press replaces the previous debug boss: the old unit is removed from mUnitList and
    /// destroyed, and a new one is built from mDbgBossID. That id is set as the enemy AI's boss
    /// data before GenerateUnit runs.
    /// </summary>
    private void onbosstest(ZUIPointer p)
    {
        if (p.state == (int)ZUIClickType.Always)
        {
            if (mDbgBoss != null)
            {
                mUnitList.Remove(mDbgBoss);
                mDbgBoss.Destroy();
                mDbgBoss = null;
            }

            // The enemy slot of player is cast to PN_BattlePlayerAI so the new boss data can be
            // set on it.
            PN_BattlePlayerAI playerAI = this.player[(int)GameSys.Game.site._ENEMY] as PN_BattlePlayerAI;
            Debug.Log("Load DBG BOSS!!:" + mDbgBossID);
            PN_P_MonsterData monsterData = new PN_P_MonsterData();
            monsterData.masterId = mDbgBossID;
            playerAI.mBossData = monsterData;


            if (playerAI.mBossData != null)
            {
                // 強引：BOSS攻撃用エフェクト取得用
                this.mBossChargeList.Clear();
                // LoadBossSkillAnim(int) clears the charge and particle lists but only adds to
                // mBossSkillList. Clearing it here keeps the last boss's skills from piling up
                // with the new one's.
                this.mBossSkillList.Clear();
                LoadBossSkillAnim(mDbgBossID);

                // 強引：BOSS出現エフェクト
                this.mBossSpritePool = PN_BossSprite.Load(monsterData.sprite);

                LoadEffectData(monsterData.battleType, monsterData.longattack_sprite);
                

                // The unit is kept in mDbgBoss so the next press can remove and destroy it first.
                mDbgBoss = GenerateUnit((int)GameSys.Game.site._ENEMY, 0, true);
            }
            else
            {
                Debug.Log("no BOSS DATA");
            }
        }
    }
    /// <summary>
    /// "-" and "+" step mDbgBossID and clamp it to 1001..1012, then relabel the boss button. For
    /// example, pressing "+" at 1012 leaves it at 1012, and "-" at 1001 leaves it at 1001. "技"
    /// calls DbgSkillInit on the boss spawned by onbosstest.
    /// </summary>
    private void onbossskill(ZUIPointer p)
    {
        if (p.state == (int)ZUIClickType.Always)
        {
            if (p.identity == "-")
            {
                mDbgBossID--;
                if (mDbgBossID < 1001)
                    mDbgBossID = 1001;
                mBossOutBtn.GetLabel().text = "BOSS" + mDbgBossID;
            }
            if (p.identity == "+")
            {
                mDbgBossID++;
                if (mDbgBossID > 1012)
                    mDbgBossID = 1012;
                mBossOutBtn.GetLabel().text = "BOSS" + mDbgBossID;
            }
            if (p.identity == "技")
            {
                PN_UnitBoss boss = mDbgBoss as PN_UnitBoss;
                boss.DbgSkillInit();
            }
        }
    }
    /// <summary>
    /// Each identity "0" to "5" spawns an enemy with GenerateUnit in the slot of the same number.
    /// These are the six buttons that InitUI lays out in two rows of three.
    /// </summary>
    private void onenemygenerate(ZUIPointer p)
    {
        if (p.state == (int)ZUIClickType.Always)
        {
            if (p.identity == "0")
            {
                GenerateUnit((int)GameSys.Game.site._ENEMY, 0);
            }
            if (p.identity == "1")
            {
                GenerateUnit((int)GameSys.Game.site._ENEMY, 1);
            }
            if (p.identity == "2")
            {
                GenerateUnit((int)GameSys.Game.site._ENEMY, 2);
            }
            if (p.identity == "3")
            {
                GenerateUnit((int)GameSys.Game.site._ENEMY, 3);
            }
            if (p.identity == "4")
            {
                GenerateUnit((int)GameSys.Game.site._ENEMY, 4);
            }
            if (p.identity == "5")
            {
                GenerateUnit((int)GameSys.Game.site._ENEMY, 5);
            }
        }
    }
    /// <summary>
    /// Flips every ZUIButton under rootOfRoot, not only the debug buttons. An alpha of exactly 0
    /// becomes 1, and any other alpha becomes 0. The debug buttons start with alpha
    /// mNewMonsterScaleTime, so they hide on the first press unless that value is 0.
    /// </summary>
    private void SetVisibleOnclick(ZUIPointer p)
    {

        if (p.state == (int)ZUIClickType.Always)
        {

            ZUIButton[] testObj = rootOfRoot.gameObject.GetComponentsInChildren<ZUIButton>();

            ZUIButton temp;
            for (int i = 0; i < testObj.Length; i++)
            {
                temp = testObj[i];
                temp.SetAlpha(temp.alpha == 0 ? 1 : 0);
            }
            
        }

    }
    /// <summary>
    /// Target of the six DEBUG_test_ buttons. The body is empty, so pressing them has no effect.
    /// </summary>
    private void TestButton(ZUIPointer p)
    {

    }
    /// <summary>
    /// Sends S, H and K to the speed, collision and skill-power handlers. Any other identity is
    /// ignored.
    /// </summary>
    private void QuestDebugBtnOnClick(ZUIPointer p)
    {
        if (p.state == (int)ZUIClickType.Always)
        {
            switch (p.identity)
            {
                case "S":
                    OnClickSpeedButton(p); break;
                case "H":
                    OnClickCollisionButton(p); break;
                case "K":
                    OnClickSkillPowerButton(p); break;
            }
        }
    }
    /// <summary>
    /// C sets victory, and W kills every enemy unit, but both act only while the state is
    /// __GAME_STATE_WAVEDOING. T works in any state.
    /// </summary>
    private void TDDebugBtnOnClick(ZUIPointer p)
    {
        if (p.state == (int)ZUIClickType.Always)
        {
            switch (p.identity)
            {
                case "C":
                    if (mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING)
                    {
                        victory = true;
                    }
                    break;
                case "W":
                    if (mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING)
                    {
                        KillUnitAll((int)GameSys.Game.site._ENEMY);
                    }
                    break;
                case "T":
                    // limitTime is counted in frames, because LoadQuestData multiplies the quest's
                    // limit by frameRate. So 900 here means 900 frames. Example: 500 minus 900
                    // gives -400, which is clamped to 0.
                    limitTime -= 900;
                    if (limitTime < 0.0f)
                    {
                        limitTime = 0.0f;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// F fills the own player's flareSoul to 1E12 during a wave. X has an empty body and Z only
    /// breaks, so neither changes anything.
    /// </summary>
    private void StateDebugBtnOnClick(ZUIPointer p)
    {
        if (p.state == (int)ZUIClickType.Always)
        {
            switch (p.identity)
            {
                case "F":
                    if (mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING)
                    {
                        ownPlayer.flareSoul = 1E12f;
                    }
                    break;
                case "X":
                    if (mGameState == (int)GameSys.Game.GameState.__GAME_STATE_WAVEDOING)
                    {
                    }
                    break;
                case "Z":
                    break;
            }
        }
    }
    //===============================================================
    public void Create(ZUIScreen tPlayScreen, ZUIView tRoot)
    {
        // Every master id in PN_P_MonsterData.hash goes into currentPlayerMonsterIdList.
        foreach (PN_P_MonsterData mdata in PN_P_MonsterData.hash.Values)
        {
            currentPlayerMonsterIdList.Add(mdata.masterId);
        }

        // ラストクリアエリアIDの取得
        PN_P_AreaData lastClearAreaData = PN_P_AreaData.GetLastClearAreaData();
        // With no cleared area yet, lastClearAreaId is 0.
        if (lastClearAreaData == null)
        {
            lastClearAreaId = 0;
        }
        else
        {
            lastClearAreaId = lastClearAreaData.masterId;
        }

        // Runs before InitUI, which later reads isResumeUsed and resumeData.
        LoadResumeData();

        // ToFileTimeUtc returns a long. The explicit cast to int, unchecked by default in C#,
        // keeps only its low 32 bits for the seed.
        UnityEngine.Random.seed = (int)DateTime.Now.ToFileTimeUtc();

        PN_P_DeckData deck = PN_P_DeckData.current;
        copyDeckMonster.Clear();
        // The deck has eight slots. A monsterId of 0 or less marks an empty slot and is skipped.
        // Each filled slot stores a DeepCopyHelper copy of its hash entry, keyed by monster id.
        for (int i = 0; i < 8; i++)
        {
            if (deck.monsterId[i] > 0)
            {
                PN_P_MonsterData copyData = PN_Battle.DeepCopyHelper.DeepCopy(PN_P_MonsterData.hash[deck.monsterId[i]]);
                copyDeckMonster.Add(deck.monsterId[i], copyData);
            }
        }
        mDeckBeforMonsterid = SetDeckMonsterId();
        

        // The money and orb counts at battle start are kept in mSaveMoney and mSaveLapis.
        mSaveMoney = PN_Player.playerMoney;
        mSaveLapis = PN_Player.playerOrb;
        PN_Debug.Log("start money :" + mSaveMoney + " orbe:" + mSaveLapis);
        this.mPlayScreen = tPlayScreen;
        // A centred "game root" child sized to tRoot becomes mRoot. tRoot itself is kept as
        // rootOfRoot, which is where InitUI attaches the HUD and debug buttons.
        ZUIView playRoot = tRoot.AddView<ZUIView>("game root");
        playRoot.SetSize(tRoot.GetSize());
        playRoot.AlignmentCenter();
        playRoot.AnchorCenter();
        mRoot = playRoot;

        rootOfRoot = tRoot;

        // まずロード待ち画面を出す
        mWaitScreen = CreateWaitScreen(0xff000000);

        PN_UI_LongLoadCharacter loadCharacter = new PN_UI_LongLoadCharacter();
        int areaNumber = 0;
        // The loading character uses area 0 until the tutorial is finished, then
        // PN_Player.currentAreaNo.
        if (PN_TutorialManager.Instance.isTutorialFinished)
        {
            areaNumber = PN_Player.currentAreaNo;
        }

        loadCharacter.Create((ZUIView)mWaitScreen, areaNumber);

        mBalletMan = new PN_BalletMan();
        mCountDown = new PN_CountDown(this, rootOfRoot);
        // Game state starts at __GAME_STATE_NON with step 0. The C, W and F debug actions wait for
        // __GAME_STATE_WAVEDOING, so they do nothing until the game reaches it.
        mGameState = (int)GameSys.Game.GameState.__GAME_STATE_NON;
        mStep = 0;
    }
    /// <summary>
    /// Builds the HUD. It reads mWaveList, limitTimeMax and player[_PLAYER], so LoadQuestData,
    /// LoadWaveData and the player setup must come first. It also needs rootOfRoot from Create.
    /// </summary>
    public void InitUI()
    {
        // Scale is taken against a 1138-wide reference. A width of 960 gives about 0.844, and 1500
        // gives about 1.318, which is capped to 1.0.
        uiScale = rootOfRoot.GetSize().x / 1138.0f;
        // もはやワイドのみ縮小を可にする。
        if (uiScale > 1.0f)
        {
            uiScale = 1.0f;
        }


        mUIUpperView = rootOfRoot.AddView<ZUIImage>("UI_UpperRoot");
        // ここはワイド対応なので横いっぱいに広げる
        mUIUpperView.SetSize(rootOfRoot.GetSize().x, (350.0f * uiScale));
        mUIUpperView.SetColor(0x00ffff00);
        mUIUpperView.AlignmentCenterTop();
        mUIUpperView.AnchorCenterTop();
        mUIUpperView.SetCenter(0.5f, 0.0f);
        // A depth of -500 is shared by both HUD bars.
        mUIUpperView.depth = -500f;

        mUI_PauseAndTime = new PN_UI_PauseAndTime(this);
        // Gets limitTimeMax as the full time. limitTime itself is set just below.
        mUI_PauseAndTime.Create(mUIUpperView, OnUI_Pause, limitTimeMax);
        mUI_Wave = new PN_UI_Wave();
        mUI_Wave.Create(this, mUIUpperView);
        // Wave display is 1-based. With mWaveNumber 0 and three waves it shows 1 of 3.
        mUI_Wave.Refresh(mWaveNumber + 1, mWaveList.Length);
        // On resume, elapsed time, remaining time and skill power come from resumeData. The timer
        // shows the truncated int and its warning is reset. Otherwise the timer starts full at
        // limitTimeMax.
        if (isResumeUsed)
        {
            elapsedTime = resumeData.elapsedTime;
            limitTime = resumeData.limitTime;
            mUI_PauseAndTime.Refresh((int)limitTime);
            mUI_PauseAndTime.ResetWarning();
            skillPowerNow = resumeData.skillPowerNow;
        }
        else
        {
            limitTime = limitTimeMax;
        }
        mUI_FlareSoulGauge = new PN_UI_FlareSoulGauge(this);
        mUI_FlareSoulGauge.Create(mUIUpperView, player[(int)GameSys.Game.site._PLAYER]);
        mUI_FlareSoulGauge.Refresh();
        mUI_BattleSkill = new PN_UI_BattleSkill();
        mUI_BattleSkill.Create(this, mUIUpperView, null);
        // Current and maximum skill power are truncated to int for the display.
        mUI_BattleSkill.Update((int)skillPowerNow, (int)skillPowerMax);
        mReinforcement = new PN_UI_Reinforcement();
        mReinforcement.Create(this, mUIUpperView);

        // Unlike the upper bar, whose width spans the whole root and only its height uses uiScale,
        // this bar is a fixed 1136 by 150 and is scaled as a whole by uiScale. The local is then
        // stored in the field of the same name.
        ZUIImage mUIBottomView = rootOfRoot.AddView<ZUIImage>("UI_BottomRoot");
        mUIBottomView.AlignmentCenterBottom();
        mUIBottomView.AnchorCenterBottom();
        mUIBottomView.SetColor(0x00ffff00);
        mUIBottomView.SetDepth(-500f);
        mUIBottomView.SetSize(1136.0f, 150.0f);
        mUIBottomView._w = 1136;
        mUIBottomView.SetScale(uiScale);
        mUIBottomView.SetCenter(0.5f, 1.0f);

        this.mUIBottomView = mUIBottomView;
        mUI_FlareSoulLevel = new PN_UI_FlareSoulLevel(this);
        mUI_FlareSoulLevel.Create(mUIBottomView, OnUI_FlareSoulLevel, player[(int)GameSys.Game.site._PLAYER]);
        mUI_FlareSoulLevel.Refresh();
        mUI_UnitProducerFrame = new PN_UI_UnitProducerFrame(this);
        mUI_UnitProducerFrame.Create(mUIBottomView, OnUI_UnitProducer, player[(int)GameSys.Game.site._PLAYER]);
        mUI_UnitProducerFrame.Refresh();

        bool isDebugMode = PN_Work.debugMode;
        if (isDebugMode == true)
        {
            // Every debug button takes its first alpha from mNewMonsterScaleTime.
            float alpha = mNewMonsterScaleTime;

            string[] nameList = { "F", "X", "Z" };
            // Each debug row holds three buttons placed at x offsets 0, -55 and -110 from the
            // right-top anchor. The y values are __SAFETY_MARGIN here, then 150, __MARGIN, 250 for
            // the boss button and 300 for the boss-skill row.
            for (int i = 0; i < 3; i++)
            {
                ZUIButton button = rootOfRoot.AddView<ZUIButton>("DEBUG_" + nameList[i]);
                button.AlignmentRightTop();
                button.AnchorRightCenter();
                button.SetLocation(i * -55.0f, __SAFETY_MARGIN);
                button.SetSize(50f, 42.0f);
                button.SetDepth(mUI_CharDepth);
                button.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(StateDebugBtnOnClick));
                button.AddLabel(nameList[i]);
                button.identity = nameList[i];
                button.SetAlpha(alpha);
            }
            // debug button
            string[] nameList2 = { "S", "H", "K" };
            for (int i = 0; i < 3; i++)
            {
                ZUIButton button = rootOfRoot.AddView<ZUIButton>("DEBUG_" + nameList2[i]);
                button.AlignmentRightTop();
                button.AnchorRightCenter();
                button.SetLocation(i * -55.0f, 150);
                button.SetSize(50f, 42.0f);
                button.SetDepth(mUI_CharDepth);
                button.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(QuestDebugBtnOnClick));
                button.AddLabel(nameList2[i]);
                button.identity = nameList2[i];
                button.SetAlpha(alpha);

                // Only the button whose index equals (int)DebugSpeed.X1 gets the speed label.
                if (i == (int)DebugSpeed.X1)
                {
                    UpdateSpeedButtonLabel(button);
                }
            }
            // debug button
            string[] nameList3 = { "C", "W", "T" };
            for (int i = 0; i < 3; i++)
            {
                ZUIButton button = rootOfRoot.AddView<ZUIButton>("DEBUG_" + nameList3[i]);
                button.AlignmentRightTop();
                button.AnchorRightCenter();
                button.SetLocation(i * -55.0f, __MARGIN);
                button.SetSize(50f, 42.0f);
                button.SetDepth(mUI_CharDepth);
                button.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(TDDebugBtnOnClick));
                button.AddLabel(nameList3[i]);
                button.identity = nameList3[i];
                button.SetAlpha(alpha);

            }

            // The label shows the starting mDbgBossID. onbossskill rewrites this label when the id
            // changes.
            mBossOutBtn = rootOfRoot.AddView<ZUIButton>("DEBUG_samon boss Button");
            mBossOutBtn.AlignmentRightTop();
            mBossOutBtn.AnchorRightCenter();
            mBossOutBtn.SetLocation(0, 250);
            mBossOutBtn.SetSize(160.0f, 42.0f);
            mBossOutBtn.SetDepth(mUI_CharDepth);
            mBossOutBtn.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(onbosstest));
            mBossOutBtn.AddLabel("BOSS" + mDbgBossID.ToString());
            mBossOutBtn.SetAlpha(alpha);

            string[] skillname = { "-", "技", "+" };
            for (int i = 0; i < 3; i++)
            {
                ZUIButton skilldebug = rootOfRoot.AddView<ZUIButton>("DEBUG_boss skill Button");
                skilldebug.AlignmentRightTop();
                skilldebug.AnchorRightCenter();
                skilldebug.SetLocation(i * -55.0f, 300);
                skilldebug.SetSize(50f, 42.0f);
                skilldebug.SetDepth(mUI_CharDepth);
                skilldebug.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(onbossskill));
                skilldebug.AddLabel(skillname[i]);
                skilldebug.identity = skillname[i];
                skilldebug.SetAlpha(alpha);
            }

            // i % 3 picks the column and i / 3 picks the row, with rows 21 apart. Example: i = 4
            // gives x -55 and y 371.
            for (int i = 0; i < 6; i++)
            {
                ZUIButton generate = rootOfRoot.AddView<ZUIButton>("DEBUG_generate enemy Button");
                generate.AlignmentRightTop();
                generate.AnchorRightCenter();
                generate.SetLocation(i % 3 * -55.0f, 350 + (i / 3 * 21));
                generate.SetSize(50f, 21f);
         

                generate.SetDepth(mUI_CharDepth);
                generate.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(onenemygenerate));
                generate.AddLabel(i.ToString());
                generate.identity = i.ToString();
                generate.SetAlpha(alpha);
            }

            // Same two-by-three grid as the enemy buttons, starting at y 404.
            for (int i = 0; i < 6; i++)
            {
                ZUIButton generate = rootOfRoot.AddView<ZUIButton>("DEBUG_test_" + i);
                generate.AlignmentRightTop();
                generate.AnchorRightCenter();
                generate.SetLocation(i % 3 * -55.0f, 404 + (i / 3 * 21));
                generate.SetSize(50f, 21f);
              

                generate.SetDepth(mUI_CharDepth);
                generate.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(TestButton));
                generate.AddLabel(i.ToString());
                generate.identity = i.ToString();
                generate.SetAlpha(alpha);
            }

            ZUIButton visibleTest = rootOfRoot.AddView<ZUIButton>("visibuledebug");
            visibleTest.AlignmentRightTop();
            visibleTest.AnchorRightCenter();
            visibleTest.SetLocation(55, 470);
            visibleTest.SetSize(160f, 42.0f);
            visibleTest.SetDepth(mUI_CharDepth);

            visibleTest.AddLabel("VISIBLE");
            visibleTest.SetAlpha(alpha);

            visibleTest.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(SetVisibleOnclick));
        }
        // The quest is read into a local for the drop setup.
        PN_P_QuestData mQuestDataNew = PN_P_QuestData.GetByQuestId(PN_Player.selectedQuestId);
        this.battleDrop = new PN_Battle_Drop();
        this.battleDrop.Init(mQuestDataNew, this);
        // Rewards saved in the resume data are registered again. dropType and monsterMasterId are
        // read at the same index as reward, so the three arrays are parallel. Each treasure is
        // created without animation, gets allRewardNum - 1 as its number, and is forced to slot i.
        if (this.isResumeUsed && this.resumeData.reward != null)
        {
            for (int i = 0; i < this.resumeData.reward.Length; i++)
            {
                PN_Battle_Drop.DROP_TYPE type = (PN_Battle_Drop.DROP_TYPE)this.resumeData.dropType[i];
                this.battleDrop.SetGetRewardId(this.battleDrop.GetReward(this.resumeData.reward[i], type), (PN_Battle_Drop.DROP_TYPE)type, this.resumeData.monsterMasterId[i]);
                PN_Treasure treasure = new PN_Treasure();
                treasure.CreateNoAnimation(this, (int)type, this.mUIUpperView, this.battleDrop.allRewardNum - 1);
                treasure.SetForcePosition(i);
                this.mTreasureList.Add(treasure);
            }
        }
    }
    /// <summary>
    /// Coroutine. Each yield return null moves the next group of loads to a later frame. It reads
    /// mQuestDataNew.bossId, so LoadQuestData must run before it.
    /// </summary>
    private System.Collections.IEnumerator LoadResource()
    {
        treasureAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "treasure", typeof(ZUIAtlas)) as ZUIAtlas;
        yield return null;
        pauseAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "pause_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
        yield return null;
        mQuestClearAnimation = PN_Resources.Load("Animation/TD/Text", "txt_quest_clear_ssa", typeof(SsAnimation)) as SsAnimation;
        yield return null;
        // The quest_result texture is wrapped in a ZUIAtlas created at runtime and split with
        // AddGrid(1, 2).
        ZUIAtlas atlasCharacterGeneral = UnityEngine.ScriptableObject.CreateInstance<ZUIAtlas>();
        atlasCharacterGeneral.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game", "quest_result", typeof(Texture2D)) as Texture2D);
        atlasCharacterGeneral.AddGrid(1, 2);
        mQuestResultAtlas = atlasCharacterGeneral;
        yield return null;

        unitShadow = PN_Resources.Load("Sprites/_Shadow/", "Animations/Idle", typeof(SsAnimation)) as SsAnimation;
        death_player = PN_Resources.Load("Sprites/death_unit/Animations/", "frienddeath_ssa", typeof(SsAnimation)) as SsAnimation;
        death_enemy = PN_Resources.Load("Sprites/death_unit/Animations/", "enemydeath_ssa", typeof(SsAnimation)) as SsAnimation;

        // Boss death and boss-appearance animations load only for quests with a nonzero bossId.
        if (mQuestDataNew.bossId != 0)
        {
            death_boss = PN_Resources.Load("Sprites/death_unit/Animations/", "bossdeath_ssa", typeof(SsAnimation)) as SsAnimation;
            mBossAppearAnim = PN_Resources.Load("Animation/TD/boss_appearance/", "boss_anime_1_ssa", typeof(SsAnimation)) as SsAnimation;
        }

        yield return null;

        mSmoke = PN_Resources.Load("Sprites/smoke/Animations/", "smoke_ssa", typeof(SsAnimation)) as SsAnimation;
        mExitsmoke = PN_Resources.Load("Sprites/dust/exitsmoke/Animations/", "exitsmoke_ssa", typeof(SsAnimation)) as SsAnimation;
        mPotalEffect = PN_Resources.Load("Sprites/enemy_fortress/effect/Animations/", "portal_ssa", typeof(SsAnimation)) as SsAnimation;

        yield return null;

        // Loads eleven hit effects, one per frame. The D2 format pads the number, so index 0 loads
        // "hit_01" and index 10 loads "hit_11".
        int effectIndex = 0;
        while (effectIndex < 11)
        {
            string tPath = "Sprites/hitEffectNew/hit_" + String.Format("{0:D2}", effectIndex + 1) + "/Animations/hit";
            mHitEffect[effectIndex] = ZUIView.LoadObject<SsAnimation>(tPath);
            yield return null;
            effectIndex++;
        }

        // Sixteen balloon animations, ballon_01 to ballon_16, are loaded one per frame.
        mBallonAnim = new SsAnimation[16];

        int index = 0;
        while (index < mBallonAnim.Length)
        {
            string tFileName = "ballon_" + String.Format("{0:D2}", index + 1);
            mBallonAnim[index] = PN_Resources.Load("Sprites/ballon/Animations/", tFileName, typeof(SsAnimation)) as SsAnimation;
            yield return null;
            index++;
        }

        mBarTexture = PN_Resources.Load("Textures/_Scene_30_Game/", "gameHpBarBase", typeof(Texture2D)) as Texture2D;
        mBarParamTexture01 = PN_Resources.Load("Textures/_Scene_30_Game/", "gameHpBar01", typeof(Texture2D)) as Texture2D;
        mBarParamTexture02 = PN_Resources.Load("Textures/_Scene_30_Game/", "gameHpBar02", typeof(Texture2D)) as Texture2D;

        yield return null;

        // PN_BallonMan is built only after the balloon animations and bar textures above are
        // assigned.
        mBallonMan = new PN_BallonMan(this);

        // This prefab is loaded with Unity's Resources.Load directly rather than PN_Resources.
        mSmokePrefab = Resources.Load("Effect/FortressSmoke/smoke3/smoke3", typeof(GameObject)) as GameObject;

        continueSSA = PN_Resources.Load("Animation/Direction/Flash/", "continue_continue_ssa", typeof(SsAnimation)) as SsAnimation;
    }
    /// <summary>
    /// Loads boss skill art for the current quest's bossId, and only when that id is nonzero.
    /// </summary>
    private void LoadBossSkillAnim()
    {
        if (mQuestDataNew.bossId != 0)
        {
            LoadBossSkillAnim(mQuestDataNew.bossId);
        }
    }
    private void LoadBossSkillAnim(int tBossID)
    {
        if (mQuestDataNew.bossId != 0)
        {
            PN_P_MonsterData monsterData = new PN_P_MonsterData();
            monsterData.masterId = tBossID;
            int bossNumber = monsterData.master.boss_id - 1000;

            string preBossPath = "Sprites/BossEffect";
            string bossPath = "/@6" + String.Format("{0:D3}", bossNumber);

            SsAnimation data = null;
            GameObject data2 = null;

            // The particle and charge lists start empty for each call. mBossSkillList is cleared
            // only in case 10, so callers clear it when needed.
            mBossSkillParticleList.Clear();

            // 強引：BOSS攻撃用エフェクト取得用
            this.mBossChargeList.Clear();

            // Id 999 returns after clearing and before any load. mBossWarning is then not created
            // for it.
            if (tBossID == 999)
            {
                return;
            }

            // Every boss number first tries its base Skill animation, which goes into
            // mBossSkillList.
            data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/Skill", typeof(SsAnimation)) as SsAnimation;
            if (data != null)
            {
                mBossSkillList.Add(data);
            }
            else
            {
                Debug.Log("Boss skill is NULL");
            }

            // Each boss number adds its own extra art. Numbers outside 1 to 12 keep only the base
            // Skill.
            switch (bossNumber)
            {
                // Boss 1 adds Skill2 to the skill list and its own charge animation to the charge
                // list.
                case 1:
                    /*** メイン ***/
                    data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/Skill2", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossSkillList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    data = PN_Resources.Load(preBossPath + bossPath, "Charge/gnt0001_effect_01_ssa", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    break;
                // Boss 2 adds Skill2 to the skill list and loads the base Skill again into the
                // charge list.
                case 2:
                    /*** スキル ***/
                    data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/Skill2", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossSkillList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/Skill", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    break;
                // Boss 3 adds a particle prefab, and Skill2 and Skill3 go to the charge list, not
                // the skill list.
                case 3:
                    /*** パーティクル ***/
                    data2 = PN_Resources.Load(preBossPath + bossPath, "Particle/particle", typeof(GameObject)) as GameObject;
                    if (data2 != null)
                    {
                        mBossSkillParticleList.Add(data2);
                    }
                    /*** スキル ***/
                    for (int i = 2; i < 4; i++)
                    {
                        string skillName = "Skill" + i;
                        data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/" + skillName, typeof(SsAnimation)) as SsAnimation;
                        if (data != null)
                        {
                            mBossChargeList.Add(data);
                        }
                        else
                        {
                            Debug.Log("Boss skill is NULL");
                        }
                    }
                    break;
                // At this point data still holds the base Skill result, so a loaded base Skill
                // also becomes boss 4's first charge entry. Skill2 to Skill5 then go to the skill
                // list.
                case 4:
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                    }

                    /*** スキル ***/
                    for (int i = 2; i < 6; i++)
                    {
                        string skillName = "Skill" + i;
                        data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/" + skillName, typeof(SsAnimation)) as SsAnimation;
                        if (data != null)
                        {
                            mBossSkillList.Add(data);
                        }
                        else
                        {
                            Debug.Log("Boss skill is NULL");
                        }
                    }
                    break;
                // Boss 5 adds Skill1 to Skill3 to the skill list, so Skill1 comes after the base
                // Skill. Skill2 and Skill3 are also appended to the charge list.
                case 5:
                    /*** スキル ***/
                    for (int i = 1; i < 4; i++)
                    {
                        string skillName = "Skill" + i;
                        data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/" + skillName, typeof(SsAnimation)) as SsAnimation;
                        if (data != null)
                        {
                            mBossSkillList.Add(data);
                        }
                        else
                        {
                            Debug.Log("Boss skill is NULL");
                        }
                        if (i == 3 || i == 2)
                        {
                            mBossChargeList.Add(data);
                        }
                    }

                    /*** パーティクル ***/
                    data2 = PN_Resources.Load(preBossPath + bossPath, "Particle/particle", typeof(GameObject)) as GameObject;
                    if (data2 != null)
                    {
                        mBossSkillParticleList.Add(data2);
                    }
                    break;
                case 6:
                    data = PN_Resources.Load(preBossPath + bossPath, "Charge/gnt0006_effect_ssa", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    break;
                case 7:
                    /*** パーティクル ***/
                    data2 = PN_Resources.Load(preBossPath + bossPath, "Particle/particle", typeof(GameObject)) as GameObject;
                    if (data2 != null)
                    {
                        mBossSkillParticleList.Add(data2);
                    }
                    break;
                case 8:
                    data = PN_Resources.Load(preBossPath + bossPath, "Charge/gnt0008_effect2_ssa", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    break;
                // Boss 9's charge animation goes into both lists.
                case 9:
                    data = PN_Resources.Load(preBossPath + bossPath, "Charge/gnt0009_effect_ssa", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                        mBossSkillList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    break;
                // Boss 10 discards the base Skill. The countdown animation goes to both lists and
                // the effect animation to the skill list only, followed by a particle prefab.
                case 10:
                    mBossSkillList.Clear();
                    /*** スキル ***/
                    data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/gnt0010_countdown_ssa", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossSkillList.Add(data);
                        mBossChargeList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }

                    data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/gnt0010_effect_ssa", typeof(SsAnimation)) as SsAnimation;
                    if (data != null)
                    {
                        mBossSkillList.Add(data);
                    }
                    else
                    {
                        Debug.Log("Boss skill is NULL");
                    }
                    /*** パーティクル ***/
                    data2 = PN_Resources.Load(preBossPath + bossPath, "Particle/particle", typeof(GameObject)) as GameObject;
                    if (data2 != null)
                    {
                        mBossSkillParticleList.Add(data2);
                    }
                    else
                    {
                        Debug.Log("Boss particle10 is NULL");
                    }
                    break;
                // As in case 4, the base Skill, when loaded, becomes the first charge entry. The
                // loop runs once, for Skill2, which goes into both lists.
                case 11:
                    /*** メイン ***/
                    if (data != null)
                    {
                        mBossChargeList.Add(data);
                    }

                    /*** スキル ***/
                    for (int i = 2; i < 3; i++)
                    {
                        string skillName = "Skill" + i;
                        data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/" + skillName, typeof(SsAnimation)) as SsAnimation;
                        if (data != null)
                        {
                            mBossSkillList.Add(data);
                            mBossChargeList.Add(data);
                        }
                        else
                        {
                            Debug.Log("Boss skill is NULL");
                        }
                    }
                    break;
                // Boss 12 adds Skill2 and Skill3 to the skill list, and the base Skill stays there
                // only.
                case 12:
                    /*** メイン ***/
                    if (data != null)
                    {
                    }
                    /*** スキル ***/
                    for (int i = 2; i < 4; i++)
                    {
                        string skillName = "Skill" + i;
                        data = PN_Resources.Load(preBossPath + bossPath, "Skill/Animations/" + skillName, typeof(SsAnimation)) as SsAnimation;
                        if (data != null)
                        {
                            mBossSkillList.Add(data);
                        }
                        else
                        {
                            Debug.Log("Boss skill is NULL");
                        }
                    }
                    break;
            }
            // The warning animation is loaded after the lists are filled, for every id except 999.
            mBossWarning = new PN_BossWarning();
            mBossWarning.LoadAnimation(this);
        }
    }
    /// <summary>
    /// The time limits come from the quest's limitTime multiplied by frameRate and truncated.
    /// Example: 180 at frameRate 30 gives 5400 frames, and warningTime becomes 5400 - 1800 = 3600.
    /// A quest shorter than 60 seconds gives a negative warningTime.
    /// </summary>
    private void LoadQuestData()
    {
        mQuestDataNew = PN_P_QuestData.GetByQuestId(PN_Player.selectedQuestId);
        mEnemyDeckTable = mQuestDataNew.deck;
        limitTimeMax = (int)(mQuestDataNew.limitTime * frameRate);
        limitWaveTime = limitTimeMax;
        warningTime = (int)(limitTimeMax - (60f * frameRate));
        mMissionDataNew = mQuestDataNew.GetPlayableMissionData();

        LoadUnitDeckData();
    }
    /// <summary>
    /// Returns false for null and true for the ten boss effect types. The is-check also matches
    /// subclasses of those types.
    /// </summary>
    private bool IsBossEffect(PN_Effect tEffect)
    {
        if (tEffect == null)
        {
            return false;
        }
        if (tEffect is PN_Effect_MassiveRock)
        {
            return true;
        }
        if (tEffect is PN_Effect_GroundLaser)
        {
            return true;
        }
        if (tEffect is PN_Effect_SandStorm)
        {
            return true;
        }
        if (tEffect is PN_Effect_Ink)
        {
            return true;
        }
        if (tEffect is PN_Effect_BellyDrum)
        {
            return true;
        }
        if (tEffect is PN_Effect_FlameRadiation)
        {
            return true;
        }
        if (tEffect is PN_Effect_SnowStorm)
        {
            return true;
        }
        if (tEffect is PN_Effect_EarthQuake)
        {
            return true;
        }
        if (tEffect is PN_Effect_Shock)
        {
            return true;
        }
        if (tEffect is PN_Effect_Cyclone)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Works in two passes so the list is not changed while indexing. First each boss effect is
    /// destroyed. Then RemoveAll drops every entry whose haveBeenDestroyed is true, including
    /// non-boss effects destroyed earlier. The result is always true.
    /// </summary>
    private bool RemoveBossEffect()
    {
        for (int i = mEffectList.Count, index = 0; index < i; index++)
        {
            PN_Effect data = mEffectList[index];
            if (data == null)
            {
                continue;
            }
            if (!IsBossEffect(data))
            {
                continue;
            }
            data.Destroy();
        }
        mEffectList.RemoveAll((PN_Effect s) =>
        {
            bool dummy = true;
            return s.haveBeenDestroyed == dummy;
        });

        return true;
    }
    /// <summary>
    /// Reads the wave list from the mission and uses mWaveNumber as the index. Event and AI-switch
    /// data are replaced only when the wave's group id is nonzero; otherwise the earlier arrays
    /// stay. A new flag array is made for each entry, all false.
    /// </summary>
    private void LoadWaveData()
    {
        mWaveList = mMissionDataNew.GetWaveList();
        if (mWaveList[mWaveNumber].eventGroup != 0)
        {
            mEventData = mWaveList[mWaveNumber].eventData;
            mEnemyAIFlag = new bool[mEventData.Length];
            for (int index = 0; index < mEnemyAIFlag.Length; index++)
            {
                mEnemyAIFlag[index] = false;
            }
        }
        if (mWaveList[mWaveNumber].aiSwitchGroup != 0)
        {
            mAiSwitchData = mWaveList[mWaveNumber].aiSwitchData;
            mEnemyAISwitchFlag = new bool[mAiSwitchData.Length];
            for (int index = 0; index < mEnemyAISwitchFlag.Length; index++)
            {
                mEnemyAISwitchFlag[index] = false;
            }
        }
        // Boss skill art is reloaded on every wave load.
        LoadBossSkillAnim();
    }
    //===============================================================
}
