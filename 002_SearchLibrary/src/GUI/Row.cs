using System.Collections;
using System.Windows.Forms;

namespace SearchLibrary.GUI
{
	/// <summary>
	/// One row of the results list: a cell for each visible header. The row's Tag holds its result.
	/// </summary>
	public class Row : ListViewItem
	{
		protected ArrayList headers=new ArrayList();
		
		public void setHeaders(ArrayList inHeaders)
		{
			headers=inHeaders;
		}
		
		/// <summary>
		/// Fills the cells from the headers set before; a group shows its no-results description
		/// or else its grouping's name.
		/// </summary>
		public void setResult(Result inResult)
		{
			Tag=inResult;
			SubItems.Clear();
			if (inResult.isGroup())
			{
				Text=inResult.getNoResultsDescription()!=null ? inResult.getNoResultsDescription() : inResult.group.groupingName;
				return;
			}
			bool first=true;
			foreach (Header h in headers)
			{
				if (h.visible)
				{
					object match=h.provideMatch(inResult);
					string text=match==null ? "" : match.ToString();
					if (first)
					{
						Text=text;
					}
					else
					{
						SubItems.Add(text);
					}
					first=false;
				}
			}
		}
	}
}
