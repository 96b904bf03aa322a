using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SearchLibrary.Plugin
{
	/// <summary>
	/// Options page base; subclasses add controls and persist them in saveSettings.
	/// </summary>
	public class SearchOptions : System.Windows.Forms.UserControl
	{
		protected System.ComponentModel.IContainer components = null;
		
		public SearchOptions()
		{
		}
		
		/// <summary>
		/// The base stores nothing.
		/// </summary>
		public virtual void saveSettings()
		{
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// SearchOptions
			// 
			this.Name = "SearchOptions";
			this.Load += new System.EventHandler(this.SearchOptions_Load);
		}
		#endregion
	
		private void SearchOptions_Load(object sender, System.EventArgs e)
		{
		}
	}
}
