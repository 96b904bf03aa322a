/*
 * An options panel that loads the index settings from the local machine registry when it is built
 * and hands them to WISOptions when saveSettings runs. The constructor fills the folder box and
 * the checked scope list from the catalog key, and fills the priority box from a separate key. The
 * add and remove buttons change only the list on screen. The create and delete buttons call
 * WISOptions at once, using the box and list as they stand.
 */
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using SearchLibrary.Plugin;
using WISConnection;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the SearchOptions class: the settings of the index, as
	/// they are saved in the registry
	/// </summary>
	public class FileSearchOptions : SearchOptions {
		private System.Windows.Forms.Label locationLabel;
		private System.Windows.Forms.TextBox locationBox;
		private System.Windows.Forms.Label scopesLabel;
		private System.Windows.Forms.ListView scopesList;
		private System.Windows.Forms.ColumnHeader folderColumn;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Label priorityLabel;
		private System.Windows.Forms.ComboBox priorityBox;
		private System.Windows.Forms.Button createButton;
		private System.Windows.Forms.Button deleteButton;

		/// <summary>
		/// Constructor: shows the saved index folder, scopes and priority
		/// </summary>
		public FileSearchOptions() {
			InitializeComponent();
			RegistryKey catalogKey = Registry.LocalMachine.OpenSubKey(WISConnect.getCatalogRegistryPath());
			if (catalogKey != null) {
				locationBox.Text = (string)catalogKey.GetValue("Location", "");
				RegistryKey scopesKey = catalogKey.OpenSubKey("Scopes");
				if (scopesKey != null) {
					foreach (string scope in scopesKey.GetValueNames()) {
						// A scope whose value is exactly ",,0" is shown unchecked; any other value
						// shows it checked.
						scopesList.Items.Add(scope).Checked = !",,0".Equals(scopesKey.GetValue(scope));
					}
					scopesKey.Close();
				}
				catalogKey.Close();
			}
			//normal priority until one is saved
			priorityBox.SelectedIndex = 1;
			RegistryKey generalKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\ContentIndex");
			if (generalKey != null) {
				object priority = generalKey.GetValue("DesiredIndexingPerf");
				// Only an int from 1 to 3 is used, mapped to the item index one lower, so 3
				// selects High; any other value keeps Normal.
				if (priority is int && (int)priority >= 1 && (int)priority <= 3) {
					priorityBox.SelectedIndex = (int)priority - 1;
				}
				generalKey.Close();
			}
		}

		/// <summary>
		/// Saves the index folder, the priority and the scopes
		/// </summary>
		public override void saveSettings() {
			WISOptions.saveLocation(locationBox.Text);
			// This reverses the constructor's mapping: Low, at index 0, is saved as 1.
			WISOptions.savePriority(priorityBox.SelectedIndex + 1);
			WISOptions.saveScopes(scopesList);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.locationLabel = new System.Windows.Forms.Label();
			this.locationBox = new System.Windows.Forms.TextBox();
			this.scopesLabel = new System.Windows.Forms.Label();
			this.scopesList = new System.Windows.Forms.ListView();
			this.folderColumn = new System.Windows.Forms.ColumnHeader();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.priorityLabel = new System.Windows.Forms.Label();
			this.priorityBox = new System.Windows.Forms.ComboBox();
			this.createButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// locationLabel
			// 
			this.locationLabel.Location = new System.Drawing.Point(8, 8);
			this.locationLabel.Name = "locationLabel";
			this.locationLabel.Size = new System.Drawing.Size(360, 16);
			this.locationLabel.Text = "Folder of the index:";
			// 
			// locationBox
			// 
			this.locationBox.Location = new System.Drawing.Point(8, 26);
			this.locationBox.Name = "locationBox";
			this.locationBox.Size = new System.Drawing.Size(360, 20);
			// 
			// scopesLabel
			// 
			this.scopesLabel.Location = new System.Drawing.Point(8, 56);
			this.scopesLabel.Name = "scopesLabel";
			this.scopesLabel.Size = new System.Drawing.Size(360, 16);
			this.scopesLabel.Text = "Folders to index (checked folders are searched):";
			// 
			// scopesList
			// 
			this.scopesList.CheckBoxes = true;
			this.scopesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.folderColumn});
			this.scopesList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.scopesList.Location = new System.Drawing.Point(8, 74);
			this.scopesList.Name = "scopesList";
			this.scopesList.Size = new System.Drawing.Size(270, 120);
			this.scopesList.View = System.Windows.Forms.View.Details;
			// 
			// folderColumn
			// 
			this.folderColumn.Width = 250;
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(284, 74);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(84, 24);
			this.addButton.Text = "Add folder...";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(284, 104);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(84, 24);
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// priorityLabel
			// 
			this.priorityLabel.Location = new System.Drawing.Point(8, 206);
			this.priorityLabel.Name = "priorityLabel";
			this.priorityLabel.Size = new System.Drawing.Size(110, 16);
			this.priorityLabel.Text = "Indexing priority:";
			// 
			// priorityBox
			// 
			this.priorityBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.priorityBox.Items.AddRange(new object[] {"Low", "Normal", "High"});
			this.priorityBox.Location = new System.Drawing.Point(120, 202);
			this.priorityBox.Name = "priorityBox";
			this.priorityBox.Size = new System.Drawing.Size(100, 21);
			// 
			// createButton
			// 
			this.createButton.Location = new System.Drawing.Point(8, 236);
			this.createButton.Name = "createButton";
			this.createButton.Size = new System.Drawing.Size(100, 24);
			this.createButton.Text = "Create index";
			this.createButton.Click += new System.EventHandler(this.createButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(114, 236);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(100, 24);
			this.deleteButton.Text = "Delete index";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// FileSearchOptions
			// 
			this.Controls.Add(this.locationLabel);
			this.Controls.Add(this.locationBox);
			this.Controls.Add(this.scopesLabel);
			this.Controls.Add(this.scopesList);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.priorityLabel);
			this.Controls.Add(this.priorityBox);
			this.Controls.Add(this.createButton);
			this.Controls.Add(this.deleteButton);
			this.Name = "FileSearchOptions";
			this.Size = new System.Drawing.Size(376, 268);
			this.ResumeLayout(false);
		}
		#endregion

		private void addButton_Click(object sender, System.EventArgs e) {
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			if (dialog.ShowDialog() == DialogResult.OK) {
				// A chosen folder is added already checked; cancelling the dialog adds nothing.
				scopesList.Items.Add(dialog.SelectedPath).Checked = true;
			}
		}

		private void removeButton_Click(object sender, System.EventArgs e) {
			// The selection is copied first so the loop does not walk SelectedItems while items
			// are being removed from the list.
			foreach (ListViewItem item in new ArrayList(scopesList.SelectedItems)) {
				scopesList.Items.Remove(item);
			}
		}

		private void createButton_Click(object sender, System.EventArgs e) {
			WISOptions.createIndex(locationBox.Text, scopesList);
		}

		private void deleteButton_Click(object sender, System.EventArgs e) {
			WISOptions.deleteIndex();
		}
	}
}
