/*
 * Disposable web client that posts name-value form data and returns a string.
 */
using System;
using System.Collections.Specialized;

namespace AutoUpdater.Library.Interfaces
{
    public interface IWebClient : IDisposable
    {
        string UploadValues(NameValueCollection collection);
    }
}
