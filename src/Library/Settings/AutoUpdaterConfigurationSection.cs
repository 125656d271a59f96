/*
 * Defines the user settings section kept in the application configuration: periodic checking,
 * autorun, an update URL, a LastUpdate number, portable directories and proxy details. Every
 * attribute is optional, with a false, empty or zero default. Getters read the stored value
 * through conversion helpers given a fallback of false or 0. Setters only change the in-memory
 * section until FileSettingsManager.Save writes it.
 */
using System.Configuration;
using System.Windows.Forms;
using Helpers;

namespace AutoUpdater.Library.Settings
{
    public class AutoUpdaterConfigurationSection : ConfigurationSection
    {
        private const string PROXY_URL = "proxyUrl";
        private const string PROXY_PASSWORD = "proxyPassword";
        private const string PROXY_USER_NAME = "proxyUserName";
        private const string PORTABLE_DIRECTORIES = "portableDirectories";
        private const string LAST_UPDATE = "lastUpdate";
        private const string PERIODICALLY_CHECK = "periodicallyCheck";
        private const string LOAD_ON_STARTUP = "loadOnStartup";
        private const string UPDATE_URL = "updateUrl";

        [ConfigurationProperty(PERIODICALLY_CHECK, IsRequired = false, DefaultValue = "false")]
        public bool PeriodicallyCheck
        {
            // The stored value goes through ToString before ToBool, so the getter works on the
            // bool written by the setter as well as on attribute text.
            get { return base[PERIODICALLY_CHECK].ToString().ToBool(false); }
            set { base[PERIODICALLY_CHECK] = value; }
        }

        [ConfigurationProperty(LOAD_ON_STARTUP, IsRequired = false, DefaultValue = "false")]
        public bool LoadOnStartup
        {
            get { return base[LOAD_ON_STARTUP].ToString().ToBool(false); }
            set { base[LOAD_ON_STARTUP] = value; }
        }

        [ConfigurationProperty(UPDATE_URL, IsRequired = false, DefaultValue = "")]
        public string UpdateUrl
        {
            get { return base[UPDATE_URL].ToString(); }
            set { base[UPDATE_URL] = value; }
        }

        [ConfigurationProperty(LAST_UPDATE, IsRequired = false, DefaultValue = (long)0)]
        public long LastUpdate
        {
            // The default is a long 0, and the getter converts through StringHelper.ToLong with 0
            // as the fallback.
            get { return StringHelper.ToLong(base[LAST_UPDATE], 0L); }
            set { base[LAST_UPDATE] = value; }
        }

        [ConfigurationProperty(PORTABLE_DIRECTORIES, IsRequired = false, DefaultValue = "")]
        public string PortableDirectories
        {
            get { return base[PORTABLE_DIRECTORIES].ToString(); }
            set { base[PORTABLE_DIRECTORIES] = value; }
        }

        [ConfigurationProperty(PROXY_USER_NAME, IsRequired = false, DefaultValue = "")]
        public string ProxyUserName
        {
            get { return base[PROXY_USER_NAME].ToString(); }
            set { base[PROXY_USER_NAME] = value; }
        }

        [ConfigurationProperty(PROXY_PASSWORD, IsRequired = false, DefaultValue = "")]
        public string ProxyPassword
        {
            get { return base[PROXY_PASSWORD].ToString(); }
            set { base[PROXY_PASSWORD] = value; }
        }

        [ConfigurationProperty(PROXY_URL, IsRequired = false, DefaultValue = "")]
        public string ProxyUrl
        {
            get { return base[PROXY_URL].ToString(); }
            set { base[PROXY_URL] = value; }
        }
    }
}
