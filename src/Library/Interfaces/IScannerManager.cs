/*
 * Exposes the same installed-software query as IScanner, at manager level.
 */
using System.Collections.Generic;

namespace AutoUpdater.Library.Interfaces
{
    public interface IScannerManager
    {
        IList<ISoftware> GetInstalledSoftware();
    }
}
