using UnityEngine;

/// <summary>
/// PN_Battle
/// 説明:
///		ユニット特殊能力情報保存クラス
/// </summary>
public partial class PN_Battle
{
	/// <summary>
	/// Per-unit ability multipliers; scalar values start at 1, while the arrays start at 0.
	/// </summary>
	[System.Serializable]
	public class PN_UnitSpecialAbilityInfo
	{
		public float attackSpeedUp = 1.0f;
		public float moveSpeedUp = 1.0f;
		public float weightUp = 1.0f;
		public float criticalUp = 1.0f;
		public float powerUp = 1.0f;
		public float coolDownDown = 1.0f;
		public float[] powerUpByElement = new float[(int)GameSys.Unit.unitElement.__ELEMENT_MAX];
		public float[] powerUpByType = new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		/// <summary>
		/// Indexed by element type, one entry per unitElement up to __ELEMENT_MAX.
		/// </summary>
		public float[] preventDamageByElement = new float[(int)GameSys.Unit.unitElement.__ELEMENT_MAX];
		public float powerUpByBoss = 1.0f;
		public float hpUp = 1.0f;
	}
}
