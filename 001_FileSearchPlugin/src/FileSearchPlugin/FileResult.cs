using System;
using System.IO;
using SearchLibrary;
using SearchLibrary.Common;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the Result class: one file that the index found
	/// </summary>
	public class FileResult : Result {
		//The folder of the file, ending in a directory separator
		private string path;
		private string filename;
		private string author;
		private DateTime written;
		private long size;
		private string summary;

		//The FilterType that the file was filtered into, null for none
		private FilterType filterType;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fullPath">The full path of the file</param>
		/// <param name="inAuthor">The author, "" when the index has none</param>
		/// <param name="inWritten">When the file was last written</param>
		/// <param name="inSize">The size in bytes</param>
		/// <param name="inSummary">The start of the file's text</param>
		public FileResult(string fullPath, string inAuthor, DateTime inWritten, long inSize, string inSummary) {
			path = TextMan.fixpath(Path.GetDirectoryName(fullPath));
			filename = Path.GetFileName(fullPath);
			author = inAuthor;
			written = inWritten;
			size = inSize;
			summary = inSummary;
		}

		public string getPath() {
			return path;
		}

		public string getFilename() {
			return filename;
		}

		public string getAuthor() {
			return author;
		}

		public DateTime getWritten() {
			return written;
		}

		public long getSize() {
			return size;
		}

		public string getSummary() {
			return summary;
		}

		/// <summary>
		/// Overridden from Result: keeps the type that the FilterTypeFilter put the file in
		/// </summary>
		public override void setFilterType(FilterType inType) {
			filterType = inType;
		}

		public FilterType getFilterType() {
			return filterType;
		}
	}
}
