// Stand-in for the outside OEM resource library: a signed XML package of named resources,
//   <OemResources><Resource Name="CompanyName">...</Resource>...<Signature .../></OemResources>
// whose enveloped XML signature carries the public key it was made with
// (stubs/tools/SignOemResources.cs signs a package).
using System.Security.Cryptography.Xml;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    public class OemResourcePackage
    {
        private readonly XmlDocument _document;

        public OemResourcePackage(XmlDocument document)
        {
            _document = document;
        }

        /// <summary>True when the package holds a signature and the signature matches the content.</summary>
        public bool ValidateSignature()
        {
            var signatures = _document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count != 1)
            {
                return false;
            }
            var signedXml = new SignedXml(_document);
            signedXml.LoadXml((XmlElement)signatures[0]);
            return signedXml.CheckSignature();
        }

        /// <summary>The named resource; null when the package has none of that name.</summary>
        public OemResourceItem GetResourceItem(string name)
        {
            var element = (XmlElement)_document.DocumentElement.SelectSingleNode("Resource[@Name='" + name + "']");
            return element == null ? null : new OemResourceItem(element.InnerText);
        }
    }

    public class OemResourceItem
    {
        public OemResourceItem(object value)
        {
            ResourceValueAsObject = value;
        }

        public object ResourceValueAsObject { get; }
    }
}
