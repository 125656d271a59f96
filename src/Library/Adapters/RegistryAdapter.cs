/*
 * Wraps the Windows registry for the rest of the program: it opens the uninstall lists of local
 * machine, current user and the 32-bit view on 64-bit systems as read-only key adapters, and
 * toggles a per-user Run entry that starts this executable at logon.
 */
using System.Windows.Forms;
using AutoUpdater.Library.Interfaces;
using Microsoft.Win32;

namespace AutoUpdater.Library.Adapters
{
    public class RegistryAdapter : IRegistry
    {
        public const string SOFTWARE_UNINSTALL_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        public const string SOFTWARE_UNINSTALL_X64_KEY = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run\";

        public IRegistryKey GetLocalMachineSoftwareKey()
        {
            return new RegistryKeyAdapter(Registry.LocalMachine.OpenSubKey(SOFTWARE_UNINSTALL_KEY));
        }

        public IRegistryKey GetCurrentUserSoftwareKey()
        {

            return new RegistryKeyAdapter(Registry.CurrentUser.OpenSubKey(SOFTWARE_UNINSTALL_KEY));
        }

        public IRegistryKey GetLocalMachineSoftwareX64Key()
        {
            return new RegistryKeyAdapter(Registry.LocalMachine.OpenSubKey(SOFTWARE_UNINSTALL_X64_KEY));
        }

        public bool SetAutorun(bool autorun)
        {
            // CreateSubKey opens the Run key for writing, creating it if absent; the entry is
            // named after the product and holds the executable path.
            RegistryKey runKey = Registry.CurrentUser.CreateSubKey(RUN_KEY);
            if (runKey == null) return false;

            try
            {
                // Removal checks for the value first, since DeleteValue throws when the value is
                // missing; any exception makes the result false.
                if (autorun)
                    runKey.SetValue(Application.ProductName, Application.ExecutablePath);
                else if (runKey.GetValue(Application.ProductName) != null)
                    runKey.DeleteValue(Application.ProductName);
                runKey.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
