using System;

namespace SearchLibrary.GUI
{
	/// <summary>
	/// A column of the results: its title, width and visibility, the value it shows for a result,
	/// and how it orders two results.
	/// </summary>
	public abstract class Header
	{
		public string name;
		public int width;
		public bool visible;
		
		/// <summary>
		/// The value shown in this column for the result.
		/// </summary>
		public abstract object provideMatch(Result inResult);
		
		/// <summary>
		/// The value the column sorts by; the shown value unless a subclass sorts by another.
		/// </summary>
		public virtual object provideComparatorMatch(Result inResult)
		{
			return provideMatch(inResult);
		}
		
		/// <summary>
		/// Orders two results by their comparator values, a null first.
		/// </summary>
		public virtual int CompareTo(Result compare1, Result compare2)
		{
			IComparable match1=(IComparable)provideComparatorMatch(compare1);
			object match2=provideComparatorMatch(compare2);
			if (match1==null)
			{
				return match2==null ? 0 : -1;
			}
			return match1.CompareTo(match2);
		}
	}
}
