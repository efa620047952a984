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
		public float[] powerUpByElement = new float[eElementType.Num];
		public float[] powerUpByType = new float[(int)eUnitTypeDetail.MAX];
		/// <summary>
		/// Indexed by element type, one entry per eElementType.Num.
		/// </summary>
		public float[] preventDamageByElement = new float[(int)eElementType.Num];
		public float powerUpByBoss = 1.0f;
		public float hpUp = 1.0f;
	}
}
