/*
 * Builds a window around a plugin wrapper. A query row's Search button and grouping list drive the
 * wrapper's search component, and a details-view list shows the component's visible headers as
 * columns. The plugin's optional details panel and search bar are added when present. The wrapper
 * calls showResults back whenever results change, and that method rebuilds the list from the
 * component's groupings. Column clicks go back to the component, and selection goes to the details
 * panel.
 */
using System.Collections;
using System.Windows.Forms;
using SearchLibrary;
using SearchLibrary.GUI;
using SearchLibrary.Plugin;

namespace Host
{
	/// <summary>
	/// The search window of the example host, for any plugin: the plugin's search bar, a query,
	/// the results in their groups, and the selected result's details.
	/// </summary>
	public class SearchWindow : Form
	{
		public SearchPluginWrapper wrapper;
		private SearchComponent component;
		private SearchDetails details;
		/// <summary>
		/// Only visible headers, in the order their list columns are added, so a ColumnClick index
		/// maps straight to its header.
		/// </summary>
		private ArrayList columns=new ArrayList();
		private TextBox queryBox=new TextBox();
		private ComboBox groupingBox=new ComboBox();
		private ListView resultsList=new ListView();
		private Label messageLabel=new Label();

		/// <summary>
		/// Opens the search window for the plugin.
		/// </summary>
		public static SearchWindow show(SearchPluginWrapper inWrapper)
		{
			SearchWindow window=new SearchWindow(inWrapper);
			window.Show();
			return window;
		}

		public SearchWindow(SearchPluginWrapper inWrapper)
		{
			wrapper=inWrapper;
			component=wrapper.getSearchComponent();
			Text=wrapper.pluginName;
			ClientSize=new System.Drawing.Size(760, 480);

			Panel queryPanel=new Panel();
			queryPanel.Dock=DockStyle.Top;
			queryPanel.Height=30;
			queryBox.SetBounds(4, 4, 300, 22);
			Button searchButton=new Button();
			searchButton.Text="Search";
			searchButton.SetBounds(310, 3, 70, 24);
			searchButton.Click+=(sender, e) => component.performSearch(queryBox.Text);
			// Enter in the query box runs the search.
			AcceptButton=searchButton;
			groupingBox.DropDownStyle=ComboBoxStyle.DropDownList;
			groupingBox.Items.AddRange(new object[] { "Type", "Location", "Author" });
			// Set before SelectedIndexChanged is wired, so showing the current grouping doesn't
			// call setGrouping.
			groupingBox.SelectedItem=component.getGroupingBy();
			groupingBox.SetBounds(390, 4, 100, 22);
			groupingBox.SelectedIndexChanged+=(sender, e) => component.setGrouping((string)groupingBox.SelectedItem);
			queryPanel.Controls.AddRange(new Control[] { queryBox, searchButton, groupingBox });

			resultsList.View=View.Details;
			resultsList.FullRowSelect=true;
			resultsList.Dock=DockStyle.Fill;
			foreach (Header header in component.getColumnHeaders())
			{
				if (header.visible)
				{
					columns.Add(header);
					resultsList.Columns.Add(header.name, header.width);
				}
			}
			resultsList.ColumnClick+=resultsList_ColumnClick;
			resultsList.SelectedIndexChanged+=resultsList_SelectedIndexChanged;
			messageLabel.Dock=DockStyle.Bottom;
			messageLabel.Height=34;

			// The filling list goes in first and takes the space the docked controls leave; the
			// search bar, added last, docks above the query panel.
			Controls.Add(resultsList);
			details=wrapper.createSearchDetailsPanel();
			if (details!=null)
			{
				details.Dock=DockStyle.Right;
				Controls.Add(details);
			}
			Controls.Add(messageLabel);
			Controls.Add(queryPanel);
			if (wrapper.getSearchBar()!=null)
			{
				wrapper.getSearchBar().Dock=DockStyle.Top;
				Controls.Add(wrapper.getSearchBar());
			}
			wrapper.setResultsChangedHandler(showResults);
			// Closing the window is what tells the wrapper its plugin is closing.
			FormClosed+=(sender, e) => wrapper.closingPlugin();
		}

		/// <summary>
		/// Shows the last results in the groups that the plugin gives.
		/// </summary>
		private void showResults()
		{
			resultsList.BeginUpdate();
			resultsList.Items.Clear();
			resultsList.Groups.Clear();
			foreach (Grouping grouping in component.getGroupings())
			{
				// Hidden and empty groupings get no group header and no rows.
				if (!grouping.showGroup || grouping.results.Count==0)
				{
					continue;
				}
				// The header carries the count, as in "Documents (3)".
				ListViewGroup group=new ListViewGroup(grouping.groupingName + " (" + grouping.results.Count + ")");
				resultsList.Groups.Add(group);
				foreach (Result result in grouping.results)
				{
					// The full header list is passed, so which cells appear is left to the row,
					// not to the columns kept here.
					Row row=wrapper.createDisplayRow(result, component.getColumnHeaders());
					row.Group=group;
					resultsList.Items.Add(row);
				}
			}
			resultsList.EndUpdate();
			if (details!=null)
			{
				// Old rows are gone, so the details panel is cleared rather than left on a removed
				// result.
				details.setResult(null);
			}
			// The plugin's no-results message shows only when the last search found nothing, and
			// is blanked otherwise.
			messageLabel.Text=component.getLastResults().Count==0 ? wrapper.getNoResultsMessage() : "";
		}

		/// <summary>
		/// Sorts by the column; a second click on it reverses the order.
		/// </summary>
		private void resultsList_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			Header header=(Header)columns[e.Column];
			// A second click on the sorted header reverses the order; any other header first
			// resets it with setSortOrder(false).
			if (component.getSortBy()==header)
			{
				component.reverseSortOrder();
			}
			else
			{
				component.setSortOrder(false);
			}
			component.sortResultsBy(header);
		}

		private void resultsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// When the selection empties, the details panel keeps the last result it was shown.
			if (details!=null && resultsList.SelectedItems.Count>0)
			{
				details.setResult((Result)resultsList.SelectedItems[0].Tag);
			}
		}
	}
}
