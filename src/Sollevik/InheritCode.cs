using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A transfer code of the account Guid; Available tells whether it can be used to sign in.
	/// </summary>
	public class InheritCode : Model
	{
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("appId")]
		public string AppId { set; get; }
		[JsonName ("code")]
		public string Code { set; get; }
		[JsonName ("available")]
		public bool Available { set; get; }
	}
}
