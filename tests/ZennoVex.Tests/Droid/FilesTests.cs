using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>Use-by discard, exports from other modules, driven through the screens.</summary>
    [Collection("Phone")]
    public class FilesTests
    {
        private readonly PhoneFixture _phone;

        public FilesTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void AProductIsDiscardedWithADatePickedOnTheCalendarFromTheActionsPopover()
        {
            _phone.OpenFromMenu("NavigationUseByCell");
            _phone.WaitFor("[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            _phone.WaitFor("[UseByProductCellSecondaryActionButton]");

            _phone.Do("tap UseByProductCellSecondaryActionButton");
            _phone.Do("tap UseByChecklistSecondaryActionsItemLabel_2");
            _phone.WaitFor("[No_date]");
            _phone.Do($"tap {System.DateTime.Today:yyyy-MM-dd}");

            var screen = _phone.WaitFor($"[UseByProductCellDateValueLabel]: {System.DateTime.Today:MM/dd/yyyy}");
            Assert.Contains("[UseByProductCellPrimaryActionButton]: Done", screen);
        }

        [Fact]
        public void AKnowledgeBaseArticleIsExportedToAPdfThatIsShownAndKept()
        {
            _phone.OpenFromMenu("NavigationKnowledgeBaseCell");
            var bases = _phone.WaitFor("Store Operations");
            _phone.Do($"tap {Regex.Match(bases, @"item \[(\S+)\]:\s*label \[KbItemTitleLabel\S*\]: Store Operations").Groups[1].Value}");
            var topics = _phone.WaitFor("Opening and closing");
            _phone.Do($"tap {Regex.Match(topics, @"tap \[(\S+)\]\s*label \[KbTopicCellTitleLabel\S*\]: Opening and closing").Groups[1].Value}");
            _phone.WaitFor("[KbTopicCellArticleTitleLabel]");
            _phone.Do("tap KbTopicCellArticleTitleLabel");
            _phone.WaitFor("[KbArticleDetailKbTitleLabel]");

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[ExportArticlePanel]");
            _phone.Do("tap ExportArticlePanel");
            _phone.WaitFor("[PdfPreviewPage]");
            Assert.True(File.Exists(Path.Combine(AndroidContext.DataFolder, "cache", "attachments", "How to open the store.pdf")));
        }
    }
}
