using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using SearchLibrary.Plugin;
using SearchLibrary.Common;
using FileSearchPlugin;

/// <summary>
/// The bootstrapping PluginInterface derived class that starts instantiation
/// of the plugin with all its appropriate GUI and interface parts
/// </summary>
public class ThisPluginInterface : PluginInterface {

	public static double version = 1.01;
    public static String updateURL = "http://www.searchvendor.example/library/LFS/LFSPlugin.xml";
	public static String pluginName = "File Search";
	public static String pluginTitle = "Local File Search";
	public static String pluginSystemTrayText = "Search for Local Files";
    public string directory;
    private static string purchaseURL = "http://www.searchvendor.example/library/LFS/purchase.html";

	/// <summary>
	/// Constructor for this plugin
	/// </summary>
	public ThisPluginInterface() {
	}

	/// <summary>
	/// Creates and sets up a new plugin with the appropriate information for this plugin type
	/// </summary>
	/// <returns>A derived SearchPluginWrapper fully instantiated for this specific plugin</returns>
	public override SearchPluginWrapper getPlugin() {
		int daysLeft = 0;  // how many days left till trial expires
        RegistryAccess access = new RegistryAccess();
        if (access.openRegistry(pluginName))
        {
            bool trial = true;
            object regValue = access.getSetting("RType");
            // If the setting is missing, install() rebuilds it from the dat file and it is read
            // again. It can still be null when no dat file exists.
            if (regValue == null)
            {
                // key might be deleted so re-install program
                install();
                regValue = access.getSetting("RType");
            }
            // The stored value is first read as "kind,key". Exactly two fields with kind "reg"
            // means registered; anything else stays trial.
            String setting = RType.decryptR((String)regValue);
            String[] settings = setting.Split(',');
            if (settings.Length == 2)
            {
                if (settings[0].Equals("reg"))
                {
                    // reg, key
                    trial = false;
                }
                else if (settings[0].Equals("trial"))
                {
                    // trial, key
                    trial = true;
                }
            }

            // is trial?
            if (trial)
            {
                // get date for trial expiration
                setting = RType.decryptT((String)regValue);
                // The same stored value is then decrypted as a date. "" or "invalid" skip the date
                // check and leave trial set.
                if (setting != null && !setting.Equals("") && !setting.Equals("invalid"))
                {
                    try
                    {
                        // Valid only while the expiry is ahead and at most 30 days out. A date
                        // install() wrote 31 days ahead at midnight, read at 10:00 that day, is 30
                        // days 14 hours away. Days truncates that to 30, so it passes. Otherwise
                        // "invalid" is written back, so later runs stay trial. A parse failure
                        // also leaves trial set.
                        DateTime dt = DateTime.Parse(setting);
                        daysLeft = dt.Subtract(DateTime.Now).Days;

                        // check trial
                        if (dt.CompareTo(DateTime.Now) == 1 && daysLeft <= 30)
                        {
                            trial = false;
                        }
                        else
                        {
                            // invalid
                            access.writeSetting("RType", RType.encryptT("invalid"));
                        }
                    }
                    catch (Exception e) { }
                }//if
            }//if trial

            // done with is trial
            if (trial)
            {
                // Null means no plugin is created.
                return null;
            }

            access.closeRegistry();            

        }//if registry
		// Reached when registered, during a valid trial, or when the registry cannot be opened.
		SearchPluginWrapper wrap = new FileSearchPlugin.FileSearchPlugin(pluginName);
		return wrap; 
	}

    public override string askUserToRegister()
    {
        // Yes returns the purchase address; No returns null.
        DialogResult result = MessageBox.Show("Your 30 day trial of the File Search has expired. If you " +
                "would like to continue using this search, you are can purchase it online right now!\n\n" +
                "Would you like to purchase Local File Search now?", "Purchasing Local File Search?", MessageBoxButtons.YesNo); 
            
        if (result == DialogResult.Yes)
            return getPurchaseURL();

        return null;
    }

	/// <summary>
	/// Returns the plugins custom SearchInfo panel
	/// </summary>
	/// <returns>The instance of the FileSearchInfo class</returns>
	public override SearchInfo getInfoPanel() {
		return new FileSearchInfo(this);
	}

	/// <summary>
	/// Returns the plugins custom SearchOptions panel
	/// </summary>
	/// <returns>An instance of the FileSearchOptions panel</returns>
	public override SearchOptions getOptionsPanel() {
		return new FileSearchOptions();
	}

	/// <summary>
	/// Returns the plugins name 
	/// </summary>
	/// <returns>The plugin name</returns>
	public override String getPluginName() {
		return pluginName;
	}

