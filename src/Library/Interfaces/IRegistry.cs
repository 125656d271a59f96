/*
 * Registry access: toggle autorun and open current-user, local-machine and 64-bit software keys.
 */
namespace AutoUpdater.Library.Interfaces
{
    public interface IRegistry
    {
        bool SetAutorun(bool autorun);
        IRegistryKey GetCurrentUserSoftwareKey();
        IRegistryKey GetLocalMachineSoftwareKey();
        IRegistryKey GetLocalMachineSoftwareX64Key();
    }
}
