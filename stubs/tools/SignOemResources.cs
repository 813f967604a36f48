// Signing step for the OEM resource stand-in (stubs/VideoOS.Utilities.OemResource): signs an OEM
// resource package in place with a new RSA key, whose public half goes into the signature.
// Run: mcs -r:System.Security stubs/tools/SignOemResources.cs -out:/tmp/SignOemResources.exe
//      mono /tmp/SignOemResources.exe 002_VideoOSReportingWebPlugin/resources.xml
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

static class SignOemResources
{
    static void Main(string[] args)
    {
        var document = new XmlDocument();
        document.Load(args[0]);
        foreach (XmlNode signature in document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl))
        {
            signature.ParentNode.RemoveChild(signature);
        }
        using (var key = new RSACryptoServiceProvider(2048))
        {
            var signedXml = new SignedXml(document) { SigningKey = key };
            var reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);
            signedXml.KeyInfo.AddClause(new RSAKeyValue(key));
            signedXml.ComputeSignature();
            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
        }
        document.Save(args[0]);
    }
}
