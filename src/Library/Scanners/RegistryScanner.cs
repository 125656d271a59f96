/*
 * Builds one list of installed programs from the registry uninstall keys. On a 64-bit OS the
 * 32-bit view is read first, then local machine, then current user. Local machine entries are
 * checked with AlreadyExists only when the 32-bit view was read, while current-user entries always
 * are, so earlier sources win. The name exclusion rules apply to the machine keys but not to the
 * current-user key, and every opened key is disposed in finally.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AutoUpdater.Helpers;
using AutoUpdater.Library.Interfaces;

namespace AutoUpdater.Library.Scanners
{
    public class RegistryScanner : IScanner
    {
        private readonly IRegistry _registry;
        private readonly Regex _regexKb = new Regex(@"\(KB[0-9]+\)");

        public RegistryScanner(IRegistry registry)
        {
            _registry = registry;
        }

        public IList<ISoftware> GetInstalledSoftware()
        {
            IList<ISoftware> softwareList = new List<ISoftware>();

            IRegistryKey localKey = null;
            IRegistryKey currentUserKey = null;
            IRegistryKey x64LocalKey = null;
            try
            {
                localKey = _registry.GetLocalMachineSoftwareKey();
                currentUserKey = _registry.GetCurrentUserSoftwareKey();

                // Without a 32-bit view the local machine entries need only the name filter,
                // because the list is still empty at that point.
                CheckDelegate checkDelegate = NameHasExceptions;

                if (OsHelper.Is64BitOS())
                {
                    x64LocalKey = _registry.GetLocalMachineSoftwareX64Key();
                    if (x64LocalKey != null)
                    {
                        GetSoftware(x64LocalKey, softwareList, NameHasExceptions);
                        checkDelegate = NameHasExceptionsOrAlreadyExists;
                    }
                }

                if (localKey != null)
                {
                    GetSoftware(localKey, softwareList, checkDelegate);
                }
                if (currentUserKey != null)
                {
                    GetSoftware(currentUserKey, softwareList, SoftwareComparerHelper.AlreadyExists);
                }
            }
            finally
            {
                if (x64LocalKey != null) x64LocalKey.Dispose();
                if (localKey != null) localKey.Dispose();
                if (currentUserKey != null) currentUserKey.Dispose();
            }
            return softwareList;
        }

        private delegate bool CheckDelegate(IList<ISoftware> list, ISoftware s);

        /// <summary>
        /// Case-sensitive substring checks come first, then the KB pattern: for example "Security
        /// Update (KB123456)" matches \(KB[0-9]+\) and is excluded, while "kb123456" without
        /// parentheses is not.
        /// </summary>
        public bool NameHasExceptions(IEnumerable<ISoftware> softwareList, ISoftware software)
        {
            string[] exceptions = { "Hotfix", "Microsoft", "Visual Studio" };
            foreach (var exception in exceptions)
                if (software.name.Contains(exception))
                    return true;
            return _regexKb.IsMatch(software.name);
        }

        private bool NameHasExceptionsOrAlreadyExists(IEnumerable<ISoftware> softwareList, ISoftware software)
        {
            return NameHasExceptions(softwareList, software) || SoftwareComparerHelper.AlreadyExists(softwareList, software);
        }

        /// <summary>
        /// Adds each subkey's software to the shared list in subkey order, so a duplicate check
        /// also sees entries added earlier from the same key.
        /// </summary>
        private static void GetSoftware(IRegistryKey uninstallKey, IList<ISoftware> softwareList, CheckDelegate checkMethod)
        {
            var subKeys = uninstallKey.GetSubKeyNames();
            if (subKeys == null) return;
            foreach (string keyName in subKeys)
            {
                var software = uninstallKey.GetSoftware(keyName);
                // Entries with a null or empty name are skipped, and the check delegate returning
                // true means the entry is skipped too.
                if (software != null && !(string.IsNullOrEmpty(software.name)))
                    if (!checkMethod(softwareList, software))
                        softwareList.Add(software);
            }
        }
    }
}
