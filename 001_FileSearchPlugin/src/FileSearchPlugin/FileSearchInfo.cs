/*
 * A panel showing the plugin's title and version, with buttons that do nothing themselves but pass
 * each click to a handler the host sets on the SearchInfo base. The title, version, name and
 * update address all come from static members of ThisPluginInterface. The plugin instance and the
 * purchase address come from the interface given to the constructor. Without that interface the
 * purchase link is hidden and createPluginInstance returns null.
 */
using SearchLibrary.Plugin;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the SearchInfo class: the plugin's title and version, with
	/// the actions that the host handles
	/// </summary>
	public class FileSearchInfo : SearchInfo {
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Button optionsButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button checkVersionButton;
		private System.Windows.Forms.Button getVersionButton;
		private System.Windows.Forms.CheckBox defaultCheckBox;
		private System.Windows.Forms.LinkLabel purchaseLink;

		/// <summary>
		/// Constructor without the plugin interface: no purchase link, and no plugin instance
		/// </summary>
		public FileSearchInfo() {
			InitializeComponent();
			// Hidden so that its click, which calls into pluginInterface, cannot be raised when no
			// interface was given.
			purchaseLink.Visible = false;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inInter">The plugin interface that starts the plugin</param>
		public FileSearchInfo(ThisPluginInterface inInter) : base(inInter) {
			InitializeComponent();
		}

		/// <summary>
		/// Starts the plugin through the plugin interface, which checks the licence
		/// </summary>
		public override SearchPluginWrapper createPluginInstance() {
			// Null when the panel was built without an interface, so callers must check the
			// result.
			if (pluginInterface == null)
				return null;
			return pluginInterface.getPlugin();
		}

		public override void setDefaultPlugin(bool isDefault) {
			defaultCheckBox.Checked = isDefault;
		}

		public override void setNewVersionAvailable(bool avail) {
			getVersionButton.Visible = avail;
		}

		public override double getVersion() {
			return ThisPluginInterface.version;
		}

		public override string getPluginName() {
			return ThisPluginInterface.pluginName;
		}

		public override string getUpdateURL() {
			return ThisPluginInterface.updateURL;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.titleLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.optionsButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.checkVersionButton = new System.Windows.Forms.Button();
			this.getVersionButton = new System.Windows.Forms.Button();
			this.defaultCheckBox = new System.Windows.Forms.CheckBox();
			this.purchaseLink = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.titleLabel.Location = new System.Drawing.Point(8, 8);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(300, 18);
			this.titleLabel.Text = ThisPluginInterface.pluginTitle;
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(8, 28);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(300, 16);
			this.versionLabel.Text = "Version " + ThisPluginInterface.version;
			// 
			// optionsButton
			// 
			this.optionsButton.Location = new System.Drawing.Point(8, 52);
			this.optionsButton.Name = "optionsButton";
			this.optionsButton.Size = new System.Drawing.Size(70, 24);
			this.optionsButton.Text = "Options";
			this.optionsButton.Click += new System.EventHandler(this.optionsButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Location = new System.Drawing.Point(84, 52);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(70, 24);
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// checkVersionButton
			// 
			this.checkVersionButton.Location = new System.Drawing.Point(160, 52);
			this.checkVersionButton.Name = "checkVersionButton";
			this.checkVersionButton.Size = new System.Drawing.Size(148, 24);
			this.checkVersionButton.Text = "Check for a new version";
			this.checkVersionButton.Click += new System.EventHandler(this.checkVersionButton_Click);
			// 
			// getVersionButton
			// 
			this.getVersionButton.Location = new System.Drawing.Point(160, 80);
			this.getVersionButton.Name = "getVersionButton";
			this.getVersionButton.Size = new System.Drawing.Size(148, 24);
			this.getVersionButton.Text = "Get the new version";
			this.getVersionButton.Visible = false;
			this.getVersionButton.Click += new System.EventHandler(this.getVersionButton_Click);
			// 
			// defaultCheckBox
			// 
			this.defaultCheckBox.Location = new System.Drawing.Point(8, 82);
			this.defaultCheckBox.Name = "defaultCheckBox";
			this.defaultCheckBox.Size = new System.Drawing.Size(146, 20);
			this.defaultCheckBox.Text = "Default search";
			this.defaultCheckBox.Click += new System.EventHandler(this.defaultCheckBox_Click);
			// 
			// purchaseLink
			// 
			this.purchaseLink.Location = new System.Drawing.Point(8, 110);
			this.purchaseLink.Name = "purchaseLink";
			this.purchaseLink.Size = new System.Drawing.Size(300, 16);
			this.purchaseLink.Text = "Purchase " + ThisPluginInterface.pluginTitle;
			this.purchaseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.purchaseLink_LinkClicked);
			// 
			// FileSearchInfo
			// 
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.optionsButton);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.checkVersionButton);
			this.Controls.Add(this.getVersionButton);
			this.Controls.Add(this.defaultCheckBox);
			this.Controls.Add(this.purchaseLink);
			this.Name = "FileSearchInfo";
			this.Size = new System.Drawing.Size(316, 134);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Each handler is checked for null because the host may leave any of them unset; an unset
		/// handler makes the click do nothing.
		/// </summary>
		private void optionsButton_Click(object sender, System.EventArgs e) {
			if (openOptionsHandler != null)
				openOptionsHandler(this);
		}

		private void removeButton_Click(object sender, System.EventArgs e) {
			if (removePluginHandler != null)
				removePluginHandler(this);
		}

		private void checkVersionButton_Click(object sender, System.EventArgs e) {
			if (checkNewVersionHandler != null)
				checkNewVersionHandler(this, true);
		}

		private void getVersionButton_Click(object sender, System.EventArgs e) {
			if (getNewVersionHandler != null)
				getNewVersionHandler(this);
		}

		/// <summary>
		/// By the time Click is raised the box has already toggled, so the handler receives the new
		/// state.
		/// </summary>
		private void defaultCheckBox_Click(object sender, System.EventArgs e) {
			if (defaultPluginHandler != null)
				defaultPluginHandler(this, defaultCheckBox.Checked);
		}

		private void purchaseLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			if (openURLHandler != null)
				openURLHandler(pluginInterface.getPurchaseAddress(), ThisPluginInterface.pluginTitle);
		}
	}
}
