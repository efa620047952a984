using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A signed-in session. ExpDate is a "yyyy-MM-dd HH:mm:ss" string.
	/// </summary>
	public class Session : Model
	{
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("sessionId")]
		public string SessionId { set; get; }
		[JsonName ("expDate")]
		public string ExpDate { set; get; }
	}
}
