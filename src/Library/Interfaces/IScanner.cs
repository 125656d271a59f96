/*
 * Produces the list of software found installed on the machine.
 */
using System.Collections.Generic;

namespace AutoUpdater.Library.Interfaces
{
    public interface IScanner
    {
        IList<ISoftware> GetInstalledSoftware();
    }
}
