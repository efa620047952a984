/// <summary>
/// モンスターの定義
/// </summary>
public class PN_MonsterData
{
	/// <summary>
	/// ウェーブの出現種別(PN_P_WaveData.EventData.kind). 0は通常.
	/// </summary>
	public enum KIND
	{
		HELPER = 1,		// 中ボス(サポートとして体力バー付きで出る)
		BOSS = 2,		// ボス
	}
}
