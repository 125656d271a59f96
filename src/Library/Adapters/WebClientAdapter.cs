using System.Collections.Specialized;
using System.Net;
using System.Text;
using AutoUpdater.Library.Interfaces;
using AutoUpdater.Properties;

namespace AutoUpdater.Library.Adapters
{
    public class WebClientAdapter : IWebClient
    {
        private readonly WebClient _webClient = new WebClient();
        private readonly string _url;

        public WebClientAdapter(ISettingsConfigurator settingsConfigurator)
        {
            _url = settingsConfigurator.GetUrl(Resources.ServerUpdaterUrl);
            if (settingsConfigurator.HasProxyUrl())
                _webClient.Proxy = settingsConfigurator.GetProxy();
        }

        public string UploadValues(NameValueCollection collection)
        {
            byte[] answer = _webClient.UploadValues(_url, "POST", collection);
            return Encoding.UTF8.GetString(answer);
        }

        public void Dispose()
        {
            _webClient.Dispose();
        }
    }
}
