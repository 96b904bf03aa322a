using System;
using CIODMLib;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace WISConnection
{
	/// <summary>
	/// Summary description for WISOptions.
	/// </summary>
	public class WISOptions
	{
		public WISOptions()
		{
		}

		/// <summary>
		/// Adds the catalog, writes its options, then restarts the service so they take effect
		/// before the scopes are added. Checked items are searched: AddScope's second argument
		/// excludes a scope, and it is the negation of Checked.
		/// </summary>
		public static void createIndex (string location, System.Windows.Forms.ListView scopes)
		{
			//after we create the catalog we can alter its values.

			AdminIndexServerClass aisc = new AdminIndexServerClass();
			ICatAdm icm = null;

			// AddCatalog has to run first so the catalog's registry key exists before options are
			// written under it.
			icm = (ICatAdm)aisc.AddCatalog(WISConnect.catalogName, location);
			RegistryKey catalogKey;
			catalogKey = Registry.LocalMachine.CreateSubKey(WISConnect.getCatalogRegistryPath());

			catalogKey.SetValue("FilterFilesWithUnknownExtensions", 1); //filter files with no extensions
			catalogKey.SetValue("GenerateCharacterization",1, RegistryValueKind.DWord);
			catalogKey.SetValue("MaxCharacterization",100, RegistryValueKind.DWord);
			catalogKey.SetValue("IsAutoAlias", (int)0);
			catalogKey.Close();
    
			//we have to stop the service and recreate it for some reason... This slows down the initial creation significantly,
			//but is only done during initial creation so the user doesnt interact with it so the time doesnt matter so much.
			aisc.Stop();
			RegistryKey csvcKey;
			csvcKey = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\ContentIndex\");
			// Startup delay in milliseconds, 30000 meaning 30 seconds.
			csvcKey.SetValue("StartupDelay", 30000);
			csvcKey.Close();
			aisc.Start();

			// The handle from AddCatalog is fetched again after the restart.
			icm = (ICatAdm)aisc.GetCatalogByName(WISConnect.catalogName);

			//initially add the scopes
			foreach(ListViewItem item in scopes.Items)
				icm.AddScope(item.Text, !item.Checked, null, null);
		}

		/// <summary>
		/// newPriority = 1,2,3
		/// </summary>
		/// <param name="newPriority"></param>
		public static void savePriority(int newPriority)
		{
			// Accepts 3, 2 or 1; any other value writes nothing. Values are written only when
			// DesiredIndexingPerf differs, so repeated saves with the same level do no work.
			RegistryKey generalKey;
			generalKey = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Control\ContentIndex");
			
			bool doSave = true;

			try
			{
				if (newPriority.Equals( generalKey.GetValue("DesiredIndexingPerf")))
				{
					doSave = false;
				}
			}
			catch (Exception exc)
			{
			}

			if (doSave)
			{
				switch (newPriority)
				{
					case(3):
					{
						generalKey.SetValue("DelayedFilterRetries",1);
						generalKey.SetValue("DelayUsnReadOnLowResource",0);
						// DesiredIndexingPerf is written in every branch, as the change check
						// above relies on it.
						generalKey.SetValue("DesiredIndexingPerf",3);
						generalKey.SetValue("FilterDelayInterval",5);
						generalKey.SetValue("FilterRemainingThreshold",5);
						generalKey.SetValue("FilterRetries",2);
						generalKey.SetValue("FilterRetryInterval",5);
						generalKey.SetValue("ForcedNetPathScanInterval",120);
						generalKey.SetValue("LowResourceSleep",5);
						generalKey.SetValue("MaxFreshCount",100000);
						generalKey.SetValue("MaxIndexes",50);
						// Unchecked cast stores all bits set, -1 as a signed DWORD.
						generalKey.SetValue("MaxWordlistIo",unchecked((int)0xffffffff));
						generalKey.SetValue("MaxWordlistIoDiskPerf",100);
						generalKey.SetValue("MaxWordLists",1012);
						generalKey.SetValue("MinSizeMergeWordLists",1024);
						// The value name ends with a space and is written under that exact name.
						generalKey.SetValue("MinWordlistBattery ",0);
						generalKey.SetValue("PropertyStoreBackupSize",1024);
						generalKey.SetValue("PropertyStoreMappedCache",32);
						generalKey.SetValue("ScanBackoff",0);
						generalKey.SetValue("SecPropertyStoreMappedCache",32);
						generalKey.SetValue("ServiceUsage",4);
						generalKey.SetValue("UsnReadMinSize",1);
						generalKey.SetValue("UsnReadTimeout",0);
						generalKey.SetValue("WordlistUserIdle",0);
					}
						break;
					case(2):
					{
						generalKey.SetValue("DelayedFilterRetries",10);
						generalKey.SetValue("DelayUsnReadOnLowResource",1);
						generalKey.SetValue("DesiredIndexingPerf",2);
						generalKey.SetValue("FilterDelayInterval",20);
						generalKey.SetValue("FilterRemainingThreshold",32);
						generalKey.SetValue("FilterRetries",4);
						generalKey.SetValue("FilterRetryInterval",2);
						generalKey.SetValue("ForcedNetPathScanInterval",120);
						generalKey.SetValue("LowResourceSleep",90);
						generalKey.SetValue("MaxFreshCount",60000);
						generalKey.SetValue("MaxIndexes",25);
						generalKey.SetValue("MaxWordlistIo",820);
						generalKey.SetValue("MaxWordlistIoDiskPerf",10);
						generalKey.SetValue("MaxWordLists",25);
						generalKey.SetValue("MinSizeMergeWordLists",256);
						generalKey.SetValue("MinWordlistBattery ",100);
						generalKey.SetValue("PropertyStoreBackupSize",1024);
						generalKey.SetValue("PropertyStoreMappedCache",8);
						generalKey.SetValue("ScanBackoff",3);
						generalKey.SetValue("SecPropertyStoreMappedCache",8);
						generalKey.SetValue("ServiceUsage",4);
						generalKey.SetValue("UsnReadMinSize",4096);
						generalKey.SetValue("UsnReadTimeout",60);
						generalKey.SetValue("WordlistUserIdle",60);
					}
						break;
					case(1):
					{
						generalKey.SetValue("DelayedFilterRetries",10);
						generalKey.SetValue("DelayUsnReadOnLowResource",1);
						generalKey.SetValue("DesiredIndexingPerf",1);
						generalKey.SetValue("FilterDelayInterval",20);
						generalKey.SetValue("FilterRemainingThreshold",32);
						generalKey.SetValue("FilterRetries",1);
						generalKey.SetValue("FilterRetryInterval",10);
						generalKey.SetValue("ForcedNetPathScanInterval",120);
						generalKey.SetValue("LowResourceSleep",180);
						generalKey.SetValue("MaxFreshCount",60000);
						generalKey.SetValue("MaxIndexes",20);
						generalKey.SetValue("MaxWordlistIo",410);
						generalKey.SetValue("MaxWordlistIoDiskPerf",10);
						generalKey.SetValue("MaxWordLists",10);
						generalKey.SetValue("MinSizeMergeWordLists",206);
						generalKey.SetValue("MinWordlistBattery ",100);
						generalKey.SetValue("PropertyStoreBackupSize",512);
						generalKey.SetValue("PropertyStoreMappedCache",8);
						generalKey.SetValue("ScanBackoff",3);
						generalKey.SetValue("SecPropertyStoreMappedCache",8);
						generalKey.SetValue("ServiceUsage",4);
						generalKey.SetValue("UsnReadMinSize",812);
						generalKey.SetValue("UsnReadTimeout",120);
						generalKey.SetValue("WordlistUserIdle",120);
					}
						break;
				}
			}
			generalKey.Close();
		}


		public static void saveLocation(string newLocation)
		{
			RegistryKey catalogKey;
			catalogKey = Registry.LocalMachine.CreateSubKey(WISConnect.getCatalogRegistryPath());

			//registry value has changed
			bool doSave = true;
			// Skips the write when the stored path already matches; a null newLocation throws
			// here.
			if (newLocation.Equals(catalogKey.GetValue("Location")) )
			{
				doSave = false;
			}

			if (doSave)
			{
				catalogKey.SetValue("Location", newLocation);
			}

			catalogKey.Close();
		}



		/// <summary>
		/// Stops the service, removes the catalog's registry tree and then the index folder. The
		/// folder path has to be read before the key is deleted, because it is stored in that key.
		/// </summary>
		public static void deleteIndex ()
		{
			AdminIndexServerClass aisc = new AdminIndexServerClass();
			aisc.Stop();

			//most times this gets the key, sometimes not too sure why, so we have a try catch here.
			RegistryKey catalogKey;
			catalogKey = Registry.LocalMachine.CreateSubKey(WISConnect.getCatalogRegistryPath() );
			String indexLocation = "";

			try
			{
				indexLocation = (String)catalogKey.GetValue("Location");
			}
			catch (Exception exc)
			{
			}

			catalogKey.Close();

			//delete the entire catalog and all subkeys and values
			Registry.LocalMachine.DeleteSubKeyTree(WISConnect.getCatalogRegistryPath());

			//delete the old index location folder, if the catalog had one.
			if (indexLocation != null && indexLocation != "")
				Directory.Delete(indexLocation, true);
		}
	

		//this function takes ListItems and checks the saved scopes, any that do not exist are deleted, any that exist are updated
		public static void saveScopes(System.Windows.Forms.ListView items)
		{
			RegistryKey catalogKey;
			catalogKey = Registry.LocalMachine.CreateSubKey(WISConnect.getCatalogRegistryPath() );
			RegistryKey scopeKey = catalogKey.CreateSubKey("Scopes");

			for (int i = 0; i < items.Items.Count; i++)
			{
                int weight = 0;
				if (items.Items[i].Checked)
                {
                    weight = 5;
                }
				
				//registry value has changed
				bool doSave = true;
				try
				{
					// A missing value returns null and throws here, which the catch turns into a
					// save.
					if (scopeKey.GetValue(items.Items[i].Text).Equals(",," + weight) )
					{
						doSave = false;
					}
				}
				catch (Exception exc)
				{
				}

				if (doSave)
				{
					scopeKey.SetValue(items.Items[i].Text, ",," + weight);
				}
			}
			String[] arScopeNames = scopeKey.GetValueNames();
		
			//deletes unwanted scopes
			for (int i = 0; i < arScopeNames.Length; i ++)
			{
				// doDelete becomes true when the name is still in the list, so only scopes absent
				// from the list are removed.
				bool doDelete = false;

				for(int z = 0; (z <  items.Items.Count) && (!doDelete); z++)
				{
					if (arScopeNames[i].Equals(items.Items[z].Text))
					{
						doDelete = true;
					}
				}

				if (doDelete == false)
				{
					scopeKey.DeleteValue(arScopeNames[i], false);
				}
			}

			scopeKey.Close();
			catalogKey.Close();
		}
	}
}
