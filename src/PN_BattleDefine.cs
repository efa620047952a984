/// <summary>
/// バトル定義
/// </summary>
public class PN_BattleDefine
{
	/// <summary>
	/// 敵AIの状態
	/// </summary>
	public enum eAI_State
	{
		INIT = 0,		// 初期化(行動決定前)
		IDLE,			// 行動実行
	}

	/// <summary>
	/// 敵AIの行動
	/// </summary>
	public enum eAI_Action
	{
		SUMMON = 0,		// 召還
		LVUP,			// フレアソウルレベルアップ
	}

	/// <summary>
	/// 遠距離攻撃の弾道 (master_monster_longattack の kind)
	/// </summary>
	public enum eLongAttackKind
	{
		LINEAR_ACCEL = 1,	// 直線加速
		PARABOLA_ACCEL,		// 放物線加速
	}
}
