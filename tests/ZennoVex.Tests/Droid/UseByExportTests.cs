using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;
using ZennoVex.Device;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>Use-by checklists, exports and the offline queue, driven through the screens.</summary>
    [Collection("Phone")]
    public class UseByExportTests
    {
        private readonly PhoneFixture _phone;

        public UseByExportTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void AUseByDateIsEnteredAndAProductReducedInTheChecklistAndTheServerKeepsBoth()
        {
            _phone.OpenFromMenu("NavigationUseByCell");
            _phone.WaitFor("[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            _phone.WaitFor("[UseByProductCellPrimaryActionButton_2]");

            _phone.Do("tap UseByProductCellPrimaryActionButton");
            _phone.Do($"tap {System.DateTime.Today.AddDays(7):yyyy-MM-dd}");
            _phone.Do("tap UseByProductCellSecondaryActionButton_2");
            _phone.Do("tap UseByChecklistSecondaryActionsItemLabel");

            var screen = _phone.WaitFor("Reduced");
            Assert.Contains($"[UseByProductCellDateValueLabel]: {System.DateTime.Today.AddDays(7):MM/dd/yyyy}", screen);
            Assert.Contains("[UseByProductCellPrimaryActionButton_2]: Reduced", screen);
        }

        [Fact]
        public void ATasksDetailsAreExportedToAPdfThatIsShownAndKeptOnTheDevice()
        {
            _phone.Home();
            var dashboard = _phone.WaitFor("Count the cash registers");
            _phone.Do($"tap {Regex.Match(dashboard, @"item \[(\S+)\]:\s*label \[TaskCellTitleLabel\S*\]: Count the cash registers").Groups[1].Value}");
            _phone.WaitFor("[NavigationBarToolBarItemIcon_2]");
            // The export icon: the navigation bar's toolbar item whose image is named so.
            _phone.OnMain(() =>
            {
                var icon = (View)Screen.CurrentPage.Descendants().First(x => x.AutomationId == "ToolbarButtonItemExport").Parent;
                foreach (var tap in icon.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                {
                    tap.SendTapped(icon);
                }
                return 0;
            });
            var options = _phone.WaitFor("[ExportTaskDetailPanel]");
            Assert.DoesNotContain("[PopupBarSave]", options);

            _phone.Do("tap ExportTaskDetailPanel");
            Assert.Contains("[PdfPreviewPage]", _phone.WaitFor("[PdfPreviewPage]"));
            Assert.True(File.Exists(Path.Combine(AndroidContext.DataFolder, "cache", "attachments", "Task Count the cash registers.pdf")));
        }

        [Fact]
        public void AnActionMadeOfflineWaitsInTheQueueAndIsSentOnceTheNetworkIsBack()
        {
            _phone.OpenFromMenu("NavigationUseByCell");
            _phone.WaitFor("[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            _phone.WaitFor("[UseByProductCellPrimaryActionButton_3]");

            var network = Path.Combine(AndroidContext.DataFolder, "network");
            File.WriteAllText(network, "None");
            try
            {
                _phone.Do("tap UseByProductCellSecondaryActionButton_3");
                _phone.Do("tap UseByChecklistSecondaryActionsItemLabel");
                Assert.Contains("[UseByProductCellPrimaryActionButton_3]: Processing", _phone.WaitFor("_3]: Processing"));
            }
            finally
            {
                File.WriteAllText(network, "Internet");
            }
            Assert.Contains("[UseByProductCellPrimaryActionButton_3]: Reduced", _phone.WaitFor("_3]: Reduced"));
        }
    }
}
