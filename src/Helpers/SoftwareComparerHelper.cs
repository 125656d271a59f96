using System.Collections.Generic;
using System.Linq;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Helpers
{
    public static class SoftwareComparerHelper
    {
        public static bool AlreadyExists(IEnumerable<ISoftware> softwareList, ISoftware software)
        {
            return softwareList.Any(item => item.IsEqual(software));
        }
    }
}
