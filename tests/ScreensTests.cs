/*
 * Drives the plugin's screens the way a user would, by placing the search bar or an options panel
 * on a shown form, setting fields and raising clicks. It then checks the labels, the registry and
 * the index folder. The index status test follows the bar through up to date, stopped and
 * restarted, and ends by closing the plugin and waiting for its status thread. The other tests
 * check that the details panel fills from a result, that options survive a reopen, and that each
 * information panel action reaches the handler the host set.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FileSearchPlugin;
using Microsoft.Win32;
using SearchLibrary;
using SearchLibrary.Plugin;
using WISConnection;
using Xunit;

public class ScreensTests : TestBase
{
	[Fact]
	public void TheIndexStatusShowsAndFollowsTheIndex()
	{
		createIndex("a.txt", "a");
		open();
		SearchBar bar = plugin.getSearchBar();
		Form form = new Form();
		form.Controls.Add(bar);
		form.Show();
		Control status = find(bar, "statusLabel"), color = find(bar, "colorLabel");

		// The label changes on the status thread, so the check keeps pumping messages until both
		// the text and the enabled stop button appear together.
		Assert.True(waitFor(() => status.Text == "100%, index up to date." && find(bar, "stopButton").Enabled));
		Assert.Equal(Color.ForestGreen, color.BackColor);
		click(find(bar, "stopButton"));
		Assert.True(waitFor(() => status.Text == "Indexing off!" && find(bar, "startButton").Enabled));
		Assert.Equal(new object[] { Color.Red, "!" }, new object[] { color.BackColor, color.Text });
		click(find(bar, "startButton"));
		Assert.True(waitFor(() => status.Text == "100%, index up to date."));

		// The status thread is private, so it is read by reflection here, before closing, to check
		// that closing the plugin ends it within three seconds.
		Thread thread = (Thread)typeof(FileSearchBar).GetField("statusThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar);
		plugin.closingPlugin();
		Assert.True(thread.Join(3000));
		// Cleared so that Dispose does not close the same plugin a second time.
		plugin = null;
		form.Close();
	}

	[Fact]
	public void DetailsShowTheSelectedFile()
	{
		open();
		SearchDetails details = plugin.createSearchDetailsPanel();

		details.setResult(new FileResult("/data/a.txt", "Ann", new DateTime(2020, 1, 2, 3, 4, 0), 2048, "Once upon a time"));
		// 2048 bytes is expected to show as "Size: 2 KB". The folder is the path up to and
		// including its last separator, "/data/". The date uses the general "g" format of the
		// current culture.
		Assert.Equal(new[] { "a.txt", "Folder: /data/", "Size: 2 KB", "Written: " + new DateTime(2020, 1, 2, 3, 4, 0).ToString("g"), "Author: Ann", "Once upon a time" },
			new[] { "nameLabel", "folderLabel", "sizeLabel", "writtenLabel", "authorLabel", "summaryLabel" }.Select(name => find(details, name).Text));
		// An empty result clears what the previous result filled in.
		details.setResult(new Result());
		Assert.Equal("", find(details, "nameLabel").Text);
	}

	[Fact]
	public void OptionsCreateSaveAndDeleteTheIndex()
	{
		string more = Path.Combine(folder, "more");
		SearchOptions options = new ThisPluginInterface().getOptionsPanel();
		Form form = new Form();
		form.Controls.Add(options);
		form.Show();
		find(options, "locationBox").Text = Path.Combine(folder, "index");
		ListView scopes = (ListView)find(options, "scopesList");
		// Both scopes are checked, so creating the index must register each of them.
		scopes.Items.Add(docs).Checked = true;
		scopes.Items.Add(more).Checked = true;

		click(find(options, "createButton"));
		Assert.Equal(",,5", Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath() + "\\Scopes").GetValue(more));

		// Unchecking the second scope and removing the selected first one leaves only "more",
		// unchecked, for the saved settings.
		scopes.Items[1].Checked = false;
		scopes.Items[0].Selected = true;
		click(find(options, "removeButton"));
		((ComboBox)find(options, "priorityBox")).SelectedIndex = 2;
		options.saveSettings();

		// A new panel reads everything back from storage: the location, the one remaining scope
		// with its unchecked state, and priority index 2.
		SearchOptions reopened = new ThisPluginInterface().getOptionsPanel();
		ListView saved = (ListView)find(reopened, "scopesList");
		Assert.Equal(new object[] { Path.Combine(folder, "index"), 1, more, false, 2 },
			new object[] { find(reopened, "locationBox").Text, saved.Items.Count, saved.Items[0].Text, saved.Items[0].Checked, ((ComboBox)find(reopened, "priorityBox")).SelectedIndex });

		click(find(reopened, "deleteButton"));
		Assert.Null(Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath()));
		Assert.False(Directory.Exists(Path.Combine(folder, "index")));
		// After the delete, a fresh options panel finds no saved location.
		Assert.Equal("", find(new FileSearchOptions(), "locationBox").Text);
		form.Close();
	}

	[Fact]
	public void TheInformationPanelsActionsReachTheHostsHandlers()
	{
		ThisPluginInterface pluginInterface = new ThisPluginInterface();
		pluginInterface.setDirectory(folder);
		SearchInfo info = pluginInterface.getInfoPanel();
		// Every handler appends to the shared calls list, so the final assert checks both which
		// handlers ran and in what order.
		info.setOpenOptionsHandler(sender => calls.Add("options"));
		info.setRemovePluginHandler(sender => calls.Add("remove"));
		info.setCheckNewVersionHandler((sender, notifyUser) => calls.Add("check " + notifyUser));
		info.setGetNewVersionHandler(sender => calls.Add("get"));
		info.setDefaultPluginHandler((sender, isDefault) => calls.Add("default " + isDefault));
		info.setOpenURLHandler((url, title) => calls.Add(url + " " + title));

		foreach (string button in new[] { "optionsButton", "removeButton", "checkVersionButton", "getVersionButton" })
		{
			click(find(info, button));
		}
		// The box starts checked, so the click turns it off and the handler gets false.
		info.setDefaultPlugin(true);
		click(find(info, "defaultCheckBox"));
		LinkLabel purchase = (LinkLabel)find(info, "purchaseLink");
		// A link click cannot be raised through a public member, so OnLinkClicked is invoked with
		// the panel's first link.
		typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(purchase, new object[] { new LinkLabelLinkClickedEventArgs(purchase.Links[0]) });

		Assert.Equal(new[] { "options", "remove", "check True", "get", "default False", ThisPluginInterface.getPurchaseURL() + " Local File Search" }, calls.ToArray());
		Assert.Throws<FormatException>(() => info.createPluginInstance());
		Assert.Null(new FileSearchInfo().createPluginInstance());
	}
}
