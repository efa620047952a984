/*
 * Serializable container of player record arrays, one per kind, plus the quest energy free period.
 * PN_NetCommonResponseParameter creates one on a successful response. It fills it through
 * Initialize only when the response has a save_models object; otherwise the arrays keep their
 * default null.
 */
using System;

[Serializable]
public class PN_NetCommonSaveModels : PN_NetDataBase
{
	public PN_NetPlayerData[]					Player;
	public PN_NetPlayerMonsterData[]			Player_Monster;
	public PN_NetFortressData[]					Player_Fortress;
	public PN_NetPlayerDeckNameData[]			Player_Deck_Information;
	public PN_NetPlayerAreaData[]				Player_Area;
	public PN_NetPlayerStageData[]				Player_Stage;
	public PN_NetPlayerQuestData[]				Player_Quest;
	public PN_NetPlayerMissionData[]			Player_Mission;
	public PN_NetPlayerStatusData[]				Player_Status;
	public PN_NetPlayerItemData[]				Player_Item;
	public PN_NetPlayerSpecificAbilityData[]	Player_Specificability;
	public PN_NetDeckData[]						Player_Deck;
	public PN_NetPlayerUnlockFactor[]			Player_UnlockFactor;
	public PN_NetPlayerTutorialData[]			Player_Tutorial;
	public PN_NetPlayerLoginData[]				Player_Login;

	/// <summary>クエストスタミナ回復無料時間（Unixタイム）</summary>
	public int Quest_Energy_Free_Period;

	
}
