/*
 * Opens the application configuration and makes sure it holds a section named settings of type
 * AutoUpdaterConfigurationSection. The per-user roaming and local file is tried first, then the
 * executable's own file, and construction throws if both attempts raise configuration errors.
 * UserSection caches the section on first read, and Save writes it back.
 */
using System.Configuration;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Properties;

namespace AutoUpdater.Library.Settings
{
    public class FileSettingsManager : ISettingsManager
    {
        private const string GENERAL_USER_SETTINGS = "settings";
        private Configuration _config;
        private AutoUpdaterConfigurationSection _userSettings;

        public AutoUpdaterConfigurationSection UserSection
        {
            get { return _userSettings ?? (_userSettings = _config.GetSection(GENERAL_USER_SETTINGS) as AutoUpdaterConfigurationSection); }
        }

        public FileSettingsManager()
        {
            if (OpenConfig(ConfigurationUserLevel.PerUserRoamingAndLocal)) return;
            if (OpenConfig(ConfigurationUserLevel.None)) return;
            throw new ConfigurationErrorsException(Resources.ConfigurationErrorMessage);
        }

        private bool OpenConfig(ConfigurationUserLevel configurationUserLevel)
        {
            bool isThrow = false;
            try
            {
                _config = ConfigurationManager.OpenExeConfiguration(configurationUserLevel);
                // A missing section, or one of another type that the as cast turns into null, is
                // replaced by a new section that may be defined down to the local-user level.
                if (UserSection == null)
                {
                    var settings = new AutoUpdaterConfigurationSection();
                    settings.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
                    if (_config.GetSection(GENERAL_USER_SETTINGS) != null)
                        _config.Sections.Remove(GENERAL_USER_SETTINGS);
                    _config.Sections.Add(GENERAL_USER_SETTINGS, settings);
                }
            }
            catch (ConfigurationErrorsException)
            {
                isThrow = true;
            }
            return !isThrow;
        }

        public void Save()
        {
            // forceSaveAll writes the section even when nothing changed; the refresh makes later
            // ConfigurationManager reads load it again.
            _config.Save(ConfigurationSaveMode.Minimal, true);
            ConfigurationManager.RefreshSection(UserSection.SectionInformation.SectionName);
        }
    }
}
