/*
 * Mirrors the static data lists of the PN_P_ and PN_M_ data classes into public instance fields so
 * their contents can be viewed on a scene object. Awake copies each static list reference into the
 * matching field; no items are copied and nothing is loaded or written here, so the fields show
 * whatever those shared lists hold. The component reads the static fields only once, in Awake, so
 * it stays in step only while each class keeps the same list object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_GameDbObserver : MonoBehaviour
{
	/// <summary>
	/// Unlike the fields below, this one has no initializer, so it is null until Awake assigns it.
	/// </summary>
	public List<PN_M_TutorialData> m_tutorialData;
	
	/// <summary>
	/// The new lists made by these initializers exist only until Awake replaces them with the
	/// shared static lists, so anything put into them in the inspector beforehand is dropped.
	/// </summary>
	public List<PN_P_AreaData> p_areaList = new List<PN_P_AreaData>();
	public List<PN_P_DeckData> p_deckList = new List<PN_P_DeckData>();
	public List<PN_P_FortressData> p_fortressList = new List<PN_P_FortressData>();
	public List<PN_P_ItemData> p_itemList = new List<PN_P_ItemData>();
	public List<PN_P_MissionData> p_missionList = new List<PN_P_MissionData>();
	public List<PN_P_MonsterData> p_monsterList = new List<PN_P_MonsterData>();
	public List<PN_P_QuestData> p_questList = new List<PN_P_QuestData>();
	public List<PN_P_SoundADXData> p_soundList = new List<PN_P_SoundADXData>();
	public List<PN_P_StageData> p_stageList = new List<PN_P_StageData>();
	
	/// <summary>
	/// The PN_M_ tables follow the same pattern: an empty placeholder list, replaced in Awake by
	/// the class's static list.
	/// </summary>
	public List<PN_M_CastleRewardTable> m_castleRewardTable = new List<PN_M_CastleRewardTable>();
	public List<PN_M_CastleSoulTable> m_castleSoulTable = new List<PN_M_CastleSoulTable>();
	public List<PN_M_CastleSpecificAbilityTable> m_castleSpecificAbilityTable = new List<PN_M_CastleSpecificAbilityTable>();
	public List<PN_M_CastleUnlockConditionTable> m_castleUnlockConditionTable = new List<PN_M_CastleUnlockConditionTable>();
	public List<PN_M_FortressLevelInformationTable> m_fortressLevelInfomationTable = new List<PN_M_FortressLevelInformationTable>();
	public List<PN_M_FortressSkillData> m_fortressSkillTableData = new List<PN_M_FortressSkillData>();
	/// <summary>
	/// Declared with the same element type as m_fortressLevelInfomationTable and, in Awake,
	/// assigned the same static list, so both fields show one list object.
	/// </summary>
	public List<PN_M_FortressLevelInformationTable> m_fortressSkillLevelInfomationTable = new List<PN_M_FortressLevelInformationTable>();
	public List<PN_M_FortressSpecificAbilityTable> m_fortressSpecificAbilityTable = new List<PN_M_FortressSpecificAbilityTable>();
	public List<PN_M_MonsterAttackSpeedTable> m_monsterAttackSpeedTable = new List<PN_M_MonsterAttackSpeedTable>();
	public List<PN_M_MonsterBallonTable> m_monsterBaallonTable = new List<PN_M_MonsterBallonTable>();
	public List<PN_M_MonsterBoostTable> m_monsterBoostTable = new List<PN_M_MonsterBoostTable>();
	public List<PN_M_MonsterBossSkillParameterTable> m_monsterBossSkillParameterTable = new List<PN_M_MonsterBossSkillParameterTable>();
	public List<PN_M_MonsterBossSkillTable> m_monsterBossSkillTable = new List<PN_M_MonsterBossSkillTable>();
	public List<PN_M_MonsterCriticalTable> m_monsterCriticalTable = new List<PN_M_MonsterCriticalTable>();
	public List<PN_M_MonsterLongAttackTable> m_monsterLongAttackTable = new List<PN_M_MonsterLongAttackTable>();
	public List<PN_M_MonsterMoveSpeedTable> m_monsterMoveSpeedTable = new List<PN_M_MonsterMoveSpeedTable>();
	public List<PN_M_MonsterPossessionSkillTable> m_monsterPossessionSkillTable = new List<PN_M_MonsterPossessionSkillTable>();
	public List<PN_M_MonsterRarityTable> m_monsterRarityTable = new List<PN_M_MonsterRarityTable>();
	public List<PN_M_MonsterTypeCorrectionTable> m_monsterTypeCorrectionTable = new List<PN_M_MonsterTypeCorrectionTable>();
	public List<PN_M_MonsterWeightTable> m_monsterMonsterWeightTable = new List<PN_M_MonsterWeightTable>();
	public List<PN_M_MonsterPassiveSkillData> m_monsterPassiveSkillData = new List<PN_M_MonsterPassiveSkillData>();
	public List<PN_M_QuestEnemyDeckTable> m_questEnemyDeckTable = new List<PN_M_QuestEnemyDeckTable>();
	public List<PN_M_QuestRewardTable> m_questRewardTable = new List<PN_M_QuestRewardTable>();
	public List<PN_M_StageDailyOpenConditionTable> m_stageDailyOpenConditionTable = new List<PN_M_StageDailyOpenConditionTable>();
	public List<PN_M_AiMonsterStatusRateTable> m_aiMonsterStatusRateTable = new List<PN_M_AiMonsterStatusRateTable>();
	public List<PN_M_WaveAiInformationData> m_waveAiInfomationData = new List<PN_M_WaveAiInformationData>();
	public List<PN_M_WaveAiSwitchingConditionData> m_waveAiSwitchingConditionData = new List<PN_M_WaveAiSwitchingConditionData>();
	public List<PN_M_WaveManualAiInformationData> m_waveManualAiInfomationData = new List<PN_M_WaveManualAiInformationData>();
	public List<PN_M_AreaData> m_areaData = new List<PN_M_AreaData>();
	public List<PN_M_CastleData> m_castleData = new List<PN_M_CastleData>();
	public List<PN_M_FortressData> m_fortressData = new List<PN_M_FortressData>();
	public List<PN_M_ItemData> m_itemData = new List<PN_M_ItemData>();
	public List<PN_M_MissionData> m_missionData = new List<PN_M_MissionData>();
	public List<PN_M_MonsterData> m_monsterData = new List<PN_M_MonsterData>();
	public List<PN_M_QuestData> m_questData = new List<PN_M_QuestData>();
	public List<PN_M_SoundADXData> m_SoundData = new List<PN_M_SoundADXData>();
	public List<PN_M_StageData> m_stageData = new List<PN_M_StageData>();
	public List<PN_M_WaveData> m_waveData = new List<PN_M_WaveData>();
	
	/// <summary>
	/// Runs when Unity creates the component, before its Start, and binds every field to its
	/// class's static list by reference. Since List is a reference type, items later added or
	/// removed through the static list show up here, and edits made through these fields change the
	/// shared list. If a class later assigns a new list to its static field, the field here keeps
	/// the old object, because this binding is done only once per instance.
	/// </summary>
	void Awake ()
	{
		// Each assignment reads one static field; if that static list is still null at this point,
		// the field becomes null, replacing the placeholder made by its initializer.
		p_areaList = PN_P_AreaData.list;
		p_deckList = PN_P_DeckData.list;
		p_fortressList = PN_P_FortressData.list;
		p_itemList = PN_P_ItemData.list;
		p_missionList = PN_P_MissionData.list;
		p_monsterList = PN_P_MonsterData.list;
		p_questList = PN_P_QuestData.list;
		p_soundList = PN_P_SoundADXData.list;
		p_stageList = PN_P_StageData.list;
		
		// From here on the PN_M_ tables are bound, starting with m_tutorialData, the only field
		// whose value comes solely from this assignment.
		m_tutorialData = PN_M_TutorialData.list;
		m_castleRewardTable = PN_M_CastleRewardTable.list;
		m_castleSoulTable = PN_M_CastleSoulTable.list;
		m_castleSpecificAbilityTable = PN_M_CastleSpecificAbilityTable.list;
		m_castleUnlockConditionTable = PN_M_CastleUnlockConditionTable.list;
		m_fortressLevelInfomationTable = PN_M_FortressLevelInformationTable.list;
		m_fortressSkillTableData = PN_M_FortressSkillData.list;
		// Same source as the m_fortressLevelInfomationTable assignment above.
		m_fortressSkillLevelInfomationTable = PN_M_FortressLevelInformationTable.list;
		m_fortressSpecificAbilityTable = PN_M_FortressSpecificAbilityTable.list;
		m_monsterAttackSpeedTable = PN_M_MonsterAttackSpeedTable.list;
		m_monsterBaallonTable = PN_M_MonsterBallonTable.list;
		m_monsterBoostTable = PN_M_MonsterBoostTable.list;
		m_monsterBossSkillParameterTable = PN_M_MonsterBossSkillParameterTable.list;
		m_monsterBossSkillTable = PN_M_MonsterBossSkillTable.list;
		m_monsterCriticalTable = PN_M_MonsterCriticalTable.list;
		m_monsterLongAttackTable = PN_M_MonsterLongAttackTable.list;
		m_monsterMoveSpeedTable = PN_M_MonsterMoveSpeedTable.list;
		m_monsterPossessionSkillTable = PN_M_MonsterPossessionSkillTable.list;
		m_monsterRarityTable = PN_M_MonsterRarityTable.list;
		m_monsterTypeCorrectionTable = PN_M_MonsterTypeCorrectionTable.list;
		m_monsterMonsterWeightTable = PN_M_MonsterWeightTable.list;
		m_monsterPassiveSkillData = PN_M_MonsterPassiveSkillData.list;
		m_questEnemyDeckTable = PN_M_QuestEnemyDeckTable.list;
		m_questRewardTable = PN_M_QuestRewardTable.list;
		m_stageDailyOpenConditionTable = PN_M_StageDailyOpenConditionTable.list;
		m_aiMonsterStatusRateTable = PN_M_AiMonsterStatusRateTable.list;
		m_waveAiInfomationData = PN_M_WaveAiInformationData.list;
		m_waveAiSwitchingConditionData = PN_M_WaveAiSwitchingConditionData.list;
		m_waveManualAiInfomationData = PN_M_WaveManualAiInformationData.list;
		m_areaData = PN_M_AreaData.list;
		m_castleData = PN_M_CastleData.list;
		m_fortressData = PN_M_FortressData.list;
		m_itemData = PN_M_ItemData.list;
		m_missionData = PN_M_MissionData.list;
		m_monsterData = PN_M_MonsterData.list;
		m_questData = PN_M_QuestData.list;
		m_SoundData = PN_M_SoundADXData.list;
		m_stageData = PN_M_StageData.list;
		// This is the last binding; after Awake returns, the component holds no other state and
		// does no further work.
		m_waveData = PN_M_WaveData.list;
	}
}
