/// <summary>
/// バトルのデバッグボタン("S","H","K")の並び. X1 は速度切り替えボタン.
/// </summary>
public enum DebugSpeed
{
	X1 = 0,
}
