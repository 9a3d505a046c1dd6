/*
 * Drives file-related flows through the shared phone fixture: use-by discards, exporting an
 * article to PDF, gallery and camera pictures for the profile, tickets and events, attachment
 * previews, and the language and impersonation settings. Test pictures are written into the
 * Android data folder and then handed to the app by name with the fixture's gallery or photo
 * commands. Results are checked on the rendered screen, on view models read through OnMain, or as
 * files on disk. Ticket tests reuse the TicketCalendarTests helpers to open lists and tickets,
 * while Pick, OpenTicket and OpenAttachments wrap the steps repeated here. Tests that change
 * shared state, such as the language or an impersonation, set it back before they end.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Splat;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Users;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>Use-by discard, an article's export, pictures from the gallery (profile, ticket, event), attachment previews and the language rows, driven through the screens.</summary>
    [Collection("Phone")]
    public class FilesTests
    {
        /// <summary>
        /// The phone shared by the Phone collection, so any state one test leaves behind is what
        /// the next test meets.
        /// </summary>
        private readonly PhoneFixture _phone;

        public FilesTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void AProductIsDiscardedWithADatePickedOnTheCalendarFromTheActionsPopover()
        {
            // The second argument is the text awaited once the module opens, here the inspection's
            // submit button.
            _phone.OpenFromMenu("NavigationUseByCell", "[UseByInspectionSubmitButton]");
            _phone.Do("tap UseByInspectionCategoriesItemNameLabel");
            _phone.WaitFor("[UseByProductCellSecondaryActionButton]");

            // The product's secondary action opens the actions popover; its second entry leads to
            // the calendar, which shows a No date entry once it is ready.
            _phone.Do("tap UseByProductCellSecondaryActionButton");
            _phone.Do("tap UseByChecklistSecondaryActionsItemLabel_2");
            _phone.WaitFor("[No_date]");
            // Tapping today's day id sets the discard date; the cell then shows that date in
            // MM/dd/yyyy form and its primary action turns to Done.
            _phone.Do($"tap {System.DateTime.Today:yyyy-MM-dd}");

            var screen = _phone.WaitUntil(x => x.Contains($"[UseByProductCellDateValueLabel]: {System.DateTime.Today:MM/dd/yyyy}") && x.Contains("[UseByProductCellPrimaryActionButton]: Done"));
            Assert.Contains("[UseByProductCellPrimaryActionButton]: Done", screen);
        }

        [Fact]
        public void AKnowledgeBaseArticleIsExportedToAPdfThatIsShownAndKept()
        {
            _phone.OpenFromMenu("NavigationKnowledgeBaseCell");
            var bases = _phone.WaitFor("Store Operations");
            // The base is tapped by the item id that the regex pulls from the rendered line just
            // before its Store Operations title.
            _phone.Do($"tap {Regex.Match(bases, @"item \[(\S+)\]:\s*label \[KbItemTitleLabel\S*\]: Store Operations").Groups[1].Value}");
            // A topic tapped before the list has settled is let go, as a finger's would be; it is tapped again.
            _phone.TapUntil(() => Menu.TapNear(_phone, "]: Opening and closing"), x => x.Contains("[KbTopicCellArticleTitleLabel]"));
            _phone.Do("tap KbTopicCellArticleTitleLabel");
            // The export icon shows once the article has loaded.
            _phone.WaitUntil(x => x.Contains("[KbArticleDetailKbTitleLabel]") && x.Contains("[NavigationBarToolBarItemIcon]"));

            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[ExportArticlePanel]");
            _phone.Do("tap ExportArticlePanel");
            _phone.WaitFor("[PdfPreviewPage]");
            // The export is expected under cache/attachments in the app's data folder, named after
            // the article title, so the file check proves the PDF was kept as well as shown.
            var kept = Path.Combine(AndroidContext.DataFolder, "cache", "attachments", "How to open the store.pdf");
            _phone.WaitUntil(_ => File.Exists(kept));
            Assert.True(File.Exists(kept));
        }

        [Fact]
        public void AProfilePhotoPickedFromTheGalleryIsUploadedAndShownOnTheSettingsPage()
        {
            // Writes the test picture into the data folder, where the gallery command picks files
            // by name.
            File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, "files-profile.png"), System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC"));
            _phone.OpenFromMenu("NavigationSettingsCell");
            _phone.WaitFor("[SettingsUserImage]");
            // The page's own picture (the photo or the placeholder) is set once the profile has loaded.
            Xamarin.Forms.ImageSource before = null;
            // Keeps the first image source the view model has, so the upload can be told apart
            // from the initial load; while it is still null the wait keeps polling.
            _phone.WaitUntil(_ => (before = _phone.OnMain(() => (Screen.CurrentPage.BindingContext as UserSettingsViewModel)?.UserImage)) != null);
            _phone.Do("tap SettingsUserImage");
            _phone.Do("answer Gallery");
            _phone.Do("gallery files-profile.png");

            var shown = false;
            // Succeeds once the view model holds an image source that differs from the one
            // recorded before the upload.
            _phone.WaitUntil(_ => shown = _phone.OnMain(() => (Screen.CurrentPage.BindingContext as UserSettingsViewModel)?.UserImage is Xamarin.Forms.ImageSource now && now != before));
            Assert.True(shown);
        }

        [Fact]
        public void ATicketKeepsTwoGalleryPicturesAndItsSeededImagePdfAndDocumentOpenTheirPreviews()
        {
            TicketCalendarTests.Tickets(_phone, "My requested tickets", "All open", null);
            _phone.Do("tap TicketListItemCreateButton");
            _phone.WaitFor("[PhotoCreate]");
            // Two pictures go in through the photo button before the form is filled, so the saved
            // ticket should carry both.
            Pick("PhotoCreate", "files-ticket-1.png", "files-ticket-2.png");
            TicketCalendarTests.ForHelpdeskAboutSoftware(_phone);
            _phone.Do("type CreateTicketTitleEntry Shelf photos (files test)");
            _phone.Do("type CreateTicketDescriptionEditor Two pictures.");
            _phone.Do("tap PopupBarSave");
            _phone.WaitFor("[TicketDetailTitleLabel]: Shelf photos (files test)");

            TicketCalendarTests.Tickets(_phone, "My requested tickets", "All open", null);
            OpenTicket("Shelf photos (files test)");
            // A second attachment name and no third shows that both pictures were kept, each
            // listed under a .jpg name.
            var screen = _phone.WaitUntil(x => Regex.IsMatch(x, @"AttachmentDropdownItemName_2\]: \S+\.jpg"));
            Assert.Matches(@"AttachmentDropdownItemName_2\]: \S+\.jpg", screen);
            Assert.DoesNotContain("AttachmentDropdownItemName_3]", screen);

            TicketCalendarTests.Tickets(_phone, "All support groups", "All open", null);
            screen = OpenTicket("Light in the stock room flickers");
            // Each seeded attachment is tapped in turn: the image and the PDF open preview pages
            // that back closes, while the text file raises an options sheet answered with View.
            foreach (var (name, shown) in new[] { ("Stock room lamp.png", "[ImagePreviewPage]"), ("Lamp check.pdf", "[PdfPreviewPage]"), ("Lamp order.txt", "--- dialog (actionsheet): Options") })
            {
                _phone.Do("tap " + Regex.Match(screen, $@"label \[(\S+)\]: {Regex.Escape(name)}").Groups[1].Value);
                Assert.Contains(shown, _phone.WaitFor(shown));
                _phone.Do(shown.StartsWith("---") ? "answer View" : "back");
                // The attachments are reopened and screen is refreshed, because the next label id
                // is read from it.
                screen = OpenAttachments();
            }
            // Answering View for the text file hands it to another app as a VIEW intent of type
            // text/plain, which the phone prints as a line of its own.
            Assert.Contains("--- to another app: android.intent.action.VIEW text/plain", _phone.WaitFor("--- to another app: android.intent.action.VIEW text/plain"));
        }

        [Fact]
        public void AnEventKeepsTwoGalleryPicturesShownInItsDetail()
        {
            _phone.OpenFromMenu("NavigationCalendarCell");
            _phone.WaitFor("Regional meeting");
            // The second toolbar icon on the calendar opens the new event form.
            _phone.Do("tap NavigationBarToolBarItemIcon_2");
            _phone.WaitFor("[CreateEventTitleEntry]");
            _phone.Do("type CreateEventTitleEntry Shelf photos (files event)");
            Pick("PhotoCreate", "files-event-1.png", "files-event-2.png");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("[CalendarPage]");
            var screen = _phone.WaitFor("Shelf photos (files event)");
            _phone.Do("tap " + Regex.Match(screen, @"item \[(\S+)\]:\s*label \[\S+\]: Shelf photos \(files event\)").Groups[1].Value);
            screen = _phone.WaitFor("[EventDetailAttachmentsHeader]");
            _phone.Do("tap EventDetailAttachmentsHeader");
            // A second attachment panel but no third confirms that exactly two pictures were kept.
            screen = _phone.WaitFor("[EventDetailAttachmentsItemPanel_2]");
            Assert.DoesNotContain("[EventDetailAttachmentsItemPanel_3]", screen);
            _phone.Do("tap EventDetailAttachmentsItemPanel");
            Assert.Contains("[ImagePreviewPage]", _phone.WaitFor("[ImagePreviewPage]"));
        }

        [Fact]
        public void TheLanguageRowsShowTheirNamesAndOneFoundBySearchIsTakenOn()
        {
            _phone.OpenFromMenu("NavigationSettingsCell");
            var screen = _phone.WaitFor("[SettingsLanguageValueLabel]");
            // The language row is tapped by the id on the tap line just before its label, which
            // the regex captures.
            _phone.Do("tap " + Regex.Match(screen, @"tap \[(\S+)\]\s*label \[SettingsLanguageLabel\]").Groups[1].Value);
            screen = _phone.WaitFor("Deutsch (Deutschland)");
            Assert.Contains("[SelectorMarkedItemNameLabel]: English (United States)", screen);
            // Searching Deu drops English from the list, so list#0 is the German row.
            _phone.Do("type Search Deu");
            Assert.DoesNotContain("English", _phone.WaitUntil(x => x.Contains("Search]: Deu") && !x.Contains("English")));
            _phone.Do("tap list#0");
            // The whole settings page switches at once, including the fixed labels checked below,
            // before anything is navigated again.
            screen = _phone.WaitUntil(x => x.Contains("[SettingsLanguageLabel]: SPRACHE") && x.Contains("[SettingsLanguageValueLabel]: Deutsch (Deutschland)"));
            Assert.Contains("[SettingsLanguageValueLabel]: Deutsch (Deutschland)", screen);
            Assert.Contains("[SettingsDeviceLocationLabel]: Gerätestandort für Benachrichtigungen", screen);
            Assert.Contains("[SettingsAppVersionLabel]: App-Version ", screen);
            Assert.Contains("[SettingsServerLabel]: Serverversion: 3.4.0  | Aktueller Server: ZENNOVEX-LOCAL-01", screen);

            // The selector title is now German and the list is unfiltered; its first row restores
            // English, as the LANGUAGE label shows.
            _phone.Do("tap " + Regex.Match(screen, @"tap \[(\S+)\]\s*label \[SettingsLanguageLabel\]").Groups[1].Value);
            Assert.Contains("=== Sprache festlegen [CommonItemSelectorPage]", _phone.WaitFor("English (United States)"));
            _phone.Do("tap list#0");
            Assert.Contains("[SettingsLanguageLabel]: LANGUAGE", _phone.WaitFor("[SettingsLanguageLabel]: LANGUAGE"));

            // Dave impersonated from the settings' options (the app signs in with the user name the server sends), then left.
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("Impersonate user");
            _phone.Do("answer Impersonate user");
            screen = _phone.WaitFor("Dave Novak");
            _phone.Do("tap " + Regex.Match(screen, @"item \[(\S+)\]:\s*label \[\S+\]: Dave Novak").Groups[1].Value);
            _phone.WaitFor("--- dialog (confirm): Are you sure?");
            _phone.Do("answer OK");
            // Either the notification dialog or the dashboard can come first; only the dialog
            // needs an answer.
            if (_phone.WaitFor("--- dialog (confirm): Allow notifications", "[DashboardPage]").Contains("--- dialog"))
            {
                _phone.Do("answer Don't allow");
            }
            _phone.OpenFromMenu("NavigationSettingsCell");
            Assert.Contains("[SettingsUserNameLabel]: Dave", _phone.WaitFor("[SettingsUserNameLabel]: Dave"));
            // Opens the side menu through the navigation service on the main thread; the 0 is
            // returned only because OnMain is given a value-returning lambda here.
            _phone.OnMain(() =>
            {
                Locator.Current.GetService<INavigationService>().ToggleSidebarMenu();
                return 0;
            });
            _phone.WaitFor("[NavigationMenuEndImpersonationButton]");
            _phone.Do("tap NavigationMenuEndImpersonationButton");
            _phone.WaitFor("--- dialog (confirm): Warning");
            _phone.Do("answer Yes");
            // The toast confirms the impersonation has ended, and the settings page then names the
            // original user again.
            _phone.WaitFor("--- toast: Impersonation ended");
            _phone.OpenFromMenu("NavigationSettingsCell");
            Assert.Contains("[SettingsUserNameLabel]: Alice", _phone.WaitFor("[SettingsUserNameLabel]: Alice"));
        }

        [Fact]
        public void APhotoEditedFromThePhotoCreatorIsSavedTurnedIntoTheNewTicket()
        {
            // Two pixels side by side: turned a quarter, one above the other.
            File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, "files-wide.png"), System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAIAAAB7QOjdAAAADUlEQVR4nGP4zwAE/wEHAAH/4iOeWQAAAABJRU5ErkJggg=="));
            TicketCalendarTests.Tickets(_phone, "My requested tickets", "All open", null);
            _phone.Do("tap TicketListItemCreateButton");
            _phone.WaitFor("[PhotoCreate]");
            _phone.Do("tap PhotoCreate");
            // The camera path is used here instead of the gallery, and the photo command supplies
            // the written file for the shutter tap.
            _phone.Do("answer Camera");
            _phone.WaitFor("[quickwalk_rapid_camera.png]");
            _phone.Do("photo files-wide.png");
            _phone.Do("tap quickwalk_rapid_camera.png");
            _phone.WaitFor("[Edit]");
            _phone.Do("tap Edit");
            _phone.WaitFor("[ImageEditorRotate]");
            // Nothing edited yet: Save keeps the editor open.
            _phone.Do("tap PopupBarSave");
            Assert.Contains("[ImageEditorRotate]", _phone.WaitFor("[ImageEditorPage]"));
            _phone.Do("tap ImageEditorRotate");
            _phone.Do("tap PopupBarSave");

            _phone.WaitFor("[PhotoCarouselItem]");
            // The carousel's single image id names the saved .jpg file; Single throws if the
            // ticket holds any number of images other than one.
            var saved = _phone.OnMain(() => (Screen.CurrentPage.BindingContext as ZennoVex.ViewModels.Tickets.TicketCreate.CreateTicketViewModel)?.Images.Single().ImageId + ".jpg");
            // Searches every folder under the data folder until exactly one file with that name
            // exists.
            _phone.WaitUntil(_ => Directory.GetFiles(AndroidContext.DataFolder, saved, SearchOption.AllDirectories).Length == 1);
            var bytes = File.ReadAllBytes(Directory.GetFiles(AndroidContext.DataFolder, saved, SearchOption.AllDirectories).Single());
            // Bytes 16 to 23 read as two big-endian 32-bit numbers give 1 and then 2: one pixel
            // wide and two high, the quarter turn of the two-by-one source.
            Assert.Equal(new byte[] { 0, 0, 0, 1, 0, 0, 0, 2 }, bytes.Skip(16).Take(8).ToArray());
            // Cancel and Yes discard the ticket, so the edited photo is never submitted.
            _phone.Do("tap PopupBarCancel");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Yes");
        }

        /// <summary>Two pictures handed to the app from the gallery through the photo button.</summary>
        private void Pick(string button, params string[] files)
        {
            // Every named file gets the same picture bytes, so the files differ only by name.
            foreach (var file in files)
            {
                File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, file), System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC"));
            }
            _phone.Do("tap " + button);
            _phone.Do("answer Gallery");
            _phone.Do("gallery " + string.Join(" ", files));
            // A second carousel item shows both pictures have arrived.
            _phone.WaitFor("[PhotoCarouselItem_2]");
            // The photo button is disabled (and Save turned away) until the pictures are taken in.
            _phone.WaitFor("[PhotoCreate]: \n");
        }

        /// <summary>The ticket's detail with its attachments shown.</summary>
        private string OpenTicket(string title)
        {
            // Opens the ticket through the shared helper and returns the screen text with its
            // attachment list expanded.
            TicketCalendarTests.OpenTicket(_phone, title);
            return OpenAttachments();
        }

        private string OpenAttachments()
        {
            // The header is tapped only after it shows, and the returned text includes the item
            // names that the label regexes read.
            _phone.WaitFor("[TicketDetailAttachmentDropdownHeader]");
            _phone.Do("tap TicketDetailAttachmentDropdownHeader");
            return _phone.WaitFor("[TicketDetailAttachmentDropdownItemName]");
        }
    }
}
