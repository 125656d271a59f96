using AutoUpdater.Controllers;
using AutoUpdater.Library.Adapters;
using AutoUpdater.Library.Settings;
using AutoUpdater.Models;
using Microsoft.Win32;
using Xunit;

namespace AutoUpdater.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ChangedSettingsAreSavedAndAnnounced()
        {
            const bool periodicallyCheck = true, loadOnStartup = false;
            var controller = new SettingsController(new SettingsConfigurator());
            Settings announced = null;
            controller.SettingsChanged += (sender, e) => announced = e.Data;

            controller.ChangeSettings(new Settings { PeriodicallyCheck = periodicallyCheck, LoadOnStartup = loadOnStartup });

            Assert.Equal(periodicallyCheck, announced.PeriodicallyCheck);
            Assert.Equal(loadOnStartup, announced.LoadOnStartup);
            Settings loaded = new SettingsConfigurator().Load();
            Assert.Equal(periodicallyCheck, loaded.PeriodicallyCheck);
            Assert.Equal(loadOnStartup, loaded.LoadOnStartup);
        }

        [Fact]
        public void SavedSettingsAreAppliedAtStart()
        {
            new SettingsConfigurator().Save(new Settings { PeriodicallyCheck = false, LoadOnStartup = true });
            new RegistryAdapter().SetAutorun(false);
            try
            {
                using (new MainController())
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    Assert.NotNull(key.GetValue("AutoUpdater"));
            }
            finally
            {
                new SettingsConfigurator().Save(new Settings());
                new RegistryAdapter().SetAutorun(false);
            }
        }
    }
}
