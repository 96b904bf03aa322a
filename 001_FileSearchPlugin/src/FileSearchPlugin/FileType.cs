using SearchLibrary.Common;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using SearchLibrary;
using System.Drawing;
using SearchLibrary.GUI;
using System;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the FilterType class
	/// </summary>
	public class FileType : FilterType {
		//The delimeter constant to use for concat and reverse concat in persistant storage
		private const char delimeter = ',';

		//The file extension associated with this type
		public string extension;

		//The array of extensions associated with this type
		private string[] allExtensions;

		//The array of types similar to this one
		public ArrayList similarTypes;

		//The image icons associated with this type of file
		public ImageList icons;
		
		//The image representation of the icons associated with this type of file
		public ArrayList iconTypes;
		/// <summary>
		/// iconPics, iconTypes, iconPaths and the icons ImageList are parallel: index i in each
		/// refers to the same extension. Entries must always be added to all four together.
		/// </summary>
		public ArrayList iconPics;
		public ArrayList iconPaths;

		/// <summary>
		/// Overridden from FilterType
		/// </summary>
		/// <param name="filenameObj">Object that is returned via the provideMatchObject()</param>
		/// <returns>Whether or not the object matches the file type</returns>
		public override bool matches(object filenameObj) {
			// Expects the string built by provideMatchObject; a null argument throws.
			string filename = (string)filenameObj;
			bool isMatch = false;
			string temp = filename.ToLower();
			// Lower-cased suffix test against each entry. For example ".doc,.docx" gives ".doc"
			// and ".docx", and "C:\Report.DOCX" matches through ".docx". An empty entry, as from
			// "" or "a,,b", matches every filename because EndsWith("") is true.
			for(int i = 0; i < allExtensions.GetLength(0) && !isMatch; i++) {
				if(temp.EndsWith(allExtensions[i])) {
					isMatch = true;
				}
			}

			return isMatch;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inExtension">File type's extension</param>
		/// <param name="inName">The Description of the file type that will be displayed it inName is not null</param>
		/// <param name="inAllowed">Whether or not this file type is in the search filter</param>
		public FileType(string inExtension, string inName, bool inAllowed) {
			similarTypes = new ArrayList();
			allowed = inAllowed;
			name = inName;
			other = false;
			// Lower-cased once here, so matches() only has to lower-case the filename.
			extension = inExtension.ToLower();
			allExtensions = extension.Split(delimeter);
			setupIcons();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="inExtension">File type's extension</param>
		/// <param name="inName">The Description of the file type that will be displayed it inName is not null</param>
		/// <param name="inAllowed">Whether or not this file type is in the search filter</param>
		/// <param name="inOther">Whether this file type is the never show filter</param>
		public FileType(string inExtension, string inName, bool inAllowed, bool inOther) {
			similarTypes = new ArrayList();
			allowed = inAllowed;
			name = inName;
			other = inOther;
			extension = inExtension.ToLower();
			allExtensions = extension.Split(delimeter);
			setupIcons();
		}

		/// <summary>
		/// Return the proper icons for the FileType
		/// </summary>
		private void setupIcons() {
			// Rebuilt from scratch, so icons added by addNewIcon are dropped when setExtensions
			// calls this again.
			icons = new ImageList();
			iconPaths = new ArrayList();
			iconTypes = new ArrayList();
			iconPics = new ArrayList();
			string path;
			Icon icon = null;
			// An extension with no registry entry gets no slot, so iconTypes can be shorter than
			// allExtensions.
			for(int i = 0; i < allExtensions.Length; i++) {
				path = getIconPath(allExtensions[i]);
				if(path != null) {
					icon = getIconFromFile(path, null);
					// If the registered icon cannot be loaded, a fixed icon from the system shell
					// library is used. The extension is left out only when both give null.
					if(icon == null) icon = FileIcon.getIconFromFile(@"C:\Windows\System32\SHELL32.dll", 5);
					if(icon != null) {
						iconPics.Add(icon);
						iconTypes.Add(allExtensions[i]);
						iconPaths.Add(path);
						icons.Images.Add(icon);
					}
				}
			}
		}

		/// <summary>
		/// Get the icon path from the registry, if there is one
		/// </summary>
		/// <param name="ext">Extension/type of file</param>
		/// <returns>The string path to the file relating to the icon</returns>
		private string getIconPath(string ext) {
			String path = null;
			// Two-step lookup in HKEY_CLASSES_ROOT. The extension key's default value names a
			// class, and that class's DefaultIcon default value holds the icon location.
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(ext);
			if(key != null) {
				string keyName = (string)key.GetValue("");
				if(keyName != null) {
					RegistryKey iconKey = Registry.ClassesRoot.OpenSubKey(keyName);
					if(iconKey != null) {
						RegistryKey defIconKey = iconKey.OpenSubKey("DefaultIcon");
						if(defIconKey != null) {
							path = (string)defIconKey.GetValue("");
							// Only %SystemRoot% is expanded, and always to C:\Windows; other
							// variables stay in the path.
							if(path != null) path = path.Replace("%SystemRoot%", "C:\\Windows");
							defIconKey.Close();
						}
						iconKey.Close();
					}
				}
				key.Close();
			}
			return path;
		}

		/// <summary>
		/// Get the icon from the file path
		/// </summary>
		/// <param name="filename">The path where the icon is</param>
		/// <param name="actualFile">the actual file that this path is associated with (needed if we are using 
		/// "%1" - same file icon)</param>
		/// <returns>The resulting icon</returns>
		private Icon getIconFromFile(string filename, string actualFile) {
			// A location has the form "file,index". For example "C:\x\app.exe,2" gives file
			// "C:\x\app.exe" and index 2. An unparsable index stays 0, but the comma part is still
			// stripped.
			int index = filename.LastIndexOf(",");
			int iconIndex = 0;
			if(index >= 0) {
				try {
					iconIndex = int.Parse(filename.Substring(index + 1));
				}
				catch(Exception e) { }
				filename = filename.Substring(0, index);
			}
			if(filename.IndexOf("%1") >= 0) {
				// same file as ext
				System.Console.WriteLine("Actual File="+actualFile);
				return FileIcon.getSmallIcon((string)actualFile);
			}
			else {
				// check files
				return FileIcon.getIconFromFile(filename, (uint)iconIndex);
			}				
		}

		/// <summary>
		/// Dynamically add a new file extension to the FileType's list
		/// and image list
		/// </summary>
		/// <param name="filename">The filename of the new file to add</param>
		public void addNewIcon(string filename) {
			// we only want to do this with the others filetype
			if(getIconFor(filename) == null && other) {
				// The extension keeps its dot: "Notes.TXT" gives ".txt". A name without a dot is
				// ignored.
				int ind = filename.LastIndexOf(".");
				System.Console.WriteLine(filename + " = " + ind);
				if(ind >= 0) {
					String newExt = filename.Substring(ind).ToLower();
					String path = getIconPath(newExt);
					// With no registry entry, "%1" makes the icon come from the file itself.
					if(path == null) 
						path = "%1";
					System.Console.WriteLine("New File Type="+newExt);
					Icon newIcon = getIconFromFile(path, filename);
					if(newIcon == null) 
						newIcon = FileIcon.getIconFromFile(@"C:\Windows\System32\SHELL32.dll", 5);
					if(newIcon != null) {
						// Appended to all four lists together to keep their indices aligned.
						iconPics.Add(newIcon);
						iconTypes.Add(newExt);
						iconPaths.Add(path);
						icons.Images.Add(newIcon);
					}
				}
			}
		}

		/// <summary>
		/// Return the index pointing at the matching icon in the imagelist
		/// </summary>
		/// <param name="filename">The filename for the file we need to find the icon for</param>
		/// <returns>the corresponding index</returns>
		public int getImageListIndexOf(string filename) {
			// Returns the first matching index, or -1. The index also addresses icons.Images,
			// because both lists grow in step.
			string temp = filename.ToLower();
			int index = -1;
			for(int i = 0; i < iconTypes.Count && index == -1; i++) {
				if(temp.EndsWith((string)iconTypes[i])) {
					index = i;
				}
			}
			return index;
		}

		/// <summary>
		/// Get the corresponding image for a certain type of file
		/// </summary>
		/// <param name="filename">The filename of the file we want to find the icon for</param>
		/// <returns>The corresponding Image</returns>
		public Icon getIconFor(string filename) {
			// The first suffix match wins. Null means no icon covers the name, which addNewIcon
			// uses to decide whether to add one.
			string temp = filename.ToLower();
			for(int i = 0; i < iconTypes.Count; i++) {
				if(temp.EndsWith((string)iconTypes[i])) {
					return (Icon)iconPics[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Get the corresponding image for a certain type of file
		/// </summary>
		/// <param name="filename">The filename of the file we want to find the iconPath for</param>
		/// <returns>The corresponding icon path</returns>
		public string getIconPathFor(string filename) {
			string temp = filename.ToLower();
			for(int i = 0; i < iconTypes.Count; i++) {
				if(temp.EndsWith((string)iconTypes[i])) {
					return (string)iconPaths[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Overridden from FilterType
		/// </summary>
		/// <param name="inResult">the result to get the Object from</param>
		/// <returns>the Object to check</returns>
		public override Object provideMatchObject(Result inResult) {
			// The filename is appended to the path as is, and matches() tests the end of this
			// string.
			if(inResult is FileResult)
				return ((FileResult)inResult).getPath()+((FileResult)inResult).getFilename();
			return null;
		}

		/// <summary>
		/// Return the icon associated with this filter
		/// </summary>
		/// <returns>Icon associated with this type</returns>
		public override Icon getDefaultIcon() {
			// Null when no extension produced an icon.
			if(iconPics.Count > 0)
				return (Icon)iconPics[0];
			else
				return null;
		}

		/// <summary>
		/// Get associated extension
		/// </summary>
		/// <returns>the extensions</returns>
		public ArrayList getExtension() {
			// A new list, so changes to it do not alter this type.
			return new ArrayList(allExtensions);
		}

		/// <summary>
		/// Set the new array of extensions (we must also set the entire extension string)
		/// </summary>
		/// <param name="inExtensions">the new array of extensions</param>
		public void setExtensions(string[] inExtensions) {
			// Rejoined with the same delimiter and re-split, so extension and allExtensions stay
			// consistent and lower-cased. {".JPG", ".jpeg"} becomes ".jpg,.jpeg". An element
			// containing a comma becomes two entries.
			extension = "";
			for(int i = 0; i < inExtensions.Length; i++) {
				if(i > 0) {
					extension += ","+inExtensions[i];
				}
				else
					extension += inExtensions[i];
			}
			extension = extension.ToLower();
			allExtensions = extension.Split(delimeter);
			setupIcons();
		}
	}
}
