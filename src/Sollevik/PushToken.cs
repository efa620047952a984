using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A registered push token. Dates are "yyyy-MM-dd HH:mm:ss" strings.
	/// </summary>
	public class PushToken : Model
	{
		[JsonName ("uiid")]
		public string Uiid { set; get; }
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("platform")]
		public string Platform { set; get; }
		[JsonName ("token")]
		public string Token { set; get; }
		[JsonName ("insDate")]
		public string InsDate { set; get; }
		[JsonName ("lastModDate")]
		public string LastModDate { set; get; }
	}
}
