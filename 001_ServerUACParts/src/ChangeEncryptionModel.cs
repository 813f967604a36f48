using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading.Tasks;
using Microsoft.Win32;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.StringByteExtensions;
using VideoOS.Server.Admin;
using VideoOS.Server.Admin.Model;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities;
using VideoOS.Utilities.Security;
using VideoOS.Utilities.Windows;
using VideoOS.Utilities.Windows.Http;
using VideoOS.Utilities.Windows.Logging;
using VideoOS.Utilities.Windows.WindowsFirewall;

namespace Server.UACParts
{
    class IisProgressEventArgs : EventArgs
    {
        public IisProgressStep Step { get; }

        public IisProgressEventArgs(IisProgressStep step)
        {
            Step = step;
        }

        /// <summary>
        /// Maps the SSL helper's status steps onto IIS progress steps. Any step without a case here
        /// is reported as Unknown rather than throwing.
        /// </summary>
        public IisProgressEventArgs(SslStatusEventArgs args)
        {
            switch (args.Step)
            {
                case SslStatusStep.CreateSelfSignedCertificate:
                    Step = IisProgressStep.CreateSelfSignedCertificate;
                    return;
                case SslStatusStep.CreateSslCertificateConfiguration:
                    Step = IisProgressStep.CreateSslCertificateConfiguration;
                    return;
                case SslStatusStep.DeleteSslCertificateConfiguration:
                    Step = IisProgressStep.DeleteSslCertificateConfiguration;
                    return;
                case SslStatusStep.CreateSslBinding:
                    Step = IisProgressStep.CreateSslBinding;
                    return;
                case SslStatusStep.DeleteSslBinding:
                    Step = IisProgressStep.DeleteSslBinding;
                    return;
                default:
                    Step = IisProgressStep.Unknown;
                    return;
            }
        }
    }
    class ChangeEncryptionModel : IChangeEncryptionModel
    {
        const string IDPApplicationName = "IDP";

        /// <summary>
        /// The registry default and the empty check both fall back to website id "1", so callers
        /// never receive null or an empty id.
        /// </summary>
        public string ConfiguredWebSiteId => Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSiteId", "1") is string configuredWebSiteId && !string.IsNullOrEmpty(configuredWebSiteId) ? configuredWebSiteId : "1";
        public IServerConfig ServerConfig { get; }

        public ChangeEncryptionModel()
        {
            ServerConfig = new ServerConfig();

            // Subscribes to a static event and never unsubscribes, so every instance created stays
            // reachable and keeps raising IisProgress.
            SslHelper.Status += SslHelper_Status;
        }

        public event EventHandler<IisProgressEventArgs> IisProgress;

        private void SslHelper_Status(object sender, SslStatusEventArgs e)
        {
            IisProgress?.Invoke(this, new IisProgressEventArgs(e));
        }

        #region Http

        public IHttpSysConfigReader CreateHttpSysConfigReader() => HttpConfigFactory.Instance.CreateConfigReader();
        public IHttpSysConfig CreateHttpSysConfig() => HttpConfigFactory.Instance.CreateConfig();
        public ISslConfiguration CreateDefaultConfigFromCertificate(IPAddress address, ushort port, System.Guid applicationId, StoreName certificateStore, byte[] certificateHash) => SslConfigurationFactory.Instance.GetDefaultConfigurationFromCertificate(address, port, applicationId, certificateStore, certificateHash);

        #endregion

        #region Certificates

        public CertificateData FindCertificateByHash(byte[] certificateHash)
        {
            var certificate = CertificateLoader.LoadCertificateByHash(certificateHash);
            return certificate != null ? new CertificateData(certificate) : null;
        }

        #endregion

        #region Iis

        /// <summary>
        /// Set https
        /// </summary>
        public void IisEnableSsl(string websiteId, string websiteAddress, string certificateHash)
        {
            // Make sure the website knows about the certificate that should be used for its SSL binding
            SslHelper.SetCertificate(websiteId, websiteAddress, certificateHash);

            // Set the website bindings to https
            SslHelper.EnableSsl(websiteAddress, websiteId, IDPApplicationName);
        }

        /// <summary>
        /// Disabling raises its own DisableSsl progress step before the helper runs, while enabling
        /// relies only on the helper's status events.
        /// </summary>
        public void IisDisableSsl(string websiteId, string websiteAddress)
        {
            IisProgress?.Invoke(this, new IisProgressEventArgs(IisProgressStep.DisableSsl));
            SslHelper.DisableSsl(websiteAddress, websiteId, IDPApplicationName);
        }

        /// <summary>
        /// Get [secure]port for https binding
        /// </summary>
        public int IisGetHttpsPort() => new IisHelper(default(ILog)).GetHttpsPort(ConfiguredWebSiteId);

        /// <summary>
        /// Get [hostname:]port for http binding
        /// </summary>
        public int IisGetHttpPort() => new IisHelper(default(ILog)).GetHttpPort(ConfiguredWebSiteId);

        /// <summary>
        /// Get physical file system path for the applications application path.
        /// </summary>
        public string IisGetApplicationPhysicalPath(string applicationPath) => new IisHelper(default(ILog)).GetPhysicalPath(ConfiguredWebSiteId, applicationPath);

        #endregion

        #region File

