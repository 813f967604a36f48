/*
 * Drives the ChangeLicense dialog directly: each test shows it inside a fresh StandInState, reads
 * or sets its named controls, and for OK reads the message box the click raises through
 * MessageBoxes.TextShownBy.
 */
using System.IO;
using System.Windows.Forms;
using Server.UACParts;
using VideoOS.Common.Integration;
using Xunit;

namespace Tests.UACParts
{
    [Collection("StandInState")]
    public class ChangeLicenseTests
    {
        [Fact]
        public void Load_ShowsIconAndFormattedTexts()
        {
            using (new StandInState())
            using (var dialog = new ChangeLicense())
            {
                dialog.Show();

                Assert.Same(OemResources.Instance.Server.ChangeLicenseIcon, dialog.Icon);
                string title = dialog.Controls["lblTitle"].Text;
                string instruction = dialog.Controls["lblInstruction"].Text;
                Assert.Contains(OemResources.Instance.App.ProductNameWithoutCompany, title);
                Assert.Contains(OemResources.Instance.Manager.ApplicationNameSimple, instruction);
                // No "{0}" left in either label shows the texts were formatted with the product
                // and application names, not just loaded.
                Assert.DoesNotContain("{0}", title + instruction);
            }
        }

        [Fact]
        public void Ok_EndsInTheRefusal_OrAsksForAFileWhenItIsGone()
        {
            using (var state = new StandInState())
            using (var dialog = new ChangeLicense())
            {
                dialog.Show();
                string file = Path.Combine(state.Folder, "site.lic");
                File.WriteAllText(file, "<License><SoftwareLicenseCode>M01-C01-123-45-6789AB</SoftwareLicenseCode></License>");
                dialog.Controls["lblFileName"].Text = file;
                var ok = (Button)dialog.Controls.Find("btnOk", true)[0];
                // PerformClick does nothing on a disabled button, so OK is enabled by hand once
                // the file name is set.
                ok.Enabled = true;

                Assert.Equal(TextResources.InvalidSLCNumber, MessageBoxes.TextShownBy(ok.PerformClick));
                Assert.True(dialog.Visible);

                // With the file gone, the same click asks for a license file instead of checking
                // the code inside it.
                File.Delete(file);
                Assert.Equal(TextResources.SelectLicenseFile, MessageBoxes.TextShownBy(ok.PerformClick));
            }
        }
    }
}
