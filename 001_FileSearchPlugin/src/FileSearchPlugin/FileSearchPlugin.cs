using System;
using SearchLibrary;
using SearchLibrary.Plugin;
using SearchLibrary.Common;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using SearchLibrary.GUI;

namespace FileSearchPlugin {
	/// <summary>
	/// The main plugin wrapper class to put in the assembly
	/// </summary>
	public class FileSearchPlugin : SearchPluginWrapper {
		/// <summary>
		/// Plugin constructor
		/// </summary>
		/// <param name="inPluginName">A unique name that is sent from the search interface. It is passed
		/// in order to setup and register the plugin so settings and other persistant data can be stored 
		/// uniquely by plugin and instance</param>
		public FileSearchPlugin (String inPluginName) {
			// The name is stored before the component and bar are built, since both are handed
			// this wrapper.
			pluginName = inPluginName;
			FileSearchComponent fileSearchComponent = new FileSearchComponent (this);
			this.setSearchComponent (fileSearchComponent);
			FileSearchBar fileSearchBar = new FileSearchBar (this);
			this.setSearchBar (fileSearchBar);
			// The component gets the same bar instance that the wrapper registers, so both refer
			// to one bar.
			fileSearchComponent.setSearchBar (fileSearchBar);
		}
		
		/// <summary>
		/// Returns the FileSearch derived class of the SearchDetails GUI object
		/// </summary>
		/// <returns>The instantiated SearchDetails derived class of the FileSearch type</returns>
		public override SearchDetails createSearchDetailsPanel () {
			return new FileDetails();
		}

		/// <summary>
		/// Returns the FileSearch derived class of the SearchOptions GUI object
		/// </summary>
		/// <returns>The instantiated SearchOptions derived class of the FileSearch type</returns>
		public override SearchOptions createOptionsPanel () {
			return new FileSearchOptions();
		}

		/// <summary>
		/// Returns the FileSearch derived class of the Row object with only the
		/// headersList set
		/// </summary>
		/// <returns>The instantiated Row derived class of the FileSearch type</returns>
		public override Row createDisplayRow() {
			return new DisplayRow();
		}

		/// <summary>
		/// Returns the FileSearch derived class of the Row object as a complete
		/// row
		/// </summary>
		/// <param name="inRes">The result object corresponding to this row</param>
		/// <param name="headers">An ArrayList of Header derived classes that are to be used</param>
		/// <returns>The instantiated Row derived class of the FileSearch type</returns>
		public override Row createDisplayRow (Result inRes, ArrayList headers) {
			// Unlike the parameterless overload, this row carries both the headers and the result
			// it displays.
			DisplayRow row = new DisplayRow();   //instantiate the class
			row.setHeaders (headers);
			row.setResult (inRes);
			return row;
		}

		/// <summary>
		/// Returns the FileSeach SearchInfo derived clas for retrieving information about
		/// the search and its results
		/// </summary>
		/// <returns>The instantiated SearchInfo derived class of the FileSearch type</returns>
		public override SearchInfo createInformationPanel() {
			return new FileSearchInfo();
		}

		/// <summary>
		/// Halts any processing that the plugin was performing, and removes any
		/// threads or resources that may be in use; in order to close the plugin
		/// properly
		/// </summary>
		public override void closingPlugin() {
			//We want to ensure that all unmanaged code and threads have
			//been disposed of before we close the plugin
			((FileSearchComponent)searchComponent).closingNow();
			((FileSearchBar)searchBar).closingNow();
		}

		/// <summary>
		/// Returns the message that should be displayed when the user runs a search but has no results.
		/// </summary>
		/// <returns></returns>
		public override string getNoResultsMessage() {
			// Shown when a search returns nothing; the \n splits the message into two lines.
			return "If you have just created a new index, it will take some time to index all of your data.\nWhen the index status above is green, all of your data is searchable.";
		}
	}
}
