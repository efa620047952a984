/// <summary>
/// Click states of ZUIPointer.state in click listeners (see ZUIInputManager): every click 0, the
/// immediate single click 1, a double click 2, and the single click confirmed after the double
/// click window 3.
/// </summary>
public static class ZUIPointerStatus
{
	public const int Click = 0;
	public const int SingleClick = 1;
	public const int DoubleClick = 2;
	public const int LongClick = 3;
}
