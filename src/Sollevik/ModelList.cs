using JsonFx;

namespace Sollevik
{
	/// <summary>
	/// A page of models. TotalCount is the number of entries in List.
	/// </summary>
	public class ModelList<T> : Model
	{
		[JsonName ("list")]
		public T[] List { set; get; }
		[JsonName ("totalCount")]
		public int TotalCount { set; get; }

		public ModelList ()
		{
			List = new T[0];
		}

		public ModelList (T[] list)
		{
			List = list;
			TotalCount = list.Length;
		}
	}
}
