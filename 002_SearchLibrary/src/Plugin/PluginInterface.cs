/*
 * Base class that a plugin assembly derives from. Every accessor returns null, and setDirectory
 * does nothing, until a subclass overrides them. Plugins order themselves by the number of
 * searches recorded for them, with ties broken by name.
 */
using System;
using WISConnection;
using SearchLibrary.Common;

namespace SearchLibrary.Plugin
{
	public class PluginInterface : IComparable
	{
		public virtual SearchPluginWrapper getPlugin()
		{
			return null;
		}
		
		public virtual SearchInfo getInfoPanel()
		{
			return null;
		}
		
		public virtual SearchOptions getOptionsPanel()
		{
			return null;
		}
		
		public virtual string getPluginName()
		{
			return null;
		}
		
		public virtual string getDirectory()
		{
			return null;
		}
		
		public virtual void setDirectory(string inDir)
		{
		}
		
		public virtual string getPluginTitle()
		{
			return null;
		}
		
		public virtual string askUserToRegister()
		{
			return null;
		}
		
		public virtual string getSystemTrayText()
		{
			return null;
		}
		
		public virtual string getPurchaseAddress()
		{
			return null;
		}
		
		public virtual string getAffiliatePurchaseAddress()
		{
			return null;
		}
		
		public virtual string getStaticPurchaseAddress()
		{
			return null;
		}
		
		public int CompareTo(object obj)
		{
			if (obj is PluginInterface)
			{
				// Orders plugins by search count, smallest first. On equal counts, the other
				// plugin's name is compared against this one, so names run in reverse alphabetical
				// order: with equal counts, "B" sorts before "A".
				int compRes=getNumberOfSearches().CompareTo(((PluginInterface)obj).getNumberOfSearches());
				if (compRes==0)
				{
					compRes=((PluginInterface)obj).getPluginName().CompareTo(getPluginName());
				}
				return compRes;
			}
			
			// Any object that is not a PluginInterface compares as equal.
			return 0;
		}
		
		/// <summary>
		/// Reads numberOfSearches through RegistryAccess, opened by plugin name. Returns 0 when
		/// opening fails or the stored value is not an int.
		/// </summary>
		public int getNumberOfSearches()
		{
			int number=0;
			RegistryAccess ra=new RegistryAccess();
			if (ra.openRegistry(getPluginName()))
			{
				object inObj=ra.getSetting("numberOfSearches");
				if (inObj is int)
				{
					number=(int)inObj;
				}
			}
			return number;
		}
	}
}
