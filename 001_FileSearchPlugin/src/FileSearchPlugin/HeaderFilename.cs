using System;
using SearchLibrary.GUI;

namespace FileSearchPlugin {
	/// <summary>
	/// Header derived class for the filename
	/// </summary>
	public class HeaderFilename : Header {

		public HeaderFilename(String inName, int inWidth, bool isVis) {
			name = inName;
			width = inWidth;
			visible = isVis;
		}

		/// <summary>
		/// Return the filename of the result
		/// </summary>
		/// <param name="inResult">The result object corresponding to
		/// the row we are setting this header for</param>
		/// <returns>inResult.getFilename</returns>
		public override object provideMatch(SearchLibrary.Result inResult) {
						// Only a FileResult has a filename; any other result gives null.
						if (inResult is FileResult)
							return ((FileResult) inResult).getFilename();
						else
							return null;
		}
	}
}
