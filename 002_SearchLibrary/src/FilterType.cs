/*
 * Abstract base for one category that results can be sorted into. It holds whether the category is
 * allowed, how many results fell into it, its display name and whether it is the catch-all "other"
 * category. Subclasses supply provideMatchObject, which pulls the attribute to test out of a
 * Result, and matches, which tests that attribute. FilterTypeFilter resets each count with
 * clearCount and raises it with incrementCount as it classifies results.
 */
using System.Drawing;

namespace SearchLibrary
{
	public abstract class FilterType
	{
		public bool allowed;
		public int resultCount;
		public string name;
		public bool other;
		
		public bool userSpecified=false;
		public string userSpecifiedCaption;	//e.g. path
		
		public FilterType()
		{
		}
		
		public FilterType(bool inAllowed, string inName, bool inOther)
		{
			allowed=inAllowed;
			other=inOther;
			name=inName;
		}
		
		public void clearCount()
		{
			resultCount=0;
		}
		
		public void incrementCount()
		{
			resultCount++;
		}
		
		public int getResultCount()
		{
			return resultCount;
		}
		
		public bool isAllowed()
		{
			return allowed;
		}
		
		public void setAllowed(bool inAllowed)
		{
			allowed=inAllowed;
		}
		
		public string getName()
		{
			return name;
		}
		
		public void setName(string inName)
		{
			name=inName;
		}
		
		public bool isOther()
		{
			return other;
		}
		
		public void setOther(bool inOther)
		{
			other=inOther;
		}
		
		public override string ToString()
		{
			return name;
		}
		
		/// <summary>
		/// The argument is the object returned by provideMatchObject, so the two overrides must
		/// agree on its type.
		/// </summary>
		public abstract bool matches(object filename);
		
		public abstract object provideMatchObject(Result inResult);
		
		public virtual Icon getDefaultIcon()
		{
			return null;
		}
		
		public void setAllowUserSpecified(bool allowSpec)
		{
			userSpecified=allowSpec;
		}
		
		public bool allowUserSpecified()
		{
			return userSpecified;
		}
		
		public virtual void askUser()
		{
		}
		
		public string getUserSpecifiedCaption()
		{
			return userSpecifiedCaption;
		}
		
		public void setUserSpecifiedCaption(string inCaption)
		{
			userSpecifiedCaption=inCaption;
		}
	}
}