        public bool FileExists(string path) => File.Exists(path);
        public string FileReadAllText(string path) => File.ReadAllText(path);
        public void FileWriteAllText(string path, string contents) => File.WriteAllText(path, contents);

        #endregion

        #region Registration

        public void RegisterServerService(int port, bool encryptionEnabled)
        {
            var registrationService = new RegistrationService();

            // Resolve config file path. In development builds the config file of the
            // service project is preferred when it can be found.
            string serviceConfigPath = ResolveConfigFilePath();

            // Runs the async registration on the thread pool and blocks on the result, so the
            // awaited continuation never needs the calling thread's synchronization context. Any
            // exception from registration is rethrown here as is.
            Task.Run(async () => await registrationService.RegisterServerService(serviceConfigPath, encryptionEnabled, port).ConfigureAwait(false)).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        private static string ResolveConfigFilePath()
        {
            // Default path from OemResources
            string defaultPath = OemResources.Instance.Server.ConfigFilePath;
            // Any failure while probing for a development config file is swallowed, so a deployed
            // install always ends up with the OEM default path.
            try
            {
                string fileName = Path.GetFileName(defaultPath);

                string binDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                // Compute relative subpath under the current solution (e.g. bin\Debug or bin\Release)
                string binDirUpRepo = Path.GetFullPath(Path.Combine(binDir, "..\\.."));
                // Strips binDir up to its project folder plus the separator, leaving the tail under
                // the project folder. For example, binDir "C:\src\Corporate\Admin\bin\Debug" gives
                // binDirUpRepo "C:\src\Corporate\Admin" and relSub "bin\Debug". If binDir is
                // shorter than two levels, Remove throws and the catch below returns the default
                // path.
                string relSub = binDir.Remove(0, binDirUpRepo.Length + 1); // e.g. "bin\\Debug"

                // Known sibling service folder
                const string serviceFolder = "VideoOS.Server.Service";

                // Dev tree: ...\Corporate\... -> ...\Corporate\VideoOS.Server.Service\<relSub>\<fileName>
                int idx = binDir.IndexOf(@"\Corporate\", StringComparison.OrdinalIgnoreCase);
                // Requires idx > 0, so a path that begins with "\Corporate\" is not treated as a
                // development tree.
                if (idx > 0)
                {
                    // Keeps everything up to and including "\Corporate" without its trailing
                    // backslash, so Path.Combine adds exactly one separator before the service
                    // folder.
                    string corporateRoot = binDir.Substring(0, idx + ("\\Corporate").Length);
                    string candidate = Path.Combine(corporateRoot, serviceFolder, relSub, fileName);
                    if (File.Exists(candidate))
                        return candidate;
                }
            }
            catch
            {
                // ignore and fall back to default path
            }

            // Fallback: use default from OemResources
            return defaultPath;
        }

        #endregion

        #region SystemService

        /// <summary>
        /// An empty host name asks DNS for the local machine's entry, and HostName holds its fully
        /// qualified name.
        /// </summary>
        public string LocalMachineGetFqdn() => System.Net.Dns.GetHostEntry("").HostName;

        public SecurityIdentifier FindServerServiceUser()
        {
            var serviceLogOnUser = Account.GetServiceLogOnUser(OemResources.Instance.Server.ServiceName);
            // The log-on account name is translated to a SID. This returns null both when no
            // log-on user is found and when the translation does not yield a SecurityIdentifier.
            return serviceLogOnUser != null ? new NTAccount(serviceLogOnUser).Translate(typeof(SecurityIdentifier)) as SecurityIdentifier : null;
        }

        #endregion

        #region WebApi

        /// <summary>
        /// Registry read: the MRU webapi certificate hash
        /// </summary>
        /// <returns>The certificate hash, or an empty array if it cannot be read</returns>
        public byte[] ReadMRUWebApiSelectedCertificateHash()
        {
            string mruWebApiSelectedCertificateHash;

            try
            {
                // Reads as a string. A missing key, a missing value, or a value of another type
                // all arrive here as null or empty.
                mruWebApiSelectedCertificateHash = Registry.GetValue(OemResources.Instance.Server.LocalMachineRegistryPath, "MRUWebApiSelectedCertificateHash", "") as string;
            }
            catch (System.Security.SecurityException) // We don't have rights to read it
            {
                return new byte[0];
            }
            catch (IOException)
            {
                return new byte[0];
            }

            // A stored empty string and an unreadable value are treated the same way: both produce
            // an empty array, never null.
            if (string.IsNullOrEmpty(mruWebApiSelectedCertificateHash))
                return new byte[0];

            return mruWebApiSelectedCertificateHash.ParseAsBytes();
        }

        /// <summary>
        /// Registry write: the MRU webapi certificate hash
        /// </summary>
        /// <param name="certificateHash">The certificate hash</param>
        public void WriteMRUWebApiSelectedCertificateHash(string certificateHash)
        {
            try
            {
                // Failures caused by missing rights are swallowed so that storing this preference
                // never aborts the caller. Other exceptions still propagate.
                Registry.SetValue(OemResources.Instance.Server.LocalMachineRegistryPath, "MRUWebApiSelectedCertificateHash", certificateHash);
            }
            catch (UnauthorizedAccessException) // We don't have write access
            {
                // Invalid setting no reason to abort everything
                return;
            }
            catch (System.Security.SecurityException)
            {
                // Invalid setting no reason to abort everything
                return;                
            }
        }

        #endregion
    }
}
