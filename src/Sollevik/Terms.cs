using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// App is true once the user has agreed to the app's terms of use.
	/// </summary>
	public class Terms : Model
	{
		[JsonName ("app")]
		public bool App { set; get; }
	}
}
