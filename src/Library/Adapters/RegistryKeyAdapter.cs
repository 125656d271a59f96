using System.Collections.Generic;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Models;
using Microsoft.Win32;

namespace AutoUpdater.Library.Adapters
{
    public class RegistryKeyAdapter : IRegistryKey
    {
        private const string DISPLAY_NAME = "DisplayName";
        private const string DISPLAY_VERSION = "DisplayVersion";

        // Null when the key was not found; then there are no subkeys to list.
        private readonly RegistryKey _key;

        public RegistryKeyAdapter(RegistryKey key)
        {
            _key = key;
        }

        public string Name
        {
            get { return _key == null ? null : _key.Name; }
        }

        public IEnumerable<string> GetSubKeyNames()
        {
            return _key == null ? null : _key.GetSubKeyNames();
        }

        public ISoftware GetSoftware(string subKeyName)
        {
            using (RegistryKey subKey = _key.OpenSubKey(subKeyName))
            {
                if (subKey == null) return null;
                return new Software
                {
                    name = subKey.GetValue(DISPLAY_NAME) as string,
                    client_version = subKey.GetValue(DISPLAY_VERSION) as string
                };
            }
        }

        public void Dispose()
        {
            if (_key != null) _key.Close();
        }
    }
}
