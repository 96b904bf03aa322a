using SearchLibrary.GUI;

namespace FileSearchPlugin {
	/// <summary>
	/// The FileSearch derived class of the Row class; Row shows a FileResult's cells
	/// </summary>
	public class DisplayRow : Row {
	}
}
