/*
 * Internal integer codes for the battle layer: fortress animation steps, depth values, and unit
 * hit effects, boss ranks, elements, kinds, sizes, states and types.
 */
namespace GameSys.Fortress
{
	enum fortressAnim
	{
		__IDLE = 0,
		__START,
		__WALK,
		__STOP,
		__ATTACK,
		__BREAK,
	}
}

namespace GameSys.Sys
{
	enum CharDepth
	{
		__SHADOW_DEPTH = 0,
		/// <summary>
		/// These depths are not in numeric order: __BOSS_DEPTH, at -15, lies between
		/// __FORTRESS_DEPTH at -10 and __UNIT_DEPTH at -40.
		/// </summary>
		__BOSS_DEPTH = -15,
		__FORTRESS_DEPTH = -10,
		__UNIT_DEPTH = -40,
		__SKILL_DEPTH = -120,
		__HIT_EFFECT_DEPTH = -170,
		__F_HIT_EFFECT_DEPTH = -190,
		__DEATH_DEPTH = -220,
		__BALLON_DEPTH = -250,
		__UI_DEPTH = -300,
		__SKILL_FOREGROUND = -600,
	}

	enum Depth
	{
		__BG_DEPTH = 0,
		__CHARCTOR_DEPTH = -20,
		__EFFECT_DEPTH = -120,
		__UI_DEPTH = -500,
	}
}

namespace GameSys.Unit
{
	enum hitEffect
	{
		__NORMAL = 0,
		__FIRE,
		__WATER,
		__WOOD,
		__SLASH,
		__PARALYZED,
		__BIG_FIRE,
		__CRITICAL,
		__RAY,
		__FROZEN,
		__FROZEN_END,
		__HIT_EFFECT_MAX,
	}

	enum unitBossType
	{
		__NONE = 0,
		__MIDDLE_BOSS,
		__BOSS,
	}

	enum unitElement
	{
		__NORMAL = 1,
		__FIRE,
		__WATER,
		__WOOD,
		__ELEMENT_MAX,
	}

	enum unitKind
	{
		__UNIT_MONSTER = 0,
		__UNIT_HELP,
		__UNIT_FORTRESS,
		__UNIT_BOSS,
	}

	enum unitSize
	{
		__XS = 1,
		__S,
		__M,
		__L,
		__LL,
		/// <summary>
		/// __SIZE_MAX is set to 5, the same value as __LL.
		/// </summary>
		__SIZE_MAX = 5,
	}

	enum unitState
	{
		__STATE_APPEAR = -1,
		__STATE_WAIT = 0,
		__STATE_WALK = 1,
		__STATE_STANCE = 2,
		__STATE_ATTACK = 3,
		__STATE_PARALYZED = 4,
		__STATE_FREEZE = 5,
		__STATE_FROZEN = 6,
		__STATE_QUAKE = 7,
		__STATE_STOPTIME = 8,
		__STATE_CYCLONE = 9,
		__STATE_BIG = 10,
		__STATE_SKILL_BEFORE = 11,
		__STATE_SKILL = 12,
		__STATE_SKILL_ATTACK = 13,
		/// <summary>
		/// __STATE_ACTION shares 13 with __STATE_SKILL_ATTACK, and __STATE_ALIVE shares 14 with
		/// __STATE_HIT, so each pair compares equal and cannot label two separate switch cases.
		/// </summary>
		__STATE_ACTION = 13,
		__STATE_HIT = 14,
		__STATE_ALIVE = 14,
		__STATE_DEATH = 15,
		__STATE_DEATH_AFTER = 16,
		__STATE_LOSE = 17,
		__STATE_ROLLING_ATTACK = 18,
		__STATE_BOSS_APPEAR = 19,
	}

	enum unitType
	{
		__ATTACK = 1,
		__DEFENCE,
		__FLIGHT,
		__LONGATTACK,
		__STOP_NORMAL,
		__STOP_LONGATTACK,
		__UNIT_TYPE_MAX,
	}
}
