/*
 * Exposes the user configuration section and saves its pending changes.
 */
using AutoUpdater.Library.Settings;

namespace AutoUpdater.Library.Interfaces
{
    public interface ISettingsManager
    {
        void Save();
        AutoUpdaterConfigurationSection UserSection { get; }
    }
}
