/// <summary>
/// ZUIPointer.state when the pointer is released over the view: the click that ends the
/// highlight (state 0).
/// </summary>
public static class ZUIState
{
	public const int HighLight_Out = 0;
}
