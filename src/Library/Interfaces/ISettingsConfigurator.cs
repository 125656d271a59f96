/*
 * Update settings: server URL resolution, last check time read and record, portable directories,
 * proxy and proxy-URL presence.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace AutoUpdater.Library.Interfaces
{
    public interface ISettingsConfigurator
    {
        string GetUrl(string serverUpdaterUrl);
        DateTime GetLastCheckTime();
        void SetLastCheckTime();
        IList<string> GetPortableDirectories();
        IWebProxy GetProxy();
        bool HasProxyUrl();
    }
}
