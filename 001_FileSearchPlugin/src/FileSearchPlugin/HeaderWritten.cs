using System;
using SearchLibrary.GUI;

namespace FileSearchPlugin {
	/// <summary>
	/// Header derived class for the written date of the file
	/// </summary>
	public class HeaderWritten : Header {

		public HeaderWritten(String inName, int inWidth, bool isVis) {
			name = inName;
			width = inWidth;
			visible = isVis;
		}

		/// <summary>
		/// Return the Written date of the file
		/// </summary>
		/// <param name="inResult">The result object corresponding to
		/// the row we are setting this header for</param>
		/// <returns>inResult.getWritten().ToShortDateString</returns>
		public override object provideMatch(SearchLibrary.Result inResult) {
						// Display text uses the short date form of the current culture. Sorting
						// goes through provideComparatorMatch, so rows are not ordered by this
						// text.
						if (inResult is FileResult)
							return ((FileResult) inResult).getWritten().ToShortDateString();
						else 
							return null;
		}
		
		/// <summary>
		/// Return the Written date of the file in the right format for it to be
		/// sorted
		/// </summary>
		/// <param name="inResult">The result object corresponding to
		/// the row we are setting this header for</param>
		/// <returns>inResult.getWritten()</returns>
		public override object provideComparatorMatch(SearchLibrary.Result inResult) {
						// Returns the DateTime itself so the column sorts chronologically. Short
						// date strings in many cultures would not sort by date as text.
						if (inResult is FileResult)
							return ((FileResult) inResult).getWritten();
						else 
							return null;
		}

	}
}
