using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SearchLibrary.Plugin;
using WISConnection;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the SearchBar class: the status of the index, with buttons
	/// to start and stop it
	/// </summary>
	public class FileSearchBar : SearchBar {
		private WISIndex index;
		private Thread statusThread;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label colorLabel;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// Constructor: starts following the status of the index on a thread of its own
		/// </summary>
		/// <param name="plugin">The plugin that the index controller is handed to</param>
		public FileSearchBar(FileSearchPlugin plugin) {
			InitializeComponent();
			index = new WISIndex();
			plugin.setIndexController(index);
			index.addStatusHandler(new WISIndex.IndexStatusHandler(indexStatusChanged));
			statusThread = new Thread(new ThreadStart(index.getIndexStatus));
			statusThread.IsBackground = true;
			statusThread.Start();
		}

		/// <summary>
		/// Called by the index on its own thread, so the status is shown on the panel's thread
		/// </summary>
		private void indexStatusChanged(bool startEnabled, bool stopEnabled, string statusText, Color statusColor, string statusColorLabel,
			string detailedStat, long totalDocs, long toFilter, long filtered, long indSize) {
			BeginInvoke((MethodInvoker)delegate {
				colorLabel.BackColor = statusColor;
				colorLabel.Text = statusColorLabel;
				statusLabel.Text = statusText;
				toolTip.SetToolTip(statusLabel, detailedStat);
				startButton.Enabled = startEnabled;
				stopButton.Enabled = stopEnabled;
			});
		}

		/// <summary>
		/// Ends the thread that follows the index
		/// </summary>
		public override void closingNow() {
			index.exiting();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.colorLabel = new System.Windows.Forms.Label();
			this.statusLabel = new System.Windows.Forms.Label();
			this.startButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// colorLabel
			// 
			this.colorLabel.Location = new System.Drawing.Point(4, 6);
			this.colorLabel.Name = "colorLabel";
			this.colorLabel.Size = new System.Drawing.Size(16, 16);
			this.colorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// statusLabel
			// 
			this.statusLabel.Location = new System.Drawing.Point(24, 6);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(192, 16);
			this.statusLabel.Text = "Reading the index status...";
			// 
			// startButton
			// 
			this.startButton.Enabled = false;
			this.startButton.Location = new System.Drawing.Point(24, 26);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(60, 22);
			this.startButton.Text = "Start";
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// stopButton
			// 
			this.stopButton.Enabled = false;
			this.stopButton.Location = new System.Drawing.Point(88, 26);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(60, 22);
			this.stopButton.Text = "Stop";
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// FileSearchBar
			// 
			this.Controls.Add(this.colorLabel);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.stopButton);
			this.Name = "FileSearchBar";
			this.Size = new System.Drawing.Size(220, 52);
			this.ResumeLayout(false);
		}
		#endregion

		private void startButton_Click(object sender, System.EventArgs e) {
			startButton.Enabled = false;
			index.startIndex();
		}

		private void stopButton_Click(object sender, System.EventArgs e) {
			stopButton.Enabled = false;
			index.stopIndex();
		}
	}
}
