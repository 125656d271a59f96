using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Library.Settings
{
    public class SettingsConfigurator : ISettingsConfigurator
    {
        private readonly ISettingsManager _settingsManager = new FileSettingsManager();

        private AutoUpdaterConfigurationSection Section
        {
            get { return _settingsManager.UserSection; }
        }

        public Models.Settings Load()
        {
            return new Models.Settings { PeriodicallyCheck = Section.PeriodicallyCheck, LoadOnStartup = Section.LoadOnStartup };
        }

        public void Save(Models.Settings settings)
        {
            Section.PeriodicallyCheck = settings.PeriodicallyCheck;
            Section.LoadOnStartup = settings.LoadOnStartup;
            _settingsManager.Save();
        }

        public string GetUrl(string serverUpdaterUrl)
        {
            return String.IsNullOrEmpty(Section.UpdateUrl) ? serverUpdaterUrl : Section.UpdateUrl;
        }

        public DateTime GetLastCheckTime()
        {
            // lastUpdate holds the ticks of the last check; 0 means never.
            return new DateTime(Section.LastUpdate);
        }

        public void SetLastCheckTime()
        {
            Section.LastUpdate = DateTime.Now.Ticks;
            _settingsManager.Save();
        }

        public IList<string> GetPortableDirectories()
        {
            return Section.PortableDirectories.Split(';').Select(directory => directory.Trim())
                .Where(directory => directory.Length > 0).ToList();
        }

        public IWebProxy GetProxy()
        {
            var proxy = new WebProxy(Section.ProxyUrl);
            if (!String.IsNullOrEmpty(Section.ProxyUserName))
                proxy.Credentials = new NetworkCredential(Section.ProxyUserName, Section.ProxyPassword);
            return proxy;
        }

        public bool HasProxyUrl()
        {
            return !String.IsNullOrEmpty(Section.ProxyUrl);
        }
    }
}
