/*
 * A flat JSON model of a user's profile: JsonFx maps each property to the camelCase key named in
 * its JsonName attribute. The class only holds values and has no logic of its own.
 */
using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A platform user's profile; every field is a string as the platform sends it.
	/// </summary>
	public class User : Model
	{
		[JsonName ("guid")]
		public string Guid { set; get; }
		[JsonName ("address")]
		public string Address { set; get; }
		[JsonName ("bio")]
		public string Bio { set; get; }
		/// <summary>
		/// Birthday is kept as the raw string received; nothing in this class checks or parses its
		/// format.
		/// </summary>
		[JsonName ("birthday")]
		public string Birthday { set; get; }
		[JsonName ("bloodType")]
		public string BloodType { set; get; }
		[JsonName ("cityCode")]
		public string CityCode { set; get; }
		[JsonName ("coverImage")]
		public string CoverImage { set; get; }
		[JsonName ("email")]
		public string Email { set; get; }
		[JsonName ("firstName")]
		public string FirstName { set; get; }
		[JsonName ("gender")]
		public string Gender { set; get; }
		[JsonName ("iconImage")]
		public string IconImage { set; get; }
		[JsonName ("lastName")]
		public string LastName { set; get; }
		[JsonName ("locale")]
		public string Locale { set; get; }
		[JsonName ("nickname")]
		public string Nickname { set; get; }
		[JsonName ("timeZone")]
		public string TimeZone { set; get; }
		[JsonName ("website")]
		public string Website { set; get; }
	}
}
