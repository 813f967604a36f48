// Stand-in for the outside licensing library: reads a licence file and checks its software
// licence code. The check always refuses (no licence key exists here).
using System;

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
        public LicenseInfo ImportLicenseFile(string fileName)
        {
            throw new NotImplementedException();
        }
    }

    public static class SLC
    {
        public static void Validate(string softwareLicenseCode, string vendorCode, int majorVersion, int minorVersion)
        {
            throw new NotImplementedException();
        }
    }
}
