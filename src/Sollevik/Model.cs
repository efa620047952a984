namespace Sollevik
{
	/// <summary>
	/// Base of every model the SDK hands back; calls that answer nothing in particular answer a
	/// plain Model.
	/// </summary>
	public class Model
	{
	}
}
