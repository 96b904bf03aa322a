/*
 * xUnit tests of the file search plugin, built on the TestBase fixture and its fields: folder,
 * docs, createIndex, open, search, plugin and calls. They cover the licence check and the rows a
 * search gives. They also cover the Type, Location and Author groupings and sorting by a column.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using CIODMLib;
using SearchLibrary;
using SearchLibrary.GUI;
using SearchLibrary.Plugin;
using WISConnection;
using Xunit;

public class FileSearchTests : TestBase
{
	private string[] names(ArrayList results)
	{
		// Every result must be a FileResult, or the cast throws.
		return results.Cast<FileSearchPlugin.FileResult>().Select(r => r.getFilename()).ToArray();
	}

	[Fact]
	public void TheLicenceCheckRefusesWithoutARegistration()
	{
		ThisPluginInterface pluginInterface = new ThisPluginInterface();
		pluginInterface.setDirectory(folder);
		// A registration file the plugin has to reject.
		File.WriteAllText(Path.Combine(folder, "FileSearch.dat"), "123456789\n");
		SearchPluginWrapper wrapper = null;

		// A refusal may come as a null wrapper or a FormatException; either way the wrapper stays
		// null.
		try
		{
			wrapper = pluginInterface.getPlugin();
		}
		catch (FormatException)
		{
		}

		Assert.Null(wrapper);
	}

	[Fact]
	public void SearchGivesRowsWithNameAuthorAndDateInRankOrder()
	{
		// Name and content pairs: heron.txt matches only by name, page.html by its title, and
		// notes.txt by its text.
		createIndex("heron.txt", "x", "notes.txt", "a grey heron", "page.html", "<html><title>Herons</title><meta name=\"author\" content=\"Ann Lee\"></html>", "other.txt", "y");
		open();

		ArrayList rows = new ArrayList();
		foreach (Result result in search.performSearch("heron"))
		{
			Row row = plugin.createDisplayRow(result, search.getColumnHeaders());
			// Cells one and two are the author and the date.
			rows.Add(row.Text + "|" + row.SubItems[1].Text + "|" + row.SubItems[2].Text);
		}

		// Every row is expected to show the date of notes.txt, so all the files must be written on
		// the same day.
		string written = File.GetLastWriteTime(Path.Combine(docs, "notes.txt")).ToShortDateString();
		Assert.Equal(new[] { "heron.txt||" + written, "page.html|Ann Lee|" + written, "notes.txt||" + written }, rows.ToArray());
		Assert.Empty(search.performSearch("sparrow"));
		Assert.Empty(search.getLastResults());
		// Each search gives three listener calls.
		Assert.Equal(new[] { "started", "finished", "changed", "started", "finished", "changed" }, calls.ToArray());
		Assert.Equal(2, new NamedPlugin(name).getNumberOfSearches());
	}

	[Fact]
	public void GroupingsByTypeLocationAndAuthorCountTheirFiles()
	{
		string more = Path.Combine(folder, "more");
		Directory.CreateDirectory(more);
		// This folder lies outside docs and becomes a second searched scope; its author is spelled
		// "ann" in lower case.
		File.WriteAllText(Path.Combine(more, "d.html"), "kite <meta name=\"author\" content=\"ann\">");
		createIndex("a.txt", "kite", "b.html", "kite <meta name=\"author\" content=\"Ann\">", "c.xyz", "kite");
		((ICatAdm)new AdminIndexServerClass().GetCatalogByName(WISConnect.catalogName)).AddScope(more, false, null, null);
		open();
		search.performSearch("kite");
		Func<string> groups = () => string.Join(", ", search.getGroupings().Cast<Grouping>().Select(g => g.groupingName + " " + g.results.Count));

		Assert.Equal("Type", search.getGroupingBy());
		// a.txt is a document, b.html and d.html are web pages, and c.xyz falls in Other files.
		Assert.Equal("Documents 1, Spreadsheets 0, Presentations 0, Pictures 0, Music 0, Web pages 2, Other files 1", groups());
		search.setGrouping("Location");
		// Compared sorted, since the order of the location groups isn't asserted.
		Assert.Equal(new[] { docs + " 3", more + " 1", "Other locations 0" }.OrderBy(g => g), groups().Split(new[] { ", " }, 0).OrderBy(g => g));
		search.setGrouping("Author");
		// "Ann" and "ann" share a group; a.txt and c.xyz have no author.
		Assert.Equal("Ann 2, Other authors 2", groups());
		Assert.Equal(new[] { "a.txt", "c.xyz" }, names(((Grouping)search.getGroupings()[1]).results));
		search.setGrouping("Type");
		Assert.Equal(new[] { "c.xyz" }, names(((Grouping)search.getGroupings()[6]).results));
		// One search and three setGrouping calls make four changes.
		Assert.Equal(4, calls.Cast<string>().Count(call => call == "changed"));
	}

	[Fact]
	public void ResultsSortByAColumnAndTheOtherWayRound()
	{
		createIndex("b.txt", "kite", "a.txt", "kite", "c.txt", "kite");
		open();
		search.performSearch("kite");
		Header name = (Header)search.getColumnHeaders()[0];

		search.sortResultsBy(name);
		Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, names(search.getLastResults()));
		Assert.Same(name, search.getSortBy());
		search.reverseSortOrder();
		// Sorting again by the same header after reverseSortOrder gives descending names, and a
		// new search keeps that order.
		search.sortResultsBy(search.getColumnHeaders()[0] as Header);
		Assert.Equal(new[] { "c.txt", "b.txt", "a.txt" }, names(search.getLastResults()));
		Assert.Equal(new[] { "c.txt", "b.txt", "a.txt" }, names(search.performSearch("kite")));
	}
}
