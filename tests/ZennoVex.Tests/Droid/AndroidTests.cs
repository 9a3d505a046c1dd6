/*
 * Drives the app on a headless phone through PhoneFixture. Do sends a command such as a tap, a
 * spoken phrase, a dialog answer or a picked file. WaitFor and WaitUntil block until the screen
 * text, where views show as [AutomationId] entries, matches, and then return that text. OnMain
 * runs checks on the main thread against the Xamarin.Forms pages and their Android renderers. The
 * tests share one phone, so most begin from Home or a menu entry, and several end by going back to
 * a known screen.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZennoVex.Device;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.Controls.CameraViewControl;
using ZennoVex.Droid.CustomRenderers.ButtonRoundControl;
using ZennoVex.Droid.CustomRenderers.CameraViewControl;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Views.BaseViews.Fragments;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Tests.Droid
{
    /// <summary>
    /// Putting the class in an xUnit collection runs its tests one after another on the one
    /// PhoneFixture the collection shares.
    /// </summary>
    [Collection("Phone")]
    public class AndroidTests
    {
        private readonly PhoneFixture _phone;

        public AndroidTests(PhoneFixture phone)
        {
            _phone = phone;
        }

        [Fact]
        public void TheNewTaskPageHasItsExportedRenderersForEveryViewAndItsEffectsAttached()
        {
            _phone.Home();
            _phone.WaitFor("[DashboardNewTaskButton]");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskPage]");
            // The chips come in the fragments the page adds once it shows; the "All" location chip last.
            _phone.WaitUntil(x => Regex.IsMatch(x, @"\[ChipsTagName(_\d+)?\]: [^\n]*All"));

            // Renderers and views are read inside OnMain so the checks run on the main thread;
            // each lambda returns 0 only because OnMain takes a function.
            _phone.OnMain(() =>
            {
                var page = Screen.CurrentPage;
                Assert.IsType<ZennoVexPageRenderer>(Platform.GetRenderer(page));
                // Every visible descendant must have a renderer, and at least one of them must be
                // the round button renderer.
                var views = Descendants(page).Where(v => v.IsVisible).ToList();
                Assert.All(views, v => Assert.NotNull(Platform.GetRenderer(v)));
                Assert.Contains(views, v => Platform.GetRenderer(v) is ButtonRoundRenderer);

                // The popup bar's SafeAreaPaddingEffect attached: it pads the bar's top by 20.
                var bar = Descendants(page).OfType<PopupBar>().First();
                Assert.Equal(20, ((Layout)bar.Content).Padding.Top);

                // The "All" location chip, added after the page showed, has its place on the screen.
                var all = views.OfType<Label>().First(l => l.AutomationId == "ChipsTagName" && l.Text?.Contains("All") == true);
                // GetCoordinates is called only to show it works for a view added after the page
                // appeared; its result is not checked.
                Locator.Current.GetService<IDeviceInfoProvider>().GetCoordinates(all);
                return 0;
            });
            CloseNewTask();
        }

        [Fact]
        public void APhotoTakenWithTheCameraReachesTheNewTasksAttachments()
        {
            // Writes the picture file that the "photo" command below takes by name.
            File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, "android-test-shelf.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 1, 0xE0, 2, 0x80, 1, 1, 0x11, 0, 0xFF, 0xD9 });
            _phone.Home();
            _phone.WaitFor("[DashboardNewTaskButton]");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[CreateTaskPage]");
            // Before any photo is taken, the page must show no carousel item.
            Assert.DoesNotContain("[PhotoCarouselItem]", _phone.WaitFor("[PhotoCreate]"));
            _phone.Do("tap PhotoCreate");
            // The dialog line lists its answers after "answer:" separated by " / "; the lazy match
            // takes the first one as the camera choice.
            var camera = Regex.Match(_phone.WaitFor("--- dialog"), @"answer: (.+?) /").Groups[1].Value;
            _phone.Do($"answer {camera}");
            _phone.WaitFor("[quickwalk_rapid_camera.png]");
            // Turned to landscape either way, the preview turns by a quarter.
            _phone.OnMain(() =>
            {
                var preview = ((CameraViewRenderer)Platform.GetRenderer(Descendants(Screen.CurrentPage).OfType<CameraView>().First())).Control;
                var texture = preview.GetChildAt(0).FindViewById<Android.Views.TextureView>(ZennoVex.Droid.Resource.Id.texture_view);
                // Each pair is a surface rotation and the rotation the texture should then have:
                // 90 gives -90, 270 gives 90, and 0 gives 0, which leaves the preview upright at
                // the end.
                foreach (var (rotation, degrees) in new[] { (Android.Views.SurfaceOrientation.Rotation90, -90f), (Android.Views.SurfaceOrientation.Rotation270, 90f), (Android.Views.SurfaceOrientation.Rotation0, 0f) })
                {
                    preview.OnRealOrientationChanged(rotation);
                    preview.Measure(Android.Views.MeasureSpec.MakeMeasureSpec(360, Android.Views.MeasureSpecMode.Exactly), Android.Views.MeasureSpec.MakeMeasureSpec(640, Android.Views.MeasureSpecMode.Exactly));
                    Assert.Equal(degrees, texture.Transform.Rotation);
                }
                return 0;
            });

            _phone.Do("photo android-test-shelf.jpg");
            _phone.Do("tap quickwalk_rapid_camera.png");
            // The Done button's AutomationId is read from its "button [...Done...]" entry on the
            // screen rather than named.
            var done = Regex.Match(_phone.WaitFor("Done"), @"button \[([^\]]*Done[^\]]*)\]").Groups[1].Value;
            _phone.Do($"tap {done}");

            // The photo reached the attachments once a carousel item shows.
            Assert.Contains("[PhotoCarouselItem]", _phone.WaitFor("[PhotoCarouselItem]"));
            CloseNewTask();
        }

        [Fact]
        public void TheRowsOfAPlainListViewHaveTheirRenderers()
        {
            _phone.OpenFromMenu("NavigationTicketCell");
            _phone.WaitFor("[TicketListListView#0]");
            _phone.Do("tap NavigationBarToolBarItemIcon");
            _phone.WaitFor("[TicketSortListView#1]");

            _phone.OnMain(() =>
            {
                var list = Descendants(Screen.CurrentPage).OfType<ListView>().First(l => l.AutomationId == "TicketSortListView");
                // The rows are the cells the list's renderer made (as an adapter does), one for each ticket field.
                var native = (Android.Views.ViewGroup)Platform.GetRenderer(list).View;
                // Only renderers of the list's native children whose element sits in a ViewCell
                // count as rows; other child views of the list are left out.
                var rows = Enumerable.Range(0, native.ChildCount).Select(i => native.GetChildAt(i)).OfType<IVisualElementRenderer>().Select(r => r.Element).Where(e => e.Parent is ViewCell).ToList();
                // The row count must equal the count of items in ItemsSource, and every view
                // inside each row must have a renderer.
                Assert.Equal(list.ItemsSource.Cast<object>().Count(), rows.Count);
                Assert.All(rows.SelectMany(Descendants), v => Assert.NotNull(Platform.GetRenderer(v)));
                return 0;
            });
            _phone.Do("back");
        }

        [Fact]
        public void SpokenWordsFillTheQuickWalksVoiceTool()
        {
            _phone.OpenFromMenu("NavigationQuickWalksCell");
            _phone.WaitFor("[QuickWalkListCreateButton]");
            _phone.Do("tap QuickWalkListCreateButton");
            _phone.WaitFor("--- dialog");
            // Confirms the dialog that creating a quick walk shows.
            _phone.Do("answer OK");
            _phone.WaitFor("[BeginQuickWalkVoiceIcon]");
            _phone.Do("tap BeginQuickWalkVoiceIcon");
            var tool = _phone.WaitFor("[VoiceCreatorTextEditor]");
            // The microphone is the view under the editor that takes a tap.
            _phone.Do("tap " + Regex.Match(tool, @"editor \[VoiceCreatorTextEditor\].*\n\s*tap \[(\w+)\]").Groups[1].Value);
            _phone.WaitFor("--- listening");

            // The spoken phrase must appear word for word as the editor's text.
            _phone.Do("speak count the android test crates");
            Assert.Contains("editor [VoiceCreatorTextEditor]: count the android test crates", _phone.WaitFor("android test crates"));
            _phone.Do("tap VoiceCreatorCancelButton");

            // Two phrases in a row to the title bar's voice command, each opening its page once (the app logs each page shown).
            var screen = _phone.Home();
            // Console output goes into log only for the loop and is restored in finally, so a
            // failing step does not leave the runner's console captured.
            var log = new StringWriter();
            var output = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                // Each tuple holds the title shown, the phrase spoken and the page it should open;
                // the voice button is the tap entry just before that title's label.
                foreach (var (title, words, page) in new[] { ("Dashboard", "open the tickets", "TicketsListPage"), ("Tickets", "open the knowledge base", "KbListPage") })
                {
                    _phone.Do("tap " + Regex.Match(screen, $@"tap \[(\w+)\]\s*label \[{title}\]").Groups[1].Value);
                    _phone.WaitFor("--- listening");
                    _phone.Do("speak " + words);
                    // screen then holds the new page's text, which is where the next title's
                    // button is looked up.
                    screen = _phone.WaitFor($"[{page}]");
                }
            }
            finally
            {
                System.Console.SetOut(output);
            }
            // Assert.Single fails if a phrase opened its page twice or not at all.
            Assert.Single(Regex.Matches(log.ToString(), "OnAppearing : TicketsListPage"));
            Assert.Single(Regex.Matches(log.ToString(), "OnAppearing : KbListPage"));
        }

        [Fact]
        public void TwoPicturesPickedFromTheGalleryReachTheNewTasksAttachments()
        {
            // Writes the two files that the "gallery" command picks by name.
            foreach (var name in new[] { "android-test-gallery1.jpg", "android-test-gallery2.jpg" })
            {
                File.WriteAllBytes(Path.Combine(AndroidContext.DataFolder, name), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 1, 0xE0, 2, 0x80, 1, 1, 0x11, 0, 0xFF, 0xD9 });
            }
            _phone.Home();
            _phone.WaitFor("[DashboardNewTaskButton]");
            _phone.Do("tap DashboardNewTaskButton");
            _phone.WaitFor("[PhotoCreate]");
            _phone.Do("tap PhotoCreate");
            _phone.WaitFor("--- dialog");
            _phone.Do("answer Gallery");
            _phone.WaitFor("--- gallery");

            _phone.Do("gallery android-test-gallery1.jpg android-test-gallery2.jpg");
            // Waiting for the entry with the _2 suffix means both pictures have arrived.
            var screen = _phone.WaitFor("[PhotoCarouselItem_2]");
            Assert.Contains("[PhotoCarouselItem]", screen);
            Assert.Contains("[PhotoCarouselItem_2]", screen);
            CloseNewTask();
        }

        [Fact]
        public void APushMessageIsShownAsTheAppsNotificationWhenTheUserTakesThem()
        {
            _phone.Home();
            var permissions = Locator.Current.GetService<ZennoVex.Modules.Permissions.IPermissionsModule>();
            // As the sign-in's notifications question answered Allow.
            _phone.OnMain(() => { permissions.UpdateReceiveNotifications(true); return 0; });
            try
            {
                // The pushed text is marked as the test's own so it cannot be mistaken for another
                // notification.
                _phone.Do("push Android test: stock arrives at gate 2");
                // The expected line has nothing between "notification:" and the bar, and the
                // pushed text after it.
                Assert.Contains("--- notification:  | Android test: stock arrives at gate 2", _phone.WaitFor("Android test: stock"));
            }
            finally
            {
                // Turns notifications off again and removes the shown notification by its default
                // id, even when the check failed, so later tests meet neither.
                _phone.OnMain(() =>
                {
                    permissions.UpdateReceiveNotifications(false);
                    var notifications = (Android.App.NotificationManager)Android.App.Application.Context.GetSystemService(AndroidContext.NotificationService);
                    notifications.Cancel(ZennoVex.Droid.Providers.PushNotifications.FCMClient.ZennoVexFirbaseMessagingService.DefaultNotificationId);
                    return 0;
                });
            }
        }

        [Fact]
        public void ASeededTicketsPictureIsPrintedAndDownloadedFromItsPreview()
        {
            // Every open ticket of the groups, whatever filter an earlier test left.
            TicketCalendarTests.Tickets(_phone, "All support groups", "All open", null);
            TicketCalendarTests.OpenTicket(_phone, "Light in the stock room flickers");
            _phone.WaitFor("[TicketDetailAttachmentDropdownHeader]");
            _phone.Do("tap TicketDetailAttachmentDropdownHeader");
            var screen = _phone.WaitFor("Stock room lamp.png");
            // The attachment label's id is read from the screen entry that shows its file name.
            _phone.Do("tap " + Regex.Match(screen, @"label \[(\S+)\]: Stock room lamp\.png").Groups[1].Value);
            _phone.WaitFor("[ImagePreviewPage]");

            // Print and Download are each chosen from the same options dialog, and each counts as
            // done once the line given for it appears.
            foreach (var (choice, line) in new[] { ("Print", "--- printing: ZennoVex"), ("Download", "Download/Stock room lamp.png") })
            {
                // The options icon shows once the picture is loaded.
                _phone.WaitFor("[NavigationBarToolBarItemIcon]");
                _phone.Do("tap NavigationBarToolBarItemIcon");
                // The dialog must offer these four answers in this order.
                Assert.Contains("answer: Share / Print / Download / Cancel", _phone.WaitFor("--- dialog"));
                _phone.Do("answer " + choice);
                Assert.Contains(line, _phone.WaitFor(line));
            }
        }

        /// <summary>The new task page cancelled, its question answered yes, so the dashboard shows again.</summary>
        private void CloseNewTask()
        {
            _phone.Do("tap PopupBarCancel");
            // The first answer listed is taken as the yes.
            var yes = Regex.Match(_phone.WaitFor("--- dialog"), @"answer: (.+?) /").Groups[1].Value;
            _phone.Do($"answer {yes}");
            _phone.WaitFor("[DashboardPage]");
        }

        /// <summary>
        /// Walks the logical tree depth first, each parent before its children; a child that is not
        /// a VisualElement is skipped together with everything below it.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<VisualElement> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren.OfType<VisualElement>())
            {
                yield return child;
                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
