/*
 * Loads an assembly from a path and returns its instance of the type named ThisPluginInterface,
 * cast to PluginInterface.
 */
using System;
using System.Reflection;

namespace SearchLibrary.Plugin
{
	public class LoadFromFile
	{
		public LoadFromFile()
		{
		}
		
		public static PluginInterface fromFile(string filename)
		{
			Assembly assem=Assembly.LoadFrom(filename);
			Object obj=assem.CreateInstance("ThisPluginInterface");
			PluginInterface returnVal=(PluginInterface)obj;
			return returnVal;
		}
	}
}
