using AutoUpdater.Library.Settings;

namespace AutoUpdater.Tests
{
    /// <summary>Sets what an administrator would set in the configuration, here in the test host's per-user file.</summary>
    public static class TestSettings
    {
        public static void Set(string updateUrl, string portableDirectories)
        {
            var settingsManager = new FileSettingsManager();
            settingsManager.UserSection.UpdateUrl = updateUrl ?? "";
            settingsManager.UserSection.PortableDirectories = portableDirectories;
            settingsManager.Save();
        }
    }
}
