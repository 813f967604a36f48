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
                Assert.DoesNotContain("{0}", title + instruction);
            }
        }
    }
}
