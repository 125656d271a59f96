/*
 * Holds the current Settings that the configurator loads, and on every load or change stores them
 * and raises SettingsChanged with them. It also opens a single settings dialog. That form is
 * created on first use with a reference back to this controller, then reused on later calls.
 */
using System;
using AutoUpdater.Helpers;
using AutoUpdater.Library.Settings;
using AutoUpdater.Models;
using AutoUpdater.Views;

namespace AutoUpdater.Controllers
{
    public sealed class SettingsController : IDisposable
    {
        private Settings _settings;
        private readonly SettingsConfigurator _settingsConfigurator;
        private SettingsForm _settingsForm;
        private bool _formOpened;

        public event EventHandler<EventArgs<Settings>> SettingsChanged;

        public void InvokeSettingsChanged()
        {
            var args = new EventArgs<Settings>(_settings);
            if (SettingsChanged != null)
                SettingsChanged(this, args);
        }

        /// <summary>
        /// Settings are loaded here, before any caller can subscribe, so this first change event
        /// reaches no listener; MainController raises it again once it has subscribed.
        /// </summary>
        public SettingsController(SettingsConfigurator settingsConfigurator)
        {
            _settingsConfigurator = settingsConfigurator;
            LoadSettings();
        }

        public void Execute()
        {
            // _formOpened is true only while ShowDialog runs, so a call during that time focuses
            // the open form instead of showing a second one.
            if (_formOpened && _settingsForm != null)
            {
                _settingsForm.Focus();
                return;
            }

            if (_settingsForm == null)
                _settingsForm = new SettingsForm(this);

            // The flag is set just before ShowDialog and cleared after it returns.
            _formOpened = true;
            _settingsForm.ShowDialog(_settings);
            _formOpened = false;
        }

        public void ChangeSettings(Settings settings)
        {
            // The settings are saved before the event is raised, so listeners are notified only
            // after persistence.
            _settings = settings;
            _settingsConfigurator.Save(settings);
            InvokeSettingsChanged();
        }

        public void LoadSettings()
        {
            _settings = _settingsConfigurator.Load();
            InvokeSettingsChanged();
        }

        public void Dispose()
        {
            // The form exists only if Execute has run at least once.
            if (_settingsForm != null)
                _settingsForm.Dispose();
        }
    }
}
