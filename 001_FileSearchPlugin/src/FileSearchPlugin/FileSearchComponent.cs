using System;
using System.Collections;
using System.Data.OleDb;
using Microsoft.Win32;
using SearchLibrary;
using SearchLibrary.Common;
using SearchLibrary.Filters;
using SearchLibrary.GUI;
using SearchLibrary.Plugin;
using WISConnection;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the SearchComponent class: asks the index for the files,
	/// then groups, filters and sorts them
	/// </summary>
	public class FileSearchComponent : SearchComponent {
		private FileSearchPlugin plugin;

		//The column headers, the same objects on every call
		private ArrayList headers = new ArrayList();

		//The FilterTypes of the "Type" and "Location" groupings, and those of the current grouping
		private ArrayList fileTypes = new ArrayList();
		private ArrayList locationTypes = new ArrayList();
		private ArrayList currentTypes;

		//Every file that the last search found, and those that passed the filter
		private ArrayList allResults = new ArrayList();
		private ArrayList lastResults = new ArrayList();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inPlugin">The plugin whose handlers are invoked</param>
		public FileSearchComponent(FileSearchPlugin inPlugin) {
			plugin = inPlugin;
			headers.Add(new HeaderFilename("Name", 250, true));
			headers.Add(new HeaderAuthor("Author", 150, true));
			headers.Add(new HeaderWritten("Written", 100, true));
			fileTypes.Add(new FileType(".doc,.docx,.rtf,.txt,.pdf,.odt", "Documents", true));
			fileTypes.Add(new FileType(".xls,.xlsx,.csv,.ods", "Spreadsheets", true));
			fileTypes.Add(new FileType(".ppt,.pptx,.pps,.odp", "Presentations", true));
			fileTypes.Add(new FileType(".jpg,.jpeg,.gif,.png,.bmp,.tif,.tiff", "Pictures", true));
			fileTypes.Add(new FileType(".mp3,.wma,.wav,.ogg,.mid", "Music", true));
			fileTypes.Add(new FileType(".htm,.html,.mht", "Web pages", true));
			fileTypes.Add(new FileType("", "Other files", true, true));
			groupingByStr = "Type";
			currentTypes = fileTypes;
			reloadOptions();
		}

		/// <summary>
		/// Searches the index for the query, best match first
		/// </summary>
		/// <param name="query">The words to search for</param>
		/// <returns>The files that passed the filter</returns>
		public override ArrayList performSearch(string query) {
			plugin.invokeSearchStartedHandler();
			allResults = new ArrayList();
			OleDbDataReader reader = WISConnect.query(query);
			if (reader != null) {
				while (reader.Read()) {
					allResults.Add(new FileResult((string)reader["Path"], reader["DocAuthor"] as string ?? "", (DateTime)reader["Write"],
						Convert.ToInt64(reader["size"]), reader["Characterization"] as string ?? ""));
				}
				reader.Close();
			}
			//the index gives the best match first
			for (int i = 0; i < allResults.Count; i++) {
				((Result)allResults[i]).setRelevance(allResults.Count - i);
			}
			filter();

			RegistryAccess access = new RegistryAccess();
			if (access.openRegistry(plugin.pluginName)) {
				object searches = access.getSetting("numberOfSearches");
				access.writeSetting("numberOfSearches", (searches is int ? (int)searches : 0) + 1);
				access.closeRegistry();
			}
			plugin.invokeSearchFinishedHandler();
			plugin.invokeResultsChangedHandler();
			return lastResults;
		}

		/// <summary>
		/// Filters the last search's files into the current grouping's FilterTypes, and sorts
		/// them if a header is set
		/// </summary>
		private void filter() {
			if ("Location".Equals(groupingByStr)) {
				currentTypes = locationTypes;
			}
			else if ("Author".Equals(groupingByStr)) {
				currentTypes = new ArrayList();
				ArrayList authors = new ArrayList();
				foreach (FileResult result in allResults) {
					if (!result.getAuthor().Equals("") && !authors.Contains(result.getAuthor().ToLower())) {
						authors.Add(result.getAuthor().ToLower());
						currentTypes.Add(new PersonType(result.getAuthor(), result.getAuthor(), true));
					}
				}
				currentTypes.Add(new PersonType("", "Other authors", true, true));
			}
			else {
				currentTypes = fileTypes;
			}

			//a file that no type matches keeps no type of an earlier grouping
			foreach (Result result in allResults) {
				result.setFilterType(null);
			}
			FilterTypeFilter typeFilter = new FilterTypeFilter();
			typeFilter.setFilterTypes(currentTypes);
			lastResults = typeFilter.filterResults(allResults);
			if (sortingBy != null) {
				sort();
			}
		}

		/// <summary>
		/// Sorts the last results by the header, reversed when descending
		/// </summary>
		private void sort() {
			foreach (Result result in lastResults) {
				result.setSortBy(sortingBy);
			}
			lastResults.Sort();
			if (sortDesc) {
				lastResults.Reverse();
			}
		}

		/// <summary>
		/// A Grouping for each FilterType of the current grouping, with the files it matched
		/// </summary>
		public override ArrayList getGroupings() {
			ArrayList groupings = new ArrayList();
			foreach (FilterType type in currentTypes) {
				ArrayList matched = new ArrayList();
				foreach (FileResult result in lastResults) {
					if (result.getFilterType() == type || (result.getFilterType() == null && type.isOther())) {
						matched.Add(result);
					}
				}
				groupings.Add(new Grouping(type.getName(), type.getDefaultIcon(), matched, type.isAllowed()));
			}
			return groupings;
		}

		public override ArrayList getColumnHeaders() {
			return headers;
		}

		public override ArrayList getLastResults() {
			return lastResults;
		}

		/// <summary>
		/// Groups the last search's files again, by "Type", "Location" or "Author"
		/// </summary>
		public override void setGrouping(string inString) {
			base.setGrouping(inString);
			filter();
			plugin.invokeResultsChangedHandler();
		}

		public override void sortResultsBy(Header h) {
			sortingBy = h;
			sort();
			plugin.invokeResultsChangedHandler();
		}

		/// <summary>
		/// Reads the searched scopes of the index again, a LocationType for each
		/// </summary>
		public override void reloadOptions() {
			locationTypes = new ArrayList();
			RegistryKey scopesKey = Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath() + "\\Scopes");
			if (scopesKey != null) {
				foreach (string scope in scopesKey.GetValueNames()) {
					if (!",,0".Equals(scopesKey.GetValue(scope))) {
						locationTypes.Add(new LocationType(scope, scope, true));
					}
				}
				scopesKey.Close();
			}
			locationTypes.Add(new LocationType("", "Other locations", true, true));
		}

		/// <summary>
		/// Releases the results and the icons
		/// </summary>
		public override void closingNow() {
			allResults = new ArrayList();
			lastResults = new ArrayList();
			foreach (FileType type in fileTypes) {
				type.icons.Dispose();
			}
		}
	}
}
