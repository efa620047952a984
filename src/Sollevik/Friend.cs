using System.Collections.Generic;
using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A friend link from Guid to FriendGuid, with per-app and external-service details.
	/// </summary>
	public class Friend : Model
	{
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("friendGuid")]
		public string FriendGuid { set; get; }
		[JsonName ("apps")]
		public Dictionary<string, object> Apps { set; get; }
		[JsonName ("externals")]
		public Dictionary<string, object> Externals { set; get; }
	}
}
