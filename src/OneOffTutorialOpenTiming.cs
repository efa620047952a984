/// <summary>
/// 一度のみのチュートリアル開閉タイミングの種類.
/// </summary>
public enum OneOffTutorialOpenTiming {
	/// <summary>
	/// Only NONE has an explicit value; each later member is one more than the one before, so
	/// inserting a member renumbers every member after it.
	/// </summary>
	NONE = 0,
	TD_FORTRESS_SKILL,
	FORTRESS_LEVEL_UP_FIRST,
	HOME_LEVEL_UP,
	AUTO_FUSION,
	LEVEL_MAX,
	RANK_AND_LEVEL_MAX,
	MANUALLY_FUSION,
	HELP_ANNOUNCE,
	HELP_ARRIVAL,
	GET_SOCIAL_POINT,
	GET_LOGIN_BONUS,
	CONTINUE,
	MONSTER_TYPE,
	MONSTER_LEVEL_UP,
	MONSTER_EVOLUTION,
	GET_TREASURE,
	FRIEND,
	AP,
	COMMUNICATION_BOARD,
	QUEST,
	FORTRESS_LEVEL_UP_SECOND,
	FORTRESS_UNLOCK,
}
