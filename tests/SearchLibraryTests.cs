/*
 * Exercises the search library on its own: loading the plugin from its DLL, ordering plugins,
 * filtering and sorting results, filling list rows, calling host handlers, and looking up file
 * type icons and paths. Results come from a small helper that builds file results under "/data"
 * with dates counted from the start of 2020, so the expected orders follow from the days given.
 * The plugin order and icon tests write registry keys, which the base class removes after each
 * test.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FileSearchPlugin;
using Microsoft.Win32;
using SearchLibrary;
using SearchLibrary.Common;
using SearchLibrary.Filters;
using SearchLibrary.GUI;
using SearchLibrary.Plugin;
using Xunit;

public class SearchLibraryTests : TestBase
{
	/// <summary>
	/// Every result has size 10 and an empty summary. The days argument sets the written date, so
	/// days 1, 2 and 3 fall in that order.
	/// </summary>
	private static FileResult file(string name, string author = "", int days = 0)
	{
		return new FileResult(Path.Combine("/data", name), author, new DateTime(2020, 1, 1).AddDays(days), 10, "");
	}

	[Fact]
	public void FromFileGivesThePluginInterface()
	{
		// Loads the built plugin assembly from the test's own output folder.
		PluginInterface plugin = LoadFromFile.fromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileSearchPlugin.dll"));

		Assert.Equal("ThisPluginInterface", plugin.GetType().FullName);
		Assert.Equal("File Search", plugin.getPluginName());
	}

	[Fact]
	public void PluginsSortByTheirSearchesThenByName()
	{
		RegistryAccess access = new RegistryAccess();
		Assert.True(access.openRegistry(name + "\\b"));
		// Only plugin "b" gets a search count, set to 2. The other two have none saved under their
		// names.
		access.writeSetting("numberOfSearches", 2);
		access.closeRegistry();
		ArrayList plugins = new ArrayList { new NamedPlugin(name + "\\b"), new NamedPlugin(name + "\\a"), new NamedPlugin(name + "\\c") };

		plugins.Sort();

		// The name prefix is cut off before comparing. "b", with two searches, goes last, and "c"
		// is expected before "a".
		Assert.Equal(new[] { "c", "a", "b" }, plugins.ToArray().Select(p => ((PluginInterface)p).getPluginName().Substring(name.Length + 1)));
	}

	[Fact]
	public void FilterTypeFilterKeepsAllowedTypesAndCountsEach()
	{
		FileType documents = new FileType(".txt,.doc", "Documents", true);
		FileType pictures = new FileType(".png", "Pictures", false);
		// The fourth argument marks this type as the one that takes every extension no other type
		// lists.
		FileType others = new FileType("", "Other files", true, true);
		FilterTypeFilter filter = new FilterTypeFilter();
		filter.setFilterTypes(new ArrayList { documents, pictures, others });
		ArrayList files = new ArrayList { file("a.TXT"), file("b.png"), file("c.xyz"), file("d.doc") };

		ArrayList kept = filter.filterResults(files);

		// "a.TXT" is kept as a document, so extensions match regardless of case. "b.png" is
		// dropped because pictures are not allowed. "c.xyz" falls to the other files type.
		Assert.Equal(new object[] { files[0], files[2], files[3] }, kept.ToArray());
		// The dropped picture is still counted, so each count covers every matching file, allowed
		// or not.
		Assert.Equal(new[] { 2, 1, 1 }, new[] { documents.getResultCount(), pictures.getResultCount(), others.getResultCount() });
		Assert.Same(documents, ((FileResult)files[0]).getFilterType());

		others.setAllowed(false);
		Assert.Equal(new object[] { files[0], files[3] }, filter.filterResults(files).ToArray());
		// The documents count is still 2, not 4, so counts start again on each run.
		Assert.Equal(2, documents.getResultCount());
		filter.setFilterTypes(new ArrayList { pictures });
		// With only pictures listed, "c.xyz" has no type at all, and it is dropped like the
		// disallowed pictures.
		Assert.Empty(filter.filterResults(files));
		filter.setFilterTypes(null);
		// With no types set, the filter keeps every result.
		Assert.Equal(files.ToArray(), filter.filterResults(files).ToArray());
		Assert.Empty(filter.filterResults(null));
	}

	[Fact]
	public void ResultsSortByAColumnsHeader()
	{
		ArrayList files = new ArrayList { file("b.txt", "", 2), file("c.txt", "", 1), new Result(), file("a.txt", "", 3) };
		Header written = new HeaderWritten("Written", 100, true);

		foreach (Result result in files)
		{
			result.setSortBy(written);
		}
		files.Sort();
		// Dates 2, 1 and 3 days on sort as c, b, a. The plain result, which has no file, sorts
		// before all file results and maps to null here.
		Assert.Equal(new object[] { null, "c.txt", "b.txt", "a.txt" }, files.ToArray().Select(r => (r as FileResult)?.getFilename()));

		Header byName = new HeaderFilename("Name", 100, true);
		foreach (Result result in files)
		{
			result.setSortBy(byName);
		}
		files.Sort();
		// The name header gives null for the plain result, and that result still sorts first.
		Assert.Equal(new object[] { null, "a.txt", "b.txt", "c.txt" }, files.ToArray().Select(r => byName.provideMatch((Result)r)));
	}

	[Fact]
	public void RowShowsTheVisibleHeadersAndGroups()
	{
		Row row = new Row();
		row.setHeaders(new ArrayList { new HeaderFilename("Name", 100, true), new HeaderAuthor("Author", 100, false), new HeaderWritten("Written", 100, true) });
		FileResult result = file("a.txt", "Ann");
		row.setResult(result);

		// The author header is not visible, so the row holds only the name and the short date, in
		// header order.
		Assert.Equal(new[] { "a.txt", new DateTime(2020, 1, 1).ToShortDateString() }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
		Assert.Same(result, row.Tag);

		// A group result shows the group's name as the row's text.
		row.setResult(new Result(new Grouping("Documents", null, new ArrayList())));
		Assert.Equal("Documents", row.Text);
		Result none = new Result();
		none.setNoResults("Nothing found");
		row.setResult(none);
		Assert.Equal("Nothing found", row.Text);
	}

	[Fact]
	public void HandlersOfTheWrapperBarAndInfoPanelAreCalled()
	{
		ArrayList calls = new ArrayList();
		SearchPluginWrapper wrapper = new SearchPluginWrapper();
		wrapper.setResultsChangedHandler(() => calls.Add("changed"));
		wrapper.setSearchStartedHandler(() => calls.Add("started"));
		wrapper.setSearchFinishedHandler(() => calls.Add("finished"));
		wrapper.invokeSearchStartedHandler();
		wrapper.invokeSearchFinishedHandler();
		wrapper.invokeResultsChangedHandler();
		wrapper.disableResultsChangedHandler();
		// Invoked while disabled, so no "changed" is recorded. The next one after enabling is
		// recorded, which makes two in all.
		wrapper.invokeResultsChangedHandler();
		wrapper.enableResultsChangedHandler();
		wrapper.invokeResultsChangedHandler();

		SearchBar bar = new SearchBar();
		bar.Width = 500;
		bar.setChangeWidthHandler(() => calls.Add("width " + bar.Width));
		// The expected "width 220" shows that the default width is set before the handler runs.
		bar.setDefaultWidth();

		SearchInfo info = new SearchInfo();
		info.setOpenPluginHandler(sender => calls.Add(sender == info ? "open" : "?"));
		// A double click on the panel calls the open handler with the panel itself as sender.
		typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, new object[] { EventArgs.Empty });

		Assert.Equal(new[] { "started", "finished", "changed", "changed", "width 220", "open" }, calls.ToArray());
	}

	[Fact]
	public void FileTypeLooksItsIconUpAndEndsWithNoneFromTheShellStandIn()
	{
		Registry.ClassesRoot.CreateSubKey(".fst").SetValue("", "fstfile");
		// ".fst" gets an icon entry with an environment variable in its path. ".fsn" gets an empty
		// DefaultIcon key.
		Registry.ClassesRoot.CreateSubKey(@"fstfile\DefaultIcon").SetValue("", @"%SystemRoot%\system32\shell32.dll,3");
		Registry.ClassesRoot.CreateSubKey(".fsn").SetValue("", "fsnfile");
		Registry.ClassesRoot.CreateSubKey(@"fsnfile\DefaultIcon");

		FileType type = new FileType(".fst", "Test files", true);
		FileType others = new FileType("", "Other files", true, true);
		others.addNewIcon("/data/x.fst");
		others.addNewIcon("/data/x.unknown");

		Assert.Null(type.getDefaultIcon());
		Assert.Null(new FileType(".fsn", "Files with an empty icon key", true).getDefaultIcon());
		// Checks the field offset of the structure that the icon lookup passes to the shell.
		Assert.Equal(12, (int)Marshal.OffsetOf(typeof(SHFILEINFO), "dwAttributes"));
		Assert.Null(others.getIconFor("/data/x.fst"));
		// getIconPath is private, so it is called by reflection. The expected result shows
		// %SystemRoot% expanded in the registry value.
		Assert.Equal(@"C:\Windows\system32\shell32.dll,3", typeof(FileType).GetMethod("getIconPath", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(type, new object[] { ".fst" }));
	}

	[Fact]
	public void FixpathEndsInOneSeparator()
	{
		// A trailing separator is added when missing and doubled ones are cut to one. The root
		// stays "/".
		Assert.Equal(new[] { "/a/b/", "/a/b/", "/" }, new[] { TextMan.fixpath("/a/b"), TextMan.fixpath("/a/b//"), TextMan.fixpath("/") });
	}
}