	public override String getPluginTitle() {
		return pluginTitle;
	}

	/// <summary>
	/// Returns the plugin directory
	/// </summary>
	public override string getDirectory() {
		return directory;
	}

	/// <summary>
	/// Sets the plugin directory
	/// </summary>
	public override void setDirectory(string inDir) {
		directory = inDir;
	}

	/// <summary>
	/// Try to install FileSearch.dat
	/// </summary>
	public void install() {
		// The first line of the dat file holds an encoded "kind,key" value.
		String datePath = TextMan.fixpath(directory) + "FileSearch.dat"; 
		
		// is there a dat file?
		if (File.Exists(datePath)){
			StreamReader reader = new StreamReader(datePath);
			String key = reader.ReadLine();
			reader.Close();

			String temp = RType.decryptR(key);
			
			if (temp != null) {
				String[] results = temp.Split(',');
				if (results.Length == 2) {
					// For a trial, the dat file is emptied. Reading that empty line back gives no
					// two-field value, so a later install() does nothing with it.
					if (results[0].Equals("trial")) {
						// write nothing to trial dat
						StreamWriter writer = new StreamWriter(datePath);
						writer.WriteLine(""); 
						writer.Close();

						// write days left to registry
						RegistryAccess access = new RegistryAccess();
						if (access.openRegistry(pluginName)) {
							// ToShortDateString drops the time, so the stored expiry reads back as
							// midnight.
							DateTime date = DateTime.Now.AddDays(31);
							String encryptDate = RType.encryptT(date.ToShortDateString());
							access.writeSetting("RType", encryptDate);
						}
					}
					else if (results[0].Equals("reg")) {
						// if reg, write encrypted value to registry
						RegistryAccess access = new RegistryAccess();
						// For "reg", the encoded key itself is stored, and getPlugin reads it with
						// decryptR.
						if (access.openRegistry(pluginName)) 
							access.writeSetting("RType", key);
					}
				}
			}
		}
	}

    public static void unlockCode(String code)
    {
        String result = RType.decryptR(code);
        // A non-numeric code decodes to "", which fails the "reg" test. The second field is shown
        // in the thanks message.
        if (result.StartsWith("reg"))
        {
            String[] results = result.Split(',');
            if (results.Length == 2)
            {
                MessageBox.Show("Thank you for purchasing File Search " + results[1] + "! Your copy is now registered.", "Registration Complete");

                // write encrypted value to registry
                RegistryAccess access = new RegistryAccess();
                if (access.openRegistry(pluginName))
                {
                    access.writeSetting("RType", code);
                    access.closeRegistry();
                }
            }
        }
        else
        {
            // invalid key
            MessageBox.Show("The unlock code you have entered is invalid. Registration cannot continue.", "Registration Invalid");
        }
    }

    public override String getSystemTrayText()
    {
        return pluginSystemTrayText;
    }

    public override String getPurchaseAddress()
    {
        return getPurchaseURL();
    }

    public override String getStaticPurchaseAddress()
    {
	return purchaseURL;	
    }

    public static String getPurchaseURL()
    {
        // Defaults to the static purchase address. A BuyURL value under this key replaces it,
        // checked in HKLM first and then in HKCU.
        string result = purchaseURL;
        bool foundPURL = false;
        string regKey = "Software\\Digital River\\SoftwarePassport\\";
        string regKeyTwo = "Fusion\\";
        string regKeyThree = "Fusion Local File Search\\";
        string regKeyFour = "0\\";

        string buyURLKey = regKey + regKeyTwo + regKeyThree + regKeyFour;
        // Any registry error leaves the result unchanged.
        try
        {
            // check HKLm
            RegistryKey passport = Registry.LocalMachine.OpenSubKey(buyURLKey);
            if (passport != null)
            {
                object value = passport.GetValue("BuyURL");
                if (value != null)
                {
                    String buyURL = (String)value;
                    result = buyURL;
                    foundPURL = true;
                }
            }
            passport.Close();
        }
        catch (Exception e) { }

        // check hkcu if we cant find it
        if (!foundPURL)
        {
            try
            {
                RegistryKey passport = Registry.CurrentUser.OpenSubKey(buyURLKey);
                if (passport != null)
                {
                    object value = passport.GetValue("BuyURL");
                    if (value != null)
                    {
                        String buyURL = (String)value;
                        result = buyURL;
                        foundPURL = true;
                    }
                }
                passport.Close();
            }
            catch (Exception e) { }
        }

        return result;
    }
}
