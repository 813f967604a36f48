/*
 * Supplies the plugin's configuration as static properties read from three places: the registry,
 * the application's appSettings and the OEM resource file via OEMSettings. Most properties read
 * their source on every call and throw InvalidOperationException when a value is missing or is not
 * a valid integer, so a bad setting surfaces at its first read. The connection string and log
 * folder are cached in static fields, though the connection string still rechecks its registry
 * override on each read.
 */
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using VideoOS.Management.Common.DataAccess;

namespace VideoOS.Reporting.Web.Plugin.Settings
{
    internal class ConfigSettings
    {
        /// <summary>
        /// The development registry key for In house time saving on developers computers
        /// Strings from official source is with constant
        /// </summary>
        private static string _developmentRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Milestone\XProtect Corporate Management Server\Config";

        private static string _serverInstallRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server";
        private static string _serverLogFolder;
        /// <summary>
        /// int.MinValue marks the port as not yet loaded.
        /// </summary>
        private static int _webSitePort = int.MinValue;

        /// <summary>
        /// A null value means the string has not yet been loaded from DatabaseConfiguration. Once
        /// set, the field keeps the last non-empty value, including a registry override.
        /// </summary>
        private static string _dbConnectionString = null;

        public static string CorporateDBConnectionString
        {
            get
            {
                if (_dbConnectionString == null)
                {
                    // The string is loaded only on the first read, and later reads reuse it unless
                    // a registry override replaces it.
                    _dbConnectionString = DatabaseConfiguration.Instance.ConnectionString;
                }
                // Overwrite any settings from database configuration with/without SQL authentication
                var connectionString = (string)Microsoft.Win32.Registry.GetValue(_developmentRegistryKey, "ConnectionString", null);
                // Registry.GetValue returns null when the key is absent, so a null or empty result
                // means no override and the cached value is kept.
                if (!string.IsNullOrEmpty(connectionString))
                {
                    _dbConnectionString = connectionString;
                }
                else
                {
                    // When the plain lookup finds nothing, a second lookup is made through
                    // RegistryEx with an extra true argument. A non-empty result from it is then
                    // stored just as the first would be.
                    connectionString = (string)Microsoft.Win32.RegistryEx.GetValue(_developmentRegistryKey, "ConnectionString", null, true);
                }
                if (!string.IsNullOrEmpty(connectionString))
                {
                    _dbConnectionString = connectionString;
                }

                // Throws if neither DatabaseConfiguration nor the registry gave a usable string.
                if (string.IsNullOrEmpty(_dbConnectionString))
                {
                    throw new InvalidOperationException("Connection string is missing or empty.");
                }
                return _dbConnectionString;
            }
        }

        /// <summary>
        /// The port used for the Web Site installed if not installed use 80
        /// </summary>
        public static int WebSitePort
        {
            get
            {
                if (_webSitePort == int.MinValue)
                {
                    // Registry.GetValue returns null when the key is missing, which gives port 80.
                    // When only the value is missing, it returns the default string.Empty instead,
                    // and "" fails TryParse and leads to the exception below.
                    Object webSitePort = Registry.GetValue(_serverInstallRegistryKey, "WebSitePort", string.Empty);
                    if (webSitePort == null)
                    {
                        return 80;
                    }
                    int webSitePortAsInt;
                    if (int.TryParse(webSitePort.ToString(), out webSitePortAsInt))
                    {
                        // The parsed port is returned directly; for example, a stored "8080" gives
                        // 8080.
                        return webSitePortAsInt;
                    }
                    throw new InvalidOperationException("App setting '" + _serverInstallRegistryKey + @"\WebSitePort' is missing or empty.");
                }
                return _webSitePort;
            }
        }

