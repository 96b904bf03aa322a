using System;
using SearchLibrary.GUI;

namespace FileSearchPlugin {
	/// <summary>
	/// Header derived class for the author of a file
	/// </summary>
	public class HeaderAuthor : Header {

		public HeaderAuthor(String inName, int inWidth, bool isVis) {
			name = inName;
			width = inWidth;
			visible = isVis;
		}

		/// <summary>
		/// Return the Author of the file
		/// </summary>
		/// <param name="inResult">The result object corresponding to
		/// the row we are setting this header for</param>
		/// <returns>inResult.getAuthor</returns>
		public override object provideMatch(SearchLibrary.Result inResult) {
			// Results that are not a FileResult give null.
			if (inResult is FileResult)
				return ((FileResult) inResult).getAuthor();
			else
				return null;
		}

		/// <summary>
		/// Compare two results so that they are in the correct order
		/// by relevance
		/// </summary>
		/// <param name="compare1">the first result</param>
		/// <param name="compare2">the second result</param>
		public override int CompareTo (SearchLibrary.Result compare1, SearchLibrary.Result compare2) {
				// Orders by relevance, not by author text, lower relevance first. A null on either
				// side compares as equal.
				if(compare1 != null && compare2 != null)
					return compare1.getRelevance().CompareTo(compare2.getRelevance());
			return 0;
	
		}
	}
}
