using System.Collections.Generic;
using AutoUpdater.Helpers;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Library.Scanners
{
    public class ScannerManager : IScannerManager
    {
        private readonly IScanner _registryScanner;
        private readonly IScanner _portableScanner;

        public ScannerManager(IRegistry registry, ISettingsConfigurator settingsConfigurator)
        {
            _registryScanner = new RegistryScanner(registry);
            _portableScanner = new PortableScanner(settingsConfigurator);
        }

        public IList<ISoftware> GetInstalledSoftware()
        {
            // Installed programs first; a portable program is added only when not already listed.
            IList<ISoftware> softwareList = _registryScanner.GetInstalledSoftware();
            foreach (ISoftware software in _portableScanner.GetInstalledSoftware())
                if (!SoftwareComparerHelper.AlreadyExists(softwareList, software))
                    softwareList.Add(software);
            return softwareList;
        }
    }
}
