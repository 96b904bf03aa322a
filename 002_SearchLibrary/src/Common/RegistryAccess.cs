using System;
using Microsoft.Win32;

namespace SearchLibrary.Common
{
	/// <summary>
	/// A plugin's settings, kept in HKCU\Software\SearchLibrary under the plugin's name.
	/// </summary>
	public class RegistryAccess
	{
		private RegistryKey key=null;
		
		/// <summary>
		/// Opens the named key, creating it when missing; false only when the registry can't be
		/// opened.
		/// </summary>
		public bool openRegistry(string name)
		{
			try
			{
				key=Registry.CurrentUser.CreateSubKey("Software\\SearchLibrary\\" + name);
			}
			catch (Exception exc)
			{
				key=null;
			}
			return key!=null;
		}
		
		/// <summary>
		/// Null when the setting is missing.
		/// </summary>
		public object getSetting(string name)
		{
			return key.GetValue(name);
		}
		
		public void writeSetting(string name, object value)
		{
			key.SetValue(name, value);
		}
		
		public void closeRegistry()
		{
			key.Close();
		}
	}
}
