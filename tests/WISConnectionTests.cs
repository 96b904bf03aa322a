/*
 * Tests the Windows Indexing Service layer through the catalog, the registry and OLE DB. It covers
 * queries and free SQL, the status loop's reports, stopping other catalogs, creating, saving and
 * deleting the index, the indexing priority, and service start values. Most tests first build a
 * catalog over the docs folder with the base class helper. The status of the catalog is then read
 * by running one round of the status loop on a thread of its own. The catalog's state fields are
 * set directly to reach each status text.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CIODMLib;
using Microsoft.Win32;
using WISConnection;
using Xunit;

public class WISConnectionTests : TestBase
{
	/// <summary>
	/// Registry key that holds the indexing priority values read back in the priority test.
	/// </summary>
	private const string contentIndex = @"SYSTEM\CurrentControlSet\Control\ContentIndex";

	/// <summary>
	/// Reads every remaining row, keeps only the file name of each Path, and closes the reader. A
	/// reader that was already advanced therefore yields only the rows after it.
	/// </summary>
	private static ArrayList paths(OleDbDataReader reader)
	{
		ArrayList paths = new ArrayList();
		while (reader.Read())
		{
			paths.Add(Path.GetFileName((string)reader["Path"]));
		}
		reader.Close();
		return paths;
	}

	[Fact]
	public void QueryGivesTheMatchingFilesInRankOrder()
	{
		createIndex("notes.txt", "the Heron flies", "heron.txt", "nothing here", "other.txt", "plain");

		// The quote marks in the search text do not make the query fail. heron.txt is returned
		// although only its name holds the word, and it ranks above notes.txt.
		Assert.Equal(new object[] { "heron.txt", "notes.txt" }, paths(WISConnect.query("'heron\"")).ToArray());
		Assert.Empty(paths(WISConnect.query("sparrow")));
	}

	[Fact]
	public void FreeQueryRunsTheGivenSqlAndRefusesOther()
	{
		createIndex("a.txt", "red green", "b.txt", "green", "c.txt", "blue");

		OleDbDataReader reader = WISConnect.freeQuery("select Path, size from SCOPE() where CONTAINS (Contents, '\"red\" WEIGHT(0.2)') or CONTAINS (Contents, '\"green\" WEIGHT(0.5)') order by rank desc");
		Assert.True(reader.Read());
		// The first row is a.txt: "red green" is 9 bytes, and it matches both weighted terms.
		Assert.Equal(9L, reader["size"]);
		// Only the selected columns can be read, so asking for Write throws.
		Assert.Throws<IndexOutOfRangeException>(() => reader["Write"]);
		// Reading continues after a.txt, so only b.txt remains. c.txt matches neither term.
		Assert.Equal(new object[] { "b.txt" }, paths(reader).ToArray());
		// Statements other than the allowed select give null instead of a reader.
		Assert.Null(WISConnect.freeQuery("DELETE FROM scope()"));
	}

	[Fact]
	public void QueryWithoutACatalogGivesNull()
	{
		Assert.Null(WISConnect.query("heron"));
	}

	/// <summary>
	/// Runs one round of the status loop on its own thread and gives what the handler got.
	/// </summary>
	private static object[] status()
	{
		WISIndex index = new WISIndex();
		object[] got = null;
		// Only some of the handler's arguments are kept, in the order start, stop, text, color,
		// detailed, total, toFilter, which the asserts index into. Calling exiting ends the loop
		// after this first report.
		index.addStatusHandler((start, stop, text, color, colorLabel, detailed, total, toFilter, filtered, size) =>
		{
			got = new object[] { start, stop, text, color, detailed, total, toFilter };
			index.exiting();
		});
		System.Threading.Thread thread = new System.Threading.Thread(index.getIndexStatus);
		thread.Start();
		Assert.True(thread.Join(5000));
		return got;
	}

	[Fact]
	public void IndexStatusFollowsTheCatalogAndStartStop()
	{
		// With no catalog, both buttons are off and the counts are zero.
		Assert.Equal(new object[] { false, false, "Indexing off!", Color.Red, "Cannot find indexing! Indexing off.", 0L, 0L }, status());
		createIndex("a.txt", "a", "b.txt", "b");
		// Two files are indexed and none wait for filtering, so only stop is enabled.
		Assert.Equal(new object[] { false, true, "100%, index up to date.", Color.ForestGreen, "100%, index up to date.", 2L, 0L }, status());

		new WISIndex().stopIndex();
		// After stopIndex only start is enabled, and the detailed text tells a paused catalog
		// apart from a stopped one.
		Assert.Equal(new object[] { true, false, "Indexing off!", Color.Red, "Index Catalog Paused! Indexing off.", 2L, 0L }, status());
		new WISIndex().startIndex();
		Assert.Equal("100%, index up to date.", status()[2]);

		((CatAdm)new AdminIndexServerClass().GetCatalogByName(WISConnect.catalogName)).StopCatalog();
		Assert.Equal("Index catalog stopped! Indexing off.", status()[4]);
		new WISIndex().startIndex();
		Assert.Equal("100%, index up to date.", status()[2]);
	}

	[Theory]
	[InlineData(0x001, 1, "75%, merging index...", "75%, performing shadow merge...")]
	[InlineData(0x004, 1, "75%, update required.", "75%, content scan required.")]
	[InlineData(0x010, 4, "0%, update in progress...", "0%, scanning.")]
	[InlineData(0x080, 6, "0%, update halted - low memory.", "0%, halted due to low memory.")]
	[InlineData(0x2000, 1, "Creating index (takes several minutes)", "Creating index (takes several minutes)")]
	[InlineData(0x011, 2, "50%, index updating...", "50%, index updating...")]
	[InlineData(0x011, 4, "Index updating...", "Index updating...")]
	public void IndexStatusTellsEachStateWithItsShareFiltered(int state, int toFilter, string text, string detailed)
	{
		// Four documents, so the share is (4 − toFilter) / 4. One left gives 75%, two give 50% and
		// four give 0%. Six, more than the total, is still shown as 0%. The expected text for
		// state 0x011 with four left has no share at all.
		createIndex("a.txt", "a", "b.txt", "b", "c.txt", "c", "d.txt", "d");
		CatAdm catalog = (CatAdm)new AdminIndexServerClass().GetCatalogByName(WISConnect.catalogName);
		catalog.IsUpToDate = false;
		catalog.StateInfo = state;
		catalog.DocumentsToFilter = toFilter;

		object[] got = status();

		Assert.Equal(new object[] { text, Color.Orange, detailed }, new object[] { got[2], got[3], got[4] });
	}

	[Fact]
	public void StopAllOtherCatalogsStopsEveryOtherCatalog()
	{
		AdminIndexServerClass server = new AdminIndexServerClass();
		createIndex();
		// Two extra catalogs are added, one running and one paused, to check that both end up
		// stopped.
		ICatAdm other = (ICatAdm)server.AddCatalog("Web", Path.Combine(folder, "web"));
		ICatAdm paused = (ICatAdm)server.AddCatalog("System", Path.Combine(folder, "system"));
		paused.PauseCatalog();

		WISIndex.stopAllOtherCatalogs();

		Assert.True(other.IsCatalogStopped() && paused.IsCatalogStopped());
		// The plugin's own catalog is left running.
		Assert.True(((ICatAdm)server.GetCatalogByName(WISConnect.catalogName)).IsCatalogRunning());
	}

	[Fact]
	public void CreateIndexWritesTheCatalogAndSearchesTheCheckedScopes()
	{
		File.WriteAllText(Path.Combine(docs, "kept.txt"), "x");
		Directory.CreateDirectory(Path.Combine(docs, "private"));
		File.WriteAllText(Path.Combine(docs, "private", "hidden.txt"), "x");
		ListView scopes = new ListView();
		scopes.Items.Add(docs).Checked = true;
		// The private folder is added unchecked, so hidden.txt must not be indexed.
		scopes.Items.Add(Path.Combine(docs, "private"));

		WISOptions.createIndex(Path.Combine(folder, "index"), scopes);

		RegistryKey catalog = Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath());
		Assert.Equal(Path.Combine(folder, "index"), catalog.GetValue("Location"));
		Assert.Equal(1, catalog.GetValue("GenerateCharacterization"));
		// The checked scope is stored as ",,5" and the unchecked one as ",,0".
		Assert.Equal(",,5", catalog.OpenSubKey("Scopes").GetValue(docs));
		Assert.Equal(",,0", catalog.OpenSubKey("Scopes").GetValue(Path.Combine(docs, "private")));
		// Only kept.txt counts, because the unchecked private scope holds the other file.
		Assert.Equal(1, ((ICatAdm)new AdminIndexServerClass().GetCatalogByName(WISConnect.catalogName)).TotalDocumentCount);
		Assert.True(Directory.Exists(Path.Combine(folder, "index")));
		Assert.True(new AdminIndexServerClass().IsRunning());
	}

	[Fact]
	public void SavePriorityWritesTheLevelAndNothingWhenItIsUnchanged()
	{
		// Under Mono a key's values are gone once another handle on it closes: each read opens it anew.
		Func<string, object> saved = name => Registry.LocalMachine.OpenSubKey(contentIndex).GetValue(name);
		WISOptions.savePriority(3);
		// Level 3 writes all three values.
		Assert.Equal(new object[] { 3, 100000, -1 }, new[] { saved("DesiredIndexingPerf"), saved("MaxFreshCount"), saved("MaxWordlistIo") });
		// Changing one value behind the options' back shows whether the next save writes again.
		Registry.LocalMachine.OpenSubKey(contentIndex, true).SetValue("MaxFreshCount", 7);

		WISOptions.savePriority(3);
		// Saving the same level leaves the changed value at 7, so nothing is written.
		Assert.Equal(7, saved("MaxFreshCount"));
		WISOptions.savePriority(1);
		Assert.Equal(new object[] { 1, 60000 }, new[] { saved("DesiredIndexingPerf"), saved("MaxFreshCount") });
		WISOptions.savePriority(4);
		// Level 4 leaves the stored level at 1.
		Assert.Equal(1, saved("DesiredIndexingPerf"));
	}

	[Fact]
	public void SaveLocationScopesAndDeleteIndexReadBack()
	{
		createIndex();
		ListView scopes = new ListView();
		scopes.Items.Add(Path.Combine(folder, "music"));
		scopes.Items.Add(folder).Checked = true;

		WISOptions.saveLocation(Path.Combine(folder, "index"));
		WISOptions.saveScopes(scopes);

		RegistryKey catalog = Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath());
		RegistryKey saved = catalog.OpenSubKey("Scopes");
		// Both scopes are saved under their paths, the unchecked one included.
		Assert.Equal(new[] { folder, Path.Combine(folder, "music") }, saved.GetValueNames().OrderBy(name => name));
		Assert.Equal(new[] { ",,0", ",,5" }, new[] { saved.GetValue(Path.Combine(folder, "music")), saved.GetValue(folder) });
		Assert.Equal(Path.Combine(folder, "index"), catalog.GetValue("Location"));

		WISOptions.deleteIndex();

		Assert.Null(Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath()));
		Assert.False(Directory.Exists(Path.Combine(folder, "index")));
		// With the catalog gone, queries give null.
		Assert.Null(WISConnect.query("x"));

		//with no index there is no folder to remove
		WISOptions.deleteIndex();
		// A second delete does not throw and leaves the key absent.
		Assert.Null(Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath()));
	}

	[Fact]
	public void SetBootWritesTheServiceStart()
	{
		Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\cisvc").SetValue("Start", 2);

		ServiceController2.setBoot("cisvc", ServiceStart.Disabled);

		// The test expects Disabled to be stored as a Start value of 4.
		Assert.Equal(4, Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\cisvc").GetValue("Start"));
	}
}
