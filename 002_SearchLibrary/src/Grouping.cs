/*
 * Named bundle of results with an icon. The three-argument constructor leaves showGroup at its
 * default of false, while the four-argument one sets it explicitly.
 */
using System.Collections;
using System.Drawing;

namespace SearchLibrary
{
	public class Grouping
	{
		public ArrayList results;
		
		public string groupingName;
		public bool showGroup;
		public Icon icon;
		
		public Grouping()
		{
		}
		
		public Grouping(string groupName, Icon inIcon, ArrayList resultList)
		{
			groupingName=groupName;
			results=resultList;
			icon=inIcon;
		}
		
		public Grouping(string groupName, Icon inIcon, ArrayList resultList, bool inShowGroup)
		{
			groupingName=groupName;
			results=resultList;
			showGroup=inShowGroup;
			icon=inIcon;
		}
	}
}
