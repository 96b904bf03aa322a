using System.Collections;

namespace SearchLibrary.Filters
{
	/// <summary>
	/// Takes a list of results and gives the ones that pass.
	/// </summary>
	public abstract class SearchFilter
	{
		public abstract ArrayList filterResults(ArrayList inResults);
	}
}
