/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
using SearchLibrary.Plugin;

namespace SearchLibrary
{
	public class SearchCore
	{
		
		public SearchCore()
		{
		}
	}
}
