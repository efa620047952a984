using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Outcome of a realtime messaging (RMS) channel operation.
	/// </summary>
	public class RmsResult : Model
	{
		[JsonName ("result")]
		public bool Result { set; get; }
	}
}
