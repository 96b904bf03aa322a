using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SearchLibrary.Plugin;
using WISConnection;

/// <summary>
/// Each test gets a folder of its own, closes the plugin that it opened, and removes the
/// registry keys that it created.
/// </summary>
public class TestBase : IDisposable
{
	protected string folder;
	protected string docs;
	// The plugin's name, under which it keeps settings of its own.
	protected string name = "Test " + Guid.NewGuid().ToString("N");
	private RegistryKey[] roots = { Registry.LocalMachine, Registry.CurrentUser, Registry.CurrentUser, Registry.CurrentUser, Registry.ClassesRoot, Registry.ClassesRoot };
	private string[] paths;
	private bool[] existed = new bool[6];

	protected FileSearchPlugin.FileSearchPlugin plugin;
	protected SearchComponent search;
	protected ArrayList calls = new ArrayList();

	public TestBase()
	{
		folder = Path.Combine(Path.GetTempPath(), "filesearch-" + Guid.NewGuid().ToString("N"));
		docs = Path.Combine(folder, "docs");
		Directory.CreateDirectory(docs);
		paths = new[] { "SYSTEM", @"Software\SearchLibrary", @"Software\SearchLibrary\File Search", @"Software\SearchLibrary\" + name, ".fst", "fstfile" };
		for (int i = 0; i < paths.Length; i++)
		{
			RegistryKey key = roots[i].OpenSubKey(paths[i]);
			existed[i] = key != null;
		}
	}

	public void Dispose()
	{
		if (plugin != null)
		{
			plugin.closingPlugin();
		}
		new CIODMLib.AdminIndexServerClass().Start();
		for (int i = 0; i < paths.Length; i++)
		{
			if (!existed[i])
			{
				roots[i].DeleteSubKeyTree(paths[i], false);
			}
		}
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Writes the files (name, text, name, text...) into docs and indexes docs, as the options
	/// panel does.
	/// </summary>
	protected void createIndex(params string[] files)
	{
		for (int i = 0; i < files.Length; i += 2)
		{
			File.WriteAllText(Path.Combine(docs, files[i]), files[i + 1]);
		}
		ListView scopes = new ListView();
		scopes.Items.Add(docs).Checked = true;
		WISOptions.createIndex(Path.Combine(folder, "index"), scopes);
	}

	/// <summary>
	/// The plugin as ThisPluginInterface.getPlugin creates it past the licence check, under the
	/// test's name.
	/// </summary>
	protected void open()
	{
		plugin = new FileSearchPlugin.FileSearchPlugin(name);
		search = plugin.getSearchComponent();
		plugin.setResultsChangedHandler(() => calls.Add("changed"));
		plugin.setSearchStartedHandler(() => calls.Add("started"));
		plugin.setSearchFinishedHandler(() => calls.Add("finished"));
	}

	protected class NamedPlugin : PluginInterface
	{
		private string pluginName;

		public NamedPlugin(string inName)
		{
			pluginName = inName;
		}

		public override string getPluginName()
		{
			return pluginName;
		}
	}

	protected static Control find(Control panel, string name)
	{
		return panel.Controls.Find(name, true)[0];
	}

	protected static void click(Control control)
	{
		typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
	}

	/// <summary>
	/// Runs the message loop until the condition holds, for five seconds at most.
	/// </summary>
	protected static bool waitFor(Func<bool> condition)
	{
		for (int i = 0; i < 100 && !condition(); i++)
		{
			Application.DoEvents();
			Thread.Sleep(50);
		}
		return condition();
	}
}
