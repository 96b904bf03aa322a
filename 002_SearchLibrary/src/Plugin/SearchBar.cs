/*
 * Base user control for a plugin's search bar. setDefaultWidth sets the width to 220 and then
 * calls the registered width handler, if there is one.
 */
using System.Windows.Forms;
using WISConnection;

namespace SearchLibrary.Plugin
{
	public class SearchBar : UserControl
	{
		public delegate void ChangeWidthHandler();
		protected ChangeWidthHandler changeWidthHandler=null;
		
		public delegate void ChangeHeightHandler();
		protected ChangeHeightHandler changeHeightHandler=null;
		
		public virtual void closingNow()
		{
		}
		
		public virtual void setDefaultWidth()
		{
			Width=220;
			if (changeWidthHandler!=null)
			{
				changeWidthHandler();
			}
		}
		
		public void setChangeWidthHandler(ChangeWidthHandler hand)
		{
			changeWidthHandler=hand;
		}
		
		public void setChangeHeightHandler(ChangeHeightHandler hand)
		{
			changeHeightHandler=hand;
		}
	}
}
