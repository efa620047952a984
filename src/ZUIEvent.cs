/// <summary>
/// Pointer and trigger states as listeners receive them (ZUIPointer.state and the text field
/// trigger): a click, a released press and the Return trigger are 0, a press start 1, a held press 2.
/// </summary>
public class ZUIEvent
{
	public enum State
	{
		Click = 0,
		Trigger = 0,
		Release = 0,
		Press = 1,
		Hold = 2,
	}
}
