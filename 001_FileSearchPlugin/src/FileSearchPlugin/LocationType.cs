using SearchLibrary.Common;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using SearchLibrary;
using SearchLibrary.GUI;
using System;
namespace FileSearchPlugin
{
	/// <summary>
	/// The LocationType derived class of the FilterType class
	/// </summary>
	public class LocationType : FilterType {
		//The delimeter constant to use for concat and reverse concat in persistant storage
		private const char delimeter = ',';

		//The file path associated with this type
		public string path;

		//The array of paths associated with this type
		private string[] allPaths;

		/// <summary>
		/// Overridden from FilterType
		/// </summary>
		/// <param name="filenameObj">Object that is returned via the provideMatchObject()</param>
		/// <returns>Whether or not the object matches the file type</returns>
		public override bool matches(object filenameObj) {
			string filename = (string)filenameObj;
			bool isMatch = false;
			string temp = filename.ToLower();
			// Lower-cased prefix test on the result's path, without the filename. "c:\docs"
			// matches "C:\Docs\a\" and also "c:\docs2\". An empty path is forced to no match
			// below, since StartsWith("") would match everything.
			for(int i = 0; i < allPaths.GetLength(0) && !isMatch; i++) {
				if(temp.StartsWith(allPaths[i])) {
					isMatch = true;
				}
			}
			// make sure we are writing path
			if(path.Equals("")) 
				isMatch = false;

			return isMatch;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inPaths">File type's path(s) delimited by clause</param>
		/// <param name="inName">The Description of the file type that will be displayed it inName is not null</param>
		/// <param name="inAllowed">Whether or not this file type is in the search filter</param>
		public LocationType(string inPaths, string inName, bool inAllowed) {
			allowed = inAllowed;
			name = inName;
			other = false;
			// Lower-cased once, so matches() only has to lower-case its input.
			path = inPaths.ToLower();
			allPaths = path.Split(delimeter);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inPaths">File type's path(s) delimited by clause</param>
		/// <param name="inName">The Description of the file type that will be displayed it inName is not null</param>
		/// <param name="inAllowed">Whether or not this file type is in the search filter</param>
		/// <param name="inOther">Whether this file type is the never show filter</param>
		public LocationType(string inPaths, string inName, bool inAllowed, bool inOther) {
			allowed = inAllowed;
			name = inName;
			other = inOther;
			path = inPaths.ToLower();
			allPaths = path.Split(delimeter);
		}

		/// <summary>
		/// Overridden from FilterType
		/// </summary>
		/// <param name="inResult">the result to get the Object from</param>
		/// <returns>the Object to check</returns>
		public override Object provideMatchObject(Result inResult) {
			if(inResult is FileResult)
				return ((FileResult)inResult).getPath();
			return null;
		}

		/// <summary>
		/// Get associated path
		/// </summary>
		/// <returns>the path</returns>
		public ArrayList getPath() {
			return new ArrayList(allPaths);
		}

		/// <summary>
		/// Set the new array of paths (we must also set the entire path string)
		/// </summary>
		/// <param name="inPaths">the new array of paths</param>
		public void setPaths(string[] inPaths) {
			// Rejoined and re-split so path and allPaths stay consistent and lower-cased.
			path = "";
			for(int i = 0; i < inPaths.Length; i++) {
				if(i > 0) {
					path += ","+inPaths[i];
				}
				else
					path += inPaths[i];
			}
			path = path.ToLower();
			allPaths = path.Split(delimeter);
		}

		/// <summary>
		/// Implemented by UserSpecifiedTypes to cause them to ask the user for more information if needed.
		/// </summary>
		public override void askUser() {
			// The browser opens at the current path; cancelling leaves everything unchanged.
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.SelectedPath = path;
			if(dialog.ShowDialog() != DialogResult.OK) return;
			// The chosen folder replaces any list with a single entry. Matching uses the
			// lower-cased form, while name keeps the original case for display. Choosing a folder
			// also turns the filter on.
			path = dialog.SelectedPath.ToLower();
			allPaths = path.Split(delimeter);
			name = dialog.SelectedPath;
			allowed = true;
		}

		public override string ToString() {
			String res;
			if (userSpecified)
				res = "User-Selectable Folder ";
			else
				res = "Fixed Folder ";
			// Example: "Fixed Folder  'Docs', c:\docs". There are two spaces because res already
			// ends in one.
			return res+" '"+name+"', "+path;
		}
	}
}
