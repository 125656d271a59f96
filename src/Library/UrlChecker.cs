using System;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Library
{
    public class UrlChecker : IChecker
    {
        private readonly string _updateUrl;

        public UrlChecker(string updateUrl)
        {
            _updateUrl = updateUrl;
        }

        /// <summary>
        /// A blank answer means nothing is newer; otherwise the answer is resolved against the
        /// update address, and an absolute one stays as it is.
        /// </summary>
        public bool CheckUrl(string url, out string newUrl)
        {
            newUrl = null;
            if (String.IsNullOrWhiteSpace(url)) return false;
            newUrl = new Uri(new Uri(_updateUrl), url.Trim()).ToString();
            return true;
        }
    }
}
