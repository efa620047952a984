using System.Collections.Generic;
using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A social network account linked to the user. CredentialsObj starts non-null.
	/// </summary>
	public class UserSNS : Model
	{
		/// <summary>
		/// Access token and secret of the linked account.
		/// </summary>
		public class Credentials
		{
			[JsonName ("token")]
			public string Token { set; get; }
			[JsonName ("secret")]
			public string Secret { set; get; }
		}

		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("provider")]
		public string Provider { set; get; }
		[JsonName ("externalUid")]
		public string ExternalUid { set; get; }
		[JsonName ("nickname")]
		public string Nickname { set; get; }
		[JsonName ("profile")]
		public Dictionary<string, object> Profile { set; get; }
		[JsonName ("credential")]
		public Dictionary<string, object> Credential { set; get; }
		[JsonName ("credentials")]
		public Credentials CredentialsObj { set; get; }

		public UserSNS ()
		{
			CredentialsObj = new Credentials();
		}
	}
}
