/*
 * Wires the tray application together: Initialize builds the registry adapter, the settings
 * configurator, the scanner manager and the about, check and settings controllers, then subscribes
 * to settings changes. Execute creates MainForm and runs the message loop on it, and the form
 * calls back into the public methods here for each menu action. Most actions go through
 * ExceptionHelper with this controller passed in. ShowMessage falls back to a message box while no
 * form exists yet, which is the case for settings applied during construction.
 */
using System;
using System.Windows.Forms;
using AutoUpdater.Helpers;
using AutoUpdater.Library.Adapters;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Library.Scanners;
using AutoUpdater.Library.Settings;
using AutoUpdater.Models;
using AutoUpdater.Properties;
using AutoUpdater.Views;

namespace AutoUpdater.Controllers
{
    public sealed class MainController : IDisposable
    {
        private IScannerManager _scannerManager;
        private IRegistry _registry;
        private SettingsConfigurator _settingsConfigurator;
        private AboutController _aboutController;
        private SettingsController _settingsController;
        private CheckController _checkController;
        private MainForm _mainForm;

        /// <summary>
        /// Construction already applies the loaded settings (periodic checking and autorun), before
        /// Execute has created the form.
        /// </summary>
        public MainController()
        {
            ExceptionHelper.DoSafeMethod(this, Initialize);
        }

        private void Initialize()
        {
            _registry = new RegistryAdapter();
            _settingsConfigurator = new SettingsConfigurator();
            _scannerManager = new ScannerManager(_registry, _settingsConfigurator);
            _aboutController = new AboutController();
            _checkController = new CheckController(this, _scannerManager, _settingsConfigurator);
            _settingsController = new SettingsController(_settingsConfigurator);
            _settingsController.SettingsChanged += DoBySettings;
            // The settings were loaded before this subscription, so they are applied once here.
            _settingsController.InvokeSettingsChanged();
        }

        /// <summary>
        /// Applies a settings snapshot: passes the periodic-check flag to the check controller and
        /// writes or removes the autorun entry; a false result from SetAutorun is shown as an error
        /// message.
        /// </summary>
        private void DoBySettings(object sender, EventArgs<Settings> e)
        {
            _checkController.PeriodicallyCheck(e.Data.PeriodicallyCheck);
            if (!_registry.SetAutorun(e.Data.LoadOnStartup))
                ShowMessage(Resources.ErrorTitle, Resources.CantAddToAutorunMessage, ToolTipIcon.Error);
        }

        public void Execute()
        {
            _mainForm = new MainForm(this);
            // Blocks until the message loop ends, for example after Exit is chosen from the tray
            // menu.
            Application.Run(_mainForm);
        }

        public void Exit()
        {
            Application.Exit();
        }

        public void ShowSettings()
        {
            ExceptionHelper.DoSafeMethod(this, _settingsController.Execute);
        }

        public void ShowAbout()
        {
            ExceptionHelper.DoSafeMethod(this, _aboutController.Execute);
        }

        public void Check()
        {
            // The animation starts here on the UI thread; the check itself is handed to
            // DoAsyncSafeMethod, and StopIconAnimation is the public way to end the animation.
            _mainForm.StartIconAnimation();
            new ExceptionHelper().DoAsyncSafeMethod(this, _checkController.Execute);
        }

        public void PeriodicallyCheck()
        {
            ExceptionHelper.DoSafeMethod(this, PeriodicallyCheckSafe);
        }

        public void ShowMessage(string title, string message, ToolTipIcon info)
        {
            // No form yet, as during Initialize: the tooltip icon is mapped to a message box icon,
            // Error to Hand, Warning to Exclamation, and Info or None to Asterisk.
            if (_mainForm == null)
            {
                MessageBoxIcon icon = MessageBoxIcon.Asterisk;
                switch (info)
                {
                    case ToolTipIcon.Error:
                        icon = MessageBoxIcon.Hand;
                        break;
                    case ToolTipIcon.Warning:
                        icon = MessageBoxIcon.Exclamation;
                        break;
                }
                MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
                return;
            }

            _mainForm.ShowMessage(title, message, info);
        }

        /// <summary>
        /// Each child is disposed only if it was created, so a controller whose Initialize stopped
        /// partway can still be disposed.
        /// </summary>
        public void Dispose()
        {
            if (_aboutController != null) _aboutController.Dispose();
            if (_checkController != null) _checkController.Dispose();
            if (_settingsController != null)
            {
                _settingsController.Dispose();
            }
            if (_mainForm != null) _mainForm.Dispose();
        }

        public void OpenPortal()
        {
            ExceptionHelper.DoSafeMethod(this, OpenPortalSafe);
        }

        private void PeriodicallyCheckSafe()
        {
            // A null or empty URL means there is nothing to report; otherwise the form shows a
            // balloon that opens this URL when clicked.
            string availableUpdatesUrl = _checkController.Check();
            if (!String.IsNullOrEmpty(availableUpdatesUrl))
                _mainForm.ShowAvailableUpdatesMessage(availableUpdatesUrl);
        }

        private static void OpenPortalSafe()
        {
            BrowserHelper.Start(Resources.SiteMainUrl);
        }

        public void StopIconAnimation()
        {
            _mainForm.StopIconAnimation();
        }
    }
}
