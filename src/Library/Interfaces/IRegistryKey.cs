/*
 * Disposable registry key exposing its name, subkey names and software per subkey.
 */
using System;
using System.Collections.Generic;

namespace AutoUpdater.Library.Interfaces
{
    public interface IRegistryKey : IDisposable
    {
        string Name { get; }

        IEnumerable<string> GetSubKeyNames();
        ISoftware GetSoftware(string subKeyName);
    }
}
