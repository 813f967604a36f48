using System.IO;
using System.Linq;

namespace VideoOS.Reporting.Web.Plugin.Settings
{
    /// <summary>
    /// Load the OEM Configuration web service settings
    /// </summary>
    class OEMSettings
    {
        /// <summary>
        /// Both fields stay null until SetupFile succeeds, so each getter retries the load while
        /// its field is null.
        /// </summary>
        private string _companyName;
        private string _loggingDir;

        /// <summary>
        /// Gets the name of the company
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName
        {
            get
            {
                if (_companyName == null)
                {
                    SetupFile();
                }
                return _companyName;
            }

            set
            {
                _companyName = value;
            }
        }

        /// <summary>
        /// Gets the logging folder
        /// </summary>
        /// <value>The log ging dir.</value>
        public string LoggingDir
        {
            get
            {
                if (_loggingDir == null)
                {
                    SetupFile();
                }
                return _loggingDir;
            }

            set
            {
                _loggingDir = value;
            }
        }

        /// <summary>
        /// Sets up the file loading information from OEM resources
        /// </summary>
        public void SetupFile()
        {
            var locater = new ApplicationFolderLocater();
            // The folder locator is told this file name so it prefers the folder that actually
            // contains it.
            const string fileName = "resources.xml";
            var resourceFile = System.IO.Path.Combine(locater.GetApplicationFolder(fileName), fileName);
            var doc = new System.Xml.XmlDocument();
            // Throws if the file is missing or is not well-formed XML.
            doc.Load(resourceFile);
            var oemResource = new VideoOS.Utilities.OemResource.OemResourcePackage(doc);
            // Values are only taken from a signed package; on a failed check both properties
            // remain null and no error is raised.
            if (oemResource.ValidateSignature())
            {
                _companyName = (string)oemResource.GetResourceItem("CompanyName").ResourceValueAsObject;
                _loggingDir = (string)oemResource.GetResourceItem("ReportWebServerLoggingDir").ResourceValueAsObject;
            }
        }
    }
}
