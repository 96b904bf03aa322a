/*
 * Abstract engine behind a plugin. Subclasses run the query, expose the last results, groupings
 * and column headers, and reorder results by a Header. The base keeps only shared state: the
 * attached search bar, a no-GUI flag, the grouping name and the sort direction, which setSortOrder
 * and reverseSortOrder change.
 */
using SearchLibrary.GUI;
using System.Collections;
using System.Windows.Forms;

namespace SearchLibrary.Plugin
{
	public abstract class SearchComponent
	{
		public SearchBar searchBar=null;
		public bool noGUIMode=false;
		/// <summary>
		/// The base only reads this, through getSortBy, and never assigns it, so it stays null
		/// unless a subclass sets it.
		/// </summary>
		protected Header sortingBy;
		protected bool sortDesc=false;
		protected string groupingByStr;
		
		public SearchComponent()
		{
		}
		
		public virtual void setSearchBar(SearchBar inBar)
		{
			searchBar=inBar;
		}
		
		public void setNoGUIMode()
		{
			noGUIMode=true;
		}
		
		public abstract ArrayList performSearch(string query);
		
		public abstract ArrayList getGroupings();
		
		public abstract ArrayList getColumnHeaders();
		
		public abstract ArrayList getLastResults();
		
		public virtual string getGroupingBy()
		{
			return groupingByStr;
		}
		
		public virtual void setGrouping(string inString)
		{
			groupingByStr=inString;
		}
		
		public abstract void reloadOptions();
		
		public abstract void closingNow();
		
		public abstract void sortResultsBy(Header h);
		
		public void setSortOrder(bool inDescending)
		{
			sortDesc=inDescending;
		}
		
		public bool getSortOrder()
		{
			return sortDesc;
		}
		
		public void reverseSortOrder()
		{
			sortDesc=!sortDesc;
		}
		
		public Header getSortBy()
		{
			return sortingBy;
		}
	}
}
