using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AutoUpdater.Library.Adapters;
using AutoUpdater.Library.Scanners;
using AutoUpdater.Library.Settings;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoUpdater.Tests
{
    public class ScanTests
    {
        private const string TEST_ENTRY = RegistryAdapter.SOFTWARE_UNINSTALL_KEY + @"\AutoUpdaterTestEntry";

        [Fact]
        public void InstalledAndPortableProgramsAreListedOnce()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(directory, "sub"));
            string exe = typeof(Program).Assembly.Location;
            File.Copy(exe, Path.Combine(directory, "sub", "AutoUpdater.exe"));
            File.WriteAllText(Path.Combine(directory, "readme.exe"), "not a program");
            string version = typeof(Program).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TEST_ENTRY))
            {
                key.SetValue("DisplayName", "AutoUpdater");
                key.SetValue("DisplayVersion", "0.9");
            }
            try
            {
                TestSettings.Set(null, " " + directory + " ; ;/no/such/directory");
                var scannerManager = new ScannerManager(new RegistryAdapter(), new SettingsConfigurator());

                var found = scannerManager.GetInstalledSoftware().Where(s => s.name == "AutoUpdater")
                    .Select(s => s.client_version).ToList();

                Assert.Equal(new[] { "0.9", version }, found);
                // The same program and version in both places is listed once.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TEST_ENTRY))
                    key.SetValue("DisplayVersion", version);
                Assert.Single(scannerManager.GetInstalledSoftware(), s => s.name == "AutoUpdater");
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(TEST_ENTRY, false);
                Directory.Delete(directory, true);
                TestSettings.Set(null, "");
            }
        }

        [Fact]
        public void RegistryScannerDropsSystemEntriesAndDuplicates()
        {
            var registry = new TestRegistry
            {
                LocalMachineX64 = new TestRegistryKey("Demo", "1.0", "Hotfix for Demo", "1"),
                LocalMachine = new TestRegistryKey("Demo", "1.0", "Demo", "2.0", "Microsoft Office", "16",
                    "Visual Studio Code", "1.9", "Security Update (KB123456)", "1", "", "1", "Update KB2", "2"),
                // Per-user entries are only checked for duplicates.
                CurrentUser = new TestRegistryKey("Microsoft Teams", "1.5", "Demo", "2.0")
            };

            var found = new RegistryScanner(registry).GetInstalledSoftware().Select(s => s.name + " " + s.client_version);

            Assert.Equal(new[] { "Demo 1.0", "Demo 2.0", "Update KB2 2", "Microsoft Teams 1.5" }, found);
        }

        [Fact]
        public void MissingUninstallKeysAreSkipped()
        {
            var registry = new TestRegistry
            {
                LocalMachineX64 = new RegistryKeyAdapter(null),
                LocalMachine = new RegistryKeyAdapter(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\NoSuchKey")),
                CurrentUser = new TestRegistryKey("Tool", "3")
            };

            Assert.Equal("Tool", new RegistryScanner(registry).GetInstalledSoftware().Single().name);
        }

        [Fact]
        public void AutorunValueIsWrittenAndRemoved()
        {
            var registry = new RegistryAdapter();
            const string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
            // The program's product name, which Mono takes from the calling assembly in a test host.
            const string valueName = "AutoUpdater";

            Assert.True(registry.SetAutorun(true));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey))
                Assert.Equal(System.Windows.Forms.Application.ExecutablePath, key.GetValue(valueName));

            Assert.True(registry.SetAutorun(false));
            Assert.True(registry.SetAutorun(false));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey))
                Assert.Null(key.GetValue(valueName));
        }
    }
}
