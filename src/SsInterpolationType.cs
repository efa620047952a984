/// <summary>
/// 補間方法の種類
/// </summary>
public enum SsInterpolationType
{
	None = 0x00,				// 無し
	Linear = 0x01,				// 直線
	Hermite = 0x02,				// エルミート
	Bezier = 0x03,				// ベジェ
	/// <summary>
	/// Num is 4, the count of methods above it, so it must stay last.
	/// </summary>
	Num
}
