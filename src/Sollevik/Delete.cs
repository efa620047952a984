using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// Answer of a removal: when it was removed ("yyyy-MM-dd HH:mm:ss").
	/// </summary>
	public class Delete : Model
	{
		[JsonName ("delDate")]
		public string DelDate { set; get; }
	}
}
