/*
 * Sets how Windows starts the named service by storing the ServiceStart value as the Start value
 * under that service's key in the services registry area.
 */
using Microsoft.Win32;

namespace WISConnection
{
	public enum ServiceStart : int {Boot = 0, System = 1, Automatic = 2, Manual = 3, Disabled = 4}

	/// <summary>
	/// Summary description for ServiceController2.
	/// </summary>
	public class ServiceController2 {

        public static void setBoot(string serviceName, ServiceStart startAs)
        {
            RegistryKey serviceKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\" + serviceName, true);
            // The enum's integer is what gets stored, so Disabled writes 4 and Manual writes 3.
            serviceKey.SetValue("Start", (int)startAs);
            serviceKey.Close();
            serviceKey = null;
        }

    public ServiceController2() {
    }
    }
}
