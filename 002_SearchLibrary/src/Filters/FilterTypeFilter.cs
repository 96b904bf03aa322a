using System.Collections;
using System.Windows.Forms;


namespace SearchLibrary.Filters
{
	/// <summary>
	/// Counts results per filter type and keeps only results that match an allowed type, or match
	/// no type while the "others" type is allowed.
	/// </summary>
	public class FilterTypeFilter : SearchFilter
	{
		private ArrayList filterTypes;
		private bool allowDuplicates=false;
		
		public FilterTypeFilter()
		{
		}
		
		public void setFilterTypes(ArrayList filterTypesIn)
		{
			filterTypes=filterTypesIn;
		}
		
		private FilterType findOthers()
		{
			//This method returns the FilterType which is marked as being the "others"
			FilterType returnVal=null;
			
			if (filterTypes!=null)
			{
				int count=filterTypes.Count;
				FilterType temp=null;
				// Stops at the first type marked as "others"; any later one is ignored.
				for (int i=0; i<count && returnVal==null; i++)
				{
					temp=(FilterType)filterTypes[i];
					if (temp.isOther())
					{
						returnVal=temp;
					}
				}
			}
			return returnVal;
		}
		
		public override ArrayList filterResults(ArrayList inResults)
		{
			if (inResults==null)
			{
				return new ArrayList();
			}
			
			ArrayList fileTypes=new ArrayList();
			if (filterTypes!=null)
			{
				// Counts are reset on every call, so they always reflect only the latest result
				// set.
				for (int i=0; i<filterTypes.Count; i++)
				{
					((FilterType)filterTypes[i]).clearCount();
				}
				
				if (inResults!=null)
				{
					int resultsCount=inResults.Count;
					// An empty but non-null type list keeps nothing, because no type can match and
					// there is no "others".
					int typesCount=filterTypes.Count;
					
					bool defaultAllowed=false;
					FilterType others=findOthers();
					if (others!=null)
					{
						defaultAllowed=others.allowed;
					}
					
					bool added=false;
					bool addToFinalList;
					object inObject;
					FilterType temp;
					//For each of the search results
					for (int resultNum=0; resultNum<resultsCount; resultNum++)
					{
						added=false;
						addToFinalList=false;
						Result inRes=(Result)inResults[resultNum];
						
						//Get the appropriate type
						//according to the grouping, this is either the
						//directory or the file name or some other attribute
						if (typesCount>0)
						{
							// The match object comes from the first type and is compared against
							// every type, so all types are expected to derive it the same way.
							inObject=((FilterType)filterTypes[0]).provideMatchObject(inRes);
						}
						else
						{
							inObject=null;
						}
						
						//Compare it with each of the file types
						for (int typeNum=0; typeNum<typesCount && (!added || allowDuplicates); typeNum++)
						{
							temp=(FilterType)filterTypes[typeNum];
							// The "others" type is skipped here and counted only when nothing else
							// matched.
							if (temp.matches(inObject) && temp!=others)
							{
								inRes.setFilterType(temp);
								added=true;
								if (!addToFinalList)
								{
									addToFinalList=temp.isAllowed();
								}
							
								//Update the file type results count
								temp.incrementCount();
							}
						}
						
						//if there is an others, make it match
						if (!added)
						{
							//there was no filters which matched
							if (others!=null)
							{
								others.incrementCount();
							}
							
							//if the default is allowed
							if (defaultAllowed)
							{
								// With no "others" type, unmatched results are dropped.
								addToFinalList=true;
							}
						}
						
						//if we were added to any filter groups AND one of them was allowed
						//then add the item to the final results.
						if (addToFinalList)
						{
							fileTypes.Add(inRes);
						}
					}
				}
			}
			else
			{
				// With no type list, every result passes unfiltered in a new list.
				fileTypes=(ArrayList)inResults.Clone();
			}
			return fileTypes;
		}
		
		public void setAllowDuplicates(bool inAllowDuplicates)
		{
			allowDuplicates=inAllowDuplicates;
		}
	}
}
