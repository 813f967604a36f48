/*
 * Lets a user pick a license file and send it to the management server named in the local server
 * configuration. Choosing a file fills lblFileName and enables OK. OK checks that the file still
 * exists, calls UpdateLicense, and closes the dialog only when that call returns true.
 * UpdateLicense makes two passes over two separate connections. The first loads the site key,
 * reads the software license code from the file and validates it against the vendor code and the
 * server version. Only if that passes does the second read the file bytes and upload them. The
 * failures it catches are shown in a message box and returned as false.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using VideoOS.Common.Integration;
using VideoOS.Licensing;
using VideoOS.Management.VmoClient;
using VideoOS.Server.Admin;
using VideoOS.Common.Controls;
using VideoOS.Common.EnvironmentServices;

namespace Server.UACParts
{
    public partial class ChangeLicense : HelpForm
    {
        #region Consructors
        public ChangeLicense()
        {
            // The caption is built from the product's application name before the designer layout
            // is applied.
            Text = OemResources.Instance.Server.ApplicationName + " Change License";

            InitializeComponent();

            ServerConfig serverConfig = new ServerConfig(new FileService());

            // Points the shared help system at the management server name and port from the local
            // configuration, the same values UpdateLicense connects to; helpTopic selects this
            // dialog's page when ShowHelp runs.
            VideoOS.Common.Controls.CorporateHelp.Instance.Initialize(serverConfig.VmoServerName, serverConfig.VmoServerPort);
            helpTopic = "ChangeLicense";
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The designer texts of lblTitle and lblInstruction serve as format strings, and any {0}
        /// placeholder in them is filled with an application name when the form loads.
        /// </summary>
        private void ChangeLicense_Load(object sender, EventArgs e)
        {
            Icon = VideoOS.Common.Integration.OemResources.Instance.Server.ChangeLicenseIcon;

            pictureBox1.BackgroundImage = OemResources.Instance.Manager.WizardMainLogo;
            lblTitle.Text = string.Format(CultureInfo.InvariantCulture, lblTitle.Text, OemResources.Instance.App.ProductNameWithoutCompany);
            lblInstruction.Text = string.Format(CultureInfo.InvariantCulture, lblInstruction.Text, OemResources.Instance.Manager.ApplicationNameSimple);
        }

        /// <summary>
        /// The chosen path is kept only as lblFileName.Text, which btnOk_Click reads back later.
        /// Cancelling the file dialog leaves the earlier selection and the OK button's state as
        /// they were.
        /// </summary>
        private void btnImportLicense_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // Set filter for file extension and default file extension 
                dlg.Filter = TextResources.LicenseFileFilter;
                dlg.Multiselect = false;
                // The file dialog rejects names that do not exist, yet btnOk_Click checks again
                // because the file can be moved or deleted after it is chosen.
                dlg.CheckFileExists = true;
                // Display OpenFileDialog by calling ShowDialog method 
                DialogResult dialogResult = dlg.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    lblFileNameCaption.Visible = true;
                    lblFileName.Text = dlg.FileName;
                    btnOk.Enabled = true; //if something remains selected we assume that is a proper license - other tests below
                }
            }
        }

        /// <summary>
        /// The label is the only record of the choice, so it is tested for empty and for existence
        /// before anything reaches the server. The owner and site strings are passed on as empty
        /// strings.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(lblFileName.Text) || !File.Exists(lblFileName.Text))
            {
                MessageBox.Show(TextResources.SelectLicenseFile, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // On failure the dialog stays open so the user can pick another file; UpdateLicense
            // has already shown the reason.
            if(UpdateLicense(lblFileName.Text, string.Empty, string.Empty))
            {
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This method tries to update the license
        /// </summary>
        /// <returns>true if succeeded otherwise false</returns>
        /// <remarks>This function will initiate Exception - messages to the caller.</remarks>
        bool UpdateLicense(string licenseFile, string ownerXml, string sitesInformation)
        {
            // Prepare the data
            ServerConfig serverConfig = new ServerConfig(new FileService());
            // This first connection only validates the file and is disposed before the upload
            // connection is opened. Every exception caught below ends the method with false before
            // anything is uploaded.
            try
            {
                using (ServerConnection serverConnection = new ServerConnection(serverConfig.VmoServerName))
                {
                    serverConnection.ServerPort = serverConfig.VmoServerPort;
                    using (VmoClient vmoClient = new VmoClient(serverConnection))
                    {
                        // Loads the server's LicenseRsaKey setting into the static key holder
                        // before the license file is parsed below.
                        VideoOS.Utilities.Cryptography.Keys.SiteSpecificPrivatePublicKey = vmoClient.ManagementServer.GetSystemSetting("LicenseRsaKey");
                        //Try reading the differently format Software license code.
                        String slc;
                        try
                        {
                            slc = ExtractSLCNumber(licenseFile);

                            // A file that parses but carries no code is reported with error number
                            // 0. A LicenseException uses the same InvalidLicenseFile message but
                            // supplies its own ErrorNumber.
                            if (slc == null) //No SLC number found, invalid license
                            {
                                MessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, TextResources.InvalidLicenseFile, 0), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                        catch (LicenseException le)
                        {
                            MessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, TextResources.InvalidLicenseFile, le.ErrorNumber), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                        // The validation result is taken from exceptions alone, which the outer
                        // catches turn into the InvalidSLCNumber message. Falling through means
                        // the code matched the vendor code and the server's major and minor
                        // version.
                        SLC.Validate(slc, OemResources.Instance.App.VendorCode, vmoClient.ManagementServer.Version.Major, vmoClient.ManagementServer.Version.Minor);
                    }
                }
            }
            catch (FormatInvalidException) //Not fully defined product.
            {
                MessageBox.Show(this, TextResources.InvalidSLCNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (ProductCodeInvalidException)
            {
                MessageBox.Show(this, TextResources.InvalidSLCNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (SLCInvalidException) //Invalid license file - manual alterations etc.
            {
                MessageBox.Show(this, TextResources.InvalidSLCNumber, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (VmoInsufficientPermissionsException)
            {
                // Lacking permission on the server is reported as an admin-required message that
                // names the short application name.
                string error = string.Format(CultureInfo.CurrentCulture, TextResources.MustBeAdminError , OemResources.Instance.Manager.ApplicationNameShort);
                MessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (VmoException vme)
            {
                // Any other client error is shown with the exception's own message text.
                MessageBox.Show(this, vme.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Validation passed; the configuration is read again and a new connection is opened
            // for the upload.
            serverConfig = new ServerConfig(new FileService());

            // Connect to the Management Server
            using (ServerConnection serverConnection = new ServerConnection(serverConfig.VmoServerName))
            {
                serverConnection.ServerPort = serverConfig.VmoServerPort;
                using (VmoClient vmoClient = new VmoClient(serverConnection))
                {
                    // Get the license file
                    byte[] licFileBytes = File.ReadAllBytes(licenseFile);

                    //License file is ok - save it to Management Server.
                    try
                    {
                        // The file is sent exactly as read from disk. The success message is shown
                        // before the method returns true.
                        vmoClient.ManagementServer.UpdateLicense(licFileBytes, ownerXml, sitesInformation);
                        MessageBox.Show(this, TextResources.ImportSuccessFull, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (VmoUnauthorizedAccessException)
                    {
                        // Unauthorized access during the upload is reported with the same
                        // admin-required message that the validation pass uses for insufficient
                        // permissions.
                        MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, TextResources.MustBeAdminError, OemResources.Instance.Manager.ApplicationNameShort), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    catch (VmoException vme)
                    {
                        MessageBox.Show(this, vme.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the file's current access rules, adds an allow rule that grants full control to
        /// the world SID, and writes the list back; rules already present are kept.
        /// </summary>
        static void EnsureEveryoneFullControl(string filePath)
        {
            // Get the old ACL
            System.Security.AccessControl.FileSecurity fileSecurity = 
                File.GetAccessControl(filePath, System.Security.AccessControl.AccessControlSections.Access);

            // Add Access rule for the inheritance
            System.Security.AccessControl.FileSystemAccessRule fileSystemAccessRule = new System.Security.AccessControl.FileSystemAccessRule(
                new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                System.Security.AccessControl.FileSystemRights.FullControl,
                System.Security.AccessControl.AccessControlType.Allow);
            fileSecurity.AddAccessRule(fileSystemAccessRule);

            // Set the new access settings.
            File.SetAccessControl(filePath, fileSecurity);
        }

        /// <summary>
        /// Loads the file through the licensing library's loader and returns its software license
        /// code. UpdateLicense treats a null result as an invalid file, and exceptions thrown by
        /// the loader pass to the caller.
        /// </summary>
        static string ExtractSLCNumber(string file)
        {
            return LicenseInfo.LicenseFactory.CreateLicenseLoader().ImportLicenseFile(file)
                .SoftwareLicenseCode;
        }


        #endregion

        #region button clicks
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Opens the help page selected by the helpTopic set in the constructor.
            ShowHelp();
        }
        #endregion

        private void ChangeLicense_HelpRequested(object sender, HelpEventArgs hlpevent)
        {

        }
    }
}
