using System;

namespace AutoUpdater.Helpers
{
    public static class OsHelper
    {
        public static bool Is64BitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
