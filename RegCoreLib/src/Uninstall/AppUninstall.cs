/*
 * Holds one installed program's uninstall entry as plain string properties.
 * UninstallManager.addapplication always sets Name and RegKey from a registry subkey under the
 * Uninstall key. It sets the icon, install path, uninstall path and type only when the matching
 * registry value exists and is non-empty; otherwise they stay null.
 */
using System.Windows;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using RegCoreLib.Utility;

using System.Security.Principal;
using Microsoft.Win32;
using System.Security;
using IWshRuntimeLibrary;

namespace RegCoreLib.Uninstall
{
    public class AppUninstall 
    {
        string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// addapplication fills this with RegistryKey.ToString(), which is the key's full path
        /// including the hive name, not just the subkey name.
        /// </summary>
        private string regKey;

        public string RegKey
        {
            get { return regKey; }
            set { regKey = value; }
        }
        private string iconpath;

        public string Iconpath
        {
            get { return iconpath; }
            set { iconpath = value; }
        }

        private string hostKeyName;

        public string HostKeyName
        {
            get { return hostKeyName; }
            set { hostKeyName = value; }
        }
        /// <summary>
        /// Filled from the WindowsInstaller registry value's ToString() text, not converted to a
        /// number or bool.
        /// </summary>
        private string apptype;

        public string Apptype
        {
            get { return apptype; }
            set { apptype = value; }
        }
        /// <summary>
        /// Holds the UninstallString registry value unchanged, which can be a command line with
        /// arguments rather than a bare file path.
        /// </summary>
        private string uninstallPath;



        public string UninstallPath
        {
            get { return uninstallPath; }
            set { uninstallPath = value; }
        }

        private string installPath;

        public string InstallPath
        {
            get { return installPath; }
            set { installPath = value; }
        }



    }
}
