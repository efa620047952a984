#region public enum
/// <summary>
/// オリジナルのモーション定義
/// 外部からのわかり易さによる定義
/// </summary>
public enum PN_MONSTER_MOTION
{
	/// <summary>
	/// Values run 0 to 7 in declaration order. Reordering them changes the stored numbers.
	/// </summary>
	IDLE = 0,
	WALK,
	ATTACK,
	DAMAGE,
	STANCE,
	VICTORY,
	SKILL,
	DEATH,
}
#endregion public enum


#region public enum
/// <summary>
/// オリジナルのモーション定義
/// 外部からのわかり易さによる定義
/// </summary>
public enum PN_BOSS_MOTION
{
	/// <summary>
	/// The first six values match the monster motion numbers. The boss set has no SKILL or DEATH.
	/// </summary>
	IDLE = 0,
	WALK,
	ATTACK,
	DAMAGE,
	STANCE,
	VICTORY,
}
#endregion public enum
