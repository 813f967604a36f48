/*
 * Lets a user switch encryption of the recorder communication API on or off and choose its
 * certificate, then applies that choice across the server. Initialize reads the HTTP.sys SSL
 * bindings for the recorder API port or the server API service. From these it derives
 * EncryptionEnabled and the preselected certificate. Initialize must run before
 * ApplyConfiguration, which deletes the bindings that Initialize found. ApplyConfiguration
 * reconfigures IIS, rewrites the IDP authority setting, registers the server, rebuilds the
 * HTTP.sys binding and URL reservation, and remembers the certificate. Progress is reported as
 * localized text through ApplyConfigurationStatus, including IIS steps relayed from the model.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using VideoOS.Common;
using VideoOS.Utilities.Windows.Http;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.StringByteExtensions;
using System.Security.Principal;
using System.Collections.Generic;
using System.IO;

namespace Server.UACParts
{
    internal class ChangeEncryptionViewModel
    {
        /// <summary>
        /// IIS, HTTP.sys, file, identity-provider and account operations all go through this model;
        /// the parameterless constructor supplies a ChangeEncryptionModel.
        /// </summary>
        private readonly IChangeEncryptionModel model;

        /// <summary>
        /// The one binding Initialize picks as the current recorder API binding; null when no
        /// binding uses the recorder API port.
        /// </summary>
        public ISslConfiguration RecorderApiSslConfiguration { get; private set; }

        /// <summary>
        /// Every binding matched by Initialize, on port or application id;
        /// ConfigureRecorderApiService deletes all of them, and it stays null until Initialize
        /// runs.
        /// </summary>
        private List<ISslConfiguration> recorderApiSslConfigurations;

        public bool EncryptionEnabled { get; set; }
        public CertificateSelection2 CertificateSelection { get; set; }
        /// <summary>
        /// Set from outside this class and only read here, as the guard in ApplyConfiguration.
        /// </summary>
        public bool IsSelectionValid { get; set; }

        public event EventHandler<ApplyConfigurationStatusEventArgs> ApplyConfigurationStatus;

        private void OnApplyConfigurationStatus(ApplyConfigurationStatusEventArgs e)
        {
            ApplyConfigurationStatus?.Invoke(this, e);
        }

        public ChangeEncryptionViewModel() : this(new ChangeEncryptionModel())
        {
        }

        internal ChangeEncryptionViewModel(IChangeEncryptionModel model)
        {
            this.model = model;
            // Relays the model's IIS steps as status messages, so listeners see IIS work and this
            // class's own steps through one event.
            this.model.IisProgress += Model_IisProgress;
        }

        /// <summary>
        /// Unknown, or any step without a case, leaves message null, and no event is raised for it.
        /// </summary>
        private void Model_IisProgress(object sender, IisProgressEventArgs e)
        {
            string message = null;

            switch (e.Step)
            {
                case IisProgressStep.CreateSelfSignedCertificate:
                    message = ChangeEncryptionResources.ProgressCreateSelfSignedCertificate;
                    break;
                case IisProgressStep.CreateSslCertificateConfiguration:
                    message = ChangeEncryptionResources.ProgressCreateSslCertificateConfiguration;
                    break;
                case IisProgressStep.DeleteSslCertificateConfiguration:
                    message = ChangeEncryptionResources.ProgressDeleteSslCertificateConfiguration;
                    break;
                case IisProgressStep.CreateSslBinding:
                    message = ChangeEncryptionResources.ProgressCreateSslBinding;
                    break;
                case IisProgressStep.DeleteSslBinding:
                    message = ChangeEncryptionResources.ProgressDeleteSslBinding;
                    break;
                case IisProgressStep.DisableSsl:
                    message = ChangeEncryptionResources.ProgressDisableSsl;
                    break;
            }

            if (!string.IsNullOrEmpty(message))
            {
                OnApplyConfigurationStatus(new ApplyConfigurationStatusEventArgs(message));
            }
        }

        public void Initialize()
        {
            using (var httpSysConfigReader = model.CreateHttpSysConfigReader())
            {
                try
                {
                    // Matching on the application id as well catches service bindings left on
                    // another port, so they are also deleted when applying.
                    recorderApiSslConfigurations = httpSysConfigReader.ReadSslConfigurations().Where(c =>
                        c.Port == model.ServerConfig.RecorderCommunicationApiPort ||
                        c.ApplicationId == WellKnownAppIds.ServerApiService).ToList();
                }
                catch (Exception e)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionResources.ReadSslConfigurationsFailed, e);
                }

                RecorderApiSslConfiguration =
                    recorderApiSslConfigurations.FirstOrDefault(c =>
                        c.Port == model.ServerConfig.RecorderCommunicationApiPort && IPAddress.Any.Equals(c.Address))
                    ?? recorderApiSslConfigurations.FirstOrDefault(c =>
                        c.Port == model.ServerConfig.RecorderCommunicationApiPort);
            }

            // With no binding, encryption is shown as off, but the certificate last applied is
            // still preselected.
            if (RecorderApiSslConfiguration == null)
            {
                EncryptionEnabled = false;

                var hash = model.ReadMRUWebApiSelectedCertificateHash();
                CertificateSelection = CertificateSelection2.FromCertificateHash(hash);
            }
            else
            {
                var hash = RecorderApiSslConfiguration.GetCertificateHash();
                EncryptionEnabled = true;
                CertificateSelection = CertificateSelection2.FromCertificateHash(hash);
            }
        }

        /// <summary>
        /// Each step throws ChangeEncryptionException on failure and stops the rest, so earlier
        /// steps stay applied. IIS is changed first, and the port then read feeds both the IDP
        /// authority and the registration. The certificate hash is stored only after every step
        /// succeeded.
        /// </summary>
        public void ApplyConfiguration()
        {
            if (!IsSelectionValid)
                throw new InvalidOperationException("Cannot apply configuration when selection is not valid.");

            ConfigureIis();

            var port = GetIisPort();

            ConfigureIDPAuthoritySetting(port);
            RegisterServerWithIDP(port);
            ConfigureRecorderApiService();

            // Stored even when encryption is off, so a later Initialize without a binding still
            // preselects it.
            model.WriteMRUWebApiSelectedCertificateHash(CertificateSelection.CertificateHash.AsString());
        }

        /// <summary>
        /// The HTTPS or HTTP site port is chosen by EncryptionEnabled; any lookup error becomes
        /// LookupIisPortFailed.
        /// </summary>
        private int GetIisPort()
        {
            try
            {
                if (EncryptionEnabled)
                {
                    return model.IisGetHttpsPort();
                }

                return model.IisGetHttpPort();
            }
            catch (Exception e)
            {
                throw new ChangeEncryptionException(ChangeEncryptionResources.LookupIisPortFailed, e);
            }
        }

        private void ConfigureIis()
        {
            var websiteId = model.ConfiguredWebSiteId;

            if (EncryptionEnabled)
            {
                try
                {
                    // The selected certificate hash is passed as text, for the host name
                    // "localhost" on the configured website.
                    model.IisEnableSsl(websiteId, "localhost", CertificateSelection.CertificateHash.AsString());
                }
                catch (Exception e)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionResources.ApplyConfigurationIisEnableSslFailed, e);
                }
            }
            else
            {
                try
                {
                    model.IisDisableSsl(websiteId, "localhost");
                }
                catch (Exception e)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionResources.ApplyConfigurationIisDisableSslFailed, e);
                }
            }
        }
        
        /// <summary>
        /// Points IdentityProviderSettings.Authority in the IDP application's appsettings.json at
        /// scheme, machine FQDN, IIS port and path IDP. The scheme follows EncryptionEnabled.
        /// UriBuilder drops a default port, so HTTPS on 443 yields no port in the value.
        /// </summary>
        private void ConfigureIDPAuthoritySetting(int port)
        {
            try
            {
                var hostname = model.LocalMachineGetFqdn();

                var uri = new UriBuilder(
                    EncryptionEnabled ? Uri.UriSchemeHttps : Uri.UriSchemeHttp,
                    hostname,
                    port,
                    "IDP");

                var appSettingsPath = Path.Combine(model.IisGetApplicationPhysicalPath("/IDP"), "appsettings.json");

                // A missing file gets its own message, which the first catch below passes on
                // unchanged.
                if (!model.FileExists(appSettingsPath))
                {
                    throw new ChangeEncryptionException(ChangeEncryptionResources.ApplyIdpSettingsFailedMissingFile);
                }

                var appSettingsText = model.FileReadAllText(appSettingsPath);

                dynamic settingsJson = JsonConvert.DeserializeObject(appSettingsText);
                // If the IdentityProviderSettings section is absent, indexing it yields null and
                // the assignment throws, which surfaces as ApplyIdpSettingsFailed.
                settingsJson["IdentityProviderSettings"]["Authority"] = uri.Uri;
                // The whole file is rewritten with indented formatting, so its original layout is
                // not kept.
                var updatedSettingJson = (string)Newtonsoft.Json.JsonConvert.SerializeObject(settingsJson, Newtonsoft.Json.Formatting.Indented);

                model.FileWriteAllText(appSettingsPath, updatedSettingJson);
            }
            catch (ChangeEncryptionException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ChangeEncryptionException(ChangeEncryptionResources.ApplyIdpSettingsFailed, e);
            }
        }

        /// <summary>
        /// Errors from the model's registration are not wrapped here and reach the caller as
        /// thrown.
        /// </summary>
        private void RegisterServerWithIDP(int port)
        {
            OnApplyConfigurationStatus(new ApplyConfigurationStatusEventArgs(ChangeEncryptionResources.ProgressRegisterManagementServer));

            model.RegisterServerService(port, EncryptionEnabled);
        }

        /// <summary>
        /// Rebuilds the recorder API HTTP.sys setup: deletes every binding from Initialize, adds
        /// one wildcard binding when encryption is on, and always re-reserves the URL for the
        /// server service account. Only Win32Exception is wrapped; other errors propagate
        /// unchanged.
        /// </summary>
        private void ConfigureRecorderApiService()
        {
            if (EncryptionEnabled)
            {
                OnApplyConfigurationStatus(new ApplyConfigurationStatusEventArgs(ChangeEncryptionResources.ProgressEnableEncryptionRecorderCommunication));
            }
            else
            {
                OnApplyConfigurationStatus(new ApplyConfigurationStatusEventArgs(ChangeEncryptionResources.ProgressDisableEncryptionRecorderCommunication));
            }

            using (var httpSysConfig = model.CreateHttpSysConfig())
            {
                // Uses the list read in Initialize and does not re-read, so bindings added since
                // then are not removed.
                foreach (var existingConfig in recorderApiSslConfigurations)
                {
                    try
                    {
                        httpSysConfig.DeleteSslConfiguration(existingConfig);
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                        throw new ChangeEncryptionException(
                            ChangeEncryptionResources.ApplyConfigurationDeleteSslConfigurationFailed,
                            e);
                    }
                }

                if (EncryptionEnabled)
                {
                    // The new binding listens on every address at the recorder port, using the
                    // selected certificate from the personal (My) store, under the server API
                    // service id.
                    var newConfig = model.CreateDefaultConfigFromCertificate(
                        IPAddress.Any,
                        model.ServerConfig.RecorderCommunicationApiPort,
                        WellKnownAppIds.ServerApiService,
                        System.Security.Cryptography.X509Certificates.StoreName.My,
                        CertificateSelection.CertificateHash);

                    try
                    {
                        httpSysConfig.EnforceSslConfiguration(newConfig);
                    }
                    catch (System.ComponentModel.Win32Exception e)
                    {
                        throw new ChangeEncryptionException(
                            ChangeEncryptionResources.ApplyConfigurationEnforceSslConfigurationFailed,
                            e);
                    }
                }

                SecurityIdentifier serverServiceUser = null;

                try
                {
                    serverServiceUser = model.FindServerServiceUser();
                }
                catch (Exception e)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionResources.ApplyConfigurationFindServerServiceUserFailed, e);
                }

                // A lookup that succeeds but finds no account gets its own message, separate from
                // a lookup failure.
                if (serverServiceUser == null)
                {
                    throw new ChangeEncryptionException(ChangeEncryptionResources.ApplyConfigurationFindServerServiceUserNotFound);
                }

                try
                {
                    // The strong wildcard prefix matches the port under any host name; the scheme
                    // follows EncryptionEnabled, so the reservation is replaced whether encryption
                    // is turned on or off.
                    var urlPrefix = UrlPrefix.CreateStrongWildcard(
                        EncryptionEnabled ? UrlScheme.Https : UrlScheme.Http,
                        model.ServerConfig.RecorderCommunicationApiPort,
                        "/");

                    var acl = new UrlReservationAccessControlEntry(serverServiceUser, true, false);

                    httpSysConfig.EnforceUrlReservation(urlPrefix, new[] { acl });
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    throw new ChangeEncryptionException(
                        ChangeEncryptionResources.ApplyConfigurationEnforceUrlReservationFailed,
                        e);
                }
            }
        }
    }

    /// <summary>
    /// Carries text already localized from ChangeEncryptionResources, ready to show as is.
    /// </summary>
    internal class ApplyConfigurationStatusEventArgs : EventArgs
    {
        public string LocalizedMessage { get; }

        public ApplyConfigurationStatusEventArgs(string localizedMessage)
        {
            LocalizedMessage = localizedMessage;
        }
    }
}
