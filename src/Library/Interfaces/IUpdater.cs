/*
 * Builds an update page string from the list of installed software.
 */
using System.Collections.Generic;

namespace AutoUpdater.Library.Interfaces
{
    public interface IUpdater
    {
        string GetUpdatePage(IList<ISoftware> installedSoftware);
    }
}
