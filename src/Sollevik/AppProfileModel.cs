using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Shapes shared by the app profile calls.
	/// </summary>
	public class AppProfileModel : Model
	{
		/// <summary>
		/// One status parameter of a profile.
		/// </summary>
		public class Param
		{
			[JsonName ("key")]
			public string Key { set; get; }
			[JsonName ("label")]
			public string Label { set; get; }
			[JsonName ("value")]
			public string Value { set; get; }
		}
	}
}
