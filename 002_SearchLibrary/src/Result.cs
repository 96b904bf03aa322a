/*
 * A single search result, or a group header or no-results row marked by the aGroup flag. Sorting
 * works through the Header passed to setSortBy, which caches that header's match value for this
 * result. CompareTo hands the comparison to that header and treats results as equal when no header
 * is set.
 */
using System;
using SearchLibrary.GUI;

namespace SearchLibrary
{
	public class Result:IComparable
	{
		protected bool aGroup=false;
		protected bool noResults=false;
		
		public Grouping group;
		public Header sortingBy;
		protected Object thisMatch;
		protected string noResultsDescription=null;
		public int relevance=0;
		
		public Result()
		{
		}
		
		public Result(Grouping inGroup)
		{
			aGroup=true;
			group=inGroup;
		}
		
		public bool isGroup()
		{
			return aGroup;
		}
		
		public void setGroup(bool inSetGroup)
		{
			aGroup=inSetGroup;
		}
		
		public bool isNoResults()
		{
			return noResults;
		}
		
		public void setNoResults(bool inR)
		{
			noResults=inR;
		}
		
		/// <summary>
		/// Unlike setNoResults(bool), this marks the result as a group and stores the description;
		/// it leaves the noResults flag unchanged.
		/// </summary>
		public void setNoResults(string inDesc)
		{
			aGroup=true;
			noResultsDescription=inDesc;
		}
		
		public string getNoResultsDescription()
		{
			return noResultsDescription;
		}
		
		public void setNoResultsDescription(string inN)
		{
			noResultsDescription=inN;
		}
		
		public virtual void setFilterType(FilterType inType)
		{
		}
		
		public void setSortBy(Header inSortBy)
		{
			sortingBy=inSortBy;
			if (sortingBy!=null)
			{
				thisMatch=sortingBy.provideMatch(this);
			}
		}
		
		/// <summary>
		/// obj is cast to Result without a check, so comparing with any other type throws
		/// InvalidCastException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (sortingBy!=null)
			{
				return sortingBy.CompareTo(this, (Result)obj);
			}
			return 0;
		}
		
		public int getRelevance()
		{
			return relevance;
		}
		
		public void setRelevance(int inRel)
		{
			relevance=inRel;
		}
	}
}
