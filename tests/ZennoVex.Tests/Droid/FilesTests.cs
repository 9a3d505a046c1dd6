using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using ZennoVex.Device;
using ZennoVex.ViewModels.Users;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>Use-by discard, an article's export and a profile photo from the gallery, driven through the screens.</summary>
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

        [Fact]
        public void AProfilePhotoPickedFromTheGalleryIsUploadedAndShownOnTheSettingsPage()
        {
            File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, "files-profile.png"), System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC"));
            _phone.OpenFromMenu("NavigationSettingsCell");
            _phone.WaitFor("[SettingsUserImage]");
            System.Threading.Thread.Sleep(1000);
            var before = _phone.OnMain(() => (Screen.CurrentPage.BindingContext as UserSettingsViewModel)?.UserImage);
            _phone.Do("tap SettingsUserImage");
            _phone.Do("answer Gallery");
            _phone.Do("gallery files-profile.png");

            var shown = false;
            for (var i = 0; i < 50 && !shown; i++)
            {
                System.Threading.Thread.Sleep(100);
                shown = _phone.OnMain(() => (Screen.CurrentPage.BindingContext as UserSettingsViewModel)?.UserImage is Xamarin.Forms.ImageSource now && now != before);
            }
            Assert.True(shown);
        }
    }
}
