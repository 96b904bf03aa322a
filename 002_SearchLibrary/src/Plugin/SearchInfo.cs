/*
 * Base user control for a plugin's information panel, through which the host learns about a plugin
 * and acts on it. The host registers callbacks through the setters: open plugin, open options,
 * open URL, remove, check for or get a new version, and set as default. Each callback stays null
 * until it is set. The only one raised here is openPluginHandler, on a double-click of the panel.
 * The version, name and update URL accessors return 0 or null until overridden.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using WISConnection;

namespace SearchLibrary.Plugin
{
	public class SearchInfo : System.Windows.Forms.UserControl
	{
		public delegate void OpenPluginHandler(SearchInfo sender);
		protected OpenPluginHandler openPluginHandler=null;
		
		public delegate void OpenOptionsHandler(SearchInfo sender);
		protected OpenOptionsHandler openOptionsHandler=null;
		
		public delegate void OpenURLHandler(string URL, string tabTitle);
		protected OpenURLHandler openURLHandler=null;
		
		public delegate void RemovePluginHandler(SearchInfo sender);
		protected RemovePluginHandler removePluginHandler=null;
		
		public delegate void CheckNewVersionHandler(SearchInfo sender, bool notifyUser);
		protected CheckNewVersionHandler checkNewVersionHandler=null;
		
		public delegate void GetNewVersionHandler(SearchInfo sender);
		protected GetNewVersionHandler getNewVersionHandler=null;
		
		public delegate void DefaultPluginHandler(SearchInfo sender, bool setDefault);
		protected DefaultPluginHandler defaultPluginHandler=null;
		
		protected Result selectedResult;
		
		/// <summary>
		/// Only the one-argument constructor sets this; the parameterless constructor leaves it
		/// null.
		/// </summary>
		protected PluginInterface pluginInterface;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public SearchInfo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		/// <summary>
		/// Both constructors call InitializeComponent first, because that is where the DoubleClick
		/// handler is wired up.
		/// </summary>
		public SearchInfo(PluginInterface inInter)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			pluginInterface=inInter;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit Dispose call, not on the finalizer
			// path; base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		public void setOpenPluginHandler(OpenPluginHandler hand)
		{
			openPluginHandler=hand;
		}
		
		public void setGetNewVersionHandler(GetNewVersionHandler hand)
		{
			getNewVersionHandler=hand;
		}
		
		public void setCheckNewVersionHandler(CheckNewVersionHandler hand)
		{
			checkNewVersionHandler=hand;
		}
		
		public void setOpenOptionsHandler(OpenOptionsHandler hand)
		{
			openOptionsHandler=hand;
		}
		
		public void setRemovePluginHandler(RemovePluginHandler hand)
		{
			removePluginHandler=hand;
		}
		
		public void setDefaultPluginHandler(DefaultPluginHandler hand)
		{
			defaultPluginHandler=hand;
		}
		
		public void setOpenURLHandler(OpenURLHandler hand)
		{
			openURLHandler=hand;
		}
		
		/// <summary>
		/// Returns null unless overridden, so the base panel yields no plugin wrapper.
		/// </summary>
		public virtual SearchPluginWrapper createPluginInstance()
		{
			return null;
		}
		
		public virtual void setDefaultPlugin(bool isDefault)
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
			// SearchInfo
			// 
			this.Name = "SearchInfo";
			this.DoubleClick += new System.EventHandler(this.SearchInfo_DoubleClick);
		}
		#endregion
		
		protected void SearchInfo_DoubleClick(object sender, System.EventArgs e)
		{
			// With no handler registered, a double-click does nothing.
			if (openPluginHandler!=null)
			{
				openPluginHandler(this);
			}
		}
		
		public virtual void setNewVersionAvailable(bool avail)
		{
		}
		
		/// <summary>
		/// Returns 0 by default, so a subclass that does not override this reports version 0.
		/// </summary>
		public virtual double getVersion()
		{
			return 0;
		}
		
		public virtual string getPluginName()
		{
			return null;
		}
		
		public virtual string getUpdateURL()
		{
			return null;
		}
	}
}
