using System.ComponentModel;
using System.Windows.Forms;
using WISConnection;

namespace SearchLibrary.Plugin
{
	/// <summary>
	/// Panel for the selected result. setResult does nothing here, so subclasses override it to
	/// show anything.
	/// </summary>
	public class SearchDetails : System.Windows.Forms.UserControl
	{
		protected Result selectedResult;
		protected ChangeHeightHandler changeHeightHandler=null;
		
		/// <summary>
		/// A delegate type of its own, distinct from SearchBar.ChangeHeightHandler although both
		/// have the same signature.
		/// </summary>
		public delegate void ChangeHeightHandler();
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public SearchDetails()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		public virtual void setResult(Result inResult)
		{
		}
		
		public void setChangeHeightHandler(ChangeHeightHandler hand)
		{
			changeHeightHandler =hand;
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
