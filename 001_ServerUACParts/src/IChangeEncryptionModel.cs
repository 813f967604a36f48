/*
 * Gathers every outside operation the encryption view model performs: IIS, HTTP.sys configuration,
 * file access, server registration, service-account and host-name lookup, and the remembered
 * certificate choice. Another implementation can be passed to the view model's internal
 * constructor.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.ServiceProcess;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Windows.Http;

namespace Server.UACParts
{
    internal interface IChangeEncryptionModel
    {
        /// <summary>
        /// Raised with an IisProgressStep during IIS changes; the view model turns each step into
        /// status text.
        /// </summary>
        event EventHandler<IisProgressEventArgs> IisProgress;

        string ConfiguredWebSiteId { get; }

        IServerConfig ServerConfig { get; }

        CertificateData FindCertificateByHash(byte[] certificateHash);

        IHttpSysConfigReader CreateHttpSysConfigReader();

        IHttpSysConfig CreateHttpSysConfig();

        ISslConfiguration CreateDefaultConfigFromCertificate(
            IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, byte[] certificateHash);

        void IisEnableSsl(string websiteId, string websiteAddress, string certificateHash);
        void IisDisableSsl(string websiteId, string websiteAddress);
        int IisGetHttpsPort();
        int IisGetHttpPort();
        string IisGetApplicationPhysicalPath(string applicationPath);

        bool FileExists(string path);
        string FileReadAllText(string path);
        void FileWriteAllText(string path, string contents);

        void RegisterServerService(int port, bool encryptionEnabled);

        SecurityIdentifier FindServerServiceUser();

        string LocalMachineGetFqdn();

        byte[] ReadMRUWebApiSelectedCertificateHash();

        /// <summary>
        /// Reading returns raw bytes while writing takes text; the view model writes the hash in
        /// its AsString form.
        /// </summary>
        void WriteMRUWebApiSelectedCertificateHash(string certificateHash);
    }
}
