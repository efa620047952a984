using System.Collections.Generic;
using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A user's profile in one app. Params starts empty, never null.
	/// </summary>
	public class AppProfile : AppProfileModel
	{
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("appId")]
		public string AppId { set; get; }
		[JsonName ("level")]
		public string Level { set; get; }
		[JsonName ("nickname")]
		public string Nickname { set; get; }
		[JsonName ("params")]
		public List<Param> Params { set; get; }

		public AppProfile ()
		{
			Params = new List<Param>();
		}
	}
}
