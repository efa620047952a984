/// <summary>
/// Integer codes shared by the game's screens, battles, tutorials, saves and unlocks, with no logic
/// of their own. Nearly all of these enums have a member at 0, so an unset field or default value
/// lands on that member. A member without an explicit value is one more than the member before it.
/// Inserting a member therefore shifts every number after it and changes what any already saved
/// number means.
/// </summary>
public enum eAreaAndStageState
{
	Wait = 0,
	Prepare,
	LoadArea,
	AutoFlashOP,
	AutoFlashED,
	ManualFlashGameOP,
	FadeIn,
	FadeInByNewArea,
	StartStagePage,
	ActiveStagePage,
	ActiveQuestSelect,
	ChangeArea,
	FadeOutByNewArea,
	FadeOut,
	SpecialFadeOut,
	PlayUnlockAreaAnim,
	PlayUnlockStageAnim,
	/// <summary>
	/// End is 17. Because numbers follow list order, comparing two states with &lt; or &gt;
	/// compares their places in this list.
	/// </summary>
	End,
}

public enum eAvaterIconType
{
	None = 0,
	Monster,
	Character,
}

public enum eBattleResultStatus
{
	None = 0,
	GameStart,
	GameClear,
	GiveUp,
	TimeUp,
	FortressDie,
	Restart,
	DestroyResume,
}

public enum eCastileAbilitiyCategory
{
	None = 0,
	TDBoost,
	ResourceBoost,
	LotteryUp,
	ResorceRecover,
}

public enum eCastleAbilityTDType
{
	None = 0,
	PowerUp,
	CoolDownDown,
	FusionExpUp,
	FriendPointUp,
	GoldPointUp,
	QuestExpUp,
	FusionBigSuccessUp,
	RaidBossAppearUp,
	QuestLifeRecoverSpeedUp,
	RaidLifeRecoverSpeedUp,
	HpUP,
	HomeLevelUP,
}

public enum eClearMissionMode
{
	None = 0,
	One,
	Two,
	All,
}

public enum eErrorActionType
{
	None = 0,
	Reboot,
	NormalFlow,
	Retry,
	MoveStore,
	Cancel,
	Other1,
	Other2,
	RebootAndDeleteResume,
	DownloadData,
}

public enum eEventCategory
{
	None = 0,
	MonsterGetCampaign,
	/// <summary>
	/// Max is 2, equal to the count of members declared before it.
	/// </summary>
	Max,
}

public enum eEventCategoryType
{
	None = 0,
	Release,
	Lapis,
	UpUp,
}

public enum eEventTowerDefenceDetailTargetType
{
	None = 0,
	All,
	Area,
	Stage,
	Quest,
}

public enum eFortressAbilityType
{
	None = 0,
	AttackUp,
	/// <summary>
	/// The ByBalance through ByNormal members give AttackUp eight variants, numbered 2 to 9, and
	/// give HpUp eight more, numbered 14 to 21.
	/// </summary>
	AttackUpByBalance,
	AttackUpByReach,
	AttackUpByGuard,
	AttackUpByFly,
	AttackUpByFire,
	AttackUpByWater,
	AttackUpByWood,
	AttackUpByNormal,
	GoldUp,
	BattleExpUp,
	BigFusionUp,
	HpUp,
	HpUpByBalance,
	HpUpByReach,
	HpUpByGuard,
	HpUpByFly,
	HpUpByFire,
	HpUpByWater,
	HpUpByWood,
	HpUpByNormal,
	FlareSoulGainSpeedUp,
	FlareSoulInitialPointUp,
	MaxFlareSoulUp,
	FlareSoulGetEnemyDie,
	CriticalUp,
	CoolDownDown,
	SppedUp,
	KnockbackDown,
	CriticalUpByBalance,
	CoolDownDownByBalance,
	SpeedUpByBalance,
	KnockbackByBalance,
	CriticalUpByGuard,
	CoolDownDownByGuard,
	SpeedUpByGuard,
	KnockbackByGuard,
	CriticalUpByFly,
	CoolDownDownByFly,
	SpeedUpByFly,
	KnockbackByFly,
	CriticalUpByReach,
	CoolDownDownByReach,
	SpeedUpByReach,
	KnockbackByReach,
	TimeSpeedDown,
}

public enum eFortressInvocationType
{
	/// <summary>
	/// Non is the zero member, so an unset invocation type reads as Non.
	/// </summary>
	Non = 0,
	Always,
	ActiveOnly,
}

