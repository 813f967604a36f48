/*
 * Shows one of two registered-service lists and records which one the user wants to keep. Init
 * stores both lists and checks the current-system option, and checking either radio button refills
 * the list view from that button's list. The choice is saved only when OK is clicked, so
 * SelectedRegisteredServices and UseBackupSystemRegisteredServices report the current system if
 * the dialog was cancelled. Init must run before the dialog is shown, because the radio handlers
 * pass the stored lists to PopulateListView, which iterates over them.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Controls;
using VideoOS.Vms.BackupRestore;
using VideoOS.Common.Integration;
using System.Windows.Forms;

namespace Server.UACParts
{
    /// <summary>
    /// A dialog for setting which connection to use after restore
    /// </summary>
    public partial class RegisteredServicesOptionDialog : HelpForm
    {
        private IList<RegisteredService> currentSystem;
        private IList<RegisteredService> backupSystem;
        /// <summary>
        /// Starts false and is written only in cmdOK_Click, so it decides which stored list
        /// SelectedRegisteredServices returns.
        /// </summary>
        private bool useBackupSystemRegisteredServices;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public RegisteredServicesOptionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Get the registered services that were selected in the dialog
        /// </summary>
        /// <returns></returns>
        public IList<RegisteredService> SelectedRegisteredServices()
        {
            // Returns the list exactly as passed to Init, so disabled services that the list view
            // hides are still included.
            if (useBackupSystemRegisteredServices)
            {
                return backupSystem;
            }
            else
            {
                return currentSystem;
            }
        }

        /// <summary>
        /// Get the boolean value for which connection to use
        /// </summary>
        /// <returns></returns>
        public bool UseBackupSystemRegisteredServices()
        {
            return useBackupSystemRegisteredServices;
        }

        /// <summary>
        /// Initialize the dialog
        /// </summary>
        /// <param name="currentSystemServices"></param>
        /// <param name="backupSystemServices"></param>
        public void Init(IList<RegisteredService> currentSystemServices, IList<RegisteredService> backupSystemServices)
        {
            currentSystem = currentSystemServices;
            backupSystem = backupSystemServices;
            PopulateListView(currentSystemServices);

            // Setting Checked raises CheckedChanged, so optCurrentSystem_CheckedChanged fills the
            // list from currentSystem again.
            optCurrentSystem.Checked = true;
        }

        /// <summary>
        /// Update the list view of the dialog
        /// </summary>
        /// <param name="services"></param>
        private void PopulateListView(IList<RegisteredService> services)
        {
            lstServers.Items.Clear();
            foreach (RegisteredService regService in services)
            {
                // Disabled services are left out of the display only.
                if (regService.Enabled)
                {
                    ListViewItem item = new ListViewItem(Localization.MapServiceTypeToString(regService.TypeId));
                    item.SubItems.Add(regService.Name);
                    item.SubItems.Add(GetAddressDisplayString(regService.Addresses));
                    item.SubItems.Add((regService.Trusted ? Properties.Resources.DialogRegisteredServicesOptionTrustedYes : Properties.Resources.DialogRegisteredServicesOptionTrustedNo));
                    item.SubItems.Add(regService.Description);
                    lstServers.Items.Add(item);
                }
            }

            lstServers.Sort();
            lstServers.Refresh();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Cancel does not run this handler, so the earlier value, false unless OK was clicked
            // before, is kept.
            useBackupSystemRegisteredServices = optBackupSystem.Checked;
        }

        private static string GetAddressDisplayString(IList<VideoOS.Management.Common.ServerAddress> addresses)
        {
            // A null or empty address list gives an empty string.
            if (addresses != null && addresses.Count > 0)
            {
                string url = string.Empty;
                foreach (VideoOS.Management.Common.ServerAddress address in addresses)
                {
                    url = url + address.URL + ", ";
                }
                // Each URL is followed by ", ", so the last two characters are removed: addresses
                // "a" and "b" build "a, b, " and return "a, b".
                return url.Remove(url.Length - 2);
            }
            return string.Empty;
        }

        private void optBackupSystem_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both the button being checked and the button being
            // unchecked, so only the newly checked side refills the list.
            if (optBackupSystem.Checked)
            {
                PopulateListView(backupSystem);
            }
        }

        private void optCurrentSystem_CheckedChanged(object sender, EventArgs e)
        {
            if (optCurrentSystem.Checked)
            {
                PopulateListView(currentSystem);
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }
    }
}
