/*
 * Loads every master data table at startup from a single archive kept in local storage. Load reads
 * the archive bytes stored under PN_Define.masterDataName into the shared zip field. LoadAll then
 * calls each table's LoadAll with its table name, and Free clears zip once all of them have run,
 * so the table loaders run while zip holds the archive. Clear deletes the stored archive, so
 * IsExist reports false afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PN_Master
{
	//---------------------------------------------------------
	public static ZIPWrapper zip = null;	

	//---------------------------------------------------------
	//ローカルストレージに保存されているかどうか
	public static bool IsExist()
	{	
		// The same storage key that Load reads and Clear removes.
		return PN_Storage.IsExist(PN_Define.masterDataName);
	}
	
	//---------------------------------------------------------
	//ローカルストレージから削除する
	public static void Clear()
	{
		if(IsExist()){
			PN_Storage.Remove(PN_Define.masterDataName);
		}
	}

	//---------------------------------------------------------
	//バイナリデータにしてからオブジェクト化する。
	public static bool Load()
	{
		//ローカルストレージ上にファイルが存在しない
		if(!IsExist()){
			// With no stored archive, zip is left unchanged and false is returned.
			return false;
		}
		
		//ローカルストレージからバイナリ型のデータを取り出す
		byte[]		binList		= PN_Storage.LoadAllBytes(PN_Define.masterDataName);
		if(binList == null){
			return false;
		}
		
		//バイナリ型データを'無圧縮ZIP'として解析し、オブジェクト化する
		zip								= new ZIPWrapper(binList, "projectn");
		
		// True only means the bytes were read and wrapped; the archive's contents are not checked
		// here.
		return true;
	}
	
	/// <summary>
	/// 使用し終えたZIPオブジェクトを破棄
	/// </summary>
	public static void Free()
	{
		// Dropping the reference lets the archive object be garbage-collected once nothing else
		// holds it.
		zip		= null;
	}
	
	//---------------------------------------------------------
	//全てのマスターデータを一括で取り込む
	public static void LoadAll()
	{
		//データ生成
		PN_MonsterGrowingFactorTable.MakeAll();
		
		// The timer starts after MakeAll, so the logged time covers only the archive read and the
		// table loads; realtimeSinceStartup keeps counting whatever the game's time scale is.
		float iTime	= Time.realtimeSinceStartup;
		
		// The return value is ignored: when the archive is missing, the table loaders still run
		// with zip left as it was.
		Load();
		
		// Each loader receives the name of its table, and the calls run one after another in this
		// order.
		PN_M_GameConfigData.LoadAll("Master_Game_Config");
		PN_M_MonsterData.LoadAll("Master_Monster");
		PN_M_MonsterAttackSpeedTable.LoadAll("Master_Monster_Attack_Speed");
		PN_M_MonsterBallonTable.LoadAll("Master_Monster_Ballon");
		PN_M_MonsterBoostTable.LoadAll("Master_Monster_Boost");
		PN_M_MonsterBossSkillTable.LoadAll("Master_Monster_Boss_Skill");
		PN_M_MonsterBossSkillParameterTable.LoadAll("Master_Monster_Boss_Skill_Parameter");
		PN_M_MonsterCriticalTable.LoadAll("Master_Monster_Critical");
		PN_M_MonsterLongAttackTable.LoadAll("Master_Monster_LongAttack");
		PN_M_MonsterMoveSpeedTable.LoadAll("Master_Monster_Move_Speed");
		PN_M_MonsterPossessionSkillTable.LoadAll("Master_Monster_Possession_Skill");
		PN_M_MonsterPassiveSkillData.LoadAll("Master_Monster_Passive_Skill");
		PN_M_MonsterRarityTable.LoadAll("Master_Monster_Rarity");
		PN_M_MonsterTypeCorrectionTable.LoadAll("Master_Monster_Type_Correction");
		PN_M_MonsterWeightTable.LoadAll("Master_Monster_Weight");
		PN_M_MonsterExperienceIncreaseRateTable.LoadAll("Master_Monster_Experience_Increase_Rate");
		PN_M_MonsterLevelUpExperienceTable.LoadAll("Master_Monster_Levelup_Experience");
		PN_M_MonsterKnockBackTable.LoadAll("Master_Monster_Knock_Back");
		
		PN_M_TutorialData.LoadAll("Master_Tutorial");
		PN_M_TutorialPlayerMonsterData.LoadAll("Master_TutorialPlayerMonsterData");
		PN_M_TutorialFirstQuestData.LoadAll("Master_TutorialFirstQuestData");

		PN_M_TutorialConfig.LoadAll("Master_Tutorial_Config");
		
		PN_M_UnlockFactor.LoadAll("Master_Unlock_Factor");
        PN_M_Error.LoadAll("Master_Error");
		PN_M_CharacterPictureInfo.LoadAll("Master_Character_Picture_Info");
		
		PN_M_AreaData.LoadAll("Master_Area");
		PN_M_StageData.LoadAll("Master_Stage");
		PN_M_QuestData.LoadAll("Master_Quest");
		PN_M_MissionData.LoadAll("Master_Mission");
		PN_M_WaveData.LoadAll("Master_Wave");
		
		PN_M_QuestEnemyDeckTable.LoadAll("Master_Quest_Enemy_Deck");
		PN_M_QuestRewardTable.LoadAll("Master_Reward");
		
		PN_M_WaveAiInformationData.LoadAll("Master_Wave_Ai_Information");
		// Wave AI condition and manual AI tables load straight after the wave AI information
		// table, before the AI status rate table.
		PN_M_WaveAiSwitchingConditionData.LoadAll("Master_Wave_Ai_Switching_Condition");
		PN_M_WaveManualAiInformationData.LoadAll("Master_Wave_Manual_Ai_Information");
		PN_M_AiMonsterStatusRateTable.LoadAll("Master_Ai_Monster_Status_Rate");
		
		PN_M_StageDailyOpenConditionTable.LoadAll("Master_Stage_Daily_Open_Condition");
		
		PN_M_MissionListTable.LoadAll("Master_Mission_List");
		
		PN_M_CustomizeNotifyButton.LoadAll("Master_Custom_Button");
        PN_M_FriendInviteReward.LoadAll("Master_Friend_Invite_Reward");

        // Only the castle table's result is checked, and a failure is logged before loading
        // continues with the remaining tables.
        if (!PN_M_CastleData.LoadAll("Master_Castle")) {
            Debug.Log("Error : Load -> PN_M_CastleData");
        }
        PN_M_CastleRewardTable.LoadAll("Master_Castle_Reward");
        PN_M_CastleSoulTable.LoadAll("Master_Castle_Soul");
        PN_M_CastleSpecificAbilityTable.LoadAll("Master_Castle_Specific_Ability");
        PN_M_CastleUnlockConditionTable.LoadAll("Master_Castle_Unlock_Condition");
        PN_M_CastleSpecificAbilityUnlockConditionTable.LoadAll("Master_Castle_Specific_Ability_Unlock_Condition");
		
        // バージョンアップ対応
        PN_M_FortressData.LoadAll("Master_Fortress");
        // Fortress tables load in order: data, level information, skills, skill level information,
        // then specific abilities.
        PN_M_FortressLevelInformationTable.LoadAll("Master_Fortress_Level_Information");
        PN_M_FortressSkillData.LoadAll("Master_Fortress_Skill");
        PN_M_FortressSkillLevelInformationTable.LoadAll("Master_Fortress_Skill_Level_Information");
        PN_M_FortressSpecificAbilityTable.LoadAll("Master_Fortress_Specific_Ability");
        
		PN_M_LoginbonusStandardCalendarTable.LoadAll("Master_Loginbonus_Standard_Calendar");
		PN_M_LoginbonusStandardRewardTable.LoadAll("Master_Loginbonus_Standard_Reward");
		PN_M_LoginbounusSocialPointRewardTable.LoadAll("Master_Loginbonus_Socialpoint_Reward");
		
		PN_M_ItemData.LoadAll("Master_Item");
        
		PN_M_HelpTable.LoadAll("Master_Help");
        
		PN_M_Lapis.LoadAll("Master_Lapis");
		PN_M_LapisConsumption.LoadAll("Master_Lapis_Consumption");
		
		PN_M_GachaDirectionProbabilityTable.LoadAll("Master_Gacha_Direction_Probability");
        
		PN_M_WebViewUrlTable.LoadAll("Master_Web_View_URL");
        PN_M_SoundADXData.LoadAll("Master_Sound");
		
		PN_M_Master_Tips.LoadAll("Master_Tips");
		PN_M_Master_Tips_Display_Setting.LoadAll("Master_Tips_Display_Setting");       
		PN_M_Master_StartupTips.LoadAll("Master_Startup_Tips");
		PN_M_Event_TowerDefence.LoadAll("master_campaign");  // TowerDefence期間限定イベント
		PN_M_EventTowerDefenceDetail.LoadAll("Master_Campaign_Reward_Increase"); // TowerDefence期間限定イベント詳細(報酬増)
		
		PN_M_TutorialApplyDialog.LoadAll("master_tutorial_apply_dialog");
		//MainにあるBN_WindowでLabelを参照するので
		PN_M_Label.LoadAll("Master_Label");
		
		// Called after the last loader so zip is null again when LoadAll returns.
		Free();
		
		// Logs the elapsed time in seconds as a float.
		Debug.Log("マスターデータ展開にかかった時間:" + (Time.realtimeSinceStartup - iTime));
	}
}