public enum eGameConfigType
{
	/// <summary>
	/// AppReviewUnlockQuestId takes 0, so a default eGameConfigType names this entry rather than an
	/// empty one.
	/// </summary>
	AppReviewUnlockQuestId = 0,
	FortressIdByFortressLvUpTutorial,
	WaveNumberByFlareSoulLvUpTutorial,
	UnitSummonMax,
	LongattackToFlyEnemyDamagePercent,
	DynamicCameraWakeTime,
	HomeLevelUpUnlockWindowInvalidNumber,
	TutorialADVAboveTextOffsetX,
	TutorialADVSideTextOffsetX,
	CannnonToMiddleBossAttackCoefficient,
	ContinueWaitTime,
	ForceRebootHour,
	AppVersion,
}

/// <summary>
/// It has no access modifier, so eItemType is internal to its assembly.
/// </summary>
enum eItemType
{
	None = 0,
	None1,
	None2,
	None3,
	None4,
	None5,
	/// <summary>
	/// The None1 to None6 members hold their slots, which keeps GachaTicket at 6 and ExpSmall to
	/// ExpBig at 8 to 10.
	/// </summary>
	GachaTicket,
	None6,
	ExpSmall,
	ExpMiddle,
	ExpBig,
}

public enum eLapisConsumptionCategoryType
{
	None = 0,
	Continue,
	RecoverAP,
}

public enum eMonsterPossesionSkillType
{
	/// <summary>
	/// Values start at 1, so a default eMonsterPossesionSkillType, which is 0, matches no member.
	/// </summary>
	Level = 1,
	Boost = 2,
}

/// <summary>
/// Error-table numbers of the notices shown when a function is unlocked.
/// </summary>
public enum ePN_ERROR_CODE_MASTER
{
	PN_ERR_INFORMATION_UNLOCK_HELP = -1129,
	PN_ERR_INFORMATION_UNLOCK_FUSION = -1144,
}

public enum ePlayerFriendStatus
{
	None = 0,
	Request,
	Friend,
	Block,
	Requested,
}

public enum ePlayerTutorialCategory
{
	FortressLvUp = 0,
	FlareSoulLvUp,
	FortressSkill,
	Continue,
	/// <summary>
	/// Max is 4, the count of categories above it.
	/// </summary>
	Max,
}

public enum eSaveResourceType
{
	None = 0,
	Monster,
	Item,
	Gold,
	Lapis,
	RaidSkill,
	Exp,
	Unlock,
	CastleSkill,
}

public enum eSaveType
{
	UnlockInfomation = 0,
	PushPhone,
	FullDownload,
	UnlockFortressDialog,
	UnlockCastleDialog,
	RebootCheckTime,
	HelpAnounceId,
}

public enum eSceneHistoryChildScene
{
	None = 0,
	Campaign_QuestDetail,
	MyFarm_Fortress,
	MyFarm_Castle,
}

public enum eTA_AnchorType
{
	Center = 0,
	CenterTop,
	CenterBottom,
	LeftCenter,
	LeftTop,
	LeftBottom,
	RightCenter,
	RightTop,
	RightBottom,
}

public enum eTutorialBoardType
{
	Side = 0,
	Above,
}

public enum eTutorialMenuType
{
	/// <summary>
	/// None is -1 so that Title can take 0, which makes a default eTutorialMenuType Title rather
	/// than None.
	/// </summary>
	None = -1,
	Title = 0,
	MyPage,
	Castle,
	Gacha,
	Stage,
	Quest,
	QuestDetail,
	SlideMenu,
	Deck,
	Fortress,
	Fusion,
	ContinueByFortressDie,
	ContinueByTimeUp,
	LoginBonus,
	Rankup,
	GetFlyUnit,
	LimitTime,
	ReceiveHelp,
	Evolution,
	SPBonus,
	BattleResult,
	LevelUpFS,
	LevelUpFS2,
	LevelUpFS3,
	LevelUpFortress1,
	LevelUpFortress2,
	LevelUpFortress3,
	LevelUpFortress4,
	LevelUpFortress5,
	ContinueByFortressDieForOneOff,
	ContinueByTimeUpForOneOff,
}

public enum eTutorialSavePoint
{
	Start = 0,
	FirstBattleClear,
	FinishGacha,
	FinishTeam,
	FinishPush,
	Finish,
}

public enum eTutorialStatus
{
	Start = 0,
	StartBattle,
	UnlockCoolDownTimeAndFlareSoulGauge,
	UnlockConsumeFlareSoul,
	BattleResult,
	ClearFirstBattle,
	PlayedGacha,
	EditedTeam,
	Finish,
}

public enum eTutorialType
{
	None = 0,
	Start,
	Menu,
	TD,
	OneOff,
}

public enum eUnlockFactorCategory
{
	None = 0,
	Fortress,
	ManualFusion,
	KingFusion,
	RaidMode,
	MessageBoard,
	HelpMode,
	Mission,
	Deck,
}
