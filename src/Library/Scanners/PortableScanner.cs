using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Models;

namespace AutoUpdater.Library.Scanners
{
    public class PortableScanner : IScanner
    {
        private readonly ISettingsConfigurator _settingsConfigurator;

        public PortableScanner(ISettingsConfigurator settingsConfigurator)
        {
            _settingsConfigurator = settingsConfigurator;
        }

        public IList<ISoftware> GetInstalledSoftware()
        {
            IList<ISoftware> softwareList = new List<ISoftware>();
            foreach (string directory in _settingsConfigurator.GetPortableDirectories())
            {
                if (!Directory.Exists(directory)) continue;
                foreach (string file in Directory.GetFiles(directory, "*.exe", SearchOption.AllDirectories))
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
                    // Files without a product name are not programs that the server can know.
                    if (String.IsNullOrEmpty(info.ProductName)) continue;
                    softwareList.Add(new Software { name = info.ProductName, client_version = info.ProductVersion });
                }
            }
            return softwareList;
        }
    }
}
