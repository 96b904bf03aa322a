using System.IO;

namespace SearchLibrary.Common
{
	public class TextMan
	{
		/// <summary>
		/// The folder ending in exactly one directory separator.
		/// </summary>
		public static string fixpath(string dir)
		{
			return dir.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
		}
	}
}
