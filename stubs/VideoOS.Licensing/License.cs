// Stand-in for the outside licensing library: reads a licence file and checks its software
// licence code. The check always refuses (no licence key exists here).
// A licence file here is an XML document; its software licence code is the text of its first
// "SoftwareLicenseCode" element.
using System.Xml;

namespace VideoOS.Licensing
{
    public class LicenseInfo
    {
        public LicenseInfo(string softwareLicenseCode)
        {
            SoftwareLicenseCode = softwareLicenseCode;
        }

        /// <summary>Null when the file holds none.</summary>
        public string SoftwareLicenseCode { get; }

        public static class LicenseFactory
        {
            public static LicenseLoader CreateLicenseLoader()
            {
                return new LicenseLoader();
            }
        }
    }

    public class LicenseLoader
    {
        /// <summary>The error number of a file that is not a licence file.</summary>
        public const int NotALicenseFile = 1;

        public LicenseInfo ImportLicenseFile(string fileName)
        {
            var document = new XmlDocument();
            try
            {
                document.Load(fileName);
            }
            catch (XmlException e)
            {
                throw new LicenseException(NotALicenseFile, e.Message);
            }
            return new LicenseInfo(document.GetElementsByTagName("SoftwareLicenseCode").Item(0)?.InnerText);
        }
    }

    public static class SLC
    {
        /// <summary>Always refuses: no code can be verified without the licence keys.</summary>
        public static void Validate(string softwareLicenseCode, string vendorCode, int majorVersion, int minorVersion)
        {
            throw new SLCInvalidException($"The software license code {softwareLicenseCode} cannot be verified.");
        }
    }
}
