/// <summary>
/// ZUIPointer.state of a plain click (state 0, sent on every release over the pressed view).
/// </summary>
public static class ZUIInteractiveState
{
	public const int Free = 0;
}
