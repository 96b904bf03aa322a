/*
 * A panel of six labels for one selected result. The constructor must run InitializeComponent
 * before setResult can write to the labels. setResult stores the result, then fills each label
 * from the FileResult's getters. A result that is not a FileResult, null included, blanks every
 * label.
 */
using SearchLibrary;
using SearchLibrary.Plugin;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the SearchDetails class: the details of the selected file
	/// </summary>
	public class FileDetails : SearchDetails {
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label folderLabel;
		private System.Windows.Forms.Label sizeLabel;
		private System.Windows.Forms.Label writtenLabel;
		private System.Windows.Forms.Label authorLabel;
		private System.Windows.Forms.Label summaryLabel;

		public FileDetails() {
			InitializeComponent();
		}

		/// <summary>
		/// Shows the file's details; a result that is not a file clears them
		/// </summary>
		/// <param name="inResult">The selected result</param>
		public override void setResult(Result inResult) {
			selectedResult = inResult;
			FileResult file = inResult as FileResult;
			nameLabel.Text = file == null ? "" : file.getFilename();
			folderLabel.Text = file == null ? "" : "Folder: " + file.getPath();
			// The size is rounded up to whole kilobytes: 1 byte shows 1 KB, 1024 shows 1 KB, 1025
			// shows 2 KB and 0 shows 0 KB.
			sizeLabel.Text = file == null ? "" : "Size: " + (file.getSize() + 1023) / 1024 + " KB";
			writtenLabel.Text = file == null ? "" : "Written: " + file.getWritten().ToString("g");
			authorLabel.Text = file == null ? "" : "Author: " + file.getAuthor();
			summaryLabel.Text = file == null ? "" : file.getSummary();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.nameLabel = new System.Windows.Forms.Label();
			this.folderLabel = new System.Windows.Forms.Label();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.writtenLabel = new System.Windows.Forms.Label();
			this.authorLabel = new System.Windows.Forms.Label();
			this.summaryLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.nameLabel.Location = new System.Drawing.Point(8, 8);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(284, 16);
			// 
			// folderLabel
			// 
			this.folderLabel.Location = new System.Drawing.Point(8, 28);
			this.folderLabel.Name = "folderLabel";
			this.folderLabel.Size = new System.Drawing.Size(284, 16);
			// 
			// sizeLabel
			// 
			this.sizeLabel.Location = new System.Drawing.Point(8, 48);
			this.sizeLabel.Name = "sizeLabel";
			this.sizeLabel.Size = new System.Drawing.Size(284, 16);
			// 
			// writtenLabel
			// 
			this.writtenLabel.Location = new System.Drawing.Point(8, 68);
			this.writtenLabel.Name = "writtenLabel";
			this.writtenLabel.Size = new System.Drawing.Size(284, 16);
			// 
			// authorLabel
			// 
			this.authorLabel.Location = new System.Drawing.Point(8, 88);
			this.authorLabel.Name = "authorLabel";
			this.authorLabel.Size = new System.Drawing.Size(284, 16);
			// 
			// summaryLabel
			// 
			this.summaryLabel.Location = new System.Drawing.Point(8, 108);
			this.summaryLabel.Name = "summaryLabel";
			this.summaryLabel.Size = new System.Drawing.Size(284, 84);
			// 
			// FileDetails
			// 
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.folderLabel);
			this.Controls.Add(this.sizeLabel);
			this.Controls.Add(this.writtenLabel);
			this.Controls.Add(this.authorLabel);
			this.Controls.Add(this.summaryLabel);
			this.Name = "FileDetails";
			this.Size = new System.Drawing.Size(300, 200);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
