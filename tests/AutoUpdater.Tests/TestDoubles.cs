using System.Collections.Generic;
using System.Linq;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Models;

namespace AutoUpdater.Tests
{
    /// <summary>An uninstall key whose subkeys are the given software, by position.</summary>
    public class TestRegistryKey : IRegistryKey
    {
        private readonly IList<ISoftware> _software;

        public TestRegistryKey(params string[] nameAndVersionPairs)
        {
            _software = Enumerable.Range(0, nameAndVersionPairs.Length / 2)
                .Select(i => (ISoftware)new Software { name = nameAndVersionPairs[2 * i], client_version = nameAndVersionPairs[2 * i + 1] })
                .ToList();
        }

        public string Name { get { return "test"; } }

        public IEnumerable<string> GetSubKeyNames()
        {
            return Enumerable.Range(0, _software.Count).Select(i => i.ToString());
        }

        public ISoftware GetSoftware(string subKeyName)
        {
            return _software[int.Parse(subKeyName)];
        }

        public void Dispose()
        {
        }
    }

    public class TestRegistry : IRegistry
    {
        public IRegistryKey LocalMachine = new TestRegistryKey();
        public IRegistryKey LocalMachineX64 = new TestRegistryKey();
        public IRegistryKey CurrentUser = new TestRegistryKey();

        public bool SetAutorun(bool autorun) { return true; }
        public IRegistryKey GetCurrentUserSoftwareKey() { return CurrentUser; }
        public IRegistryKey GetLocalMachineSoftwareKey() { return LocalMachine; }
        public IRegistryKey GetLocalMachineSoftwareX64Key() { return LocalMachineX64; }
    }
}
