// An example host. The search program that loads the plugin is not part of this project: this
// does its part. It loads a plugin with LoadFromFile, shows its information panel, and opens the
// plugin's search window when the plugin's licence check lets it start.
using System;
using System.IO;
using System.Windows.Forms;
using SearchLibrary.Plugin;

namespace Host
{
	public class Program
	{
		private static PluginInterface plugin;
		private static SearchWindow searchWindow;

		/// <summary>
		/// Host.exe [plugin dll], by default the FileSearchPlugin.dll beside it.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			string dll=Path.GetFullPath(args.Length>0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileSearchPlugin.dll"));
			plugin=LoadFromFile.fromFile(dll);
			plugin.setDirectory(Path.GetDirectoryName(dll));

			SearchInfo info=plugin.getInfoPanel();
			info.setOpenPluginHandler(open);
			info.setOpenOptionsHandler(options);
			info.setRemovePluginHandler(sender => say("Remove " + sender.getPluginName() + "."));
			info.setCheckNewVersionHandler((sender, notifyUser) => say("Check " + sender.getUpdateURL() + " for a version newer than " + sender.getVersion() + "."));
			info.setGetNewVersionHandler(sender => say("Get the new version from " + sender.getUpdateURL() + "."));
			info.setDefaultPluginHandler((sender, isDefault) => say(sender.getPluginName() + (isDefault ? " is" : " is not") + " the default search."));
			info.setOpenURLHandler((url, title) => say(title + ": " + url));

			Button openButton=new Button();
			openButton.Text="Open";
			openButton.Dock=DockStyle.Bottom;
			openButton.Click+=(sender, e) => open(info);
			info.Dock=DockStyle.Fill;
			Form window=new Form();
			window.Text=plugin.getPluginTitle();
			window.ClientSize=new System.Drawing.Size(320, 170);
			window.Controls.Add(info);
			window.Controls.Add(openButton);
			Application.Run(window);
		}

		/// <summary>
		/// Asks the plugin's information panel to start it; a refusal ends in its purchase question.
		/// </summary>
		private static void open(SearchInfo sender)
		{
			SearchPluginWrapper wrapper=null;
			try
			{
				wrapper=sender.createPluginInstance();
			}
			catch (Exception e)
			{
				Console.WriteLine("The plugin refused to start: " + e.Message);
			}
			if (wrapper==null)
			{
				string address=plugin.askUserToRegister();
				if (address!=null)
				{
					say("Purchase it at " + address);
				}
				return;
			}
			searchWindow=SearchWindow.show(wrapper);
			searchWindow.FormClosed+=(s, e) => searchWindow=null;
		}

		/// <summary>
		/// The plugin's options in a dialog; OK saves them, and the open search reads them again.
		/// </summary>
		private static void options(SearchInfo sender)
		{
			SearchOptions panel=plugin.getOptionsPanel();
			Form dialog=new Form();
			Button ok=new Button();
			ok.Text="OK";
			ok.DialogResult=DialogResult.OK;
			ok.Dock=DockStyle.Bottom;
			panel.Dock=DockStyle.Fill;
			dialog.Text=plugin.getPluginTitle() + " options";
			dialog.ClientSize=new System.Drawing.Size(panel.Width, panel.Height + ok.Height);
			dialog.Controls.Add(panel);
			dialog.Controls.Add(ok);
			dialog.AcceptButton=ok;
			if (dialog.ShowDialog()==DialogResult.OK)
			{
				panel.saveSettings();
				if (searchWindow!=null)
				{
					searchWindow.wrapper.getSearchComponent().reloadOptions();
				}
			}
		}

		private static void say(string text)
		{
			Console.WriteLine(text);
			MessageBox.Show(text, plugin.getPluginTitle());
		}
	}
}
