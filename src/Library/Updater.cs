using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Library
{
    public class Updater : IUpdater
    {
        private const string SOFTWARE_FIELD = "software";
        private readonly IWebClient _webClient;

        public Updater(IWebClient webClient)
        {
            _webClient = webClient;
        }

        public string GetUpdatePage(IList<ISoftware> installedSoftware)
        {
            // The list is posted as one form field holding a JSON array of the items.
            string json = "[" + string.Join(",", installedSoftware.Select(software => software.ToJson())) + "]";
            return _webClient.UploadValues(new NameValueCollection { { SOFTWARE_FIELD, json } });
        }
    }
}
