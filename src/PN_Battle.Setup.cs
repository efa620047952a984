/*
 * Sets up and runs the opening of a battle: it fills sprite and long-attack effect pools for the
 * player deck, enemies, boss and fortresses, builds the background, and then drives the wave intro
 * through a state machine. UpdateOfDraw waits a few frames and then starts the IE_Setup coroutine,
 * which loads data over many frames and sets mStep to 2. The next UpdateOfDraw call then places
 * the player fortress and leaves state 0. UpdateOfTime then runs the current state handler once
 * per game-speed tick. State_01_WaveStart animates the fortress entry, camera pan and round banner
 * before switching to state 2, and State_02_WaveDoing maps the battle result to states 3, 4 or 5.
 * Every handler shares the mGameState, mStep and mTime counters, and each transition resets mStep,
 * and usually mTime, to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PN_Battle
{
	/// <summary>
	/// Builds both pools from scratch, so anything cached earlier is dropped. Each sprite id is
	/// loaded once however many monsters share it, and each monster also asks LoadEffectData for
	/// its long-attack animation. The boss goes into its own mBossSpritePool rather than the
	/// dictionary.
	/// </summary>
	private void LoadUnitDeckData()
	{
		this.mMonsterSpritePool = new Dictionary<int, PN_MonsterSprite>();
		this.mLongAttackEffectPool = new Dictionary<int, SsAnimation>();
		PN_P_DeckData deckData = PN_P_DeckData.current;
		bool rentalLoaded = false;
		for (int i = 0; i < deckData.monsterId.Length; i++)
		{
			// Negative ids mark empty player slots. The enemy loop below only skips ids that are
			// not positive.
			if (deckData.monsterId[i] >= 0)
			{
				PN_P_MonsterData monsterData = PN_P_MonsterData.hash[deckData.monsterId[i]];
				if (!this.mMonsterSpritePool.ContainsKey(monsterData.sprite))
				{
					this.mMonsterSpritePool.Add(monsterData.sprite, PN_SpriteDataPool.GetMonsterSprite(monsterData.sprite));
				}
				this.LoadEffectData(monsterData.battleType, monsterData.longattack_sprite);
			} else if (isFlareSoulLevelUpTutorial && !rentalLoaded)
            {
				var tutorialPlayerMonsterData = CreateTutorialRentalMonsterData();
				if (tutorialPlayerMonsterData != null)
				{
                    // Records which deck slot the rental monster fills. It is only set when rental
                    // data was found.
                    tutorialRentalMonsterDeckId = i;
					if (!this.mMonsterSpritePool.ContainsKey(tutorialPlayerMonsterData.sprite))
					{
                        this.mMonsterSpritePool.Add(tutorialPlayerMonsterData.sprite, PN_SpriteDataPool.GetMonsterSprite(tutorialPlayerMonsterData.sprite));
					}
                    this.LoadEffectData(tutorialPlayerMonsterData.battleType, tutorialPlayerMonsterData.longattack_sprite);
					// Only the first empty slot gets the rental monster. Later slots in the
					// player deck are still loaded.
					rentalLoaded = true;
                }
            }
		}

		for (int j = 0; j < this.mEnemyDeckTable.Length; j++)
		{
			// An enemy id of 0 or less means the enemy table row is empty.
			if (this.mEnemyDeckTable[j].monsterId > 0)
			{
				PN_P_MonsterData monsterData2 = new PN_P_MonsterData();
				// Only masterId is set, and sprite, battleType and longattack_sprite are read from
				// this object right after.
				monsterData2.masterId = this.mEnemyDeckTable[j].monsterId;
				int sprite = monsterData2.sprite;
				// Enemy sprites are stored under sprite id plus 1000, so enemy sprite 12 goes to
				// key 1012 while a player monster with sprite 12 stays at key 12.
				if (!this.mMonsterSpritePool.ContainsKey(sprite + 1000))
				{
					this.mMonsterSpritePool.Add(sprite + 1000, PN_SpriteDataPool.GetEnemyMonsterSprite(sprite));
				}
				this.LoadEffectData(monsterData2.battleType, monsterData2.longattack_sprite);
			}
		}
		// A bossId of 0 means the quest has no boss, and mBossSpritePool is then left as it was.
		if (this.mQuestDataNew.bossId != 0)
		{
			PN_P_MonsterData bossMonsterData = new PN_P_MonsterData();
			bossMonsterData.masterId = this.mQuestDataNew.bossId;
			int bossSpriteId = bossMonsterData.sprite;
			this.mBossSpritePool = PN_BossSprite.Load(bossSpriteId);
			this.LoadEffectData(bossMonsterData.battleType, bossMonsterData.longattack_sprite);
		}
	}

	/// <summary>
	/// Loads a long-attack animation only for battle types 4 and 6, and only once per id. A
	/// longAttackID of 0 means there is no effect.
	/// </summary>
	private void LoadEffectData(int battleType, int longAttackID)
	{
		if (longAttackID == 0)
		{
			return;
		}
		if (battleType == 4 || battleType == 6)
		{
			if (!this.mLongAttackEffectPool.ContainsKey(longAttackID))
			{
				// The id is zero-padded to four digits, so id 7 gives "Sprites/LongAttack/@0007".
				string path = "Sprites/LongAttack/@" + string.Format("{0:D4}", longAttackID);
				SsAnimation ssa = (PN_Resources.Load(path, "Animations/longAttack_ssa", typeof(SsAnimation)) as SsAnimation);
				// A failed load is not cached, so a later call with the same id tries again.
				if (ssa != null)
				{
					this.mLongAttackEffectPool.Add(longAttackID, ssa);
				}
			}
		}
	}

	/// <summary>
	/// The skill gauge gains 1 per tick and fills at recoveryTime times frameRate; for example, 30
	/// at 60 fps gives a maximum of 1800. The fortress pool is created here, so this must run
	/// before LoadEnemyFortressData adds to it, as IE_Setup does.
	/// </summary>
	private void LoadPlayerFortressData()
	{
		PN_P_FortressData fortressData = PN_P_FortressData.current;
		this.skillPowerGain = 1f;
		this.skillPowerMax = fortressData.recoveryTime * this.frameRate;
		this.mFortressSpritePool = new Dictionary<int, PN_FortressSprite>();
		if (!this.mFortressSpritePool.ContainsKey(fortressData.sprite))
		{
			this.mFortressSpritePool.Add(fortressData.sprite, PN_FortressSprite.Load(fortressData.sprite, fortressData.level));
		}
	}

	/// <summary>
	/// Adds the current wave's enemy fortress sprite to the shared fortress pool, spreading the
	/// work over several frames. The sprite is always loaded at level 1, and a sprite already in
	/// the pool, including the player's, is reused.
	/// </summary>
	private IEnumerator LoadEnemyFortressData()
	{
		// An enemyFortressId of 0 or less means the wave has no enemy fortress, and nothing is
		// loaded.
		if (this.mWaveList[this.mWaveNumber].enemyFortressId > 0)
		{
			PN_P_FortressData fortressData = new PN_P_FortressData();
			yield return null;
			fortressData.fortress_id = this.mWaveList[this.mWaveNumber].enemyFortressId;
			yield return null;
			if (fortressData != null && !this.mFortressSpritePool.ContainsKey(fortressData.sprite))
			{
				this.mFortressSpritePool.Add(fortressData.sprite, PN_FortressSprite.Load(fortressData.sprite, 1));
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// The first call creates the background, and later calls update the existing one and then
	/// unload unused assets. Both paths wait for the scene manager's coroutine before
	/// UpdateBackground applies the current camera position.
	/// </summary>
	private IEnumerator LoadBackground()
	{
		int tBattleBackground = this.mWaveList[this.mWaveNumber].background;
		if (this.mBG == null)
		{
			this.mBG = new PN_BattleBackground();
			yield return PN_SceneManager.GetInstance().StartCoroutine(this.mBG.CreateAsync(this.mRoot, 0, tBattleBackground, this.gameScreenW, this.gameScreenH, this.centerLocationY, this.gameSpeed, true));
		}
		else
		{
			yield return PN_SceneManager.GetInstance().StartCoroutine(this.mBG.UpdateAsync(this.mRoot, 0, tBattleBackground, this.gameScreenW, this.gameScreenH, this.centerLocationY, this.gameSpeed, true));
			PN_Resources.UnloadUnusedAssets();
		}
		this.UpdateBackground();
		yield return null;
		yield break;
	}

	/// <summary>
	/// Fills the 5 by 14 mLines table with ((4 - row) * 14 + column) * 0.1, so row 0 holds 5.6 to
	/// 6.9 and row 4 holds 0.0 to 1.3. For example, row 1, column 2 gives (3 * 14 + 2) * 0.1 = 4.4.
	/// </summary>
	private void InitData()
	{
		int size = 14;
		this.mLines = new float[5, size];
		for (int i = 0; i < this.mLines.GetLength(0); i++)
		{
			for (int j = 0; j < this.mLines.GetLength(1); j++)
			{
				this.mLines[i, j] = (float)((5 - (i + 1)) * size + j) * 0.1f;
			}
		}
		// Shuffles each row in place by swapping every cell with a random cell of the same row, so
		// values never move between rows.
		for (int i = 0; i < this.mLines.GetLength(0); i++)
		{
			for (int j = 0; j < this.mLines.GetLength(1); j++)
			{
				int randomValue = UnityEngine.Random.Range(0, this.mLines.GetLength(1));
				float buffer = this.mLines[i, j];
				this.mLines[i, j] = this.mLines[i, randomValue];
				this.mLines[i, randomValue] = buffer;
			}
		}
		// Picks a random start column from 0 to 13 for each of the 2 sides and 5 rows. mLineIndex
		// must already be allocated with at least those dimensions.
		for (int k = 0; k < 2; k++)
		{
			for (int j = 0; j < 5; j++)
			{
				this.mLineIndex[k, j] = UnityEngine.Random.Range(0, this.mLines.GetLength(1));
			}
		}
		// Begins centered at half scale. UpdateOfDraw later moves the camera to the home position
		// at full scale.
		this.mLocationMoveX = this.GetCenterPosition();
		this.mScaleMove = 0.5f;
		this.mBGM = this.mQuestDataNew.normalBgmId;
		this.mBGM_Boss = this.mQuestDataNew.bossBgmId;
		this.SetupMission();
	}

	/// <summary>
	/// Returns null when the id is not in the tutorial table. Otherwise it copies the level and the
	/// summon cost and wait overrides onto fresh monster data.
	/// </summary>
	private PN_P_MonsterData CreateTutorialPlayerMonsterData(int tTutorialPlayerMonsterId)
	{
		if(!PN_M_TutorialPlayerMonsterData.hash.ContainsKey(tTutorialPlayerMonsterId))
		{
			return null;
		}
		PN_M_TutorialPlayerMonsterData tTutorialPlayerMonsterData = PN_M_TutorialPlayerMonsterData.hash[tTutorialPlayerMonsterId];
		PN_P_MonsterData retVal = new PN_P_MonsterData
		{
			masterId = tTutorialPlayerMonsterData.monsterId,
			level = tTutorialPlayerMonsterData.level,
			tutorialOverrideSummonCost = tTutorialPlayerMonsterData.cost,
			tutorialOverrideSummonWait = tTutorialPlayerMonsterData.summonWait
		};
		return retVal;
	}

	/// <summary>
	/// Reads only the first tutorial quest row. Slots 0 to 7 come from the eight deck ids, and each
	/// may be null if its id is missing from the table. Slot 8 is always null.
	/// </summary>
	public PN_P_MonsterData[] CreateTutorialPlayerMonsterDeckData()
	{
		PN_M_TutorialFirstQuestData tQuestData = PN_M_TutorialFirstQuestData.list[0];
		PN_P_MonsterData[] retVal = new PN_P_MonsterData[9];
		retVal[0] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId1);
		retVal[1] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId2);
		retVal[2] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId3);
		retVal[3] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId4);
		retVal[4] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId5);
		retVal[5] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId6);
		retVal[6] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId7);
		retVal[7] = CreateTutorialPlayerMonsterData(tQuestData.deckMonsterId8);
		retVal[8] = null;
		return retVal;
	}

	/// <summary>
	/// Takes the first entry in list order carrying the rental tag, then resolves it by id. The
	/// result is null if no entry is tagged or if its id is not in the hash.
	/// </summary>
	public PN_P_MonsterData CreateTutorialRentalMonsterData()
	{
		PN_M_TutorialPlayerMonsterData rentalMonster = null;
		foreach(PN_M_TutorialPlayerMonsterData tMons in PN_M_TutorialPlayerMonsterData.list)
		{
			if(tMons.tag == PN_Battle.TUTORIAL_RENTAL_MONSTER_TAG)
			{
				rentalMonster = tMons;
				break;
			}
		}
		if (rentalMonster == null) {
			return null;
		}
		return CreateTutorialPlayerMonsterData(rentalMonster.id);
	}

	/// <summary>
	/// Runs once, started from UpdateOfDraw, and yields between steps to spread loading over
	/// frames. The order matters: quest and wave data precede resources and players, the player
	/// fortress pool must exist before the enemy fortress loads, and background and enemy fortress
	/// creation read the current wave. Setting mStep to 2 at the end hands control back to
	/// UpdateOfDraw.
	/// </summary>
	private IEnumerator IE_Setup()
	{
		// On resume, the quest result id and tower defense data already held are kept instead of
		// being reread from PN_Player.
		if (!isResumeUsed)
		{
			this.mPlayerQuestResultId = PN_Player.playerQuestResultId;
			this.mTowerDefenseData = PN_Player.currentTowerDefenceData;
		}
		yield return null;
		ZUIInteraction interaction = this.mRoot.interaction;
		interaction.SetOnPressDelegate(new ZUIInteraction.OnPressDelegate(this.OnPress));
		interaction.SetOnClickDelegate(new ZUIInteraction.OnClickDelegate(this.OnClick));
		interaction.SetOnPinchDelegate(new ZUIInteraction.OnPinchDelegate(this.OnPinch));
		interaction.SetOnFlickDelegate(new ZUIInteraction.OnFlickDelegate(this.OnFlick));
		yield return null;
		this.mCastleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
		yield return null;
		this.LoadQuestData();
		yield return null;
		this.LoadWaveData();
		yield return null;
		yield return this.mRoot.StartCoroutine(this.LoadResource());
		yield return null;
		// Slot 0 is the human player and slot 1 is the AI. The index passed to Load matches the
		// site used elsewhere: 0 for the player side and 1 for the enemy.
		this.player = new PN_BattlePlayer[2];
		this.player[0] = new PN_BattlePlayer(this);
		this.player[0].Load(0);
		this.player[1] = new PN_BattlePlayerAI(this);
		this.player[1].Load(1);
		yield return null;
		this.SetupUnitSpecialAbility();
		yield return null;
		this.LoadPlayerFortressData();
		yield return null;
		yield return this.mRoot.StartCoroutine(this.LoadEnemyFortressData());
		yield return null;
		this.InitData();
		yield return null;
		this.InitUI();
		yield return null;
		yield return this.mRoot.StartCoroutine(this.LoadBackground());
		yield return null;
		this.MakeEnemyFortress();
		yield return null;
		this.InitializeHelpSystem();
		yield return null;
		PN_Resources.ClearAssetBundleCache(false);
		yield return null;
		PN_Work.battleResult.Clear();
		yield return null;
		yield return null;
		PN_Work.battleResult.Clear();
		yield return null;
		this.kill = 0;
		// Destroys any previous curtain first, so only one fade-in curtain exists.
		if (this.mFadeCurtain != null)
		{
			this.mFadeCurtain.Destroy();
		}
		this.mFadeCurtain = PN_FadeCurtain.CreateInstance(this.rootOfRoot, PN_FadeCurtain.Type.In, 0.5f);
		this.ProcessBeforeEnemyAI();
		this.mStep = 2;
		yield break;
	}

	/// <summary>
	/// Prepares the next wave: it reloads wave data, resets both players' per-wave monster data and
	/// clears balloons. The enemy fortress load is started without waiting, so it may finish a few
	/// frames later.
	/// </summary>
	private void initWaveStart() {
		Debug.Log("initWaveStart");

		this.LoadWaveData();
		this.player[0].InitWaveMonsterData();
		this.player[1].InitWaveMonsterData();

		mRoot.StartCoroutine(LoadEnemyFortressData());
		mBallonMan.DestoryAllBallon();
	}
	
	/// <summary>
	/// Builds fortress data from the first tutorial quest row's fortress id and level.
	/// </summary>
	private PN_P_FortressData CreateTutorialFirstQuestFortressData()
	{
		PN_P_FortressData retVal = new PN_P_FortressData
		{
			fortress_id = PN_M_TutorialFirstQuestData.list[0].fortressId,
			level = PN_M_TutorialFirstQuestData.list[0].fortressLevel
		};
		return retVal;
	}

	/// <summary>
	/// Per-frame driver for startup and frame-based states. In state 0, step 0 arms a 10-frame
	/// countdown and step 1 counts it down; counting from the step-0 call, setup starts on the 12th
	/// call. Step 999 parks the machine so IE_Setup is not started twice while it runs.
	/// </summary>
	public void UpdateOfDraw()
	{
		if (this.mGameState == 0)
		{
			if (this.mStep == 0)
			{
				this.mStep = 1;
				this.mTime = 10;
			}
			else if (this.mStep == 1)
			{
				if (this.mTime > 0)
				{
					this.mTime--;
				}
				else
				{
					this.mRoot.StartCoroutine(this.IE_Setup());
					this.mStep = 999;
				}
			}
			else if (this.mStep == 2)
			{
				this.mWaitScreen.DestroyImmediate();
				this.mGameState = 1;
				this.mStep = 0;
				this.mLocationMoveX = this.GetHomePosition(0);
				this.mScaleMove = 1f;
				// Creates the player fortress, registers it in mUnitList and places it 480 units
				// behind its arm site, against the ahead sign. State_01_WaveStart step 1 later
				// slides it forward.
				this.mUnitFortress[0] = new PN_UnitFortress();
				PN_P_FortressData fortressData = PN_P_FortressData.current;
				this.mUnitFortress[0].Create(this, fortressData, this.GetCharacterLayer(), 0, this.GetArmSitePosition(0), 16f, this.unitShadow, fortressData.hp);
				this.mUnitList.Add(this.mUnitFortress[0]);
				this.mUnitFortress[0].SetPosition(this.GetArmSitePosition(0) - 480f * this.GetAheadSign());
				SetupSpecialAbility();
				ownPlayer.ResetFlareSoul();
				mUI_FlareSoulGauge.Refresh();
				this.UpdateBackground();
				this.mGameState = 6;
				this.mStep = 0;
			}
		}
		else if (this.mGameState == 2)
		{
			this.DynamicCameraUpdate();
		}
		else if (this.mGameState == 5)
		{
			this.State_05_Continue();
		}
	}

	/// <summary>
	/// Runs the state handler once per whole unit of gameSpeed; gameSpeed 2 gives two ticks per
	/// call, and a value below 1 gives none. The state is re-read on every tick, so a transition
	/// made in one tick takes effect in the next.
	/// </summary>
	public void UpdateOfTime()
	{
		if (this.mGameState == 0)
		{
			return;
		}
		int tGameSpeed = (int)this.gameSpeed;
		for (int j = 0; j < tGameSpeed; j++)
		{
			if (this.mGameState == 1)
			{
				this.State_01_WaveStart();
			}
			else if (this.mGameState == 2)
			{
				this.State_02_WaveDoing();
				this.RunGameProcess();
			}
			else if (this.mGameState == 3)
			{
				this.State_03_WaveClear();
			}
			else if (this.mGameState == 4)
			{
				// When the result handler returns false, the remaining ticks and RunProcess are
				// skipped for this call.
				if (!this.State_04_Result())
				{
					return;
				}
			}
			else if (this.mGameState == 6)
			{
				this.State_06_Wake();
			}
			this.RunProcess();
		}
	}

	/// <summary>
	/// Runs only in state 2. AI, help and elapsed time stop while paused or while a tutorial panel
	/// is shown. elapsedTime grows by fixedDeltaTime per tick, so at double speed it grows twice
	/// per call.
	/// </summary>
	private void RunGameProcess()
	{
		if (!this.pause && !isTutorialPanelShowed)
		{
			this.ProcessEnemyAI();
			this.ProcessHelp();
			this.elapsedTime += Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// ProcessTutorial keeps running while a tutorial panel is shown, but units, effects, bullets,
	/// balloons, countdown, flicks and the laser all wait.
	/// </summary>
	private void RunProcess()
	{
		if (!this.pause)
		{
			this.ProcessTutorial();
			if (!isTutorialPanelShowed)
			{
				this.ProcessUnit();
				this.ProcessEffect();
				this.ProcessTreasure();
				this.ProcessLongAttack();
				this.mBalletMan.ProcessBallet();
				this.mBallonMan.BallonProcess();
				this.mCountDown.OnFixedUpdate();
				this.ProcessFlick();
				if (tLaser != null) {
					tLaser.Action();
				}
			}
		}
	}

	public void DestroyEnemyFortress()
	{
		if (this.mUnitFortress[1] != null)
		{
			this.mUnitFortress[1].Kill();
		}
	}

	/// <summary>
	/// Acts only when the pointer state is 1 and the button has a label. OnHighSpeedModeUsed fires
	/// only when switching to high speed, not when switching back.
	/// </summary>
	private void OnClickSpeedButton(ZUIPointer p)
	{
		if (p.state == 1)
		{
			ZUIButton button = p.gameObject.GetComponent<ZUIButton>();
			if (button != null)
			{
				ZUILabel label = button.GetLabel();
				if (label != null)
				{
					this.highSpeedMode = !this.highSpeedMode;
					this.UpdateSpeedButtonLabel(p.gameObject.GetComponent<ZUIButton>());
					if (this.highSpeedMode)
					{
						OnHighSpeedModeUsed();
					}
				}
			}
		}
	}

	/// <summary>
	/// Flips drawCollision and sets every unit's debug collision view to match. Units without a
	/// view are skipped.
	/// </summary>
	private void OnClickCollisionButton(ZUIPointer p)
	{
		if (p.state == 1)
		{
			ZUIButton button = p.gameObject.GetComponent<ZUIButton>();
			if (button != null)
			{
				this.drawCollision = !this.drawCollision;
				if (!this.drawCollision)
				{
					for (int i = 0; i < this.mUnitList.Count; i++)
					{
						PN_Unit unit = this.mUnitList[i];
						if (unit.debugCollisionView)
						{
							unit.debugCollisionView.SetActive(false);
						}
					}
				}
				else
				{
					for (int i = 0; i < this.mUnitList.Count; i++)
					{
						PN_Unit unit2 = this.mUnitList[i];
						if (unit2.debugCollisionView)
						{
							unit2.debugCollisionView.SetActive(true);
						}
					}
				}
				this.UpdateCollisionButtonLabel();
			}
		}
	}

	/// <summary>
	/// Fills the skill gauge to its maximum at once.
	/// </summary>
	private void OnClickSkillPowerButton(ZUIPointer p)
	{
		if (p.state == 1)
		{
			ZUIButton button = p.gameObject.GetComponent<ZUIButton>();
			if (button != null)
			{
				this.skillPowerNow = this.skillPowerMax;
			}
		}
	}

	/// <summary>
	/// Adds an empty label when the button has none, so the label is never null before its text,
	/// color and font size are set from highSpeedMode.
	/// </summary>
	private void UpdateSpeedButtonLabel(ZUIButton tBtn)
	{
		if (tBtn != null)
		{
			ZUILabel label = tBtn.GetLabel();
			if (label == null)
			{
				tBtn.AddLabel(string.Empty);
				label = tBtn.GetLabel();
			}
			if (this.highSpeedMode)
			{
				label.SetText("倍速");
				tBtn.SetColor(4294901760u);
			}
			else
			{
				label.SetText("通常");
				tBtn.SetColor(4278190335u);
			}
			label.SetFontSize(15f);
		}
	}

	/// <summary>
	/// Does nothing while the collision label is not assigned.
	/// </summary>
	private void UpdateCollisionButtonLabel()
	{
		if (this.mCollisionButtonLabel != null)
		{
			if (this.drawCollision)
			{
				this.mCollisionButtonLabel.SetText("非表示");
				this.mCollisionButtonLabel.SetColor(4294901760u);
			}
			else
			{
				this.mCollisionButtonLabel.SetText("表示");
				this.mCollisionButtonLabel.SetColor(4278190335u);
			}
			this.mCollisionButtonLabel.SetFontSize(30f);
		}
	}

	/// <summary>
	/// Expects a realtimeSinceStartup timestamp taken earlier and logs the seconds elapsed since
	/// then. The on-screen label is added only when the FPS display is on, and each call adds a new
	/// label.
	/// </summary>
	private void DebugCostTime(float tProcessTime)
	{
		float tTime = Time.realtimeSinceStartup - tProcessTime;
		Debug.Log("展開にかかった時間:" + tTime);
		if (PN_SceneManager.GetInstance().fpsShow)
		{
			this.mCostTime = this.rootOfRoot.AddView<ZUILabel>();
			this.mCostTime.AlignmentRightTop();
			this.mCostTime.AnchorRightTop();
			this.mCostTime.SetDepth(-100f);
			this.mCostTime.SetColor(uint.MaxValue);
			this.mCostTime.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			this.mCostTime.SetEffectColor(4278190080u);
			this.mCostTime.SetText("かかった時間:" + tTime);
		}
	}

	private void LoadJson()
	{
	}

	/// <summary>
	/// Wave intro sequence, advanced one tick at a time: 0 prepares, 1 slides the fortress in, 2
	/// waits for IE_FortressStop, 3 and 4 pan to the enemy side, 10 holds, 11 pans back, 111 brings
	/// units out on later waves, 12 to 14 show the round banner, and 15 enters state 2.
	/// </summary>
	private void State_01_WaveStart()
	{
		if (this.mStep == 0)
		{
			// Player input is blocked for the whole intro and released at step 15.
			ZUIInputManager.abort = true;
			this.PlayBattleBGM();
			if (this.mWaitScreen == null)
			{
				this.mWaitScreen = this.CreateWaitScreen(0u);
			}
			else
			{
				this.mWaitScreen.SetColor(0u);
			}
			// Clearing this flag lets MakeEnemyFortress build the fortress again unless a retry is
			// in progress.
			this.mEnemyFortressExist = false;
			this.mUI_Wave.Refresh(this.mWaveNumber + 1, this.mWaveList.Length);
			this.mLocationMoveX = this.GetHomePosition(0);
			this.mScaleMove = 1f;
			this.UpdateBackground();
			if (mBalletMan != null) {
				mBalletMan.BalletDestroy();
			}
			this.mUnitFortress[0].SetPosition(this.GetArmSitePosition(0) - 480f * this.GetAheadSign());
			this.mUnitFortress[0].PlayAnimation(2, 0, false);
			PN_P_FortressData.PlaySuddenEnd();
			this.mStep = 1;
			this.mTime = 0;
		}
		else if (this.mStep == 1)
		{
			this.mTime++;
			// Elapsed seconds are clamped to 0.5 and doubled into an eased 0 to 1 factor. At 60
			// fps, after 15 ticks the raw factor is 0.5, and after 30 ticks the fortress reaches
			// its arm site.
			float t = (float)this.mTime / this.frameRate;
			if (t > 0.5f)
			{
				t = 0.5f;
			}
			float a = t * 2f;
			a = ZUIEasing.GetCurve(a, ZUICurve.EaseInOut);
			this.mUnitFortress[0].SetPosition(this.GetArmSitePosition(0) - 480f * this.GetAheadSign() + 480f * this.GetAheadSign() * a);
			if (t >= 0.5f)
			{
				this.mUnitFortress[0].PlayAnimation(3, 1, false);
				this.mStep = 2;
				this.mTime = 0;
				// Step 2 has no branch here. The coroutine moves to step 3 after a 0.3-second
				// scaled-time wait, which does not divide by gameSpeed.
				this.mRoot.StartCoroutine(this.IE_FortressStop());
			}
		}
		else if (this.mStep == 3)
		{
			this.mTime++;
			float t2 = (float)this.mTime / this.frameRate;
			// t2 is never negative, so step 3 lasts a single tick.
			if (t2 >= 0f)
			{
				this.mLocationBaseX = this.mLocationMoveX;
				this.mScaleBase = this.mScaleMove;
				this.mStep = 4;
				this.mTime = 0;
			}
		}
		else if (this.mStep == 4)
		{
			this.mTime++;
			float t3 = (float)this.mTime / this.frameRate;
			if (t3 > 0.5f)
			{
				t3 = 0.5f;
			}
			float a2 = t3 * 2f;
			a2 = ZUIEasing.GetCurve(a2, ZUICurve.EaseInOut);
			// Pans linearly in eased time from the stored base to the enemy-side home position
			// over 0.5 seconds.
			this.mLocationMoveX = (this.GetHomePosition(1) - this.mLocationBaseX) * a2 + this.mLocationBaseX;
			this.UpdateBackground();
			if (t3 >= 0.5f)
			{
				this.mUnitFortress[0].PlayAnimation(0, 0, false);
				this.mStep = 10;
				this.mTime = 0;
				this.mLocationBaseX = this.mLocationMoveX;
			}
		}
		// This is a separate if, not an else-if, so the tick that leaves step 4 also runs step 10
		// once, and mTime is already 1 afterwards.
		if (this.mStep == 10)
		{
			this.mTime++;
			float t4 = (float)this.mTime / this.frameRate;
			// Holds on the enemy side for 0.6 seconds, which is 36 ticks at 60 fps.
			if (t4 >= 0.6f)
			{
				this.mStep = 11;
				this.mTime = 0;
			}
		}
		else if (this.mStep == 11)
		{
			this.mTime++;
			float t5 = (float)this.mTime / this.frameRate;
			if (t5 > 0.5f)
			{
				t5 = 0.5f;
			}
			float a3 = t5 * 2f;
			a3 = ZUIEasing.GetCurve(a3, ZUICurve.EaseInOut);
			this.mLocationMoveX = (this.GetHomePosition(0) - this.mLocationBaseX) * a3 + this.mLocationBaseX;
			this.UpdateBackground();
			if (t5 >= 0.5f)
			{
				// The first wave goes straight to the round banner. Later waves first pass through
				// step 111 to bring the player's units back out.
				if (this.mWaveNumber != 0)
				{
					this.mStep = 111;
					// On a normal later wave, the bottom and upper UI bars slide off-screen by
					// their own heights, over 0.3 seconds divided by gameSpeed. On a resume at
					// Start, the slide is skipped and the state becomes Start2 so SetupResumeUnit
					// restores units at step 15.
					if (this.mResumeState != PN_Battle.eBattleResumeState.Start)
					{
						ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
						motion.location.enabled = true;
						motion.location.repeat = 0;
						motion.location.start = new Vector2(0f, 0f);
						motion.location.end = new Vector2(0f, -mUIBottomView.GetSize().y);
						motion.location.duration = 0.3f / gameSpeed;
						motion.location.curve = ZUICurve.EaseOut;
						motion.location.place = ZUIPlace.RelativeAndReplace;
						mUIBottomView.transition.Play(motion);
						motion = ScriptableObject.CreateInstance<ZUIMotion>();
						motion.location.enabled = true;
						motion.location.repeat = 0;
						motion.location.start = new Vector2(0f, 0f);
						motion.location.end = new Vector2(0f, mUIUpperView.GetSize().y);
						motion.location.duration = 0.3f / gameSpeed;
						motion.location.curve = ZUICurve.EaseOut;
						motion.location.place = ZUIPlace.RelativeAndReplace;
						mUIUpperView.transition.Play(motion);
					}
					else
					{
						mResumeState = eBattleResumeState.Start2;
					}
				}
				else
				{
					this.mStep = 12;
					// The name uses the one-based wave number, so wave index 0 loads
					// "txt_round_round1_start_ssa".
					this.mWave01StartAnimation = (PN_Resources.Load("Animation/TD/Text", "txt_round_round" + (this.mWaveNumber + 1) + "_start_ssa", typeof(SsAnimation)) as SsAnimation);
					if (isResumeUsed)
					{
						mResumeState = PN_Battle.eBattleResumeState.Playing;
					}
				}
				this.mTime = 0;
			}
		}
		else if (this.mStep == 111)
		{
			this.mTime++;
			float t6 = (float)this.mTime / this.frameRate;
			if (t6 > 0.5f)
			{
				t6 = 0.5f;
			}
			float a4 = t6 * 2f;
			a4 = ZUIEasing.GetCurve(a4, ZUICurve.Linear);
			// The angle falls from 160 to 0 degrees over 0.5 seconds, so the baseline offset
			// starts near 68, peaks at 200 around 0.22 seconds and returns to 0. On the last tick,
			// units snap to their own baseline.
			float angle = 160f - t6 * 320f;
			float baseLineMove = Mathf.Sin(angle * 0.017453292f) * 200f;
			float posX = this.mUnitFortress[0].GetPosition();
			int j = 0;
			int length = this.mUnitList.Count;
			while (j < length)
			{
				if (this.mUnitList[j] is PN_UnitMonster)
				{
					PN_UnitMonster unitMon = this.mUnitList[j] as PN_UnitMonster;
					if (unitMon.site == 0)
					{
						unitMon.SetHidden(false);
						// Each player-side unit moves from the fortress position toward its saved
						// s_position while scaling from 0 to 1 linearly.
						float x = (unitMon.s_position - posX) * a4 + posX;
						unitMon.SetScale(a4);
						float baseLine;
						if (t6 >= 0.5f)
						{
							baseLine = unitMon.baseLine;
						}
						else
						{
							baseLine = unitMon.baseLine + baseLineMove;
						}
						unitMon.SetPosition(x, baseLine);
						unitMon.SetShadowScale();
					}
				}
				j++;
			}
			if (t6 >= 0.5f)
			{
				this.mStep = 12;
				this.mTime = 0;
				this.mWave01StartAnimation = (PN_Resources.Load("Animation/TD/Text", "txt_round_round" + (this.mWaveNumber + 1) + "_start_ssa", typeof(SsAnimation)) as SsAnimation);
			}
		}
		else if (this.mStep == 12)
		{
			// Shows the round banner: the wait screen fades in over 0.3 seconds divided by
			// gameSpeed, and a sprite with the loaded animation is set to play once.
			ZUITransition transition = this.mWaitScreen.transition;
			this.mWaitScreen.SetColor(2130706432u);
			ZUIMotion motion2 = ScriptableObject.CreateInstance<ZUIMotion>();
			motion2.duration = 0.3f / this.gameSpeed;
			motion2.alpha.enabled = true;
			motion2.alpha.start = 0f;
			motion2.alpha.end = 1f;
			motion2.alpha.place = ZUIPlace.AbsoluteAndReplace;
			transition.Play(motion2);
			this.mWaveView = this.mWaitScreen.AddView<ZUIView>();
			this.mWaveView.AlignmentCenter();
			this.mWaveView.AnchorCenter();
			this.mWaveView.SetLocation(0f, 0f);
			this.mWaveView.SetSize(this.mWaitScreen.size);
			this.mStartSprite = this.mWaveView.gameObject.AddComponent<SsSprite>();
			this.mStartSprite.Animation = this.mWave01StartAnimation;
			this.mStartSprite.PlayAtStart = true;
			this.mStartSprite.PlayCount = 1;

			PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Round_Start2);
			// The last wave plays a different voice cue than the earlier waves.
			if (this.mWaveNumber + 1 < this.mWaveList.Length)
			{
				PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Round_start);
			}
			else
			{
				PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Last_round);
			}
			this.mTime = 0;
			this.mStep = 13;
		}
		else if (this.mStep == 13)
		{
			// The banner waits until the fade-in has finished.
			if (!this.mWaitScreen.transition.isPlaying)
			{
				this.mStartSprite.Play();
				this.mStep = 14;
			}
		}
		else if (this.mStep == 14)
		{
			// Returning here keeps the sequence on step 14 until the banner animation ends.
			if (!this.mStartSprite.IsAnimationFinished())
			{
				return;
			}
			this.mWave01StartAnimation = null;
			ZUITransition transition2 = this.mWaitScreen.transition;
			ZUIMotion motion3 = ScriptableObject.CreateInstance<ZUIMotion>();
			motion3.duration = 0.3f / this.gameSpeed;
			motion3.alpha.enabled = true;
			motion3.alpha.start = 1f;
			motion3.alpha.end = 0f;
			motion3.alpha.place = ZUIPlace.AbsoluteAndReplace;
			transition2.Play(motion3);
			this.mUnitFortress[0].setHiddenHpBar(false);
			// The enemy fortress must already exist, since its HP bar is shown here as well.
			this.mUnitFortress[1].setHiddenHpBar(false);
			this.mStep = 15;
		}
		else if (this.mStep == 15)
		{
			if (!this.mWaitScreen.transition.isPlaying)
			{
				this.mWaitScreen.DestroyImmediate();
				this.mWaitScreen = null;
				// A retry keeps the current mWaveCursor and clears the retry flag. Otherwise the
				// cursor restarts at 0.
				if (!this.retry)
				{
					this.mWaveCursor = 0;
				}
				else
				{
					this.retry = false;
				}
				for (int i = 0; i < this.mUnitList.Count; i++)
				{
					PN_Unit unit = this.mUnitList[i];
					if (unit is PN_UnitMonster && unit.site == 0)
					{
						PN_UnitMonster unit2 = unit as PN_UnitMonster;
						unit2.SetUnitState(0);
						// Staggers unit start times with a random wait of 0 up to half the frame
						// rate, exclusive; at 60 fps that is 0 to 29 ticks.
						unit2.SetWait(UnityEngine.Random.Range(0, (int)(this.frameRate / 2f)));
					}
				}
				this.mGameState = 2;
				OnWaveStartAnimFinishedByTutorial();
				// Restores resumed units after entering state 2 and then saves resume data, so the
				// save reflects the restored units.
				this.SetupResumeUnit();
				this.SaveResumeData();
				this.mStep = 0;
				ZUIInputManager.abort = false;
				// If a one-off tutorial window opens, the battle pauses until its close callback
				// clears pause. The fortress-skill window also unlocks and shows the battle skill
				// UI.
				if (PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.TD_FORTRESS_SKILL, delegate() {
					this.pause = false;
				})) {
					PN_TutorialManager.Instance.tutorialUnlockStatus[2] = true;
					mUI_BattleSkill.root.SetActive(PN_TutorialManager.Instance.tutorialUnlockStatus[2]);
					this.pause = true;
				}
				if (PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow(OneOffTutorialOpenTiming.MONSTER_TYPE, delegate() {
					this.pause = false;
				})) {
					this.pause = true;
				}
			}
		}
	}

	/// <summary>
	/// Moves State_01_WaveStart from step 2 to step 3 after 0.3 seconds of scaled time.
	/// </summary>
	private IEnumerator IE_FortressStop()
	{
		yield return new WaitForSeconds(0.3f);
		this.mStep = 3;
		this.mTime = 0;
		yield break;
	}

	/// <summary>
	/// Runs only on a resumed battle whose state reached Start2, and ends by setting Playing, so it
	/// restores units once. The saved help flag, level, boost, limit-break and HP arrays are read
	/// at the same index as unitId and must be at least as long.
	/// </summary>
	private void SetupResumeUnit()
	{
		if (this.isResumeUsed)
		{
			if (this.mResumeState == PN_Battle.eBattleResumeState.Start2)
			{
				if (this.resumeData.unitId != null)
				{
					int index = 0;
					foreach (int unitId in this.resumeData.unitId)
					{
						PN_UnitMonster unit = null;
						// A help flag of 0 means a normal deck unit. Any other value rebuilds a
						// helper from saved stats and loads its sprite under the plain sprite id
						// if it is missing.
						if (this.resumeData.unitHelpFlag[index] == 0)
						{
							unit = this.GenerateUnit(0, unitId);
						}
						else
						{
							PN_P_MonsterData monsterData = new PN_P_MonsterData();
							monsterData.masterId = unitId;
							monsterData.level = this.resumeData.unitLevel[index];
							monsterData.boost = this.resumeData.unitBoost[index];
							monsterData.limitBreak = this.resumeData.unitLimitBreakCount[index];
							AddUnitSpecialAbility(monsterData);
							if (!this.mMonsterSpritePool.ContainsKey(monsterData.sprite))
							{
								int spriteId = monsterData.sprite;
								this.mMonsterSpritePool.Add(monsterData.sprite, PN_MonsterSprite.Load(spriteId, 0));
							}
							unit = OpenHelpUnit(monsterData, GetCharacterLayer());
							if (unit != null)
							{
								this.mUnitList.Add(unit);
							}
						}
						if (unit != null)
						{
							// Restores saved HP by dealing the difference as damage; current life
							// 500 with a saved HP of 320 gives 180 damage.
							unit.ReceiveNonEffectDamage(null, unit.GetLifeNow - this.resumeData.unitHp[index]);
							unit.helper = (this.resumeData.unitHelpFlag[index] == 1);
						}
						index++;
					}
				}
				this.mResumeState = eBattleResumeState.Playing;
			}
		}
	}

	/// <summary>
	/// Builds the enemy fortress for the current wave at most once while mEnemyFortressExist stays
	/// set, and never during a retry. Its HP comes from the wave table, not from the fortress data.
	/// </summary>
	protected void MakeEnemyFortress()
	{
		if (!this.retry && !this.mEnemyFortressExist)
		{
			this.mEnemyFortressExist = true;
			this.mUnitFortress[1] = new PN_UnitFortress();
			this.mUnitFortress[1].MakeExplosion();
			PN_P_FortressData fortressData = new PN_P_FortressData();
			fortressData.fortress_id = this.mWaveList[this.mWaveNumber].enemyFortressId;
			this.mUnitFortress[1].Create(this, fortressData, this.GetCharacterLayer(), 1, this.GetArmSitePosition(1), -12f, this.unitShadow, this.mWaveList[this.mWaveNumber].enemyFortressHp);
			this.mUnitList.Add(this.mUnitFortress[1]);
		}
	}

	/// <summary>
	/// Skipped entirely while paused or while a tutorial panel is shown. limitTime drains by the
	/// time slow-down factor each tick, so a factor of 0.5 halves the drain.
	/// </summary>
	private void State_02_WaveDoing()
	{
		if (this.pause || isTutorialPanelShowed)
		{
			return;
		}
		this.ProcessPlayer();
		this.UpdateCameraFocus();
		this.UpdateByMission();
		if (this.limitTime > 0f)
		{
			this.limitTime -= 1f * specialAbilityFactor.timeSpeedDown;
		}
		this.CheckUnitMax();
		this.RefreshUI();
		this.UpdateBattleSkill();
		this.result = this.GetResult();
		// Any nonzero result cancels camera focus. Results -2 and 2 go to state 4, -1 to state 5
		// and 1 to state 3, and any other nonzero value stays in state 2.
		if (this.result != 0)
		{
			this.CancelCameraFocus();
		}
		if (this.result == -2)
		{
			this.mGameState = 4;
			this.mStep = 0;
		}
		else if (this.result == -1)
		{
			this.mGameState = 5;
			this.mStep = 0;
		}
		else if (this.result == 1)
		{
			this.mGameState = 3;
			this.mStep = 0;
		}
		else if (this.result == 2)
		{
			this.mGameState = 4;
			this.mStep = 0;
		}
	}
}
