/*
 * Connects one plugin's search component and search bar to the host through three callbacks:
 * results changed, search started and search finished. The host registers them with the setters,
 * and each invoke method calls its callback only when one is set. Results-changed notifications
 * can be muted with disableResultsChangedHandler until enableResultsChangedHandler is called. The
 * factory methods for panels and display rows return null, and getNoResultsMessage returns an
 * empty string, until a subclass overrides them.
 */
using System.Collections;
using System.Windows.Forms;
using WISConnection;

using SearchLibrary.Common;
using SearchLibrary.GUI;

namespace SearchLibrary.Plugin
{
	public class SearchPluginWrapper
	{
		public delegate void ResultsChangedHandler();
		/// <summary>
		/// When true, invokeResultsChangedHandler skips its callback; the started and finished
		/// callbacks ignore this flag.
		/// </summary>
		private bool disableChange=false;
		private ResultsChangedHandler resultsChanged=null;
		
		private WISIndex indexController=null;
		
		public delegate void SearchStartedHandler();
		private SearchStartedHandler searchStartedHandler=null;
		
		public delegate void SearchFinishedHandler();
		private SearchFinishedHandler searchFinishedHandler=null;
		
		public SearchComponent searchComponent=null;
		public SearchBar searchBar=null;
		public bool noGUIMode=false;
		public string pluginName;
		
		public SearchPluginWrapper()
		{
		}
		
		/// <summary>
		/// setSearchComponent must be called first, since the flag is forwarded to the component;
		/// with no component set, this throws NullReferenceException.
		/// </summary>
		public void setNoGUIMode()
		{
			noGUIMode=true;
			searchComponent.setNoGUIMode();
		}
		
		public void setSearchComponent(SearchComponent inComp)
		{
			searchComponent=inComp;
		}
		
		public SearchComponent getSearchComponent()
		{
			return searchComponent;
		}
		
		public void setSearchBar(SearchBar inComp)
		{
			searchBar=inComp;
		}
		
		public SearchBar getSearchBar()
		{
			return searchBar;
		}
		
		public void setResultsChangedHandler(ResultsChangedHandler h)
		{
			resultsChanged=h;
		}
		
		public ResultsChangedHandler getResultsChangedHandler()
		{
			return resultsChanged;
		}
		
		public void setSearchStartedHandler(SearchStartedHandler h)
		{
			searchStartedHandler=h;
		}
		
		public SearchStartedHandler getSearchStartedHandler()
		{
			return searchStartedHandler;
		}
		
		public void setSearchFinishedHandler(SearchFinishedHandler h)
		{
			searchFinishedHandler=h;
		}
		
		public SearchFinishedHandler getSearchFinishedHandler()
		{
			return searchFinishedHandler;
		}
		
		public void disableResultsChangedHandler()
		{
			disableChange=true;
		}
		
		public void enableResultsChangedHandler()
		{
			disableChange=false;
		}
		
		/// <summary>
		/// Both conditions must hold: a handler is registered and notifications have not been
		/// disabled.
		/// </summary>
		public void invokeResultsChangedHandler()
		{
			if (resultsChanged!=null && !disableChange)
			{
				resultsChanged();
			}
		}
		
		public void invokeSearchStartedHandler()
		{
			if (searchStartedHandler!=null)
			{
				searchStartedHandler();
			}
		}
		
		public void invokeSearchFinishedHandler()
		{
			if (searchFinishedHandler!=null)
			{
				searchFinishedHandler();
			}
		}
		
		public virtual SearchOptions createOptionsPanel()
		{
			return null;
		}
	
		public virtual SearchDetails createSearchDetailsPanel()
		{
			return null;
		}
		
		public virtual Row createDisplayRow()
		{
			return null;
		}
		
		public virtual Row createGroupRow()
		{
			return null;
		}
		
		/// <summary>
		/// The overloads differ only in what they receive (nothing, a result, or a result with its
		/// column headers); each returns null in the base.
		/// </summary>
		public virtual Row createDisplayRow(Result inRes)
		{
			return null;
		}
		
		public virtual Row createDisplayRow(Result inRes, ArrayList headers)
		{
			return null;
		}
		
		public virtual SearchInfo createInformationPanel()
		{
			return null;
		}
		
		public virtual void closingPlugin()
		{
		}
		
		public virtual string getNoResultsMessage()
		{
			return "";
		}
		
		public void setIndexController(WISIndex i)
		{
			indexController=i;
		}
	}
}
