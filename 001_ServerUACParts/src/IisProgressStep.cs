/*
 * IIS progress steps; Unknown is zero, and the view model shows no message for it.
 */
namespace Server.UACParts
{
    internal enum IisProgressStep
    {
        Unknown = 0,
        CreateSelfSignedCertificate,
        CreateSslCertificateConfiguration,
        DeleteSslCertificateConfiguration,
        CreateSslBinding,
        DeleteSslBinding,
        DisableSsl
    }
}