        public static int DataCollectorSampleFrequenceInSec
        {
            get
            {
                // AppSettings yields null for a missing key, and int.TryParse(null) returns false.
                // A missing key and a non-numeric value such as "5s" therefore both throw.
                if (int.TryParse(ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.DataCollector.SampleFrequenceInSec"], out var dataCollectorSampleFrequenceInSec))
                {
                    return dataCollectorSampleFrequenceInSec;
                }
                throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.DataCollector.SampleFrequenceInSec' is missing or could not be converted to an Int32.");
            }
        }

        public static int LiveDataCacheEntryLifetimeInSec
        {
            get
            {
                // This follows the same parse-or-throw rule. Zero and negative numbers are
                // accepted because no range is checked.
                if (int.TryParse(ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.LiveData.CacheEntryLifetimeInSec"], out var liveDataCacheEntryLifetimeInSec))
                {
                    return liveDataCacheEntryLifetimeInSec;
                }
                throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.LiveData.CacheEntryLifetimeInSec' is missing or could not be converted to an Int32.");
            }
        }

        public static int AuthorizationCacheEntryLifetimeInSec
        {
            get
            {
                if (int.TryParse(ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.Authorization.CacheEntryLifetimeInSec"], out var authorizationCacheEntryLifetimeInSec))
                {
                    return authorizationCacheEntryLifetimeInSec;
                }
                throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.Authorization.CacheEntryLifetimeInSec' is missing or could not be converted to an Int32.");
            }
        }

        public static int AuthenticationCookieLifetimeInDays
        {
            get
            {
                if (int.TryParse(ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.Security.AuthenticationCookieLifetimeInDays"], out var authenticationCookieLifetimeInDays))
                {
                    return authenticationCookieLifetimeInDays;
                }
                throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.Security.AuthenticationCookieLifetimeInDays' is missing or could not be converted to an Int32.");
            }
        }

        /// <summary>
        /// This value is in milliseconds, unlike the second-based settings above; for example, 5000
        /// means five seconds.
        /// </summary>
        public static int ServerCommandServiceTimeoutInMs
        {
            get
            {
                if (int.TryParse(ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.ServerCommandServiceTimeoutInMs"], out var serverCommandServiceTimeoutInMs))
                {
                    return serverCommandServiceTimeoutInMs;
                }
                throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.ServerCommandServiceTimeoutInMs' is missing or could not be converted to an Int32.");
            }
        }

        /// <summary>
        /// The Log folder is where is logs things for monitor and audit
        /// </summary>
        public static string ServerLogFolder
        {
            get
            {
                if (_serverLogFolder == null)
                {
                    // The path is built once by joining CommonApplicationData, the OEM company
                    // name and the OEM logging folder, in that order.
                    var dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    // OEMSettings fills its values from resources.xml only when the signature
                    // validates. Otherwise both values stay null and Path.Combine throws
                    // ArgumentNullException, which leaves _serverLogFolder null so the next read
                    // tries again.
                    var oem = new OEMSettings();
                    _serverLogFolder = System.IO.Path.Combine(System.IO.Path.Combine(dataFolder, oem.CompanyName), oem.LoggingDir);
                }
                return _serverLogFolder;
            }
        }

        /// <summary>
        /// This is placed in the log directory for the debugging information
        /// </summary>
        public static string DebugLogFileName
        {
            get
            {
                string debugLogFileName = ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.DebugLogFileName"];
                // Both an absent key (null) and an empty value throw.
                if (String.IsNullOrEmpty(debugLogFileName))
                {
                    throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.DebugLogFileName' is missing.");
                }
                return debugLogFileName;
            }
        }

        /// <summary>
        /// The source name used when writing to the Windows event log
        /// </summary>
        public static string WinEventLogSourceName
        {
            get
            {
                // The same rule as DebugLogFileName applies: an absent or empty value throws.
                string winEventLogSourceName = ConfigurationManager.AppSettings["VideoOS.Reporting.Web.Plugin.WinEventLogSourceName"];
                if (String.IsNullOrEmpty(winEventLogSourceName))
                {
                    throw new InvalidOperationException("App setting 'VideoOS.Reporting.Web.Plugin.WinEventLogSourceName' is missing or empty.");
                }
                return winEventLogSourceName;
            }
        }
    }
}
