/*
 * Builds and runs the quest detail screen that sits between quest selection and battle. Enemy and
 * player units march in, a mission window and a VS badge appear, and the player can then start the
 * quest or go back. A small state machine sequences it all: SwitchState runs OnLeaveState for the
 * old state and OnEnterState for the new one. Most states hand their work to a coroutine on mRoot,
 * which calls SwitchState again when it is done. Starting goes through an AP check, an optional
 * recovery dialog chain, a network start request, a launch animation and a fade into the Game
 * scene. The nested classes build the mission window and the mission detail overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PN_QuestDetail
{
	/// <summary>
	/// States of the screen. The field starts at Wait, the enum default, so the first SwitchState
	/// from the constructor finds nothing to leave. FadeIn and the three fade-out states are the
	/// ones in which isButtonEnabled is false.
	/// </summary>
	enum eQuestDetailState
	{
		Wait,
		Prepare,
		FadeIn,
		PlayMarchInAnim,
		QuestInfoPage,
		MissionDetail,
		StartQuest,
		PlayQuestStartAnim,
		FadeOutForGotoBattle,
		FadeOutForReturn,
		FadeOutForAnotherScene,
	}
	
	const int MONSTER_MAX_VALUE = 8;
	
	/// <summary>
	/// Shared Y for every entry in the three position tables below, so all units march along one
	/// horizontal line.
	/// </summary>
	const float MONSTER_POS_Y = 136;
	const float MONSTER_POS2_Y = 86;
	const float FORTRESS_POS_Y = 46;
	const float BOSS_POS_Y = 46;
	
	const float __OFFSET_X = 40;
	
	/// <summary>
	/// View that was showing quest selection. It is reactivated when the player returns and
	/// destroyed on a scene change.
	/// </summary>
	ZUIView mParent;
	
    /// <summary>
    /// Root of every view this screen creates. Destroying it in IE_ReturnQuestSelect or
    /// IE_ChangeScene removes the whole screen and ends the coroutines that were started on it.
    /// </summary>
    ZUIView mRoot;
	
	eQuestDetailState mCurrentState;

    /// <summary>
    /// Gate checked by OnClicked and the shop delegates, so input is ignored while a fade is
    /// running. FadeIn only lasts for the length of one OnEnterState call, because entering it
    /// switches straight on to PlayMarchInAnim.
    /// </summary>
    public bool isButtonEnabled 
    { 
        get { 
            return mCurrentState != eQuestDetailState.FadeIn 
            && mCurrentState != eQuestDetailState.FadeOutForGotoBattle
            && mCurrentState != eQuestDetailState.FadeOutForReturn
            && mCurrentState != eQuestDetailState.FadeOutForAnotherScene;
        } 
    }
	
	/// <summary>
	/// Key into PN_P_QuestData.hash for setting up the teams and the UI. The nested mission classes
	/// read PN_Player.selectedQuestId instead.
	/// </summary>
	public int mQuestId;
	/// <summary>
	/// Holds a PN_UI_UnitBoss, or the first middle boss as a PN_UI_UnitMonster when the quest has
	/// no boss. It is null when neither resolves, and every use checks for that.
	/// </summary>
	PN_UI_UnitBase mEnemyBoss;
	List<PN_UI_UnitMonster> mEnemyMonsters = new List<PN_UI_UnitMonster>();
	PN_UI_UnitFortress mPlayerFortress;
	List<PN_UI_UnitMonster> mPlayerMonsters = new List<PN_UI_UnitMonster>();
	
	/// <summary>
	/// Off-screen entry points for enemy monsters, 40 apart, indexed by each monster's order in
	/// mEnemyMonsters. The march-in slides monster k from here to mEnemyEndPos[k]; for example, k =
	/// 0 goes from x 700 to x 100. The launch animation sends the monsters back here.
	/// </summary>
	Vector2[] mEnemyStartPos = {
		new Vector2(700, MONSTER_POS_Y),
		new Vector2(740, MONSTER_POS_Y),
		new Vector2(780, MONSTER_POS_Y),
		new Vector2(820, MONSTER_POS_Y),
		new Vector2(860, MONSTER_POS_Y),
		new Vector2(900, MONSTER_POS_Y),
		new Vector2(940, MONSTER_POS_Y),
		new Vector2(980, MONSTER_POS_Y),
	};
	Vector2[] mEnemyEndPos = {
		new Vector2(100, MONSTER_POS_Y),
		new Vector2(140, MONSTER_POS_Y),
		new Vector2(180, MONSTER_POS_Y),
		new Vector2(220, MONSTER_POS_Y),
		new Vector2(260, MONSTER_POS_Y),
		new Vector2(300, MONSTER_POS_Y),
		new Vector2(340, MONSTER_POS_Y),
		new Vector2(380, MONSTER_POS_Y),
	};
	
	/// <summary>
	/// Landing points for player monsters, on the negative side for the right anchor set in
	/// PreparePlayerTeam. The list starts at -100 and steps 40 further out per slot.
	/// </summary>
	Vector2[] mPlayerEndPos = {
		new Vector2(-100, MONSTER_POS_Y),
		new Vector2(-140, MONSTER_POS_Y),
		new Vector2(-180, MONSTER_POS_Y),
		new Vector2(-220, MONSTER_POS_Y),
		new Vector2(-260, MONSTER_POS_Y),
		new Vector2(-300, MONSTER_POS_Y),
		new Vector2(-340, MONSTER_POS_Y),
		new Vector2(-380, MONSTER_POS_Y),
	};
	
	// 詳細ボタン
	ZUIView mPlayerDetailButton;
	ZUIView mEnemyDetailButton;
	
	// Vs表示
	ZUIView mVsImage;
	
	// ボタン
	PN_Button mPlayButton;
	
	// 影
	ZUIImage mUnitShadowPlayer;
	ZUIImage mUnitShadowEnemy;
	
	/// <summary>
	/// Target scene for IE_ChangeScene. It stays Non until a path that leaves the screen assigns
	/// it, and IE_ChangeScene does nothing while it is Non.
	/// </summary>
	PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
	
	PN_UI_APAndBP mAPAndBP;
	
	// 再生アニメ
	SsAnimation mPlayAnimation02;
	/// <summary>
	/// Sprite component of the play button. It is assigned inside CreateSpriteView during
	/// IE_SetupUI, and the PlayQuestStartAnim state swaps its animation to mPlayAnimation02.
	/// </summary>
	SsSprite mSprite;
	
	// おサイフパネル
    PN_UI_Money mMoney;
    PN_UI_Lapis mLapis;

	/// <summary>
	/// Only stores its inputs and enters Prepare, which starts the asynchronous build. No view
	/// exists until IE_Prepare has run.
	/// </summary>
	public PN_QuestDetail(ZUIView tParent, int tQuestID, PN_QuestSelect tOwner)
	{
		mParent = tParent;
		mOwner = tOwner;
		mQuestId = tQuestID;
		
		SwitchState(eQuestDetailState.Prepare);
	}
	
	/// <summary>
	/// The order matters. The leave handler runs while mCurrentState still holds the old state, and
	/// the new value is stored before OnEnterState. That way, a handler that calls SwitchState
	/// again, as FadeIn and QuestInfoPage do, sees the right current state.
	/// </summary>
	void SwitchState(eQuestDetailState tNewState)
	{
		OnLeaveState(mCurrentState);
		mCurrentState = tNewState;
		OnEnterState(tNewState);
	}
	
	// ステートを抜けるタイミングで呼ばれる各ステート共通の処理。
	void OnLeaveState(eQuestDetailState tOldState)
	{
		// Only leaving MissionDetail needs cleanup: it hides the overlay and restores the mission
		// window and both detail buttons that IE_MissionDetail hid.
		switch (tOldState)
		{
		case eQuestDetailState.MissionDetail:
			mMissionDetail.Hide();
			mMissionWindow.Show();
			mPlayerDetailButton.SetActive(true);
			mEnemyDetailButton.SetActive(true);
			break;
		}
	}
	
	// ステートに入るタイミングで呼ばれる各ステート共通の処理。
	void OnEnterState(eQuestDetailState tNewState)
	{
		switch (tNewState)
		{
		case eQuestDetailState.Prepare:
		{
			PN_Work.questViewOpen = false;
			
			// mRoot does not exist yet, so this first coroutine runs on the scene manager instead.
			PN_SceneManager.GetInstance().StartCoroutine(IE_Prepare());
		} break;
		
		case eQuestDetailState.FadeIn:
		{
			// The fade-in runs alongside the march-in; the state moves on at once instead of
			// waiting for the fade.
			mRoot.StartCoroutine(IE_FadeIn());
			
			SwitchState(eQuestDetailState.PlayMarchInAnim);
		} break;
		
		case eQuestDetailState.PlayMarchInAnim:
		{
			// The detail button containers become visible here; IE_SetupUI created them inactive.
			mPlayerDetailButton.SetActive(true);
			mEnemyDetailButton.SetActive(true);
			
			// サウンド再生
			PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Start_Unit_Appear);
			
			// Both coroutines run in parallel. The march-in ends by entering QuestInfoPage after
			// about one second. The mission coroutine slides in the mission window and the VS
			// badge.
			mRoot.StartCoroutine(IE_PlayMarchInAnim());
			mRoot.StartCoroutine(IE_PlayMissionAnim());
		} break;
		
		case eQuestDetailState.MissionDetail:
		{
			mRoot.StartCoroutine(IE_MissionDetail());
		} break;
		
		case eQuestDetailState.StartQuest:
		{
            // APが無い場合はAPを回復させるか確認する
            if (PN_Player.playerLife <= 0)
            {
                // Zero or negative AP leads to the recovery dialog chain; any positive AP sends
                // the start request straight away.
                mRoot.StartCoroutine(IE_CheckRecoverPlayerLife());
            }
            else
            {
                mRoot.StartCoroutine(IE_CheckStartQuest());
            }
		} break;
		
		case eQuestDetailState.PlayQuestStartAnim:
		{
			// Input stays blocked for the launch, which ends in the battle fade-out.
			ZUIInputManager.abort = true;
			PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Lets_go);
			// Switches the play button sprite to the push animation and plays it once.
			mSprite.Animation = mPlayAnimation02;
			mSprite.PlayCount = 1;
			mSprite.Play();
			mRoot.StartCoroutine(IE_PlayQuestStartAnim());
		} break;
		
		case eQuestDetailState.FadeOutForAnotherScene:
		{
			// Uses the plain fill fade, which serves the shop, the farm and other targets outside
			// battle.
			mRoot.StartCoroutine(IE_ChangeScene(false));
		} break;
		
		case eQuestDetailState.FadeOutForGotoBattle:
		{
			// Battle passes true, which selects the curtain fade.
			mNextScene = PN_SceneManager.SCENE.Game;
			mRoot.StartCoroutine(IE_ChangeScene(true));
		} break;
		
		case eQuestDetailState.FadeOutForReturn:
		{
			mRoot.StartCoroutine(IE_ReturnQuestSelect());
		} break;
		
		case eQuestDetailState.QuestInfoPage:
		{
			// チュートリアルピース
			PN_TutorialManager.Instance.CheckMenuTutorial(eTutorialMenuType.QuestDetail);
			
			// IE_CheckRecoverPlayerLife sets forceStartQuest before sending the player to the shop
			// for orbs. Arriving here with the flag set clears it and jumps into the start check
			// without a button press.
			if(PN_Work.forceStartQuest)
			{
				PN_Work.forceStartQuest = false;
				SwitchState(eQuestDetailState.StartQuest);
			}
		} break;
		}
	}
	
    /// <summary>
    /// Dialog chain for starting with no AP. Each dialog is added to the play screen and polled
    /// every frame until its reference compares as null. PN_Network.errorActionType then tells
    /// which choice was made. Other2 on the first dialog leaves for MyFarm, and Other2 on the
    /// second dialog returns to the info page. Any other choice goes on to recovery: through the
    /// shop when orbs are 0 or less, or by a direct recovery request otherwise.
    /// </summary>
    IEnumerator IE_CheckRecoverPlayerLife()
    {
        // APを回復させるか確認する
		PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
        // The RecoverAP cost from PN_M_LapisConsumption is passed to the dialog as text.
        tErrorWindow.Initialize(-1127, string.Empty, string.Empty, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.RecoverAP).ToString());
        while(tErrorWindow != null){
            yield return null;
        }
		
		// AP回復画面へ移動
		if (PN_Network.errorActionType == eErrorActionType.Other2)
		{
            // Assigned before the state switch, since IE_ChangeScene returns at once while
            // mNextScene is still Non.
            mNextScene = PN_SceneManager.SCENE.MyFarm;
			SwitchState(eQuestDetailState.FadeOutForAnotherScene);
			yield break;
		}
		
		// もういちどAPを回復するか確認する
        tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
        tErrorWindow.Initialize(-1126, string.Empty, string.Empty, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.RecoverAP).ToString());
        while(tErrorWindow != null){
            yield return null;
        }
		
		// 戻る
        if (PN_Network.errorActionType == eErrorActionType.Other2)
        {
            SwitchState(eQuestDetailState.QuestInfoPage);
            yield break;
        }
		
		// 不味い
		if (PN_Player.playerOrb <= 0)
		{
			// 超やベー
	        tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
	        tErrorWindow.Initialize(-1128, string.Empty);
	        while(tErrorWindow != null){
	            yield return null;
	        }
			
			// 戻る
	        if (PN_Network.errorActionType == eErrorActionType.Other2)
	        {
	            SwitchState(eQuestDetailState.QuestInfoPage);
	            yield break;
	        }
			
			// 超やベーButton
			mNextScene = PN_SceneManager.SCENE.Shop;
			
			// The history record targets Campaign with the QuestDetail child scene. Together with
			// forceStartQuest, this makes QuestInfoPage start the quest as soon as it is entered
			// again.
			PN_SceneHistoryRecordData tRecordData = new PN_SceneHistoryRecordData();
			tRecordData.nextScene = PN_SceneManager.SCENE.Campaign;
			tRecordData.nextChildScene = eSceneHistoryChildScene.Campaign_QuestDetail;
			
			PN_Work.forceStartQuest = true;
			
			PN_SceneHistory.Instance.Record(tRecordData);
			
			SwitchState(eQuestDetailState.FadeOutForAnotherScene);
		}
		else
		{
            // Orbs are above 0, so the recovery is requested directly.
            mRoot.StartCoroutine(IE_NetRecoverPlayerLife());
		}
    }
    
    /// <summary>
    /// Sends the recovery request and waits for the network round trip. It goes back to
    /// QuestInfoPage whether or not the request succeeded, so the player presses start again and
    /// the AP check runs anew.
    /// </summary>
    IEnumerator IE_NetRecoverPlayerLife()
    {
        PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
        tAPI.RecoverAP(PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.RecoverAP));
        
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
        
        SwitchState(eQuestDetailState.QuestInfoPage);
    }
    
    /// <summary>
    /// Input is blocked while the start request is in flight. It is unblocked on both the failure
    /// and the success path below.
    /// </summary>
    IEnumerator IE_CheckStartQuest()
    {
        ZUIInputManager.abort = true;
        PN_NetTowerDefenseAPI tNetTowerDefenseAPI = new PN_NetTowerDefenseAPI();
        tNetTowerDefenseAPI.Start(PN_Player.selectedQuestId);
        
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
        // On failure, nothing on PN_Player is updated; input is unblocked and the screen goes back
        // to the info page.
        if (!PN_Network.isSuccess)
        {
            Debug.Log("Network Error:" + PN_Network.GetStatusCode());
            ZUIInputManager.abort = false;
            SwitchState(eQuestDetailState.QuestInfoPage);
            yield break;
        }
		// Stores the result id and the full tower defense data from the response on PN_Player.
		PN_Player.playerQuestResultId = tNetTowerDefenseAPI.towerDefenseData.player_quest_result_id;
        
		PN_Player.currentTowerDefenceData = tNetTowerDefenseAPI.towerDefenseData;
		
        // Computes when AP will be full again from the server-side values. The time is stored in
        // PlayerPrefs as the DateTime ToBinary value written as a decimal string, and
        // SendNotification is reset to 0. Save then writes both values at once.
        System.DateTime tTime = PN_CommonUtility.GetFullRecoverPlayerLifeTime(
        	(int)PN_Player.questEnergyLastUsedTime,
            PN_Player.serverPlayerLife,
            PN_Player.playerLifeGainTime,
            PN_Player.playerLifeMax);

		PlayerPrefs.SetString("FullRecoverTime", tTime.ToBinary().ToString());
		PlayerPrefs.SetInt("SendNotification", 0);
		PlayerPrefs.Save();	
        ZUIInputManager.abort = false;
		// Input is unblocked only here, just before the launch state blocks it again.
		SwitchState(eQuestDetailState.PlayQuestStartAnim);
    }
	
	/// <summary>
	/// The 0.2 s delay comes before the swap. OnLeaveState(MissionDetail) reverses all four
	/// changes.
	/// </summary>
	IEnumerator IE_MissionDetail()
	{
		yield return new WaitForSeconds(0.2f);
		mMissionWindow.Hide();
		mMissionDetail.Show();
		mPlayerDetailButton.SetActive(false);
		mEnemyDetailButton.SetActive(false);
	}

	/// <summary>
	/// Builds the screen in this order: a root view sized to the play screen, a loading character,
	/// both teams, the mission window and overlay, then the rest of the UI. The teams must come
	/// after mRoot because their views are added to it. The mission objects must exist before
	/// FadeIn, because IE_PlayMissionAnim and OnLeaveState use them.
	/// </summary>
	IEnumerator IE_Prepare()
	{
		ZUIScreen tScreen = PN_SceneManager.GetPlayScreen();
		mRoot = tScreen.AddView<ZUIView>("QuestDetail");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(tScreen.GetSize());
		
		// ローディング
        PN_UI_ShortLoadingCharacter tLoading = new PN_UI_ShortLoadingCharacter();
        // The loading indicator sits at depth -100 and stays until IE_SetupUI has finished.
        tLoading.Create(tScreen, -100);

        PN_P_QuestData tQuestData = PN_P_QuestData.hash[mQuestId];
		PrepareEnemyTeam(tQuestData);
		PreparePlayerTeam();
		
		mMissionWindow = new QD_MissionWindow(mQuestId, mRoot, OnClicked);
		mMissionDetail = new QD_MissionDetail(mRoot, mQuestId, OnClicked);
		
		// Waited on so the loading indicator, and the black blank screen inside IE_SetupUI, cover
		// the background while it loads.
		yield return PN_SceneManager.GetInstance().StartCoroutine(IE_SetupUI());
		tLoading.Destroy();
		
		SwitchState(eQuestDetailState.FadeIn);
		
		yield return null;
	}
	
	/// <summary>
	/// Adds a half-transparent reference image behind the screen at depth -100, sized to the play
	/// screen.
	/// </summary>
	void DebugShowBG()
	{
		ZUIImage tBG = mRoot.AddView<ZUIImage>("testBG");
		tBG.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/test_006", typeof(Texture2D)) as Texture2D);
		ZUIScreen tScreen = PN_SceneManager.GetPlayScreen();
		tBG.SetSize(tScreen.GetSize());
		tBG.SetAlpha(0.5f);
		tBG.SetDepth(-100);
	}
	
	/// <summary>
	/// Finds the first event of kind 1 in the playable mission, scanning waves and their events in
	/// order. It turns that event's slot number into a monster id from the quest's enemy deck
	/// table; slot 3, for example, returns monster3_id. A slot outside 1 to 8 leaves the default of
	/// 1. When no kind 1 event exists, the result is 0, which PrepareEnemyTeam treats as no middle
	/// boss.
	/// </summary>
	int GetFirstMiddleBossId(PN_P_QuestData tQuestData)
	{
		PN_P_MissionData tMissionData = tQuestData.GetPlayableMissionData();
		PN_P_WaveData[] tWaveList = tMissionData.GetWaveList();
		foreach (PN_P_WaveData tWaveData in tWaveList)
		{
			PN_P_WaveData.EventData[] tEventList = tWaveData.eventData;
	
			foreach (PN_P_WaveData.EventData tEventData in tEventList)
			{
				if (tEventData.kind == 1)
				{
					int tMonsterId = 1;	
					
					PN_M_QuestEnemyDeckTable tDeckData = PN_M_QuestEnemyDeckTable.hash[tQuestData.enemyDeckId];
					switch (tEventData.monsterId)
					{
					case 1: tMonsterId = tDeckData.monster1_id; break;
					case 2: tMonsterId = tDeckData.monster2_id; break;
					case 3: tMonsterId = tDeckData.monster3_id; break;
					case 4: tMonsterId = tDeckData.monster4_id; break;
					case 5: tMonsterId = tDeckData.monster5_id; break;
					case 6: tMonsterId = tDeckData.monster6_id; break;
					case 7: tMonsterId = tDeckData.monster7_id; break;
					case 8: tMonsterId = tDeckData.monster8_id; break;
					}

					return tMonsterId;			
				}
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Builds the enemy side: a boss or middle boss first, then one unit for each distinct monster
	/// id in the deck. All units start hidden and anchored left-center; IE_PlayMarchInAnim shows
	/// and moves them.
	/// </summary>
	void PrepareEnemyTeam(PN_P_QuestData tQuestData)
	{	
		// ボス
		PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
		tMonsterData.masterId = tQuestData.bossId;
		PN_P_QuestData.Deck[] deck = tQuestData.deck;
		// A boss counts only when its master data exists and boss_id is non-zero. Otherwise, the
		// first middle boss is tried.
		if (tMonsterData.master != null && tMonsterData.master.boss_id != 0)
		{
			mEnemyBoss = new PN_UI_UnitBoss();
			mEnemyBoss.Setup(mRoot, tMonsterData.sprite);
			mEnemyBoss.figureView.SetScale(tMonsterData.scale, tMonsterData.scale);
			mEnemyBoss.CreateShadow(96, 16, 6, 7);
		}
		else
		{
			int tMiddleBossId = GetFirstMiddleBossId(tQuestData);
			Debug.Log("tMiddleBossId" + tMiddleBossId);
			tMonsterData = new PN_P_MonsterData();
			tMonsterData.masterId = tMiddleBossId;
			if (tMonsterData.master != null && tMiddleBossId != 0)
			{
				mEnemyBoss = new PN_UI_UnitMonster();
				mEnemyBoss.Setup(mRoot, tMonsterData.sprite, true);
				mEnemyBoss.figureView.SetScale(tMonsterData.scale, tMonsterData.scale);
				// Shadow width follows the collision width: 1.2 at a collision width of 96, 2.4 at
				// 192.
				mEnemyBoss.CreateShadow(96, 16, 1.2f * (tMonsterData.collision.x / 96f), 1.2f);
				
				// Deck entries holding the middle boss's id are set to 0. The loops below then
				// look up id 0 instead of building the middle boss again as a regular monster.
				for (int j = 0; j < deck.Length; j++)
				{
					if (deck[j].monsterId == tMiddleBossId)
					{
						deck[j].monsterId = 0;
					}
				}
			}
		}
		
		// Shared placement for either boss type; the boss stays hidden until IE_PlayMarchInAnim.
		if (mEnemyBoss != null)
		{
			mEnemyBoss.root.AlignmentCenter();
			mEnemyBoss.root.AnchorLeftCenter();
			mEnemyBoss.root.SetDepth(600);
			mEnemyBoss.Hide();
		}
		
		//----------
		// モンスター
		//----------
		// 個別に読みこみ
		PN_SpriteDataPool.LoadEnemyUnitDeckData(deck);
		
		// まずリストに加えるのは種類数
		List<int> tDupulicatedIdList = new List<int>();
		// tColor decides the scale rule below. tDupulicatedIdList is still empty during this loop,
		// so every deck entry with master data is counted, repeats included. For example, a deck
		// of A, A, B counts 3.
		int tColor = 0;
		foreach (PN_P_QuestData.Deck _deck in deck)
		{
			tMonsterData = new PN_P_MonsterData();
			tMonsterData.masterId = _deck.monsterId;
			if (tMonsterData.master == null)
				continue;
				
			PN_P_MonsterData tOldMonsterData = new PN_P_MonsterData();
			tOldMonsterData.masterId = _deck.monsterId;
			if (tDupulicatedIdList.Contains(_deck.monsterId))
			{
				PN_Debug.Log("skip enemy deck monster.");
			}
			else
			{
				tColor++;
			}
		}
		
		// i counts only the units actually built. It sets their depth order, and through list
		// order, the position slot the animations use.
		int i = 0;
		foreach (PN_P_QuestData.Deck _deck in deck)
		{
			if (!PN_P_MonsterData.IsMonsterExsited(_deck.monsterId))
			{
				continue;
			}

			tMonsterData = new PN_P_MonsterData();
			tMonsterData.masterId = _deck.monsterId;
			
			if (tMonsterData.master == null)
				continue;
				
			PN_P_MonsterData tOldMonsterData = new PN_P_MonsterData();
			tOldMonsterData.masterId = _deck.monsterId;
			// Only the first entry for a given id produces a unit, because the id is added to the
			// list right after its unit is built.
			if (tDupulicatedIdList.Contains(_deck.monsterId))
			{
				PN_Debug.Log("skip enemy deck monster.");
			}
			else
			{
				PN_UI_UnitMonster tMonster = new PN_UI_UnitMonster();
				tMonster.Setup(mRoot, tOldMonsterData.sprite, true);
	            tMonster.root.AlignmentCenter();
	            tMonster.root.AnchorLeftCenter();
	            tMonster.CreateShadow(96, 16, 0.7f * (tOldMonsterData.collision.x / 96f), 0.7f);
				// Worked example: i = 2 and monsterSize 1 give 200 - 2 + 50 = 248. Each later unit
				// gets a depth one lower, and each size step adds 50.
				tMonster.root.SetDepth(200 - i * 1 + tOldMonsterData.monsterSize * 50);
	            tMonster.Hide();
	            
				float tSIZE = 1.0f;
				// With four or fewer counted entries the home figure scale is used; otherwise the
				// regular figure scale is used.
				if (tColor <= 4)
				{
					tSIZE = tMonsterData.GetHomeFigureScale();
				}
				else
				{
					tSIZE = tMonsterData.GetFigureScale();
				}
				
				tMonster.figureView.SetScale(tSIZE, tSIZE);
				
				mEnemyMonsters.Add(tMonster);
                i++;
				tDupulicatedIdList.Add(_deck.monsterId);
			}
		}
	}
	
	/// <summary>
	/// Builds the player side from the current fortress and deck. The fortress and each monster are
	/// anchored right-center, mirrored with a negative X scale, and hidden until the march-in.
	/// Unlike the enemy side, repeated monster ids each get their own unit.
	/// </summary>
	void PreparePlayerTeam()
	{
		PN_P_FortressData tFortressData = PN_P_FortressData.current;
		mPlayerFortress = new PN_UI_UnitFortress();
		mPlayerFortress.Setup(mRoot, tFortressData.sprite);
		mPlayerFortress.root.AlignmentCenter();
		mPlayerFortress.root.AnchorRightCenter();
		mPlayerFortress.root.SetDepth(600);
		mPlayerFortress.figureView.SetScale(-tFortressData.scale, tFortressData.scale, 1f);
		mPlayerFortress.CreateShadow(96, 16, tFortressData.collision.x / 96f * 1.5f, 2f);
		mPlayerFortress.Hide();
		
		PN_P_DeckData tDeckData = PN_P_DeckData.current;
		
		// まずリストに加えるのは種類数
		int tColor = 0;
		// Counts the deck ids found in PN_P_MonsterData.hash. The count feeds the same home-scale
		// rule as on the enemy side.
		foreach (int tMonsterId in tDeckData.monsterId)
		{
			if (!PN_P_MonsterData.hash.ContainsKey(tMonsterId))
			{
				continue;
			}
			tColor++;
		}
		
		int i = 0;
		foreach (int tMonsterId in tDeckData.monsterId)
		{
			if (!PN_P_MonsterData.hash.ContainsKey(tMonsterId))
			{
				continue;
			}
			PN_P_MonsterData tMonsterData = PN_P_MonsterData.hash[tMonsterId];
			PN_UI_UnitMonster tMonster = new PN_UI_UnitMonster();
			tMonster.Setup(mRoot, tMonsterData.sprite);
            tMonster.root.AlignmentCenter();
            tMonster.root.AnchorRightCenter();
            tMonster.CreateShadow(96, 16, 0.7f * (tMonsterData.collision.x / 96f), 0.7f);
			// Same depth formula as the enemies but based at 300; for example, i = 0 and
			// monsterSize 0 give 300.
			tMonster.root.SetDepth(300 - i * 1 + tMonsterData.monsterSize * 50);
			float tSIZE = 1.0f;
			if (tColor <= 4)
			{
				tSIZE = tMonsterData.GetHomeFigureScale();
			}
			else
			{
				tSIZE = tMonsterData.GetFigureScale();
			}
			tMonster.figureView.SetScale(-tSIZE, tSIZE);
            // Offsets the figure's Y by minus a quarter of the monster height; a height of 80
            // gives -20.
            tMonster.figureView.SetLocationY(-tMonsterData.height * 0.25f);
			tMonster.Hide();
			
			mPlayerMonsters.Add(tMonster);
            i++;
		}
	}
	
	/// <summary>
	/// Runs alongside the march-in. After 0.3 s, the mission window slide and the VS badge start;
	/// the window is made visible only when missions are unlocked. A particle view is added 0.15 s
	/// later, fed the mission particle prefab after another 0.15 s, and stopped 0.1 s after that.
	/// </summary>
	IEnumerator IE_PlayMissionAnim()
	{
		yield return new WaitForSeconds(0.3f);
		
		// ミッション
		if(PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.Mission))mMissionWindow.Show();
		mRoot.StartCoroutine(mMissionWindow.IE_PlayShowAnimation());
		mRoot.StartCoroutine(IE_VsShowAnimation());
		
		yield return new WaitForSeconds(0.15f);
		
		ZUIParticle tParticle = mRoot.AddView<ZUIParticle>();
		tParticle.AlignmentCenter();
		tParticle.AnchorCenter();
		
		yield return new WaitForSeconds(0.15f);
		
		GameObject tPrefab = Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/mission_particle", typeof(GameObject)) as GameObject;
		
		// サウンド再生
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Mission_Start);
		
		tParticle.SetParticleObject(tPrefab);
		yield return new WaitForSeconds(0.1f);
		tParticle.system.Stop();
	}

	/// <summary>
	/// Launch animation, about 1.1 s before the scene switch. It runs 0.1 s of VS hide, then a 0.3
	/// s pause, then 0.4 s of player monsters jumping into the fortress while enemies bounce. A
	/// last 0.3 s follows, while the boss, the enemies and the fortress rush to their final
	/// positions.
	/// </summary>
	IEnumerator IE_PlayQuestStartAnim()
	{
        // The AP consume animation is skipped during free-AP time and when the AP panel does not
        // exist.
        if (mAPAndBP != null && !PN_Player.IsFreeApTime())
        {
            mAPAndBP.PlayConsumeAnimation();
        }
        
		yield return mRoot.StartCoroutine(IE_VsHideAnimation());
		
		yield return new WaitForSeconds(0.3f);
		
		foreach(PN_UI_UnitMonster tMonster in mEnemyMonsters)
		{
			tMonster.Show();
			// Start and end are the same location, so the jump is an in-place bounce.
			mRoot.StartCoroutine(tMonster.IE_PlayJumpReverseMoveAnim(tMonster.root.location, tMonster.root.location, 0.4f));	// 反発
		}

		foreach(PN_UI_UnitMonster tMonster in mPlayerMonsters)
		{
			mRoot.StartCoroutine(tMonster.IE_PlayJumpMoveAnim(tMonster.root.location, mPlayerFortress.root.location, 0.4f));
		}
		
		yield return new WaitForSeconds(0.4f);
		
		// Hidden once the 0.4 s jump to the fortress has had time to finish.
		foreach (PN_UI_UnitMonster tMonster in mPlayerMonsters)
		{
			tMonster.Hide();
		}
		
		// ボスラッシュ
		if (mEnemyBoss != null) {
			mRoot.StartCoroutine(mEnemyBoss.IE_PlayMoveAnim(mEnemyBoss.root.location, new Vector2(900, BOSS_POS_Y), 0.6f));
		}
		
		int tIndex = 0;
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Start_Enmey_Move);
		foreach (PN_UI_UnitMonster tMonster in mEnemyMonsters)
		{
			// Enemies go back to their entry slots; monster 0, for example, returns to x 700.
			mRoot.StartCoroutine(tMonster.IE_PlayMoveAnim(tMonster.root.location, mEnemyStartPos[tIndex], 0.6f));
			tIndex++;
		}
		ADXAudioSource AudioSourceUnitdeployment = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Unit_deployment);
		
		if (AudioSourceUnitdeployment != null)
		{
			AudioSourceUnitdeployment.Stop();
			AudioSourceUnitdeployment = null;
		}

		// The fortress moves to x 800 over 0.6 s, and its sound starts fading 0.4 s in.
		mRoot.StartCoroutine(mPlayerFortress.IE_PlayMoveAnim(mPlayerFortress.root.location, new Vector2(800, FORTRESS_POS_Y), 0.6f));
		mRoot.StartCoroutine(IE_PlayFortressSE(0.4f));

		// シーンを切り替える
		yield return new WaitForSeconds(0.3f);
		// Moves on only if nothing changed the state during the animation, so a state set
		// meanwhile is not overwritten.
		if (mCurrentState == eQuestDetailState.PlayQuestStartAnim)
		{
			SwitchState(eQuestDetailState.FadeOutForGotoBattle);
		}
	}
	
	/// <summary>
	/// Plays the fortress start sound, then fades it out over 0.2 s after tFadeStartTime seconds.
	/// </summary>
	IEnumerator IE_PlayFortressSE(float tFadeStartTime)
	{
		ADXAudioSource tSource = PN_P_FortressData.PlaySuddenStart();
		yield return new WaitForSeconds(tFadeStartTime);
		PN_SoundADX.StopSEFade(tSource, 0.2f);
	}
	
	/// <summary>
	/// Entry animation. The boss and enemy monsters slide in from the right, and the fortress
	/// slides from x -1300 to -220 over 0.7 s. After 0.7 s, the player monsters jump over 0.3 s to
	/// their slots, starting 300 to the left of the fortress's current location. After another 0.3
	/// s (1.0 s in all), the state becomes QuestInfoPage, and only then do start and return
	/// respond.
	/// </summary>
	IEnumerator IE_PlayMarchInAnim()
	{
		if(mEnemyBoss != null)
		{
			mEnemyBoss.Show();
			mRoot.StartCoroutine(mEnemyBoss.IE_PlayMoveAnim(new Vector2(900, BOSS_POS_Y), new Vector2(300, BOSS_POS_Y), 0.7f));
		}
		
		int tIndex = 0;
		foreach (PN_UI_UnitMonster tMonster in mEnemyMonsters)
		{
			tMonster.Show();
			mRoot.StartCoroutine(tMonster.IE_PlayMoveAnim(mEnemyStartPos[tIndex], mEnemyEndPos[tIndex], 1f));
			tIndex++;
		}
		
		mPlayerFortress.Show();
		mRoot.StartCoroutine(mPlayerFortress.IE_PlayMoveAnim(new Vector2(-1300, FORTRESS_POS_Y), new Vector2(-220, FORTRESS_POS_Y), 0.7f));
		mRoot.StartCoroutine(IE_PlayFortressSE(0.5f));
		
		// Reset so the player monsters take mPlayerEndPos from slot 0.
		tIndex = 0;
		
		// 陣刻みの言い訳!
		yield return new WaitForSeconds(0.7f);
		
		foreach (PN_UI_UnitMonster tMonster in mPlayerMonsters)
		{
			tMonster.Show();
			// Read after the 0.7 s wait, when the fortress has reached about x -220, which gives a
			// start near x -520.
			Vector2 StartPos = mPlayerFortress.root.location;
			StartPos.x -= 300;
			mRoot.StartCoroutine(tMonster.IE_PlayJumpMoveAnim(StartPos, mPlayerEndPos[tIndex], 0.3f));
			tIndex++;
		}
		
		yield return new WaitForSeconds(0.3f);

		SwitchState(eQuestDetailState.QuestInfoPage);
	}
	
	IEnumerator IE_FadeIn()
	{
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeIn(mRoot, 0.2f));
	}
	
	/// <summary>
	/// Plain fill fade-out over 0.2 s, polled each frame; the fade view is destroyed afterwards.
	/// </summary>
	IEnumerator IE_FadeOut()
	{
		PN_FadeFill tFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.Out, 0.2f);
		while (tFade.IsPlaying()) { yield return null; }
		tFade.Destroy();
		tFade = null;
	}
	
	/// <summary>
	/// Same steps as IE_FadeOut but with the curtain fade, which the battle fade and the return to
	/// quest selection use.
	/// </summary>
	IEnumerator IE_SpecialFadeOut()
	{
		PN_FadeCurtain tFade = PN_FadeCurtain.CreateInstance(mRoot, PN_FadeCurtain.Type.Out, 0.2f);
		while (tFade.IsPlaying()) { yield return null; }
		tFade.Destroy();
		tFade = null;
	}
	
	/// <summary>
	/// Both are created in IE_Prepare. The window is shown by IE_PlayMissionAnim, and it swaps
	/// places with the overlay in the MissionDetail state.
	/// </summary>
	QD_MissionDetail mMissionDetail;
	QD_MissionWindow mMissionWindow;
	
	/// <summary>
	/// Fades out, destroys this screen's root, then wakes the quest selection view and tells the
	/// owner. No yield follows the destroy, so the remaining lines still run in this step. The
	/// fade-in runs on mParent because mRoot no longer exists.
	/// </summary>
	IEnumerator IE_ReturnQuestSelect()
	{
		yield return mRoot.StartCoroutine(IE_SpecialFadeOut());

		mRoot.DestroyImmediate();

		// 呼出元に破棄したことを教える
		mParent.SetActive(true);
		mOwner.ReturnQuestSelectFromQuestDetail();
		mParent.StartCoroutine(PN_UI_MenuUtility.IE_SpecialFadeIn(mParent, 0.2f));
	}

	PN_QuestSelect mOwner;
	/// <summary>
	/// Leaves the quest flow for mNextScene; with Non it returns without fading. Otherwise it fades
	/// out (curtain for battle, fill for other scenes), destroys this screen and the parent view,
	/// removes the scene controller and changes scene. No yield follows the destroys, so the scene
	/// change is still reached.
	/// </summary>
	protected System.Collections.IEnumerator IE_ChangeScene(bool tSpecialFadeOut)
	{
		if (mNextScene == PN_SceneManager.SCENE.Non)
		{
			yield break;
		}
		
		yield return mRoot.StartCoroutine(tSpecialFadeOut ? IE_SpecialFadeOut() : IE_FadeOut());
	
		mRoot.DestroyImmediate();
		mParent.DestroyImmediate();

		PN_Scene_02_Controller.RemoveScene();
		
		PN_SceneManager.ChangeScene(mNextScene);
	}

    /// <summary>
    /// Builds the static UI under a black full-screen blank at camera depth 60. The blank hides the
    /// work, including the asynchronous background load, and is destroyed as the last step. The
    /// battle background comes from the first wave of the playable mission.
    /// </summary>
    public System.Collections.IEnumerator IE_SetupUI()
    {
        ZUIScreen tPlayScreen = PN_SceneManager.GetPlayScreen();

        ZUIScreen tBlankScreen = tPlayScreen.AddView<ZUIScreen>();
        tBlankScreen.AlignmentCenter();
        tBlankScreen.AnchorCenter();
        tBlankScreen.SetSize(tPlayScreen.size);
        tBlankScreen.colorFill = true;
        tBlankScreen.SetBackgroundColor(0xFF000000);
        tBlankScreen.cameraDepth = 60;

        PN_P_QuestData tQuestData = PN_P_QuestData.hash[mQuestId];

        // APとBP
        mAPAndBP = new PN_UI_APAndBP();
        mAPAndBP.Create(mRoot, -10);	// APを消費するので、クエリ一覧へのコールバックは挟まない

        PN_UI_Money tMoney = new PN_UI_Money();
        tMoney.CreateCustom(mRoot, -10, null);
        mMoney = tMoney;

        PN_UI_Lapis tLapis = new PN_UI_Lapis();
        tLapis.Create(mRoot, -10, OnLapisShopDelegate);
        mLapis = tLapis;
        // BG
        ZUIView tBG = mRoot.AddView<ZUIView>("CommonBG");
        tBG.SetSize(mRoot.size);
        tBG.AlignmentCenter();
        tBG.AnchorCenter();
        
        PN_P_MissionData tMissionData = tQuestData.GetPlayableMissionData();
        PN_P_WaveData[] tWaveList = tMissionData.GetWaveList();
        int tBattleBackground = tWaveList[0].background;

        PN_BattleBackground tTDBG = new PN_BattleBackground();
        yield return PN_SceneManager.GetInstance().StartCoroutine(tTDBG.CreateAsync(tBG, 0.0f, tBattleBackground, 960.0f, 560.0f, 0.0f, 1.0f, false));
        // Unused assets are unloaded right after the background has loaded.
        PN_Resources.UnloadUnusedAssets();
        tTDBG.SetScaleAndLocation(0.67f, 0f, -180f);
        tBG.SetScale(1.1111112f, 1.0f);
        tBG.SetDepth(1000);
		
        // footer
        ZUIImage tFooterImage = mRoot.AddView<ZUIImage>("Footer");
        tFooterImage.AlignmentCenterBottom();
        tFooterImage.AnchorCenterBottom();
        tFooterImage.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail", "Footer", typeof(Texture2D)) as Texture2D);
        tFooterImage.SetScale(1.1111112f, 1.0f);
        tFooterImage.SetLocationY(26);
        tFooterImage.depth = -50;

        // Playボタン
        mPlayButton = mRoot.AddView<PN_Button>();
        // Depth is set again to -60 further down, and that later value is the one in effect.
        mPlayButton.depth = -200;
        mPlayButton.SetOnClickDelegate(OnClicked);
        mPlayButton.se = PN_SoundADX.OK;
        mPlayButton.name = "start";
        mPlayButton.SetTutorialThresold(eTutorialStatus.Start);

        mPlayButton.AlignmentRightBottom();
        mPlayButton.AnchorRightBottom();
        mPlayButton.SetLocation(0.0f, 0.0f);
        mPlayButton.SetIdentity("start");
        mPlayButton.SetScale(0.8f);
        mPlayButton.depth = -60;
        mPlayButton.SetSize(200, 128);
        
        // The button has no texture of its own. It is drawn by the sprite animation added below,
        // and its collider is enlarged.
        mPlayButton.SetTexture(null);
        mPlayButton.SetColliderScale(1.7f,2.3f);

        SsAnimation tPlayAnimation01 = PN_Resources.Load("Animation/UI/Start_Icon", "start_icon_normal_ssa", typeof(SsAnimation)) as SsAnimation;
        mPlayAnimation02 = PN_Resources.Load("Animation/UI/Start_Icon", "start_icon_push_ssa", typeof(SsAnimation)) as SsAnimation;
        // CreateSpriteView also assigns mSprite, which the next two lines and the
        // PlayQuestStartAnim state rely on.
        ZUIView tQuestImage = CreateSpriteView(mPlayButton, -2.0f, tPlayAnimation01, 0, false, false);
        tQuestImage.AlignmentCenter();
        tQuestImage.AnchorCenter();
        mSprite.PlayCount = 0;
        mSprite.Play();
		
		PN_Button tReturnButton = mRoot.AddView<PN_Button>("return");
        tReturnButton.depth = mRoot.GetDepth() ;
        tReturnButton.SetOnClickDelegate(OnClicked);
        tReturnButton.se = PN_SoundADX.Cancel;
        tReturnButton.AlignmentLeftBottom();
        tReturnButton.AnchorLeftBottom();
        tReturnButton.SetLocation(6.0f, -4.0f);
        tReturnButton.depth = -60;
        tReturnButton.SetIdentity("return");
        tReturnButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D);	// 戻るボタンが必要だよね
        tReturnButton.SetColliderScale(1.4f);
		
		SsAnimation tAnim = PN_Resources.Load("Animation/UI/VS", "vs_anime_ssa", typeof(SsAnimation)) as SsAnimation;
		mVsImage = mRoot.AddView<ZUIView>("VsIcon");
		mVsImage.SetLocationY(-40);
		mVsImage.AlignmentCenter();
		mVsImage.AnchorCenter();
		mVsImage.SetDepth(-20);
		mVsImage.alpha = 0;
		// The VS badge starts inactive and transparent; IE_VsShowAnimation activates it and fades
		// it in.
		mVsImage.SetActive(false);
		
		PN_CommonUI.AddSprite(mVsImage, tAnim, 0);
		
		// Both detail buttons are created inactive; the PlayMarchInAnim state activates their
		// containers.
		SetupPlayerDetailButton();
		SetupEnemyDetailButton();
		
        //ステージ名表示
        mRoot.StartCoroutine(IE_UpdateUI());
        
        ZUIImage tPlayerNameBack = mRoot.AddView<ZUIImage>("Stage Name Back");
        tPlayerNameBack.AlignmentLeftTop();
        tPlayerNameBack.AnchorLeftTop();
        tPlayerNameBack.SetLocation(20.0f,15.0f);
        tPlayerNameBack.SetDepth(0);
        tPlayerNameBack.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Value_Base", typeof(Texture2D)) as Texture2D);
        tPlayerNameBack.SetBorder(14,14,0,0);
        tPlayerNameBack.SetSize(182,32);
        tPlayerNameBack.SetSize(400,44);

        ZUILabel tPlayerNameLabel = tPlayerNameBack.AddView<ZUILabel>("Stage Name");
        tPlayerNameLabel.AlignmentLeftCenter();
        tPlayerNameLabel.AnchorLeftCenter();
        tPlayerNameLabel.SetLocation(30.0f, 3.0f);
        tPlayerNameLabel.SetFontSize(24.0f);
        tPlayerNameLabel.SetColor(0xFFFFFEE7);
        tPlayerNameLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tPlayerNameLabel.SetShadowScale(2, 2);
        tPlayerNameLabel.SetEffectColor(0xFF390B00);
        tPlayerNameLabel.SetDepth(-5);
        
        // The stage number shown is the 1-based position of the current stage in its area's list.
        // If the stage is not found, the count ends at the list size.
        PN_P_StageData tCurrentStageData = PN_P_StageData.hash[PN_Player.currentStageNo];
        
        PN_P_AreaData tAreaData = PN_P_AreaData.hash[PN_Player.currentAreaNo];
        List<PN_P_StageData> tStageDataList = tAreaData.GetStageListData();
        int tStageCount = 0;

        foreach(PN_P_StageData tFindStageData in tStageDataList)
        {
            tStageCount++;
            if(tFindStageData.masterId == tCurrentStageData.masterId){
                break;
            }
        }
        
        // Example: area 3, current stage second in the list, quest index 4 and name Forest give
        // 3-2-4:Forest. Line breaks, real or written as ¥n, are removed so the name stays on one
        // line.
        tPlayerNameLabel.SetText( PN_Player.currentAreaNo + "-" + tStageCount.ToString() + "-" + tQuestData.index + ":" + tQuestData.name.Replace("\n","").Replace("¥n",""));

        // ローディングブランクで隠してたけど、たかいたかい
        tBlankScreen.DestroyImmediate();
    }
    
    /// <summary>
    /// Replaces any existing child named SpriteView with a new one that carries an SsSprite for
    /// tAnimation. The sprite is paused and does not play at start, and it is stored in mSprite.
    /// Because of that side effect, only the most recent sprite view made this way can be reached
    /// through mSprite.
    /// </summary>
    private ZUIView CreateSpriteView(ZUIView tParent, float tDepth, SsAnimation tAnimation, int tRepeat, bool tHFlip, bool tVFlip)
    {
        ZUIView tView = tParent.FindView("SpriteView");
        if (tView)
        {
            tView.DestroyImmediate();
            tView = null;
        }
        tView = tParent.AddView<ZUIView>("SpriteView");
        tView.identity = "SpriteView";
        mSprite = tView.gameObject.AddComponent<SsSprite>();
        mSprite.Animation = null;
        mSprite.Animation = tAnimation;
        mSprite.PlayAtStart = false;
        mSprite.PlayCount = tRepeat;
        mSprite.hFlip = tHFlip;
        mSprite.vFlip = tVFlip;
        mSprite.Rotation.Set(0, 180, 0);
        mSprite.Pause();
        tView.SetDepth(tDepth);
        return tView;
    }
    
    /// <summary>
    /// Ignored during fades. Otherwise, tId is cast to a scene and the screen fades out to it.
    /// </summary>
    void OnMoneyShopDelegate(int tId)
    {
        if (!isButtonEnabled) return;

        mNextScene = (PN_SceneManager.SCENE)tId;
        SwitchState(eQuestDetailState.FadeOutForAnotherScene);
    }

    /// <summary>
    /// Builds the player detail button under a bottom-left container. The container, not the
    /// button, is stored in mPlayerDetailButton, and state changes toggle visibility through it.
    /// </summary>
    void SetupPlayerDetailButton()
    {
		ZUIView tRoot = mRoot.AddView<ZUIView>("playerDetail");
		tRoot.AlignmentLeftBottom();
		tRoot.AnchorLeftBottom();
		tRoot.SetLocation(353, -120);
		tRoot.SetActive(false);
		
		PN_Button tButton = tRoot.AddView<PN_Button>("button");
		tButton.depth = 0;
		tButton.SetOnClickDelegate(OnClicked);
		tButton.se = PN_SoundADX.OK;
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetIdentity("playerDetail");
        tButton.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/btn_general", typeof(Texture2D)) as Texture2D);
        tButton.SetSize(200, 65);
        tButton.SetBorder(50, 50, 2, 2);
		tButton.SetActive(false);
		
			ZUIImage tBg = tButton.AddView<ZUIImage>("bg");
	        tBg.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/text_01", typeof(Texture2D)) as Texture2D);
	        tBg.SetSize(124, 30);
	        tBg.AlignmentCenter();
	        tBg.AnchorCenter();
	        tBg.SetDepth(-1);
		
        mPlayerDetailButton = tRoot;
		mPlayerDetailButton.SetActive(false);
    }
	
    /// <summary>
    /// Mirrors SetupPlayerDetailButton at the bottom-right, with its own identity and label
    /// texture.
    /// </summary>
    void SetupEnemyDetailButton()
	{
		ZUIView tRoot = mRoot.AddView<ZUIView>("enemyDetail");
		tRoot.AlignmentRightBottom();
		tRoot.AnchorRightBottom();
		tRoot.SetLocation(-353, -120);
		tRoot.SetActive(false);
		
		PN_Button tButton = tRoot.AddView<PN_Button>("button");
		tButton.depth = 0;
		tButton.SetOnClickDelegate(OnClicked);
		tButton.se = PN_SoundADX.OK;
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetIdentity("enemyDetail");
        tButton.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/btn_general", typeof(Texture2D)) as Texture2D);
        tButton.SetSize(200, 65);
        tButton.SetBorder(50, 50, 2, 2);
		tButton.SetActive(false);
		
			ZUIImage tBg = tButton.AddView<ZUIImage>("bg");
	        tBg.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/text_02", typeof(Texture2D)) as Texture2D);
	        tBg.SetSize(148, 30);
	        tBg.AlignmentCenter();
	        tBg.AnchorCenter();
	        tBg.SetDepth(-1);
		
        mEnemyDetailButton = tRoot;
		mEnemyDetailButton.SetActive(false);
    }
	
	/// <summary>
	/// Activates the VS badge and plays two chained motions. Anim scales from 3 to 0.8 while fading
	/// in over 0.2 s, and its next field hands over to Anim2, which settles the scale at 1.0 over
	/// 0.08 s. The coroutine waits only 0.15 s, so callers do not wait for the full 0.28 s.
	/// </summary>
	IEnumerator IE_VsShowAnimation()
	{
		mVsImage.SetActive(true);
		ZUITransition tTransition = mVsImage.transition;
	
	    ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        ZUIMotion tMotion2 = ScriptableObject.CreateInstance<ZUIMotion>();
	    tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
	    tMotion.duration = 0.2f;
	    tMotion.scale.enabled = true;
		tMotion.scale.start = new Vector2(3, 3);
		tMotion.scale.end = new Vector2(0.8f, 0.8f);
	    tMotion.scale.curve = ZUICurve.EaseOut;
	    tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
	    tMotion.alpha.enabled = true;
	    tMotion.alpha.start = 0.0f;
	    tMotion.alpha.end = 1.0f;
	    tMotion.alpha.curve = ZUICurve.Linear;
	    tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
	    tMotion.name = "Anim";
	    tMotion.next = "Anim2";
	    
	    tMotion2 = ScriptableObject.CreateInstance<ZUIMotion>();
	    tMotion2.duration = 0.08f;
	    tMotion2.scale.enabled = true;
		tMotion2.scale.start = new Vector2(0.8f, 0.8f);
		tMotion2.scale.end = new Vector2(1.0f, 1.0f);
	    tMotion2.scale.curve = ZUICurve.EaseOut;
	    tMotion2.scale.place = ZUIPlace.AbsoluteAndReplace;
	    tMotion2.name = "Anim2";
        
        tTransition.Add("Anim", tMotion);
        tTransition.Add("Anim2", tMotion2);
        tTransition.Play("Anim");
		
		yield return new WaitForSeconds(0.15f);
	}
	
	/// <summary>
	/// Shrinks the badge to 0 and fades it out over 0.2 s. It returns after 0.1 s, so the launch
	/// animation goes on while the badge is still disappearing.
	/// </summary>
	IEnumerator IE_VsHideAnimation()
	{
	    ZUITransition tTransition = mVsImage.transition;
	    ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
	    tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
	    tMotion.duration = 0.2f;
	    tMotion.scale.enabled = true;
		tMotion.scale.start = new Vector2(1, 1);
		tMotion.scale.end = new Vector2(0, 0);
	    tMotion.scale.curve = ZUICurve.EaseOut;
	    tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
	    tMotion.alpha.enabled = true;
	    tMotion.alpha.start = 1.0f;
	    tMotion.alpha.end = 0.0f;
	    tMotion.alpha.curve = ZUICurve.Linear;
	    tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
	    tTransition.Play(tMotion);
		
		yield return new WaitForSeconds(0.1f);
	}
	
	/// <summary>
	/// Never ends by itself; it stops when mRoot is destroyed. mAPAndBP is used without a null
	/// check, which holds because IE_SetupUI creates it before starting this loop.
	/// </summary>
	IEnumerator IE_UpdateUI()
    {
        while (true){
			mAPAndBP.UpdateView(true);
			
            if (mLapis != null) mLapis.UpdateLapis();
            if (mMoney != null) mMoney.UpdateMoney();
            yield return null;
        }
    }

    /// <summary>
    /// Lapis panel callback, ignored during fades. It records a scene history entry that points
    /// back to Campaign with the QuestDetail child scene, and mNextScene ends as the scene cast
    /// from tId.
    /// </summary>
    public void OnLapisShopDelegate(int tId)
    {
        if (!isButtonEnabled) return;

        mNextScene = PN_SceneManager.SCENE.Shop;

        PN_SceneHistoryRecordData tRecordData = new PN_SceneHistoryRecordData();
        tRecordData.nextScene = PN_SceneManager.SCENE.Campaign;
        tRecordData.nextChildScene = eSceneHistoryChildScene.Campaign_QuestDetail;
        PN_SceneHistory.Instance.Record(tRecordData);
		
        mNextScene = (PN_SceneManager.SCENE)tId;
		SwitchState(eQuestDetailState.FadeOutForAnotherScene);
    }

    /// <summary>
    /// Shared handler for every button on the screen, matched by identity. Only clicks in the
    /// Always state are handled, and nothing passes while isButtonEnabled is false.
    /// </summary>
    protected virtual void OnClicked(ZUIPointer p)
    {
        if(p.state != (int)ZUIClickType.Always) return;
        if (!isButtonEnabled) return;

        switch(p.identity)
        {
		case "start":
			// Start works only once the march-in has reached QuestInfoPage, so a second press
			// during the start check is ignored.
			if (mCurrentState == eQuestDetailState.QuestInfoPage)
			{
				SwitchState(eQuestDetailState.StartQuest);
			}
			break;
		
		case "return":
			if (mCurrentState == eQuestDetailState.QuestInfoPage)
			{
	            // Enemy sprite data loaded in PrepareEnemyTeam is released before returning.
	            PN_SpriteDataPool.ClearEnemySpriteData();
				SwitchState(eQuestDetailState.FadeOutForReturn);
			}
			break;
		
		// Sent by the invisible full-screen button of the mission detail overlay. The switch runs
		// OnLeaveState(MissionDetail), which restores the window.
		case "backQuestInfo":
			SwitchState(eQuestDetailState.QuestInfoPage);
			break;
		}
    }
	
	/// <summary>
	/// One mission card in the detail overlay. tIndex picks the mission from the selected quest's
	/// missionIdList and each texture from the three-entry path arrays, so it must be 0, 1 or 2.
	/// The quest is looked up by PN_Player.selectedQuestId.
	/// </summary>
	public class QD_MissionDetailPanel
	{		
		const float TREASURE_ICON_DISTANCE = 60f;
		const float EFFECT_DURATION_TIME = 0.5f;
		
		public ZUIView root
		{
			get { return mRoot; }
		}
		
		/// <summary>
		/// Holds the title icon first, then one icon per treasure.
		/// </summary>
		public List<ZUIImage> iconList
		{
			get { return mIconList; }
		}
		
		ZUIView mRoot;

		string[] mBgOffPath = {
			"Textures/_Scene_02_Campaign/QuestDetail/base1_off",
			"Textures/_Scene_02_Campaign/QuestDetail/base2_off",
			"Textures/_Scene_02_Campaign/QuestDetail/base3_off",
		};
		
		string[] mBgOnPath = {
			"Textures/_Scene_02_Campaign/QuestDetail/base1_on",
			"Textures/_Scene_02_Campaign/QuestDetail/base2_on",
			"Textures/_Scene_02_Campaign/QuestDetail/base3_on",
		};
		
		string[] mMissionTitlePath = {
			"Textures/_Scene_02_Campaign/QuestDetail/mission_01",
			"Textures/_Scene_02_Campaign/QuestDetail/mission_02",
			"Textures/_Scene_02_Campaign/QuestDetail/mission_03",
		};

		string[] mMissionInfoBGPath = {
			"Textures/_Scene_02_Campaign/QuestDetail/mission01_infobase",
			"Textures/_Scene_02_Campaign/QuestDetail/mission02_infobase",
			"Textures/_Scene_02_Campaign/QuestDetail/mission03_infobase",
		};
		
		string[] mMissionIconPath = {
			"Textures/_Scene_02_Campaign/QuestDetail/mark_mission1_L",
			"Textures/_Scene_02_Campaign/QuestDetail/mark_mission2_L",
			"Textures/_Scene_02_Campaign/QuestDetail/mark_mission3_L",
		};
		
		List<ZUIImage> mIconList = new List<ZUIImage>();
		
		public QD_MissionDetailPanel(int tQuestId, int tIndex, bool tSelected, ZUIView tRoot)
		{
			PN_P_QuestData tQuestData = PN_P_QuestData.hash[PN_Player.selectedQuestId];
			int tSelectedMissionId = tQuestData.missionIdList[tIndex];
			PN_P_MissionData tMissionData = PN_P_MissionData.hash[tSelectedMissionId];
			
			mRoot = tRoot.AddView<ZUIView>("MissionDetail");
			mRoot.AlignmentCenter();
			mRoot.AnchorCenter();
			
			ZUIImage tBG = mRoot.AddView<ZUIImage>("BG");
			tBG.SetTexture(PN_Resources.Load(mBgOffPath[tIndex], typeof(Texture2D)) as Texture2D);
			tBG.SetSize(308, 368);
			tBG.AlignmentCenter();
			tBG.AnchorCenter();
			tBG.SetDepth(-29);
			
			// Only the card for the playable mission gets the pulsing glow.
			if (tSelected)
			{
				SetupBGEffect(tIndex);
			}
			
			ZUIImage tMissionTitle = mRoot.AddView<ZUIImage>("MissionTitle");
			tMissionTitle.SetTexture(PN_Resources.Load(mMissionTitlePath[tIndex], typeof(Texture2D)) as Texture2D);
			tMissionTitle.SetSize(180, 38);
			tMissionTitle.SetLocationY(-123.4234f);
			tMissionTitle.AlignmentCenter();
			tMissionTitle.AnchorCenter();
			tMissionTitle.SetDepth(-300);
			
			ZUIImage tInfoBG = mRoot.AddView<ZUIImage>("InfoBG");
			tInfoBG.SetTexture(PN_Resources.Load(mMissionInfoBGPath[tIndex], typeof(Texture2D)) as Texture2D);
			tInfoBG.SetSize(270, 73);
			tInfoBG.SetLocationY(-60.54779f);
			tInfoBG.AlignmentCenter();
			tInfoBG.AnchorCenter();
			tInfoBG.SetDepth(-320);
			tInfoBG.SetBorder(20, 20, 20, 20);
			
				// Transparent help button stretched over the whole description box, using a
				// placeholder texture.
				PN_UI_HelpButton tInfoButton = tInfoBG.AddView<PN_UI_HelpButton>("pn_button");
				tInfoButton.AlignmentCenter();
				tInfoButton.AnchorCenter();
                tInfoButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
				tInfoButton.depth = -100;
				tInfoButton.SetLocation(0, 0);
				tInfoButton.SetSize(tInfoBG.size);
				tInfoButton.name = "Mission";
			
			ZUILabel tInfoLabel = mRoot.AddView<ZUILabel>();
			tInfoLabel.AlignmentCenter();
			tInfoLabel.AnchorCenter();
			tInfoLabel.SetLocationY(-60.54779f);
			tInfoLabel.SetFontSize(20);
			tInfoLabel.SetText(tMissionData.description);
			tInfoLabel.SetLineWidth(240);
			tInfoLabel.SetColor(0xFFFFFFFF);
			tInfoLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
			tInfoLabel.SetEffectColor(0x00000000);
			tInfoLabel.SetDepth(-321);
			
			ZUIImage tTitleIcon = mRoot.AddView<ZUIImage>("MissionIcon");
			tTitleIcon.SetTexture(PN_Resources.Load(mMissionIconPath[tIndex], typeof(Texture2D)) as Texture2D);
			tTitleIcon.SetSize(112, 136);
			tTitleIcon.SetLocationY(48.17267f);
			tTitleIcon.AlignmentCenter();
			tTitleIcon.AnchorCenter();
			tTitleIcon.SetDepth(-320);
			
			mIconList.Add(tTitleIcon);
			
			// リワード付きミッションはタイトルを１つにしたいので共通化
			PrepareTreasure(tMissionData);
		}
		
		/// <summary>
		/// Lays out reward icons centred on the card at Y 138. With three rewards tLeft is -60, so
		/// the icons land at -60, 0 and 60. A single reward lands at 0, and no rewards adds
		/// nothing.
		/// </summary>
		void PrepareTreasure(PN_P_MissionData tMissionData)
		{
			List<PN_M_QuestRewardTable> tTreasureList = tMissionData.GetMissionReward();
			
			int tTreasureCount = tTreasureList.Count;
			if (tTreasureCount == 0)
			{
				return;
			}
			
			float tLeft = -(tTreasureCount - 1) * TREASURE_ICON_DISTANCE / 2;
			
			for (int i = 0; i < tTreasureCount; i++)
			{										
				int tItemId = PN_Reward.GetRewardIconId(tTreasureList[i]);
				Texture2D tTexture = PN_Reward.GetRewardIconTexture(tItemId,tTreasureList[i].resource_content);
				
				ZUIImage tIconRoot = mRoot.AddView<ZUIImage>("treasureIcon_" + i);
                tIconRoot.SetTexture(tTexture);
				tIconRoot.SetScale(0.4f);
				tIconRoot.AlignmentCenter();
				tIconRoot.AnchorCenter();
				tIconRoot.SetDepth(-330);
				tIconRoot.SetLocationX(tLeft + TREASURE_ICON_DISTANCE * i);
				tIconRoot.SetLocationY(138);
				
				mIconList.Add(tIconRoot);
			}
		}	
		
		/// <summary>
		/// Glow layer over the card background. FadeIn takes opacity from 0 to 1 and FadeOut from 1
		/// to 0, 0.5 s each. Each names the other as next, so the transition keeps alternating.
		/// </summary>
		void SetupBGEffect(int tIndex)
		{
			ZUIImage tBGEffect = mRoot.AddView<ZUIImage>("BGEffect");
			tBGEffect.SetTexture(PN_Resources.Load(mBgOnPath[tIndex], typeof(Texture2D)) as Texture2D);
			tBGEffect.SetSize(314, 374);
			tBGEffect.AlignmentCenter();
			tBGEffect.AnchorCenter();
			tBGEffect.SetDepth(-30);
			
			ZUITransition tTransition = tBGEffect.transition;
			
			ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.duration = EFFECT_DURATION_TIME;
			tMotion.alpha.enabled = true;
			tMotion.alpha.start = 0;
			tMotion.alpha.end = 1;
			tMotion.alpha.curve = ZUICurve.Linear;
			tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
			tMotion.next = "FadeOut";
			tTransition.Play("FadeIn" , tMotion);
			
			tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.duration = EFFECT_DURATION_TIME;
			tMotion.alpha.enabled = true;
			tMotion.alpha.start = 1;
			tMotion.alpha.end = 0;
			tMotion.alpha.curve = ZUICurve.Linear;
			tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
			tMotion.next = "FadeIn";
			tTransition.Play("FadeOut" , tMotion);
		}
	}
	
	/// <summary>
	/// Full-screen overlay with a dimmed band and one card per reachable mission. A transparent
	/// full-screen button with identity backQuestInfo closes it through OnClicked. The overlay is
	/// created hidden.
	/// </summary>
	public class QD_MissionDetail
	{
		ZUIView mRoot;
		const float PANEL_OFFSET = 318f;
		List<QD_MissionDetailPanel> mMissionDetailPanel = new List<QD_MissionDetailPanel>();
		
		public ZUIView root
		{
			get { return mRoot; }
		}
		
		public QD_MissionDetail(ZUIView tRoot, int tQuestId, ZUIInteraction.OnClickDelegate tOnClicked)
		{
			mRoot = tRoot.AddView<ZUIView>("MissionDetailRoot");
			mRoot.AlignmentCenter();
			mRoot.AnchorCenter();
			mRoot.SetLocationY(-30);
			
			ZUIImage tBGPanel = mRoot.AddView<ZUIImage>("bgPanel");
			ZUIScreen tScreen = PN_SceneManager.GetPlayScreen();
			Vector2 tSize = tScreen.GetSize();
			tSize.y = 380;
			tBGPanel.SetSize(tSize);
			tBGPanel.AlignmentCenter();
			tBGPanel.AnchorCenter();
			tBGPanel.SetColor(0x44000000);
			tBGPanel.SetDepth(20);
			
			PN_Button tButton = mRoot.AddView<PN_Button>("tButton");
	        tButton.depth = -10;
	        tButton.SetOnClickDelegate(tOnClicked);
	        tButton.se = PN_SoundADX.OK;
	        tButton.SetSize(tScreen.GetSize());
	        tButton.AlignmentCenter();
	        tButton.AnchorCenter();
	        tButton.SetAlpha(0.0f);
	        tButton.SetIdentity("backQuestInfo");
			
			SetupMissionDetailPanel(tQuestId);
			
			Hide();
		}
		
		void SetupMissionDetailPanel(int tQuestId)
		{
			// 選択されたクエストの情報
			PN_P_QuestData tQuestData = PN_P_QuestData.hash[PN_Player.selectedQuestId];
			
			// 前クエストクリア済みで生成
			int tNextMissionIndex = 0;
			// Counts cleared missions from the start of the list and stops at the first one not
			// cleared. Ids missing from the hash are skipped without stopping the count.
			for(int i = 0; i < tQuestData.missionIdList.Length; i++)
			{
				if (!PN_P_MissionData.hash.ContainsKey(tQuestData.missionIdList[i]))
				{
					continue;
				}
				
				PN_P_MissionData tMissionData = PN_P_MissionData.hash[tQuestData.missionIdList[i]];
				if (tMissionData.clearFlag)
				{
					tNextMissionIndex++;
				}
				else
				{
					break;
				}
			}

			int tPlayableIndex = tQuestData.GetPlayableMissionDataIndex();
			
			// Shows the cleared missions plus the next one, capped at three; for example, one
			// cleared mission gives two cards. The index passed is the number of cards built so
			// far, which equals i here.
			for(int i = 0; i <  Mathf.Min(tNextMissionIndex + 1, 3); i++)
			{
				QD_MissionDetailPanel tPanel = new QD_MissionDetailPanel(tQuestId, mMissionDetailPanel.Count, i == tPlayableIndex, mRoot);
				tPanel.root.SetLocationX(PANEL_OFFSET * mMissionDetailPanel.Count);
				mMissionDetailPanel.Add(tPanel);
			}
			
			// Centres the row: with three cards tLeft is 318, so the cards sit at -318, 0 and 318
			// relative to the root's X.
			float tLeft = (mMissionDetailPanel.Count - 1) * PANEL_OFFSET / 2;
			
			int tCount = 0;
			foreach(QD_MissionDetailPanel tPanel in mMissionDetailPanel)
			{
				tPanel.root.SetLocationX(mRoot.GetLocation().x - tLeft + PANEL_OFFSET * tCount);
				tCount++;
			}
		}
		
		public void Hide()
		{
			mRoot.SetActive(false);
		}

		public void Show()
		{
			mRoot.SetActive(true);
		}
	}
	
	/// <summary>
	/// Bottom-center mission window, with a background texture chosen by the number of cleared
	/// missions. When some missions are still open, it also shows the playable mission's title and
	/// description, one badge per cleared mission, and up to two reward icons. It starts hidden.
	/// </summary>
	public class QD_MissionWindow
	{
		ZUIImage mRoot;
		string MissionText = "ミッション";
		string ClearText = "達成条件";
		
		public QD_MissionWindow(int tQuestId, ZUIView tRoot, ZUIInteraction.OnClickDelegate tOnClicked)
		{
			// ミッションウィンドウの値決め
			PN_P_QuestData tQuestData = PN_P_QuestData.hash[PN_Player.selectedQuestId];
			PN_P_MissionData tMissionData = tQuestData.GetPlayableMissionData();
			int maxClear = tQuestData.getClearMission();
			int pMission = tQuestData.GetPlayableMissionDataIndex();
			
			mRoot = tRoot.AddView<ZUIImage>("MissionWindowBG");
			mRoot.depth = -10;
			mRoot.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail", "mission_" + tQuestData.getClearMission(), typeof(Texture2D)) as Texture2D);
			mRoot.AlignmentCenterBottom();
			mRoot.AnchorCenterBottom();
			mRoot.SetLocationY(-6.6f);
			mRoot.SetDepth(-100);
			mRoot.SetIdentity("mission");
			
            // With every mission cleared, only the background is shown.
            if (tQuestData.MissionMax != maxClear)
            {
				// 新規追加
				ZUILabel tMissionLabel = mRoot.AddView<ZUILabel>("MissionLabel");
				tMissionLabel.AlignmentLeftTop();
				tMissionLabel.AnchorLeftTop();
				tMissionLabel.SetLocation(16.0f, 60);
				tMissionLabel.SetFontSize(26);
				tMissionLabel.SetDepth(-1);
				tMissionLabel.SetColor(0xFFFFFEE7);
				tMissionLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
				tMissionLabel.SetEffectColor(0xFF390B00);
				// Example: playable index 1 gives ミッション2達成条件.
				tMissionLabel.SetText(MissionText + (pMission + 1) + ClearText);
				
				ZUIFont tFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
				
				// ミッション内容
				ZUILabel tDescriptionLabel = mRoot.AddView<ZUILabel>("DescriptionLabel");
				tDescriptionLabel.AlignmentLeftTop();
				tDescriptionLabel.AnchorLeftTop();
				tDescriptionLabel.SetFontSize(21);
				tDescriptionLabel.SetText(tMissionData.description);
				tDescriptionLabel.SetLineWidth(340);
				tDescriptionLabel.SetLocation(23.0f, 112);
				tDescriptionLabel.SetColor(0xFFFFFEE7);
				tDescriptionLabel.SetLineSpace(4.0f);
				tDescriptionLabel.SetFont(tFont);
				tDescriptionLabel.SetDepth(-1);
				
				// 上記のヘルプボタン
				PN_UI_HelpButton tInfoButton = PN_UI_HelpButton.CreateHelpButton(tDescriptionLabel, "Mission");
				tInfoButton.SetColliderPadding(20, 10, 50, 50);
				
	            // 残り回数によらない、常にクリアしたミッションのみ表示するようだ
	            List<ZUIImage> tIconList = new List<ZUIImage>();
	            // Badges sit 43 apart starting at -43; two cleared missions, for example, put them
	            // at -43 and 0. Each badge's help text names the mission and gives its
	            // description.
	            for (int i=0; i<maxClear; ++i)
				{
					ZUIImage tMissionIcon = mRoot.AddView<ZUIImage>("missionIcon" + i);
					tMissionIcon.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail", "mark_mission" + (i+1) + "_S", typeof(Texture2D)) as Texture2D);
					tMissionIcon.SetLocation(-43.0f+(43 * i),10);
					tMissionIcon.AlignmentCenterTop();
					tMissionIcon.AnchorCenterTop();
					tMissionIcon.SetDepth(-20);
					
					// 常に表示しているので、下のアイコンもここで宣言しておく
					tIconList.Add(tMissionIcon);

					PN_UI_HelpButton tHelpButton = PN_UI_HelpButton.CreateHelpButton(tMissionIcon, "Mission_Badge");
                    tHelpButton.AddChangeWord("[Mission_Number]","ミッション" + (i+1));
                    tHelpButton.AddChangeWord("[Mission_Detail]", tQuestData.GetClearedMissionList()[i].description);
				}
				
				ZUIImage tRewardLabelImg = mRoot.AddView<ZUIImage>("RewardLabelImg");
				tRewardLabelImg.AlignmentRightTop();
				tRewardLabelImg.AnchorRightTop();
				tRewardLabelImg.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail", "reward_label", typeof(Texture2D)) as Texture2D);
				
				tRewardLabelImg.SetLocation(-36f,55);
				
				// リワード
				List<PN_M_QuestRewardTable> tRewardList = tMissionData.GetMissionReward();
				// Shows at most two rewards, at x -98 and then -14. A single reward is placed at
				// -56 instead.
				int tRewardCount = tRewardList.Count > 2 ? 2 : tRewardList.Count;
				for(int i = 0; i < tRewardCount; i++)
				{
					PN_M_QuestRewardTable tReward = tRewardList[i];
					float tXPos = -98 + 84 * i;
					if (tRewardList.Count == 1)
					{
						tXPos =- 56f;
					}
					MakeRewardIcon(tReward, tXPos);
				}
			}
			
			Hide();
		}
		
		/// <summary>
		/// Adds a framed reward icon anchored to the window's top right at the given X. Its help
		/// button replaces [Reward] in the help text with the item name.
		/// </summary>
		public void MakeRewardIcon(PN_M_QuestRewardTable tReward, float tPositionX)
		{
			// アイテム系のアイコン作成
			int tItemId = PN_Reward.GetRewardIconId(tReward);
            int tItemCount = tReward.resource_content;
			
			ZUIImage tItemBase = mRoot.AddView<ZUIImage>("RewardFrame");

			tItemBase.AlignmentRightTop();
			tItemBase.AnchorRightTop();
			tItemBase.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestDetail", "reward_frame", typeof(Texture2D)) as Texture2D);
			tItemBase.SetLocation(tPositionX, 96);
			
			ZUIImage tItemIcon = tItemBase.AddView<ZUIImage>("ItemIcon");
			tItemIcon.AlignmentCenter();
			tItemIcon.AnchorCenter();
			Texture2D tTexture = PN_Reward.GetRewardIconTexture(tItemId,tItemCount);
			tItemIcon.SetTexture(tTexture);
			tItemIcon.SetLocationY(-2);
			tItemIcon.SetScale(0.25f);
			
			PN_UI_HelpButton tHelpButton = PN_UI_HelpButton.CreateHelpButton(tItemBase,"QuestReward");
			tHelpButton.AddChangeWord("[Reward]", PN_Reward.GetItemName(tReward.resource_type,tReward.resource_content,tReward.resource_value,false));
		}
		
		public void Hide()
		{
			mRoot.SetActive(false);
		}

		public void Show()
		{
			mRoot.SetActive(true);
		}
		
		/// <summary>
		/// Slides the window from Y 200 to Y -6 over 0.3 s with ease-in; the coroutine returns
		/// after 0.2 s.
		/// </summary>
		public IEnumerator IE_PlayShowAnimation()
		{
		    ZUITransition tTransition = mRoot.transition;
		    ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		    tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		    tMotion.duration = 0.3f;
		    tMotion.location.enabled = true;
			tMotion.location.start = new Vector2(0, 200);
			tMotion.location.end = new Vector2(0, -6);
		    tMotion.location.curve = ZUICurve.EaseIn;
		    tMotion.location.place = ZUIPlace.AbsoluteAndReplace;
		    tTransition.Play(tMotion);
			
			yield return new WaitForSeconds(0.2f);
		}
	}
}
