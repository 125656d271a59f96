using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AutoUpdater.Helpers;
using AutoUpdater.Library;
using AutoUpdater.Library.Adapters;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Library.Settings;
using AutoUpdater.Properties;

namespace AutoUpdater.Controllers
{
    public sealed class CheckController : IDisposable
    {
        private const int PERIODICALLY_CHECK_INTERVAL = 60 * 1000;
        private readonly MainController _mainController;
        private readonly IScannerManager _scannerManager;
        private readonly SettingsConfigurator _settingsConfigurator;
        private readonly Timer _timer = new Timer();

        public CheckController(MainController mainController, IScannerManager scannerManager, SettingsConfigurator settingsConfigurator)
        {
            _mainController = mainController;
            _scannerManager = scannerManager;
            _settingsConfigurator = settingsConfigurator;
            _timer.Interval = PERIODICALLY_CHECK_INTERVAL;
            _timer.Tick += OnTimerTick;
        }

        /// <summary>
        /// Posts the installed software to the update server; returns the address of the page of
        /// newer versions, or null when nothing is newer.
        /// </summary>
        public string Check()
        {
            IList<ISoftware> installedSoftware = _scannerManager.GetInstalledSoftware();
            string answer;
            using (var webClient = new WebClientAdapter(_settingsConfigurator))
                answer = new Updater(webClient).GetUpdatePage(installedSoftware);
            _settingsConfigurator.SetLastCheckTime();

            string updatesUrl;
            IChecker checker = new UrlChecker(_settingsConfigurator.GetUrl(Resources.ServerUpdaterUrl));
            return checker.CheckUrl(answer, out updatesUrl) ? updatesUrl : null;
        }

        public void Execute()
        {
            string updatesUrl = Check();
            if (updatesUrl != null)
                BrowserHelper.Start(updatesUrl);
        }

        public void PeriodicallyCheck(bool periodically)
        {
            _timer.Enabled = periodically;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer only looks each minute; the server is asked once a day at most.
            if (DateTime.Now - _settingsConfigurator.GetLastCheckTime() >= TimeSpan.FromDays(1))
                _mainController.PeriodicallyCheck();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
