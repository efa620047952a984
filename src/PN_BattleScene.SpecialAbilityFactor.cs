/*
 * Holds one multiplier per play-affecting special effect. Serializable lets Unity store and show
 * it. Every scalar starts at 1.0, so multiplying a stat by a factor that was never changed leaves
 * the stat as it is.
 */
using UnityEngine;

/// <summary>
/// PN_Battle
/// 説明:
///		攻略特殊効果乗算率保存クラス
/// </summary>
public partial class PN_Battle
{
	[System.Serializable]
	public class PN_SpecialAbilityFactor
	{
		public float powerUp = 1.0f;
		public float coolDownDown = 1.0f;
		public float hpUp = 1.0f;
		public float criticalUp = 1.0f;
		public float speedUp = 1.0f;
		public float knockbackDown = 1.0f;
		/// <summary>
		/// Per-element and per-unit-type arrays are indexed by unitElement and unitType,
		/// and they start at 0, not at 1 like the scalar values.
		/// </summary>
		public float[] powerUpOnlyElementType = new float[(int)GameSys.Unit.unitElement.__ELEMENT_MAX];
		public float[] hpUpOnlyElementType = new float[(int)GameSys.Unit.unitElement.__ELEMENT_MAX];
		/// <summary>
		/// Valid indices run from 0 to the matching __..._MAX value minus one. Indexing with the
		/// MAX value itself throws IndexOutOfRangeException.
		/// </summary>
		public float[] powerUpOnlyUnitType= new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		public float[] coolDownDownOnlyUnitType= new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		public float[] hpUpOnlyUnitType = new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		public float[] criticalUpOnlyUnitType = new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		public float[] speedUpOnlyUnitType = new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		public float[] knockbackDownOnlyUnitType = new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		public float maxFlareSoulUp = 1.0f;
		public float flareSoulGainSpeedUp = 1.0f;
		public float timeSpeedDown = 1.0f;
		public float initialFlareSoulUp = 1.0f;
		public float gainFlareSoulByEnemyDieUp = 1.0f;
	}
}
