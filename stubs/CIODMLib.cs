// Stand-in for CIODMLib, the Windows Indexing Service's admin library, which these machines don't
// have. Like the service, it keeps its catalogs in HKLM under ContentIndex\Catalogs: a catalog
// exists while its key does, and its scopes are the values of the key's Scopes. Whether the service
// and each catalog run is kept in this process. The counts come from the files of the searched
// scopes, all of them taken as filtered.
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace CIODMLib
{
	public interface AdminIndexServer
	{
		bool IsRunning();
		void Start();
		void Stop();
		object AddCatalog(string catName, string catLocation);
		object GetCatalogByName(string catName);
		bool FindFirstCatalog();
		object GetCatalog();
		bool FindNextCatalog();
	}

	public class AdminIndexServerClass : AdminIndexServer
	{
		internal const string catalogsPath = @"SYSTEM\CurrentControlSet\Control\ContentIndex\Catalogs\";
		private static bool running = true;
		//by name, without regard to case, as the registry holds them
		private static Hashtable catalogs = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private string[] catalogNames = new string[0];
		private int current;

		public bool IsRunning()
		{
			return running;
		}

		public void Start()
		{
			running = true;
		}

		public void Stop()
		{
			running = false;
		}

		/// <summary>
		/// Creates the catalog's key with its Location, and the folder; a new catalog runs.
		/// </summary>
		public object AddCatalog(string catName, string catLocation)
		{
			RegistryKey catalogKey = Registry.LocalMachine.CreateSubKey(catalogsPath + catName);
			catalogKey.SetValue("Location", catLocation);
			//the stand-in's own record of the name as given, since Mono's registry lowers the case of key names
			catalogKey.SetValue("Name", catName);
			catalogKey.Close();
			Directory.CreateDirectory(catLocation);
			lock (catalogs)
			{
				catalogs.Remove(catName);
			}
			return GetCatalogByName(catName);
		}

		/// <summary>
		/// Throws, as the service does, when there is no such catalog; the catalog keeps the name
		/// that AddCatalog was given.
		/// </summary>
		public object GetCatalogByName(string catName)
		{
			lock (catalogs)
			{
				RegistryKey catalogKey = Registry.LocalMachine.OpenSubKey(catalogsPath + catName);
				if (catalogKey == null)
				{
					catalogs.Remove(catName);
					throw new COMException("There is no catalog named " + catName + ".");
				}
				string givenName = (string)catalogKey.GetValue("Name", catName);
				catalogKey.Close();
				if (catalogs[catName] == null)
				{
					catalogs[catName] = new CatAdm(givenName);
				}
				return catalogs[catName];
			}
		}

		public bool FindFirstCatalog()
		{
			RegistryKey catalogsKey = Registry.LocalMachine.OpenSubKey(catalogsPath);
			if (catalogsKey != null)
			{
				catalogNames = catalogsKey.GetSubKeyNames();
				catalogsKey.Close();
			}
			current = -1;
			return FindNextCatalog();
		}

		public object GetCatalog()
		{
			return GetCatalogByName(catalogNames[current]);
		}

		public bool FindNextCatalog()
		{
			current++;
			return current < catalogNames.Length;
		}
	}

	public interface ICatAdm
	{
		string CatalogName { get; }
		bool IsCatalogRunning();
		bool IsCatalogPaused();
		bool IsCatalogStopped();
		void StartCatalog();
		void StopCatalog();
		void PauseCatalog();
		void ContinueCatalog();
		void AddScope(string path, bool exclude, object alias, object logon);
		int TotalDocumentCount { get; }
		int FilteredDocumentCount { get; }
		int DocumentsToFilter { get; }
		int IndexSize { get; }
		bool IsUpToDate { get; }
		int StateInfo { get; }
	}

	public class CatAdm : ICatAdm
	{
		private enum State { Running, Paused, Stopped }

		private string catalogName;
		private State state = State.Running;

		public CatAdm(string inName)
		{
			catalogName = inName;
			IsUpToDate = true;
		}

		public string CatalogName
		{
			get { return catalogName; }
		}

		public bool IsCatalogRunning()
		{
			return state == State.Running;
		}

		public bool IsCatalogPaused()
		{
			return state == State.Paused;
		}

		public bool IsCatalogStopped()
		{
			return state == State.Stopped;
		}

		public void StartCatalog()
		{
			state = State.Running;
		}

		public void StopCatalog()
		{
			state = State.Stopped;
		}

		public void PauseCatalog()
		{
			state = State.Paused;
		}

		public void ContinueCatalog()
		{
			state = State.Running;
		}

		/// <summary>
		/// Records the scope as the service does: ",,5" searched, ",,0" excluded.
		/// </summary>
		public void AddScope(string path, bool exclude, object alias, object logon)
		{
			RegistryKey scopesKey = Registry.LocalMachine.CreateSubKey(AdminIndexServerClass.catalogsPath + catalogName + "\\Scopes");
			scopesKey.SetValue(path, exclude ? ",,0" : ",,5");
			scopesKey.Close();
		}

		public int TotalDocumentCount
		{
			get { return searchedFiles(catalogName).Count; }
		}

		public int FilteredDocumentCount
		{
			get { return TotalDocumentCount - DocumentsToFilter; }
		}

		public int DocumentsToFilter { get; set; }

		public int IndexSize
		{
			get
			{
				long size = 0;
				foreach (string file in searchedFiles(catalogName))
				{
					size += new FileInfo(file).Length;
				}
				return (int)(size / (1024 * 1024));
			}
		}

		public bool IsUpToDate { get; set; }

		public int StateInfo { get; set; }

		/// <summary>
		/// The files under the catalog's searched scopes and not under an excluded one, sorted.
		/// </summary>
		public static ArrayList searchedFiles(string catName)
		{
			ArrayList searched = new ArrayList();
			ArrayList excluded = new ArrayList();
			RegistryKey scopesKey = Registry.LocalMachine.OpenSubKey(AdminIndexServerClass.catalogsPath + catName + "\\Scopes");
			if (scopesKey != null)
			{
				foreach (string scope in scopesKey.GetValueNames())
				{
					string folder = scope.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
					(",,0".Equals(scopesKey.GetValue(scope)) ? excluded : searched).Add(folder);
				}
				scopesKey.Close();
			}

			//by path, so that a file under two searched scopes counts once
			Hashtable files = new Hashtable();
			foreach (string folder in searched)
			{
				if (!Directory.Exists(folder))
				{
					continue;
				}
				foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					bool isExcluded = false;
					foreach (string exclude in excluded)
					{
						isExcluded = isExcluded || file.StartsWith(exclude);
					}
					if (!isExcluded)
					{
						files[file] = file;
					}
				}
			}
			ArrayList sorted = new ArrayList(files.Keys);
			sorted.Sort();
			return sorted;
		}
	}
}
